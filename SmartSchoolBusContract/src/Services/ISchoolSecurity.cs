using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.DataTransferObjects.SchoolSecurity;
using System;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// Operations for school security handing students over at the gate.
    /// </summary>
    public interface ISchoolSecurity
    {
        /// <summary>
        /// Lists students who can be received at the given time.
        /// </summary>
        Task<APIResponse<GetReceivableStudentsResponseDTO>> GetReceivableStudents(DateTime time);

        Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice);

        Task<APIResponse> SendAccountActivationCode(string username, string captcha);

        Task<APIResponse> DeliverStudent(DeliveredStudentDTO deliveredStudent);

        /// <summary>
        /// Synchronous search; key is matched against students.
        /// </summary>
        APIResponse<SearchStudentDTO[]> SearchStudent(string key);

        Task<APIResponse<GetParentInformationDTO>> GetParentInformation(int studentId);

        /// <summary>
        /// در پاسخ به مرحله قبل صدا زده می شود - وقتی والدین به مدرسه آمدند و حداقل یکی از فرزندانشان اجازه رفتن نداشت، برای سایر کسانی که می توانند برای گرفتن او بیایند ارسال می کنیم.
        /// </summary>
        Task<APIResponse> StudentAddedInReceivableStudentsList(int studentId);
    }
}
