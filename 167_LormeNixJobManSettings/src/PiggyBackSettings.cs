/*
 * Holds piggyback defaults: a style, end-vertical and gable flags, four float offsets and butt
 * cuts with their on/off flags, and a nested GableSettings object. The constructor calls
 * Initialize, which resets every value and creates a fresh GableSettings. Clone and Copy both keep
 * the nested object separate between instances: Clone clones it, and Copy passes the copying to
 * GableSettings.Copy on this instance's own object.
 */
using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class PiggyBackSettings : ISettingsPluginProperties, ICloneable
	{
        #region Members

		private PiggyBackStyle style;
        private bool isExtendEndVertical;
        private float bottomChordOffset;
		private float tailOffset;
        private float topChordButtCut;
		private float bottomChordButtCut;
		private bool gableTruss;
		private bool isTopChordButtCut;
		private bool isBottomChordButtCut;
        private GableSettings piggybackGableSettings;

		#endregion

		#region Properties 

		public PiggyBackStyle Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		public bool IsExtendEndVertical
		{
			get
			{
				return isExtendEndVertical;
			}
			set
			{
				isExtendEndVertical = value;
			}
		}

		public float BottomChordOffset
		{
			get
			{
				return bottomChordOffset;
			}
            set
            {
				bottomChordOffset = value;
            }
		}

		public float TailOffset
		{
			get
			{
				return tailOffset;
			}
            set
            {
				tailOffset = value;
            }
		}

		public float TopChordButtCut
		{
			get
			{
				return topChordButtCut;
			}
            set
            {
				topChordButtCut = value;
            }
		}

		public float BottomChordButtCut
		{
			get
			{
				return bottomChordButtCut;
			}
            set
            {
				bottomChordButtCut = value;
            }
		}

		public bool GableTruss
		{
			get
			{
				return gableTruss;
			}
			set
			{
				gableTruss = value;
			}
		}

		public bool IsTopChordButtCut
		{
			get
			{
				return isTopChordButtCut;
			}
			set
			{
				isTopChordButtCut = value;
			}
		}

		public bool IsBottomChordButtCut
		{
			get
			{
				return isBottomChordButtCut;
			}
			set
			{
				isBottomChordButtCut = value;
			}
		}

		public GableSettings PiggybackGableSettings
		{
			get
			{
				return piggybackGableSettings;
			}
			set
			{
				piggybackGableSettings = value;
			}
		}
		#endregion

		#region Methods

		public void Initialize()
		{
			Style					= PiggyBackStyle.GirderCut;
			isExtendEndVertical		= false;
			BottomChordOffset		= 0.0f;		// inches
			TailOffset				= 0.0f;		// inches
			TopChordButtCut			= 0.0f;		// inches
			BottomChordButtCut		= 0.0f;		// inches
			GableTruss				= false;
			IsTopChordButtCut		= false;
			IsBottomChordButtCut	= false;
            // A new GableSettings replaces the reference, so anything still holding the previous
            // object no longer sees this instance's gable values.
            PiggybackGableSettings  = new GableSettings();
		}

		#endregion

		#region Contructor
		public PiggyBackSettings()
		{
			Initialize();
		}
		#endregion
		#region Cloning

		public virtual object Clone()
		{
			// MemberwiseClone alone would leave both objects sharing one GableSettings. Replacing
			// it with its own clone lets the copy's gable settings change without touching the
			// original, and a null reference stays null.
			PiggyBackSettings clone = (PiggyBackSettings)this.MemberwiseClone();
            clone.piggybackGableSettings = this.piggybackGableSettings == null ? null : (GableSettings)this.piggybackGableSettings.Clone(); 
			return clone ;
		}
      
		public virtual void Copy(PiggyBackSettings from)
		{
			if(from == null)
				return;
			if(this == from)
				return;
			// Scalar values are assigned one by one; reading backing fields such as
			// from.bottomChordOffset gives the same value as the plain getters.
			Style					= from.Style					;		
			IsExtendEndVertical		= from.IsExtendEndVertical		;
			BottomChordOffset		= from.bottomChordOffset		;
			TailOffset				= from.tailOffset				;
			TopChordButtCut			= from.topChordButtCut			;
			BottomChordButtCut 		= from.BottomChordButtCut		;
			GableTruss				= from.GableTruss				;
			IsTopChordButtCut		= from.IsTopChordButtCut		;
			IsBottomChordButtCut	= from.IsBottomChordButtCut	    ;
            // Values are copied into this instance's existing GableSettings rather than taking
            // from's reference, so the two instances do not share it afterwards. SettingName and
            // SettingFlags are not copied.
            PiggybackGableSettings.Copy(from.PiggybackGableSettings);
		}

		#endregion

		#region ISettingsPluginProperties Members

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
