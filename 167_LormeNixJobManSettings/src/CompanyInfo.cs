using System;

using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// Settings object for the company details shown on drawings. Initialize, Clone and Copy cover
    /// only the six company fields. SettingFlags and SettingName are set separately.
    /// </summary>
    [Serializable]
    public class CompanyInfo : ISettingsPluginProperties, IPersistedProperties, ICloneable
    {
        #region Fields

        /// <summary>
        /// Company information.
        /// </summary>
        private string _company;

        /// <summary>
        /// Street information.
        /// </summary>
        private string _street;

        /// <summary>
        /// City information.
        /// </summary>
        private string _city;

        /// <summary>
        /// Telephone information.
        /// </summary>
        private string _telephone;

        /// <summary>
        /// Fax information.
        /// </summary>
        private string _fax;

        /// <summary>
        /// Display name on drawing option.
        /// </summary>
        private bool _displayNameOnDrawing;                 

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CompanyInfo()
        {
            // Fields are set through the properties, so a subclass that overrides Initialize
            // changes the defaults used at construction as well.
            Initialize();
        }

        #endregion
        
        #region Methods (public)

        /// <summary>
        /// Initializes an object to default values, or resets values to default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Defaults are empty strings, not null, so a freshly built or reset object can be read
            // without null checks.
            Company = "";
            Street = "";
            City = "";
            Telephone = "";
            Fax = "";
            DisplayNameOnDrawing = false;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // A shallow copy is enough here because every field is a string, bool, enum or similar
            // value. Strings cannot be changed in place, so setting a property on the clone never
            // alters the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(CompanyInfo from)
        {
            // A null source or copying onto itself does nothing. Passing null never clears the
            // existing values.
            if ((from == null) || (this == from))
            {
                return;
            }

            // Property-by-property assignment keeps this instance, so code holding a reference to
            // it sees the new values. SettingFlags and SettingName are not touched.
            Company = from.Company;
            Street = from.Street;
            City = from.City;
            Telephone = from.Telephone;
            Fax = from.Fax;
            DisplayNameOnDrawing = from.DisplayNameOnDrawing;
        }

        #endregion

        #region Properties (public)

        /// <summary>
        /// Company Name.
        /// </summary>
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        /// <summary>
        /// Street Number and Name.
        /// </summary>
        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }

        /// <summary>
        /// City, State.
        /// </summary>
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        /// <summary>
        /// Telephone Number.
        /// </summary>
        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

        /// <summary>
        /// Fax Number.
        /// </summary>
        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        /// <summary>
        /// Display Name on Drawings.
        /// </summary>
        public bool DisplayNameOnDrawing
        {
            get { return _displayNameOnDrawing; }
            set { _displayNameOnDrawing = value; }
        }

        #endregion

        #region IPersistedProperties Members

        private PersistedPropertiesFlags _settingFlags;

        public PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }

        private string _settingName;

        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }

        #endregion
    }
}
