using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.HostessManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using System;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// To provides services for hostess
    /// </summary>
    public interface IHostessManagement
    {
        /// <summary>
        /// To delivered one student 
        /// </summary>
        /// <param name="deliveredStudent"></param>
        /// <returns></returns>
        Task<APIResponse> DeliverStudent(DeliveredStudentDTO deliveredStudent);

        /// <summary>
        /// To get schools
        /// </summary>
        /// <param name="time">To show specified time of the schools the hostess work for</param>
        /// <returns></returns>
        Task<APIResponse<GetMySchoolsResponseDTO[]>> GetMySchools(DateTime time);

        /// <summary>
        /// To save device that user switch on.
        /// </summary>
        /// <param name="updateDevice"></param>
        /// <returns>
        /// if return is true means saved successfully.
        /// </returns>
        Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice);

        /// <summary>
        /// To re-send new Activation code for user Account.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="captcha"></param>
        /// <returns></returns>
        Task<APIResponse> SendAccountActivationCode(string username, string captcha);

        /// <summary>
        /// To retrieves whole information of students behloged to specfic route bus
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <returns></returns>
        Task<APIResponse<RouteInfoDTO>> GetStudentsForGetOffRoute(int schoolBusId);

        /// <summary>
        /// To retrieves whole infromation of students behloged to specfic route bus
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <returns></returns>
        Task<APIResponse<RouteInfoDTO>> GetStudentsForGetOnRoute(int schoolBusId);

        /// <summary>
        /// To retrieves all receivers who will take message and push notification
        /// </summary>
        /// <param name="studentId"></param>
        /// <returns></returns>
        Task<APIResponse<ReceiverDTO[]>> GetReceivers(int studentId);

        /// <summary>
        /// Process that hostess reponse start going to get on route
        /// </summary>
        /// <returns>
        /// Process result
        /// </returns>
        Task<APIResponse> StartGetOnRoute(int schoolBusId);

        /// <summary>
        /// It means that hostess response complete to get on route.
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <param name="isChecked">is equal to true when have called over in same day.</param>
        /// <returns></returns>
        Task<APIResponse> CompleteGetOnRoute(int schoolBusId, bool isChecked = false);

        /// <summary>
        /// It means that hostess response start going to get off route.
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <param name="isChecked">is equal to true when have called over in same day.</param>
        /// <returns></returns>
        Task<APIResponse> StartGetOffRoute(int schoolBusId, bool isChecked = false);

        /// <summary>
        /// It means that hostess response complete to get off route.
        /// </summary>
        /// <param name="schoolBusId"></param>
        /// <returns></returns>
        Task<APIResponse> CompleteGetOffRoute(int schoolBusId);

        /// <summary>
        /// To update location on route
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateLocationOnRoute(UpdateLocationOnRouteDTO location);

        /// <summary>
        /// To retrives route today schedule
        /// At least it shows today's detail.
        /// </summary>
        /// <param name="schoolBusId">Specified bus Id</param>
        /// <param name="direction">Specified the direction of time schedule</param>
        /// <returns></returns>
        Task<APIResponse<TodayScheduleDTO>> GetRouteTodaySchedule(int schoolBusId, EDirection direction);
    }
}
