namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// To define notification message type
    /// </summary>
    public enum EMessageType
    {
        /// <summary>
        /// To defaine type of message as notification msg.
        /// </summary>
        NOTIFICATION_MESSAGE = 1,
    }
}
