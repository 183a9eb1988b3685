/*
 * Holds the signed-in user's id, first and last name and default organization. Each string getter
 * maps null to an empty string, so callers always read a non-null value.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class CurrentUserResponse
    {
        /// <summary>
        /// These fields start empty, and the getters below also turn a later null assignment into
        /// an empty string.
        /// </summary>
        private string _bcUserID = string.Empty;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;

        public LocationDTO DefaultOrganization { get; set; }

        public string BCUserId
        {
            get
            {
                if (_bcUserID == null)
                {
                    return string.Empty;
                }
                return _bcUserID;
            }
            set
            {
                _bcUserID = value;
            }
        }

        public string FirstName
        {
            get
            {
                if (_firstName == null)
                {
                    return string.Empty;
                }
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }

        public string LastName
        {
            get
            {
                if (_lastName == null)
                {
                    return string.Empty;
                }
                return _lastName;
            }
            set
            {
                _lastName = value;
            }
        }

        /// <summary>
        /// Returns the user id, which is empty rather than null when no id was set.
        /// </summary>
        public override string ToString()
        {
            return BCUserId;
        }
    }
}
