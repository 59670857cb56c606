namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    /// <summary>
    /// A parent to be assigned to a student.
    /// </summary>
    public class CandidateParentDTO
    {
    }
}
