using SmartSchoolBus.Contract.DataTransferObjects;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// Provides create entity exported services
    /// </summary>
    public interface IEntityCreateManagement
    {
        /// <summary>
        /// To create company officer that may serve as adminstroator
        /// </summary>
        /// <param name="officer">Created Company Officer</param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateCompanyOfficer(CompanyOfficerDTO officer);

        /// <summary>
        /// Add hostess
        /// </summary>
        /// <param name="hostess">For created hostess</param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateHostess(HostessDTO hostess);

        /// <summary>
        /// To create service bus driver
        /// </summary>
        /// <param name="driver">For created spec entitiy</param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateServiceBusDriver(ServiceBusDriverDTO driver);

        /// <summary>
        /// To create SchoolStaff
        /// </summary>
        /// <param name="staff">For created specfic entity</param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateSchoolStaff(SchoolStaffDTO staff);

        /// <summary>
        /// To create bus
        /// </summary>
        /// <param name="bus">For created specific entity</param>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDTO>> CreateServiceBus(ServiceBusDTO bus);

        /// <summary>
        /// To create service company
        /// </summary>
        /// <param name="service">For created specific entity</param>
        /// <returns></returns>
        Task<APIResponse<ServiceCompanyDTO>> CreateServiceCompany(ServiceCompanyDTO service);

        /// <summary>
        /// To create school
        /// </summary>
        /// <param name="school"></param>
        /// <returns></returns>
        Task<APIResponse<SchoolDTO>> CreateSchool (SchoolDTO school);

        /// <summary>
        /// To create student
        /// </summary>
        /// <param name="student"></param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateStudent (StudentDTO student);

        /// <summary>
        /// To create parent
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        Task<APIResponse<ParentDTO>> CreateParent(ParentDTO parent);

        /// <summary>
        /// To trade service bus, company and school
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        Task<APIResponse<ContractDTO>> MakeContract (ContractDTO contract);

        /// <summary>
        /// To create student's address
        /// </summary>
        /// <param name="studentAddress"></param>
        /// <returns></returns>
        Task<APIResponse<StudentAddressDTO>> CreateStudentAddress(StudentAddressDTO studentAddress);
        
        /// <summary>
        /// To create school security entity
        /// </summary>
        /// <param name="schoolSecurityDTO"></param>
        /// <returns></returns>
        Task<APIResponse<SchoolSecurityDTO>> CreateSchoolSecurity(SchoolSecurityDTO schoolSecurityDTO);

        /// <summary>
        /// To create class corresponding to school.
        /// </summary>
        /// <param name="classDTO"></param>
        /// <returns></returns>
        Task<APIResponse<int>> CreateClass(ClassDTO classDTO);

        /// <summary>
        /// To create school admin
        /// </summary>
        /// <param name="schoolAdminDTO"></param>
        /// <returns></returns>
        Task<APIResponse<UserDTO>> CreateSchoolAdmin(SchoolAdminDTO schoolAdminDTO);
    }
}
