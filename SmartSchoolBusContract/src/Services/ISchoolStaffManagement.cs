/*
 * Declares the operations available to school staff: device registration, account activation,
 * reviewing and approving change requests, and reading school, student, bus and bus-stop data.
 * Every member is asynchronous and returns APIResponse or APIResponse<T>.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff;
using SmartSchoolBus.Contract.Enums;
using System;
using System.Threading.Tasks;
using SchoolDTO = SmartSchoolBus.Contract.DataTransferObjects.SchoolStaff.SchoolDTO;

namespace SmartSchoolBus.Contract.Services
{
    public interface ISchoolStaffManagement
    {
        /// <summary>
        /// SaveDeviceDTO is reached through its ParentManagement namespace, which this file does
        /// not import.
        /// </summary>
        Task<APIResponse<bool>> SaveDevice(DataTransferObjects.ParentManagement.SaveDeviceDTO updateDevice);

        Task<APIResponse> SendAccountActivationCode(string username, string captcha);

        Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId);

        Task<APIResponse> ApproveChangeRequest(int changeRequestId);

        Task<APIResponse<GetChangeRequestDetailResponseDTO[]>> GetChangeRequests();

        Task<APIResponse<SchoolDTO>> GetSchoolInformation();

        Task<APIResponse<StudentDTO[]>> GetStudents(string lastSeenStudentName);

        Task<APIResponse<GetSchoolBusInfoResponseDTO[]>> GetSchoolBusesInfo(DateTime date);

        Task<APIResponse<BusStopDTO[]>> GetSchoolBusStops(int schoolBusId, DateTime date, EDirection direction);
    }
}
