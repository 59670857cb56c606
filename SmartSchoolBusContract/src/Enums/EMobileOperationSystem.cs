namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// To define mobile operation system
    /// </summary>
    public enum EMobileOperationSystem
    {
        /// <summary>
        /// Android
        /// </summary>
        ANDROID = 1,

        /// <summary>
        /// IOS
        /// </summary>
        IOS =2,

        /// <summary>
        /// Neither Android nor iOS
        /// </summary>
        WEB = 3
    }
}
