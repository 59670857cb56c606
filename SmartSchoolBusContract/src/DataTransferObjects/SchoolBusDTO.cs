/*
 * A school bus built from a contract, a service bus, a driver and a hostess, each given both by id
 * and as a nested object.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class SchoolBusDTO
    {
        public int Id { get; set; }
        public int ContractId { get; set; }
        public int ServiceBusId { get; set; }
        public int ServiceBusDriverId { get; set; }
        public int HostessId { get; set; }
        public ServiceBusDTO ServiceBus { get; set; }
        public ServiceBusDriverDTO ServiceBusDriver { get; set; }
        public HostessDTO Hostess { get; set; }
        public ContractDTO Contract { get; set; }
    }

    
}
