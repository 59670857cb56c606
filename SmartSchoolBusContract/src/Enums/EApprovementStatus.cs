namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// To define type of approvement statuses
    /// </summary>
    public enum EApprovementStatus
    {
        /// <summary>
        /// Pending Approvement Status
        /// </summary>
        PENDING = 1,

        /// <summary>
        /// Approved Approvement Status
        /// </summary>
        APPROVED = 2,

        /// <summary>
        /// Rejected Approvement Status
        /// </summary>
        REJECTED = 3,

        /// <summary>
        /// Cancelled Approvement Status
        /// </summary>
        CANCELLED = 4,

        /// <summary>
        /// Diverted Approvement Status
        /// </summary>
        DIVERTED = 5,

        /// <summary>
        /// Submitted Approvement Status
        /// </summary>
        SUBMITTED = 6,

        /// <summary>
        /// Read Approvement Status
        /// </summary>
        READ = 7,
    }
}
