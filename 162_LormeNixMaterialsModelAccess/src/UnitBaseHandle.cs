/*
 * Defines the predefined costing unit bases as fixed instances. Each pairs a CostingUnitBaseType
 * with a resource key for its display name, a measurement type and an external unit size name.
 * Conversions between internal and external values go through the current UnitsAPI unit scheme and
 * pass values through unchanged when the measurement type is Unknown. Get maps a unit type to its
 * instance and uses a sheet flag to choose between the two Area instances.
 */
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class UnitBaseHandle : HandleBase
	{
		public static readonly UnitBaseHandle None;
		public static readonly UnitBaseHandle Nominal_Volume;
		public static readonly UnitBaseHandle Actual_Volume;
		public static readonly UnitBaseHandle Piece;
		public static readonly UnitBaseHandle Length;
		public static readonly UnitBaseHandle Box;
		public static readonly UnitBaseHandle Weight;
		public static readonly UnitBaseHandle AreaSmall;
		public static readonly UnitBaseHandle AreaLarge;

		static UnitBaseHandle()
		{
			// Each name is a resource key; the display name is looked up once here, so a later
			// culture change does not update it.
			None = new UnitBaseHandle(CostingUnitBaseType.None, "CostingBasedUnitsEnum_None", MeasurementType.Unknown, string.Empty);
			Nominal_Volume = new UnitBaseHandle(CostingUnitBaseType.Nominal_Volume, "CostingBasedUnitsEnum_Nominal_Volume", MeasurementType.Volume, "Large");
			Actual_Volume = new UnitBaseHandle(CostingUnitBaseType.Actual_Volume, "CostingBasedUnitsEnum_Actual_Volume", MeasurementType.Volume, "Large");
			Piece = new UnitBaseHandle(CostingUnitBaseType.Piece, "CostingBasedUnitsEnum_Piece", MeasurementType.Unknown, string.Empty);
			Length = new UnitBaseHandle(CostingUnitBaseType.Length, "CostingBasedUnitsEnum_Length", MeasurementType.Length, "Large");
			Box = new UnitBaseHandle(CostingUnitBaseType.Box, "CostingBasedUnitsEnum_Box", MeasurementType.Unknown, string.Empty);
			Weight = new UnitBaseHandle(CostingUnitBaseType.Weight, "CostingBasedUnitsEnum_Weight", MeasurementType.Mass, "Large");
			// AreaSmall and AreaLarge share a type and a name and differ only in the external unit
			// string, so Type alone cannot tell them apart.
			AreaSmall = new UnitBaseHandle(CostingUnitBaseType.Area, "CostingBasedUnitsEnum_Area", MeasurementType.Area, "Large");
			AreaLarge = new UnitBaseHandle(CostingUnitBaseType.Area, "CostingBasedUnitsEnum_Area", MeasurementType.Area, "Medium");
		}

		private readonly CostingUnitBaseType _type;
		private readonly string _name;
		private readonly string _displayName;
		private readonly bool _isActive;
		private readonly bool _isPredefined;
		private readonly MeasurementType _measurementType;
		private readonly string _externalUnit;

		public CostingUnitBaseType Type
		{
			get
			{
				return _type;
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
		}
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
		}
		public bool IsActive
		{
			get
			{
				return _isActive;
			}
		}
		public bool IsPredefined
		{
			get
			{
				return _isPredefined;
			}
		}
		public MeasurementType MeasurementTypeValue
		{
			get
			{
				return _measurementType;
			}
		}
		public string ExternalUnit
		{
			get
			{
				return _externalUnit;
			}
		}

		private UnitBaseHandle(CostingUnitBaseType type, string name, MeasurementType measurementType, string externalUnit)
		{
			_type = type;
			_name = name;
			// ResourceManager.GetString returns null when the key is missing, which leaves
			// DisplayName null.
			_displayName = Resource.ResourceManager.GetString(_name);
			_isActive = true;
			_isPredefined = true;
			_measurementType = measurementType;
			_externalUnit = externalUnit;
		}

		public float ConvertToExternalUnit(float internalValue)
		{
			// None, Piece and Box have an Unknown measurement type and pass through unchanged.
			// Other units look up the scheme's external unit on every call, so results follow
			// changes to the current unit scheme.
			return _measurementType == MeasurementType.Unknown ? internalValue : UnitsAPI.ConvertToExternal<float>(internalValue, UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(_measurementType, _externalUnit).MeasurementUnit);
		}

        public float ConvertToInternalUnit(float externalValue)
		{
			return _measurementType == MeasurementType.Unknown ? externalValue : UnitsAPI.ConvertToInternal<float>(externalValue, UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(_measurementType, _externalUnit).MeasurementUnit);
		}

		#region Overrides
		public override string ToString()
		{
			return Name;
		}
		#endregion

		/// <summary>
		/// The unit of the type, the small area unit for Area (the materials API's cost logic, part 159).
		/// </summary>
		public static UnitBaseHandle Get(CostingUnitBaseType unitBaseType)
		{
			return Get(unitBaseType, false);
		}

		public static UnitBaseHandle Get(CostingUnitBaseType unitBaseType, bool isSheet)
		{
			// Any type without a case, including None, falls back to the None instance.
			switch (unitBaseType)
			{
				case CostingUnitBaseType.Nominal_Volume:
					return Nominal_Volume;
				case CostingUnitBaseType.Actual_Volume:
					return Actual_Volume;
				case CostingUnitBaseType.Piece:
					return Piece;
				case CostingUnitBaseType.Length:
					return Length;
				case CostingUnitBaseType.Box:
					return Box;
				case CostingUnitBaseType.Weight:
					return Weight;
                case CostingUnitBaseType.Area:
                    // Sheets use AreaLarge and everything else uses AreaSmall.
                    return isSheet ? AreaLarge : AreaSmall;
				default:
					return None;
			}
		}
	}
}
