using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// To exported serves of business entity's assignment
    /// </summary>
    public interface IEntityAssignManagement
    {
        /// <summary>
        /// Assign Company officer
        /// </summary>
        /// <param name="officer"></param>
        /// <returns></returns>
        Task<APIResponse<CompanyOfficerDTO>> AssignCompanyOfficer(CompanyOfficerDTO officer);

        /// <summary>
        /// To assign CO to School that the CO to deal with.
        /// </summary>
        /// <param name="companyOfficerId"></param>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> AssignCompanyOfficerToSchool(int companyOfficerId, int schoolId);

        /// <summary>
        /// Assign Hostess
        /// </summary>
        /// <param name="hostess"></param>
        /// <returns></returns>
        Task<APIResponse<HostessDTO>> AssignHostess(HostessDTO hostess);

        /// <summary>
        /// Assign ServiceBusDriver
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDriverDTO>> AssignServiceBusDriver(ServiceBusDriverDTO driver);

        /// <summary>
        /// Assign SchoolStaff
        /// </summary>
        /// <param name="staff"></param>
        /// <returns></returns>
        Task<APIResponse<SchoolStaffDTO>> AssignSchoolStaff(SchoolStaffDTO staff);

        /// <summary>
        /// Assign bus to school
        /// </summary>
        /// <param name="bus"></param>
        /// <returns></returns>
        Task<APIResponse<SchoolBusDTO>> SaveSchoolBus(SchoolBusDTO bus);

        /// <summary>
        /// Assign student
        /// </summary>
        /// <param name="student"></param>
        /// <returns></returns>
        Task<APIResponse<StudentDTO>> AssignStudent(StudentDTO student);

        /// <summary>
        /// Unassign CompanyOfficer
        /// </summary>
        /// <param name="officer"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> UnassignCompanyOfficer(CompanyOfficerDTO officer);

        /// <summary>
        /// Unassign Hostess
        /// </summary>
        /// <param name="hostess"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> UnassignHostess(HostessDTO hostess);

        /// <summary>
        /// Unassign ServiceBusDriver
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> UnassignServiceBusDriver(ServiceBusDriverDTO driver);

        /// <summary>
        /// Unassign SchoolStaff
        /// </summary>
        /// <param name="staff"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> UnassignSchoolStaff(SchoolStaffDTO staff);

        /// <summary>
        /// Unassign Student
        /// </summary>
        /// <param name="student"></param>
        /// <returns></returns>
        Task<APIResponse<bool>> UnassignStudent(StudentDTO student);

        /// <summary>
        /// To assign class to staff.
        /// </summary>
        /// <param name="assignClassDTO"></param>
        /// <returns></returns>
        Task<APIResponse<int>> AssignClassToSchoolStaff(AssignClassSchoolStaffDTO assignClassDTO);
    }
}
