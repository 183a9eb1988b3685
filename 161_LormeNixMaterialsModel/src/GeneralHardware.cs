/*
 * Carries a general hardware item: the catalogue fields go to SystemMaterial, and manufacturer,
 * weight, series and hardware type are kept in readonly fields set once here.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class GeneralHardware : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// The hardwareType argument is stored as _generalHardwareType and read back through
		/// GeneralHardwareType; nothing is validated, so a null series is kept as null.
		/// </summary>
		public GeneralHardware( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId
			, float weight, string series, GeneralHardwareType hardwareType
			)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_manufacturerId = manufacturerId;
			_weight = weight;
			_series = series;
			_generalHardwareType = hardwareType;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.GeneralHardware; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Weight { get { return _weight; } }

		public string Series { get { return _series; } }

		public GeneralHardwareType GeneralHardwareType { get { return _generalHardwareType; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly float _weight;
		private readonly string _series;
		private readonly GeneralHardwareType _generalHardwareType;

		#endregion
	}
}
