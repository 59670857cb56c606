/*
 * Bus listing entry that extends ServiceBusDTO with the assigned driver and hostess ids.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class GetBusesSchoolBusDTO : ServiceBusDTO
    {
        public int ServiceBusDriverId { get; set; }
        public int HostessId { get; set; }
    }
}
