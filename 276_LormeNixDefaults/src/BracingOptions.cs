using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;

using LormeNix.Common;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Summary description for BracingOptions.
    /// </summary>
    [Serializable]
    public class BracingOptions : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable, IDeserializationCallback
    {
        #region Private Variables

        private bool _isDesignLateralBrace;
        private int _maxBraces;

        [NonSerialized]
        private IMaterial _lateralBraFinalMat;

        private Guid _lateralBraFinalMatID;

        [NonSerialized]
        private IConsiderList _invIDBrc;

        private Guid _braceInvID;
        private FixityToken _matFixityBrcToken;

        [NonSerialized]
        private IMaterial _lateralBraStartMat;

        private Guid _lateralBraStartMatID;
        private BracingTypeFlag _opPermBracing;
        private BracingTypeFlag _ipPermanentBracing;
        private BracingTypeFlag _opTempTCBracing;
        private BracingTypeFlag _opTempBCBracing;
        private int _lateralBracingNailType;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        private bool _shouldDisableAdvanced;  // Temporary flag for keeping track of _matFixityBrc with restoring form defaults

        private bool unique = false;

        [NonSerialized]
        private System.Runtime.Serialization.SerializationInfo _serializationInfo;  // Fix for quoter 4274068 - used for backwards comparability with special serialization/deserialization code below

        private sbyte version = 0;
        private const sbyte currentVersion = 1;

		#endregion

		#region Properties

		/// <summary>
		/// Returns boolean of whether this default is the one chosen by default, or overridden.
		/// </summary>
		public bool Unique
		{
			get { return unique; }
			set { unique = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether [should disable advanced setting].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [should disable advanced setting]; otherwise, <c>false</c>.
        /// </value>
        public bool ShouldDisableAdvanced
        {
            get { return this._shouldDisableAdvanced; }
            set { this._shouldDisableAdvanced = value; }
        }

        /// <summary>
        /// Lateral Bracing "Derive Required Bracing" Flag
        /// </summary>
        public bool IsDesignLateralBrace
        {
            get { return this._isDesignLateralBrace; }
            set { this._isDesignLateralBrace = value; }
        }

        /// <summary>
        /// Maximum Braces for Each Member
        /// </summary>
        public int MaxBraces
        {
            get { return this._maxBraces; }
            set { this._maxBraces = value; }
        }

        /// <summary>
        /// The Material to use as values for the Requird Bracing Material.
        /// </summary>
        public IMaterial LateralBraStartMat
        {
            get
            {
                if (this._lateralBraStartMat == null)
                {
                    // The lookup uses the cached consider list field, not InvIDBrc, so it may be
                    // null until the list has been resolved.
                    this._lateralBraStartMat = MaterialDeserializeUtils.GetSerializedMaterial(this._lateralBraStartMat, this._lateralBraStartMatID, this._invIDBrc);
                }

                return this._lateralBraStartMat;
            }
            set
            {
                this._lateralBraStartMat = value;
                if (this._lateralBraStartMat != null)
                {
                    this._lateralBraStartMatID = this._lateralBraStartMat.Id;
                }
                else
                {
                    this._lateralBraStartMatID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Get the ID for the Lateral Brace Starting IMaterial.
        /// </summary>
        public Guid LateralBraStartMatID
        {
            get { return this._lateralBraStartMatID; }
        }

        /// <summary>
        /// The IMaterial of the available material to use for bracing (used to set up the Required Bracing Material on the Lateral Bracing page).
        /// </summary>
        public IMaterial LateralBraFinalMat
        {
            get
            {
                if (this._lateralBraFinalMat == null)
                {
                    this._lateralBraFinalMat = MaterialDeserializeUtils.GetSerializedMaterial(this._lateralBraFinalMat, this._lateralBraFinalMatID, this._invIDBrc);
                }
                return this._lateralBraFinalMat;
            }
            set
            {
                this._lateralBraFinalMat = value;
                if (this._lateralBraFinalMat != null)
                {
                    this._lateralBraFinalMatID = this._lateralBraFinalMat.Id;
                }
                else
                {
                    this._lateralBraFinalMatID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// The ID of the LateralBraFinalMat to be a part of the available material to use for bracing (used to set up the Required Bracing Material on the Lateral Bracing page).
        /// </summary>
        public Guid LateralBraFinalMatID
        {
            get { return this._lateralBraFinalMatID; }
        }

        public IConsiderList InvIDBrc
        {
            get
            {
                if (this._invIDBrc == null)
                {
                    this._invIDBrc = MaterialDeserializeUtils.GetSerializedConsiderList(this._invIDBrc, this._braceInvID, ApplicationCategoryEnum.Lateral_Bracing);
                }

                return this._invIDBrc;
            }

            set
            {
                this._invIDBrc = value;
                if (this._invIDBrc != null)
                {
                    this._braceInvID = this._invIDBrc.Id;
                }
                else
                {
                    this._braceInvID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// The System.Guid related to the chosen lateral bracing IConsiderList.
        /// </summary>
        public System.Guid BraceInvID
        {
            get { return this._braceInvID; }
        }

        /// <summary>
        /// A MaterialManagement->Fixity that exists because this wants a fixity on materials.
        /// </summary>
        public IFixity MatFixityBrc
        {
            // With no stored token a new default fixity is returned, so this getter never yields
            // null from a missing token.
            get
            {
                if (this._matFixityBrcToken == null)
                {
                    return FixityToken.NewInstance().Fixity;
                }
                else
                {
                    return this._matFixityBrcToken.Fixity;
                }

            }
            set
            {
                // Each assignment wraps the value in a new token instead of reusing the existing
                // one.
                this._matFixityBrcToken = FixityToken.NewInstance(value);
            }
        }

        /// <summary>
        /// Determines the types of permanent overplane bracing.
        /// </summary>
        public BracingTypeFlag OPPermanentBracing
        {
            get { return this._opPermBracing; }
            set { this._opPermBracing = value; }
        }

        /// <summary>
        /// Determines the types of permanent in plane bracing.
        /// </summary>
        public BracingTypeFlag IPPermanentBracing
        {
            get { return this._ipPermanentBracing; }
            set { this._ipPermanentBracing = value; }
        }

        /// <summary>
        /// Determines if the top chord is to be braced during construction. (true - yes)
        /// </summary>
        public BracingTypeFlag OPTempTCBracing
        {
            get { return this._opTempTCBracing; }
            set { this._opTempTCBracing = value; }
        }

        /// <summary>
        /// Determines if the Bottom chord is to be braced during construction. (true - yes)
        /// </summary>
        public BracingTypeFlag OPTempBCBracing
        {
            get { return this._opTempBCBracing; }
            set { this._opTempBCBracing = value; }
        }

        /// <summary>
        /// The lateral bracing nail type. Used with FastenerCount to determine how much bracing should be present.
        /// </summary>
        public int LateralBracingNailType
        {
            get { return this._lateralBracingNailType; }
            set { this._lateralBracingNailType = value; }
        }

        #region ISettingsPluginProperties members

        /// <summary>
        /// The PersistedPropertiesFlags of an object.
        /// </summary>
        public PersistedPropertiesFlags SettingFlags
		{
			get { return this._settingFlags; }
			set { this._settingFlags = value; }
		}

		/// <summary>
		/// The name related to a set of settings (lateralBracingDefaultsName).
		/// </summary>
		public string SettingName
		{
			get { return this._settingName; }
			set { this._settingName = value; }
		}
		#endregion

		#endregion

		#region Constructors

        /// <summary>
        /// Constructor, initialize members
        /// </summary>
        public BracingOptions()
        {
            this.Initialize();
            this.version = currentVersion;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public virtual void Initialize()
        {
            this.IsDesignLateralBrace = false;
            this.MaxBraces = 0;
            this.LateralBraStartMat = null;
            this.LateralBraFinalMat = null;
            this.InvIDBrc = null;
            this._matFixityBrcToken = null;
            this.OPPermanentBracing = BracingTypeFlag.BT_IN_PLANE;
            this.IPPermanentBracing = BracingTypeFlag.BT_IN_PLANE;
            this.OPTempTCBracing = BracingTypeFlag.BT_NONE;
            this.OPTempBCBracing = BracingTypeFlag.BT_NONE;
            this.LateralBracingNailType = 0;
            this.SettingFlags = PersistedPropertiesFlags.None;
            this.SettingName = string.Empty;
            // True is the default on purpose; restoring form defaults depends on this value rather
            // than on the field's implicit false.
            this.ShouldDisableAdvanced = true; // Call this method. Don't use the auto-initialization value for this member!
            this.Unique = false;

        }

        /// <summary>
        /// Constructs a <see cref="BracingOptions"/> object from a serialized string
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public BracingOptions(SerializationInfo info, StreamingContext context)
        {
            this.Initialize();
            SerializationHelper.SetFields(this, info, context);
            // The info is kept until OnDeserialization, which reads the legacy fixity entry from
            // it and then releases it.
            this._serializationInfo = info;  // Fix for quoter 4274068 - used for backwards comparability with special serialization/deserialization code below

            // A missing or older version marks the settings unique and upgrades the version, as
            // BearingOptions does.
            if (this.version != currentVersion)
            {
                this.unique = true;
                this.version = currentVersion;
            }
        }

		#endregion

		#region Methods

        /// <summary>
        /// Copy method
        /// </summary>
        /// <param name="from">Object to copy from</param>
        public virtual void Copy(BracingOptions from)
        {
            // The cast makes this call the overloaded operator, which treats null or the same
            // reference as equal and returns early.
            if (from == (BracingOptions)null || this == from)
            {
                return;
            }

            this.IsDesignLateralBrace = from.IsDesignLateralBrace;
            this.MaxBraces = from.MaxBraces;
            this.LateralBraStartMat = from.LateralBraStartMat;
            this.LateralBraFinalMat = from.LateralBraFinalMat;
            this.InvIDBrc = from.InvIDBrc;
            this.OPPermanentBracing = from.OPPermanentBracing;
            this.IPPermanentBracing = from.IPPermanentBracing;
            this.OPTempBCBracing = from.OPTempBCBracing;
            this.OPTempTCBracing = from.OPTempTCBracing;
            this.LateralBracingNailType = from.LateralBracingNailType;
            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
            this.ShouldDisableAdvanced = from.ShouldDisableAdvanced;
            this.Unique = from.Unique;
            // The fixity is wrapped in a fresh token and then copied field by field from the
            // source.
            this.MatFixityBrc = from.MatFixityBrc == null ? null : from.MatFixityBrc;
            if (this.MatFixityBrc != null)
                this.MatFixityBrc.Copy(from.MatFixityBrc);
        }

        public virtual object Clone()
        {
            BracingOptions clone = (BracingOptions)this.MemberwiseClone();
            // Clone replaces the shared fixity token with one holding a cloned Fixity; the
            // material references stay shared with the original.
            clone.MatFixityBrc = this.MatFixityBrc == null ? null : (Fixity)((ICloneable)this.MatFixityBrc).Clone();
            return clone;
        }

        /// <summary>
        /// Initialize InvIDBrc
        /// </summary>
        /// <param name="facility">IOrganization object - the Facility the object will used at.</param>
        public void InitializeConsiderLists(IOrganization facility)
        {
            System.Collections.Generic.IList<IConsiderList> cls = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.Lateral_Bracing), facility);

            if (cls.Count < 1)
            {
                return;
            }
            if (this._braceInvID == Guid.Empty)
            {
                this.InvIDBrc = cls[0];
            }
            else
            {
                bool hasValidConsiderList = false;
                foreach (IConsiderList icl in cls)
                {
                    if (icl.Id.Equals(this.BraceInvID))
                    {
                        hasValidConsiderList = true;
                        break;
                    }
                }

                if (!hasValidConsiderList)
                {
                    this.InvIDBrc = cls[0];
                }
            }
        }

        #region Overridable Object methods

        public static bool operator ==(BracingOptions d1, BracingOptions d2)
        {
            // Casts to object avoid calling this operator again; a null left side is equal only to
            // another null.
            if ((object)d1 == (object)d2)
            {
                return true;
            }
            if ((object)d1 == null)
            {
                return false;
            }
            return d1.Equals(d2);
        }

        /// <summary>
        /// Equals override, uses CompareSave.
        /// </summary>
        /// <param name="obj">
        /// Object to compare equality with.
        /// </param>
        /// <returns>
        /// The equality of the two BracingOptions objects.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            BracingOptions other = (BracingOptions)obj;
            // Both the list ID and the resolved list are compared, and the comparison of the list
            // and materials runs through their getters, which may trigger lazy lookups.
            return this.BraceInvID == other.BraceInvID &&
                this.InvIDBrc == other.InvIDBrc &&
                this.IPPermanentBracing == other.IPPermanentBracing &&
                this.IsDesignLateralBrace == other.IsDesignLateralBrace &&
                this.MaxBraces == other.MaxBraces &&
                this.LateralBraStartMat == other.LateralBraStartMat &&
                this.LateralBraFinalMat == other.LateralBraFinalMat &&
                this.LateralBracingNailType == other.LateralBracingNailType &&
                this.MatFixityBrc.Equals(other.MatFixityBrc) &&
                this.OPPermanentBracing == other.OPPermanentBracing &&
                this.OPTempTCBracing == other.OPTempTCBracing &&
                this.OPTempBCBracing == other.OPTempBCBracing &&
                this.SettingFlags == other.SettingFlags &&
                this.SettingName == other.SettingName &&
                this.ShouldDisableAdvanced == other.ShouldDisableAdvanced;
        }

        /// <summary>
        /// Get a hash code from the fields on the object
        /// </summary>
        /// <returns>
        /// The hash of the object.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash follows the same fields as Equals so equal instances hash alike; it throws
            // if SettingName is null.
            return BraceInvID.GetHashCode() ^
                HashOf(InvIDBrc) ^
                IPPermanentBracing.GetHashCode() ^
                IsDesignLateralBrace.GetHashCode() ^
                MaxBraces.GetHashCode() ^
                HashOf(LateralBraStartMat) ^
                HashOf(LateralBraFinalMat) ^
                LateralBracingNailType.GetHashCode() ^
                MatFixityBrc.GetHashCode() ^
                OPPermanentBracing.GetHashCode() ^
                OPTempTCBracing.GetHashCode() ^
                OPTempBCBracing.GetHashCode() ^
                SettingFlags.GetHashCode() ^
                SettingName.GetHashCode() ^
                ShouldDisableAdvanced.GetHashCode()
                ;
        }

        private static int HashOf(object value)
        {
            return value == null ? 0 : value.GetHashCode();
        }

        public static bool operator !=(BracingOptions d1, BracingOptions d2)
        {
            // Mirrors operator ==, including reference checks that avoid recursion.
            if ((object)d1 == (object)d2)
            {
                return false;
            }
            if ((object)d1 == null)
            {
                return true;
            }
            return !d1.Equals(d2);
        }
        #endregion

        #region ISerializable members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        // Fix for quoter 4274068:
        // Ris files saved pre v3 (mi+ build 3607) had a serialized mat fixity name "_matFixityBrc".  The field is now
        // "_matFixityBrcToken", but the old fixity value should still be read.
        #region IDeserializationCallback members

        public void OnDeserialization(object sender)
        {
            // An older file holds the fixity under the old field name, so that value is wrapped in
            // a new token; otherwise the loaded token is interned.
            if (this._serializationInfo != null && SerializationHelper.ContainsName(this._serializationInfo, "_matFixityBrc"))
            {
                // We may have a reference to a mat fixity token from an older risfile, so preserve it but wrap it in a new token.
                // When the old risfile is saved, it writes the most recent FixityToken data, but the old Fixity data is lost.
                this._matFixityBrcToken = FixityToken.NewInstance((IFixity)(Fixity)this._serializationInfo.GetValue("_matFixityBrc", typeof(Fixity)));
            }
            else
            {
                // Process the FixityToken as normal.
                this._matFixityBrcToken = FixityToken.Intern(this._matFixityBrcToken);
            }

            // Release the serialization info we hold.
            this._serializationInfo = null;
        }
        #endregion
		#endregion
	}
}
