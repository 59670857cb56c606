/*
 * Declares a contract with one asynchronous method that yields an integer.
 */
using System.Threading.Tasks;

namespace SmartSchoolBusMobile.ServiceClients
{
    public interface IFoo
    {
        Task<int> GetVal();
    }
}
