/*
 * Links a student to a parent with the relation kind, a description and an always-picks-up flag.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class StudentParentRelationDTO
    {
        public int StudentId { get; set; }
        public int ParentId { get; set; }
        public ERelation Relationship { get; set; }
        public string Description { get; set; }
        public bool PickUpAllTime { get; set; }
    }
}
