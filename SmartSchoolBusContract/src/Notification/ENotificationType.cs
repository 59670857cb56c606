namespace SmartSchoolBus.Contract.Notification
{
    /// <summary>
    /// To define type of notifications
    /// </summary>
    public enum ENotificationType
    {
        /// <summary>
        /// Định nghĩa type của notifications gửi đến cho
        /// Company SOs khi phụ huynh đổi ngày và giờ đón/trả đối với 01 ngày.
        /// </summary>
        CHANGE_REQUEST_NOTIFICATION = 1,

        /// <summary>
        /// Thông báo gửi đến cho Company SO mỗi lần đăng nhập mobile
        /// </summary>
        CHANGE_REQUEST_READ_BY_COMPANY_OFFICER =2,
        
        /// <summary>
        /// Thông báo gửi đến cho phụ huynh khi thông tin thay đổi ngày đón/trả của học sinh được tạo bởi nhà trường
        /// </summary>
        PARENT_CREATE_DO_NOT_USE_SCHOOL_BUS_AFTER_SCHOOL_CHANGE_REQUEST=3,

        /// <summary>
        /// Thông báo gửi đến cho người tạo thay đổi (Nhà trường) sau khi thông tin đổi ngày của học sinh được approved
        /// </summary>
        CHANGE_REQUEST_APPROVED_BY_SCHOOL_STAFF = 4,

        /// <summary>
        /// Thông báo thông tin thay đổi ngày của học sinh tạo bởi nhà trường tới phụ
        ///  huynh của học sinh được nhận.
        /// </summary>
        CHANGE_REQUEST_APPROVED_BY_SCHOOL_STAFF_TO_RECEIPT = 5,

        /// <summary>
        /// Thông báo gửi đến phụ huynh về thông tin học sinh không đi xe trong ngày
        /// </summary>
        PARENT_CREATE_DO_NOT_USE_SCHOOL_BUS_ALL_DAY_CHANGE_REQUEST=6,

        /// <summary>
        /// Thông báo phụ huynh trả lời BUS_STATION_CHANGE_REQUEST tới nhà trường
        /// </summary>
        PARENT_REPLY_OFFERED_BUS_STATION =7,

        /// <summary>
        /// Notification sent to parents when their children delivered by school buses
        /// </summary>
        STUDENT_DELIVERED =8,

        /// <summary>
        /// Notification sent to school security when a new student is added to Receivable list
        /// </summary>
        SCHOOL_SECURITY_ADD_STUDENT_TO_RECEVIABLE_LIST=9,

        /// <summary>
        /// Notification send to school security when hostess indicate to deliver a child
        /// </summary>
        HOSTESS_DELIVER_STUDENT=10,
        
        /// <summary>
        /// Notification sent to hostess's parents when it is begin to go to get colleagues on route.
        /// </summary>
        HOSTESS_START_GET_ON_ROUTE =11,
        
        /// <summary>
        /// Every member has an explicit number, so this entry keeps value 12 wherever it sits in
        /// the list. New types should take a fresh number after 14, because reusing or shifting a
        /// value changes the meaning of existing numeric notification types. The other members
        /// carry summaries, some in Vietnamese, that name the recipients of each notification. This
        /// one carries no summary, so its recipients are not stated in this file.
        /// </summary>
        STUDENT_WILL_BE_PICKED_IN_A_SHORT_TIME =12,
        
        /// <summary>
        /// Notification sent to hostess's parents when it is begin to go to get off colleagues route.
        /// </summary>
        HOSTESS_START_GET_OFF_ROUTE =13,

        /// <summary>
        /// Notification sent to hostess's parents when school bus change.
        /// </summary>
        SCHOOL_BUS_INFORMATION_CHANGED =14,

        /// <summary>
        /// The app's name for a push about a change request; it is compared by name, so it has a
        /// value of its own.
        /// </summary>
        ChangeRequest = 15
    }
}
