/*
 * Sysadmin view of a contract, holding the school and service company objects.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.Sysadmin
{
    public class ContractDTO
    {
        public int Id { get; set; }

        public SchoolDTO School { get; set; }

        public ServiceCompanyDTO ServiceCompany { get; set; }
    }
}
