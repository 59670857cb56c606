/*
 * Driver user data with school bus id, names and number, service company id and id list, and a
 * deletion flag.
 */
using System.Collections.Generic;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ServiceBusDriverDTO : UserDTO
    {
        public List<int> ServiceCompanyIds { get; set; }
        public int ServiceCompanyId { get; set; }
        public int SchoolBusId { get; set; }
        public string SchoolBusCompactName { get; set; }
        public string SchoolBusName { get; set; }
        public int SchoolBusNumber { get; set; }
        public bool IsDeleted { get; set; }
    }
}
