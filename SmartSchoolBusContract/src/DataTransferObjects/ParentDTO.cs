using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    // Parent DTO contains also parent information although UserDTO having a field for that, the information is also passed with the MobileUserDTO in the registration process 

    public class ParentDTO : UserDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// Ties the parent to one student; a parent of several students needs one instance each.
        /// </summary>
        public int StudentId { get; set; }
        public ERelation Relationship { get; set; }
        public bool PicksUpAlltime { get; set; }
        public string RelativeDescription { get; set; }
    }
}
