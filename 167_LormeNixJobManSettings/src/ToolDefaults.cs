/*
 * Groups tool-level defaults, both plain values and owned sub-objects such as hinge, attic, scab,
 * stack, jack bearing symbol, copy-job and design option settings. The default constructor runs
 * Initialize. The serialization constructor and GetObjectData hand all field transfer to
 * SerializationHelper. BearingSymbolForJackInfo and DesignOptionDefaults create themselves on
 * first read, so they are not null after deserialization. Clone builds new sub-objects for the
 * copy. Copy instead writes into the sub-objects this instance already owns.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// Summary description for ToolDefaults.
    /// </summary>
    [Serializable]
    public class ToolDefaults : ISettingsPluginProperties, IPersistedProperties, ISerializable
    {
        #region VARIABLE DECLARATIONS
	    	/// <summary>
            /// Sets all member variables to default values.
            /// </summary>
        public virtual void Initialize()
	    	{
                // Called from the constructor and callable later to reset an existing instance. It
                // replaces every sub-object rather than clearing it, so references held elsewhere
                // keep the old objects.
                _extendOrientationDefault = ExtendOrientationDefaultEnum.MemberOrientation;
                _hingeFieldJointDefaults = new HingeFieldJointDefaults();
                _atticProfDefault = new AtticProfileDefaults();
                this.ScabInfo = new ScabInfo();
                this.StackInfo = new StackInfo();
                this.BearingSymbolForJackInfo = new BearingSymbolForJackInfo();
                this.CopyJobDefaults = new CopyJobDefaults();
                this.DesignOptionDefaults = new DesignOptionDefaults();
	    		this._concretebearingsymbol = false;
	    		this._autoDoubleWebForRoof = false;
	    		this._autoDoubleWebForFloor = false;
				// These match the field initializers, so a reset gives the same 7.5 and 8.0 as a
				// new instance.
				this._minbrgsize = 7.5f;
				this._maxbrgsize = 8.0f;
            }
        #endregion VARIABLE DECLARATIONS

        #region ------ constructors & destructor ---------
        public ToolDefaults()
		{
            Initialize();
        }

        /// <summary>
        /// Does not call Initialize. Object fields stay null and the bearing sizes keep their
        /// initializer values unless SetFields assigns them.
        /// </summary>
        public ToolDefaults(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion


        #region public methods
        /// <summary>
        /// Gets or sets ExtendOrientationDefault
        /// </summary>
        public ExtendOrientationDefaultEnum ExtendOrientationDefault
        {
            get {
                return _extendOrientationDefault;
            }
            set { _extendOrientationDefault = value; }
        }

        public HingeFieldJointDefaults HingeFieldJointDefaults
        {
            get { return _hingeFieldJointDefaults; }
            set { _hingeFieldJointDefaults = value; }
        }

        public AtticProfileDefaults AtticProfDefault
        {
            get { return _atticProfDefault; }
            set { _atticProfDefault = value; }
        }

        public ScabInfo ScabInfo
        {
            get { return _scabInfo; } set { _scabInfo = value; }
        }
        public StackInfo StackInfo
        {
            get { return _stackInfo; } set { _stackInfo = value; }
        }

        public BearingSymbolForJackInfo BearingSymbolForJackInfo
        {
            // Creates the object on first read, so this getter never returns null even when the
            // field was never set.
            get { if (_bearingSymbolForJackInfo == null) 
                    _bearingSymbolForJackInfo = new BearingSymbolForJackInfo();
                  return _bearingSymbolForJackInfo; 
                } 
                set { _bearingSymbolForJackInfo = value; }
        }

        public CopyJobDefaults CopyJobDefaults
        {
            get { return _copyJobDefaults; } set { _copyJobDefaults = value; }
        }

        public DesignOptionDefaults DesignOptionDefaults
        {
            // Same lazy creation as BearingSymbolForJackInfo, written with ??.
            get { return _designOptionDefaults ?? (_designOptionDefaults = new DesignOptionDefaults()); }
            set { _designOptionDefaults = value; }
        }

        
        /// <summary>
        /// Clone - returns a clone of this object.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
	    {
            // The shallow copy already carries the enum, bool and float fields and the setting
            // name and flags. Only reference fields need replacing.
            ToolDefaults td = (ToolDefaults)this.MemberwiseClone(); // returns shallow copy.
            // make sure we deep copy member structs and objects.
            td._hingeFieldJointDefaults = new HingeFieldJointDefaults();
            td._atticProfDefault = new AtticProfileDefaults();
            // Fresh objects filled by Copy, so the clone shares no hinge or attic state with this
            // instance.
            td.HingeFieldJointDefaults.Copy(_hingeFieldJointDefaults);
             td.AtticProfDefault.Copy(this._atticProfDefault);
            // ScabInfo, StackInfo and CopyJobDefaults have no lazy getter, so they must be
            // non-null here or Clone throws.
            td.ScabInfo = (ScabInfo)this.ScabInfo.Clone();
            td.StackInfo = (StackInfo)this.StackInfo.Clone();
            if (this.BearingSymbolForJackInfo == null)
                td.BearingSymbolForJackInfo = new BearingSymbolForJackInfo();
            else
                td.BearingSymbolForJackInfo = (BearingSymbolForJackInfo)this.BearingSymbolForJackInfo.Clone();

            td.CopyJobDefaults = (CopyJobDefaults)this.CopyJobDefaults.Clone();
            td.DesignOptionDefaults = (DesignOptionDefaults)this.DesignOptionDefaults.Clone();
            return td;
        }

        /// <summary>
        /// Copies variables from specified object to this one.
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(ToolDefaults from)
        {
            // A null source is ignored, and copying onto itself is skipped.
            if (from == null || (Object)(this) == (Object)from) return;

            this._extendOrientationDefault = from.ExtendOrientationDefault;
            // Copies into existing sub-objects, so the hinge, attic, scab, stack and copy-job
            // fields of this instance must be non-null. Anyone holding those objects sees the new
            // values. SettingFlags and SettingName are not copied.
            _hingeFieldJointDefaults.Copy(from.HingeFieldJointDefaults);
            _atticProfDefault.Copy(from.AtticProfDefault);
            this.ScabInfo.Copy(from.ScabInfo);
            this.StackInfo.Copy(from.StackInfo);
            // Both getters create missing objects, so these two lines cannot meet null on either
            // side.
            this.BearingSymbolForJackInfo.Copy(from.BearingSymbolForJackInfo);
			this.CopyJobDefaults.Copy(from.CopyJobDefaults);
            this.DesignOptionDefaults.Copy(from.DesignOptionDefaults);
            _concretebearingsymbol = from.ConcreteBearingsymbol;
            _autoDoubleWebForRoof = from.AutoDoubleWebForRoof;
            _autoDoubleWebForFloor = from.AutoDoubleWebForFloor;
            _minbrgsize = from.Minbrgsize;
            _maxbrgsize = from.Maxbrgsize;
        }
        
        #region " IPersistedProperties implementation "

        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return _settingFlags; 
            }
            set
            {
                _settingFlags = value; 
            }
        }

        public string SettingName
        {
            get
            {
                return _settingName;
            }
            set
            {
                _settingName = value;
            }
        }
        #endregion

		public  bool ConcreteBearingsymbol
		{
            get{ return _concretebearingsymbol; } set{ _concretebearingsymbol = value;}
		}        

        public bool AutoDoubleWebForRoof
		{
            get { return _autoDoubleWebForRoof; } set { _autoDoubleWebForRoof = value; }
		}

        public bool AutoDoubleWebForFloor
		{
            get { return _autoDoubleWebForFloor; } set { _autoDoubleWebForFloor = value; }
		}
        #endregion


        #region ---------- Private member declaration ----------
        private ExtendOrientationDefaultEnum _extendOrientationDefault;
        private HingeFieldJointDefaults _hingeFieldJointDefaults;
        private AtticProfileDefaults _atticProfDefault;
        private ScabInfo _scabInfo;
        private BearingSymbolForJackInfo _bearingSymbolForJackInfo;
        private StackInfo _stackInfo;
        private CopyJobDefaults _copyJobDefaults;
        private DesignOptionDefaults _designOptionDefaults;
        private bool _concretebearingsymbol, _autoDoubleWebForRoof, _autoDoubleWebForFloor;
		/// <summary>
		/// The initializers also apply on the serialization path, which skips Initialize.
		/// </summary>
		private float _minbrgsize = 7.5f;
		private float _maxbrgsize = 8.0f;
        #endregion ---------- Private member declaration ----------

        /// <summary>
        /// No range check. Nothing here enforces that Minbrgsize stays at or below Maxbrgsize; the
        /// defaults are 7.5 and 8.0.
        /// </summary>
        public float Minbrgsize
        {
			set {_minbrgsize = value;}
			get {return _minbrgsize;}
        }

		public float Maxbrgsize
		{
			set {_maxbrgsize = value;}
			get {return _maxbrgsize;}
		}

        #region ISerializable Members

        /// <summary>
        /// Explicitly implemented, so it is reached through ISerializable. It pairs with the
        /// serialization constructor, which reads the fields back with SetFields.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
