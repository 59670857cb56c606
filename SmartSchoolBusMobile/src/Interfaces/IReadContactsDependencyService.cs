using System.Collections.Generic;
using System.Threading.Tasks;
using SmartSchoolBusMobile.Models;

namespace SmartSchoolBusMobile.Interfaces
{
    /// <summary>
    /// Reads the phone book; the platform implements it.
    /// </summary>
    public interface IReadContactsDependencyService
    {
        Task<List<EmergencyPersonCO>> ReadContacts();
    }
}
