namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A trusted person who is not a user yet, to be created and linked to a student.
    /// </summary>
    public class NewTrustedPersonInfoDTO
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string CellPhoneNumber { get; set; }
        public string SSN { get; set; }
        public bool CanPickAllTime { get; set; }
    }
}
