/*
 * Declares the system administrator's synchronous listings of schools, service companies and
 * contracts.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.Sysadmin;
using SchoolDTO = SmartSchoolBus.Contract.DataTransferObjects.Sysadmin.SchoolDTO;
using ServiceCompanyDTO = SmartSchoolBus.Contract.DataTransferObjects.Sysadmin.ServiceCompanyDTO;
using ContractDTO = SmartSchoolBus.Contract.DataTransferObjects.Sysadmin.ContractDTO;

namespace SmartSchoolBus.Contract.Services
{
    public interface ISysadminManagement
    {
        /// <summary>
        /// lastSeenId defaults to 0 in all three methods, so callers may omit it.
        /// </summary>
        APIResponse<SchoolDTO[]> GetAllSchools(int lastSeenId = 0);

        APIResponse<ServiceCompanyDTO[]> GetAllServiceCompanies(int lastSeenId = 0);

        APIResponse<ContractDTO[]> GetAllContracts(int lastSeenId = 0);
    }
}
