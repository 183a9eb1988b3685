/*
 * Stores profile layout settings as tolerances, lengths, angles and switches, plus one
 * LayoutBevelSettings object and the settings flags and name. Initialize sets every number to zero
 * and every switch to false, except MinVertLength, which starts at 6. It also creates a fresh
 * bevel settings object. Clone gives the duplicate the result of LayoutBevelSettings.Clone, while
 * Copy writes into the target's existing bevel object. In neither case does the result hold the
 * source's bevel reference.
 */
using System;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.EngineeringApp;
using LormeNix.Geometry.Utilities;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class ProfLayInfo : ISettingsPluginProperties
	{
		private float	_maxOpenJackLength;
		private float	_maxSeatCut;
		private float	_vertWebTol;
		private float	_vertWebAngle;
		private float	_jointSnapTol;
		private bool	_includeScarf;
		private float	_insetEndVertical;
		private bool	_addWebs;
		private bool	_recutCHHaunchJnt;
		private bool	_insetEVAtBCBevel;
		private bool	_moveVertWebsMan;
		private float	_purlinDepth;
		private bool	_piggybackDimension;
		private bool	_mitercutTCMan;
		private bool	_noVerticalWBatHaunch;
		/// <summary>
		/// A whole-number selector that defaults to 0; no range is checked here.
		/// </summary>
		private int		_calHipMethod;
		private float	_calHipButtCut;
		private float	_cHDefCornerThickness;
		
		private bool	_useLayoutJackType;
		private bool	_usePPLForJacks;
		private bool	_useLayoutBevel;
		private bool	_addVertiAtCantBearing;
		private float	_minVertLength;

		/// <summary>
		/// Created by Initialize. Copy writes into this existing object, so it must not be null
		/// when Copy runs.
		/// </summary>
		private LayoutBevelSettings _layoutBevelSettings;

		private PersistedPropertiesFlags _settingFlags;
		private string _settingName;

		#region  Properties

		public float MaxOpenJackLength
		{
			get{ return _maxOpenJackLength; }
			set{ _maxOpenJackLength = value; }
		}
		
		public float MaxSeatCut
		{
			get{ return _maxSeatCut; }
			set{ _maxSeatCut = value; }
		}

		public float VertWebTol
		{
			get{ return _vertWebTol; }
			set{ _vertWebTol = value; }
		}

		public float VertWebAngle
		{
			get{ return _vertWebAngle; }
			set{ _vertWebAngle = value; }
		}

		public float CalHipButtCut
		{
			get{ return _calHipButtCut; }
			set{ _calHipButtCut = value; }

		}
		public int CalHipMethod
		{
			get{ return _calHipMethod; }
			set{ _calHipMethod =value; }

		}
		public float JointSnapTol
		{
			get{ return _jointSnapTol; }
			set{ _jointSnapTol = value; }
		}

		public bool IncludeScarf
		{
			get{ return _includeScarf; }
			set{ _includeScarf = value; }
		}

		public float InsetEndVertical
		{
			get{ return _insetEndVertical; }
			set{ _insetEndVertical = value; }
		}

		public float CHDefCornerThickness
		{
			get{ return _cHDefCornerThickness; }
			set{ _cHDefCornerThickness = value; }
		}

		public bool AddWebs
		{
			get{ return _addWebs; }
			set{ _addWebs = value; }
		}

		public bool RecutCHHaunchJnt
		{
			get{ return _recutCHHaunchJnt; }
			set{ _recutCHHaunchJnt = value; }
		}

		public bool UseLayoutJackType
		{
			get{ return _useLayoutJackType; }
			set{ _useLayoutJackType = value; }
		}

		public bool InsetEVAtBCBevel
		{
			get{ return _insetEVAtBCBevel; }
			set{ _insetEVAtBCBevel = value; }
		}

		public bool UsePPLForJacks
		{
			get{ return _usePPLForJacks; }
			set{ _usePPLForJacks = value; }
		}

		public bool MoveVertWebsMan
		{
			get{ return _moveVertWebsMan; }
			set{ _moveVertWebsMan = value; }
		}

		public float PurlinDepth
		{
			get{ return _purlinDepth; }
			set{ _purlinDepth = value; }
		}

		public bool PiggybackDimension
		{
			get{ return _piggybackDimension; }
			set{ _piggybackDimension = value; }
		}

		public bool MitercutTCMan
		{
			get{ return _mitercutTCMan; }
			set{ _mitercutTCMan = value; }
		}

		public bool NoVerticalWBatHaunch
		{
			get{ return _noVerticalWBatHaunch; }
			set{ _noVerticalWBatHaunch = value; }
		}

		public bool UseLayoutBevel
		{
			get { return _useLayoutBevel; }
			set { _useLayoutBevel = value; }
		}

		public bool AddVertiAtCantBearing
		{
			get
			{ 
				   return _addVertiAtCantBearing; 
			}
			set { _addVertiAtCantBearing = value; }
		}

		public float MinVertLength
		{
			get	{ return _minVertLength; }
			set	{ _minVertLength = value; }
		}

		public LayoutBevelSettings LayoutBevelSettings
		{
			get{ return _layoutBevelSettings; }
			set{ _layoutBevelSettings = value; }
		}

		#endregion

		public ProfLayInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Every layout setting is reset here, so the constructor and any later call restore the
		/// same defaults. SettingFlags and SettingName are not touched.
		/// </summary>
		public virtual void Initialize()
		{
			MaxOpenJackLength		= 0.0f;
			MaxSeatCut 				= 0.0f;
			VertWebTol  		= 0.0f;
			VertWebAngle  		= 0.0f;
			JointSnapTol 			= 0.0f;
			
			IncludeScarf 			= false;
			InsetEndVertical 		= 0.0f;
			AddWebs 					= false;
			RecutCHHaunchJnt 		= false;
			InsetEVAtBCBevel		= false;

			MoveVertWebsMan			= false;
			PurlinDepth				= 0.0f;
			PiggybackDimension 		= false;
			MitercutTCMan 			= false;
			NoVerticalWBatHaunch 	= false;
			CalHipButtCut    		= 0.0f; 
			CalHipMethod     		= 0;
			CHDefCornerThickness 	= 0.0f;
			UseLayoutJackType	 	= false;
			UseLayoutBevel		 	= false;
			UsePPLForJacks		 	= false;
			AddVertiAtCantBearing	= false;
			MinVertLength			= 6.0f;

			LayoutBevelSettings = new LayoutBevelSettings();
		}

		/// <summary>
		/// MemberwiseClone copies every value field along with the flags and name. The bevel
		/// settings are then replaced by the result of LayoutBevelSettings.Clone instead of sharing
		/// this object's reference.
		/// </summary>
		public virtual object Clone() 
		{
			ProfLayInfo duplicate = (ProfLayInfo)this.MemberwiseClone();

			duplicate.LayoutBevelSettings = (LayoutBevelSettings)LayoutBevelSettings.Clone();

			return duplicate;
		}

		/// <summary>
		/// Copies each layout value but not SettingFlags or SettingName. Bevel values go through
		/// LayoutBevelSettings.Copy into this object's existing instance.
		/// </summary>
		public virtual void Copy( ProfLayInfo from )
		{
			if (from == null || this == from) return;

			MaxOpenJackLength 	= from.MaxOpenJackLength;
			MaxSeatCut 			= from.MaxSeatCut;
			VertWebTol  	= from.VertWebTol;
			VertWebAngle  	= from.VertWebAngle;
			JointSnapTol 		= from.JointSnapTol;
			
			IncludeScarf 		= from.IncludeScarf;
			InsetEndVertical 	= from.InsetEndVertical;
			AddWebs 				= from.AddWebs;
			RecutCHHaunchJnt 	= from.RecutCHHaunchJnt;
			InsetEVAtBCBevel 	= from.InsetEVAtBCBevel;

			MoveVertWebsMan 		= from.MoveVertWebsMan;
			PurlinDepth 			= from.PurlinDepth;
			PiggybackDimension 	= from.PiggybackDimension;
			MitercutTCMan 		= from.MitercutTCMan;
			NoVerticalWBatHaunch	= from.NoVerticalWBatHaunch;
			CalHipButtCut 		= from.CalHipButtCut;
			CalHipMethod 		= from.CalHipMethod;
			CHDefCornerThickness= from.CHDefCornerThickness;
			UseLayoutJackType	= from.UseLayoutJackType;
			UseLayoutBevel		= from.UseLayoutBevel;
			UsePPLForJacks		= from.UsePPLForJacks;
			AddVertiAtCantBearing = from.AddVertiAtCantBearing;
			MinVertLength 		= from.MinVertLength;

			LayoutBevelSettings.Copy(from.LayoutBevelSettings);
		}

		#region IPersistedProperties Implementation

		public PersistedPropertiesFlags SettingFlags
		{
			get{ return _settingFlags; }
			set{ _settingFlags = value; }
		}

		public string SettingName
		{
			get{ return _settingName; }
			set{ _settingName = value; }
		}

		#endregion
	}
}
