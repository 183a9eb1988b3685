/*
 * Holds job settings objects: Man groups job defaults, display info and a map from metal webs to
 * their properties, PosiDef holds eight float cost and material values, and PosiStrutInfo holds a
 * count plus a list of UnitPosiStrutInfo entries that each carry a name. Every type resets its
 * state in a virtual Initialize called from its constructor, returns a new instance from Clone,
 * and overwrites its own values from another instance in Copy. Each Copy returns at once when
 * given null or the same instance.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.Logging;
using LormeNix.Common.Objects;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.JobBase;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.LumberAttributes.MetalWeb;
using LormeNix.TrussModeling.Objects;
using LormeNix.Objects;
using LormeNix.Parts;
using LormeNix.Parts.Utilities;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Persistence.Utilities;
using LormeNix.Foundation.Utilities;


namespace LormeNix.JobManSettings
{
	/// <summary>
	/// This is the object used in JobMan.
	///This object is used when one is persisting  DisplayProperties
	/// </summary>
	[Serializable]
	public class Man : ICloneable
	{
		private JobDefaults _jobDefaults;
		private DisplayInfo _displayInfo;
		/// <summary>
		/// Maps each metal web to its PosiPropertie entry; Initialize starts it empty.
		/// </summary>
		private Dictionary<IMetalWeb, PosiPropertie> _posiProperties;

		public JobDefaults Defaults
		{
			get
			{
				return _jobDefaults;
			}
			set
			{
				  _jobDefaults = value;
			}
		}

		public DisplayInfo DisplayInfo
		{
			get
			{
				return _displayInfo;
			}
			set
			{
				_displayInfo = value;
			}
		}

		public Dictionary<IMetalWeb, PosiPropertie> PosiProperties
		{
			get { return _posiProperties; }
			set { _posiProperties = value; }
		}

		public Man()
		{
			Initialize();
		}

		/// <summary>
		/// Because the constructor calls this virtual method, an override runs before the derived
		/// constructor body. Calling it again later replaces all three members with new objects.
		/// </summary>
		public virtual void Initialize()
		{
			Defaults = new JobDefaults();
			DisplayInfo = new  DisplayInfo();
			PosiProperties = new Dictionary<IMetalWeb, PosiPropertie>();
		}

		public virtual Object Clone()
		{
			// MemberwiseClone copies only references, so Defaults and DisplayInfo are then
			// replaced by their own clones. PosiProperties is not replaced, so the clone and the
			// original refer to the same dictionary.
			Man retVal = (Man)this.MemberwiseClone();
			retVal.Defaults = (JobDefaults)Defaults.Clone();
			retVal.DisplayInfo = (DisplayInfo)DisplayInfo.Clone();

			return retVal;
		}

		public virtual void Copy (Man from)
		{
			if (from == null || this == from)
			{
				// nothing to do.
				return;
			}
			// Copy is called on the existing Defaults and DisplayInfo objects rather than swapping
			// in new ones, so other holders of those references see the new values.
			Defaults.Copy(from.Defaults);
			DisplayInfo.Copy(from.DisplayInfo);
			// Assigns the same dictionary reference, so after this both instances share one
			// PosiProperties map.
			PosiProperties = from.PosiProperties;
		}
	}


	[Serializable]
	public class PosiDef : ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		private float _laborCost;
		public float LaborCost {
			get { return _laborCost; }
			set { _laborCost = value; }
		}

		private float _trimEndWebMaterial;
		public float TrimEndWebMaterial {
			get { return _trimEndWebMaterial; }
			set { _trimEndWebMaterial = value; }
		}

		private float _glue;
		public float Glue {
			get { return _glue; }
			set { _glue = value; }
		}

		private float _strappingMaterial;
		public float StrappingMaterial {
			get { return _strappingMaterial; }
			set { _strappingMaterial = value; }
		}

		private float _coilNails;
		public float CoilNails {
			get { return _coilNails; }
			set { _coilNails = value; }
		}

		private float _pneumaticNails;
		public float PneumaticNails {
			get { return _pneumaticNails; }
			set { _pneumaticNails = value; }
		}

		private float _additionalLaborCost;
		public float AdditionalLaborCost {
			get { return _additionalLaborCost; }
			set { _additionalLaborCost = value; }
		}

		private float _wasteFactor;
		public float WasteFactor {
			get { return _wasteFactor; }
			set { _wasteFactor = value; }
		}

		public PosiDef()
		{
			Initialize();
		}

		/// <summary>
		/// Resets only the eight float values; SettingFlags and SettingName keep whatever they
		/// held.
		/// </summary>
		public virtual void Initialize()
		{
			LaborCost = 0;
			TrimEndWebMaterial = 0;
			Glue = 0;
			StrappingMaterial = 0;
			CoilNails = 0;
			PneumaticNails = 0;
			AdditionalLaborCost = 0;
			WasteFactor = 0;
		}

		public virtual object Clone()
		{
			// The fields are floats, a flags value and a string, so a shallow copy leaves no
			// shared mutable state.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Copies the eight float values but not SettingFlags or SettingName.
		/// </summary>
		public virtual void Copy (PosiDef from)
		{
			if(from == null || this == from)
			{
				// nothing to do.
				return;
			}
			LaborCost = from.LaborCost;
			TrimEndWebMaterial = from.TrimEndWebMaterial;
			Glue = from.Glue;
			StrappingMaterial = from.StrappingMaterial;
			CoilNails = from.CoilNails;
			PneumaticNails = from.PneumaticNails;
			AdditionalLaborCost = from.AdditionalLaborCost;
			WasteFactor = from.WasteFactor;
		}

		#region IPersistedProperties Members

		private PersistedPropertiesFlags _settingFlags;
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

		private string _settingName;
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
	}

	[Serializable]
	public class UnitPosiStrutInfo  : ICloneable
	{
		public const int METALPOLYPNTS = 12;

		private string _posiName;
		public string PosiName
		{
			get
			{
				return _posiName;
			}
			set
			{
				_posiName = value;
			}
		}

		public UnitPosiStrutInfo()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			// Starts as an empty string rather than null.
			PosiName = "";
		}

		public virtual Object Clone()
		{
			// The only field is a string, so the shallow copy is enough.
			return (UnitPosiStrutInfo)this.MemberwiseClone();
		}

		public virtual void Copy (UnitPosiStrutInfo from)
		{
			if (from == null || this == from)
			{
				// nothing to do.
				return;
			}
			PosiName = from.PosiName;
		}
	}

	[Serializable]
	public class PosiStrutInfo : ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		/// <summary>
		/// Set on its own; nothing here keeps it equal to PosiInfoList.Count.
		/// </summary>
		private Int32 _numberOfPosis;
		public Int32 NumberOfPosis
		{
			get
			{
				return _numberOfPosis;
			}
			set
			{
				_numberOfPosis = value;
			}
		}

		private List<UnitPosiStrutInfo> _posiInfoList;
		public List<UnitPosiStrutInfo> PosiInfoList
		{
			get
			{
				return _posiInfoList;
			}
			set
			{
				_posiInfoList = value;
			}
		}

		#region ISettingsPluginProperties Members

		public PosiStrutInfo()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			NumberOfPosis = 0;
			PosiInfoList = new List<UnitPosiStrutInfo>();
		}

		public virtual Object Clone()
		{
			PosiStrutInfo retVal = (PosiStrutInfo)this.MemberwiseClone();
			// Without replacing the list reference, the clone made by MemberwiseClone would hold
			// the same list object as the original.
			retVal.PosiInfoList = CloneHelper.DeepClone(PosiInfoList);

			return retVal;
		}

		public virtual void Copy (PosiStrutInfo from)
		{
			if (from == null || this == from)
			{
				// nothing to do.
				return;
			}
			NumberOfPosis = from.NumberOfPosis;
			// Clears and refills the existing list rather than assigning from.PosiInfoList. Each
			// entry is added as a clone, so neither the list nor its entries are shared with from.
			// SettingFlags and SettingName are not copied.
			PosiInfoList.Clear();
			for(int i = 0; i < from.PosiInfoList.Count; i++)
				PosiInfoList.Add((UnitPosiStrutInfo)from.PosiInfoList[i].Clone());
		}

		#endregion

		#region IPersistedProperties Members

		private PersistedPropertiesFlags _settingFlags;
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

		private string _settingName;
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
	}
}
