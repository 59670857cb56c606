/*
 * Declares the operations a parent-facing client calls: account activation, viewing students,
 * schools and buses, and managing trusted people and their pickup schedules. It also covers change
 * requests, voyage schedules, device registration and messages. Nearly every member is
 * asynchronous and wraps its result in APIResponse or APIResponse<T>. The exceptions are noted on
 * the members themselves.
 */
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;
using System;
using System.Threading.Tasks;

namespace SmartSchoolBus.Contract.Services
{
    public interface IParentManagement
    {
        Task<APIResponse> SendAccountActivationCode(string username, string captcha);


        /// <summary>
        /// Synchronous, unlike SendAccountActivationCode, so an implementation returns the
        /// authentication info directly instead of a Task.
        /// </summary>
        APIResponse<AuthenticationInfoDTO> ActivateMyAccount(string username, string passCode);


        Task<APIResponse<GetMyStudentsResponseDTO>> GetMyStudents();

        Task<APIResponse<StudentDetailInfoDTO>> GetStudentDetailInfo(int studentId);
        Task<APIResponse<AssignedStudentResponseDTO>> GetAssignedStudentDetailInfo(int assignedStudentId);

        Task<APIResponse<SchoolInfoDTO>> GetSchoolInfo(int schoolId);

        /// <summary>
        /// canPickAllTime defaults to true, so a caller that omits it passes true.
        /// CreateAndAddTrustedPerson below takes full person details instead of a phone number and
        /// returns an int in its response.
        /// </summary>
        Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber, bool canPickAllTime = true);
        Task<APIResponse<int>> CreateAndAddTrustedPerson(int studentId, NewTrustedPersonInfoDTO newPerson);

        Task<APIResponse<TrustedPersonDTO[]>> GetTrustedPeople(int studentId);

        Task<APIResponse> RemoveTrustedPerson(int studentId, int trustedPersonId);

        Task<APIResponse> ChangePickAllTheTimeForTrustedPerson(int studentId, int trustedPersonId, bool pickAllTheTime = true);

        Task<APIResponse> SaveTrustedPersonStudentSchedule(int studentId, int trustedPersonId, ScheduleItem scheduleItem);

        /// <summary>
        /// Returns the bare array rather than an APIResponse wrapper, unlike
        /// SaveTrustedPersonStudentSchedule above, so there is no response envelope for this call.
        /// </summary>
        Task<ScheduleItem[]> GetTrustedPersonStudentSchedule(int studentId, int trustedPersonId);

        /// <summary>
        /// Synchronous, like ActivateMyAccount.
        /// </summary>
        APIResponse<GetParentInformationDTO> GetMyInformation();
        Task<APIResponse> MakeAChangeRequest(MakeAChangeRequestDTO request);

        /// <summary>
        /// Takes a date rather than an id as its last-seen marker, as GetMyStudentChangeRequest
        /// does.
        /// </summary>
        Task<APIResponse<GetMyChangeRequestsResponseDTO[]>> GetMyChangeRequests(DateTime lastSeenChangeRequestDate);

        Task<APIResponse<StudentVoyageScheduleSummaryDTO>> GetMyStudentVoyageSchedule(DateTime date, int studentId);

        Task<APIResponse<ChangeStudentVoyageScheduleResponseDTO>> ChangeStudentVoyageSchedule(ChangeStudentVoyageScheduleRequestDTO request);

        /// <summary>
        /// Returns APIResponse&lt;bool&gt;, whereas CancelChangeRequest further down returns a
        /// plain APIResponse.
        /// </summary>
        Task<APIResponse<bool>> CancelChangeStudentVoyageScheduleRequest(int requestId);

        Task<APIResponse<ParentDTO>> UpdateMyInformation(ParentInformationDTO information);




        Task<APIResponse<ParentDTO>> DoesParentExist(string username);

        Task<APIResponse<ParentDTO>> AssignParent(CandidateParentDTO candidateParent);


        Task<APIResponse<GetSchoolBusInfoResponseDTO>> GetSchoolBusInfo(int studentId, DateTime requestedDate);

        Task<APIResponse<GetSchoolBusStopsResponseDTO>> GetSchoolBusStops(int schoolBusId, DateTime requestedDate, EDirection direction);

        Task<APIResponse> CreateChangeRequest(CreateChangeRequestDTO changeRequest);

        Task<APIResponse<GetMyStudentChangeRequestResponseDTO[]>> GetMyStudentChangeRequest(int studentId, DateTime lastSeenChangeRequestDate);

        Task<APIResponse> CancelChangeRequest(int changeRequestId);

        Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId);


        Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice);

        Task<APIResponse> ReplyCompanyOfficerBusStopChangeRequest(ReplyCompanyOfficerBusStopChangeRequestDTO reply);
    
        Task<APIResponse> UpdateMyStudentInformation(UpdateMyStudentInformationDTO information);
    
    
        Task<APIResponse<GetAssignedDaysDTO[]>> GetAssignedDaysAsReceiver(int studentId);


        /// <summary>
        /// lastSeenMessageId defaults to 0. In ReadMesssage, readAll defaults to false, and a
        /// messageId is required either way.
        /// </summary>
        Task<APIResponse<MessageBoxDTO>> GetMyMessages(int lastSeenMessageId = 0);
        Task<APIResponse> ReadMesssage(int messageId, bool readAll = false);
    }
}
