using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Units.Configuration;
using LormeNix.Foundation.Units.Properties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Facade to expose the entire unit conversion API of LormeNix.Foundation.
    /// </summary>
    public sealed class UnitsAPI : INotifyPropertyChanged
    {
        #region Static Membesr

        /// <summary>
        /// Mapping of measurement unit type to measurement type.
        /// </summary>
        private static readonly Dictionary<Type, MeasurementType> _measurementTypeMapping;

        /// <summary>
        /// Mapping of measurement unit types from measurement type.
        /// </summary>
        private static readonly Dictionary<MeasurementType, Type> _measurementTypeToMeasurementUnitMapping;

        /// <summary>
        /// The singleton instance of <see cref="UnitsAPI"/>.
        /// </summary>
        private static readonly UnitsAPI _instance;

        /// <summary>
        /// Initializes static members of the <see cref="UnitsAPI"/> class.
        /// </summary>
        static UnitsAPI()
        {
            // Migrated types from this assembly are registered before anything else, so serialized
            // data can be mapped as soon as the type is first touched.
            BinaryFormatterFactory.Instance.RegisterMigratedTypes(Assembly.GetExecutingAssembly());

            // Scan MeasurementType assembly for all measurement units and tie them together with the enum value.
            _measurementTypeMapping = new Dictionary<Type, MeasurementType>();
            // Both maps are filled from the same attribute, so each MeasurementType maps to
            // exactly one unit enum type and back. If two members share a unit type, the later
            // field wins in the reverse map.
            _measurementTypeToMeasurementUnitMapping = new Dictionary<MeasurementType, Type>();
            foreach (var field in typeof(MeasurementType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // An undecorated member is a startup error rather than a silent gap. Because this
                // runs in the static constructor, the failure surfaces as a
                // TypeInitializationException, and the type cannot be used afterwards.
                var measurementUnitInfo = ReflectionHelper.GetCustomAttribute<MeasurementUnitAttribute>(field);
                if (measurementUnitInfo == null)
                {
                    throw new NotImplementedException(@"Every member of 'MeasurementType' needs to be decorated with the 'MeasurementUnit' attribute");
                }

                // Static fields of an enum need no instance, so null is passed as the target.
                var measurementType = (MeasurementType)field.GetValue(null);

                _measurementTypeToMeasurementUnitMapping[measurementType] = measurementUnitInfo.MeasurementUnitType;
                _measurementTypeMapping[measurementUnitInfo.MeasurementUnitType] = measurementType;
            }

            // The instance is created only after both maps exist, because the constructor's
            // configuration parsing calls GetMeasurementUnit.
            _instance = new UnitsAPI();

            // This runs after _instance is assigned, so ExternalUnitsExtensions can reach
            // UnitsAPI.Instance without seeing null.
            ExternalUnitsExtensions.Initialize();
        }

        #endregion

        #region Instance Members

        /// <summary>
        /// Converter allocation for each <see cref="MeasurementType"/> and the variable type
        /// </summary>
        private readonly ConcurrentDictionary<MeasurementType, ConcurrentDictionary<Type, IUnitConverter>> _converters =
            new ConcurrentDictionary<MeasurementType, ConcurrentDictionary<Type, IUnitConverter>>();

        /// <summary>
        /// Dictionary of unit symbols (value) for each measurement unit (key)
        /// </summary>
        private readonly ConcurrentDictionary<MeasurementType, Dictionary<Enum, IUnitSymbol>> _unitSymbols =
            new ConcurrentDictionary<MeasurementType, Dictionary<Enum, IUnitSymbol>>();

        /// <summary>
        /// Mapped internal units.
        /// </summary>
        private readonly Dictionary<MeasurementType, Enum> _internalUnitMappings = new Dictionary<MeasurementType, Enum>();

        /// <summary>
        /// Mapped unit format providers.
        /// </summary>
        private readonly Dictionary<string, IUnitFormatProvider> _unitFormatProviders = new Dictionary<string, IUnitFormatProvider>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Mapped unit formats (by id)
        /// </summary>
        private readonly Dictionary<string, UnitFormat> _unitFormats = new Dictionary<string, UnitFormat>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Mapped unit schemes
        /// </summary>
        private readonly Dictionary<string, UnitScheme> _unitSchemes = new Dictionary<string, UnitScheme>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Fallback unit formats if input formats are not defined for a specific measurement type or unit
        /// </summary>
        private readonly List<UnitFormat> _defaultValidInputFormats = new List<UnitFormat>();

        /// <summary>
        /// Valid input formats (by measurement type)
        /// </summary>
        private readonly Dictionary<MeasurementType, List<UnitFormat>> _validInputFormatsByMeasurementType = new Dictionary<MeasurementType, List<UnitFormat>>();

        /// <summary>
        /// Valid input formats (by measurement unit)
        /// </summary>
        private readonly Dictionary<Enum, List<UnitFormat>> _validInputFormatsByMeasurementUnit = new Dictionary<Enum, List<UnitFormat>>();

        /// <summary>
        /// Valid input formats (by unit format id)
        /// </summary>
        private readonly Dictionary<string, List<UnitFormat>> _validInputFormatsByUnitFormatId = new Dictionary<string, List<UnitFormat>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// The currently configured internal units.
        /// </summary>
        private InternalUnits? _internalUnits;

        /// <summary>
        /// The currently configured unit scheme.
        /// </summary>
        private UnitScheme _currentUnitScheme;

        /// <summary>
        /// Prevents a default instance of the <see cref="UnitsAPI"/> class from being created.
        /// </summary>
        private UnitsAPI()
        {
            // The entire configuration comes from an embedded resource. Any parse error or rule
            // violation below throws out of the static constructor.
            var configuration = SerializationHelper.StringToObject<UnitConfiguration>(Resources.UnitConfiguration);

            // Unit formats must be processed first, since valid input formats and unit schemes rely on them.
            UnitFormat defaultFormat;
            // Exactly one format must be marked as the default; the out value is that single
            // format, which is handed on to every scheme.
            ProcessUnitFormats(configuration, out defaultFormat);

            // Valid input formats must be processed before unit schemes in order to enable the UnitScheme to take
            // ownership of UnitFormat undo/redos when configured as custom with overrides.
            ProcessValidInputFormats(configuration);

            // This must run last. It also sets _currentUnitScheme to the scheme marked as the
            // default and throws if there is none.
            ProcessUnitSchemes(configuration, defaultFormat);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton 
        /// </summary>
        public static UnitsAPI Instance
        {
            // This is never null once the type is initialized, because the static constructor
            // assigns it.
            get { return _instance; }
        }

        /// <summary>
        /// The units that lengths, forces and pressures are held in internally (part 184 reads
        /// external values in them).
        /// </summary>
        public static LengthMeasurementUnit InternalLengthUnit
        {
            get { return (LengthMeasurementUnit)Instance.GetInternalMeasurementUnit(MeasurementType.Length); }
        }

        public static ForceMeasurementUnit ForceUnit
        {
            get { return (ForceMeasurementUnit)Instance.GetInternalMeasurementUnit(MeasurementType.Force); }
        }

        public static PressureMeasurementUnit PressureUnit
        {
            get { return (PressureMeasurementUnit)Instance.GetInternalMeasurementUnit(MeasurementType.Pressure); }
        }

        /// <summary>
        /// Gets the currently configured internal units.
        /// </summary>
        /// <value>The internal units.</value>
        public InternalUnits? InternalUnits
        {
            // This stays null until SetInternalUnits has been called at least once.
            get { return _internalUnits; }
        }

        /// <summary>
        /// Gets or sets the unit scheme which defines all current presentation capabilities.
        /// </summary>
        /// <value>The unit scheme.</value>
        public UnitScheme CurrentUnitScheme
        {
            get
            {
                return _currentUnitScheme;
            }

            // A null value is rejected. Assigning the same reference is a no-op and raises no
            // event.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // This compares references rather than values, so an equal but distinct scheme
                // object still counts as a change and raises PropertyChanged.
                if (ReferenceEquals(_currentUnitScheme, value) == false)
                {
                    _currentUnitScheme = value;

                    OnPropertyChanged("CurrentUnitScheme");
                }
            }
        }

        /// <summary>
        /// Gets all configured unit schemes.
        /// </summary>
        /// <value>The unit schemes.</value>
        public IEnumerable<UnitScheme> UnitSchemes
        {
            // This is a live view over the dictionary, not a copy.
            get { return _unitSchemes.Values; }
        }

        /// <summary>
        /// Forces the class to be initialized.  Useful when deserializing <see cref="UnitConverter{TMeasurementUnit,TMeasurementVariableType}" /> types.
        /// </summary>
        public static void ForceInitialization()
        {
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// Gets the measurement type of the measurement unit defined by <typeparamref name="TMeasurementUnit"/>.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">Type of measurement unit.</typeparam>
        /// <returns>The measurement type</returns>
        public static MeasurementType GetMeasurementType<TMeasurementUnit>() where TMeasurementUnit : struct, IComparable
        {
            // An enum that is not mapped to a MeasurementType throws an ArgumentException.
            return GetMeasurementType(typeof(TMeasurementUnit));
        }

        /// <summary>
        /// Gets the measurement type of the <paramref name="measurementUnit" />.
        /// </summary>
        /// <param name="measurementUnit">Type of measurement unit.</param>
        /// <returns>The measurement type</returns>
        public static MeasurementType GetMeasurementType(Enum measurementUnit)
        {
            if (measurementUnit == null)
            {
                throw new ArgumentNullException("measurementUnit");
            }

            // The runtime type of the boxed enum selects the mapping, so only enum types
            // registered through MeasurementUnitAttribute are accepted.
            return GetMeasurementType(measurementUnit.GetType());
        }

        /// <summary>
        /// Gets the measurement unit type for the specified <paramref name="measurementType"/>.
        /// </summary>
        /// <param name="measurementType">Type of measurement.</param>
        /// <returns>The type of the measurement unit.</returns>
        public static Type GetMeasurementUnit(MeasurementType measurementType)
        {
            Type type;
            // This throws instead of returning null, so callers can rely on a non-null Type.
            if (!_measurementTypeToMeasurementUnitMapping.TryGetValue(measurementType, out type))
            {
                throw new ArgumentException(string.Format("There is no measurement unit associated with '{0}'.", measurementType));
            }

            return type;
        }

        /// <summary>
        /// Gets the <see cref="ExternalUnit{TMeasurementUnit}"/> that represents the specified <paramref name="unitOutput"/>.
        /// </summary>
        /// <param name="unitOutput">The output unit type.</param>
        /// <returns>The external unit.</returns>
        public static IExternalUnit GetExternalUnit(UnitOutput unitOutput)
        {
            // The member is found by name through ToString. A value with no named member throws an
            // InvalidOperationException from First().
            var attr = ReflectionHelper.GetCustomAttribute<ExternalUnitAttribute>(
                typeof(UnitOutput)
                .GetMember(unitOutput.ToString())
                .First());

            // This returns null when the member has no ExternalUnitAttribute.
            if (attr == null)
            {
                return null;
            }

            return attr.ExternalUnit;
        }

        /// <summary>
        /// Gets the measurement type of the <paramref name="measurementUnitType"/>.
        /// </summary>
        /// <param name="measurementUnitType">Measurement unit type.</param>
        /// <returns>The measurement type.</returns>
        private static MeasurementType GetMeasurementType(Type measurementUnitType)
        {
            MeasurementType measurementType;
            // This throws an ArgumentException when the type is unmapped, including for non-enum
            // types.
            if (!_measurementTypeMapping.TryGetValue(measurementUnitType, out measurementType))
            {
                throw new ArgumentException(string.Format("There is no measurement type associated with '{0}'.", measurementUnitType.Name));
            }

            return measurementType;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the unit symbol for the <paramref name="measurementUnit"/>.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>The unit symbol.</returns>
        public UnitSymbol<TMeasurementUnit> GetUnitSymbol<TMeasurementUnit>(TMeasurementUnit measurementUnit) where TMeasurementUnit : struct, IComparable
        {
            // The cast throws if the stored symbol is not UnitSymbol<TMeasurementUnit>. The null
            // check in the callee cannot trigger here, because the argument is a struct.
            return (UnitSymbol<TMeasurementUnit>)GetUnitSymbol(measurementUnit as Enum);
        }

        /// <summary>
        /// Gets the unit symbol for the <paramref name="measurementUnit"/>.
        /// </summary>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>The unit symbol.</returns>
        public IUnitSymbol GetUnitSymbol(Enum measurementUnit)
        {
            if (measurementUnit == null)
            {
                throw new ArgumentNullException("measurementUnit");
            }

            IUnitSymbol unitSymbol;
            var measurementType = GetMeasurementType(measurementUnit);
            // This returns null, not an exception, when the unit has no entry in the dictionary.
            GetUnitSymbolDictionary(measurementType).TryGetValue(measurementUnit, out unitSymbol);

            return unitSymbol;
        }

        /// <summary>
        /// Gets the unit symbols for the <paramref name="measurementUnitType"/>
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <returns>The unit symbols.</returns>
        public IEnumerable<UnitSymbol<TMeasurementUnit>> GetUnitSymbols<TMeasurementUnit>() where TMeasurementUnit : struct, IComparable
        {
            // The cast is lazy, so a type mismatch surfaces only when the result is enumerated.
            return GetUnitSymbols(GetMeasurementType<TMeasurementUnit>()).Cast<UnitSymbol<TMeasurementUnit>>();
        }

        /// <summary>
        /// Gets the unit symbols for the <paramref name="measurementType"/>
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <returns>The unit symbols.</returns>
        public IEnumerable<IUnitSymbol> GetUnitSymbols(MeasurementType measurementType)
        {
            // The first call for a measurement type builds its dictionary through reflection and
            // caches it.
            return GetUnitSymbolDictionary(measurementType).Values;
        }

        /// <summary>
        /// Gets a new instance of <see cref="IUnitConverter{TMeasurementVariableType}" /> that converts the measurements on <paramref name="measurementType" />.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">The type of internal value being converted.</typeparam>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <returns>The unit converter.</returns>
        public IUnitConverter<TMeasurementVariableType> GetConverter<TMeasurementVariableType>(MeasurementType measurementType)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            IUnitConverter converter;
            ConcurrentDictionary<Type, IUnitConverter> dict;

            // The first check avoids allocating a new inner dictionary on the common hit path.
            // GetOrAdd keeps the per-type dictionary single even when threads race.
            if (!_converters.TryGetValue(measurementType, out dict))
            {
                dict = _converters.GetOrAdd(measurementType, new ConcurrentDictionary<Type, IUnitConverter>());
            }

            var variableType = typeof(TMeasurementVariableType);
            if (!dict.TryGetValue(variableType, out converter))
            {
                Type genericConverterType;

                // Angle uses its own converter, whichever variable type is asked for. Every other
                // type is built from its unit enum.
                if (measurementType == MeasurementType.Angle)
                {
                    genericConverterType = typeof(AngleConverter<>).MakeGenericType(variableType);
                }
                else
                {
                    var measurementUnitType = GetMeasurementUnit(measurementType);

                    // Float gets a dedicated converter. Every other variable type goes through the
                    // generic standard converter.
                    if (variableType == typeof(float))
                    {
                        genericConverterType = typeof(FloatUnitConverter<>).MakeGenericType(measurementUnitType);
                    }
                    else
                    {
                        genericConverterType = typeof(StandardUnitConverter<,>).MakeGenericType(measurementUnitType, variableType);
                    }
                }

                // The chosen type needs a public parameterless constructor, or this throws.
                converter = (IUnitConverter)Activator.CreateInstance(genericConverterType);
                var supportsInternal = converter as ISupportsInternalUnits;
                if (supportsInternal != null)
                {
                    // Until any internal units are configured, this returns null and the converter
                    // keeps its own default. After that, a measurement type missing from the set
                    // throws KeyNotFoundException.
                    var internalUnits = GetInternalMeasurementUnit(measurementType);

                    if (internalUnits != null)
                    {
                        supportsInternal.InternalMeasurementUnit = internalUnits;
                    }
                }

                // When two threads race, the loser's freshly built converter is discarded and
                // every caller gets the same cached instance. Later internal-unit changes reach
                // only that instance.
                converter = dict.GetOrAdd(variableType, converter);
            }

            // This throws InvalidCastException if the cached converter does not implement the
            // interface for this variable type.
            return (IUnitConverter<TMeasurementVariableType>)converter;
        }

        /// <summary>
        /// Gets a new instance of <see cref="UnitConverter{TMeasurementUnit,TMeasurementVariableType}" />.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the measurement variable.</typeparam>
        /// <returns>The unit converter.</returns>
        public UnitConverter<TMeasurementUnit, TMeasurementVariableType> GetConverter<TMeasurementUnit, TMeasurementVariableType>()
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            // The cast goes through object because the generic converter types are not statically
            // related. It throws if the cached instance is not this concrete UnitConverter, for
            // example a FloatUnitConverter or AngleConverter.
            return (UnitConverter<TMeasurementUnit, TMeasurementVariableType>)(object)GetConverter<TMeasurementVariableType>(GetMeasurementType<TMeasurementUnit>());
        }

        /// <summary>
        /// Gets a new instance of <see cref="IUnitConverter" />.  The type of internal value is based on the type of <paramref name="measurementType" />.
        /// </summary>
        /// <param name="measurementType">The type of the measurement.</param>
        /// <returns>the unit converter</returns>
        public IUnitConverter GetConverter(MeasurementType measurementType)
        {
            // The listed types use decimal. Everything else, including unlisted values, falls
            // through to double.
            switch (measurementType)
            {
                case MeasurementType.Length:
                case MeasurementType.Area:
                case MeasurementType.Volume:
                    // A converter is cached per variable type, so calling GetConverter<double> for
                    // these types builds a second, separate converter.
                    return GetConverter<decimal>(measurementType);

                case MeasurementType.Angle:
                case MeasurementType.Mass:
                default:
                    return GetConverter<double>(measurementType);
            }
        }

        /// <summary>
        /// Creates a custom format which is not associated with any unit scheme.
        /// </summary>
        /// <typeparam name="T">The type of custom unit format provider.</typeparam>
        /// <param name="formatString">The format string.</param>
        /// <returns>A custom UnitFormat.</returns>
        public UnitFormat CreateCustomFormat<T>(string formatString) where T : IUnitFormatProvider, new()
        {
            if (formatString == null)
            {
                throw new ArgumentNullException("formatString");
            }

            // A fresh Guid id keeps a custom format from colliding with configured ids. It is not
            // added to _unitFormats, so GetUnitFormat never returns it.
            return new UnitFormat(Guid.NewGuid().ToString(), formatString, new T());
        }

        /// <summary>
        /// Gets the unit format for the specified id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Unit Format, or null if not found.</returns>
        public UnitFormat GetUnitFormat(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            UnitFormat unitFormat;
            // Lookup ignores case, following the dictionary's comparer. An unknown id returns
            // null.
            _unitFormats.TryGetValue(id, out unitFormat);

            return unitFormat;
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Gets the internal measurement unit for the specified <paramref name="measurementType" />.
        /// </summary>
        /// <param name="measurementType">The type of the measurement.</param>
        /// <returns>The internal measurement unit, or <c>null</c> if none has been set.</returns>
        internal Enum GetInternalMeasurementUnit(MeasurementType measurementType)
        {
            Enum internalUnit;
            if (!_internalUnitMappings.TryGetValue(measurementType, out internalUnit))
            {
                // Null is returned only while no internal units are set at all. Once any are set,
                // a missing type is a configuration error.
                if (_internalUnitMappings.Count > 0)
                {
                    throw new KeyNotFoundException(string.Format("The measurementType '{0}' is not associated with any internal unit specification.", measurementType));
                }
            }

            return internalUnit;
        }

        /// <summary>
        /// Sets the internal unit.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <exception cref="System.ArgumentException">The <paramref name="measurementUnit"/> is of invalid type.</exception>
        internal void SetInternalMeasurementUnit<TMeasurementUnit>(TMeasurementUnit measurementUnit) where TMeasurementUnit : struct, IComparable
        {
            // The generic overload skips the type check, because TMeasurementUnit already fixes
            // the enum type. A non-enum struct throws in GetMeasurementType.
            SafelySetInternalMeasurementUnit(GetMeasurementType<TMeasurementUnit>(), measurementUnit as Enum);
        }

        /// <summary>
        /// Sets the internal measurement unit for the <paramref name="measurementType"/>.
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <exception cref="System.ArgumentException">The <paramref name="measurementUnit"/> is of invalid type.</exception>
        internal void SetInternalMeasurementUnit(MeasurementType measurementType, Enum measurementUnit)
        {
            if (measurementUnit == null)
            {
                throw new ArgumentNullException("measurementUnit");
            }

            var expectedType = GetMeasurementUnit(measurementType);
            // The exact enum type is required; a unit from another enum, even with the same
            // underlying value, is rejected.
            if (expectedType != measurementUnit.GetType())
            {
                throw new ArgumentException(string.Format("Argument must be of type '{0}'.", expectedType), "measurementUnit");
            }

            // This changes only the per-type mapping and leaves _internalUnits as it was.
            SafelySetInternalMeasurementUnit(measurementType, measurementUnit);
        }

        /// <summary>
        /// Sets the internal units.
        /// </summary>
        /// <param name="internalUnits">The internal units.</param>
        public void SetInternalUnits(InternalUnits internalUnits)
        {
            // Re-selecting the current system does nothing, so per-type overrides made with
            // SetInternalMeasurementUnit survive. A switch wipes them.
            if (_internalUnits != internalUnits)
            {
                // Any value other than Imperial loads the metric resource.
                string embeddedResourceUri = (internalUnits == Units.InternalUnits.Imperial)
                    ? Resources.InternalUnitsImperial
                    : Resources.InternalUnitsMetric;

                // The root element name must match the resource; otherwise deserialization fails
                // before any mapping changes.
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(InternalUnitInfo[]), new System.Xml.Serialization.XmlRootAttribute("InternalUnitInfos"));

                // This is parsed before the mappings are cleared, so a malformed resource leaves
                // the previous mappings intact.
                var internalUnitInfos = (InternalUnitInfo[])SerializationHelper.StringToObject(xmlSerializer, embeddedResourceUri);

                // Configure all of the various internal units
                _internalUnitMappings.Clear();
                // If Enum.Parse fails partway through, the mappings stay partly filled and
                // _internalUnits is not updated. Parsing ignores case.
                foreach (var internalUnitInfo in internalUnitInfos)
                {
                    SafelySetInternalMeasurementUnit(
                        internalUnitInfo.MeasurementType,
                        (Enum)Enum.Parse(GetMeasurementUnit(internalUnitInfo.MeasurementType), internalUnitInfo.MeasurementUnit, true));
                }

                // The system value is recorded only after every entry has applied.
                _internalUnits = internalUnits;
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Gets the unit symbol dictionary.
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <returns>A dictionary of IUnitSymbols keyed by the measurement unit.</returns>
        /// <exception cref="System.NotImplementedException">
        /// A measurement unit enum value is missing a decoration of <see cref="UnitSymbolAttribute" />.
        /// </exception>
        private Dictionary<Enum, IUnitSymbol> GetUnitSymbolDictionary(MeasurementType measurementType)
        {
            Dictionary<Enum, IUnitSymbol> dictionary;
            // Two threads may both build the dictionary. GetOrAdd keeps the first, so all callers
            // share one instance.
            if (!_unitSymbols.TryGetValue(measurementType, out dictionary))
            {
                dictionary = new Dictionary<Enum, IUnitSymbol>();

                var measurementUnitType = GetMeasurementUnit(measurementType);
                var unitSymbolType = typeof(UnitSymbol<>).MakeGenericType(measurementUnitType);

                // Every public static field of the unit enum, one per member, must carry
                // UnitSymbolAttribute. A single missing attribute throws here, on first use rather
                // than at startup.
                foreach (var field in measurementUnitType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var measurementUnit = (Enum)field.GetValue(null);

                    var attr = ReflectionHelper.GetCustomAttribute<UnitSymbolAttribute>(field);
                    if (attr != null)
                    {
                        // This query is lazy and is enumerated by whatever the UnitSymbol
                        // constructor does with it.
                        var optionalInputStrings =
                            from optionalInputString in ReflectionHelper.GetCustomAttributes(field).OfType<OptionalUnitSymbolInputAttribute>()
                            select optionalInputString.Value;

                        // The constructor is non-public, so NonPublic binding is required.
                        // Arguments are passed in the order the UnitSymbol<T> constructor takes
                        // them.
                        var unitSymbol = (IUnitSymbol)Activator.CreateInstance(
                            unitSymbolType,
                            BindingFlags.Instance | BindingFlags.NonPublic,
                            null,
                            new object[] { measurementUnit, attr.Abbreviation, attr.Symbol, optionalInputStrings },
                            null);

                        // Add throws on a duplicate key. Enum members that share a numeric value
                        // are equal as boxed enums, so aliases would throw here.
                        dictionary.Add(measurementUnit, unitSymbol);
                    }
                    else
                    {
                        throw new NotImplementedException(string.Format("The {0} enum '{1}' is missing a decoration of {2}.", measurementUnitType.Name, measurementUnit, typeof(UnitSymbolAttribute).Name));
                    }
                }

                // The returned dictionary may be another thread's copy rather than the one just
                // built.
                dictionary = _unitSymbols.GetOrAdd(measurementType, dictionary);
            }

            return dictionary;
        }

        /// <summary>
        /// Sets the internal measurement unit.  Updates all existing converters as well.
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        private void SafelySetInternalMeasurementUnit(MeasurementType measurementType, Enum measurementUnit)
        {
            // The mapping is updated first, so converters created afterwards pick it up in
            // GetConverter.
            _internalUnitMappings[measurementType] = measurementUnit;

            ConcurrentDictionary<Type, IUnitConverter> converters;
            if (_converters.TryGetValue(measurementType, out converters))
            {
                // Only converters already cached for this type are updated. Converters for other
                // measurement types are untouched.
                foreach (var supportsInternalUnits in converters.Values.OfType<ISupportsInternalUnits>())
                {
                    supportsInternalUnits.InternalMeasurementUnit = measurementUnit;
                }
            }
        }

        /// <summary>
        /// Gets the format provider that matches the specified <paramref name="providerName" />.
        /// </summary>
        /// <param name="providerName">The name of the provider.</param>
        /// <returns>
        /// The provider used to define unit format.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="providerName" /> does not point to a valid type. - or -
        /// <paramref name="providerName" /> is not of type <see cref="IUnitFormatProvider" />.
        /// </exception>
        private IUnitFormatProvider GetFormatProvider(string providerName)
        {
            IUnitFormatProvider unitFormatProvider;

            // Providers are cached by name, ignoring case, so all formats that name the same
            // provider share one instance.
            if (!_unitFormatProviders.TryGetValue(providerName, out unitFormatProvider))
            {
                // The name is resolved only within the fixed formatter namespace, ignoring case.
                // Type.GetType without an assembly name searches this assembly and mscorlib.
                var type = Type.GetType("LormeNix.Foundation.Units.UnitFormatters." + providerName, false, true);
                if (type == null)
                {
                    throw new ArgumentException(string.Format("The provider '{0}' was not found in namespace 'LormeNix.Foundation.Units.UnitFormatters'", providerName), "providerName");
                }

                // This needs a public parameterless constructor; a type that is not a provider
                // yields null from the as-cast and throws below.
                unitFormatProvider = Activator.CreateInstance(type) as IUnitFormatProvider;
                if (unitFormatProvider == null)
                {
                    throw new ArgumentException(string.Format("The provider '{0}' is not of type '{1}'.", providerName, typeof(IUnitFormatProvider).Name));
                }

                _unitFormatProviders.Add(providerName, unitFormatProvider);
            }

            return unitFormatProvider;
        }

        /// <summary>
        /// Called when a property is changed.  Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Configuration Members

        /// <summary>
        /// Processes the unit formats from the specified <paramref name="configuration" />.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="defaultFormat">The default format.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Every UnitFormat must be configured with a unique Id.
        /// or
        /// UnitFormat '{0}' has already been marked as a default. UnitFormat '{1}' cannot also be marked as a default.
        /// or
        /// Exactly one UnitFormat element must be marked as the default
        /// </exception>
        private void ProcessUnitFormats(UnitConfiguration configuration, out UnitFormat defaultFormat)
        {
            defaultFormat = null;

            // Unit formats must be processed first, since valid input formats and unit schemes rely on them.
            // configure the global \ default unit formats.
            foreach (UnitFormatInfo unitFormatInfo in configuration.UnitFormats)
            {
                // Id uniqueness ignores case, because the dictionary uses an ignore-case comparer.
                if (_unitFormats.ContainsKey(unitFormatInfo.Id))
                {
                    throw new InvalidOperationException(string.Format("Every UnitFormat must be configured with a unique Id. Duplicate id: {0}", unitFormatInfo.Id));
                }

                // This resolves the provider before the default check, so an unknown provider name
                // fails even for a non-default entry.
                var unitFormat = new UnitFormat(unitFormatInfo.Id, unitFormatInfo.FormatString, GetFormatProvider(unitFormatInfo.UnitFormatProvider));

                if (unitFormatInfo.Default)
                {
                    if (defaultFormat != null)
                    {
                        throw new InvalidOperationException(string.Format("UnitFormat '{0}' has already been marked as a default. UnitFormat '{1}' cannot also be marked as a default.", defaultFormat.Id, unitFormat.Id));
                    }

                    defaultFormat = unitFormat;
                }

                _unitFormats.Add(unitFormatInfo.Id, unitFormat);
            }

            // An empty format list also ends here, because no default can be found.
            if (defaultFormat == null)
            {
                throw new InvalidOperationException("Exactly one UnitFormat element must be marked as the default");
            }
        }

        /// <summary>
        /// Processes the valid input formats.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        private void ProcessValidInputFormats(UnitConfiguration configuration)
        {
            foreach (var validInputFormatsInfo in configuration.ValidInputFormats)
            {
                List<UnitFormat> unitFormatList;

                var unitFormats = new List<UnitFormat>();
                // Every referenced format id must already exist; ids are matched ignoring case.
                foreach (var unitFormatId in validInputFormatsInfo.UnitFormats)
                {
                    UnitFormat unitFormat;
                    if (!_unitFormats.TryGetValue(unitFormatId, out unitFormat))
                    {
                        throw new InvalidOperationException(string.Format("ValidInputFormats references an unknown unit format id '{0}'", unitFormatId));
                    }

                    unitFormats.Add(unitFormat);
                }

                // Each entry targets exactly one bucket, in priority order: format id, then
                // measurement unit, then measurement type, then the global fallback. A format id
                // cannot be combined with the other two.
                if (!string.IsNullOrWhiteSpace(validInputFormatsInfo.UnitFormatId))
                {
                    if (validInputFormatsInfo.MeasurementTypeSpecified || !string.IsNullOrWhiteSpace(validInputFormatsInfo.MeasurementUnit))
                    {
                        throw new InvalidOperationException("The use of UnitFormatId is not supported in conjunction with MeasurementType or MeasurementUnit.");
                    }

                    // This dictionary ignores case, so format-id keys here match the same way as
                    // _unitFormats.
                    if (!_validInputFormatsByUnitFormatId.TryGetValue(validInputFormatsInfo.UnitFormatId, out unitFormatList))
                    {
                        unitFormatList = new List<UnitFormat>();
                        _validInputFormatsByUnitFormatId.Add(validInputFormatsInfo.UnitFormatId, unitFormatList);
                    }
                }
                else
                {
                    if (validInputFormatsInfo.MeasurementTypeSpecified)
                    {
                        if (!string.IsNullOrWhiteSpace(validInputFormatsInfo.MeasurementUnit))
                        {
                            // This parse is case-sensitive, unlike the one in SetInternalUnits. A
                            // unit name without MeasurementType falls to the global list, because
                            // MeasurementTypeSpecified is checked first.
                            var measurementUnit = (Enum)Enum.Parse(GetMeasurementUnit(validInputFormatsInfo.MeasurementType), validInputFormatsInfo.MeasurementUnit);

                            if (!_validInputFormatsByMeasurementUnit.TryGetValue(measurementUnit, out unitFormatList))
                            {
                                unitFormatList = new List<UnitFormat>();
                                _validInputFormatsByMeasurementUnit.Add(measurementUnit, unitFormatList);
                            }
                        }
                        else
                        {
                            if (!_validInputFormatsByMeasurementType.TryGetValue(validInputFormatsInfo.MeasurementType, out unitFormatList))
                            {
                                unitFormatList = new List<UnitFormat>();
                                _validInputFormatsByMeasurementType.Add(validInputFormatsInfo.MeasurementType, unitFormatList);
                            }
                        }
                    }
                    else
                    {
                        unitFormatList = _defaultValidInputFormats;
                    }
                }

                // Repeated entries for the same key append in configuration order; duplicates are
                // not removed.
                unitFormatList.AddRange(unitFormats);
            }
        }

        /// <summary>
        /// Processes the unit schemes.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="defaultFormat">The default format.</param>
        private void ProcessUnitSchemes(UnitConfiguration configuration, UnitFormat defaultFormat)
        {
            // Configure unit schemes, which reference UnitFormats
            foreach (UnitSchemeInfo unitSchemeInfo in configuration.UnitSchemes)
            {
                // Names are checked for blankness and uniqueness, ignoring case, before the scheme
                // is built.
                if (string.IsNullOrWhiteSpace(unitSchemeInfo.Name))
                {
                    throw new InvalidOperationException("Every unit scheme information must specify a name.");
                }

                if (_unitSchemes.ContainsKey(unitSchemeInfo.Name))
                {
                    throw new InvalidOperationException(string.Format("Every UnitScheme must be configured with a unique name. Duplicate name: {0}", unitSchemeInfo.Name));
                }

                // This mutates unitSchemeInfo in place, so the scheme is built from merged
                // settings.
                MergeExternalUnitGroups(configuration, unitSchemeInfo);

                // Every format reference is resolved against _unitFormats, with defaultFormat as
                // the fallback.
                var unitScheme = new UnitScheme(unitSchemeInfo, _unitFormats, defaultFormat);

                if (unitSchemeInfo.Default)
                {
                    if (_currentUnitScheme != null)
                    {
                        throw new InvalidOperationException(string.Format("UnitScheme '{0}' has already been marked as a default. UnitScheme '{1}' cannot also be marked as a default.", _currentUnitScheme.Name, unitScheme.Name));
                    }

                    _currentUnitScheme = unitScheme;
                }

                _unitSchemes.Add(unitSchemeInfo.Name, unitScheme);
            }

            // Exactly one scheme must be marked as the default; a duplicate default throws above.
            if (_currentUnitScheme == null)
            {
                throw new InvalidOperationException("No unit scheme is configured as the default");
            }
        }

        /// <summary>
        /// Merges external unit (group) settings specified at the top-level (global) 
        /// with the scheme specific external unit settings.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="schemeInfo">The scheme to be configured.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Every globally defined external unit group in needs to be configured with a specific measurement type.
        /// </exception>
        private void MergeExternalUnitGroups(UnitConfiguration configuration, UnitSchemeInfo schemeInfo)
        {
            // MetricSpecified decides which global group list merges in, so it is mandatory.
            if (!schemeInfo.MetricSpecified)
            {
                throw new InvalidOperationException(string.Format("The configured unit scheme '{0}' must specify whether it is Metric or Imperial.", schemeInfo.Name));
            }

            // The chosen global list must match the scheme's measurement system.
            var globalGroups = schemeInfo.Metric ? configuration.MetricExternalUnitGroups : configuration.ImperialExternalUnitGroups;
            foreach (ExternalUnitGroupInfo globalGroupInfo in globalGroups)
            {
                if (!globalGroupInfo.MeasurementTypeSpecified)
                {
                    throw new InvalidOperationException("Every globally defined external unit group in needs to be configured with a specific measurement type.");
                }

                // Groups are matched by MeasurementType; only the first scheme group of that type
                // is merged into.
                var matchedGroupInfo = schemeInfo.ExternalUnits.FirstOrDefault(item => item.MeasurementType == globalGroupInfo.MeasurementType);
                if (matchedGroupInfo == null)
                {
                    // The global group object itself is added, not a copy, so several schemes can
                    // share it; a later merge that edits it changes it for all of them.
                    schemeInfo.ExternalUnits.Add(globalGroupInfo);
                }
                else
                {
                    // Update the group's default info
                    if (string.IsNullOrEmpty(matchedGroupInfo.DefaultMeasurementUnit))
                    {
                        // An empty or null string counts as unset and is filled from the global
                        // value.
                        matchedGroupInfo.DefaultMeasurementUnit = globalGroupInfo.DefaultMeasurementUnit;
                    }

                    if (string.IsNullOrEmpty(matchedGroupInfo.DefaultUnitFormat))
                    {
                        matchedGroupInfo.DefaultUnitFormat = globalGroupInfo.DefaultUnitFormat;
                    }

                    // Group defaults are still inherited above; only the child units are skipped.
                    if (matchedGroupInfo.InheritChildren == false)
                    {
                        // We don't need to go any further, since the group does not inherit any settings
                        continue;
                    }

                    // Add the global settings to the group.
                    MergeExternalUnits(globalGroupInfo.ExternalUnits, matchedGroupInfo.ExternalUnits);
                }
            }
        }

        /// <summary>
        /// Merges the external units.
        /// </summary>
        /// <param name="globalExtUnits">The global ext units.</param>
        /// <param name="schemeExtUnits">The scheme ext units.</param>
        private void MergeExternalUnits(IEnumerable<ExternalUnitInfo> globalExtUnits, ICollection<ExternalUnitInfo> schemeExtUnits)
        {
            foreach (var globalExtUnit in globalExtUnits)
            {
                // Units are matched by exact, case-sensitive name.
                var matchedExtUnit = schemeExtUnits.FirstOrDefault(item => item.Name == globalExtUnit.Name);
                if (matchedExtUnit == null)
                {
                    // The global unit object is shared rather than copied, as with groups.
                    schemeExtUnits.Add(globalExtUnit);
                }
                else
                {
                    // Update the overridden ext units with the global defaults.
                    if (string.IsNullOrEmpty(matchedExtUnit.MeasurementUnit))
                    {
                        matchedExtUnit.MeasurementUnit = globalExtUnit.MeasurementUnit;
                    }

                    if (string.IsNullOrEmpty(matchedExtUnit.UnitFormat))
                    {
                        matchedExtUnit.UnitFormat = globalExtUnit.UnitFormat;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the valid input formats starting with the most specific.
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <param name="unitFormatterId">The unit formatter identifier.</param>
        /// <returns>List&lt;UnitFormat&gt;.</returns>
        private IList<UnitFormat> GetValidInputFormats(MeasurementType measurementType, Enum measurementUnit, string unitFormatterId)
        {
            // Order by most specific first.
            var unitFormats = new List<UnitFormat>();
            List<UnitFormat> unitFormatItems;

            // Order runs from the most specific: format id, then measurement unit, then
            // measurement type, then the global fallback. Duplicates are kept.
            if (unitFormatterId != null && _validInputFormatsByUnitFormatId.TryGetValue(unitFormatterId, out unitFormatItems))
            {
                unitFormats.AddRange(unitFormatItems);
            }

            // If the measurementUnit is null then return all formats for all measurement units
            if (measurementUnit == null)
            {
                // A null unit gathers the unit-specific lists of every member of the type's enum,
                // in enum value order.
                foreach (var measurementUnitItem in Enum.GetValues(GetMeasurementUnit(measurementType)))
                {
                    if (_validInputFormatsByMeasurementUnit.TryGetValue((Enum)measurementUnitItem, out unitFormatItems))
                    {
                        unitFormats.AddRange(unitFormatItems);
                    }
                }
            }
            else
            {
                if (_validInputFormatsByMeasurementUnit.TryGetValue(measurementUnit, out unitFormatItems))
                {
                    unitFormats.AddRange(unitFormatItems);
                }
            }

            if (_validInputFormatsByMeasurementType.TryGetValue(measurementType, out unitFormatItems))
            {
                unitFormats.AddRange(unitFormatItems);
            }

            // The global fallback is always appended, so the result can still contain entries when
            // nothing specific is configured.
            unitFormats.AddRange(_defaultValidInputFormats);

            return unitFormats;
        }

        /// <summary>
        /// Gets the valid input unit formats for the specified <paramref name="externalUnit"/>.
        /// </summary>
        /// <param name="externalUnit">The external unit.</param>
        /// <returns>List&lt;UnitFormat&gt;.</returns>
        /// <exception cref="System.ArgumentNullException">externalUnit</exception>
        public IList<UnitFormat> GetValidInputFormats(IExternalUnit externalUnit)
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            // The unit's own format comes first, so parsing tries it before any other.
            var validInputFormats = new List<UnitFormat>();

            // Put the default input format first.
            validInputFormats.Add(externalUnit.UnitFormat);

            // This throws if UnitFormat is null. The unit's own format is skipped by reference
            // below; equal but distinct instances are not.
            foreach (var unitFormat in GetValidInputFormats(externalUnit.MeasurementType, externalUnit.MeasurementUnit, externalUnit.UnitFormat.Id))
            {
                if (!ReferenceEquals(unitFormat, externalUnit.UnitFormat))
                {
                    validInputFormats.Add(unitFormat);
                }
            }

            return validInputFormats;
        }

        /// <summary>
        /// Gets the valid input unit formats for the specified measurement unit.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>IUnitFormat.</returns>
        public IList<UnitFormat> GetValidInputFormats<TMeasurementUnit>(TMeasurementUnit measurementUnit) where TMeasurementUnit : struct, IComparable
        {
            // Passing null for the format id skips the most specific bucket.
            return GetValidInputFormats(GetMeasurementType<TMeasurementUnit>(), measurementUnit as Enum, null);
        }

        /// <summary>
        /// Gets the valid input unit formats for the specified measurement unit.
        /// </summary>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>IUnitFormat.</returns>
        /// <exception cref="System.ArgumentNullException">measurementUnit</exception>
        public IList<UnitFormat> GetValidInputFormats(Enum measurementUnit)
        {
            // A null unit throws ArgumentNullException from GetMeasurementType.
            return GetValidInputFormats(GetMeasurementType(measurementUnit), measurementUnit, null);
        }

        /// <summary>
        /// Gets the valid input unit formats for the specified measurement type.
        /// </summary>
        /// <param name="measurmentType">Type of the measurement.</param>
        /// <returns>IUnitFormat.</returns>
        public IList<UnitFormat> GetValidInputFormats(MeasurementType measurmentType)
        {
            // This includes the unit-specific formats for every unit of the type.
            return GetValidInputFormats(measurmentType, null, null);
        }

        #endregion

        #region Conversion API

        /// <summary>
        /// Converts a value from one measurement unit to another.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">Type of the measurement variable type.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="originalMeasurementUnit">The original measurement unit.</param>
        /// <param name="targetMeasurementUnit">The target measurement unit.</param>
        /// <returns>TMeasurementVariableType.</returns>
        public static TMeasurementVariableType Convert<TMeasurementUnit, TMeasurementVariableType>(TMeasurementVariableType value, TMeasurementUnit originalMeasurementUnit, TMeasurementUnit targetMeasurementUnit)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            // This goes through the cached singleton converter, so it uses the internal units
            // currently set.
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().Convert(value, originalMeasurementUnit, targetMeasurementUnit);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue" /> to a <see cref="string" /> representation consistent with the <paramref name="externalUnit" />.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <returns>
        /// The corresponding external unit string.
        /// </returns>
        public static string ConvertToExternal<TMeasurementUnit, TMeasurementVariableType>(TMeasurementVariableType internalValue, ExternalUnit<TMeasurementUnit> externalUnit)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            // A null hint leaves formatting to the converter's defaults.
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToExternal(internalValue, externalUnit, null);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue" /> to a <see cref="string" /> representation consistent with the <paramref name="externalUnit" />.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <param name="hint">Optional formatting hint.</param>
        /// <returns>The corresponding external unit string.</returns>
        public static string ConvertToExternal<TMeasurementUnit, TMeasurementVariableType>(TMeasurementVariableType internalValue, ExternalUnit<TMeasurementUnit> externalUnit, IUnitFormatHint hint)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToExternal(internalValue, externalUnit, hint);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue" /> to a <see cref="string" /> representation consistent with the <paramref name="externalUnit" />.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <returns>The corresponding external unit string.</returns>
        public static string ConvertToExternal<TMeasurementVariableType>(TMeasurementVariableType internalValue, IExternalUnit externalUnit)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            // The converter is chosen by MeasurementType, so TMeasurementVariableType must match
            // the type that converter was built for.
            return Instance.GetConverter<TMeasurementVariableType>(externalUnit.MeasurementType).ConvertToExternal(internalValue, externalUnit, null);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue" /> to a <see cref="string" /> representation consistent with the <paramref name="externalUnit" />.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <param name="hint">Optional formatting hint.</param>
        /// <returns>The corresponding external unit string.</returns>
        public static string ConvertToExternal<TMeasurementVariableType>(TMeasurementVariableType internalValue, IExternalUnit externalUnit, IUnitFormatHint hint)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            return Instance.GetConverter<TMeasurementVariableType>(externalUnit.MeasurementType).ConvertToExternal(internalValue, externalUnit, hint);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue" /> to a <see cref="string" /> representation consistent with the <paramref name="externalMeasurementUnit" />.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalMeasurementUnit">The measurement unit.</param>
        /// <returns>
        /// The corresponding external unit string.
        /// </returns>
        public static TMeasurementVariableType ConvertToExternal<TMeasurementUnit, TMeasurementVariableType>(TMeasurementVariableType internalValue, TMeasurementUnit externalMeasurementUnit)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            // This returns a number, not a string, despite the summary.
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToExternal(internalValue, externalMeasurementUnit);
        }

        /// <summary>
        /// Converts the <paramref name="internalValue"/> to a <see cref="string"/> representation consistent with the <paramref name="externalMeasurementUnit"/>.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="internalValue">The internal value.</param>
        /// <param name="externalMeasurementUnit">The measurement unit.</param>
        /// <returns>The corresponding external unit string.</returns>
        public static TMeasurementVariableType ConvertToExternal<TMeasurementVariableType>(TMeasurementVariableType internalValue, Enum externalMeasurementUnit)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalMeasurementUnit == null)
            {
                throw new ArgumentNullException("externalMeasurementUnit");
            }

            // The unit's runtime enum type picks the converter.
            return Instance.GetConverter<TMeasurementVariableType>(GetMeasurementType(externalMeasurementUnit)).ConvertToExternal(internalValue, externalMeasurementUnit);
        }

        /// <summary>
        /// Converts the <paramref name="stringValue" /> to an internal value.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the internal value.</typeparam>
        /// <param name="stringValue">The string.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <param name="value">If conversion is successful, the converted value, otherwise the default <typeparamref name="TMeasurementVariableType">type</typeparamref>.</param>
        /// <returns>true if the conversion to <typeparamref name="TMeasurementVariableType"/> was successful, otherwise false.</returns>
        public static bool ConvertToInternal<TMeasurementUnit, TMeasurementVariableType>(string stringValue, ExternalUnit<TMeasurementUnit> externalUnit, out TMeasurementVariableType value)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            // The parse result comes back through the return value and out parameter rather than
            // an exception.
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToInternal(stringValue, externalUnit, out value);
        }

        /// <summary>
        /// Converts the <paramref name="stringValue"/> to an internal value.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">Type of the measurement variable.</typeparam>
        /// <param name="stringValue">The string.</param>
        /// <param name="externalMeasurementUnit">The measurement unit.</param>
        /// <param name="value">If conversion is successful, the converted value, otherwise the default <typeparamref name="TMeasurementVariableType">type</typeparamref>.</param>
        /// <returns>true if the conversion to <typeparamref name="TMeasurementVariableType"/> was successful, otherwise false.</returns>
        public static bool ConvertToInternal<TMeasurementUnit, TMeasurementVariableType>(string stringValue, TMeasurementUnit externalMeasurementUnit, out TMeasurementVariableType value)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToInternal(stringValue, externalMeasurementUnit, out value);
        }

        /// <summary>
        /// Converts the <paramref name="stringValue"/> to an internal value.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">Type of the measurement variable.</typeparam>
        /// <param name="stringValue">The string.</param>
        /// <param name="externalUnit">The external unit details.</param>
        /// <param name="value">If conversion is successful, the converted value, otherwise the default <typeparamref name="TMeasurementVariableType">type</typeparamref>.</param>
        /// <returns>true if the conversion to <typeparamref name="TMeasurementVariableType"/> was successful, otherwise false.</returns>
        public static bool ConvertToInternal<TMeasurementVariableType>(string stringValue, IExternalUnit externalUnit, out TMeasurementVariableType value)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            // This parses against the converter for the unit's measurement type, which is cached
            // per variable type.
            return Instance.GetConverter<TMeasurementVariableType>(externalUnit.MeasurementType).ConvertToInternal(stringValue, externalUnit, out value);
        }

        /// <summary>
        /// Converts a numeric value provided in the <paramref name="externalMeasurementUnit"/> to an internal value.
        /// </summary>
        /// <typeparam name="TMeasurementUnit">The type of the measurement unit.</typeparam>
        /// <typeparam name="TMeasurementVariableType">The type of the measurement variable.</typeparam>
        /// <param name="externalValue">The value to convert.</param>
        /// <param name="externalMeasurementUnit">The measurement unit.</param>
        /// <returns>The converted value.</returns>
        public static TMeasurementVariableType ConvertToInternal<TMeasurementUnit, TMeasurementVariableType>(TMeasurementVariableType externalValue, TMeasurementUnit externalMeasurementUnit)
            where TMeasurementUnit : struct, IComparable
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            return Instance.GetConverter<TMeasurementUnit, TMeasurementVariableType>().ConvertToInternal(externalValue, externalMeasurementUnit);
        }

        /// <summary>
        /// Converts a numeric value provided in the <paramref name="externalMeasurementUnit"/> to an internal value.
        /// </summary>
        /// <typeparam name="TMeasurementVariableType">The type of the measurement variable.</typeparam>
        /// <param name="externalValue">The value to convert.</param>
        /// <param name="externalMeasurementUnit">The measurement unit.</param>
        /// <returns>The converted value.</returns>
        public static TMeasurementVariableType ConvertToInternal<TMeasurementVariableType>(TMeasurementVariableType externalValue, Enum externalMeasurementUnit)
            where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
        {
            if (externalMeasurementUnit == null)
            {
                throw new ArgumentNullException("externalMeasurementUnit");
            }

            // A non-registered enum throws ArgumentException before any conversion.
            return Instance.GetConverter<TMeasurementVariableType>(GetMeasurementType(externalMeasurementUnit)).ConvertToInternal(externalValue, externalMeasurementUnit);
        }

        #endregion
    }
}
