/*
 * Declares the parent-facing operations a concrete service must supply, tying the
 * IParentManagement contract to the URLs and HttpClient inherited from ServiceBase. Almost every
 * member is abstract and returns a Task. The interface's synchronous GetMyInformation is
 * implemented explicitly and throws NotImplementedException whenever it is called through an
 * IParentManagement reference.
 */
using System;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Services;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBusMobile.ServiceClients
{
    /// <summary>
    /// Because this class is abstract it need not implement ServiceBase's GetVal. The first
    /// concrete subclass must implement that as well as every member below.
    /// </summary>
    public abstract class ParentManagementBaseService : ServiceBase, IParentManagement
    {
        /// <summary>
        /// The app reads the parent's information through ParentService's awaitable GetMyInformation.
        /// </summary>
        APIResponse<GetParentInformationDTO> IParentManagement.GetMyInformation() => throw new NotImplementedException();

        public abstract Task<APIResponse<GetMyStudentsResponseDTO>> GetMyStudents();

        public abstract Task<APIResponse<SchoolInfoDTO>> GetSchoolInfo(int schoolId);

        public abstract Task<APIResponse<StudentDetailInfoDTO>> GetStudentDetailInfo(int studentId);

        public abstract Task<APIResponse<TrustedPersonDTO[]>> GetTrustedPeople(int studentId);


        /// <summary>
        /// Gets the trusted person schedule.
        /// </summary>
        /// <param name="studentId">The student id.</param>
        /// <param name="trustedPersonId">The trusted person id.</param>
        public abstract Task<ScheduleItem[]> GetTrustedPersonStudentSchedule(int studentId, int trustedPersonId);

        public abstract Task<APIResponse> SendAccountActivationCode(string username, string captcha);

        /// <summary>
        /// Unlike its neighbours this member is synchronous, so an implementation returns the
        /// response directly rather than a Task.
        /// </summary>
        public abstract APIResponse<AuthenticationInfoDTO> ActivateMyAccount(string username, string passCode);

        public abstract Task<APIResponse<ParentDTO>> UpdateMyInformation(ParentInformationDTO information);
        public abstract Task<APIResponse<ParentDTO>> AssignParent(CandidateParentDTO candidateParent);
        public abstract Task<APIResponse> UpdateMyStudentInformation(UpdateMyStudentInformationDTO information);

        public abstract Task<APIResponse<int>> CreateAndAddTrustedPerson(int studentId, NewTrustedPersonInfoDTO newPerson);
        /// <summary>
        /// A call with two arguments binds to this overload rather than the three-parameter one,
        /// because C# prefers the candidate that needs no default value filled in.
        /// </summary>
        public abstract Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber);

        public abstract Task<APIResponse<GetSchoolBusInfoResponseDTO>> GetSchoolBusInfo(int studentId, DateTime requestedDate);

        public abstract Task<APIResponse> CreateChangeRequest(CreateChangeRequestDTO changeRequest);

        public abstract Task<APIResponse<GetMyStudentChangeRequestResponseDTO[]>> GetMyStudentChangeRequest(int studentId, DateTime lastSeenChangeRequestDate);

        /// <summary>
        /// Overloaded: passing a date selects this array result, while the no-argument form returns
        /// a single ChangeRequestBoxDTO.
        /// </summary>
        public abstract Task<APIResponse<GetMyChangeRequestsResponseDTO[]>> GetMyChangeRequests(DateTime lastSeenChangeRequestDate);
        public abstract Task<APIResponse<ChangeRequestBoxDTO>> GetMyChangeRequests();        

        public abstract Task<APIResponse<ParentDTO>> DoesParentExist(string username);

        public abstract Task<APIResponse<AssignedStudentResponseDTO>> GetAssignedStudentDetailInfo(int assignedStudentId);

        public abstract Task<APIResponse> CancelChangeRequest(int changeRequestId);

        public abstract Task<APIResponse> RemoveTrustedPerson(int studentId, int trustedPersonId);

        public abstract Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId);

        public abstract Task<APIResponse> ReplyCompanyOfficerBusStopChangeRequest(ReplyCompanyOfficerBusStopChangeRequestDTO reply);

        public abstract Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice);

        /// <summary>
        /// Default values on these abstract members are bound by the static type at the call site.
        /// Callers using this base type therefore get true here, even if an override declares
        /// another default.
        /// </summary>
        public abstract Task<APIResponse> ChangePickAllTheTimeForTrustedPerson(int studentId, int trustedPersonId, bool pickAllTheTime = true);

        public abstract Task<APIResponse<GetAssignedDaysDTO[]>> GetAssignedDaysAsReceiver(int studentId);
        
        public abstract Task<APIResponse<GetSchoolBusStopsResponseDTO>> GetSchoolBusStops(int schoolBusId, DateTime requestedDate, EDirection direction);

        public abstract Task<APIResponse> MakeAChangeRequest(MakeAChangeRequestDTO request);

        public abstract Task<APIResponse> SaveTrustedPersonStudentSchedule(int studentId, int trustedPersonId, ScheduleItem scheduleItem);

        /// <summary>
        /// Reached only when canPickAllTime is passed explicitly, since a two-argument call
        /// resolves to the earlier overload.
        /// </summary>
        public abstract Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber, bool canPickAllTime = true);

        public abstract Task<APIResponse<ChangeStudentVoyageScheduleResponseDTO>> ChangeStudentVoyageSchedule(ChangeStudentVoyageScheduleRequestDTO request);

        public abstract Task<APIResponse<StudentVoyageScheduleSummaryDTO>> GetMyStudentVoyageSchedule(DateTime date, int studentId);

        public abstract Task<APIResponse<bool>> CancelChangeStudentVoyageScheduleRequest(int requestId);

        /// <summary>
        /// Callers that pass nothing send a lastSeenMessageId of 0.
        /// </summary>
        public abstract Task<APIResponse<MessageBoxDTO>> GetMyMessages(int lastSeenMessageId = 0);

        /// <summary>
        /// As with the other defaults, omitting readAll passes false when the call goes through
        /// this base type.
        /// </summary>
        public abstract Task<APIResponse> ReadMesssage(int messageId, bool readAll = false);
    }
}
