/*
 * User information extended with the parent's id.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class ParentInformationDTO : UserInformationDTO
    {
        public int ParentId { get; set; }
    }
}
