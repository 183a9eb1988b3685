/*
 * Supplies shared converter instances and template-selection tests for showing business property
 * values in query grids. Each single-value converter has an outer DBNullHandlingConverter around
 * the real converter, and most also have a NullHandlingConverter layer between the two. Each
 * DxGridGroupRowValueConverter reuses one of those converters as its SecondaryConverter. All
 * fields are static readonly, so each instance is built once when the class initializes and is
 * shared by every binding that uses it. The display-template methods pick an editor from
 * BusinessPropertyMetadata, and UseTextEditDisplayTemplate is the fallback when none of the other
 * four apply.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using System.Windows.Data;

namespace LormeNix.Common.UI.Helpers
{
    /// <summary>
    /// This class only supports Business Property converters.  If non property converters are needed, they should be added here.
    /// </summary>
    public static class QueryPropertyConverterHelper
    {
        /// <summary>
        /// The layers run from the outside in: DBNullHandlingConverter, then NullHandlingConverter,
        /// then BooleanToResourceStringConverter.
        /// </summary>
        public static readonly IValueConverter BooleanToStringConverter = 
            new DBNullHandlingConverter 
            { 
                Converter = new NullHandlingConverter 
                {
                    Converter = new BooleanToResourceStringConverter()
                }
            };

        /// <summary>
        /// LengthConverter and DistanceConverter use the same BusinessPropertyLengthConverter type
        /// and differ only in the external unit name, "Small" versus "Medium". Unlike the other
        /// converters here, neither has a NullHandlingConverter layer.
        /// </summary>
        public static readonly IValueConverter LengthConverter =
            new DBNullHandlingConverter
            {
                Converter = new BusinessPropertyLengthConverter { ExternalUnits = "Small" }
            };

        public static readonly IValueConverter DistanceConverter =
            new DBNullHandlingConverter
            {
                Converter = new BusinessPropertyLengthConverter { ExternalUnits = "Medium" }
            };

        /// <summary>
        /// The unit and format are read during static initialization, so this parameter, like the
        /// area and volume parameters, keeps the unit scheme that was current when the class was
        /// first used. It does not follow a later switch between metric and imperial. It also
        /// always uses "StandardValue", whereas ProductPropertyMeasurementUnitHelper.GetUnitFormat
        /// picks "Precision0Value" for imperial.
        /// </summary>
        public static readonly object DistanceConverterParameter =
            new ExternalUnit<LengthMeasurementUnit>("BusinessProperty-Distance", 
                                                    ProductPropertyMeasurementUnitHelper.GetLengthUnit(), 
                                                    UnitsAPI.Instance.GetUnitFormat("StandardValue"));

        public static readonly IValueConverter AreaConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new AreaConverter { ExternalUnits = "Medium" }
                }
            };

        public static readonly object AreaConverterParameter =
            new ExternalUnit<AreaMeasurementUnit>("BusinessProperty-Area",
                                                    ProductPropertyMeasurementUnitHelper.GetAreaUnit(),
                                                    UnitsAPI.Instance.GetUnitFormat("StandardValue"));

        public static readonly IValueConverter VolumeConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new VolumeConverter { ExternalUnits = "Medium" }
                }
            };

        public static readonly object VolumeConverterParameter =
            new ExternalUnit<VolumeMeasurementUnit>("BusinessProperty-Volume",
                                                    ProductPropertyMeasurementUnitHelper.GetVolumeUnit(),
                                                    UnitsAPI.Instance.GetUnitFormat("StandardValue"));

        /// <summary>
        /// This is a separate VolumeConverter instance with "VolumeSpecial" external units. No
        /// parameter object is defined for it here, unlike the plain volume converter.
        /// </summary>
        public static readonly IValueConverter VolumeSpecialConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new VolumeConverter { ExternalUnits = "VolumeSpecial" }
                }
            };

        public static readonly IValueConverter ForceConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new ForceConverter { ExternalUnits = "ForceMass" }
                }
            };

        public static readonly IValueConverter DateTimeToDayOfWeekConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new DateTimeToDayOfWeekConverter()
                }
            };

        public static readonly IValueConverter CurrencyConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new Common.UI.Converters.PricingCurrencyConverter()
                }
            };
        
        public static readonly IValueConverter PercentageConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new Common.UI.Converters.PercentageConverter()
                }
            };

        public static readonly IValueConverter NoteDisplayConverter =
            new DBNullHandlingConverter
            {
                Converter = new NullHandlingConverter
                {
                    Converter = new NoteDisplayConverter()
                }
            };

        /// <summary>
        /// This is the only group-row converter here with no SecondaryConverter assigned.
        /// </summary>
        public static readonly IMultiValueConverter GroupRowValueConverter = 
            new DxGridGroupRowValueConverter();

        /// <summary>
        /// These group-row fields must stay below the single-value converters they reference.
        /// Static initializers run in textual order, so a field moved above its source would get a
        /// null SecondaryConverter. No group-row variant exists for the currency and percentage
        /// converters.
        /// </summary>
        public static readonly IMultiValueConverter GroupRowValueBooleanToStringConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = BooleanToStringConverter };

        public static readonly IMultiValueConverter GroupRowValueLengthConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = LengthConverter };

        public static readonly IMultiValueConverter GroupRowValueDistanceConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = DistanceConverter };

        public static readonly IMultiValueConverter GroupRowValueAreaConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = AreaConverter };

        public static readonly IMultiValueConverter GroupRowValueVolumeConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = VolumeConverter };

        public static readonly IMultiValueConverter GroupRowValueVolumeSpecialConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = VolumeSpecialConverter };

        public static readonly IMultiValueConverter GroupRowValueForceConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = ForceConverter };

        public static readonly IMultiValueConverter GroupRowValueDateTimeToDayOfWeekConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = DateTimeToDayOfWeekConverter };

        public static readonly IMultiValueConverter GroupRowValueNoteDisplayConverter =
            new DxGridGroupRowValueConverter
            { SecondaryConverter = NoteDisplayConverter };

        /// <summary>
        /// Determines if a display template is boolean. True if the property is a bool
        /// </summary>
        public static bool UseBooleanDisplayTemplate(BusinessPropertyMetadata property)
        {
            // A null property gives false here and in the other three specific tests, which makes
            // UseTextEditDisplayTemplate return true for null.
            return property != null && property.DataType == typeof(bool);
        }

        /// <summary>
        /// Determines if a display template is DateTime. True if the property is a DateTime and its not time or day of week
        /// </summary>
        public static bool UseDateTimeDisplayTemplate(BusinessPropertyMetadata property)
        {
            // A DateTime property flagged IsTime or IsDayOfWeek is excluded here. It falls to the
            // TextEdit template unless it has a lookup or an enum type.
            return property != null && property.DataType == typeof(System.DateTime) && !property.IsTime && !property.IsDayOfWeek;
        }

        /// <summary>
        /// Determines if a display template is LookUpEdit. True if the property has a lookup and is not a variable value; user defined fields only when they reference a hierarchy or business object
        /// </summary>
        public static bool UseLookUpEditDisplayTemplate(BusinessPropertyMetadata property)
        {
            // A lookup property whose BusinessObjectMetadataId is neither the variable-value id
            // nor the user-defined-field id gives true. A user-defined field gives true only when
            // its DynamicMetadata "DataType" entry is SelectionList or Employee; a missing entry
            // or any other value gives false. A variable value always gives false.
            bool lookup = false;
            if (property != null)
            {
                if (Metadata.Instance.ContainsLookup(property))
                {
                    if (property.BusinessObjectMetadataId != Metadata.BusinessObjectVariableValue)
                    {
                        if (property.BusinessObjectMetadataId == Metadata.BusinessObjectUserDefinedField)
                        {
                            object dataTypeObject;
                            if (property.DynamicMetadata.TryGetValue("DataType", out dataTypeObject))
                            {
                                // The is test comes before the casts, so a null or non-DataType
                                // entry gives false instead of throwing on the cast.
                                if (dataTypeObject is DataType && ((DataType)dataTypeObject == DataType.SelectionList || (DataType)dataTypeObject == DataType.Employee))
                                {
                                    lookup = true;
                                }
                            }
                        }
                        else
                        {
                            lookup = true;
                        }
                    }
                }
            }

            return lookup;
        }
        /// <summary>
        /// Determines if a display template is ComboBox. True if the property is of an Enum type
        /// </summary>
        public static bool UseComboBoxDisplayTemplate(BusinessPropertyMetadata property, out System.Type enumType)
        {
            enumType = null;
             // enumType is assigned inside the expression. After a true result it holds the type
             // from MetadataHelper.GetEnumType. After false it is null, either because property
             // was null or because no enum type was found.
             return property != null && (enumType = MetadataHelper.GetEnumType(property)) != null;
        }
        /// <summary>
        /// Determines if a display template is TextEdit. True if it is not bool and not DateTime and not a type of Lookup or Enum
        /// </summary>
        public static bool UseTextEditDisplayTemplate(BusinessPropertyMetadata property)
        {
            System.Type enumType;
            // The enum type found here is discarded; only the boolean matters. The && chain stops
            // at the first template that applies, so the lookup test, with its Metadata.Instance
            // call, runs only when the boolean and DateTime tests have failed.
            return !UseBooleanDisplayTemplate(property) && !UseDateTimeDisplayTemplate(property) && !UseLookUpEditDisplayTemplate(property) && !UseComboBoxDisplayTemplate(property, out enumType);
        }
    }
}
