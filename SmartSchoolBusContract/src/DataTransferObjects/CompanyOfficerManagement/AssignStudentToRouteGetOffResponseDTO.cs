/*
 * Get-off assignment result: reuses every request field, pins Direction to GET_OFF, and adds the
 * stop order and the created student-route id.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class AssignStudentToRouteGetOffResponseDTO : AssignStudentToRouteDTO
    {
        public override EDirection Direction { get => EDirection.GET_OFF; set => value = EDirection.GET_OFF; }
        public int GetOffOrder { get; set; }
        public int StudentRouteId { get; set; }
    }
}
