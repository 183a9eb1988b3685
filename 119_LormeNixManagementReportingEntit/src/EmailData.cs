/*
 * Immutable pair of an email address and its type label, both stored exactly as passed and never
 * validated or changed after construction.
 */
namespace LormeNix.Management.Reporting.Entities
{
    #region Public Classes
    /// <summary>
    /// Provides email data i.e. email address data
    /// </summary>
    public class EmailData
    {
        #region Private Fields
        private string _email;
        private string _emailType;
        #endregion

        #region Constructors
        /// <summary>
        /// Null or empty values are accepted and returned unchanged.
        /// </summary>
        public EmailData(string email, string emailType)
        {      
            this._email = email;           
            this._emailType = emailType;
        }
        #endregion

        #region Properties
        public string Email
        {
            get { return this._email; }
        }

        public string EmailType
        {
            get { return this._emailType; }
        }
        #endregion
    }

    #endregion
}
