/*
 * Pass code send result: sent flag, message text and expiry in seconds.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class PassCodeDTO
    {
        public bool IsMessageSent { get; set; }
        public string Message { get; set; }
        public int ExpiresInSeconds { get; set; }
    }
}
