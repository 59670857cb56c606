using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    // Updating and creating process will be separately performed for every direction. Direction field is not included in the child classes
    public class StudentVoyageScheduleDTO
    {
        // The id is assigned by the query, therefore, it is required to define in the mobile application. However, it can be defined when it is passed as a parameter.
        public int Id { get; set; }
        public int StudentId { get; set; }

        /// <summary>
        /// Unlike the base-derived DTOs, Direction is freely settable here, so this one type serves
        /// every direction.
        /// </summary>
        public EDirection Direction { get; set; }
        
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Resolves to DataTransferObjects.ParentDTO, not the SchoolStaff one.
        /// </summary>
        public ParentDTO[] StudentParents { get; set; }

        public EFrequency Frequency { get; set; }
        public int FrequencyEvery { get; set; }
        /// <summary>
        /// A free string; its format is not enforced by this type.
        /// </summary>
        public string FrequencyEveryOn { get; set; }
        public string Explanation { get; set; }
        public SchoolBusDTO SchoolBus { get; set; }

        public bool OffDay { get; set; }

        // Determining base station. Routes are defined according to BusStation
        public BusStationDTO BusStation { get; set; }

        //Returned by the query, does not need to be defined in the process
        public BusStationDTO[] RouteBusStations { get; set; }

        // Status can be assigned by the company officer or server itself. However it can get value in the process where company officer return a response
        public ChangeStudentVoyageScheduleResponseDTO ChangeRequestResponse { get; set; }
    }
}
