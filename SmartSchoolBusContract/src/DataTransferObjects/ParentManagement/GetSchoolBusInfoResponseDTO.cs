/*
 * Bus information for a parent: the operating company with its website and contact person, and
 * separate bus entries for the get-on and get-off directions. Each direction has its own flag,
 * named for a change request, that is set independently of the bus entry.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class GetSchoolBusInfoResponseDTO
    {
        public GetSchoolBusInfoCompany Company { get; set; }
        public GetSchoolBusInfoServiceBus GetOnServiceBus { get; set; }
        public GetSchoolBusInfoServiceBus GetOffServiceBus { get; set; }
        public bool NoInformationGetOnRouteByChangeRequest { get; set; }
        public bool NoInformationGetOffRouteByChangeRequest { get; set; }
    }

    public class GetSchoolBusInfoCompany
    {
        public string Name { get; set; }
        public string WebSite { get; set; }
        public GetSchoolBusInfoCompanyContactPerson ContactPerson { get; set; }
    }

    public class GetSchoolBusInfoCompanyContactPerson
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class GetSchoolBusInfoServiceBusStaff
    {
        public string Name { get; set; }
        public string Phone { get; set; }
    }
}
