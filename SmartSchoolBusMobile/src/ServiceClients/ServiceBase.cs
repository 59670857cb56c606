/*
 * Provides the service clients with a base address, an anonymous access token, one URL property
 * per server operation and an HttpClient per instance. Both the address and the token are chosen
 * by IN_PRODUCTION_MODE, which returns false, so the non-production branches are the ones taken.
 * Every endpoint property appends its own fixed path to SmartSchoolBusApiBaseUrl on each read, so
 * a change to the base address reaches all of them. The abstract GetVal comes from IFoo and is
 * left to subclasses.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.DataTransferObjects.CompanyOfficerManagement;
using SmartSchoolBus.Contract.DataTransferObjects.ParentManagement;
using SmartSchoolBus.Contract.Services;
using Xamarin.Forms;
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBusMobile.ServiceClients
{
    public abstract class ServiceBase:IFoo
    {
        /// <summary>
        /// Declared by IFoo and left abstract, so every concrete service must implement it.
        /// </summary>
        public abstract Task<Int32> GetVal();

        /// <summary>
        /// Fixed to false. It is the single switch read by both the base URL getter and the token
        /// getter.
        /// </summary>
        public bool IN_PRODUCTION_MODE
        {
            get
            {
                return false;
            }
        }

        protected string SmartSchoolBusApiBaseUrl
        {
            get
            {
                // In either mode SMARTSCHOOLBUS_API_URL wins when it is set, and the branches
                // differ only in the fallback: https in production, http otherwise. The variable
                // is read on each access, so a value set later in the process is picked up.
                if (IN_PRODUCTION_MODE)
                {
                        return Environment.GetEnvironmentVariable("SMARTSCHOOLBUS_API_URL") ?? "https://transit-service.example/api";
                }
                else
                {
                    return Environment.GetEnvironmentVariable("SMARTSCHOOLBUS_API_URL") ?? "http://transit-service.example/api";
                }
            }
        }

        /// <summary>
        /// Picked by the same flag as the base URL; with that flag false, the second value is
        /// returned.
        /// </summary>
        protected string AnonymousAccessToken
        {
            get
            {
                if (IN_PRODUCTION_MODE)
                {
                    return "YOUR_PRODUCTION_ANONYMOUS_ACCESS_TOKEN";
                }
                return "YOUR_ANONYMOUS_ACCESS_TOKEN";
            }
        }

        /// <summary>
        /// Each path begins with a slash, so a base URL that ends with one yields a doubled slash
        /// in every endpoint.
        /// </summary>
        protected string SendAccountActivationCodeUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/SendAccountActivationCode";
            }
        }

        protected string ActivateMyAccountUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/ActivateMyAccount";
            }
        }

        protected string TokenUrl
        {
            get
            {
                // Token requests go to /token under the same base address as the API calls.
                return this.SmartSchoolBusApiBaseUrl + "/token";
            }
        }

        protected string GetMyStudentsUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetMyStudents";
            }
        }

        protected string GetStudentDetailInfoUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetStudentDetailInfo";
            }
        }

        protected string GetSchoolInfoUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetSchoolInfo";
            }
        }

        protected string UpdateMyInformationUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/UpdateMyInformation";
            }
        }

        /// <summary>
        /// The path sent is /UpdateStudentInformation, which differs from the property's name; the
        /// server route is what has to match.
        /// </summary>
        protected string UpdateMyStudentInformationUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/UpdateStudentInformation";
            }
        }

        protected string GetTrustedPeopleUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetTrustedPeople";
            }
        }

        protected string AddTrustedPersonUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/AddTrustedPerson";
            }
        }

        protected string CreateAndAddTrustedPersonUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/CreateAndAddTrustedPerson";
            }
        }

        protected string GetMyInformationUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetMyInformation";
            }
        }

        protected string GetSchoolBusInfoUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetSchoolBusInfo";
            }
        }

        protected string GetSchoolBusStopsUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetSchoolBusStops";
            }
        }

        protected string CreateChangeRequestUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/CreateChangeRequest";
            }
        }

        protected string GetMyStudentChangeRequestUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetMyStudentChangeRequest";
            }
        }

        /// <summary>
        /// Sends to /CancelChangeRequest, a path that differs from the property name.
        /// </summary>
        protected string CancelStudentChangeRequestUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/CancelChangeRequest";
            }
        }

        protected string DoesParentExistUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/DoesParentExist";
            }
        }

        protected string GetAssignedStudentDetailInfoUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetAssignedStudentDetailInfo";
            }
        }

        protected string GetMyChangeRequestsUrl
        {
            get
            {
                return this.SmartSchoolBusApiBaseUrl + "/GetMyChangeRequests";
            }
        }

        /// <summary>
        /// From here on the base URL is read without this., which makes no difference to the
        /// result.
        /// </summary>
        protected string RemoveTrustedPersonUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/RemoveTrustedPerson";
            }
        }

        protected string GetChangeRequestDetailUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/GetChangeRequestDetail";
            }
        }

        protected string ReplyCompanyOfficerBusStopChangeRequestUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/ReplyCompanyOfficerBusStopChangeRequest";
            }
        }

        protected string SaveDeviceUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/SaveDevice";
            }
        }

        protected string ChangePickAllTheTimeForTrustedPersonUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/ChangePickAllTheTimeForTrustedPerson";
            }
        }

        protected string GetAssignedDaysAsReceiverUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/GetAssignedDaysAsReceiver";
            }
        }

        protected string GetMyMessagesUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/GetMyMessages";
            }
        }

        /// <summary>
        /// The path is spelled exactly like the property, ReadMesssage, and must match the server
        /// route character for character.
        /// </summary>
        protected string ReadMesssageUrl
        {
            get
            {
                return SmartSchoolBusApiBaseUrl + "/ReadMesssage";
            }
        }

        /// <summary>
        /// An instance field, so each service object gets its own HttpClient, unlike the static one
        /// shared in BaseHttpClient.
        /// </summary>
        protected HttpClient httpClient = new HttpClient();
    }
}
