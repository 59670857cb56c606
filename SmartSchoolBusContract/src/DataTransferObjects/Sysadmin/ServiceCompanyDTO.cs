/*
 * Base service company data extended with its sysadmin contracts.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.Sysadmin
{
    public class ServiceCompanyDTO : DataTransferObjects.ServiceCompanyDTO
    {
        public ContractDTO[] Contracts { get; set; }
    }
}
