/*
 * Get-on assignment result: reuses every request field, pins Direction to GET_ON, and adds the
 * stop order and the created student-route id.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement
{
    public class AssignStudentToRouteGetOnResponseDTO : AssignStudentToRouteDTO
    {
        public override EDirection Direction { get => EDirection.GET_ON; set => value = EDirection.GET_ON; }
        public int GetOnOrder { get; set; }
        public int StudentRouteId { get; set; }
    }
}
