/*
 * Groups client identifier strings by user role and by application. The role identifiers are
 * private constants, so SchoolAdminWeb is the only one reachable from outside the class.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.Helper
{
    public class ClientIds
    {
        //USER IDS
        private const string ANONYMOUS = "<ANONYMOUS_CLIENT_ID>";
        private const string SYSADMIN = "<SYSADMIN_CLIENT_ID>";

        /// <summary>
        /// Several names match EuserRole values for the same role, such as CompanyOfficer and
        /// Hostess.
        /// </summary>
        private const string CompanyOfficer = "<COMPANY_OFFICER_CLIENT_ID>";
        private const string Hostess = "<HOSTESS_CLIENT_ID>";
        private const string ServiceBusDriver = "<SERVICE_BUS_DRIVER_CLIENT_ID>";
        private const string SchoolStaff = "<SCHOOL_STAFF_CLIENT_ID>";
        private const string Student = "<STUDENT_CLIENT_ID>";
        private const string Parent = "<PARENT_CLIENT_ID>";
        private const string SchoolSecurity = "<SCHOOL_SECURITY_CLIENT_ID>";
        private const string CompanyStaff = "<COMPANY_STAFF_CLIENT_ID>";

        //Application IDs
        public static string SchoolAdminWeb => "<SCHOOL_ADMIN_WEB_CLIENT_ID>";
    }
}
