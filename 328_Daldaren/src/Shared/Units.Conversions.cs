namespace Daldaren.Shared
{
	#region Using directives.

	using System;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	using Daldaren.Interfaces;
	using Daldaren.LocalizedStrings;
	using Daldaren.Framework.API;
    using LormeNix.Foundation.Units;

    #endregion Using directives.

    /// <summary>
    /// 	This class is responsible for a collection of values that define the units in a 
    /// 	document and the conversions from these units to others.
    /// </summary>
	public partial class Units : IPersist, ISerializable
	{
		#region Public Methods

		/// <summary>
		/// This body is empty, so no state is copied from copyFrom.
		/// </summary>
		public void Initialize(Units copyFrom)
		{
		}
		#endregion

		/// <summary>
		/// DBUnits and InternalUnits are static, so all instances share one stored length unit and
		/// one internal unit set. Display and printer sets are per instance.
		/// </summary>
		public static LengthUnits DBUnits { get { return dbLengthUnits; } }
		public static UnitSet InternalUnits { get { return internalUnits; } }
		public UnitSet DisplayUnits { get { return displayUnits; } }
		public UnitSet PrinterUnits { get { return printerUnits; } }
		public FormatOptions DisplayFormatOptions { get { return displayFormatOptions; } }
		public FormatOptions PrinterFormatOptions { get { return printerFormatOptions; } }

		/// <summary>
		/// These cast the unit-set enum straight to a row index into BaseSets, so the UnitSet
		/// values must match the row order.
		/// </summary>
		private int InternalIndex { get { return (int)InternalUnits; } }
		private int DisplayIndex { get { return (int)displayUnits; } }
		private int PrinterIndex { get { return (int)printerUnits; } }

		#region Unit Rounding

		public float ConvertUnit(float val, LengthUnits convertFrom, LengthUnits convertTo)
		{
			// Each overload converts between two units of one category directly, without passing
			// through internal units. The enum values are used as indexes into that category's
			// converter.
			return GetConverter(Category.Length).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, AngleUnits convertFrom, AngleUnits convertTo)
		{
			return GetConverter(Category.Angle).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, AreaUnits convertFrom, AreaUnits convertTo)
		{
			return GetConverter(Category.Area).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, VolumeUnits convertFrom, VolumeUnits convertTo)
		{
			return GetConverter(Category.Volume).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, MassUnits convertFrom, MassUnits convertTo)
		{
			return GetConverter(Category.Mass).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, DensityUnits convertFrom, DensityUnits convertTo)
		{
			return GetConverter(Category.Density).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, ForceUnits convertFrom, ForceUnits convertTo)
		{
			return GetConverter(Category.Force).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, MomentUnits convertFrom, MomentUnits convertTo)
		{
			return GetConverter(Category.Moment).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, PressureUnits convertFrom, PressureUnits convertTo)
		{
			return GetConverter(Category.Pressure).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, LineLoadUnits convertFrom, LineLoadUnits convertTo)
		{
			return GetConverter(Category.LineLoad).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, ForcePerUnitLengthUnits convertFrom, ForcePerUnitLengthUnits convertTo)
		{
			return GetConverter(Category.ForcePerUnitLength).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, MomentOfInertiaUnits convertFrom, MomentOfInertiaUnits convertTo)
		{
			return GetConverter(Category.MomentOfInertia).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, SpeedUnits convertFrom, SpeedUnits convertTo)
		{
			return GetConverter(Category.Speed).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}

		public float ConvertUnit(float val, TemperatureUnits convertFrom, TemperatureUnits convertTo)
		{
			return GetConverter(Category.Temperature).ConvertUnit(val, (int)convertFrom, (int)convertTo);
		}
		#endregion

		/// <summary>
		/// This maps a placeholder label ID to the text label ID used for internal units. The
		/// Radians placeholder maps to the Degrees label.
		/// </summary>
		private Daldaren.LocalizedStrings.Strings.ID MapUnitLabelPlaceHolderStringToUnitsLabelString(Strings.ID unitLabelPlaceHolderID)
		{
			switch (unitLabelPlaceHolderID)
			{
				case Strings.ID.UnitLabelPlaceHolder_Distance_Feet:
					return Strings.ID.UnitLabels_Distance_ft;

				case Strings.ID.UnitLabelPlaceHolder_Area_Ft2:
					return Strings.ID.UnitLabels_Area_Ft2;

				case Strings.ID.UnitLabelPlaceHolder_Distance_Inches:
					return Strings.ID.UnitLabels_Distance_Inches;

				case Strings.ID.UnitLabelPlaceHolder_Area_In2:
					return Strings.ID.UnitLabels_Area_In2;

				case Strings.ID.UnitLabelPlaceHolder_Distance_M:
					return Strings.ID.UnitLabels_Distance_M;

				case Strings.ID.UnitLabelPlaceHolder_Area_M2:
					return Strings.ID.UnitLabels_Area_M2;

				case Strings.ID.UnitLabelPlaceHolder_Distance_CM:
					return Strings.ID.UnitLabels_Distance_CM;

				case Strings.ID.UnitLabelPlaceHolder_Area_CM2:
					return Strings.ID.UnitLabels_Area_CM2;

				case Strings.ID.UnitLabelPlaceHolder_Distance_MM:
					return Strings.ID.UnitLabels_Distance_MM;

				case Strings.ID.UnitLabelPlaceHolder_Area_MM2:
					return Strings.ID.UnitLabels_Area_MM2;

				case Strings.ID.UnitLabelPlaceHolder_Force_KN:
					return Strings.ID.UnitLabels_Force_KN;

				case Strings.ID.UnitLabelPlaceHolder_Force_LB:
					return Strings.ID.UnitLabels_Force_LB;

				case Strings.ID.UnitLabelPlaceHolder_Angle_Radians:
					return Strings.ID.UnitLabels_Angle_Degrees;

				default:
					// Any placeholder not listed falls back to an unrelated fixed string ID, so
					// unknown internal labels show that text instead of throwing.
					return Strings.ID.Activation_CurrentInfo; // Any label should work here...
			}
		}

		#region Display Unit Methods
		/// <summary>
		/// Return the label for the specific type of number. eg: Moment -> lb.ft
		/// </summary>
		/// <param name="type">Type of number, which determines which units.</param>
		/// <returns>String label for that type of number.</returns>
		public string GetDisplayUnitLabel(Type type)
		{
			// BaseSets is indexed by [unit set, Type]. The cast value of a Type must be a valid
			// column for every unit set, or the lookup goes out of range.
			return Strings.Text(BaseSets[DisplayIndex, (int)type].LabelID);
		}
        
		/// <summary>
		/// Return the label for the specific type of number with respect to internal units. 
		/// </summary>
		/// <param name="type">Type of number, which determines which units.</param>
		/// <returns>String label for that type of number.</returns>
		public string GetInternalUnitLabel(Type type)
		{
			// Internal labels are stored as placeholder IDs, so they are mapped to real label IDs
			// before lookup. Display and unit-set labels at 173 and 194 use the stored ID
			// directly.
			return Strings.Text(MapUnitLabelPlaceHolderStringToUnitsLabelString(BaseSets[InternalIndex, (int)type].LabelID));
		}

		/// <summary>
		/// Return the label for the specific type of number with respect to a UnitSet. 
		/// </summary>
		/// <param name="unitSet">UnitSet which determines which Units are used.</param>
		/// <param name="type">Type of number, which determines which units.</param>
		/// <returns>String label for that type of number.</returns>
		public string GetLabelFromUnitSet(UnitSet unitSet, Type type)
		{
			return Strings.Text(BaseSets[(int)unitSet, (int)type].LabelID);
		}
		#endregion Display Unit Methods

        #region Unit Conversion
		[Obsolete("Method has been deprecated.  Please use the new unit-specific conversions such as DistanceToInternal()", false)]
        public float UnitToInternal(float val, Enum convertFrom, Type type)
        {            
            // The Speed check comes before the if/else chain. Its internal index still comes from
            // the Speed type, while the converter comes from the caller's type argument.
            if (convertFrom is SpeedUnits)
            {
                // In every branch the internal index is taken from a fixed Type for that enum, but
                // the converter comes from the type parameter. The two must describe the same
                // category for the result to mean anything.
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Speed);
                return GetConverter(type).ConvertUnit(val, (int)(SpeedUnits)convertFrom, internalUnitIndex);
            }
           
            if (convertFrom is LengthUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Distance);
                return GetConverter(type).ConvertUnit(val, (int)(LengthUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is PressureUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Pressure);
                return GetConverter(type).ConvertUnit(val, (int)(PressureUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is AngleUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Angle);
                return GetConverter(type).ConvertUnit(val, (int)(AngleUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is MassUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Mass);
                return GetConverter(type).ConvertUnit(val, (int)(MassUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is AreaUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Area);
                return GetConverter(type).ConvertUnit(val, (int)(AreaUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is MomentUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Moment);
                return GetConverter(type).ConvertUnit(val, (int)(MomentUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is VolumeUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.Volume);
                return GetConverter(type).ConvertUnit(val, (int)(VolumeUnits)convertFrom, internalUnitIndex);
            }
            else if (convertFrom is MomentOfInertiaUnits)
            {
                int internalUnitIndex = GetInternalUnitIndex(Units.Type.MomentOfInertia);
                return GetConverter(type).ConvertUnit(val, (int)(MomentOfInertiaUnits)convertFrom, internalUnitIndex);
            }
            else
                throw new ArgumentException(convertFrom.GetType().ToString() + " is not currently support by UnitToInternal() as a valid Units type. If you think this is incorrect, please see the Infrastructure Lead", "convertFrom");
        }

        private float ConvertInternalToValue(float val, Type unitType, int indexTo)
        {
            // float.MinValue acts as a "no value" marker. It is passed through unconverted, so a
            // conversion factor cannot turn it into an ordinary-looking number.
            if (val == float.MinValue)
            {
                return val;
            }
            int indexFrom = GetInternalUnitIndex(unitType);
            return GetConverter(GetCategoryForUnitType(unitType)).ConvertUnit(val, indexFrom, indexTo);
        }
        private float ConvertValueToInternal(float val, Type unitType, int indexFrom)
        {
            // The same "no value" marker rule applies on the way in: float.MinValue stays
            // float.MinValue in internal units.
            if (val == float.MinValue)
            {
                return val;
            }
            int indexTo = GetInternalUnitIndex(unitType);
            return GetConverter(GetCategoryForUnitType(unitType)).ConvertUnit(val, indexFrom, indexTo);
        }
		#endregion Unit Conversion

		#region Specific Unit Type Conversions

		#region Distance
		/// <summary>
		/// Convert <paramref name="distance"/> from internal units to the specified abstract distance <paramref name="convertTo"/>
		/// </summary>
		/// <param name="distance">distance to convert in internal units</param>
		/// <param name="convertTo">Abstract LengthUnits to convert to</param>
		/// <returns>Distance in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToDistance(595.4443f, LengthUnits.Feet) -> 595.4443ft, assuming distance is in inches</example>
		public float InternalToDistance(float distance, LengthUnits convertTo)
		{
			if (convertTo == LengthUnits.mmOrInch)
			{
				return distance;
			}
			// InternalToDistance and its sibling conversions are thin wrappers. Each one fixes the
			// Type, which chooses both the internal unit index and the converter category.
			return ConvertInternalToValue(distance, Type.Distance, (int)convertTo);
		}

		/// <summary>
		/// Convert <paramref name="distance"/> from abstract units <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="distance">distance to convert</param>
		/// <param name="convertFrom">Abstract LengthUnits to convert from</param>
		/// <returns>Distance in internal units</returns>
		/// <example>DistanceToInternal(595.4443f, LengthUnits.Feet) -> 7145.3316in, assuming internal is in inches</example>
		public float DistanceToInternal(float distance, LengthUnits convertFrom)
		{
			if (convertFrom == LengthUnits.mmOrInch)
			{
				return distance;
			}
			return ConvertValueToInternal(distance, Type.Distance, (int)convertFrom);
		}
		
		public LengthMeasurementUnit UnitDistance
		{
			get
			{
				// The internal unit index is cast to LengthUnits, so the integer values of the two
				// must line up for the translator to return the right unit.
				return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetInternalUnitIndex(Type.Distance));
			}
		}

		public LengthMeasurementUnit DisplayUnitDistance
		{
			get
			{
				// This reads the display unit, not the internal one, for the current display unit
				// set.
				return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetDisplayUnitIndex(Type.Distance));
			}
		}
		#endregion Distance

		#region BigDistance
		/// <summary>
		/// Convert <paramref name="distance"/> from internal units to the specified abstract distance <paramref name="convertTo"/>
		/// </summary>
		/// <param name="distance">distance to convert in internal units</param>
		/// <param name="convertTo">Abstract LengthUnits to convert to</param>
		/// <returns>Distance in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToBigDistance(595.4443f, LengthUnits.Feet) -> 595.4443ft, assuming distance is in inches</example>
        public float InternalToBigDistance(float distance, LengthUnits convertTo)
        {
            // BigDistance has its own Type, so its internal unit can differ from Distance even
            // though both take LengthUnits.
            return ConvertInternalToValue(distance, Type.BigDistance, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="distance"/> from abstract units <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="distance">distance to convert</param>
		/// <param name="convertFrom">Abstract LengthUnits to convert from</param>
		/// <returns>Distance in internal units</returns>
		/// <example>BigDistanceToInternal(595.4443f, LengthUnits.Feet) -> 7145.3316in, assuming internal is in inches</example>
		public float BigDistanceToInternal(float distance, LengthUnits convertFrom)
        {
            return ConvertValueToInternal(distance, Type.BigDistance, (int)convertFrom);
        }
		
		public LengthMeasurementUnit UnitBigDistance
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetInternalUnitIndex(Type.BigDistance));
            }
        }
		#endregion BigDistance

		#region Spacing
		/// <summary>
		/// Convert <paramref name="distance"/> from internal units to the specified abstract distance <paramref name="convertTo"/>
		/// </summary>
		/// <param name="distance">distance to convert in internal units</param>
		/// <param name="convertTo">Abstract LengthUnits to convert to</param>
		/// <returns>Distance in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToSpacingDistance(595.4443f, LengthUnits.Feet) -> 595.4443ft, assuming distance is in inches</example>
        public float InternalToSpacingDistance(float distance, LengthUnits convertTo)
        {
            // SpacingDistance converts through its own Type's internal unit, not the Distance one.
            return ConvertInternalToValue(distance, Type.SpacingDistance, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="distance"/> from abstract units <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="distance">distance to convert</param>
		/// <param name="convertFrom">Abstract LengthUnits to convert from</param>
		/// <returns>Distance in internal units</returns>
		/// <example>SpacingDistanceToInternal(595.4443f, LengthUnits.Feet) -> 7145.3316in, assuming internal is in inches</example>
		public float SpacingDistanceToInternal(float distance, LengthUnits convertFrom)
        {
            return ConvertValueToInternal(distance, Type.SpacingDistance, (int)convertFrom);
        }

		public LengthMeasurementUnit UnitSpacingDistance
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetInternalUnitIndex(Type.SpacingDistance));
            }
        }

        public LengthUnits SpacingDistanceType
        {
            get
            {
                // This returns the display unit for spacing, read from the display row of
                // BaseSets, not the internal unit that UnitSpacingDistance reports.
                return (LengthUnits)BaseSets[DisplayIndex, (int)Type.SpacingDistance].UnitIndex;
            }
		}
		#endregion Spacing

		#region Deflection
		/// <summary>
		/// Convert <paramref name="deflection"/> from internal units to the specified abstract distance <paramref name="convertTo"/>
		/// </summary>
		/// <param name="deflection">Deflection to convert in internal units</param>
		/// <param name="convertTo">Abstract LengthUnits to convert to</param>
		/// <returns>Distance in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToDeflection(595.4443f, LengthUnits.Feet) -> 595.4443ft, assuming distance is in inches</example>
        public float InternalToDeflection(float deflection, LengthUnits convertTo)
        {
            return ConvertInternalToValue(deflection, Type.Deflection, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="deflection"/> from abstract units <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="deflection">Deflection to convert</param>
		/// <param name="convertFrom">Abstract LengthUnits to convert from</param>
		/// <returns>Distance in internal units</returns>
		/// <example>DeflectionToInternal(595.4443f, LengthUnits.Feet) -> 7145.3316in, assuming internal is in inches</example>
		public float DeflectionToInternal(float deflection, LengthUnits convertFrom)
        {
            return ConvertValueToInternal(deflection, Type.Deflection, (int)convertFrom);
        }

		/// <summary>
		/// Convert <paramref name="deflection"/> from Suite units to mm units
		/// </summary>
		/// <param name="deflection">Deflection to convert</param>
		/// <returns>Distance in mm units</returns>
		/// <example>DeflectionFromSuite(595.4443f) -> 595.4443ft, assuming distance is in inches</example>
		public float DeflectionFromSuite(float deflection)
	    {
		    // Deflection goes through UnitsAPI using the deflection internal unit, not through
		    // this class's converter tables, so the float.MinValue marker is not preserved here.
		    return UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(deflection, UnitDeflection);
	    }

		/// <summary>
		/// Convert <paramref name="deflection"/> from from mm units to Suite units
		/// </summary>
		/// <param name="deflection">Deflection to convert</param>
		/// <returns>Distance in internal/suite units</returns>
		/// <example>DeflectionToSuite(595.4443f, LengthUnits.Feet) -> 7145.3316in, assuming internal is in inches</example>
		public float DeflectionToSuite(float deflection)
	    {
		    // This is the reverse of DeflectionFromSuite, also keyed on UnitDeflection.
		    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(deflection, UnitDeflection);
	    }
		
		public LengthMeasurementUnit UnitDeflection
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetInternalUnitIndex(Type.Deflection));
            }
        }
		#endregion Deflection

		#region Huge Distance
		/// <summary>
		/// HugeDistance exposes only its internal unit here; there are no conversion methods for it
		/// in this class.
		/// </summary>
		public LengthMeasurementUnit UnitHugeDistance
		{
			get
			{
				return UnitsTranslator.ToInfrastructureUnits((LengthUnits)GetInternalUnitIndex(Type.HugeDistance));
			}
		}
		#endregion HugeDistance

		#region Angle
		/// <summary>
		/// Convert <paramref name="angle"/> from internal angle units to the specified abstract angle <paramref name="convertTo"/>
		/// </summary>
		/// <param name="angle">Angle to convert in internal units</param>
		/// <param name="convertTo">Abstract AngleUnits to convert to</param>
		/// <returns>Angle in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToAngle(95.4443f, AngleUnits.Degrees) -> 95.4443rad, assuming internal angle is in Radians</example>
		public float InternalToAngle(float angle, AngleUnits convertTo)
        {
            return ConvertInternalToValue(angle, Type.Angle, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="angle"/> from abstract <paramref name="convertFrom"/> to internal angle units
		/// </summary>
		/// <param name="angle">Angle to convert</param>
		/// <param name="convertFrom">Abstract AngleUnits to convert from</param>
		/// <returns>Angle in internal units</returns>
		/// <example>InternalToAngle(95.4443f, AngleUnits.Degrees) -> 1.6652rad, assuming internal angle is in Radians</example>
		public float AngleToInternal(float angle, AngleUnits convertFrom)
        {
            return ConvertValueToInternal(angle, Type.Angle, (int)convertFrom);
        }
		
		public AngleMeasurementUnit UnitAngle
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((AngleUnits)GetInternalUnitIndex(Type.Angle));
            }
        }
		#endregion Angle

		#region Slope
		/// <summary>
		/// Convert <paramref name="slope"/> from internal angle units to the specified abstract angle <paramref name="convertTo"/>
		/// </summary>
		/// <param name="slope">Slope to convert in internal units</param>
		/// <param name="convertTo">Abstract AngleUnits to convert to</param>
		/// <returns>Slope in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToSlope(95.4443f, LengthUnits.Degrees) -> 95.4443rad, assuming internal angle is in Radians</example>
        public float InternalToSlope(float slope, AngleUnits convertTo)
        {
            return ConvertInternalToValue(slope, Type.Slope, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="slope"/> from abstract angle <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="slope">Slope to convert</param>
		/// <param name="convertFrom">Abstract AngleUnits to convert from</param>
		/// <returns>Slope in internal units</returns>
		/// <example>SlopeToInternal(95.4443f, AngleUnits.Degrees) -> 1.6652rad, assuming internal angle is in Radians</example>
		public float SlopeToInternal(float slope, AngleUnits convertFrom)
        {
            return ConvertValueToInternal(slope, Type.Slope, (int)convertFrom);
        }
		
		public AngleMeasurementUnit UnitSlope
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((AngleUnits)GetInternalUnitIndex(Type.Slope));
            }
        }
		#endregion Slope

		#region Area
		/// <summary>
		/// Convert <paramref name="area"/> from internal units to the specified abstract area <paramref name="convertTo"/>
		/// </summary>
		/// <param name="area">Area to convert in internal units</param>
		/// <param name="convertTo">Abstract AreaUnits to convert to</param>
		/// <returns>Area in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToArea(95.4443f, AreaUnits.Feet2) -> 95.4443Ft2, assuming internal area is in inches</example>
		public float InternalToArea(float area, AreaUnits convertTo)
        {
            return ConvertInternalToValue(area, Type.Area, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="area"/> from abstract area <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="area">Area to convert</param>
		/// <param name="convertFrom">Abstract AreaUnits to convert from</param>
		/// <returns>Area in internal units</returns>
		/// <example>AreaToInternal(95.4443f, AreaUnits.Feet2) -> 26.1929f, assuming internal is inches</example>
		public float AreaToInternal(float area, AreaUnits convertFrom)
        {
            return ConvertValueToInternal(area, Type.Area, (int)convertFrom);
        }
		
		public AreaMeasurementUnit UnitArea
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((AreaUnits)GetInternalUnitIndex(Type.Area));
            }
        }
		#endregion Area

		#region Volume
		/// <summary>
		/// Convert <paramref name="volume"/> from internal units to the specified abstract volume <paramref name="convertTo"/>
		/// </summary>
		/// <param name="volume">Volume to convert in internal units</param>
		/// <param name="convertTo">Abstract VolumeUnits to convert to</param>
		/// <returns>Volume in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToVolume(95.4443f, VolumeUnits.Feet3) -> 95.4443Ft3, assuming internal volume is in inches3</example>
		public float InternalToVolume(float volume, VolumeUnits convertTo)
        {
            return ConvertInternalToValue(volume, Type.Volume, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="volume"/> from abstract volume <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="volume">Volume to convert</param>
		/// <param name="convertFrom">Abstract VolumeUnits to convert from</param>
		/// <returns>Volume in internal units</returns>
		/// <example>VolumeToInternal(95.4443f, VolumeUnits.Feet3) -> 164745.9752f, assuming internal is inches3</example>
		public float VolumeToInternal(float volume, VolumeUnits convertFrom)
        {
            return ConvertValueToInternal(volume, Type.Volume, (int)convertFrom);
        }
		
		public VolumeMeasurementUnit UnitVolume
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((VolumeUnits)GetInternalUnitIndex(Type.Volume));
            }
		}
		#endregion Volume

		#region SectionModulus
		/// <summary>
		/// Convert <paramref name="volume"/> from internal units to the specified abstract volume <paramref name="convertTo"/>
		/// </summary>
		/// <param name="volume">Volume to convert in internal units</param>
		/// <param name="convertTo">Abstract VolumeUnits to convert to</param>
		/// <returns>Volume in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToSectionModulus(95.4443f, VolumeUnits.Feet3) -> 95.4443Ft3, assuming internal volume is in inches3</example>
		public float InternalToSectionModulus(float volume, VolumeUnits convertTo)
        {
            // Section modulus takes VolumeUnits, but its internal unit comes from the
            // SectionModulus Type, not from Volume.
            return ConvertInternalToValue(volume, Type.SectionModulus, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="volume"/> from abstract volume <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="volume">Volume to convert</param>
		/// <param name="convertFrom">Abstract VolumeUnits to convert from</param>
		/// <returns>Volume in internal units</returns>
		/// <example>SectionModulusToInternal(95.4443f, VolumeUnits.Feet3) -> 164745.9752f, assuming internal is inches3</example>
		public float SectionModulusToInternal(float volume, VolumeUnits convertFrom)
        {
            return ConvertValueToInternal(volume, Type.SectionModulus, (int)convertFrom);
        }
		
		public VolumeMeasurementUnit UnitSectionModulus
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((VolumeUnits)GetInternalUnitIndex(Type.SectionModulus));
            }
		}
		#endregion SectionModulus

		#region Mass
		/// <summary>
		/// Convert <paramref name="mass"/> from internal units to the specified abstract mass <paramref name="convertTo"/>
		/// </summary>
		/// <param name="mass">Mass to convert in internal units</param>
		/// <param name="convertTo">Abstract MassUnits to convert to</param>
		/// <returns>Mass in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToMass(95.4443f, MassUnits.lb) -> 95.4443lb, assuming internal mass is in lb</example>
        public float InternalToMass(float mass, MassUnits convertTo)
        {
            return ConvertInternalToValue(mass, Type.Mass, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="mass"/> from abstract mass <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="mass">Mass to convert</param>
		/// <param name="convertFrom">Abstract MassUnits to convert from</param>
		/// <returns>Mass in internal units</returns>
		/// <example>MassToInternal(95.4443f, MassUnits.lb) -> 95.4443lb, assuming internal mass is in lb</example>
		public float MassToInternal(float mass, MassUnits convertFrom)
        {
            return ConvertValueToInternal(mass, Type.Mass, (int)convertFrom);
        }
		
		public MassMeasurementUnit UnitMass
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((MassUnits)GetInternalUnitIndex(Type.Mass));
            }
        }
		#endregion Mass

		#region Density
		/// <summary>
		/// Convert <paramref name="density"/> from internal units to the specified abstract density <paramref name="convertTo"/>
		/// </summary>
		/// <param name="density">Density to convert in internal units</param>
		/// <param name="convertTo">Abstract DensityUnits to convert to</param>
		/// <returns>Density in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToDensity(95.4443f, DensityUnits.springsPerFoot) -> 95.4443spf, assuming internal density is in spf</example>
		public float InternalToDensity(float density, DensityUnits convertTo)
        {
            return ConvertInternalToValue(density, Type.Density, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="density"/> from abstract density <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="density">Density to convert</param>
		/// <param name="convertFrom">Abstract DensityUnits to convert from</param>
		/// <returns>Density in internal units</returns>
		/// <example>DensityToInternal(95.4443f, DensityUnits.springsPerFoot) -> 95.4443spf, assuming internal density is spf</example>
		public float DensityToInternal(float density, DensityUnits convertFrom)
        {
            return ConvertValueToInternal(density, Type.Density, (int)convertFrom);
        }
		
		public DensityMeasurementUnit UnitDensity
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((DensityUnits)GetInternalUnitIndex(Type.Density));
            }
        }
		#endregion Density

		#region Force
		/// <summary>
		/// Convert <paramref name="force"/> from internal units to the specified abstract force <paramref name="convertTo"/>
		/// </summary>
		/// <param name="force">Force to convert in internal units</param>
		/// <param name="convertTo">Abstract ForceUnits to convert to</param>
		/// <returns>Force in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToForce(95.4443f, ForceUnits.lb) -> 95.4443lb, assuming internal force is in lb</example>
		public float InternalToForce(float force, ForceUnits convertTo)
        {
            return ConvertInternalToValue(force, Type.Force, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="force"/> from abstract force <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="force">Force to convert</param>
		/// <param name="convertFrom">Abstract ForceUnits to convert from</param>
		/// <returns>Force in internal units</returns>
		/// <example>ForceToInternal(95.4443f, ForceUnits.lb) -> 95.4443lb, assuming internal force is in lb</example>
		public float ForceToInternal(float force, ForceUnits convertFrom)
        {
            return ConvertValueToInternal(force, Type.Force, (int)convertFrom);
        }

		#region ConcentratedLoad
		/// <summary>
		/// Convert <paramref name="loadMagnitude"/> from internal units to the specified abstract Force <paramref name="convertTo"/>
		/// </summary>
		/// <param name="loadMagnitude">Force to convert in internal units</param>
		/// <param name="convertTo">Abstract ForceUnits to convert to</param>
		/// <returns>Force in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToConcentratedLoad(95.4443f, ForceUnits.lb) -> 95.4443lb, assuming internal force is in lb</example>
        public float InternalToConcentratedLoad(float loadMagnitude, ForceUnits convertTo)
        {
            // Concentrated loads use ForceUnits with their own Type, so the internal unit can
            // differ from Force.
            return ConvertInternalToValue(loadMagnitude, Type.ConcentratedLoad, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="loadMagnitude"/> from abstract Force <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="loadMagnitude">Force to convert</param>
		/// <param name="convertFrom">Abstract ForceUnits to convert from</param>
		/// <returns>Force in internal units</returns>
		/// <example>ConcentratedLoadToInternal(95.4443f, ForceUnits.lb) -> 95.4443lb, assuming internal force is in lb</example>
		public float ConcentratedLoadToInternal(float loadMagnitude, ForceUnits convertFrom)
        {
            return ConvertValueToInternal(loadMagnitude, Type.ConcentratedLoad, (int)convertFrom);
        }
		
		public ForceMeasurementUnit UnitConcentratedLoad
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((ForceUnits)GetInternalUnitIndex(Type.ConcentratedLoad));
            }
		}
		#endregion ConcentratedLoad

		public ForceMeasurementUnit UnitForce
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((ForceUnits)GetInternalUnitIndex(Type.Force));
            }
        }
		#endregion Force

		#region Moment
		/// <summary>
		/// Convert <paramref name="moment"/> from internal units to the specified abstract moment <paramref name="convertTo"/>
		/// </summary>
		/// <param name="moment">Moment to convert in internal units</param>
		/// <param name="convertTo">Abstract MomentUnits to convert to</param>
		/// <returns>Moment in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToMoment(95.4443f, MomentUnits.N_m) -> 95.4443N.m, assuming internal moment is in N.m</example>
        public float InternalToMoment(float moment, MomentUnits convertTo)
        {
            return ConvertInternalToValue(moment, Type.Moment, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="moment"/> from abstract moment <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="moment">Moment to convert</param>
		/// <param name="convertFrom">Abstract MomentUnits to convert from</param>
		/// <returns>Moment in internal units</returns>
		/// <example>MomentToInternal(95.4443f, MomentUnits.N_m) -> 95.4443N.m, assuming internal moment is in N.m</example>
		public float MomentToInternal(float moment, MomentUnits convertFrom)
        {
            return ConvertValueToInternal(moment, Type.Moment, (int)convertFrom);
        }
		
		public MomentMeasurementUnit UnitMoment
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((MomentUnits)GetInternalUnitIndex(Type.Moment));
            }
        }
		#endregion Moment

		#region Pressure
		/// <summary>
		/// Convert <paramref name="pressure"/> from internal units to the specified abstract pressure <paramref name="convertTo"/>
		/// </summary>
		/// <param name="pressure">Pressure to convert in internal units</param>
		/// <param name="convertTo">Abstract PressureUnits to convert to</param>
		/// <returns>Pressure in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToPressure(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal moment is in psi</example>
		public float InternalToPressure(float pressure, PressureUnits convertTo)
        {
            return ConvertInternalToValue(pressure, Type.Pressure, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="pressure"/> from abstract pressure <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="pressure">Pressure to convert</param>
		/// <param name="convertFrom">Abstract PressureUnits to convert from</param>
		/// <returns>Pressure in internal units</returns>
		/// <example>PressureToInternal(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal pressure is in psi</example>
		public float PressureToInternal(float pressure, PressureUnits convertFrom)
        {
            return ConvertValueToInternal(pressure, Type.Pressure, (int)convertFrom);
        }
		
		public PressureMeasurementUnit UnitPressure
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((PressureUnits)GetInternalUnitIndex(Type.Pressure));
            }
        }
		#endregion Pressure

		#region Stress
		/// <summary>
		/// Convert <paramref name="stress"/> from internal units to the specified abstract pressure <paramref name="convertTo"/>
		/// </summary>
		/// <param name="stress">Stress to convert in internal units</param>
		/// <param name="convertTo">Abstract PressureUnits to convert to</param>
		/// <returns>Stress in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToStress(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal moment is in psi</example>
		public float InternalToStress(float stress, PressureUnits convertTo)
        {
            // Stress, area load and elasticity modulus all take PressureUnits, but each one reads
            // the internal unit of its own Type.
            return ConvertInternalToValue(stress, Type.Stress, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="stress"/> from abstract pressure <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="stress">Stress to convert</param>
		/// <param name="convertFrom">Abstract PressureUnits to convert from</param>
		/// <returns>Stress in internal units</returns>
		/// <example>StressToInternal(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal stress is in psi</example>
		public float StressToInternal(float stress, PressureUnits convertFrom)
        {
            return ConvertValueToInternal(stress, Type.Stress, (int)convertFrom);
        }
		
		public PressureMeasurementUnit UnitStress
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((PressureUnits)GetInternalUnitIndex(Type.Stress));
            }
        }
		#endregion Stress

		#region AreaLoad
		/// <summary>
		/// Convert <paramref name="areaLoad"/> from internal units to the specified abstract pressure <paramref name="convertTo"/>
		/// </summary>
		/// <param name="areaLoad">AreaLoad to convert in internal units</param>
		/// <param name="convertTo">Abstract PressureUnits to convert to</param>
		/// <returns>AreaLoad in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToAreaLoad(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal moment is in psi</example>
		public float InternalToAreaLoad(float areaLoad, PressureUnits convertTo)
        {
            return ConvertInternalToValue(areaLoad, Type.AreaLoad, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="areaLoad"/> from abstract pressure <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="areaLoad">AreaLoad to convert</param>
		/// <param name="convertFrom">Abstract PressureUnits to convert from</param>
		/// <returns>AreaLoad in internal units</returns>
		/// <example>AreaLoadToInternal(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal areaLoad is in psi</example>
		public float AreaLoadToInternal(float areaLoad, PressureUnits convertFrom)
        {
            return ConvertValueToInternal(areaLoad, Type.AreaLoad, (int)convertFrom);
        }
		
		public PressureMeasurementUnit UnitAreaLoad
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((PressureUnits)GetInternalUnitIndex(Type.AreaLoad));
            }
        }

		#endregion AreaLoad

		#region ElasticityModulus
		/// <summary>
		/// Convert <paramref name="elasticityModulus"/> from internal units to the specified abstract pressure <paramref name="convertTo"/>
		/// </summary>
		/// <param name="elasticityModulus">ElasticityModulus to convert in internal units</param>
		/// <param name="convertTo">Abstract PressureUnits to convert to</param>
		/// <returns>ElasticityModulus in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToElasticityModulus(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal moment is in psi</example>
		public float InternalToElasticityModulus(float elasticityModulus, PressureUnits convertTo)
        {
            return ConvertInternalToValue(elasticityModulus, Type.ElasticityModulus, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="elasticityModulus"/> from abstract pressure <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="elasticityModulus">ElasticityModulus to convert</param>
		/// <param name="convertFrom">Abstract PressureUnits to convert from</param>
		/// <returns>ElasticityModulus in internal units</returns>
		/// <example>ElasticityModulusToInternal(95.4443f, PressureUnits.psi) -> 95.4443psi, assuming internal elasticityModulus is in psi</example>
		public float ElasticityModulusToInternal(float elasticityModulus, PressureUnits convertFrom)
        {
            return ConvertValueToInternal(elasticityModulus, Type.ElasticityModulus, (int)convertFrom);
        }
		
		public PressureMeasurementUnit UnitElasticityModulus
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((PressureUnits)GetInternalUnitIndex(Type.ElasticityModulus));
            }
        }
		#endregion ElasticityModulus

		#region Frequency
		/// <summary>
		/// Convert <paramref name="frequency"/> from abstract FrequencyUnits <paramref name="convertFrom"/> to internal
		/// </summary>
		/// <param name="frequency">Frequency to convert</param>
		/// <param name="convertFrom">Abstract FrequencyUnits to convert from</param>
		/// <returns>Frequency in internal units</returns>
		/// <example>FrequencyToInteral(95.4443f,FrequencyUnits.Hz) -> 95.4443Hz, assuming internal frequency is in Hz</example>
        public float FrequencyToInteral(float frequency, FrequencyUnits convertFrom)
        {
            return ConvertValueToInternal(frequency, Type.Frequency, (int)convertFrom);
        }

		/// <summary>
		/// Convert <paramref name="frequency"/> from internal units to the specified abstract FrequencyUnit <paramref name="convertTo"/>
		/// </summary>
		/// <param name="frequency">Frequency to convert</param>
		/// <param name="convertTo">Abstract FrequencyUnit to convert to</param>
		/// <returns>Frequency in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToFrequency(95.4443f, FrequencyUnits.Hz) -> 95.4443Hz, assuming internal frequency is in Hz</example>
        public float InternalToFrequency(float frequency, FrequencyUnits convertTo)
        {
            return ConvertInternalToValue(frequency, Type.Frequency, (int)convertTo);
        }
		#endregion Frequency

		#region Time
		/// <summary>
		/// Convert <paramref name="time"/> from abstract TimeUnit <paramref name="convertFrom"/> to internal
		/// </summary>
		/// <param name="time">Time to convert</param>
		/// <param name="convertFrom">Abstract FrequencyUnits to convert from</param>
		/// <returns>Frequency in internal units</returns>
		/// <example>TimeToInternal(95.4443f,TimeUnits.sec) -> 95.4443sec, assuming internal time is in Sec</example>
		public float TimeToInternal(float time, TimeUnits convertFrom)
        {
            // Time conversions go through the Frequency type's internal unit index and category,
            // so TimeUnits values are read against the Frequency converter.
            return ConvertValueToInternal(time, Type.Frequency, (int)convertFrom);
        }

		/// <summary>
		/// Convert <paramref name="time"/> from internal units to the specified abstract TimeUnit <paramref name="convertTo"/>
		/// </summary>
		/// <param name="time">Time to convert</param>
		/// <param name="convertTo">Abstract TimeUnit to convert to</param>
		/// <returns>Time in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToTime(95.4443f, TimeUnits.sec) -> 95.4443sec, assuming internal time is in Sec</example>
		public float InternalToTime(float time, TimeUnits convertTo)
        {
            // This uses the same Frequency-based index and category as TimeToInternal.
            return ConvertInternalToValue(time, Type.Frequency, (int)convertTo);
        }
		#endregion Time

		#region Line Load
		/// <summary>
		/// Convert <paramref name="lineLoad"/> from internal units to the specified abstract LineDensity <paramref name="convertTo"/>
		/// </summary>
		/// <param name="lineLoad">LineLoad to convert in internal units</param>
		/// <param name="convertTo">Abstract LineDensityUnits to convert to</param>
		/// <returns>LineLoad in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToLineLoad(95.4443f, LineDensityUnits.lbPerInch) -> 95.4443lb/in, assuming internal moment is in lb/in</example>
        public float InternalToLineLoad(float lineLoad, LineLoadUnits convertTo)
        {
            return ConvertInternalToValue(lineLoad, Type.LineLoad, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="lineLoad"/> from abstract LineDensity <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="lineLoad">LineLoad to convert</param>
		/// <param name="convertFrom">Abstract LineDensityUnits to convert from</param>
		/// <returns>LineLoad in internal units</returns>
		/// <example>LineLoadToInternal(95.4443f, LineDensityUnits.lbPerInch) -> 95.4443lb/in, assuming internal lineLoad is in lb/in</example>
		public float LineLoadToInternal(float lineLoad, LineLoadUnits convertFrom)
        {
            return ConvertValueToInternal(lineLoad, Type.LineLoad, (int)convertFrom);
        }
		
		public LineLoadMeasurementUnit UnitLineLoade
        {
            get
            {
                // This reads the ForcePerUnitLength internal unit, not the LineLoad one, even
                // though the region covers Type.LineLoad.
                return UnitsTranslator.ToInfrastructureUnits((ForcePerUnitLengthUnits)GetInternalUnitIndex(Type.ForcePerUnitLength));
            }
        }
		#endregion Line Load

		#region Force Per Unit Length
		/// <summary>
		/// Convert <paramref name="ForcePerUnitLength"/> from internal units to the specified abstract Force/Distance <paramref name="convertTo"/>
		/// </summary>
		/// <param name="ForcePerUnitLength">ForcePerUnitLength to convert in internal units</param>
		/// <param name="convertTo">Abstract Force/Distance to convert to</param>
		/// <returns>ForcePerUnitLength in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToForcePerUnitLength(95.4443f, ForcePerUnitLengthUnits.lbPerInch) -> 95.4443lb/in, assuming internal moment is in lb/in</example>
		public float InternalToForcePerUnitLength(float ForcePerUnitLength, ForcePerUnitLengthUnits convertTo)
        {
            return ConvertInternalToValue(ForcePerUnitLength, Type.ForcePerUnitLength, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="ForcePerUnitLength"/> from abstract Force/Distance <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="ForcePerUnitLength">ForcePerUnitLength to convert</param>
		/// <param name="convertFrom">Abstract ForcePerUnitLengthUnits to convert from</param>
		/// <returns>ForcePerUnitLength in internal units</returns>
		/// <example>ForcePerUnitLengthToInternal(95.4443f, ForcePerUnitLengthUnits.lbPerInch) -> 95.4443lb/in, assuming internal lineLoad is in lb/in</example>
		public float ForcePerUnitLengthToInternal(float ForcePerUnitLength, ForcePerUnitLengthUnits convertFrom)
        {
            return ConvertValueToInternal(ForcePerUnitLength, Type.ForcePerUnitLength, (int)convertFrom);
        }
		#endregion Force Per Unit Length

		#region Moment of Inertia
		/// <summary>
		/// Convert <paramref name="intVal"/> from internal units to the specified abstract MomentofInertia <paramref name="convertTo"/>
		/// </summary>
		/// <param name="intVal">MomentOfInertia to convert in internal units</param>
		/// <param name="convertTo">Abstract MomentOfInertiaunits to convert to</param>
		/// <returns>MomentOfInertia in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToMoment(95.4443f, MomentOfInertiaunits.inch4) -> 95.4443in^4, assuming internal moment is in in^4</example>
		public float InternalToMomentOfInertia(float intVal, MomentOfInertiaUnits convertTo)
        {
            return ConvertInternalToValue(intVal, Type.MomentOfInertia, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="val"/> from abstract MomentOfInertia <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="val">MomentOfInertia to convert</param>
		/// <param name="convertFrom">Abstract MomentOfInertiaunits to convert from</param>
		/// <returns>MomentOfInertia in internal units</returns>
		/// <example>MomentOfInertiaToInternal(95.4443f, MomentOfInertiaunits.inch4) -> 95.4443in^4, assuming internal moment is in in^4</example>
		public float MomentOfInertiaToInternal(float val, MomentOfInertiaUnits convertFrom)
        {
            return ConvertValueToInternal(val, Type.MomentOfInertia, (int)convertFrom);
        }
		
		public MomentOfInertiaMeasurementUnit UnitMomentOfInertia
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((MomentOfInertiaUnits)GetInternalUnitIndex(Type.MomentOfInertia));
            }
        }
		#endregion Moment of Inertia

		#region Speed
		/// <summary>
		/// Convert <paramref name="speed"/> from internal units to the specified abstract speed <paramref name="convertTo"/>
		/// </summary>
		/// <param name="speed">Speed to convert in internal units</param>
		/// <param name="convertTo">Abstract SpeedUnits to convert to</param>
		/// <returns>Speed in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToSpeed(95.4443f, SpeedUnits.kph) -> 95.4443in/m, assuming internal is in in/min</example>
		public float InternalToSpeed(float speed, SpeedUnits convertTo)
        {
            return ConvertInternalToValue(speed, Type.Speed, (int)convertTo);
        }

		/// <summary>
		/// Convert <paramref name="speed"/> from abstract speed <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="speed">Speed to convert</param>
		/// <param name="convertFrom">Abstract SpeedUnits to convert from</param>
		/// <returns>Speed in internal units</returns>
		/// <example>SpeedToInternal(95.4443f, SpeedUnits.kph) -> 1.6652in/min, assuming internal is in in/min</example>
		public float SpeedToInternal(float speed, SpeedUnits convertFrom)
        {
            return ConvertValueToInternal(speed, Type.Speed, (int)convertFrom);
        }
		
		public SpeedMeasurementUnit UnitSpeed
        {
            get
            {
                return UnitsTranslator.ToInfrastructureUnits((SpeedUnits)GetInternalUnitIndex(Type.Speed));
            }
        }
		#endregion Speed

		#region Temperature
		/// <summary>
		/// Convert <paramref name="temperature"/> from internal units to the specified abstract temperature <paramref name="convertTo"/>
		/// </summary>
		/// <param name="temperature">Temperature to convert in internal units</param>
		/// <param name="convertTo">Abstract TemperatureUnits to convert to</param>
		/// <returns>Temperature in <paramref name="convertTo"/> units</returns>
		/// <example>InternalToTemperature(95.4443f, TemperatureUnits.Celcius) -> 95.4443c, assuming internal is in Celcius</example>
		public float InternalToTemperature(float temperature, TemperatureUnits convertTo)
		{
			return ConvertInternalToValue(temperature, Type.Temperature, (int)convertTo);
		}

		/// <summary>
		/// Convert <paramref name="temperature"/> from abstract <paramref name="convertFrom"/> to internal units
		/// </summary>
		/// <param name="temperature">Temperature to convert</param>
		/// <param name="convertFrom">Abstract TemperatureUnits to convert from</param>
		/// <returns>Temperature in internal units</returns>
		/// <example>TemperatureToInternal(95.4443f, TemperatureUnits.Celcius) -> 1.6652in/min, assuming internal is in Celcius</example>
		public float TemperatureToInternal(float temperature, TemperatureUnits convertFrom)
		{
			return ConvertValueToInternal(temperature, Type.Temperature, (int)convertFrom);
		}
		#endregion Temperature
		#endregion Specific Unit Type Conversions

		#region Unit/String Conversion

		public DensityMeasurementUnit UnitBigDensity
        {
            get
            {
                // BigDensity has its own internal unit, separate from Density, cast through
                // DensityUnits.
                return UnitsTranslator.ToInfrastructureUnits((DensityUnits)GetInternalUnitIndex(Type.BigDensity));
            }
		}

		/// <summary>
		/// Convert the given value into the proper display units and format it into a string.
		/// </summary>
		/// <param name="val">Value, in internal units, to convert.</param>
		/// <param name="type">Type of number, which affects the internal units and display units.</param>
		/// <param name="displayLabel">Whether or not to display the units label. (such as 'inches')</param>
		/// <returns>The string value that will be displayed in the specified number type.</returns>
		public string InternalToDisplayString(float val, Type type, bool displayLabel)
		{
			// These checks run before conversion, so the marker and non-finite values are shown as
			// fixed words instead of converted numbers.
			if (val == float.MinValue)
				return "Null";

			if (float.IsNaN(val))
				return "NaN";

			if (float.IsInfinity(val))
				return "Infinity";

			// Conversion uses the display unit index for this type, then formatting adds the label
			// flag only when asked. The base display options always apply.
			float num = ConvertInternalToValue(val, type, GetDisplayUnitIndex(type));
			FormatOptions fo = DisplayFormatOptions;
			if (displayLabel) fo |= FormatOptions.DisplayLabel;
			return FormatDisplayString(num, type, fo);
		}

		/// <summary>
		/// Convert the given value into the proper display units and format it into a string.
		/// </summary>
		/// <param name="val">Value, in internal units, to convert.</param>
		/// <param name="type">Type of number, which affects the internal units and display units.</param>
		/// <returns>The string value that will be displayed in the specified number type.</returns>
		public string InternalToDisplayString_Condensed(float val, Type type)
		{
			if (val == float.MinValue)
				return "Null";

			if (float.IsNaN(val))
				return "NaN";

			if (float.IsInfinity(val))
				return "Infinity";

			float num = ConvertInternalToValue(val, type, GetDisplayUnitIndex(type));
			if (type == Type.Distance)
			{
				// Only the imperial output sets take this path; all other sets and types fall
				// through to the unformatted number below.
				if (displayUnits == UnitSet.Imperial_Output || displayUnits == UnitSet.Imperial3_Output ||displayUnits == UnitSet.Imperial4_Output)
				{
					BaseUnits bu = BaseSets[(int)DisplayIndex, (int)type];
					UnitConverter uc = GetConverter(type);
					FormatOptions fo = DisplayFormatOptions | FormatOptions.DisplayLabel;
					string dispVal = uc.FormatOutputString(num, bu, type, fo);
					// Feet are computed from the original internal value, not from the display
					// value in num, so the whole-feet test does not depend on which imperial set
					// is shown.
					float inVals = InternalToDistance(val, LengthUnits.Feet);
					// When the distance is within ToleranceDistance of a whole number of feet, the
					// text is cut at the first dash or space, so only the leading feet part is
					// kept. Example: a value of 120.0 internal units that converts to exactly 10
					// ft keeps just the leading "10'" part of the formatted text.
					if (Math.Abs(inVals - (int)(inVals + 0.5f)) < ToleranceDistance)
						dispVal = dispVal.Replace('-', ' ').Split(' ')[0];
					return dispVal;
				}
			}

			// Non-distance types, and distances in non-imperial sets, are returned with default
			// float formatting, with no label and no format options applied.
			return string.Format("{0}", num);
		}


		/// <summary>
		/// Convert the given value into the units specified by <paramref name="toUnits"/> and format it into a string.
		/// </summary>
		/// <param name="toUnits">An alternate unit system to use in the conversion. (Otherwise, we would use Display units)</param>
		/// <param name="val">Value, in internal units, to convert.</param>
		/// <param name="type">Type of number, which affects the internal units and display units.</param>
		/// <param name="displayLabel">Whether or not to display the units label. (such as 'inches')</param>
		/// <returns>The string value that will be displayed in the specified number type.</returns>
		public string InternalToDisplayStringUnit(UnitSet toUnits, float val, Type type, bool displayLabel)
		{
			// This temporarily swaps the instance's display unit set. Any other caller reading
			// DisplayUnits on this instance during the call sees toUnits instead.
			UnitSet oldDisp = DisplayUnits;
			// Passing FormatOptions.None here, and again when restoring, means the display format
			// options may differ from what they were before the call.
			SetDisplayUnits(toUnits, FormatOptions.None);
			string ret = this.InternalToDisplayString(val, type, displayLabel);
			// Restoring happens only if InternalToDisplayString returns normally; if it throws,
			// the display units are left as toUnits.
			SetDisplayUnits(oldDisp, FormatOptions.None);
			return ret;
		}

		/// <summary>
		/// Convert the given value into the proper printer units and format it into a string.
		/// </summary>
		/// <param name="val">Value, in internal units, to convert.</param>
		/// <param name="type">Type of number, which affects the internal units and printer units.</param>
		/// <param name="displayLabel">Whether or not to display the units label. (such as 'inches')</param>
		/// <returns>The string value that will be displayed in the specified number type.</returns>
		public string InternalToPrinterString(float val, Type type, bool displayLabel)
		{
			// The printer path has no Null, NaN or Infinity checks. Only float.MinValue is
			// shielded, inside ConvertInternalToValue, and any non-finite value goes to
			// FormatPrinterString as it is.
			float num = InternalToPrinterValue(val, type);
			FormatOptions fo = PrinterFormatOptions;
			if (displayLabel) fo |= FormatOptions.DisplayLabel;
			return FormatPrinterString(num, type, fo);
		}

		/// <summary>
		/// Convert the given value into proper printer units.
		/// </summary>
		/// <param name="val">Value, in internal units, to convert.</param>
		/// <param name="type">Type of number, which affects the internal units and printer units.</param>
		/// <returns>The value in printer units.</returns>
		public float InternalToPrinterValue(float val, Type type)
		{
			// The target index comes from the printer unit set, which is separate from the display
			// unit set.
			return ConvertInternalToValue(val, type, GetPrinterUnitIndex(type));
		}

		/// <summary>
		/// Convert the given string (from display units) into internal units.
		/// </summary>
		/// <param name="val">The value that appears in the display/label, according to display units.</param>
		/// <param name="type">Type of value, which determines the units of the value.</param>
		/// <returns>The value of <paramref name="val"/> in internal units</returns>
		public float DisplayStringToInternal(string val, Type type)
		{
			// This overload throws away the success flag, so an empty string and a failed parse
			// cannot be told apart from a real result.
			bool success;
			return DisplayStringToInternal(val, type, out success);
		}
		/// <summary>
		/// Convert the given string (from display units) into internal units.
		/// </summary>
		/// <param name="val">The value that appears in the display/label, according to display units.</param>
		/// <param name="type">Type of value, which determines the units of the value.</param>
		/// <param name="success">Whether the conversion succeeded or not.</param>
		/// <returns>The value of <paramref name="val"/> in internal units</returns>
		public float DisplayStringToInternal(string val, Type type, out bool success)
		{	
			// success stays false on the empty-string path, so callers can tell an empty entry
			// from a typed zero even though both return 0.
			success = false;
			// Only the exact empty string short-circuits here; whitespace-only text goes on to the
			// expression check and the converter.
			if (val == string.Empty)
				return 0;
			// Expressions are tested first, so a string the interpreter accepts is never handed to
			// the plain converter parse. success is set to true before evaluation, whatever
			// FloatValue turns out to be.
			if (FloatInterpreter.RepresentsExpression(val))
			{
				success = true;
				// The interpreter gets this instance and the type's converter, so units inside the
				// expression resolve against the current display settings.
				FloatInterpreter floatValInterpreter = new FloatInterpreter(val, this, type, GetConverter(type));
				return floatValInterpreter.FloatValue;
			}
			// Plain values are parsed by the type's converter, which sets success itself.
			return GetConverter(type).DisplayStringToInternal(this, type, val, out success);
		}
		#endregion Unit/String Conversion

		#region Obsoletions

		/// <summary>
		/// Parse a distance in the specified internal units and returns a double with the same value.
		/// </summary>
		/// <param name="val">Value, in internal units, that we need to convert.</param>
		/// <returns>The equivalent of the given value, in the user's display/label units.</returns>
		[Obsolete("Method has been deprecated; please use InternalToDistance() instead.", false)]
		public float InternalToMM(float val)
		{
			// This converts only to millimetres, whatever the display units are, despite what its
			// summary says.
			return this.InternalToDistance(val, LengthUnits.MM);
		}

		/// <summary>
		/// Conversion from MM (displayed based on display units) to internal units.
		/// </summary>
		/// <param name="val">Value (in display units) to convert.</param>
		/// <returns>The value in internal units.</returns>
		[Obsolete("Method has been deprecated; please use DistanceToInternal() instead.", false)]
		public float MMToInternal(float val)
		{
			// The input is taken as millimetres, not display units.
			return this.DistanceToInternal(val, LengthUnits.MM);
		}

		/// <summary>
		/// Parse a distance in the specified internal units and returns a double with the same value.
		/// </summary>
		/// <param name="val">Value, in internal units, that we need to convert.</param>
		/// <returns>The equivalent of the given value, in the user's display/label units.</returns>
		[Obsolete("Method has been deprecated; please use InternalToDistance() instead.", false)]
		public float InternalToFeet(float val)
		{
			return this.InternalToDistance(val, LengthUnits.Feet);
		}

		/// <summary>
		/// Conversion from feet (displayed based on display units) to internal units.
		/// </summary>
		/// <param name="val">Value (in display units) to convert.</param>
		/// <returns>The value in internal units.</returns>
		[Obsolete("Method has been deprecated; please use DistanceToInternal() instead.", false)]
		public float FeetToInternal(float val)
		{
			return this.DistanceToInternal(val, LengthUnits.Feet);
		}

		/// <summary>
		/// Parse a distance in the specified internal units and returns a double with the same value.
		/// </summary>
		/// <param name="val">Value, in internal units, that we need to convert.</param>
		/// <returns>The equivalent of the given value, in the user's display/label units.</returns>
		[Obsolete("Method has been deprecated; please use InternalToDistance() instead.", false)]
		public float InternalToInches(float val)
		{
			return this.InternalToDistance(val, LengthUnits.Inches);
		}

		/// <summary>
		/// Conversion from inches (displayed based on display units) to internal units.
		/// </summary>
		/// <param name="val">Value (in display units) to convert.</param>
		/// <returns>The value in internal units.</returns>
		[Obsolete("Method has been deprecated; please use DistanceToInternal() instead.", false)]
		public float InchesToInternal(float val)
		{
			return this.DistanceToInternal(val, LengthUnits.Inches);
		}

		/// <summary>
		/// Parse a distance in the specified internal units and returns a double with the same value.
		/// </summary>
		/// <param name="val">Value, in internal units, that we need to convert.</param>
		/// <returns>The equivalent of the given value, in the user's display/label units.</returns>
		[Obsolete("Method has been deprecated; please use InternalToPressure() instead.", false)]
		public float InternalToPSI(float val)
		{
			// Pressure is always returned in lb/in² here.
			return this.InternalToPressure(val, PressureUnits.lb_in2);
		}

		/// <summary>
		/// Parse a distance in the specified internal units and returns a double with the same value.
		/// </summary>
		/// <param name="val">Value, in internal units, that we need to convert.</param>
		/// <returns>The equivalent of the given value, in the user's display/label units.</returns>
		[Obsolete("Method has been deprecated; please use InternalToLineLoad() instead.", false)]
		public float InternalToPLI(float val)
		{
			// Line load is always returned in lb/in here.
			return this.InternalToLineLoad(val, LineLoadUnits.lb_in);
		}
		#endregion Obsoletions
	}
}
