/*
 * Extra information about a stop, with a single member numbered 1, so 0 matches none.
 */
namespace SmartSchoolBus.Contract.Enums
{
    public enum EStopAdditionInformation
    {
        STOP_IS_WEEKLY_SET_FOR_CHILD = 1
    }
}
