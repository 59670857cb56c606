/*
 * Student user with class, student number, school, addresses and a default voyage schedule, plus
 * flattened service names and stop addresses for getting on and off.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class StudentDTO : UserDTO
    {
        /// <summary>
        /// Nullable, so a student can exist without a class.
        /// </summary>
        public int? ClassId { get; set; }
        public string StudentNo { get; set; }
        public string ClassInformation { get; set; }
        public int SchoolId { get; set; }
        public SchoolDTO School { get; set; }
        public StudentAddressDTO[] Addresses { get; set; }
        public StudentVoyageScheduleSummaryDTO DefaultVoyageSchedule { get; set; }
        public string GetOnServiceCompactName { get; set; }
        public string GetOnStopAddress { get; set; }
        public string GetOffServiceCompactName { get; set; }
        public string GetOffStopAddress { get; set; }

    }
}
