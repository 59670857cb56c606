/*
 * Declares an empty type that carries no data of its own.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff
{
    public class GetSchoolBusInfoServiceBus
    {
    }
}
