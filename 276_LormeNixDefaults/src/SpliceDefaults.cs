using System;
using LormeNix.DisplayProperties;

namespace LormeNix.Defaults
{
	/// <summary>
	/// This class holds the data used to configure how splices are added and checked.
	/// </summary>
	[Serializable]
	public class SpliceDefaults : ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		/// <summary>
		/// Length of splice member.
		/// </summary>
		private float _spliceLength;
		/// <summary>
		/// Length of splice member on flat truss.
		/// </summary>
		private float _spliceLengthOnFlat;
		/// <summary>
		/// Chord adjustment for web snapping.
		/// </summary>
		private float _snapAdjustChord;
		/// <summary>
		/// Method for web snapping.
		/// </summary>
		private int _snapMethod;
		/// <summary>
		/// True if auto splicing truss.
		/// </summary>
		private bool _isAutoSplice;
		/// <summary>
		/// True if plumb the splices.
		/// </summary>
		private bool _isPlumbSplices;
		/// <summary>
		/// Maximum length.
		/// </summary>
		private float _maxInventoryLength;
		/// <summary>
		/// True to lookup tables for splice inventory.
		/// </summary>
		private bool _isChkInventory;
		/// <summary>
		/// True if check for upgraded material on respliced webs.
		/// </summary>
		private bool _isRespliceByUpgrade;
		/// <summary>
		/// True if new load was studs added.
		/// </summary>
		private bool _isNewLoad;
		/// <summary>
		/// Controls the type of splice opening and if plugin supports that property
		/// </summary>
		private SpliceControl _spliceControl;
		/// <summary>
		/// Controls the type of splice opening and if plugin supports that property for Canada
		/// </summary>
		private SpliceControl		_spliceControlCAN;

		/// <summary>
		/// PersistedPropertiesFlags
		/// </summary>
		private PersistedPropertiesFlags _settingFlags;
		/// <summary>
		/// The name of the loaded plugin settings
		/// </summary>
		private string _settingName;
		
		/// <summary>
		/// Length of splice member.
		/// </summary>
		public float SpliceLength
		{
			get { return _spliceLength; }
			set { _spliceLength = value; }
		}

		/// <summary>
		/// Length of splice member on flat truss.
		/// </summary>
		public float SpliceLengthOnFlat
		{
			get { return _spliceLengthOnFlat; }
			set { _spliceLengthOnFlat = value; }
		}

		/// <summary>
		/// Chord adjustment for web snapping.
		/// </summary>
		public float SnapAdjustChord
		{
			get { return _snapAdjustChord; }
			set { _snapAdjustChord = value; }

		}

		/// <summary>
		/// Method for web snapping.
		/// </summary>
		public int SnapMethod
		{
			get { return _snapMethod; }
			set { _snapMethod = value; }

		}

		/// <summary>
		/// True if auto splicing truss.
		/// </summary>
		public bool IsAutoSplice
		{
			get { return _isAutoSplice; }
			set { _isAutoSplice = value; }
		}

		/// <summary>
		/// True if plumb the splices.
		/// </summary>
		public bool IsPlumbSplices
		{
			get { return _isPlumbSplices; }
			set { _isPlumbSplices = value; }
		}

		/// <summary>
		/// Maximum length.
		/// </summary>
		public float MaxInventoryLength
		{
			get { return _maxInventoryLength; }
			set { _maxInventoryLength = value; }
		}

		/// <summary>
		/// True to lookup tables for splice inventory.
		/// </summary>
		public bool IsChkInventory
		{
			get { return _isChkInventory; }
			set { _isChkInventory = value; }
		}

		/// <summary>
		/// True if check for upgraded material on respliced webs.
		/// </summary>
		public bool IsRespliceByUpgrade
		{
			get { return _isRespliceByUpgrade; }
			set { _isRespliceByUpgrade = value; }
		}

		/// <summary>
		/// True if new load was studs added.
		/// </summary>
		public bool IsNewLoad
		{
			get { return _isNewLoad; }
			set { _isNewLoad = value; }
		}

