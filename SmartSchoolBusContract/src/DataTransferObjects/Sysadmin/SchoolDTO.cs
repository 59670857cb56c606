/*
 * Base school data extended with its sysadmin contracts.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.Sysadmin
{
    public class SchoolDTO : DataTransferObjects.SchoolDTO
    {
        public ContractDTO[] Contracts { get; set; }
    }
}
