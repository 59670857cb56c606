/*
 * Supplies derived service clients with one shared HttpClient and an event-report endpoint URL,
 * built by appending a fixed path to a base address.
 */
using System.Net.Http;
using SmartSchoolBus.Contract.DataTransferObjects;
using SmartSchoolBus.Contract.Services;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace SmartSchoolBusMobile.ServiceClients
{
    public abstract class BaseHttpClient
    {
        protected BaseHttpClient()
        {
        }

        /// <summary>
        /// Static, so all instances of every derived class send through this one HttpClient object.
        /// </summary>
        static protected HttpClient httpClient = new HttpClient();

        protected string SmartSchoolBusApiBaseUrl
        {
            get
            {
                if (Device.OS != TargetPlatform.WinPhone)
                {
                    return "http://eventreports.example";
                }
                else
                    return "http://eventreports.example";
            }
        }

        protected string ReportAnEventUrl
        {
            get
            {
                // Recomputed on every read from the base URL property.
                return this.SmartSchoolBusApiBaseUrl + "/api/reportaneventk";
            }
        }
    }
}