		/// <summary>
		/// Controls the type of splice opening and if plugin supports that property
		/// </summary>
		public SpliceControl SpliceControl
		{
			get { return _spliceControl; }
			set { _spliceControl = value; }
		}

		/// <summary>
		/// Controls the type of splice opening and if plugin supports that property for Canada
		/// </summary>
		public SpliceControl SpliceControlCAN
		{
			get { return _spliceControlCAN; }
			set { _spliceControlCAN = value; }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SpliceDefaults()
		{
			// Calling Initialize here gives both splice controls instances from construction on,
			// which Clone and Copy dereference without a null check.
			Initialize();
		}

		/// <summary>
		/// Initializes to default values.
		/// </summary>
		public void Initialize()
		{
			SpliceLength = 0.0f;
			SpliceLengthOnFlat = 0.0f;
			SnapAdjustChord = 0.0f;
			SnapMethod = 0;
			IsAutoSplice = false;
			IsPlumbSplices = false;
			MaxInventoryLength = 0.0f;
			IsChkInventory = false;
			IsRespliceByUpgrade = false;
			IsNewLoad = false;

			// New instances replace any existing controls, so references taken to the old controls
			// before Initialize no longer follow this object. SettingFlags and SettingName are
			// left as they are.
			_spliceControl	= new SpliceControl();
			_spliceControlCAN = new SpliceControl();
		}

		#region ICloneable Members
		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns>An object.</returns>
		public virtual object Clone()
		{
			// MemberwiseClone copies field values, so the clone would share this object's
			// SpliceControl instances. Both controls are replaced with their own clones so edits
			// on the clone leave this object's controls untouched.
			SpliceDefaults cloneDefaults = (SpliceDefaults)this.MemberwiseClone();

			cloneDefaults.SpliceControl = (SpliceControl)this.SpliceControl.Clone();
			cloneDefaults.SpliceControlCAN = (SpliceControl)this.SpliceControlCAN.Clone();

			return cloneDefaults;
		}

		/// <summary>
		/// Copies the from object to this one.
		/// </summary>
		/// <param name="from">From object.</param>
		public virtual void Copy(SpliceDefaults from)
		{
			// A null source, or copying an object onto itself, leaves this object unchanged.
			if (from == null || this == from)
				return;

			SpliceDefaults f = from as SpliceDefaults;

			// Fields are copied one by one, so a field added to the class must also be added here,
			// while Clone picks it up through MemberwiseClone.
			this.SpliceLength = f.SpliceLength;
			this.SpliceLengthOnFlat = f.SpliceLengthOnFlat;
			this.SnapAdjustChord = f.SnapAdjustChord;
			this.SnapMethod = f.SnapMethod;
			this.IsAutoSplice = f.IsAutoSplice;
			this.IsPlumbSplices = f.IsPlumbSplices;
			this.MaxInventoryLength = f.MaxInventoryLength;
			this.IsChkInventory = f.IsChkInventory;
			this.IsRespliceByUpgrade = f.IsRespliceByUpgrade;
			this.IsNewLoad = f.IsNewLoad;
			// The controls are copied into the existing instances rather than replaced, so code
			// holding this object's SpliceControl sees the new values. SettingFlags and
			// SettingName are not copied and keep their current values.
			this.SpliceControl.Copy(f.SpliceControl);
			this.SpliceControlCAN.Copy(f.SpliceControlCAN);
		}
		#endregion

		/// <summary>
		/// PersistedPropertiesFlags
		/// </summary>
		public PersistedPropertiesFlags SettingFlags
		{
			get	{ return ( _settingFlags ); }
			set	{ _settingFlags = value; }
		}
		
		/// <summary>
		/// The name of the loaded plugin settings
		/// </summary>
		public string SettingName
		{
			get	{ return ( _settingName ); }
			set	{ _settingName = value; }
		}

	}
}
