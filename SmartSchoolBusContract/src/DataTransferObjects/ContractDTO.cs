/*
 * Links a school to a service company, holding each both as an id and as a nested object.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ContractDTO
    {
        public int Id { get; set; }

        public SchoolDTO School { get; set; }

        public int SchoolId { get; set; }

        public int ServiceCompanyId { get; set; }

        public ServiceCompanyDTO ServiceCompany { get; set; }
    }
}
