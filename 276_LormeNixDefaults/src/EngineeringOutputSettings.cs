/*
 * Holds the enabled flag and a JSI value for one engineering output, identified by a Guid fixed at
 * construction. A new entry starts disabled with a JSI of 0.8.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class EngineeringOutputSettings : PropertiesBase
	{
		/// <summary>
		/// Readonly, so neither a reset nor a setter can change which output the entry belongs to.
		/// </summary>
		private readonly Guid _engineeringOutputId;
		private bool _isEngineeringOutputEnabled;
		private float _settingJSI;

		public EngineeringOutputSettings(Guid engineeringOutputId)
		{
			_engineeringOutputId = engineeringOutputId;
			_isEngineeringOutputEnabled = false;
			_settingJSI = 0.8f;
		}

		/// <summary>
		/// Copies all three fields, giving an entry with the same id that can then be changed on
		/// its own; a null source throws ArgumentNullException.
		/// </summary>
		public EngineeringOutputSettings(EngineeringOutputSettings engineeringOutput)
		{
			if (null == engineeringOutput)
			{
				throw new ArgumentNullException("engineeringOutput");
			}
			
			_engineeringOutputId = engineeringOutput._engineeringOutputId;
			_isEngineeringOutputEnabled = engineeringOutput._isEngineeringOutputEnabled;
			_settingJSI = engineeringOutput._settingJSI;
		}

		public float JSISetting
		{
			get { return _settingJSI; }
			set { _settingJSI = value; }
		}
		public bool IsEngineeringOutputEnabled
		{
			get { return _isEngineeringOutputEnabled; }
			set { _isEngineeringOutputEnabled = value;}
		}

		public Guid EngineeringOutputId
		{
			get { return _engineeringOutputId; }
		}

		/// <summary>
		/// Restores the constructor's flag and JSI values and keeps the id.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_isEngineeringOutputEnabled = false;
			_settingJSI = 0.8f;
		}
	}
}
