/*
 * Bus information for school staff as nested objects. It holds the company with its name, website
 * and contact person, the service bus, and a separate name and phone pair for bus staff.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff
{
    public class GetSchoolBusInfoResponseDTO
    {
      
        public GetSchoolBusInfoCompany Company { get; set; }

       
        public GetSchoolBusInfoServiceBus ServiceBus { get; set; }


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
