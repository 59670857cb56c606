namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// Pick values (1, 3) and deliver values (2, 4, 5) are interleaved. A numeric range can't tell
    /// pick from deliver, so test each member by name.
    /// </summary>
    public enum EDeliveryType
    {
        /// <summary>
        /// Pick from school bus station
        /// </summary>
        PICK_FROM_SCHOOL_BUS_STATION=1,

        /// <summary>
        /// Deliver to custom location
        /// </summary>
        DELIVER_TO_CUSTOM_LOCATION=2,

        /// <summary>
        /// Pick from school
        /// </summary>
        PICK_FROM_SCHOOL=3,
        
        /// <summary>
        /// Deliver to school bus station
        /// </summary>
        DELIVER_TO_SCHOOL_BUS_STATION=4,
        
        /// <summary>
        /// Deliver to exact school loaction
        /// </summary>
        DELIVER_TO_EXACT_SCHOOL_LOCATION=5
    }
}
