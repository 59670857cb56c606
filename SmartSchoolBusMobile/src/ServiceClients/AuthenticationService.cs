/*
 * Authentication client built on ServiceBase; its GenerateCaptcha hands back the same fixed token
 * string on every call and contacts no server.
 */
using System;
using System.Threading.Tasks;
using SmartSchoolBus.Contract.DataTransferObjects;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;



namespace SmartSchoolBusMobile.ServiceClients
{
    public class AuthenticationService : ServiceBase
    {
        public string GenerateCaptcha()
        {
            return "CAPTCHA_TOKEN_PLACEHOLDER";
        }

        public override Task<int> GetVal()
        {
            throw new NotImplementedException();
       
        }
    }
}
