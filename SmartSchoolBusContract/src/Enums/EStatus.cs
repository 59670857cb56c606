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
        Warning = 3,

        // Names the app uses for the same statuses.
        Error = Failure,
        ERROR = Failure,
        Fail = Failure,
        FAIL = Failure,
        Failed = Failure,
        Faulted = Failure,
        BusinessError = Failure,
        SUCCESS = Success,
        WARNING = Warning,
        Warn = Warning,
        CONFIRM = Warning,
        Busy = Warning,

        /// <summary>
        /// The device has no connection; set on the device, never sent by the server.
        /// </summary>
        InternetError = 4
    }
}
