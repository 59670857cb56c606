/*
 * Log severity levels; unlike Enums.EStatus, where 2 means Failure, here 2 means WARNING.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.Logger
{
    public enum EStatus
    {
        INFO = 1,
        WARNING = 2,
        ERROR =3,
    }
}
