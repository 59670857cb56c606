using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement;
using SmartSchoolBus.Contract.DataTransferObjects.HostessManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using System;
using System.Threading.Tasks;
using SchoolDTO = SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement.SchoolDTO;
using StudentDTO = SmartSchoolBus.Contract.DataTransferObjects.StudentDTO;
using ParentDTO = SmartSchoolBus.Contract.DataTransferObjects.CompanyStafManagement.ParentDTO;
using ServiceBusDriverDTO = SmartSchoolBus.Contract.DataTransferObjects.ServiceBusDriverDTO;
using HostessDTO = SmartSchoolBus.Contract.DataTransferObjects.HostessDTO;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// Defines interface for CompanyStaff
    /// </summary>
    public interface ICompanyStaffManagement
    {
        /// <summary>
        /// To retrieves assigned schools by officer to this staff.
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<SchoolDTO[]>> GetSchools();

        /// <summary>
        /// To retrieves all change request regarded of Assigned school
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<GetSchoolChangeRequestResponseDTO[]>> GetSchoolChangeRequests(int schoolId);

        /// <summary>
        /// To approved Change Request to change bus station time to receive.
        /// </summary>
        /// <param name="reply"></param>
        /// <returns></returns>
        Task<APIResponse> ReplyBusStopChangeRequest(ReplyBusStopChangeRequestDTO reply);

        /// <summary>
        /// To retrieves students of school
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<StudentDTO[]>> GetStudents(int schoolId);

        /// <summary>
        /// To reflect the change request is read Id database
        /// </summary>
        /// <param name="changeRequestId"></param>
        /// <returns></returns>
        Task<APIResponse> ChangeRequestRead(int changeRequestId);

        /// <summary>
        /// To retrieves parent who is in charge for student get on and get off.
        /// </summary>
        /// <param name="studentId"></param>
        /// <returns></returns>
        Task<APIResponse<ParentDTO>> GetParent(int studentId);

        /// <summary>
        /// To retrieves all buses under my/self management conditions
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<GetBusesSchoolBusDTO[]>> GetBuses(int schoolId);

        /// <summary>
        /// To retrieves all drivers in specific school
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDriverDTO[]>> GetDrivers(int schoolId);

        /// <summary>
        /// To retrieves all hostesses in specific school
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<HostessDTO[]>> GetHostesses(int schoolId);

        /// <summary>
        /// To retrieves  all routes
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<GetRouteResponseDTO[]>> GetRoutes (int schoolId);

        /// <summary>
        /// To retrieves students of the route of bus
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        Task<APIResponse<RouteInfoDTO>> GetStudentsForGetOffRoute(int schoolBusId, DateTime date);

        /// <summary>
        /// To retrieves students of the route of bus
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <returns></returns>
        Task<APIResponse<RouteInfoDTO>> GetStudentsForGetOnRoute(int schoolBusId, DateTime date);

        /// <summary>
        /// To retrieves change request detail
        /// </summary>
        /// <param name="changeRequestId"></param>
        /// <returns></returns>
        Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId);

        /// <summary>
        /// To retrieves route default stop.
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        Task<APIResponse<GetStopsResponseDTO>> GetDefaultStops(int routeId, EDirection direction);

        /// <summary>
        /// To retrieves route stops on that day.
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="direction"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        Task<APIResponse<GetStopsResponseDTO>> GetRouteStops(int routeId, EDirection direction, DateTime date);
    }
}
