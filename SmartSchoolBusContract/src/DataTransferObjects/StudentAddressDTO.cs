namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class StudentAddressDTO
    {
        public int Id { get; set; }
        public int StudentId { get; set; }  //This attribute is returned while quering, thus it is not needed to define it in the process
        public LocationDTO Location { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Flagged per address; nothing here limits a student to one active address.
        /// </summary>
        public bool IsActive { get; set; }
    }
}
