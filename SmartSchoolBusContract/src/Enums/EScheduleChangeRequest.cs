namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// WILL_NOT_USE_SCHOOL_BUS (2) and WILL_USE_SCHOOL_BUS (3) are opposites with adjacent numbers.
    /// Values 5 and 6 both cancel the recipient parent, one for a single voyage and one for always,
    /// so compare against each value exactly.
    /// </summary>
    public enum EScheduleChangeRequest
    {
        /// <summary>
        /// Deliver stop changed to the requested one
        /// </summary>
        CHANGE_BUS_STATION =1,

        /// <summary>
        /// The child will not use school bus in the day of change request
        /// </summary>
        WILL_NOT_USE_SCHOOL_BUS =2,

        /// <summary>
        /// The child will use school bus in the day of change request
        /// </summary>
        WILL_USE_SCHOOL_BUS =3,

        /// <summary>
        /// Someone else will pick off the child from home.
        /// </summary>
        SOMEONE_ELSE_WILL_PICK_OFF =4,

        /// <summary>
        /// Receipt parent has cancel for voyage schedule change request.
        /// </summary>
        CANCEL_RECIPIENT_PARENT_FOR_VOYAGE_SCHEDULE =5,

        /// <summary>
        /// Receipt parent has cancel for always schedule change request.
        /// </summary>
        CANCEL_RECIPIENT_PARENT_ALWAYS =6,

        /// <summary>
        /// Assign Receipt parent has cancel for always schedule change request.
        /// </summary>
        ASSIGN_RECIPIENT_PARENT_ALWAYS =7
        
    }
}
