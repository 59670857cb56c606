namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    /// <summary>
    /// A school with its responsible staff member flattened in.
    /// </summary>
    public class SchoolInfoDTO : CompanyStafManagement.SchoolDTO
    {
        public string ResponsibleStaffFullname { get; set; }
        public string ResponsibleStaffPhoneNumber { get; set; }
    }
}
