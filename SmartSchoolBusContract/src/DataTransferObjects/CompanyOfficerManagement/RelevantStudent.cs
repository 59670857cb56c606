namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// The student a change request is about.
    /// </summary>
    public class RelevantStudent : SchoolSecurity.SearchStudentDTO
    {
    }
}
