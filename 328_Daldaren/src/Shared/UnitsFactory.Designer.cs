namespace Daldaren.Shared
{
    using System;
    using LormeNix.Foundation.Units;
    using LormeNix.Foundation.Units.UnitFormatters;
    using LormeNix.Settings;

    /// <summary>
    /// Factory class helps to default structure units.
    /// </summary>
    public class UnitsFactory
    {
        /// <summary>
        /// Default singleton instance for application.
        /// </summary>
        private static readonly Units _unitsInstance = new Units();
        
        /// <summary>
        /// length unit format setting - inputLengthInFeet
        /// </summary>
        private static bool _inputLengthInFeet;

        /// <summary>
        /// Gets Default instance of units configured for VI
        /// </summary>
        public static Units DefaultInstance
        {
            get { return _unitsInstance; }
        }

        /// <summary>
        /// The default instance under the name part 318 reads.
        /// </summary>
        public static Units Instance => _unitsInstance;

        /// <summary>
        /// Gets a value indicating whether
        /// indicates the unit format setting of length (i.e. feet-inch & fraction)
        /// </summary>
        public static bool InputLengthInFeet
        {
            get { return _inputLengthInFeet; }
        }

        /// <summary>
        /// Add unit with in to unit scheme..
        /// </summary>
        /// <typeparam name="TMeasurementUnit">Measurement unit for unit</typeparam>
        /// <param name="unitScheme">Unit Scheme</param>
        /// <param name="name">Name of unit to modify to unit scheme</param>
        /// <param name="formatType">The unit format type.</param>
        private static void AddExternalUnit<TMeasurementUnit>(CustomUnitScheme unitScheme, string name, Units.Type formatType) where TMeasurementUnit : struct, IComparable
        {
            if (unitScheme == null)
            {
                throw new ArgumentNullException("unitScheme");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // use the existing unit from structure unit scheme to build the new one in the custom unit scheme
            IExternalUnit noHintUnit = unitScheme.GetExternalUnit<TMeasurementUnit>(name);
            IUnitFormatHint unitHint = noHintUnit.GetHint(false);
            _unitsInstance.ApplyFormatHints(unitHint, formatType);
            unitScheme.AddExternalUnit(noHintUnit.Name, unitHint.ApplyHints(noHintUnit));
        }

        /// <summary>
        /// Override the Structure Unit Scheme
        /// </summary>
        /// <returns>Custom unit scheme</returns>
        internal static UnitScheme ConstructStructureUnitScheme()
        {
            CustomUnitScheme structureUnits = new CustomUnitScheme("Structure Units", UnitsAPI.Instance.CurrentUnitScheme);

            // AngleRegular: degrees (0 decimal places)
            AddExternalUnit<AngleMeasurementUnit>(structureUnits, "AngleRegular", Units.Type.Angle);

            // AngleSpecial: Slope Factor
            AddExternalUnit<AngleMeasurementUnit>(structureUnits, "AngleSpecial", Units.Type.Slope);

            // Area: in, with 3 decimal places
            AddExternalUnit<AreaMeasurementUnit>(structureUnits, "Medium", Units.Type.Area);

            // AreaSmall: in, with 6 decimal places  /ncode: used also for nail area under capacity
            AddExternalUnit<AreaMeasurementUnit>(structureUnits, "Small", Units.Type.SmallArea);

            // DensityMedium: default density unit with the standard value format
            structureUnits.SetDefaultExternalUnit<DensityMeasurementUnit>(new ExternalUnit<DensityMeasurementUnit>(string.Empty, default(DensityMeasurementUnit), UnitsAPI.Instance.GetUnitFormat("StandardValue")));

            // DensitySmall: lb/ft3, with 2 decimal densities
            AddExternalUnit<DensityMeasurementUnit>(structureUnits, "Small", Units.Type.Density);

            // DensityLarge: lb/ft3, with 3 decimals Dead Load
            AddExternalUnit<DensityMeasurementUnit>(structureUnits, "Large", Units.Type.BigDensity);

            // DistanceSmall: in, with 4 decimal places
            AddExternalUnit<LengthMeasurementUnit>(structureUnits, "Small", Units.Type.Distance);

            // DistanceLarge: ft, 6 decimals  /ncode: used also for nominal nail thickness of truss designer panel
            AddExternalUnit<LengthMeasurementUnit>(structureUnits, "Large", Units.Type.BigDistance);

            // LengthSpecial: in, 6 decimals
            AddExternalUnit<LengthMeasurementUnit>(structureUnits, "LengthSpecial", Units.Type.Deflection);

            // DistanceLarge: ft, 3 decimals
            AddExternalUnit<LengthMeasurementUnit>(structureUnits, "DistanceLarge", Units.Type.HugeDistance);

            // DistanceSmall: in, 6 decimals
            AddExternalUnit<LengthMeasurementUnit>(structureUnits, "DistanceSmall", Units.Type.SpacingDistance);

            // Force: lbf, 3 decimals
            AddExternalUnit<ForceMeasurementUnit>(structureUnits, "Medium", Units.Type.Force);

            // ForceLarge: lbf, 2 decimals
            AddExternalUnit<ForceMeasurementUnit>(structureUnits, "Large", Units.Type.ConcentratedLoad);

            // Line Load (lbf/ft, with 3 decimals)
            AddExternalUnit<LineLoadMeasurementUnit>(structureUnits, "Medium", Units.Type.ForcePerUnitLength);

            // Large Line Load (klf, with 2 decimals)
            AddExternalUnit<LineLoadMeasurementUnit>(structureUnits, "Large", Units.Type.BigForcePerUnitLength);

            // Extra Large Line Load (2 decimals)
            AddExternalUnit<LineLoadMeasurementUnit>(structureUnits, "ExtraLarge", Units.Type.HugeForcePerUnitLength);

            // Mass: Large (2 decimals)
            AddExternalUnit<MassMeasurementUnit>(structureUnits, "Large", Units.Type.Mass);

            // Moment: Large (2 decimals)
            AddExternalUnit<MomentMeasurementUnit>(structureUnits, "Large", Units.Type.Moment);

            // Moment Of Inertia: Medium (inches to the 4th power, with 2 decimals)
            AddExternalUnit<MomentOfInertiaMeasurementUnit>(structureUnits, "Medium", Units.Type.MomentOfInertia);

            // Pressure : Medium (psi, with 2 decimal places)
            AddExternalUnit<PressureMeasurementUnit>(structureUnits, "Medium", Units.Type.Pressure);

            // Stress : Medium (psi, with 2 decimal places)
            AddExternalUnit<PressureMeasurementUnit>(structureUnits, "PressureExtra001", Units.Type.Stress);

            // Area load : Medium (psf, with 2 decimal places)
            AddExternalUnit<PressureMeasurementUnit>(structureUnits, "PressureExtra002", Units.Type.AreaLoad);

            // Elasticity : Large (psi, with 2 decimal places)
            AddExternalUnit<PressureMeasurementUnit>(structureUnits, "Large", Units.Type.ElasticityModulus);

            // Speed : Medium (mph, with 2 decimal places)
            AddExternalUnit<SpeedMeasurementUnit>(structureUnits, "Large", Units.Type.Speed);

            // Volume : inches to the 3 power, with 2 decimals
            AddExternalUnit<VolumeMeasurementUnit>(structureUnits, "Medium", Units.Type.Volume);

            // Volume : inches to the 3 power, with 4 decimals
            AddExternalUnit<VolumeMeasurementUnit>(structureUnits, "VolumeExtra001", Units.Type.SectionModulus);

            // Flextural Rigidty : Medium (psi, with 2 decimal places)
            AddExternalUnit<FlexuralRigidityMeasurementUnit>(structureUnits, "FlexuralRigidity", Units.Type.FlexuralRigidity);

            // Frequency : Medium (1/seconds, with 0 decimal places)
            AddExternalUnit<FrequencyMeasurementUnit>(structureUnits, "Default", Units.Type.Frequency);

            // Time : Medium (with 4 decimal places)
            AddExternalUnit<TimeMeasurementUnit>(structureUnits, "Default", Units.Type.Time);

            return structureUnits;
        }

        /// <summary>
        /// Initialize the Unit Format.
        /// </summary>
        /// <param name="inputLengthInFeet">Set true if the project unit to toggle the length units.</param>
        public static void Initialize(bool inputLengthInFeet)
        {
            SetLengthInputFormat(inputLengthInFeet);
        }

        /// <summary>
        /// Set the Unit Format for length unit.
        /// </summary>
        /// <param name="inputLengthInFeet">Set true if the project unit to toggle the length units.</param>
        public static void SetLengthInputFormat(bool inputLengthInFeet)
        {
            _inputLengthInFeet = inputLengthInFeet;
            ApplicationSettings.IsInputDistanceFISFormat = !inputLengthInFeet;

            if (_inputLengthInFeet)
            {
                FISUnitFormatter.BuildFIS = new FISUnitFormatter.BuildFISDelegate(MiveLorLengthConverter.BuildFIS);
            }
            else
            {
                FISUnitFormatter.BuildFIS = null;
            }
        }
    }
}
