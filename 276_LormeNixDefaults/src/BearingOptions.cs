using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.Bearings;
using LormeNix.Common;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Summary description for BearingOptions.
    /// </summary>
    [Serializable]
    public class BearingOptions : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable, IBearingOptions
    {
        #region Private Variables

        private BearingDesignOption[] bearingDesignPref;

        [NonSerialized]
        private IConsiderList bearingConsiderList;

        private Guid bearingConsiderListID;

        [NonSerialized]
        private IMaterial bearingMat;

        private Guid bearingMatID;

        private bool unique = false;
        private int _checkBearing;
        private int bearingCapacity; 
        private bool _useBearingSizeKzcpFactor;
        private float _bearingSupportDepth;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;
        private BearingMaterialChoiceTypeEnum _bearingMaterialChoiceType;
        private sbyte version = 0;
        private const sbyte currentVersion = 1;
        private bool _isDesignHangerAsStandardBearing;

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
		/// The count of Bearing Design Preferences
		/// </summary>
		public int CheckBearing
		{
			get { return this._checkBearing; }
			set { this._checkBearing = value; }
		}

        /// <summary>
        /// The bearing design preferences: these options determine which properties to check for bearing capacity. See BearingDesignOption.
        /// </summary>
        public BearingDesignOption[] BearingDesignPref
        {
            get { return this.bearingDesignPref; }
            set { this.bearingDesignPref = value; }
        }

		/// <summary>
		/// IConsiderList for Bearing Material
		/// </summary>
		public IConsiderList BearingConsiderList
		{
			get
			{
				if (this.bearingConsiderList == null)
				{
                    this.bearingConsiderList = MaterialDeserializeUtils.GetSerializedConsiderList(this.bearingConsiderList, this.bearingConsiderListID, ApplicationCategoryEnum.Bearing);
				}

				return this.bearingConsiderList;
			}
			set
			{
				this.bearingConsiderList = value;
                if (this.bearingConsiderList != null)
				{
                    this.bearingConsiderListID = this.bearingConsiderList.Id;
				}
				else
				{
					this.bearingConsiderListID = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// The System.Guid related to the bearingConsiderList of an object.
		/// </summary>
        public System.Guid BearingConsiderlistID
		{
			get { return this.bearingConsiderListID; }
		}

		/// <summary>
		/// The IMaterial used as the bearing material of an object.
		/// </summary>
		public IMaterial BearingMat
		{
			get
			{
				if (this.bearingMat == null)
				{
					// An empty ID maps to MaterialCategory.NullMaterial, so this getter does not
					// hand back null for an unset material.
					if (this.bearingMatID == Guid.Empty)
					{
						this.bearingMat = MaterialCategory.NullMaterial;
					}
					else
					{
						// The lookup is passed the cached consider list field, not the
						// BearingConsiderList property, so it may be null here if the list has not
						// been resolved yet.
						this.bearingMat = MaterialDeserializeUtils.GetSerializedMaterial(this.bearingMat, this.bearingMatID, this.bearingConsiderList);
					}
				}

				return this.bearingMat;
			}
			set
			{
				this.bearingMat = value;
				if (this.bearingMat != null)
				{
					this.bearingMatID = this.bearingMat.Id;
				}
				else
				{
					this.bearingMatID = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// The System.Guid related to the bearingMat of an object.
		/// </summary>
        public Guid BearingMatID
		{
			get { return this.bearingMatID; }
		}

		public int BearingCapacity
		{
            get { return this.bearingCapacity; }
            set { this.bearingCapacity = value; }
		}

		/// <summary>
		/// Indicates if the Kzcp factor of the bearing size should be used in the bearing capacity calculation
		/// </summary>
		public bool UseBearingSizeKzcpFactor
		{
			get { return this._useBearingSizeKzcpFactor; }
			set { this._useBearingSizeKzcpFactor = value; }
		}

        /// <summary>
        /// User selected Bearing Support Depth
        /// </summary>
        public float BearingSupportDepth
        {
            get { return this._bearingSupportDepth; }
            set { this._bearingSupportDepth = value; }
        }

        /// <summary>
        /// Indicates if the designation mode for any hanger is standard bearing
        /// </summary>
        public bool IsDesignHangerAsStandardBearing
        {
            get { return this._isDesignHangerAsStandardBearing; }
            set { this._isDesignHangerAsStandardBearing = value; }
        }

		#region ISettingsPluginProperties members

		/// <summary>
		/// A PersistedPropertiesFlags enum.
		/// </summary>
        public PersistedPropertiesFlags SettingFlags
		{
			get { return this._settingFlags; }
			set { this._settingFlags = value; }
		}

		/// <summary>
		/// The string related to the SettingName of an object.
		/// </summary>
		public string SettingName
		{
			get { return this._settingName; }
			set { this._settingName = value; }
		}
		#endregion

        /// <summary>
        /// Gets or sets the bearing material choice type.
        /// </summary>
        /// <returns>Brearing Material Choice Type</returns>
        public BearingMaterialChoiceTypeEnum BearingMaterialChoiceType
        {
            get { return this._bearingMaterialChoiceType; }
            set { this._bearingMaterialChoiceType = value; }
        }

        #endregion

		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BearingOptions"/> class.
        /// </summary>
        public BearingOptions()
        {
            this.Initialize();
            this.version = currentVersion;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public virtual void Initialize()
        {
            // Going through the setters also clears the stored IDs to Guid.Empty.
            this.BearingConsiderList = null;
            this.BearingMat = null;
            this.CheckBearing = 0;
            this.BearingCapacity = 0;
            this.UseBearingSizeKzcpFactor = false;
            this.BearingSupportDepth = 1.5f;
            this.SettingFlags = PersistedPropertiesFlags.None;
            this.SettingName = string.Empty;
            this.BearingDesignPref = new BearingDesignOption[]
                                        {
                                            BearingDesignOption.BRGDSNOPT_NONE,
                                            BearingDesignOption.BRGDSNOPT_NONE,
                                            BearingDesignOption.BRGDSNOPT_NONE
                                        };
            this.BearingMaterialChoiceType = BearingMaterialChoiceTypeEnum.AlwaysUseFirstMaterial;
            this.Unique = false;
            this.IsDesignHangerAsStandardBearing = false;
        }

        /// <summary>
        /// Constructs a <see cref="BearingOptions"/> object from a serialized string
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public BearingOptions(SerializationInfo info, StreamingContext context)
        {
            // Initialize runs first so that fields absent from an older stream keep their defaults
            // instead of zero or null.
            this.Initialize();
            // Only IDs are restored here; the material and consider list are marked NonSerialized
            // and are resolved lazily from bearingMatID and bearingConsiderListID on first access.
            SerializationHelper.SetFields(this, info, context);
            // Any stream whose version differs from currentVersion, including files that carry no
            // version field and so keep 0, is marked unique and then upgraded to the current
            // version.
            if (this.version != currentVersion)
            {
                this.unique = true;
                this.version = currentVersion;
            }
        }

		#endregion

		#region Methods

        public virtual object Clone()
        {
            BearingOptions clone = (BearingOptions)this.MemberwiseClone();
            // MemberwiseClone shares the array, so it is cloned to keep edits to the copy's
            // preferences from reaching the original.
            clone.BearingDesignPref = this.BearingDesignPref == null ? null : (BearingDesignOption[])this.BearingDesignPref.Clone();
            return clone;
        }

        /// <summary>
        /// Copy - copy an object from another object.
        /// </summary>
        /// <param name="from">The BearingOptions object to copy from.</param>
        public virtual void Copy(BearingOptions from)
        {
            if (from == null || this == from)
            {
                return;
            }

            // The property getters are used, so copying resolves any unresolved material and list
            // on the source first.
            this.BearingConsiderList = from.BearingConsiderList;
            this.BearingMat = from.BearingMat;
            this.CheckBearing = from.CheckBearing;
            this.BearingCapacity = from.BearingCapacity;
            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
            this.BearingMaterialChoiceType = from.BearingMaterialChoiceType;
            this.Unique = from.Unique;
            this.IsDesignHangerAsStandardBearing = from.IsDesignHangerAsStandardBearing;
            this.UseBearingSizeKzcpFactor = from.UseBearingSizeKzcpFactor;
            this.BearingSupportDepth = from.BearingSupportDepth;
            // Unlike Clone, this throws if the source preference array is null.
            this.BearingDesignPref = (BearingDesignOption[])from.BearingDesignPref.Clone();
        }

		/// <summary>
		/// Initialize BearingConsiderList and BearingDesignPref if they've not been set. for the specified Facility.
		/// </summary>
        /// <param name="facility">IOrganization object - the Facility the object will used at.</param>
        public void InitializeConsiderLists(IOrganization facility)
		{
            IList<IConsiderList> cls = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.Bearing), facility);

			// With no lists for this facility the current selection is left as is, even if its ID
			// is not valid here.
			if (cls.Count < 1)
			{
				return;
			}
            // An unset list, or a stored ID that is not among this facility's lists, falls back to
            // the first list returned.
            if (this.bearingConsiderListID == Guid.Empty)
			{
				this.BearingConsiderList = cls[0];
			}
			else
			{
				bool hasValidConsiderList = false;
				foreach (IConsiderList icl in cls)
				{
                    if (icl.Id.Equals(this.BearingConsiderlistID))
					{
						hasValidConsiderList = true;
						break;
					}
				}

				if (!hasValidConsiderList)
				{
					this.BearingConsiderList = cls[0];
				}
			}
		}

        #region ISerializable members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Field data is written by reflection over the instance fields, so renaming or
            // removing a field changes what older and newer files can read back.
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        #endregion

        #region IBearingOptions Members

        IMaterial IBearingOptions.BearingMaterial
        {
            get { return this.BearingMat; }
        }

        IConsiderList IBearingOptions.BearingMaterialConsiderList
        {
            get { return this.BearingConsiderList; }
        }

        BearingMaterialChoiceTypeEnum IBearingOptions.BearingMatChoiceTypeValue
        {
            get { return this.BearingMaterialChoiceType; }
        }

        int IBearingOptions.UserDefinedBearingStress
        {
            get { return this.BearingCapacity; }
        }

        #endregion
    }
}
