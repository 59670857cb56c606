namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// To reflects related status
    /// </summary>
    public enum EStudentRouteStatus
    {
        /// <summary>
        /// Student is using the route
        /// </summary>
        USING = 1,

        /// <summary>
        /// Student is not using the route any more
        /// </summary>
        NOT_USING = 2,
        
        /// <summary>
        /// Student is using as guest
        /// </summary>
        GUEST = 3
    }
}
