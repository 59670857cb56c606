namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A student's details as shown to the parent.
    /// </summary>
    public class StudentDetailInfoDTO : GetMyStudentsResponseDTO.StudentDTO
    {
        public string Class { get; set; }
    }
}
