namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolSecurity
{
    /// <summary>
    /// Students the school security may hand over.
    /// </summary>
    public class GetReceivableStudentsResponseDTO
    {
    }
}
