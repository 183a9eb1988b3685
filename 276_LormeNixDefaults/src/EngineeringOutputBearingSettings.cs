/*
 * Holds one flag, BearingToInputBearingOption, which is false after construction and after
 * InitializeDefaultValues. Clone returns a shallow copy.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class EngineeringOutputBearingSettings : PropertiesBase, ICloneable
	{
		private bool _bearingToInputBearing;

		public bool BearingToInputBearingOption { get { return _bearingToInputBearing; } set { _bearingToInputBearing = value; } }

		public EngineeringOutputBearingSettings()
		{
			Initialize();
		}

		/// <summary>
		/// Public, so a caller can set the flag back to false directly.
		/// </summary>
		public void Initialize()
		{
			_bearingToInputBearing = false;
		}

		public override object Clone()
		{
			return (EngineeringOutputBearingSettings) this.MemberwiseClone();
		}

		public override void InitializeDefaultValues()
		{
			Initialize();
		}
	}
}
