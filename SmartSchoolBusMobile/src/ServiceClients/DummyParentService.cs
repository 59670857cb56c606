/*
 * Implements the parent-management contract from ParentManagementBaseService without any network
 * traffic. GetMyStudents is the member with behaviour of its own. It reads the isServerDown flag
 * and, while the flag is false, raises and catches its own exception so that it can queue a
 * warning alert on the UI thread. On both paths the caller gets null instead of data. Callers of
 * this class must therefore treat null as "no response". For the overloads with optional
 * parameters, C# default-value rules decide which defaults apply.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using Xamarin.Forms;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBusMobile.ServiceClients
{
    public class DummyParentService : ParentManagementBaseService
    {
        /// <summary>
        /// Unlike the other members, this returns the response object directly rather than a Task,
        /// so callers get it synchronously with no await.
        /// </summary>
        public override APIResponse<AuthenticationInfoDTO> ActivateMyAccount(string username, string passCode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A two-argument call to AddTrustedPerson binds here, because C# prefers the candidate
        /// that needs no default parameter filled in. The three-argument overload further down is
        /// reached only when canPickAllTime is passed explicitly.
        /// </summary>
        public override Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<ParentDTO>> AssignParent(CandidateParentDTO candidateParent)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<bool>> CancelChangeStudentVoyageScheduleRequest(int requestId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<ChangeStudentVoyageScheduleResponseDTO>> ChangeStudentVoyageSchedule(ChangeStudentVoyageScheduleRequestDTO request)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<int>> CreateAndAddTrustedPerson(int studentId, NewTrustedPersonInfoDTO newPerson)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<ParentDTO>> DoesParentExist(string username)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This is the parameterless overload. The DateTime overload of GetMyChangeRequests further
        /// down returns an array of responses instead of a single box.
        /// </summary>
        public override Task<APIResponse<ChangeRequestBoxDTO>> GetMyChangeRequests()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Defaults to false. While it is false, GetMyStudents goes through the exception and alert
        /// path.
        /// </summary>
        bool isServerDown;
        /// <summary>
        /// Returns null on both paths, so callers never get a response object from here; the async
        /// signature only wraps that null in a completed task.
        /// </summary>
        public override async Task<APIResponse<GetMyStudentsResponseDTO>> GetMyStudents()
        {
            try
            {
                // With the flag set, the method returns null quietly and shows no alert.
                if (isServerDown)
                    return null;
                // This throw lands in the catch below, which is how the flag-false case reaches
                // the alert.
                throw new Exception();
            }
            catch (Exception e)
            {
                // The alert is queued on the main thread because DisplayAlert must run on the UI
                // thread. The method returns before the user dismisses it.
                // Application.Current.MainPage must be non-null when the queued lambda runs;
                // otherwise the dereference fails there, not inside this method.
                Device.BeginInvokeOnMainThread(async () => {

                    // The Turkish text tells the user that the service could not be reached and is
                    // not running, and offers a single OK button.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("UYARI", "Servise bağlanılırken bir hata oluştu , servis ayakta değil", "Tamam");

                });
                return null;
            }
        }

        

        public override Task<APIResponse<StudentVoyageScheduleSummaryDTO>> GetMyStudentVoyageSchedule(DateTime date, int studentId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<SchoolInfoDTO>> GetSchoolInfo(int schoolId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<StudentDetailInfoDTO>> GetStudentDetailInfo(int studentId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<TrustedPersonDTO[]>> GetTrustedPeople(int studentId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike its neighbours, this returns a bare ScheduleItem array with no APIResponse
        /// wrapper, so there is no status to inspect.
        /// </summary>
        public override Task<ScheduleItem[]> GetTrustedPersonStudentSchedule(int studentId, int trustedPersonId)
        {
            throw new NotImplementedException();
        }
        public override Task<int> GetVal()
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> RemoveTrustedPerson(int studentId, int trustedPersonId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> SaveTrustedPersonStudentSchedule(int studentId, int trustedPersonId, ScheduleItem scheduleItem)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> SendAccountActivationCode(string username, string captcha)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<ParentDTO>> UpdateMyInformation(ParentInformationDTO information)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetSchoolBusInfoResponseDTO>> GetSchoolBusInfo(int studentId, DateTime requestedDate)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetSchoolBusStopsResponseDTO>> GetSchoolBusStops(int schoolBusId, DateTime requestedDate, EDirection direction)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> CreateChangeRequest(CreateChangeRequestDTO changeRequest)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetMyStudentChangeRequestResponseDTO[]>> GetMyStudentChangeRequest(int studentId, DateTime lastSeenChangeRequestDate)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> CancelChangeRequest(int changeRequestId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetMyChangeRequestsResponseDTO[]>> GetMyChangeRequests(DateTime lastSeenChangeRequestDate)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> MakeAChangeRequest(MakeAChangeRequestDTO request)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber, bool canPickAllTime = true)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<AssignedStudentResponseDTO>> GetAssignedStudentDetailInfo(int assignedStudentId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> ReplyCompanyOfficerBusStopChangeRequest(ReplyCompanyOfficerBusStopChangeRequestDTO reply)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// If pickAllTheTime is omitted, C# takes the default from the declaration of the caller's
        /// static type. A call made through the base class therefore uses the base class's default,
        /// not this true.
        /// </summary>
        public override Task<APIResponse> ChangePickAllTheTimeForTrustedPerson(int studentId, int trustedPersonId, bool pickAllTheTime = true)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<GetAssignedDaysDTO[]>> GetAssignedDaysAsReceiver(int studentId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> UpdateMyStudentInformation(UpdateMyStudentInformationDTO information)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<MessageBoxDTO>> GetMyMessages(int lastSeenMessageId = 0)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> ReadMesssage(int messageId, bool readAll = false)
        {
            throw new NotImplementedException();
        }
    }
}
