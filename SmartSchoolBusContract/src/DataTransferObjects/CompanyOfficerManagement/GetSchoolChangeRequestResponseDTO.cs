/*
 * Defines the change-request kinds and the row returned when listing a school's change requests.
 * EChangeRequest numbers its seven kinds from 1, so a default value of 0 matches no named member.
 * The alias names below reuse those numbers rather than adding new ones.
 */
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public enum EChangeRequest
    {
        DO_NOT_USE_SCHOOL_BUS_IN_MORNING = 1,
        DO_NOT_USE_SCHOOL_BUS_AFTER_SCHOOL = 2,
        DO_NOT_USE_SCHOOL_BUS_ALL_DAY = 3,
        CHANGE_BUS_STATION_IN_MORNING = 4,
        CHANGE_BUS_STATION_AFTER_SCHOOL = 5,
        CHANGE_RECEIVER_TRUSTED_PERSON = 6,
        CHANGE_BUS_STATION_AND_RECEIVER_TRUSTED_PERSON = 7,

        // Names the app uses for the same requests.
        MorningChange = DO_NOT_USE_SCHOOL_BUS_IN_MORNING,
        NightChange = DO_NOT_USE_SCHOOL_BUS_AFTER_SCHOOL,
        AllDayCancel = DO_NOT_USE_SCHOOL_BUS_ALL_DAY,
        MorningUsageStationChange = CHANGE_BUS_STATION_IN_MORNING,
        NightUsageStationChange = CHANGE_BUS_STATION_AFTER_SCHOOL,
        AccompanyPermission = CHANGE_RECEIVER_TRUSTED_PERSON,
        /// <summary>
        /// Shares the value 6 with AccompanyPermission and CHANGE_RECEIVER_TRUSTED_PERSON, so a
        /// stored 6 cannot tell these three names apart.
        /// </summary>
        AddTrustedPerson = CHANGE_RECEIVER_TRUSTED_PERSON,
        URGENT_MOVING = CHANGE_BUS_STATION_AND_RECEIVER_TRUSTED_PERSON,
    }

    public class GetSchoolChangeRequestResponseDTO
    {
        public int ChangeRequestId { get; set; }
        public EChangeRequest Type { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime RequestDate { get; set; }
        /// <summary>
        /// Typed as object, so any value can be placed here, and consumers must check its runtime
        /// type before using it.
        /// </summary>
        public object Param { get; set; }
        public ChangeRequestCreatorDTO CreatedBy { get; set; }
        public RelevantStudent Student { get; set; }
        public bool IsRead { get; set; }
        public EApprovementStatus Status { get; set; }
    }
}
