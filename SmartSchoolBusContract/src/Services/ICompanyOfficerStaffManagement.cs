using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagementOfficer;
using SmartSchoolBus.Contract.Helper;
using System.Threading.Tasks;
using CompanyOfficerManagement_UpdatePasswordDTO = SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.UpdatePasswordDTO;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// To handles interface with windows Company officers staffs.
    /// </summary>
    public interface ICompanyOfficerStaffManagement
    {
        /// <summary>
        /// To retrive assigned schools' infromation for my/self
        /// </summary>
        /// <returns>
        /// Successfull retrival will return all infromation of assigned schools
        /// </returns>
        APIResponse<GetCompanyOfficerStaffSchoolDTO[]> GetOfficerSchools();
        
        /// <summary>
        /// To update Company officer's Staff profile picture
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateCompanyStaffProfilePicture(FileDTO avatar);

        /// <summary>
        /// To update Company officer's Staff password
        /// </summary>
        /// <param name="updatePassword"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateCompanyStaffPassword(CompanyOfficerManagement_UpdatePasswordDTO updatePassword);
    }
}
