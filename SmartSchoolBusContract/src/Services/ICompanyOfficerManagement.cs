using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.Helper;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    /// <summary>
    /// To handles interface with windows Company officers.
    /// </summary>
    public interface ICompanyOfficerManagement
    {
        /// <summary>
        /// To retrive assigned schools' infromation for my/self
        /// </summary>
        /// <returns>
        /// Successfull retrival will return all infromation of assigned schools
        /// </returns>
        APIResponse<SchoolDTO[]> GetMyAssignedSchools();

        /// <summary>
        /// To retrive students' information
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<StudentDTO[]>> GetStudents(int schoolId);

        /// <summary>
        /// To retrive drivers' infromation
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDriverDTO[]>> GetDrivers(int schoolId);

        /// <summary>
        /// To retrive hostesses' information
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<HostessDTO[]>> GetHostesses(int schoolId);

        /// <summary>
        /// To retrive all drivers' information
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDriverDTO[]>> GetAllDrivers();

        /// <summary>
        /// To retrive all hostesses' information
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<HostessDTO[]>> GetAllHostess();

        /// <summary>
        /// To retrive all buses under my/self management conditions
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<ServiceBusDTO[]>> GetAllBuses();

        /// <summary>
        /// To retrive buses of assigned schools.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<GetBusesSchoolBusDTO[]>> GetBuses(int schoolId);

        /// <summary>
        /// To create or update(If serviceBus.ServiceBus.Id is not zero) infromation of School Bus
        /// </summary>
        /// <param name="serviceBus"></param>
        /// <returns></returns>
        Task<APIResponse> SaveServiceBus(SaveServiceBusDTO serviceBus);

        /// <summary>
        /// To passivate service bus
        /// </summary>
        /// <param name="serviceBusId"></param>
        /// <returns></returns>
        Task<APIResponse> PassivatingServiceBus(int serviceBusId);

        /// <summary>
        /// To activate service bus
        /// </summary>
        /// <param name="serviceBusId"></param>
        /// <returns></returns>
        Task<APIResponse> ActivateServiceBus(int serviceBusId);

        /// <summary>
        /// To create or udpate(if driver.ServiceBusDriver.Id is not zero) information of service bus driver.
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        Task<APIResponse> SaveDriver(SaveDriverDTO driver);

        /// <summary>
        /// To passivate service bus driver
        /// </summary>
        /// <param name="driverId"></param>
        /// <returns></returns>
        Task<APIResponse> PassivatingDriver(int driverId);

        /// <summary>
        /// To activate service bus driver
        /// </summary>
        /// <param name="driverId"></param>
        /// <returns></returns>
        Task<APIResponse> ActivateDriver(int driverId);

        /// <summary>
        /// To create or update(if hostess.Hostess.Id is not zero) information of hostess
        /// </summary>
        /// <param name="hostess"></param>
        /// <returns></returns>
        Task<APIResponse> SaveHostess(SaveHostessDTO hostess);

        /// <summary>
        /// To activate hostess.
        /// </summary>
        /// <param name="hostessId"></param>
        /// <returns></returns>
        Task<APIResponse> ActivateHostess(int hostessId);

        /// <summary>
        /// To passivate hostess
        /// </summary>
        /// <param name="hostessId"></param>
        /// <returns></returns>
        Task<APIResponse> PassivatingHostess(int hostessId);

        /// <summary>
        /// To assign students to get on route that my managing.
        /// </summary>
        /// <param name="route"></param>
        /// <returns></returns>
        Task<APIResponse<AssignStudentToRouteGetOnResponseDTO>> AssignStudentToGetOnRoute(AssignStudentToRouteGetOnDTO route);

        /// <summary>
        /// To assign students to get off route that my managing.
        /// </summary>
        /// <param name="route"></param>
        /// <returns></returns>
        Task<APIResponse<AssignStudentToRouteGetOffResponseDTO>> AssignStudentToGetOffRoute(AssignStudentToRouteGetOffDTO route);

        /// <summary>
        /// To retrive all routes information by School Id
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<GetRouteResponseDTO[]>> GetRoutes(int schoolId);

        /// <summary>
        /// To create new route 
        /// </summary>
        /// <param name="route"></param>
        /// <returns>
        /// If successful return created route id
        /// </returns>
        Task<APIResponse<AddNewRouteResponseDTO>> AddNewRoute(AddNewRouteDTO route);

        /// <summary>
        /// To update route
        /// </summary>
        /// <param name="route"></param>
        /// <returns>
        /// If successful return updated route id
        /// </returns>
        Task<APIResponse> UpdateRoute(UpdateRouteDTO route);

        /// <summary>
        /// To passivate route
        /// </summary>
        /// <param name="routeId"></param>
        /// <returns></returns>
        Task<APIResponse> PassivateRoute(int routeId, bool isChecked =false);

        /// <summary>
        /// To activate route
        /// </summary>
        /// <param name="routeId"></param>
        /// <returns></returns>
        Task<APIResponse> ActivateRoute(int routeId);

        /// <summary>
        /// To retrieves all students running on the route
        /// </summary>
        /// <param name="routeId">Id of route</param>
        /// <param name="direction">Direction of route running</param>
        /// <returns></returns>
        Task<APIResponse<GetStudentsOnRouteResponseDTO>> GetStudentsOnRoute(int routeId, EDirection direction);

        /// <summary>
        /// To retrieves route exact stops
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        Task<APIResponse<GetStopsResponseDTO>> GetDefaultStops(int routeId, EDirection direction);

        /// <summary>
        /// To retrives information of route in which the student is running in get on route
        /// </summary>
        /// <param name="studentId">To specifies who you are asking about each</param>
        /// <returns></returns>
        Task<APIResponse<GetStudentRouteResponseDTO>> GetStudentGetOnRoute(int studentId);

        /// <summary>
        /// To retrives information of route in which the student is running in get off route
        /// </summary>
        /// <param name="studentId">To specifies who you are asking about each</param>
        /// <returns></returns>
        Task<APIResponse<GetStudentRouteResponseDTO>> GetStudentGetOffRoute(int studentId);

        /// <summary>
        /// To retrieves receipt parent about who will receive sms and push notification.
        /// </summary>
        /// <param name="studentId"></param>
        /// <returns></returns>
        Task<APIResponse<ParentDTO>> GetParent(int studentId);

        /// <summary>
        /// To create new parent that have not used ssb before to be parent and also be receipt who will 
        /// recieve sms or push notification.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        Task<APIResponse<ParentDTO>> CreateParent(ParentDTO parent);

        /// <summary>
        /// To add exist parent to receive alerts.
        /// </summary>
        /// <remarks>
        /// I know that this method has as same features as previous's method does.
        /// but I think there be less information passing each other led to 
        /// check carefully what values are given 
        /// </remarks>
        /// <param name="studentId"></param>
        /// <param name="cellPhoneNumber"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        Task<APIResponse<ParentDTO>> AddExistParent(
            int studentId,
            string cellPhoneNumber,
            string description);

        /// <summary>
        /// To update student's infromation(who receive sms and push and time to receive)
        /// </summary>
        /// <param name="updateGetOnRoute"></param>
        /// <returns></returns>
        Task<APIResponse<UpdateStudentRouteResponseDTO>> UpdateStudentGetOnRoute(UpdateStudentRouteDTO updateGetOnRoute);

        /// <summary>
        /// To update student's infromation(who receive sms and push and time to receive)
        /// </summary>
        /// <param name="updateGetOffRoute"></param>
        /// <returns></returns>
        Task<APIResponse<UpdateStudentRouteResponseDTO>> UpdateStudentGetOffRoute(UpdateStudentRouteDTO updateGetOffRoute);

        /// <summary>
        /// To organize route stops order
        /// </summary>
        /// <param name="organizeRouteStopsOrder"></param>
        /// <returns></returns>
        Task<APIResponse> OrganizeRouteStopsOrder(OrganizeRouteStopsOrderDTO[] organizeRouteStopsOrder);

        /// <summary>
        /// To update student's class
        /// </summary>
        /// <param name="student"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateStudentClass(UpdateStudentClassDTO student);

        /// <summary>
        /// To retrieves all change request of assigned school.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="forToday">
        /// In order to specify to retrieve whole request or today request.
        /// </param>
        /// <returns></returns>
        Task<APIResponse<GetSchoolChangeRequestResponseDTO[]>> GetSchoolChangeRequests(int schoolId, bool forToday=false);

        /// <summary>
        /// To reflect the change request is read Id database
        /// </summary>
        /// <param name="changeRequestId"></param>
        /// <returns></returns>
        Task<APIResponse> ChangeRequestRead(int changeRequestId);

        /// <summary>
        /// To create officer staff for officer.
        /// </summary>
        /// <param name="staff"></param>
        /// <returns></returns>
        Task<APIResponse<int>> CreateCompanyOfficerStaff(CompanyOfficerStaffDTO staff);

        /// <summary>
        /// To activate activation status of Staff.
        /// </summary>
        /// <param name="staffId"></param>
        /// <returns></returns>
        Task<APIResponse> ActivateCompanyOfficerStaff(int staffId);

        /// <summary>
        /// To passivate the activation status of Staff.
        /// </summary>
        /// <param name="staffId"></param>
        /// <returns></returns>
        Task<APIResponse> PassivateCompanyOfficerStaff(int staffId);

        /// <summary>
        /// To retrieves staff that owned by he/She
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<GetCompanyOfficerStaffsDTO[]>> GetCompanyOfficerStaffs();

        /// <summary>
        /// To update Company officer's profile picture
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateCompanyOfficerProfilePicture(FileDTO avatar);

        /// <summary>
        /// To update Company officer's password
        /// </summary>
        /// <param name="updatePassword"></param>
        /// <returns></returns>
        Task<APIResponse> UpdateCompanyOfficerPassword(UpdatePasswordDTO updatePassword);

        /// <summary>
        /// To approved Change Request to change bus station time to receive.
        /// </summary>
        /// <param name="reply"></param>
        /// <returns></returns>
        Task<APIResponse> ReplyBusStopChangeRequest(ReplyBusStopChangeRequestDTO reply);

        /// <summary>
        /// To retrieves unread messages of my alerts on mobile.
        /// </summary>
        /// <returns></returns>
        Task<APIResponse<UnreadMessageResponseDTO>> GetMyUnreadMessages();

        /// <summary>
        /// To search change request by given legend.
        /// </summary>
        /// <param name="criteriaObject"></param>
        /// <returns></returns>
        Task<APIResponse<GetSchoolChangeRequestResponseDTO[]>> SchoolChangeRequests(
            SearchChangeRequestCO criteriaObject);

        /// <summary>
        /// To retrieves detailed information of change request
        /// </summary>
        /// <param name="changeRequestId"></param>
        /// <returns></returns>
        Task<APIResponse<GetSchoolChangeRequestResponseDTO>> GetChangeRequestDetail(int changeRequestId);

        /// <summary>
        /// To get classes
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        Task<APIResponse<ClassDTO[]>> GetClasses(int schoolId);
    }
}
