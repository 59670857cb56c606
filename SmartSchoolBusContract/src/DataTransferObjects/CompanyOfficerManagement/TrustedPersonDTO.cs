namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A person the parent trusts to pick up a student, either always or on given days.
    /// </summary>
    public class TrustedPersonDTO : UserDTO
    {
        public int Id { get; set; }
        public string CellphoneNumber { get; set; }
        public bool CanPickAllTime { get; set; }
        public bool IsAuthorized { get; set; }
    }
}
