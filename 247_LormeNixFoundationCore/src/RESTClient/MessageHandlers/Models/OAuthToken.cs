/*
 * Maps a token endpoint's JSON reply onto properties by its snake_case names. The token type's
 * casing is normalized so it can serve as an Authorization scheme.
 */
using Newtonsoft.Json;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
    public sealed class OAuthToken
    {
        private string _tokenType;

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("token_type")]
        public string TokenType 
        {
            get
            {
                return _tokenType;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _tokenType = value;
                    return;
                }
                // For example, bearer or BEARER becomes Bearer, while null and empty are stored
                // unchanged. Upper- and lowercasing follow the current culture.
                _tokenType = char.ToUpper(value[0]) + value.Substring(1).ToLower();
            }
        }
       
        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

       public OAuthToken Clone()
       {
          // Passing TokenType through the setter again is harmless, since the value is already
          // normalized.
          return new OAuthToken
          {
             AccessToken = AccessToken,
             ExpiresIn = ExpiresIn,
             TokenType = TokenType,
             Scope = Scope,
             RefreshToken = RefreshToken,
             Error = Error
          };
       }
   }
}
