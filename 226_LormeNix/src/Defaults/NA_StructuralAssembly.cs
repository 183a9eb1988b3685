/*
 * Defines serializable structural assembly settings. FinishFloor, Ceiling, Strapping and
 * StrongBack derive from SpringConstant and share its RKb value. StructuralAssemblyInfo owns one
 * instance of each, plus a subfloor and vibration properties. Every part follows the same
 * Initialize, Clone and Copy pattern: the base constructor calls the virtual Initialize, Copy
 * copies RKb and then the subclass fields when the source has the same type, and Clone starts from
 * a memberwise copy. StructuralAssemblyInfo.Initialize builds fresh parts and then overwrites
 * their placeholders with fixed defaults. StrongBack stores materials and consider lists by Guid,
 * resolves them lazily through MaterialApi, and reapplies them from the stream in
 * OnDeserialization.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.DisplayProperties;
using LormeNix.TrussBase;
using LormeNix.Foundation;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Infrastructure.UI.Support;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LengthUnit = LormeNix.Foundation.Units.LengthMeasurementUnit;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Base of the assembly parts, whose only state is RKb. The constructor calls the virtual
	/// Initialize, so a subclass built with its parameterless constructor still gets its own
	/// overridden defaults.
	/// </summary>
	[Serializable()]
	public class SpringConstant : ICloneable
	{
		protected double rKb;
		
		public double RKb
		{ 
			get { return rKb; }
			set { rKb = value; }
		}

		public SpringConstant() 
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			this.RKb = 0.0;
		}

		/// <summary>
		/// MemberwiseClone copies every field, so a subclass holding mutable references shares them
		/// with the clone unless it overrides Clone, as StrongBack does.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Does nothing when the source is null or is this same object; otherwise it copies only
		/// RKb, and each subclass calls it before copying its own fields.
		/// </summary>
		public virtual void Copy (SpringConstant from)
		{
			if (from == null || this == from)
			{
				return;
			}
			
			this.RKb = from.RKb;
		}
	}

	[Serializable()]
	public class FinishFloor : SpringConstant
	{
		private bool exists;
		private string material;
		private double thick;
		private double rE;

		public bool Exists
		{
			get { return exists; }
			set { exists = value; }
		}
		public string Material
		{
			get { return material; }
			set { material = value; }
		}
		
		public double Thick
		{ 
			get { return thick; }
			set { thick = value; }
		}
		public double RE
		{
			get { return rE; }
			set { rE = value; }
		}

		/// <summary>
		/// Adds nothing itself, but the base constructor still runs the overridden Initialize
		/// below, so Exists is false and Thick and RE hold the Single.MinValue placeholder.
		/// </summary>
		public FinishFloor() 
		{
		}
		/// <summary>
		/// Initialize has already run once through the base constructor; running it again only
		/// resets the same values, and exists is assigned afterwards so the reset does not
		/// overwrite the argument.
		/// </summary>
		public FinishFloor(bool exist) 
		{
			this.Initialize();
			this.exists = exist;
		}

		public override void Initialize()
		{
			base.Initialize();
			Exists = false;
			Material = "";
			// Single.MinValue widened to double is about -3.4e38, not double.MinValue, so any test
			// for this placeholder has to compare against the float constant.
			Thick = Single.MinValue;
			RE = Single.MinValue;
		}

		public override void Copy (SpringConstant from)
		{
			if (from == null || this == from)
			{
				return;
			}

			base.Copy (from);

			// When the source is a plain SpringConstant or another subclass, the cast gives null
			// and only RKb, already copied by base.Copy, changes.
			FinishFloor f = from as FinishFloor;
			if (f != null)
			{
				this.Exists = f.Exists;
				this.Material = f.Material;
				this.Thick = f.Thick;
				this.RE = f.RE;
			}
		}
	}

	/// <summary>
	/// Ceiling layer settings: a thickness kept both as text and as a number, plus REAPerp, REIPerp
	/// and REIPara, with defaults reached through the same virtual Initialize path as FinishFloor.
	/// </summary>
	[Serializable()]
	public class Ceiling : SpringConstant
	{
		private bool exists;
		private string stringThick;
		private double doubleThick;
		private double rEAPerp;
		private double rEIPerp;
		private double rEIPara;

		public bool Exists
		{
			get { return exists; }
			set { exists = value; }
		}
		public string StringThick
		{
			get { return stringThick; }
			set { stringThick = value; }
		}
		
		public double DoubleThick
		{ 
			get { return doubleThick; }
			set { doubleThick = value; }
		}
		public double REAPerp
		{
			get { return rEAPerp; }
			set { rEAPerp = value; }
		}
		public double REIPerp
		{
			get { return rEIPerp; }
			set { rEIPerp = value; }
		}
		public double REIPara
		{
			get { return rEIPara; }
			set { rEIPara = value; }
		}

		public Ceiling() 
		{
		}
		public Ceiling(bool exist) 
		{
			this.Initialize();
			this.exists = exist;
		}

		public override void Initialize()
		{
			base.Initialize();
			Exists = false;
			StringThick = "";
			DoubleThick = Single.MinValue;
			REAPerp = Single.MinValue;
			REIPerp = Single.MinValue;
			REIPara = Single.MinValue;
		}

		public override void Copy (SpringConstant from)
		{
			// The null and self checks are split here but give the same result as the combined
			// test in the other Copy overrides.
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}

			base.Copy (from);

			Ceiling c = from as Ceiling;
			if (c != null)
			{
				this.Exists = c.Exists;
				this.StringThick = c.StringThick;
				this.DoubleThick = c.DoubleThick;
				this.REAPerp = c.REAPerp;
				this.REIPerp = c.REIPerp;
                this.REIPara = c.REIPara;
            }
		}
	}

	/// <summary>
	/// Strapping settings: a size label, thickness, width, E_05 and spacing, all reset to empty or
	/// Single.MinValue by Initialize.
	/// </summary>
	[Serializable()]
	public class Strapping : SpringConstant
	{
		private bool exists;
		private string size;
		private double thick;
		private double width;
		private double e_05;
		private double spacing;

		public bool Exists
		{
			get { return exists; }
			set { exists = value; }
		}
		public string Size
		{
			get { return size; }
			set { size = value; }
		}

		public double Thick
		{ 
			get { return thick; }
			set { thick = value; }
		}
		public double Width
		{
			get { return width; }
			set { width = value; }
		}
		public double E_05
		{
			get { return e_05; }
			set { e_05 = value; }
		}
		public double Spacing
		{
			get { return spacing; }
			set { spacing = value; }
		}

		public Strapping() 
		{
		}
		public Strapping(bool exist) 
		{
			this.Initialize();
			// Sets Exists through the property, while the sibling classes set the field; both
			// store the same value.
			this.Exists = exist;
		}

		public override void Initialize()
		{
			base.Initialize();
			Exists = false;
			Size = "";
			Thick = Single.MinValue;
			Width = Single.MinValue;
			E_05 = Single.MinValue;
			Spacing = Single.MinValue;
		}

		public override void Copy (SpringConstant from)
		{
			if (from == null || this == from)
			{
				return;
			}

			base.Copy (from);

			Strapping s = from as Strapping;
			if (s != null)
			{
				this.Exists = s.Exists;
				this.Size = s.Size;
				this.Thick = s.Thick;
				this.Width = s.Width;
				this.E_05 = s.E_05;
				this.Spacing = s.Spacing;
			}
		}
	}

	#region UnitStrongBackInfo
	/// <summary>
	/// One strongback entry, made of a distance and a location. StrongBack keeps two lists of these
	/// entries and copies them item by item through Clone.
	/// </summary>
	[Serializable]
	public sealed class UnitStrongBackInfo : ICloneable
	{
		private float _distance;
		private StrongBackLocation _location;

		public float Distance
		{
			get { return _distance; }
			set { _distance = value; }
		}

		public StrongBackLocation Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public UnitStrongBackInfo()
		{
			this.Initialize();
		}

		/// <summary>
		/// Called by the constructor; the defaults are distance 0 at the bottom chord.
		/// </summary>
		public void Initialize()
		{
			Distance = 0.0f;
			Location = StrongBackLocation.BottomChord;
		}

		public void Copy(UnitStrongBackInfo from)
		{
			if (from == null || this == from)
			{
				return;
			}

			Distance = from.Distance;
			Location = from.Location;
		}
		
		/// <summary>
		/// A memberwise copy, which gives each entry copied by StrongBack.Copy its own
		/// UnitStrongBackInfo instance.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
	#endregion

    /// <summary>
    /// This class tracks users input information to the Strongback.
    /// </summary>
    [Serializable()]
    public class StrongBack : SpringConstant, ISerializable, IDeserializationCallback
    {
		private bool exists;
		private bool autoDesign;
		private bool changeSizeBeforeSpacing;
        private string location;
		private double maxSpacing;
        private double minSpacing;
        private FixityToken fixityToken;
        /// <summary>
        /// The Guid fields are the stored form of the matching NonSerialized references. Each
        /// reference property setter writes its Guid, and each getter rebuilds the reference from
        /// the Guid when the reference is null.
        /// </summary>
        private Guid materialID;
        [NonSerialized] private IMaterial material;
        private Guid considerListID;
        [NonSerialized] private IConsiderList invID;
        private StrongbackLocEnum sbackLocation;
        private double spacingCalcd;
        private Guid materialCalcdID;
        [NonSerialized] private IMaterial materialCalcd;

        /// <summary>
        /// Either list field can be null after GetObjectData drops an empty list, so read them
        /// through the properties, which create an empty list on demand.
        /// </summary>
        private List<UnitStrongBackInfo> _sbackCalculated;

        private List<UnitStrongBackInfo> _sbackUser;

        private bool _isDoubled;

        // Reference to the serialization information; used during the deserialization process
        // to remap the fixity and consider list information.
        [NonSerialized] private SerializationInfo _serializationInfo;

        #region Public Properties

        public bool Exists
        {
            get { return exists; }
            set { exists = value; }
        }

        public bool AutoDesign
        {
            get { return autoDesign; }
            set { autoDesign = value; }
        }

		public bool ChangeSizeBeforeSpacing
		{
			get { return changeSizeBeforeSpacing; }
			set { changeSizeBeforeSpacing = value; }
		}

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        public double MaxSpacing
        {
            get { return maxSpacing; }
            set { maxSpacing = value; }
        }

        public double MinSpacing
        {
            get { return minSpacing; }
            set { minSpacing = value; }
        }

        /// <summary>
        /// With no stored token, returns a new instance from FixityToken.NewInstance without saving
        /// it, so the field stays null and each later read calls NewInstance again.
        /// </summary>
        public FixityToken FixityToken
        {
            get
            {
                if (fixityToken == null)
                {
                    return FixityToken.NewInstance();
                }
                else
                {
                    return fixityToken;
                }
            }
            set { fixityToken = value; }
        }

        /// <summary>
        /// Setting wraps the given fixity in a new token. Reading goes through the FixityToken
        /// property, so with no stored token it reads from the instance NewInstance returns.
        /// </summary>
        public IFixity Fixity
        {
            set { this.FixityToken = FixityToken.NewInstance(value); }
            get { return this.FixityToken.Fixity; }
        }

        /// <summary>
        /// Setting records the material's Id, or Guid.Empty for null. Reading looks the material up
        /// by that Id on first access when only the Guid is set, and keeps the result.
        /// </summary>
        public IMaterial Material
        {
            set
            {
                material = value;

                if (material != null)
                {
                    materialID = material.Id;
                }
                else
                {
                    materialID = Guid.Empty;
                }
            }
            get
            {
                if (material == null && materialID != Guid.Empty)
                {
                    material = MaterialApi.Definitions.FindMaterial(materialID);
                }

                return material;
            }
        }

        /// <summary>
        /// Same Guid-backed pattern as Material, but the lookup fetches the consider list within
        /// the wood application category.
        /// </summary>
        public IConsiderList InvID
        {
            set
            {
                invID = value;

                if (invID != null)
                {
                    considerListID = invID.Id;
                }
                else
                {
                    considerListID = Guid.Empty;
                }
            }
            get
            {
                if (invID == null && considerListID != Guid.Empty)
                {
                    IApplicationCategory applicationCategory = MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.Wood);
                    invID = MaterialApi.MaterialLists.GetConsiderList(considerListID, applicationCategory, true);
                }
                return invID;
            }
        }

        public StrongbackLocEnum SbackLocation
        {
            get { return sbackLocation; }
            set { sbackLocation = value; }
        }

        public double SpacingCalcd
        {
            get { return spacingCalcd; }
            set { spacingCalcd = value; }
        }

        /// <summary>
        /// Same Guid-backed pattern as Material, except the getter stores the found material
        /// through the setter, which then rewrites materialCalcdID from that material's Id.
        /// </summary>
        public IMaterial MaterialCalcd
        {
            get
            {
                if (materialCalcd == null && materialCalcdID != Guid.Empty)
                {
                    this.MaterialCalcd = MaterialApi.Definitions.FindMaterial(materialCalcdID);
                }

                return materialCalcd;
            }
            set
            {
                materialCalcd = value;

                if (this.MaterialCalcd != null)
                {
                    materialCalcdID = materialCalcd.Id;
                }
                else
                {
                    materialCalcdID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Never returns null: a missing list is created and kept on the first read.
        /// </summary>
        public List<UnitStrongBackInfo> SbackCalculated
        {
            get
            {
                if (_sbackCalculated == null)
                {
                    _sbackCalculated = new List<UnitStrongBackInfo>();
                }
                return _sbackCalculated;
            }
            set { _sbackCalculated = value; }
        }

        public List<UnitStrongBackInfo> SbackUser
        {
            get
            {
                if (_sbackUser == null)
                {
                    _sbackUser = new List<UnitStrongBackInfo>();
                }
                return _sbackUser;
            }
            set { _sbackUser = value; }
        }

        public bool IsDoubled
        {
            get { return _isDoubled; }
            set { _isDoubled = value; }
        }

        #endregion

		/// <summary>
		/// Leaves setup to the base constructor's call of the overridden Initialize, which sets
		/// every field, including empty lists and a null fixity token.
		/// </summary>
		public StrongBack()
		{
		}
		/// <summary>
		/// Initialize runs a second time here, before Exists is taken from the argument.
		/// </summary>
		public StrongBack(bool exist) 
		{
			Initialize();
			Exists = exist;
		}

		public override void Initialize()
		{
			base.Initialize();
			Exists = false;
			AutoDesign = false;
			ChangeSizeBeforeSpacing = false;
			Location = "";
			MaxSpacing = Single.MinValue;
			MinSpacing = Single.MinValue;
            // A null token makes the FixityToken getter fall back to a new instance on each read.
            FixityToken = null;
            // Passing null through these setters also clears the stored Guids, so the lazy getters
            // do no lookups.
            Material = null;
            InvID = null;
			SbackLocation = StrongbackLocEnum.STBK_NONE;
			SpacingCalcd = Single.MinValue;
            MaterialCalcd = null;
            SbackCalculated = new List<UnitStrongBackInfo>();
            SbackUser = new List<UnitStrongBackInfo>();
            IsDoubled = false;
        }

        /// <summary>
        /// The implicit base constructor has already run Initialize, so any field SetFields leaves
        /// alone keeps its Initialize default. The info is kept so OnDeserialization can read extra
        /// entries once the whole graph exists.
        /// </summary>
        public StrongBack(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
            _serializationInfo = info;
        }

        public override object Clone()
		{
			// base.Clone is MemberwiseClone, so at this point the clone shares both lists and all
			// object references with this instance.
			StrongBack clone = (StrongBack) base.Clone();
            // Reads the field rather than the property, so a null token stays null in the clone
            // instead of becoming a new instance.
            clone.FixityToken = this.fixityToken; // need to take care of the FixityToken which might have a null Fixity

            clone.SbackCalculated = null; // first remove the object's reference to the List, just in case something goes wrong in cloning the list

            // The getter creates a list when the field is null, so this test always passes and the
            // clone gets a new list of equal count, filled by CloningHelper.
            if (SbackCalculated != null)
            {
                clone.SbackCalculated = new List<UnitStrongBackInfo>(this.SbackCalculated.Count);
                CloningHelper.CopyListElements(SbackCalculated, clone.SbackCalculated);
            }

            // Until this assignment replaces it, the clone's SbackUser still refers to the list it
            // shares with this instance.
            if (SbackUser != null)
            {
                clone.SbackUser = new List<UnitStrongBackInfo>(this.SbackUser.Count);
                CloningHelper.CopyListElements(SbackUser, clone.SbackUser);
            }

            return clone;
		}
        
        /// <summary>
        /// Reference properties are copied through their getters and setters, so lazy lookups run
        /// on the source and the Guids are rewritten on this object. A source that is a different
        /// SpringConstant subclass transfers only RKb.
        /// </summary>
        public override void Copy (SpringConstant from)
		{
			if (from == null || this == from)
			{
				return;
			}

			base.Copy (from);

			StrongBack sb = from as StrongBack;			
			if (sb != null)
			{
				Exists = sb.Exists;
				AutoDesign = sb.AutoDesign;
				ChangeSizeBeforeSpacing = sb.ChangeSizeBeforeSpacing;
				Location = sb.Location;
				MaxSpacing = sb.MaxSpacing;
				MinSpacing = sb.MinSpacing;
                Material = sb.Material; // triggers Id to be saved

                InvID = sb.InvID; // triggers Id to be saved
                SbackLocation = sb.SbackLocation; 
				SpacingCalcd = sb.SpacingCalcd;
	            MaterialCalcd = sb.MaterialCalcd; // triggers Id to be saved
                IsDoubled = sb.IsDoubled;

                FixityToken = sb.FixityToken;

                // Both lists are cleared and refilled with a clone of each source entry, so later
                // edits to either object's entries do not reach the other; the getters make sure
                // neither list is null.
                SbackCalculated.Clear();
                sb.SbackCalculated.ForEach (delegate(UnitStrongBackInfo item) { SbackCalculated.Add ((UnitStrongBackInfo) item.Clone()); });

                SbackUser.Clear();
                sb.SbackUser.ForEach (delegate (UnitStrongBackInfo item) { SbackUser.Add((UnitStrongBackInfo)item.Clone()); });
            }
		}

        #region ISerializable Members

        /// <summary>
        /// Changes this live object: empty lists become null before SerializationHelper writes the
        /// fields. The property getters recreate an empty list on the next read, so callers see no
        /// difference.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Make sure we don't save lists that only have default information in them
            if (_sbackCalculated != null && _sbackCalculated.Count == 0)
            {
                _sbackCalculated = null;
            }

            if (_sbackUser != null && _sbackUser.Count == 0)
            {
                _sbackUser = null;
            }

            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// Runs after the whole object graph is deserialized. It does work only when the
        /// serialization constructor stored the info, and it clears the info at the end so a second
        /// call does nothing.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (_serializationInfo != null)
            {
                // Make sure we have a default fixity in place
                if (SerializationHelper.ContainsName(_serializationInfo, "fixity"))
                {
                    fixityToken = FixityToken.NewInstance((Fixity) _serializationInfo.GetValue("fixity", typeof (Fixity)));
                }
                else
                {
                    fixityToken = FixityToken.Intern(fixityToken);
                }

                // The invID, Material and MaterialCalcd entries, when present, are assigned
                // through the properties, so each matching Guid is also set.
                if (SerializationHelper.ContainsName(_serializationInfo, "invID"))
                {
                    InvID = (ConsiderList) _serializationInfo.GetValue("invID", typeof (ConsiderList));
                }

                if (SerializationHelper.ContainsName(_serializationInfo, "Material"))
                {
                    Material = (IMaterial) _serializationInfo.GetValue("Material", typeof (ConsiderList));
                }

                if (SerializationHelper.ContainsName(_serializationInfo, "MaterialCalcd"))
                {
                    MaterialCalcd = (IMaterial) _serializationInfo.GetValue("MaterialCalcd", typeof(ConsiderList));
                }

                // Set the serialization information to null so we clear our serialization callback reference
                _serializationInfo = null;
            }
        }

        #endregion
	}

    /// <summary>
    /// Root settings object that holds one of each assembly part plus a setting name, flags, a
    /// Unique flag and the maximum vibration ratio. It records a format version so that streams
    /// written before the ratio existed receive a default.
    /// </summary>
    [Serializable]
    public class StructuralAssemblyInfo : ISettingsPluginProperties, ICloneable, ISerializable
    {
        /// <summary>
        /// Version read by the serialization constructor. Both constructors and Copy reset it to
        /// Current, so the object always carries the newest version after construction or Copy.
        /// </summary>
        private int _fileSerializedVersion;

        /// <summary>
        /// Current is an alias for the newest member, VibrationRatio (1), so every comparison with
        /// Current follows whichever member it names.
        /// </summary>
        private enum SerializedVersion
        {
            Initial,            // = 0
            VibrationRatio,     // = 1
            Current = VibrationRatio
        }

        private SpringConstant springConstant;
        private SubFloor subFloor;
        private FinishFloor finishFloor;
        private Ceiling ceiling;
        private Strapping strapping;
        private StrongBack strongBack;
        private VibrationProperties vibrationProp;
        private PersistedPropertiesFlags _settingFlags;
        private bool isInitialized;
        private string _settingName;
        private float _maximumVibrationRatio;

        private bool unique;

        public bool Unique
        {
            get { return unique; }
            set { unique = value; }
        }

        #region Constructors
        public StructuralAssemblyInfo()
        {
            _fileSerializedVersion = (int) SerializedVersion.Current;
            this.Initialize();
        }

        /// <summary>
        /// Initialize is not called, so each part holds only what SetFields restores. For example,
        /// a stream whose version is 0 (Initial) is below VibrationRatio (1), so
        /// MaximumVibrationRatio becomes 1.0; a stream at version 1 keeps its stored ratio.
        /// </summary>
        private StructuralAssemblyInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);

            if (_fileSerializedVersion < (int) SerializedVersion.VibrationRatio)
            {
                // Project files might not have the new maximum vibration ratio between 0 and 1
                this.MaximumVibrationRatio = 1.0f;
            }

            // Stamped after the version check so the object carries the current version from here
            // on.
            _fileSerializedVersion = (int) SerializedVersion.Current;
        }
        #endregion

        #region Public Properties
        public SpringConstant SpringConstant
        {
            get { return this.springConstant; }
            set { this.springConstant = value; }
        }

        public SubFloor SubFloor
        {
            get { return this.subFloor; }
            set { this.subFloor = value; }
        }

        public FinishFloor FinishFloor
        {
            get { return this.finishFloor; }
            set { this.finishFloor = value; }
        }

        public Ceiling Ceiling
        {
            get { return this.ceiling; }   
            set { this.ceiling = value; } 
        }

        public Strapping Strapping
        {
            get { return this.strapping; }
            set { this.strapping = value; }
        }

        public StrongBack StrongBack
        {
            get { return this.strongBack; }
            set { this.strongBack = value; }
        }

        public VibrationProperties VibrationProp
        {
            get { return this.vibrationProp; }
            set { this.vibrationProp = value; }
        }

        public bool IsInitialized
        {
            get { return this.isInitialized; }
            set { this.isInitialized = value; }
        }

        public PersistedPropertiesFlags SettingFlags
        {
            get { return this._settingFlags; }
            set { this._settingFlags = value; }
        }

        public string SettingName
        {
            get { return this._settingName; }
            set { this._settingName = value; }
        }

        public float MaximumVibrationRatio
        {
            get { return this._maximumVibrationRatio; }
            set { this._maximumVibrationRatio = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Replaces every part with a new instance, clears the name and flags, then applies the
        /// fixed defaults. IsInitialized is set false here and set true again at the end of
        /// InitializeStructuralAssemblyInfo.
        /// </summary>
        public virtual void Initialize()
        {
            this.SpringConstant = new SpringConstant();
            this.SubFloor = new SubFloor();
            this.FinishFloor = new FinishFloor();
            this.Ceiling = new Ceiling();
            this.Strapping = new Strapping();
            this.StrongBack = new StrongBack();
            this.VibrationProp = new VibrationProperties();
            this.SettingFlags = 0;
            this.SettingName = String.Empty;
            this.IsInitialized = false;
            this.InitializeStructuralAssemblyInfo();
        }

        /// <summary>
        /// MemberwiseClone copies the scalar fields and Unique. Each non-null part is then replaced
        /// by its own Clone, so StrongBack gets rebuilt lists while FinishFloor, Ceiling and
        /// Strapping get memberwise copies.
        /// </summary>
        public virtual object Clone()
        {
            StructuralAssemblyInfo clone = (StructuralAssemblyInfo)this.MemberwiseClone(); // implements a shallow copy
            clone.MaximumVibrationRatio = this.MaximumVibrationRatio;
            clone.springConstant = (this.springConstant == null) ? null : (SpringConstant)this.springConstant.Clone();
            clone.subFloor = (this.subFloor == null) ? null : (SubFloor)this.subFloor.Clone();
            clone.finishFloor = (this.finishFloor == null) ? null : (FinishFloor)this.finishFloor.Clone();
            clone.ceiling = (this.ceiling == null) ? null : (Ceiling)this.ceiling.Clone();
            clone.strapping = (this.strapping == null) ? null : (Strapping)this.strapping.Clone();
            clone.strongBack = (this.strongBack == null) ? null : (StrongBack)this.strongBack.Clone();
            clone.vibrationProp = (this.vibrationProp == null) ? null : (VibrationProperties)this.vibrationProp.Clone();
            return clone;
        }

        /// <summary>
        /// Copies into the existing parts rather than replacing them. A part is set to null when
        /// the source's part is null, created when only this object's part is null, and otherwise
        /// reused; it is then filled by its own Copy.
        /// </summary>
        public virtual void Copy(StructuralAssemblyInfo from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
            this.IsInitialized = from.IsInitialized;
            this.MaximumVibrationRatio = from.MaximumVibrationRatio;

            this.Unique = from.Unique;

            // For example, if this SpringConstant is null and the source's is not, a new
            // SpringConstant is created and then receives the source's RKb.
            this.SpringConstant = (from.SpringConstant == null) ? null : this.SpringConstant == null ? new SpringConstant() : this.SpringConstant;
            if (this.SpringConstant != null)
            {
                this.SpringConstant.Copy(from.SpringConstant);
            }

            this.SubFloor = (from.SubFloor == null) ? null : this.SubFloor == null ? new SubFloor() : this.SubFloor;
            if (this.SubFloor != null)
            {
                this.SubFloor.Copy(from.SubFloor);
            }

            this.FinishFloor = (from.FinishFloor == null) ? null : this.FinishFloor == null ? new FinishFloor() : this.FinishFloor;
            if (this.FinishFloor != null)
            {
                this.FinishFloor.Copy(from.FinishFloor);
            }

            this.Ceiling = (from.Ceiling == null) ? null : this.Ceiling == null ? new Ceiling() : this.Ceiling;
            if (this.Ceiling != null)
            {
                this.Ceiling.Copy(from.Ceiling);
            }

            this.Strapping = (from.Strapping == null) ? null : this.Strapping == null ? new Strapping() : this.Strapping;
            if (this.Strapping != null)
            {
                // Reads the source's private field directly; it holds the same object that the
                // Strapping property returns.
                this.Strapping.Copy(from.strapping);
            }

            this.StrongBack = (from.StrongBack == null) ? null : this.StrongBack == null ? new StrongBack() : this.StrongBack;
            if (this.StrongBack != null)
            {
                this.StrongBack.Copy(from.StrongBack);
            }

            this.VibrationProp = (from.VibrationProp == null) ? null : VibrationProp == null ? new VibrationProperties() : VibrationProp;
            if (this.VibrationProp != null)
            {
                this.VibrationProp.Copy(from.VibrationProp);
            }

            // Stamps the current version, as both constructors do.
            _fileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Writing the fields is left to SerializationHelper, the counterpart of the SetFields call
        /// in the serialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Fixed defaults applied after Initialize. They overwrite the Single.MinValue placeholders
        /// left by the Initialize of FinishFloor, Ceiling, Strapping and StrongBack, and they leave
        /// every part with Exists set to false.
        /// </summary>
        private void InitializeStructuralAssemblyInfo()
        {
            this.MaximumVibrationRatio = 1.0f;
            this.SubFloor.Exists = false;
            this.SubFloor.Material = "SPF Plywood";
            this.SubFloor.DoubleThick = 0.625;
            this.SubFloor.REIPerp = 13860.0;
            this.SubFloor.REAPerp = 421000.0;
            this.SubFloor.REIPara = 31020.0;
            this.SubFloor.REAPara = 586000.0;
            this.SubFloor.Nailed = true;
            this.FinishFloor.Exists = false;
            this.FinishFloor.Material = String.Empty;
            this.FinishFloor.Thick = 1.5;
            this.FinishFloor.RE = 0.0;
            this.FinishFloor.RKb = 0.0;
            this.Ceiling.Exists = false;
            this.Ceiling.StringThick = "Gypsum 1/2\"";
            this.Ceiling.DoubleThick = 0.50;
            this.Ceiling.REIPara = 2650.0;
            this.Ceiling.REIPerp = 2260.0;
            this.Ceiling.REAPerp = 108000.0;
            this.Strapping.Exists = false;
            this.Strapping.Size = "1x3";
            this.Strapping.Thick = 0.75;
            this.Strapping.Width = 2.5;
            this.Strapping.E_05 = 1380000.0;
            this.Strapping.Spacing = 16.0;

            this.StrongBack.Exists = false;
            this.StrongBack.AutoDesign = false;
            this.StrongBack.ChangeSizeBeforeSpacing = true;
            this.StrongBack.Location = "Inside Out";
            this.StrongBack.MaxSpacing = 180.0;
            this.StrongBack.MinSpacing = 24.0;
            ((LormeNix.MaterialManagement.BusinessEntities.Fixity)this.StrongBack.Fixity).FixityEnumValue = MAT_FIXITY.STRUCTURAL;
            // Clearing both materials also resets their Guids to Guid.Empty, so no lookup runs
            // until a material is assigned.
            this.StrongBack.Material = null;
            this.StrongBack.MaterialCalcd = null;
            this.Unique = false;

            // Set last, so the flag becomes true only after all the defaults are in place.
            IsInitialized = true;

            return;
        }
        #endregion
    }
}
