/*
 * Acts as the parent-side client for the school bus server API: each method builds an HTTP request
 * to a URL member, attaches a bearer token read from InDevicePropertyManager, and turns the JSON
 * reply into an APIResponse of contract DTOs. Calls without a body go out as GET with query
 * strings over the shared httpClient member, while calls carrying a DTO POST it as JSON through a
 * new HttpClient made for that call alone. Failures end in an alert with AppResources.ErrorText
 * and, in the catch, a null result. GetToken fetches a TokenModel through a form-encoded password
 * grant, and SendAccountActivationCode uses it to get a token of its own. ActivateMyAccount sends
 * no token. The members at the end throw NotImplementedException.
 */
using SmartSchoolBusMobile.Models;
using SmartSchoolBusMobile.Resx;
using SmartSchoolBusMobile.Utils;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;
using SmartSchoolBus.Contract.DataTransferObjects;
using System.Collections.Generic;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System;
using System.Globalization;
using SmartSchoolBus.Contract.Enums;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;


namespace SmartSchoolBusMobile.ServiceClients
{
    /// <summary>
    /// Each implemented method catches every exception itself, queues the alert and returns null.
    /// Apart from the NotImplementedException members, callers therefore never see a thrown
    /// exception. They must test for null instead, and for the POST methods also for an empty
    /// default response.
    /// </summary>
    public class ParentService : ParentManagementBaseService
    {
        /// <summary>
        /// Posts newPerson as the JSON body, with studentId in the query string. The caller gets
        /// one of three results: the deserialized reply on a success status, the empty
        /// APIResponse&lt;int&gt; built at the start after a non-success status, or null when
        /// anything throws.
        /// </summary>
        public async override Task<APIResponse<int>> CreateAndAddTrustedPerson(int studentId, SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.NewTrustedPersonInfoDTO newPerson)
        {
            try
            {

                // The method starts from an empty response, so a non-success status still hands
                // back a non-null object, which the caller can tell apart only by its unset
                // fields.
                var model = new APIResponse<int>();
                // The client is created and disposed within this call. The Authorization header
                // set on its DefaultRequestHeaders therefore covers only this request and never
                // reaches the shared httpClient the GET methods use.
                using (var client = new HttpClient())
                {
                    // When no token is stored, ?. yields null and concatenation treats it as
                    // empty, so the header carries the scheme with no token after it.
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(newPerson);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    // studentId is an int, so it needs no escaping; for example 42 appends
                    // "?studentId=42" to CreateAndAddTrustedPersonUrl.
                    var respond = await client.PostAsync(CreateAndAddTrustedPersonUrl + $"?studentId={studentId}", content);
                    if (respond.IsSuccessStatusCode)
                    {
                        // PostAsync has already buffered the whole body by the time it completes,
                        // so .Result on ReadAsStringAsync does not wait on the network. A body
                        // holding the JSON literal null makes model null even on a success status.
                        model = JsonConvert.DeserializeObject<APIResponse<int>>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        // This alert is awaited in place, so the empty model is returned only
                        // after the user dismisses it. The catch path, by contrast, queues its
                        // alert and returns at once.
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    // Releases the response and its buffered content before the client's using
                    // block disposes the client.
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                // BeginInvokeOnMainThread runs the alert on the UI thread whichever thread the
                // catch runs on, and does not wait for it, so null is returned straight away.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Looks up a parent by username over GET. A network failure and an empty or null body both
        /// give the caller null after an alert.
        /// </summary>
        public async override Task<APIResponse<ParentDTO>> DoesParentExist(string username)
        {
            try
            {
                // The username is URL-encoded into the query.
                var request = new HttpRequestMessage(HttpMethod.Get, DoesParentExistUrl + "?username=" + Uri.EscapeDataString(username));
                // string.Format renders a null token as an empty string, so a missing token leaves
                // only the scheme in the header, the same outcome as the ?. path in the POST
                // methods.
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                // There is no status check on the GET calls. Whatever body the server returns is
                // deserialized, so an error body comes back as whatever fields it happens to
                // match. An empty body goes to the catch, which shows the alert.
                var respond = await httpClient.SendAsync(request);
                // The body text is the only part of the response used, and it is read whatever the
                // status code is.
                var respondStr = await respond.Content.ReadAsStringAsync();

                // The JSON literal null also deserializes to null and so raises the same
                // exception. Its message text is never shown, since the catch discards the
                // exception.
                return JsonConvert.DeserializeObject<APIResponse<ParentDTO>>(respondStr) ?? throw new JsonSerializationException("The response body is empty.");
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Fetches change requests with no query parameters, sending only the bearer token.
        /// </summary>
        public async override Task<APIResponse<ChangeRequestBoxDTO>> GetMyChangeRequests()
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetMyChangeRequestsUrl);
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                // There is no null guard here, unlike DoesParentExist. An empty body deserializes
                // to null and is returned with no alert, the same value the catch returns after
                // showing one.
                return JsonConvert.DeserializeObject<APIResponse<ChangeRequestBoxDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// All three values go in the query string; a bool interpolates as its ToString text, so
        /// false becomes "pickAllTheTime=False".
        /// </summary>
        public async override Task<APIResponse> ChangePickAllTheTimeForTrustedPerson(int studentId, int trustedPersonId, bool pickAllTheTime)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, ChangePickAllTheTimeForTrustedPersonUrl + $"?studentId={studentId}&trustedPersonId={trustedPersonId}&pickAllTheTime={pickAllTheTime}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                // The reply is read as the non-generic APIResponse, so only the fields that type
                // declares are kept.
                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Unlike its neighbours this method is not an override, so it is reached only through a
        /// ParentService reference, never through a ParentManagementBaseService one.
        /// </summary>
        public async Task<APIResponse<GetParentInformationDTO>> GetMyInformation()
        {
            try
            {
                // GetMyInformationUrl is used as it stands, with no query string added.
                var request = new HttpRequestMessage(HttpMethod.Get, GetMyInformationUrl);
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetParentInformationDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }


        /// <summary>
        /// Follows the same shape as GetMyChangeRequests: token header, no parameters, and the body
        /// deserialized without a status check.
        /// </summary>
        public async override Task<APIResponse<GetMyStudentsResponseDTO>> GetMyStudents()
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetMyStudentsUrl);
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetMyStudentsResponseDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// schoolId is appended unescaped; as an int its text holds only digits and possibly a
        /// leading minus sign, neither of which needs escaping.
        /// </summary>
        public async override Task<APIResponse<SchoolInfoDTO>> GetSchoolInfo(int schoolId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetSchoolInfoUrl + $"?schoolId={schoolId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<SchoolInfoDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// studentId is passed as given, here and in the other per-student calls; this class makes
        /// no check that it matches a student returned by GetMyStudents.
        /// </summary>
        public async override Task<APIResponse<StudentDetailInfoDTO>> GetStudentDetailInfo(int studentId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetStudentDetailInfoUrl + $"?studentId={studentId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<StudentDetailInfoDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// The payload is an array inside APIResponse. A JSON [] gives a zero-length array and a
        /// JSON null gives a null one, so a caller that iterates it has to allow for both.
        /// </summary>
        public async override Task<APIResponse<SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.TrustedPersonDTO[]>> GetTrustedPeople(int studentId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetTrustedPeopleUrl + $"?studentId={studentId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement.TrustedPersonDTO[]>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Returns the constant 10 without any request, handed back as an already completed task.
        /// </summary>
        public async override Task<int> GetVal()
        {
            try
            {
                return 10;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Removal is requested over GET with both ids in the query, for example
        /// "?studentId=3&amp;trustedPersonId=8". The reply is read as the non-generic APIResponse.
        /// </summary>
        public async override Task<APIResponse> RemoveTrustedPerson(int studentId, int trustedPersonId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, RemoveTrustedPersonUrl + $"?studentId={studentId}&trustedPersonId={trustedPersonId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Works in two steps: it first gets a token through GetToken, then sends username and
        /// captcha with that token. The stored ACCESS_TOKEN is not used. Both strings are
        /// URL-escaped before they go into the query.
        /// </summary>
        public async override Task<APIResponse> SendAccountActivationCode(string username, string captcha)
        {
            try
            {
                // Passing a non-blank clientType makes GetToken choose its second client id; only
                // whether the argument is blank matters, and its text is never sent.
                var tokenModel = await GetToken("ANONYMOUS", "ANONYMOUS", "<anonymous-client-id>");

                var request = new HttpRequestMessage(HttpMethod.Get, SendAccountActivationCodeUrl + "?username=" + Uri.EscapeDataString(username) + "&captcha=" + Uri.EscapeDataString(captcha));
                // If GetToken threw, it returned null after its own alert, so this line throws and
                // the catch below queues a second alert. After a non-success token reply,
                // access_token is null and the header carries only the scheme.
                request.Headers.Add("Authorization", "Bearer " + tokenModel.access_token);
                var respond = await httpClient.SendAsync(request);
                string respondStr = await respond.Content.ReadAsStringAsync();

                // The body is read as APIResponse<PassCodeDTO> and handed back typed as the
                // non-generic APIResponse the signature declares.
                return JsonConvert.DeserializeObject<APIResponse<PassCodeDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Posts the parent's edited details and reads back a ParentDTO. It has the same three
        /// outcomes as CreateAndAddTrustedPerson.
        /// </summary>
        public async override Task<APIResponse<ParentDTO>> UpdateMyInformation(ParentInformationDTO information)
        {
            try
            {
                var model = new APIResponse<ParentDTO>();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(information);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    // All input travels in the JSON body built from information, and no query
                    // string is added.
                    var respond = await client.PostAsync(UpdateMyInformationUrl, content);
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<APIResponse<ParentDTO>>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Uses the same POST shape for a student's details. The reply is the non-generic
        /// APIResponse, or an empty one after a non-success status.
        /// </summary>
        public async override Task<APIResponse> UpdateMyStudentInformation(UpdateMyStudentInformationDTO information)
        {
            try
            {
                var model = new APIResponse();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(information);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var respond = await client.PostAsync(UpdateMyStudentInformationUrl, content);
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<APIResponse>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Requests a token from TokenUrl with the OAuth 2.0 password grant. A non-success status
        /// raises no alert here; the caller instead gets a TokenModel whose error is "error" and
        /// whose access_token is null. An exception still gives the alert and null.
        /// </summary>
        public async Task<TokenModel> GetToken(string username, string passcode, string clientType = null)
        {
            try
            {
                TokenModel model;

                using (var client = new HttpClient())
                {
                    // client_id takes the first fixed value when clientType is null, empty or
                    // whitespace and the second otherwise. For example, GetToken(u, p) uses the
                    // first, while the call in SendAccountActivationCode uses the second.
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair < string, string > ( "grant_type", "password"  ),
                        new KeyValuePair < string, string > ( "client_id" , string.IsNullOrWhiteSpace ( clientType ) ? "<client-id>" : "<anonymous-client-id>" ),
                        new KeyValuePair < string, string > ( "UserName" , username                                                                                                                    ),
                        new KeyValuePair < string, string > ( "password" , passcode                                                                                                                     )
                    };

                    // FormUrlEncodedContent escapes every key and value, so a passcode containing
                    // & or = still arrives as a single field.
                    var content = new FormUrlEncodedContent(values);

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                    var respond = await client.PostAsync(TokenUrl, content);

                    // Only a success status is parsed; any body sent with an error status is
                    // discarded in favour of the fixed error model below.
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<TokenModel>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        // This null access_token is what SendAccountActivationCode places after
                        // the Bearer prefix when the token request fails.
                        model = new TokenModel { access_token = null, error = "error" };
                    }
                    respond.Dispose();
                }

                // model is assigned on both branches before this return; null reaches the caller
                // only from the catch or from a body holding the JSON literal null.
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Sends studentId and a date-time as query values. EscapeDataString then turns the colons
        /// in the time part of the formatted date into %3A.
        /// </summary>
        public async override Task<APIResponse<GetSchoolBusInfoResponseDTO>> GetSchoolBusInfo(int studentId, DateTime requestedDate)
        {
            try
            {
                // The DateTime is written in the invariant sortable format (yyyy-MM-ddTHH:mm:ss), so
                // the text the server receives does not depend on the device's locale settings.
                var request = new HttpRequestMessage(HttpMethod.Get, GetSchoolBusInfoUrl + $"?studentId={studentId}&requestedDate={Uri.EscapeDataString(requestedDate.ToString("s", CultureInfo.InvariantCulture))}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetSchoolBusInfoResponseDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// The direction enum interpolates as its member name, not its number. The date is
        /// formatted the same culture-invariant way as in GetSchoolBusInfo.
        /// </summary>
        public async override Task<APIResponse<GetSchoolBusStopsResponseDTO>> GetSchoolBusStops(int schoolBusId, DateTime requestedDate, EDirection direction)
        {
            try
            {
                // direction is interpolated without escaping, since a member name is a plain
                // identifier. A value that is not a defined member interpolates as its number
                // instead, so (EDirection)7 gives "direction=7".
                var request = new HttpRequestMessage(HttpMethod.Get, GetSchoolBusStopsUrl + $"?schoolBusId={schoolBusId}&requestedDate={Uri.EscapeDataString(requestedDate.ToString("s", CultureInfo.InvariantCulture))}&direction={direction}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetSchoolBusStopsResponseDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        public async override Task<APIResponse> CreateChangeRequest (CreateChangeRequestDTO changeRequest)
        {
            try
            {
                var model = new APIResponse();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(changeRequest);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var respond = await client.PostAsync(CreateChangeRequestUrl, content);
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<APIResponse>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Requests a student's change requests, passing lastSeenChangeRequestDate. The date is
        /// formatted the same culture-invariant way as in GetSchoolBusInfo.
        /// </summary>
        public async override Task<APIResponse<GetMyStudentChangeRequestResponseDTO[]>> GetMyStudentChangeRequest(int studentId, DateTime lastSeenChangeRequestDate)
        {
            try
            {
                // The "s" format writes no offset or Kind, so a UTC value and a local value with
                // the same clock reading produce the same query text.
                var request = new HttpRequestMessage(HttpMethod.Get, GetMyStudentChangeRequestUrl + $"?studentId={studentId}&lastSeenChangeRequestDate={Uri.EscapeDataString(lastSeenChangeRequestDate.ToString("s", CultureInfo.InvariantCulture))}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetMyStudentChangeRequestResponseDTO[]>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }


        /// <summary>
        /// Uses CancelStudentChangeRequestUrl, with changeRequestId as the only query value,
        /// through the standard GET pattern.
        /// </summary>
        public async override Task<APIResponse> CancelChangeRequest(int changeRequestId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, CancelStudentChangeRequestUrl + $"?changeRequestId={changeRequestId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Uses the same GET pattern with changeRequestId in the query; only a transport or parse
        /// failure reaches the catch.
        /// </summary>
        public async override Task<APIResponse<GetChangeRequestDetailResponseDTO>> GetChangeRequestDetail(int changeRequestId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetChangeRequestDetailUrl + $"?changeRequestId={changeRequestId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetChangeRequestDetailResponseDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// This three-parameter overload adds canPickAllTime to the query, rendered as True or
        /// False.
        /// </summary>
        public async override Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber, bool canPickAllTime)
        {
            try
            {
                // The phone number is URL-encoded, so a leading "+" in it reaches the server as a
                // plus, not as a space.
                var request = new HttpRequestMessage(HttpMethod.Get, AddTrustedPersonUrl + $"?studentId={studentId}&cellPhoneNumber={Uri.EscapeDataString(cellPhoneNumber)}&canPickAllTime={canPickAllTime}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }
        /// <summary>
        /// assignedStudentId is the only query value, and the reply is deserialized without a
        /// status check like the other GET calls.
        /// </summary>
        public async override Task<APIResponse<AssignedStudentResponseDTO>> GetAssignedStudentDetailInfo(int assignedStudentId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetAssignedStudentDetailInfoUrl + $"?assignedStudentId={assignedStudentId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<AssignedStudentResponseDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// This two-parameter overload uses the same URL and the same phone escaping as the
        /// overload above, but leaves canPickAllTime out of the query entirely.
        /// </summary>
        public async override Task<APIResponse> AddTrustedPerson(int studentId, string cellPhoneNumber)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, AddTrustedPersonUrl + $"?studentId={studentId}&cellPhoneNumber={Uri.EscapeDataString(cellPhoneNumber)}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Posts the reply DTO to ReplyCompanyOfficerBusStopChangeRequestUrl through the per-call
        /// HttpClient pattern. A non-success status returns the empty APIResponse only after the
        /// alert is dismissed.
        /// </summary>
        public async override Task<APIResponse> ReplyCompanyOfficerBusStopChangeRequest(ReplyCompanyOfficerBusStopChangeRequestDTO reply)
        {
            try
            {
                var model = new APIResponse();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(reply);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var respond = await client.PostAsync(ReplyCompanyOfficerBusStopChangeRequestUrl, content);
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<APIResponse>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }
        /// <summary>
        /// Saves the device through the same POST pattern. After a non-success status the caller
        /// gets the freshly constructed APIResponse&lt;bool&gt; rather than null.
        /// </summary>
        public async override Task<APIResponse<bool>> SaveDevice(SaveDeviceDTO updateDevice)
        {
            try
            {
                var model = new APIResponse<bool>();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)?.ToString());
                    var json = JsonConvert.SerializeObject(updateDevice);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var respond = await client.PostAsync(SaveDeviceUrl, content);
                    if (respond.IsSuccessStatusCode)
                    {
                        model = JsonConvert.DeserializeObject<APIResponse<bool>>(respond.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK);
                    }
                    respond.Dispose();
                }
                return model;
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Uses the same GET pattern keyed by studentId and returns an array payload, which may be
        /// empty or null just as in GetTrustedPeople.
        /// </summary>
        public async override Task<APIResponse<GetAssignedDaysDTO[]>> GetAssignedDaysAsReceiver(int studentId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetAssignedDaysAsReceiverUrl + $"?studentId={studentId}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<GetAssignedDaysDTO[]>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }


        /// <summary>
        /// lastSeenMessageId defaults to 0, which sends "?lastSeenMessageId=0"; passing 57 sends
        /// "?lastSeenMessageId=57".
        /// </summary>
        public async override Task<APIResponse<MessageBoxDTO>> GetMyMessages(int lastSeenMessageId = 0)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, GetMyMessagesUrl + $"?lastSeenMessageId=" + lastSeenMessageId.ToString());
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse<MessageBoxDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// messageId and readAll both go in the query, with readAll interpolated as True or False.
        /// </summary>
        public async override Task<APIResponse> ReadMesssage(int messageId, bool readAll)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, ReadMesssageUrl + $"?messageId={messageId}&readAll={readAll}");
                request.Headers.Add("Authorization", string.Format("Bearer {0}", InDevicePropertyManager.GetProperty(InDevicePropertyManager.ACCESS_TOKEN)));
                var respond = await httpClient.SendAsync(request);
                var respondStr = await respond.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<APIResponse>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        /// <summary>
        /// Activates an account with the pass code sent to the user. It blocks until the answer
        /// arrives, as the contract declares it synchronous.
        /// </summary>
        public override APIResponse<AuthenticationInfoDTO> ActivateMyAccount(string username, string passCode)
        {
            try
            {
                // This request has no Authorization header at all, neither the stored token nor
                // one from GetToken.
                var request = new HttpRequestMessage(HttpMethod.Get, ActivateMyAccountUrl + $"?username={Uri.EscapeDataString(username)}&passCode={Uri.EscapeDataString(passCode)}");
                // .Result is used on both SendAsync and the body read. An exception from either
                // arrives wrapped in AggregateException, which the catch takes like any other.
                var respond = httpClient.SendAsync(request).Result;
                var respondStr = respond.Content.ReadAsStringAsync().Result;

                return JsonConvert.DeserializeObject<APIResponse<AuthenticationInfoDTO>>(respondStr);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.ErrorText, AppResources.OK));
                return null;
            }
        }

        // The service has no address for these, and nothing in the app calls them.
        public override Task<APIResponse<ParentDTO>> AssignParent(CandidateParentDTO candidateParent)
        {
            // Each member in this group throws directly, before any Task is created, so the
            // exception reaches the caller at the call itself, and no error alert is shown.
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

        public override Task<APIResponse<GetMyChangeRequestsResponseDTO[]>> GetMyChangeRequests(DateTime lastSeenChangeRequestDate)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse<StudentVoyageScheduleSummaryDTO>> GetMyStudentVoyageSchedule(DateTime date, int studentId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This one returns a bare ScheduleItem array task rather than an APIResponse, but it
        /// throws in the same way.
        /// </summary>
        public override Task<ScheduleItem[]> GetTrustedPersonStudentSchedule(int studentId, int trustedPersonId)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> MakeAChangeRequest(MakeAChangeRequestDTO request)
        {
            throw new NotImplementedException();
        }

        public override Task<APIResponse> SaveTrustedPersonStudentSchedule(int studentId, int trustedPersonId, ScheduleItem scheduleItem)
        {
            throw new NotImplementedException();
        }
    }
}
