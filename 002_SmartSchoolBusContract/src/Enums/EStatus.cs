namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// Values start at 1, so an unset (0) status is neither success nor failure. Warning is 3 here
    /// but 2 in Logger.EStatus.
    /// </summary>
    public enum EStatus
    {
        Success = 1 ,
        Failure = 2,
        Warning = 3
    }
}
