/*
 * Carries a validation outcome: whether it passed, plus a message.
 */
namespace SmartSchoolBusMobile.Utils
{
    public class ValidatorResultCO
    {
        public bool IsValid { get;  set; }
        public string Message { get; set; }
    }
}
