/*
 * Declares asynchronous student-address operations: switching one address between active and
 * passive by its id, each reporting a bool, and listing a student's addresses.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    public interface IStudentManagement
    {
        Task<APIResponse<bool>> MakeStudentAddressPassive(int studentAddressId);

        Task<APIResponse<bool>> MakeStudentAddressActive(int studentAddressId);

        Task<APIResponse<List<StudentAddressDTO>>> GetStudentAddresses(int studentId);
    }
}
