/*
 * Company officer user linked to service companies, both as ids and as full objects.
 */
using System.Collections.Generic;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class CompanyOfficerDTO : UserDTO
    {
        public int Id { get; set; }
        public List<int> ServiceCompanyIds { get; set; }

        public List<ServiceCompanyDTO> ServiceCompanies { get; set; }
    }
}
