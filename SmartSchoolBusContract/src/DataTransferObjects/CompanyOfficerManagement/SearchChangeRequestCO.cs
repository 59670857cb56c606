/*
 * Search filter for change requests that narrows them to one school id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class SearchChangeRequestCO
    {
        public int SchoolId { get; set; }
    }
}
