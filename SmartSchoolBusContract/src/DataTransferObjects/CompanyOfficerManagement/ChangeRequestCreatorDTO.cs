namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// Who made a change request: name and phone.
    /// </summary>
    public class ChangeRequestCreatorDTO : ResponsibleStaff
    {
    }
}
