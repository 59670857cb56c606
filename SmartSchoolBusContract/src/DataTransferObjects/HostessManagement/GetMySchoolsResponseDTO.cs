/*
 * Pairs a school bus, given by id and name, with its school's id, name and avatar file.
 */
using SmartSchoolBus.Contract.Helper;

namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    public class GetMySchoolsResponseDTO
    {
        public int SchoolBusId { get; set; }
        public string SchoolBusName { get; set; }
        public int SchoolId { get; set; }
        public string SchoolName { get; set; }
        public FileDTO SchoolAvatar { get; set; }
    }
}
