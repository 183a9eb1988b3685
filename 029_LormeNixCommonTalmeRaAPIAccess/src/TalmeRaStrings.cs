/*
 * Holds default connection settings for the TalmeRa client and its sign-in, plus a few fixed
 * request paths. Each value is a private constant exposed through a read-only static property.
 * Nothing here reads configuration, so changing a default means changing the constant.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    public static class TalmeRaStrings
    {

        #region Constants

        private const string _defaultBCCClientAddress = "https://api.portal.example";
        /// <summary>
        /// Contains a {0} placeholder, so the value has to go through string.Format before it is a
        /// complete address.
        /// </summary>
        private const string _defaultAadInstance = "https://login.microsoftonline.com/{0}";
        private const string _defaultTenant = "tenant.portal.example";
        private const string _defaultClientId = "YOUR_CLIENT_ID";
        private const string _defaultResourceId = "https://acs.portal.example";
        private const string _defaultUri = "https://portal.example/SignIn";
        /// <summary>
        /// Unlike the client address, this value ends with a slash, which matters when paths are
        /// appended to it.
        /// </summary>
        private const string _defaultBCCalcServer = "https://calc.portal.example/";
        private const string _userRequest = "user/current";
        private const string _organizationRequest = "/api/v7/organization";
        private const string _tempNewTicket = "New Ticket";

        #endregion Constants

        #region End Points

        public static string DefaultTalmeRaClientAddress
        {
            get { return _defaultBCCClientAddress; }
        }

        public static string DefaultAadInstance
        {
            get { return _defaultAadInstance; }
        }

        public static string DefaultTenant
        {
            get { return _defaultTenant; }
        }

        public static string DefaultClientId
        {
            get { return _defaultClientId; }
        }

        public static string DefaultResourceId
        {
            get { return _defaultResourceId; }
        }

        public static string DefaultUri
        {
            get { return _defaultUri; }
        }

        public static string DefaultBCCalcServer
        {
            get { return _defaultBCCalcServer; }
        }

        public static string UserRequest
        {
            get { return _userRequest; }
        }

        public static string OrganizationRequest
        {
            get { return _organizationRequest; }
        }

        public static string TempNewTicket
        {
            get { return _tempNewTicket; }
        }

        public static string GetCreateProjectRequest(string orgId)
        {
            // The organization id is joined as text, with the v7 prefix written in; orgId 42 gives
            // /api/v7/organization/42/createProject, the same tail as
            // TalmeRaEndPoints.GetCreateProjectEndPoint but from a string id.
            return @"/api/v7/organization/" + orgId + "/createProject";
        }
        #endregion
    }
}
