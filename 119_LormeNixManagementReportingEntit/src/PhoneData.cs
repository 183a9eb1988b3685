/*
 * Pairs a phone number with its type label; the constructor fixes both strings and neither
 * property has a setter.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class PhoneData
    {
        #region Private Variable
        string _phone;
        string _phoneType;
        #endregion Private Variable

        #region Constructors
        /// <summary>
        /// Stores both arguments as given, with no null or format check.
        /// </summary>
        public PhoneData(string phone, string phoneType)
        {
            _phone = phone;
            _phoneType = phoneType;
        }
        #endregion Constructors

        #region Public Properties
        public string Phone
        {
            get { return _phone; }
        }

        public string PhoneType
        {
            get { return _phoneType; }
        }
        #endregion Public Properties
    }
}
