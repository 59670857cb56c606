/*
 * Response type that declares no members, so it carries no data.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class ChangeRequestResponseDTO
    {
    }
}
