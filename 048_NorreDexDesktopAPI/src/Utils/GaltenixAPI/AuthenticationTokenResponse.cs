/*
 * Plain data holder for an access-token reply; its snake_case property names bind to JSON keys
 * spelled the same way.
 */
namespace NorreDex.DesktopAPI.Utils.GaltenixAPI
{
    internal class AuthenticationTokenResponse
    {
        public string access_token { get; set; }
        public string allowed_services { get; set; }
        public int expires_in { get; set; }
        public string jti { get; set; }
        public string scope { get; set; }
        public string token_type { get; set; }
    }


}
