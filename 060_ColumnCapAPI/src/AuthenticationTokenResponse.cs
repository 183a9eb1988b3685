/*
 * Holds an access-token response: the token, its type, scope, allowed services, jti identifier and
 * integer expires_in lifetime.
 */
namespace ColumnCapAPI
{
    public class AuthenticationTokenResponse
    {
        public string access_token { get; set; }
        public string allowed_services { get; set; }
        public int expires_in { get; set; }
        public string jti { get; set; }
        public string scope { get; set; }
        public string token_type { get; set; }
    }
}
