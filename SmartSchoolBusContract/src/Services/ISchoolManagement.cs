/*
 * Declares asynchronous school-scoped lookups of buses, company officers, drivers and hostesses,
 * each keyed by schoolId.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    public interface ISchoolManagement
    {
        Task<APIResponse<SchoolBusDTO>> GetSchoolBusses(int schoolId);

        Task<APIResponse<CompanyOfficerDTO>> GetCompanyOfficers(int schoolId);

        Task<APIResponse<ServiceBusDriverDTO>> GetServiceBusDrivers(int schoolId);

        Task<APIResponse<HostessDTO>> GetHostesses(int schoolId);
    }
}
