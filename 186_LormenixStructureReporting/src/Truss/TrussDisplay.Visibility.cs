/*
 * Turns the stored report settings of the truss display into on/off visibility flags, a drawing
 * type and font sizes. Most flags are properties that pass a localized setting name to
 * IsSettingOn. IsSettingOn checks the values in _settingValues first, then _defaultSettingValues,
 * and returns true when neither has the name. The report type setting is read by
 * GetReportDrawingType, the annotation-by-type checks and the hinged-member folding check, and
 * each compares the stored text with localized type names. Font sizes come from matching the
 * stored text against a table of localized size names, and the part also takes the units service
 * and exposes the truss drawing data to designers.
 */
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using Daldaren.Shared.TrussDimensionSettings;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Structure.Reporting.Truss
{
#pragma warning disable
    public partial class TrussDisplay : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        /// <summary>
        /// Keys are the localized display names of the five sizes, computed once when the type is
        /// first initialized, so a stored setting must carry that same text to match. The five
        /// names must be distinct, because a repeated key makes the collection initializer throw
        /// and the type fail to initialize.
        /// </summary>
        private static readonly Dictionary<string, FontSize> FontSizeMapping = new Dictionary<string, FontSize>
        {
            { ReportStrings.Text(ReportStrings.ID.Font_Size_Very_Small), FontSize.VerySmall },
            { ReportStrings.Text(ReportStrings.ID.Font_Size_Small), FontSize.Small },
            { ReportStrings.Text(ReportStrings.ID.Font_Size_Medium), FontSize.Medium },
            { ReportStrings.Text(ReportStrings.ID.Font_Size_Large), FontSize.Large },
            { ReportStrings.Text(ReportStrings.ID.Font_Size_Very_Large), FontSize.VeryLarge }
        };

        private ReportDrawingType GetReportDrawingType()
        {

            // The type is matched against the localized report strings, as the annotation and
            // folding checks do, and then against fixed English words. A stored value missing from
            // these, or one that is not a string, yields Elevation.
            if (_settingValues.TryGetValue(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Parameters_Type), out var typeValue))
            {
                // Unlike the annotation checks, which call ToString, the as cast never throws on a
                // null or non-string stored value.
                var typeText = typeValue as string;
                if (typeText == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Engineering)) return ReportDrawingType.Engineering;
                if (typeText == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Estimating)) return ReportDrawingType.Estimating;
                // The localized Production name maps to ReportDrawingType.Shop. No localized check
                // exists for Elevation, which is reached through the English word or the final
                // fallback.
                if (typeText == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Production)) return ReportDrawingType.Shop;
                if (typeText == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Other)) return ReportDrawingType.Other;
                // Reached only when no localized name matched, so stored English words still
                // resolve; for example "Shop" gives Shop even where the localized Production text
                // differs.
                switch (typeText)
                {
                    case "Elevation": return ReportDrawingType.Elevation;
                    case "Engineering": return ReportDrawingType.Engineering;
                    case "Estimating": return ReportDrawingType.Estimating;
                    case "Shop": return ReportDrawingType.Shop;
                    case "Other": return ReportDrawingType.Other;
                }
            }
            // Also reached when no report type is stored at all.
            return ReportDrawingType.Elevation;
        }

        /// <summary>
        /// Resolves one on/off setting in three tiers: the value stored for this report item, then
        /// the default table, then true. Most IsVisible_ properties below are a single call to this
        /// with a localized setting name.
        /// </summary>
        private bool IsSettingOn(string settingText)
        {
            if (_settingValues.TryGetValue(settingText, out var value))
            {
                // The stored value is unboxed straight to bool, so an entry holding any other
                // type, or null, throws instead of falling back to the default.
                return (bool)value;
            }

            if (_defaultSettingValues.TryGetValue(settingText, out var defaultValue))
            {
                // Defaults are read as bool without a cast. They are used only when the key is
                // absent from _settingValues, not when the stored value is false.
                return defaultValue;
            }

            // Example: a name found in neither table returns true, so that item is drawn.
            return true;
        }

        #region Visibility methods for Rep's

        /// <summary>
        /// Each property resolves its localized key and calls IsSettingOn again on every read, with
        /// nothing cached, so a change to _settingValues takes effect on the next access. Because
        /// the key is the localized text itself, both setting tables must be keyed by that same
        /// text.
        /// </summary>
        private bool IsVisible_ShowRepairGussets => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ShowRepairGussets));
        private bool IsVisible_ShowRepairScabs => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ShowRepairScabs));
        private bool IsVisible_ShowRepairConnections => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ShowRepairConnections));
        private bool IsVisible_ShowShading => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ShowShading));

        #endregion

        #region Visibility methods for Labels->Members

        private bool IsVisible_LabelsMembers => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsMembers));
        private bool IsVisible_LabelsPosiFaceLabel => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelPositiveFace));
        private bool IsVisible_LabelsSlope => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Slope));
        private bool IsVisible_LabelsSupports => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsSupports));
        /// <summary>
        /// Uses a separate key from IsVisible_ObjectsBirdsEyeSupportedMembers further down, so the
        /// label and the object are switched independently.
        /// </summary>
        private bool IsVisible_LabelsBirdsEyeSupportedMembers => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsBirdsEyeSupportedMembers));

        #endregion

        #region Visibility methods for Labels->Joints

        private bool IsVisible_LabelsFictitiousJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_FictitiousJoints));
        private bool IsVisible_LabelsSpliceJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_SpliceJoints));
        private bool IsVisible_LabelsLoadingJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LoadingJoints));
        private bool IsVisible_LabelsStructuralJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_StructuralJoints));
        private bool IsVisible_LabelsNonStructuralJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_NonStructuralJoints));
        private bool IsVisible_LabelsJointConnectionForces => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ConnectionForcesAtJoints));

        #endregion

        #region Visibility methods for Labels->External Objects

        private bool IsVisible_LabelsTrussToTrussConnectors => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsTrussToTrussConnectors));
        private bool IsVisible_LabelsTrussToWallConnectors => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsTrussToWallConnectors));

        #endregion

        #region Visibility methods for Labels->Truss Plates

        private bool IsVisible_LabelsTrussPlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LabelsTrussPlates));
        private bool IsVisible_LabelsHighlightJSIExceededPlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_HighlightJSIExceededPlates));
        private bool IsVisible_LabelsHighlightOffsetPlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_HighlightOffsetPlates));
        private bool IsVisible_LabelsHighlightHighStrengthPlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_HighlightHighStrengthPlates));
        private bool IsVisible_LabelsHighlightSidePlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_HighlightSidePlates));
        #endregion

        #region Visibility methods for Labels Others

        private bool IsVisible_LabelsShowMemberLabelParallelWithMember => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ShowMemberLabelParallelWithMember));

        #endregion

        #region Visibility methods for Objects->Miscellaneous

        private bool IsVisible_ObjectsAttic => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Attic));
        private bool IsVisible_ObjectsBirdsEyeHanger => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_BirdsEyeHanger));
        private bool IsVisible_ObjectsBirdsEyeSupportedMembers => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_BirdsEyeSupportedMembers));
        private bool IsVisible_ObjectsDesignMaterial => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_DesignMaterial));
        private bool IsVisible_ObjectsBevelNote => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_BevelNote));
        private bool IsVisible_ObjectsMaximumCSISSI => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_MaximumCsiAndSsi));
        private bool IsVisible_ObjectsReaction => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Reactions));
        #endregion

        #region Visibility methods for Objects->Truss Detail

        private bool IsVisible_ObjectsFloorTrussDetail => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_FloorTrussDetail));
        private bool IsVisible_ObjectsRoofTrussDetail => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_RoofTrussDetail));
        private bool IsVisible_ObjectsAnalog => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Analog));

        #endregion

        #region Visibility methods for Objects->External Objects

        private bool IsVisible_ObjectsConnectorFailed => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ConnectorsFailed));
        private bool IsVisible_ObjectsTrussToTrussConnectors => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussToTrussConnectors));
        private bool IsVisible_ObjectsTrussToWallConnectors => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussToWallConnectors));
        private bool IsVisible_ObjectsInfill => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Infill));
        #endregion

        #region Visibility methods for Objects->Joints

        private bool IsVisible_ObjectsJoints => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Joints));

        #endregion

        #region Visibility methods for Objects->Members
        
        private bool IsVisible_ObjectsMembers => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Members));

        /// <summary>
        /// Not backed by any setting: it returns true whatever the stored or default values are.
        /// </summary>
        private bool IsVisible_PosiMembers => true;

        #endregion

        #region Visibility methods for Objects->Nails Plates and Splices

        private bool IsVisible_ObjectsPlateLocators => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_PlateLocators));
        private bool IsVisible_ObjectsNailPlates => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Plates));
        private bool IsVisible_ObjectsPlateBorderViolation => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_PlateBorderViolation));
        private bool IsVisible_ObjectsSplices => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Splices));

        #endregion

        #region Visibility methods for Objects->Supports

        private bool IsVisible_ObjectsSupports => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Supports));

        #endregion

        #region Visibility methods for Objects->Truss Profile

        private bool IsVisible_ObjectsTrussProfile => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Seetting_TrussProfile));

        #endregion

        #region Visibility methods for Objects->Reference Lines

        /// <summary>
        /// Each reference line and zone item has its own key, and none of these properties consults
        /// another. For example, the mechanical zone can be on while the reference lines are off.
        /// </summary>
        private bool IsVisible_ObjectsTrussReferenceLines => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussReferenceLines));
        private bool IsVisible_ObjectsTrussReferenceLinesMechanicalZone => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussReferenceLinesMechanicalZone));
        private bool IsVisible_ObjectsTrussMechanicalZone => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussMechanicalZone));
        private bool IsVisible_ObjectsTrussHoistZone => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussHoistZone));
        private bool IsVisible_ObjectsTrussWorkLines => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ObjectsTrussWorkLines));
        private bool IsVisible_ObjectsTrussReferenceLinesTrussToTruss => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_TrussReferenceLinesTrussToTruss));
        #endregion

        #region Visibility methods for Objects->Brace Lines

        private bool IsVisible_ObjectsChordBrace => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ChordBrace));
        private bool IsVisible_ObjectsWebBrace => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_WebBrace));

        #endregion

        #region Visibility methods for Objects->Annotations

        /// <summary>
        /// Plain on/off for annotations. IsVisible_ObjectsAnnotationsReport also uses it as the
        /// fallback when no report type is stored.
        /// </summary>
        private bool IsVisible_ObjectsAnnotations => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Annotations));
        /// <summary>
        /// Decides whether annotations for one report type are shown. When a report type is stored,
        /// the result is true if it equals reportType or the localized Other or Elevation name, and
        /// false otherwise, and the Annotations switch is not consulted. Only when no type is
        /// stored does the Annotations setting decide.
        /// </summary>
        private bool IsVisible_ObjectsAnnotationsReport(string reportType)
        {
            if (_settingValues.TryGetValue(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Parameters_Type), out var type))
            {
                // ToString is called on the stored value directly, so a null entry under the type
                // key throws here.
                var test = type.ToString();
                // Example: a stored Estimating type gives true for the Estimating check and false
                // for the Production and Engineering checks. A stored Other or Elevation gives
                // true for all three.
                if (test == reportType || test == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Other) || test == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Elevation))
                {
                    return true;
                }
            }
            else
            {
                return IsVisible_ObjectsAnnotations;
            }
            // Reached only when a type is stored and it matches none of the accepted names.
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether relevant hinged member dimensions are to be drawn folded up rather than flat.
        /// </summary>
        private bool DrawHingedMembersFoldedUpByReportType
        {
            get
            {
                // Returns false only when all three hold: the stored type is the localized
                // Production name, an orientation is stored, and that orientation is not the
                // localized Flat name. Any other type, a missing orientation, or Flat gives true.
                // The && chain short-circuits, so the orientation is looked up only for
                // Production, and ToString on a null stored value would throw.
                return !(_settingValues.TryGetValue(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Parameters_Type), out var reportType) &&
                          reportType.ToString() == ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Production) &&
                         _settingValues.TryGetValue(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Drawing_Orientation), out var orientation) &&
                         orientation.ToString() != ReportStrings.Text(ReportStrings.ID.Value_Orientation_Flat));
            }
        }


        /// <summary>
        /// These three pass the localized type name as reportType, so the comparison is against the
        /// same localized text the type setting stores.
        /// </summary>
        private bool IsVisible_ObjectsAnnotationsProduction => IsVisible_ObjectsAnnotationsReport(ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Production));
        private bool IsVisible_ObjectsAnnotationsEngineering => IsVisible_ObjectsAnnotationsReport(ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Engineering));
        private bool IsVisible_ObjectsAnnotationsEstimating => IsVisible_ObjectsAnnotationsReport(ReportStrings.Text(ReportStrings.ID.Value_Parameters_Type_Estimating));

        #endregion

        #region Visibility methods for Objects->Other Objects

        private bool IsVisible_ObjectsCAD => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_CAD));
        private bool IsVisible_ObjectsCollections => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Collections));
        #endregion

        #region Visibility methods for Comments

        private bool IsVisible_Comments => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Comments));

        #endregion

        #region Visibility methods for Hatching and Filled Shapes

        private bool IsVisible_Hatching => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_Hatching));

        #endregion

        #region Visibility methods for Plate Offsets

        private bool IsVisible_ObjectsPlateOffsets => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_PlateOffsets));

        #endregion

        #region Visibility methods for Sheathing Note

        private bool IsVisible_SheathingNote => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_SheathingNote));

        #endregion

        #region Visibility methods for Loads

        private bool IsVisible_LoadLocations => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_LoadLocations));
        /// <summary>
        /// Each load category is switched on its own. A category key absent from both tables is
        /// shown through the IsSettingOn fallback.
        /// </summary>
        private bool IsVisible_UserPointLoads_Dead => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_DeadLoads));
        private bool IsVisible_UserPointLoads_Empty => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_EmptyLoads));
        private bool IsVisible_UserPointLoads_FloorLive => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_FloorLiveLoads));
        private bool IsVisible_UserPointLoads_RoofLive => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_RoofLiveLoads));
        private bool IsVisible_UserPointLoads_Wind => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_WindLoads));
        private bool IsVisible_UserPointLoads_Snow => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_SnowLoads));
        private bool IsVisible_UserPointLoads_Generic => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_GenericLoads));
        private bool IsVisible_UserPointLoads_IBCLoad => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_IBCLoads));
        private bool IsVisible_UserPointLoads_DragLoad => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_DragLoads));
        private bool IsVisible_UserPointLoads_ExternalWind => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_ExternalWindLoads));
        private bool IsVisible_UserPointLoads_InternalWind => IsSettingOn(ReportStrings.Text(ReportStrings.ID.CRI_Setting_InternalWindLoads));


        #endregion

        #region Visibility methods for Special General report settings

        /// <summary>
        /// Falls back to Medium when the font scale setting is missing or its text is not one of
        /// the known size names.
        /// </summary>
        private FontSize CRI_Setting_FontSize => GetFontSizeFromSetting(ReportStrings.Text(ReportStrings.ID.CRI_Setting_FontScale), FontSize.Medium);
        /// <summary>
        /// Dimension text falls back to Large rather than Medium under the same rules.
        /// </summary>
        private FontSize CRI_Setting_DimensionFontSize => GetFontSizeFromSetting(ReportStrings.Text(ReportStrings.ID.CRI_Setting_DimensionFontScale), FontSize.Large);

        /// <summary>
        /// Converts the stored value with ToString and looks the text up in FontSizeMapping, so a
        /// missing key or unmatched text gives defaultSize, while a null stored value throws.
        /// Example: a value equal to the localized Small name gives FontSize.Small, and any text
        /// outside the five localized names returns the default.
        /// </summary>
        private FontSize GetFontSizeFromSetting(string settingKey, FontSize defaultSize)
        {
            return _settingValues.TryGetValue(settingKey, out var setting) &&
                   FontSizeMapping.TryGetValue(setting.ToString(), out var fontSize) ? fontSize : defaultSize;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an
        /// IUsesUnitsConversion reference. Each call replaces the service held in _reportUnits.
        /// </summary>
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            _reportUnits = criUnitsService;
        }
        #endregion



        /// <summary>
        /// Wraps a property dictionary for design-time editing. The constructor keeps the given
        /// dictionary reference itself, so edits through TrussDrawingData change the caller's
        /// entries.
        /// </summary>
        internal class DesignerProperties
        {
            private readonly IDictionary<string, Property> _properties;
            public DesignerProperties(IDictionary<string, Property> properties)
            {
                _properties = properties;
            }

            /// <summary>
            /// The Category, DisplayName and Description attributes from System.ComponentModel set
            /// how property grids group, label and describe this value.
            /// </summary>
            [Category("Custom Properties"), DisplayName("Truss Drawing Data"), Description("Gets or sets the drawing data for a truss. (Reference must implement ITrussCRIDrawingData)")]
            public string TrussDrawingData
            {
                // Both accessors index by _drawingDataProperty, so the dictionary must already
                // contain that key. The getter throws when it is missing, and the setter also
                // reads the entry first and then writes into it rather than adding one.
                get { return _properties[_drawingDataProperty].CurrentDesignValue; }
                set { _properties[_drawingDataProperty].CurrentDesignValue = value; }
            }
        }
    }
#pragma warning restore
}
