namespace SmartSchoolBusMobile.Models
{
    /// <summary>
    /// The token endpoint's answer; the names are those of the JSON.
    /// </summary>
    public class TokenModel
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string userName { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
