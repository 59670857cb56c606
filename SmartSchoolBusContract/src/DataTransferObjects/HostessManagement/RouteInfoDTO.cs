/*
 * Route view for one bus: its plate, avatar and driver, its start and destination, and a list of
 * stations. Each station lists its students with their route status, parent contact, and picked
 * and delivered flags. StudentDTO and DriverDTO here are separate from same-named types elsewhere,
 * such as the StudentDTO nested in GetMyStudentsResponseDTO.
 */
using SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Helper;
using System.Collections.Generic;

namespace SmartSchoolBus.Contract.DataTransferObjects.HostessManagement
{
    public class RouteInfoDTO
    {
        public int SchoolBusId { get; set; }
        public string SchoolBusPlateNumber { get; set; }
        public FileDTO SchoolBusAvatar { get; set; }
        public DriverDTO Driver { get; set; }
        public List<BusStationDTO> BusStations { get; set; }
        public LocationDTO Destination { get; set; }
        public LocationDTO StartingPoint { get; set; }
    }

    public class BusStationDTO
    {
        public int Order { get; set; }
        public LocationDTO Location { get; set; }
        public List<StudentDTO> Students { get; set; }
    }

    public class StudentDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public EStudentRouteStatus Status { get; set; }
        public ParentDTO Parent { get; set; }
        public FileDTO Avatar { get; set; }
        /// <summary>
        /// Two independent flags; nothing in these types ties IsPicked and IsDelivered to each
        /// other or to Status.
        /// </summary>
        public bool IsPicked { get; set; }
        public bool IsDelivered { get; set; }
    }

    public class DriverDTO
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public FileDTO Avatar { get; set; }
        public string PhoneNumber { get; set; }
    }
}
