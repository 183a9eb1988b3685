/*
 * Builds a truss frame image for a report from runtime settings. The static constructor registers
 * every setting definition (category, name, description, type, default and allowed values) in one
 * shared, sorted list, which GetSettingDefinitions returns; ApplySettings stores the values chosen
 * for one instance. When output is requested, DefineOutputData calls BuildDatabase. It clones the
 * global frame image settings and finds the requested diagram style with its cross-brace and floor
 * dimension sets. It then copies each setting onto style properties and keeps, clones, restyles or
 * removes dimension instances found by display name. Two nested setting types edit, merge and
 * display the XML-valued style override and hanger position settings.
 */
namespace LormeNix.Reporting.CommonCris.Suite
{
    #region Using Declarations
    using ActiproSoftware.BarCode.Pdf417;
    using FrameImage;
    using FrameImageHelper;
    using FrameImageHelper.Enumerations;
    using FrameImageHelper.FrameData;
    using FrameImageHelper.PropertyManagement;
    using FrameImageHelper.Resources;
    using FrameImageHelper.Settings;
    using Helper.Settings.FrameImage;
    using ReportEngine;
    using ReportEngine.CustomReportItems;
    using ReportEngine.DataProvider;
    using ReportEngine.ExportFormat;
    using ReportEngine.Integration;
    using ReportEngine.Units;
    using Reporting.Resources;
    using SystemHelper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Utilities.MathHelper;
    using Utilities.GraphicsHelper;
    using ViewModel.Interaction;
    using BusinessManagers.Helpers;
    using BusinessLogic;
    #endregion

    /// <summary>
    /// Class which provides support for rendering trusses in MR4.
    /// </summary>
    public class RuntimeSettingsFrameImageCri : BaseFrameImageCri, ICriSettingsManager
    {
        #region Class Declaration

        #region Member Variables
        /// <summary>
        /// These point sizes are written into style properties only when the style leaves them
        /// blank. This one fills JigReferencePointSize when the jig reference marker is shown. The
        /// text size fills ScaleTextSize when the scale is shown. The reference point size fills
        /// BlowupNodeSize and OffsetJointRefSize when plate or joint locators are turned on.
        /// </summary>
        private const string _defaultSizeInPoints = "6pt";
        private const string _defaultTextSizeInPoints = "12pt";
        private const string _referencePointSizeInPoints = "3pt";
        /// <summary>
        /// Starting priority for the combined camber dimensions. AddCamberLabelCombinedDimensions
        /// takes it by ref and increments it once per instance it adds, two per enabled location.
        /// With apex and origin locations both enabled, the four added instances get 65, 66, 67 and
        /// 68.
        /// </summary>
        private const int _camberPriority = 65;                          //Default bold dimensions have a priority of 70;
        /// <summary>
        /// Priority given to the pratch setback and rake templates, the raked overhang template and
        /// the floor horizontal template. UpdateNorthLightOverhangDimensions uses one less, 99998,
        /// for the north light dimensions it keeps.
        /// </summary>
        private const int _maximumPriority = 99999;
        /// <summary>
        /// The *Dimension constants are display names. FindDimensionInstancesByName upper-cases
        /// both sides before comparing them with each instance definition's DisplayName, so case
        /// does not matter. When a setting is enabled and its named dimension is absent from the
        /// set, ValidInstancesCollectionPopulated throws and the whole build stops.
        /// </summary>
        private const string _pitchBreakHeightDimension = "Pitch Break Height";
        private const string _pratchSetbackDimension = "Left Pratch Setback";
        private const string _pratchLengthDimension = "Left Pratch Length";
        private const string _jointLabelsDimension = "Joint Labels";
        private const string _plateLabelsDimension = "Plate Labels";
        private const string _actualSpanDimension = "Actual Span";
        private const string _beamPocketWidthDimension = "Beam Pocket Widths";
        private const string _beamPocketHeightDimension = "Beam Pocket Heights";
        private const string _anglesDimension = "Angles";
        private const string _spanAndOverhangDimension = "Span with overhang";
        private const string _jigHeightDimension = "Jig-Only Summary";
        private const string _bottomChordLengthDimension = "Bottom Chord Length";
        private const string _bottomChordCamberYDimension = "Bottom Chord Camber Locations Y";
        private const string _bottomChordCamberApexDimension = "Bottom Chord Camber Locations relative to apex";
        private const string _bottomChordCamberOriginDimension = "Bottom Chord Camber Locations relative to origin";
        private const string _roomHeightDimension = "Room Height";
        private const string _roomWidthDimension = "Room Width";
        private const string _nibDimension = "Nib";
        private const string _rightVerticalDimension = "Right Vertical Dimension";
        private const string _heightDimension = "Height";
        private const string _leftHeelHeightDimension = "Left Heel Height";
        private const string _bottomChordJigPointsDimension = "Bottom Jig Points";
        private const string _topChordJigPointsDimension = "Top jig points";
        private const string _camberLabelsDimension = "Camber Labels";
        private const string _hangerLabelsDimension = "Hanger Labels";
        private const string _generalHangerPositionDimension = "Hangers All Back";
        private const string _bearingCentreDimension = "All Bearing Centre";
        private const string _bearingSideDimension = "All Bearing Side";
        private const string _overallHeightDimension = "Overall Truss Height";
        private const string _overallLengthDimension = "Overall Truss Length";
        private const string _rakedOverhangsDimension = "Raked Overhangs";
        private const string _topChordLengthsDimension = "Top Chord Raked Lengths";
        private const string _topChordPanelDimension = "Top Chord Panel";
        private const string _bottomChordPanelDimension = "Bottom Chord Panel";
        private const string _rakedJointsDimension = "Raked Joints";
        private const string _chainedTCAndJointsDimension = "Raked Joints chained";
        private const string _northLightOverhangRakedDimension = "North Light Overhang Raked";
        private const string _northLightOverhangHorizontalDimension = "North Light Overhang Horizontal";
        private const string _northLightOverhangHeightDimension = "North Light Overhang Height";
        private const string _bevelLabelsDimension = "Bevel Labels";
        private const string _holdDownDimension = "Hold-Downs";
        private const string _holdDownLabelsDimension = "Hold-Down Labels";
        private const string _hangerNailFrontDimension = "Hanger Nail on Front";
        private const string _hangerNailBackDimension = "Hanger Nail on Back";
        private const string _hangerStandardFrontDimension = "Hanger Standard on Front";
        private const string _hangerStandardBackDimension = "Hanger Standard on Back";
        private const string _hangerFactoryFittedFrontDimension = "Hanger Factory Fitted on Front";
        private const string _hangerFactoryFittedBackDimension = "Hanger Factory Fitted on Back";
        private const string _hangerNoStdNoFittedFrontDimension = "Hanger No Std No Fitted on Front";
        private const string _hangerNoStdNoFittedBackDimension = "Hanger No Std No Fitted on Back";
        private const string _webChainBCDimension = "AP_VerticalWebs_Bottom";
        private const string _webChainTCDimension = "AP_VerticalWebs_Top";
        private const string _floorDetailsHorizontal = "Floor details horizontal";
        private const string _innerBearingLabelsDimension = "Inner Bearing Labels";
        /// <summary>
        /// Setting names, all assigned in the static constructor. The same string names a
        /// CriSettingDefinition and is the key passed to GetSettingValue. Many are also keys into
        /// the parsed style override and hanger position data, so renaming one changes which stored
        /// values and overrides it finds.
        /// </summary>
        private static readonly string _fontSetting;
        private static readonly string _fontStyleSetting;
        private static readonly string _fontSizeSetting;
        private static readonly string _showMembersSetting;
        private static readonly string _turboWebOverlaySetting;
        private static readonly string _memberLabelSetting;
        private static readonly string _opaqueMemberLabelSetting;
        private static readonly string _disableMemberLabelRotation;
        private static readonly string _opaqueMetalMemberLabelSetting;
        private static readonly string _disableMetalMemberLabelRotation;
        private static readonly string _bracesSetting;
        private static readonly string _jigReferenceMarkerSetting;
        private static readonly string _pratchSetbackSetting;
        private static readonly string _pratchLengthSetting;
        private static readonly string _showUserDimensionSetting;
        private static readonly string _analogSetting;
        private static readonly string _anglesSetting;
        private static readonly string _bearingsSetting;
        private static readonly string _jointLabelsSetting;
        private static readonly string _jointLabelPlatesSetting;
        private static readonly string _topPlateLabelSetting;
        private static readonly string _bottomPlateLabelSetting;
        private static readonly string _plateDirectionsSetting;
        private static readonly string _plateLocatorsSetting;
        private static readonly string _plateOffsetsSetting;
        private static readonly string _roomHeightSetting;
        private static readonly string _roomWidthSetting;
        private static readonly string _spanAndOverhangsSetting;
        private static readonly string _bottomChordLengthSetting;
        private static readonly string _topChordLengthSetting;
        private static readonly string _topChordPanelSettings;
        private static readonly string _bottomChordPanelSettings;
        private static readonly string _rakedTCSetting;
        private static readonly string _chainedTCSetting;
        private static readonly string _rakedOverhangsSetting;
        private static readonly string _drawingNotesSetting;
        private static readonly string _includeDrawingNotesInScalingSetting;
        private static readonly string _allowDrawingNotesToOverlapDimensionsSetting;
        private static readonly string _showCadObjectsSetting;
        private static readonly string _farMembersSetting;
        private static readonly string _nearMembersSetting;
        private static readonly string _farMetalMembersSetting;
        private static readonly string _nearMetalMembersSetting;
        private static readonly string _bottomChordJigPointsSetting;
        private static readonly string _topChordJigPointsSetting;
        private static readonly string _horizontalTopChordJigPointsSetting;
        private static readonly string _showCompleteBottomChordJigPointsSetting;
        private static readonly string _showCompleteTopChordJigPointsSetting;
        private static readonly string _circledCamberSetting;
        private static readonly string _camberLabelsSetting;
        private static readonly string _camberLocationApexSetting;
        private static readonly string _camberLocationOriginSetting;
        private static readonly string _camberLocationYSetting;
        private static readonly string _nibSetting;
        private static readonly string _actualSpanSetting;
        private static readonly string _beamPocketWidthSetting;
        private static readonly string _beamPocketHeightSetting;
        private static readonly string _jigHeightWithSpanSetting;
        private static readonly string _pitchBreakHeightSetting;
        private static readonly string _leftVerticalSetting;
        private static readonly string _rightVerticalSetting;
        private static readonly string _showScaleSetting;
        private static readonly string _platesSetting;
        private static readonly string _showHangersSetting;
        private static readonly string _alwayShowAllHangersSetting;
        private static readonly string _highPrecisionPitchOutputSetting;
        private static readonly string _useItemSpecificColoursSetting;
        private static readonly string _plateLabelLayoutModeSetting;
        private static readonly string _hangerLabelsSetting;
        private static readonly string _backHangersSetting;
        private static readonly string _frontHangersSetting;
        private static readonly string _bearingCentreSetting;
        private static readonly string _overallLengthSetting;
        private static readonly string _overallHeightSetting;
        private static readonly string _marginSetting;
        private static readonly string _scaleStringSetting;
        private static readonly string _scalesSetting;
        private static readonly string _autoBigBearingSetting;
        private static readonly string _beamPocketGapMinSetting;
        private static readonly string _beamPocketGapMaxSetting;
        private static readonly string _showStockLengthSetting;
        private static readonly string _showMitreValueAndTypeSetting;
        private static readonly string _includeChordBrakeJointsSetting;
        private static readonly string _bearingSimpleSetting;
        private static readonly string _collisionBlocksSetting;
        private static readonly string _horizontalFloorDetailsSetting;
        private static readonly string _verticalFloorDetailsSetting;
        private static readonly string _hangersFittedBackSetting;
        private static readonly string _hangersFittedFrontSetting;
        private static readonly string _hangersNailBackSetting;
        private static readonly string _hangersNailFrontSetting;
        private static readonly string _hangersNoStdBackSetting;
        private static readonly string _hangerNoStdFrontSetting;
        private static readonly string _hangersStandardBackSetting;
        private static readonly string _hangersStandardFrontSetting;
        private static readonly string _holdDownsSetting;
        private static readonly string _leftToRightRakeOverhangSetting;
        private static readonly string _northlightOverhangSetting;
        private static readonly string _webChainBCSetting;
        private static readonly string _webChainTCSetting;
        private static readonly string _drawjntLocatorsSetting;
        private static readonly string _drawjntOffsetsSetting;
        private static readonly string _engineeringJointsSetting;
        private static readonly string _geometryCpeSetting;
        private static readonly string _holdDownLabelsSetting;
        private static readonly string _jigPuckBottomLeftSetting;
        private static readonly string _jigPuckBottomRightSetting;
        private static readonly string _jigPuckRevolutionsEjectorsSetting;
        private static readonly string _jigPuckRevolutionsRailsSetting;
        private static readonly string _jigPuckTopLeftSetting;
        private static readonly string _jigPuckTopRightSetting;
        private static readonly string _memberReferenceLineSetting;
        private static readonly string _mitreInfoSetting;
        private static readonly string _notesSetting;
        private static readonly string _timberStatusSetting;
        private static readonly string _bearingSideSetting;
        private static readonly string _rakedDimensionsFromApexSetting;
        private static readonly string _memberTextStyleSetting;
        private static readonly string _dimensionStyleOverridesSetting;
        private static readonly string _hangerDimensionPositionsSetting;
        private static readonly string _useLegacyScaleCalculation;
        private static readonly string _bearingLabelsSetting;
        private static readonly string _bearingBlockVerticalSetting;
        private static readonly string _preferSingleLineLabelsSetting;
        private static readonly string _showJigPuckNegativeRevolutionsSetting;
        private static readonly string _showJigPuckRailMarksSetting;
        private static readonly string _showJigPuckRailLabelsSetting;
        private static readonly string _jigPuckRevolutionsEjectorLabelsSetting;
        private static readonly string _showRevolutionLabelsOnSingleLineSetting;
        private static readonly string _useDefaultRevolutionLabelsLengthSetting;
        private static readonly string _jigPuckRevolutionLabelsLengthSetting;

        // Cache the setting definition for member text styles to (potentially) update it later with the correct range values
        // upon GetSettingDefinitions if the user has modified available member text styles in Cynthia.
        static private CriSettingDefinition _memberTextStyleSettingDefinition = null;

        /// <summary>
        /// Values from the latest ApplySettings call on this instance. Every read passes them to
        /// CriSettingsHelper.GetSettingValue together with _settingDefns. BuildDatabase reads them
        /// throughout, so they must be applied before DefineOutputData runs.
        /// </summary>
        private Dictionary<string, object> _settings;
        /// <summary>
        /// Static and shared by all instances. It is filled once in the static constructor, sorted
        /// by group and name, and returned by reference from GetSettingDefinitions.
        /// </summary>
        private static List<CriSettingDefinition> _settingDefns;
        /// <summary>
        /// Maps from display name to enum value, filled from PropertyHelper display values.
        /// _textStyles supplies the font style choices among the not-supported settings.
        /// _plateLabelLayoutModes supplies the plate label layout choices and the lookup in
        /// UpdateDiagramStyleEnumProperty.
        /// </summary>
        private static Dictionary<string, TextStyle> _textStyles;
        /// <summary>
        /// Display name of PlateLabelLayoutMode.Default, used as the plate label layout setting's
        /// default. It stays null when no display value maps to Default.
        /// </summary>
        private static string _plateLabelLayoutDefaultMode;
        private static Dictionary<string, PlateLabelLayoutMode> _plateLabelLayoutModes;
        #endregion
        #region Constructors

        /// <summary>
        /// Initialises the <see cref="RuntimeSettingsFrameImageCri"/> class.
        /// </summary>
        static RuntimeSettingsFrameImageCri()
        {
            // The names are assigned before anything else because every later step reads these
            // fields: the definition helpers, DefineNotSupportedSettings, and the static name
            // lists of the two nested setting classes, which first load when they are constructed
            // further down. If the definitions moved above these assignments, they would be
            // registered with null names.
            _fontSetting = "Font";
            _fontStyleSetting = "Font Style";
            _fontSizeSetting = "Size";
            _showMembersSetting = "Members";
            _turboWebOverlaySetting = "Turb-O-Web Overlay";
            _memberLabelSetting = "Member Label";
            _opaqueMemberLabelSetting = "Opaque Member Labels";
            _disableMemberLabelRotation = "Disable Member Label Rotation";
            _opaqueMetalMemberLabelSetting = "Opaque Metal Member Labels";
            _disableMetalMemberLabelRotation = "Disable Metal Member Label Rotation";
            _bracesSetting = "Braces";
            _jigReferenceMarkerSetting = "Jig reference marker";
            _pratchSetbackSetting = "Dim pratch joint setback";
            _pratchLengthSetting = "Dim pratch joint rake";
            _showUserDimensionSetting = "Dim user";
            _analogSetting = "Analog";
            // Angles and joint labels reuse their dimension display names as setting names, so one
            // string identifies both the setting and the dimension it keeps or removes.
            _anglesSetting = _anglesDimension;
            _bearingsSetting = "Bearings";
            _jointLabelsSetting = _jointLabelsDimension;
            _jointLabelPlatesSetting = "Joint Label plates";
            _topPlateLabelSetting = "GN plate size TC";
            _bottomPlateLabelSetting = "GN plate size BC";
            _plateDirectionsSetting = "Plate directions";
            _plateLocatorsSetting = "Plate locators";
            _plateOffsetsSetting = "Plate offsets";
            _roomHeightSetting = "Dim room height";
            _roomWidthSetting = "Dim room width";
            _spanAndOverhangsSetting = "Dim span+overhang";
            _bottomChordLengthSetting = "Dim bottom chords";
            _topChordLengthSetting = "Dim top chords";
            _topChordPanelSettings = "Dim TC panel";
            _bottomChordPanelSettings = "Dim BC panel";
            _rakedTCSetting = "Dim top rake";
            _chainedTCSetting = "Dim top rake chain";
            _rakedOverhangsSetting = "Dim overhang rake left and right";
            _drawingNotesSetting = "Drawing notes";
            _includeDrawingNotesInScalingSetting = "Drawing notes can affect scaling";
            _allowDrawingNotesToOverlapDimensionsSetting = "Drawing notes can overlap dimensions";
            _showCadObjectsSetting = "Structure CAD objects";
            _farMembersSetting = "Far members";
            _nearMembersSetting = "Near members";
            _farMetalMembersSetting = "Far metal members";
            _nearMetalMembersSetting = "Near metal members";
            _bottomChordJigPointsSetting = "Dim BC jig";
            _topChordJigPointsSetting = "Dim TC jig";
            _horizontalTopChordJigPointsSetting = "Dim Horiz. Only TC Jig";
            _showCompleteBottomChordJigPointsSetting = "Show BC Raking dimensions with Jig points";
            _showCompleteTopChordJigPointsSetting = "Show TC Raking dimensions with Jig points";
            _circledCamberSetting = "Circle camber instead of mm";
            _camberLabelsSetting = "Dim BC camber values";
            _camberLocationApexSetting = "Dim BC camber rel. to apex";
            _camberLocationOriginSetting = "Dim rel camber";
            _camberLocationYSetting = "Dim BC abs camber Y only";
            _nibSetting = "Dim nib";
            _actualSpanSetting = "Dim actual span";
            _beamPocketWidthSetting = "Dim beam pocket width";
            _beamPocketHeightSetting = "Dim beam pocket height";
            _jigHeightWithSpanSetting = "Show jig height with span";
            _pitchBreakHeightSetting = "Dim pitch break height";
            _leftVerticalSetting = "Vertical Dimensions - Left";
            _rightVerticalSetting = "Vertical Dimensions - Right";
            _showScaleSetting = "Scale Text";
            _platesSetting = "Plates";
            _showHangersSetting = "Hangers";
            _alwayShowAllHangersSetting = "Always show all hangers on elevation";
            _highPrecisionPitchOutputSetting = "Use precise angle output";
            _useItemSpecificColoursSetting = "Use item specific colours";
            _plateLabelLayoutModeSetting = "Plate label layout mode";
            _hangerLabelsSetting = "Hanger labels";
            _backHangersSetting = "Dim hangers all back";
            _frontHangersSetting = "Dim hangers all front";
            _bearingCentreSetting = "Dim bearings centre";
            _overallLengthSetting = "Dim overall";
            _overallHeightSetting = "Dim overall truss height";
            _marginSetting = "Margin";
            _scaleStringSetting = "Scale string";
            _scalesSetting = "Scales";
            _autoBigBearingSetting = "Bearing drawing style width limit";
            _beamPocketGapMinSetting = "Beam pocket width lower limit";
            _beamPocketGapMaxSetting = "Beam pocket width upper limit";
            _showStockLengthSetting = "Show stock length with Turb-O-Web labels";
            _showMitreValueAndTypeSetting = "Show mitre value with mitre type";
            _includeChordBrakeJointsSetting = "Include chord brake joints when adjusting Vertical Web jig location points";
            _bearingSimpleSetting = "Bearings_simple";
            _collisionBlocksSetting = "Collision Blocks";
            _horizontalFloorDetailsSetting = "Dim floor details horizontal";
            _verticalFloorDetailsSetting = "Dim floor details vertical";
            _hangersFittedBackSetting = "Dim hangers factory fitted back";
            _hangersFittedFrontSetting = "Dim hangers factory fitted front";
            _hangersNailBackSetting = "Dim hangers nail back";
            _hangersNailFrontSetting = "Dim hangers nail front";
            _hangersNoStdBackSetting = "Dim hangers non-std and non-ffit back";
            _hangerNoStdFrontSetting = "Dim hangers non-std and non-ffit front";
            _hangersStandardBackSetting = "Dim hangers standard back";
            _hangersStandardFrontSetting = "Dim hangers standard front";
            _holdDownsSetting = "Dim hold downs";
            _leftToRightRakeOverhangSetting = "Dim left to right overhang rake";
            _northlightOverhangSetting = "Dim northlight overhang";
            _webChainBCSetting = "Dim vertical web chain (along BC)";
            _webChainTCSetting = "Dim vertical web chain (along TC)";
            _drawjntLocatorsSetting = "Drawjnt locators";
            _drawjntOffsetsSetting = "Drawjnt offsets";
            _engineeringJointsSetting = "Engineering joints";
            _geometryCpeSetting = "Geometry Cpe";
            _holdDownLabelsSetting = "Holddown labels";
            _jigPuckBottomLeftSetting = "Jig puck bottom left revolutions";
            _jigPuckBottomRightSetting = "Jig puck bottom right revolutions";
            _jigPuckRevolutionsEjectorsSetting = "Jig puck revolutions - ejectors";
            _jigPuckRevolutionsRailsSetting = "Jig puck revolutions - rails";
            _jigPuckTopLeftSetting = "Jig puck top left revolutions";
            _jigPuckTopRightSetting = "Jig puck top right revolutions";
            _memberReferenceLineSetting = "Member reference lines";
            _mitreInfoSetting = "Mitre information. Front, Back or Double";
            _notesSetting = "Notes";
            _timberStatusSetting = "Timber status";
            _bearingSideSetting = "Dimension to bearing side";
            _rakedDimensionsFromApexSetting = "Measure Raking dimensions from Apex on cutoff trusses";
            _memberTextStyleSetting = "Member text style";
            _dimensionStyleOverridesSetting = "Style overrides";
            _hangerDimensionPositionsSetting = "Hanger Dimension Positions";
            _useLegacyScaleCalculation = "Use Legacy Scale Calculation";
            _bearingLabelsSetting = "Bearing labels";
            _bearingBlockVerticalSetting = "Dim bearing block height";
            _preferSingleLineLabelsSetting = "Prefer single line labels";
            // The jig puck display settings use short fixed names rather than phrases. These
            // strings are what GetSettingValue receives, so changing them changes which applied
            // values are found.
            _showJigPuckNegativeRevolutionsSetting = "ShowNegativRevs";
            _showJigPuckRailMarksSetting = "ShowPuckStartEnd";
            _showJigPuckRailLabelsSetting = "ShowRailNumbers";
            _jigPuckRevolutionsEjectorLabelsSetting = "ShowEjectorLabels";
            _showRevolutionLabelsOnSingleLineSetting = "Show revolution labels on single line";
            _useDefaultRevolutionLabelsLengthSetting = "WrapAtLineEnd";
            _jigPuckRevolutionLabelsLengthSetting = "DimLength";

            // Both enum scans run inside this override, which is created with the reporting
            // resource manager and disposed at the end of the block. The display names read here
            // become the dictionary keys and the choices offered by the settings.
            using (FrameImageResourceHelper.ResourceManagerOverride resourceOverride = new FrameImageResourceHelper.ResourceManagerOverride(
                   ReportingResourceHelper.GetResourceManager()))
            {
                _textStyles = new Dictionary<string, TextStyle>();
                foreach (NamedSelectFromValue namedValue in PropertyHelper.GetDisplayEnumValues(typeof(TextStyle)))
                {
                    // Dictionary.Add throws ArgumentException if two enum values share a display
                    // name. That would fail the type initializer, and the class would be unusable.
                    _textStyles.Add(namedValue.Name, (TextStyle)namedValue.Value);
                }

                _plateLabelLayoutModes = new Dictionary<string, PlateLabelLayoutMode>();
                foreach (NamedSelectFromValue namedValue in PropertyHelper.GetDisplayEnumValues(typeof(PlateLabelLayoutMode)))
                {
                    PlateLabelLayoutMode layoutMode = (PlateLabelLayoutMode)namedValue.Value;
                    // Records the display name of the Default mode so it can serve as the plate
                    // label layout setting's default value.
                    if (layoutMode == PlateLabelLayoutMode.Default)
                    {
                        _plateLabelLayoutDefaultMode = namedValue.Name;
                    }
                    _plateLabelLayoutModes.Add(namedValue.Name, layoutMode);
                }
            }

            // Define all the setting categories
            string categoryNameFont = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_TrussFont");
            // Category titles are read from resources once. They group the definitions, and
            // CompareDefinitionsByGroupAndName uses them, with the setting names, to set the final
            // order of the list.
            string categoryNameLayerItems = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_DisplaySetup");
            string categoryNameOptions = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_Options");
            string categoryNameReportDrawing = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_ReportDrawing");
            string categoryNameLayerItemsSetting = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_LayerItems");
            string categoryNameJigPuckDisplay = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_JigPuckDisplay");

            // Define all the runtime settings here since the settings are not imported in the database.
            _settingDefns = new List<CriSettingDefinition>();

            // font information
            _settingDefns.Add(new CriSettingDefinition(categoryNameFont, _fontSetting,
                ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_Font"), SettingValueType.Font, null, "Arial", null, null));
            // Font is a Font-typed definition with a default of Arial. Size is a plain string
            // whose default is point text. UpdateDiagramAppearance later writes both, unchanged,
            // to the default point style.
            AddStringSetting(categoryNameFont, _fontSizeSetting, "Size", "8pt", null);

            // Options
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._showCompleteTopChordJigPointsSetting, "ShowCompleteTCJig", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._showCompleteBottomChordJigPointsSetting, "ShowCompleteBCJig", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._circledCamberSetting, "CircleCamber", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._jigHeightWithSpanSetting, "SpanAndJigHeight", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._rakedDimensionsFromApexSetting, "RakedDimensionFromApex", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._showMitreValueAndTypeSetting, "ShowMitreValueAndType", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._alwayShowAllHangersSetting, "AlwaysShowAllHangers", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._highPrecisionPitchOutputSetting, "HighPrecisionPitchOutput", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._useItemSpecificColoursSetting, "UseItemSpecificColours", false);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._includeDrawingNotesInScalingSetting, "IncludeNotesInScaling", true);
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._allowDrawingNotesToOverlapDimensionsSetting, "AllowNotesToOverlapDimensions", true);
            // Empty defaults here mean the value was not supplied. UpdateLayerItems writes these
            // three limits to the style only when they are non-empty, so the style's own values
            // stay in place otherwise.
            AddStringSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._autoBigBearingSetting, "AutoBigBearingWidth", string.Empty, null);
            AddStringSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._beamPocketGapMinSetting, "BeamPocketGapMin", string.Empty, null);
            AddStringSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._beamPocketGapMaxSetting, "BeamPocketGapMax", string.Empty, null);
            // Passing the layout mode names as valid values limits the setting to those display
            // names. UpdateDiagramStyleEnumProperty maps the chosen name back to the enum and
            // leaves the style unchanged when the name is unknown.
            AddStringSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._plateLabelLayoutModeSetting, "PlateLabelLayoutMode", _plateLabelLayoutDefaultMode,
                             new List<string>(_plateLabelLayoutModes.Keys));
            AddBoolSetting(categoryNameOptions, RuntimeSettingsFrameImageCri._preferSingleLineLabelsSetting, "PreferSingleLineLabels", true);

            // Dimensioning
            AddBoolSetting(categoryNameLayerItems, RuntimeSettingsFrameImageCri._bearingSideSetting, "BearingSide", true);
            // The definition is kept so GetSettingDefinitions can refresh its choices later. Its
            // default is fixed now, at type initialization, from the global member text styles:
            // the preferred style if present, else the first style, else null.
            _memberTextStyleSettingDefinition = AddUpdatableStringSetting(categoryNameLayerItems, RuntimeSettingsFrameImageCri._memberTextStyleSetting, "MemberTextStyle", DefaultMemberTextStyleName(), AvailableMemberTextStyleNames());

            // Report
            AddBoolSetting(categoryNameReportDrawing, _showMembersSetting, "Members", true);
            AddBoolSetting(categoryNameReportDrawing, _turboWebOverlaySetting, "ShowTurboWebOverlay", true);
            AddBoolSetting(categoryNameReportDrawing, _memberLabelSetting, "MemberLabel", false);
            AddBoolSetting(categoryNameReportDrawing, _opaqueMemberLabelSetting, "MemberTextOpaque", true);
            AddBoolSetting(categoryNameReportDrawing, _disableMemberLabelRotation, "DisableMemberTextRotation", false);
            AddBoolSetting(categoryNameReportDrawing, _opaqueMetalMemberLabelSetting, "PosiStrutMemberTextOpaque", true);
            AddBoolSetting(categoryNameReportDrawing, _disableMetalMemberLabelRotation, "DisablePosiStrutMemberTextRotation", false);
            AddBoolSetting(categoryNameReportDrawing, _bracesSetting, "Braces", false);
            AddBoolSetting(categoryNameReportDrawing, _bearingsSetting, "Bearings", false);
            AddBoolSetting(categoryNameReportDrawing, _bearingLabelsSetting, "BearingLabels", false);
            AddBoolSetting(categoryNameReportDrawing, _bearingBlockVerticalSetting, "BearingBlockVertical", false);
            AddBoolSetting(categoryNameReportDrawing, _jigReferenceMarkerSetting, "JigReferenceMarker", false);
            AddBoolSetting(categoryNameReportDrawing, _analogSetting, "Analog", false);
            AddBoolSetting(categoryNameReportDrawing, _showUserDimensionSetting, "UserDimensions", false);
            AddBoolSetting(categoryNameReportDrawing, _drawingNotesSetting, "DrawingNotes", false);
            AddBoolSetting(categoryNameReportDrawing, _showCadObjectsSetting, "ShowCadObjects", false);
            AddBoolSetting(categoryNameReportDrawing, _nearMetalMembersSetting, "NearMetalMembers", false);
            AddBoolSetting(categoryNameReportDrawing, _farMetalMembersSetting, "FarMetalMembers", false);
            AddBoolSetting(categoryNameReportDrawing, _platesSetting, "Plates", false);
            AddBoolSetting(categoryNameReportDrawing, _showScaleSetting, "ShowScale", true);
            AddBoolSetting(categoryNameReportDrawing, _showHangersSetting, "Hangers", false);
            // The Angles and Nib entries pass the dimension name as their description key, so
            // their resource keys end in those names rather than in a separate key.
            AddBoolSetting(categoryNameReportDrawing, _anglesSetting, _anglesDimension, false);
            AddBoolSetting(categoryNameReportDrawing, _jointLabelsSetting, "JointLabels", false);
            AddBoolSetting(categoryNameReportDrawing, _jointLabelPlatesSetting, "JointLabelsPlates", false);
            AddBoolSetting(categoryNameReportDrawing, _topPlateLabelSetting, "PlateSizeTC", false);
            AddBoolSetting(categoryNameReportDrawing, _bottomPlateLabelSetting, "PlateSizeBC", false);
            AddBoolSetting(categoryNameReportDrawing, _plateDirectionsSetting, "PlateDirections", false);
            AddBoolSetting(categoryNameReportDrawing, _pratchSetbackSetting, "PratchSetback", false);
            AddBoolSetting(categoryNameReportDrawing, _pratchLengthSetting, "PratchRake", false);
            AddBoolSetting(categoryNameReportDrawing, _actualSpanSetting, "ActualSpan", false);
            AddBoolSetting(categoryNameReportDrawing, _beamPocketWidthSetting, "BeamPocketWidth", false);
            AddBoolSetting(categoryNameReportDrawing, _beamPocketHeightSetting, "BeamPocketHeight", false);
            AddBoolSetting(categoryNameReportDrawing, _spanAndOverhangsSetting, "SpanAndOverhang", false);
            AddBoolSetting(categoryNameReportDrawing, _bottomChordLengthSetting, "BottomChordLength", false);
            AddBoolSetting(categoryNameReportDrawing, _topChordLengthSetting, "TopChordsLength", false);
            AddBoolSetting(categoryNameReportDrawing, _rakedTCSetting, "TopRake", false);
            AddBoolSetting(categoryNameReportDrawing, _chainedTCSetting, "TopRakeChain", false);
            AddBoolSetting(categoryNameReportDrawing, _pitchBreakHeightSetting, "PitchBreakHeight", false);
            AddBoolSetting(categoryNameReportDrawing, _leftVerticalSetting, "LeftVertical", false);
            AddBoolSetting(categoryNameReportDrawing, _rightVerticalSetting, "RightVertical", false);
            AddBoolSetting(categoryNameReportDrawing, _bottomChordJigPointsSetting, "BottomChordJig", false);
            AddBoolSetting(categoryNameReportDrawing, _topChordJigPointsSetting, "TopChordJig", false);
            AddBoolSetting(categoryNameReportDrawing, _horizontalTopChordJigPointsSetting, "HorizontalOnlyTCJig", false);
            AddBoolSetting(categoryNameReportDrawing, _camberLabelsSetting, "CamberLabel", false);
            AddBoolSetting(categoryNameReportDrawing, _camberLocationApexSetting, "CamberRelApex", false);
            AddBoolSetting(categoryNameReportDrawing, _camberLocationOriginSetting, "CamberRelOrigin", false);
            AddBoolSetting(categoryNameReportDrawing, _camberLocationYSetting, "AbsCamberYOnly", false);
            AddBoolSetting(categoryNameReportDrawing, _roomWidthSetting, "RoomWidth", false);
            AddBoolSetting(categoryNameReportDrawing, _roomHeightSetting, "RoomHeight", false);
            AddBoolSetting(categoryNameReportDrawing, _hangerLabelsSetting, "HangerLabels", false);
            AddBoolSetting(categoryNameReportDrawing, _backHangersSetting, "BackHangers", false);
            AddBoolSetting(categoryNameReportDrawing, _frontHangersSetting, "FrontHangers", false);
            AddBoolSetting(categoryNameReportDrawing, _bearingCentreSetting, "BearingsCentre", false);
            AddBoolSetting(categoryNameReportDrawing, _overallLengthSetting, "OverallLength", false);
            AddBoolSetting(categoryNameReportDrawing, _overallHeightSetting, "OverallHeight", false);
            AddBoolSetting(categoryNameReportDrawing, _rakedOverhangsSetting, "OverhangRakeLeftAndRight", false);
            AddBoolSetting(categoryNameReportDrawing, _nibSetting, _nibDimension, false);
            AddBoolSetting(categoryNameReportDrawing, _plateLocatorsSetting, "PlateLocators", false);
            AddBoolSetting(categoryNameReportDrawing, _plateOffsetsSetting, "PlateOffsets", false);
            AddBoolSetting(categoryNameReportDrawing, _drawjntLocatorsSetting, "JointLocators", false);
            AddBoolSetting(categoryNameReportDrawing, _topChordPanelSettings, "TopChordPanel", false);
            AddBoolSetting(categoryNameReportDrawing, _bottomChordPanelSettings, "BottomChordPanel", false);
            AddBoolSetting(categoryNameReportDrawing, _timberStatusSetting, "TimberStatus", false);
            AddBoolSetting(categoryNameReportDrawing, _farMembersSetting, "FarMember", false);
            AddBoolSetting(categoryNameReportDrawing, _nearMembersSetting, "NearMember", false);
            AddBoolSetting(categoryNameReportDrawing, _northlightOverhangSetting, "NorthLightOverhang", false);
            AddBoolSetting(categoryNameReportDrawing, _mitreInfoSetting, "MitreInformation", false);
            AddBoolSetting(categoryNameReportDrawing, _horizontalFloorDetailsSetting, "FloorHorizontal", false);

            // Hangers
            AddBoolSetting(categoryNameReportDrawing, _hangersFittedBackSetting, "HangersFittedBack", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersFittedFrontSetting, "HangersFittedFront", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersNailBackSetting, "HangersNailBack", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersNailFrontSetting, "HangersNailFront", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersNoStdBackSetting, "HangersNonStandardBackNonFF", false);
            AddBoolSetting(categoryNameReportDrawing, _hangerNoStdFrontSetting, "HangersNonStandardFrontNonFF", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersStandardBackSetting, "HangersStandardBack", false);
            AddBoolSetting(categoryNameReportDrawing, _hangersStandardFrontSetting, "HangersStandardFront", false);
            AddBoolSetting(categoryNameReportDrawing, _holdDownsSetting, "HoldDown", false);
            AddBoolSetting(categoryNameReportDrawing, _holdDownLabelsSetting, "HoldDownLabels", false);

            // Vertical Webs
            AddBoolSetting(categoryNameReportDrawing, _webChainBCSetting, "WebChainBottomChord", false);
            AddBoolSetting(categoryNameReportDrawing, _webChainTCSetting, "WebChainTopChord", false);

            // Jig puck settings
            AddBoolSetting(categoryNameReportDrawing, _jigPuckBottomLeftSetting, "JigPuckBottomLeftRevolutions", false);
            AddBoolSetting(categoryNameReportDrawing, _jigPuckBottomRightSetting, "JigPuckBottomRightRevolutions", false);
            AddBoolSetting(categoryNameReportDrawing, _jigPuckRevolutionsEjectorsSetting, "JigPuckEjectors", false);
            AddBoolSetting(categoryNameReportDrawing, _jigPuckRevolutionsRailsSetting, "JigPuckRails", false);
            AddBoolSetting(categoryNameReportDrawing, _jigPuckTopLeftSetting, "JigPuckTopLeftRevolutions", false);
            AddBoolSetting(categoryNameReportDrawing, _jigPuckTopRightSetting, "JigPuckTopRightRevolutions", false);

            // Set up default style overrides for all the known overridable settings
            DimensionStyleOverrides defaultStyleOverride = new DimensionStyleOverrides();

            //Adding Holddown labels style because that is just a boolean and no style, we need to add this individual setting
            defaultStyleOverride.StyleOverrides.Add(new DimensionStyleOverride(_holdDownLabelsSetting));

            // Adding jig puck settings as dimension style overrides
            defaultStyleOverride.StyleOverrides.Add(new DimensionStyleOverride(_jigPuckBottomLeftSetting));
            // The hold-down labels and jig puck entries are the only overrides seeded here. The
            // object is then serialized with ToXml and becomes the default text value of the style
            // overrides definition built below.
            defaultStyleOverride.StyleOverrides.Add(new DimensionStyleOverride(_jigPuckBottomRightSetting));
            defaultStyleOverride.StyleOverrides.Add(new DimensionStyleOverride(_jigPuckRevolutionsEjectorsSetting));
            defaultStyleOverride.StyleOverrides.Add(new DimensionStyleOverride(_jigPuckRevolutionsRailsSetting));

            // Dimension style overrides
            var dimensionStyleOverridesSetting = new CriSettingDefinition(categoryNameLayerItems, _dimensionStyleOverridesSetting,
                ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_DimensionStyleOverrides"), SettingValueType.Text, null,
                        defaultStyleOverride.ToXml(), null, null)
            {
                DataProviderSetting = new DimensionStyleOverridesSetting(),
            };
            // The style overrides setting holds XML as plain text. Its DataProviderSetting
            // supplies the editor, merge and display logic. BuildDatabase parses the applied text
            // back with new DimensionStyleOverrides(string) and applies the overrides by setting
            // name.
            _settingDefns.Add(dimensionStyleOverridesSetting);

            // Hanger dimension positions
            var hangerDimensionPositions = new HangerDimensionPositions();
            // Hanger positions follow the same pattern: an empty HangerDimensionPositions is
            // serialized as the default XML. It is edited through HangerDimensionPositionsSetting
            // and parsed again in BuildDatabase before the hanger and hold-down dimensions are
            // updated.
            var hangerDimensionPositionsSettingDefinition = new CriSettingDefinition(categoryNameOptions, _hangerDimensionPositionsSetting,
                ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_HangerDimensionPositions"), SettingValueType.Text, null,
                        hangerDimensionPositions.ToXml(), null, null)
            {
                DataProviderSetting = new HangerDimensionPositionsSetting(),
            };
            _settingDefns.Add(hangerDimensionPositionsSettingDefinition);

            // Drawing
            AddStringSetting(categoryNameLayerItemsSetting, _marginSetting, "Margin", string.Empty, null);
            // The scale string default carries a %Scale% placeholder. UpdateLayerItems copies the
            // value unchanged into ScaleText, and BuildDatabase then blanks it if the scale is
            // hidden.
            AddStringSetting(categoryNameLayerItemsSetting, _scaleStringSetting, "ScaleString", "Scale 1:%Scale%", null);
            AddStringSetting(categoryNameLayerItemsSetting, _scalesSetting, "Scales", string.Empty, null);
            AddBoolSetting(categoryNameLayerItemsSetting, _useLegacyScaleCalculation, "UseLegacyScale", false);

            // Jig Puck Display
            AddBoolSetting(categoryNameJigPuckDisplay, _showJigPuckNegativeRevolutionsSetting, "ShowJigPuckNegativeRevolutions", false);
            AddBoolSetting(categoryNameJigPuckDisplay, _showJigPuckRailMarksSetting, "ShowJigPuckRailMarks", false);
            AddBoolSetting(categoryNameJigPuckDisplay, _showJigPuckRailLabelsSetting, "ShowJigPuckRailLabels", false);
            AddBoolSetting(categoryNameJigPuckDisplay, _jigPuckRevolutionsEjectorLabelsSetting, "ShowJigPuckEjectorLabels", false);
            AddBoolSetting(categoryNameJigPuckDisplay, _showRevolutionLabelsOnSingleLineSetting, "ShowRevolutionLabelsOnSingleLine", false);
            AddBoolSetting(categoryNameJigPuckDisplay, _useDefaultRevolutionLabelsLengthSetting, "UseDefaultRevolutionLabelsLength", false);
            // An integer setting whose default is 0. UpdateJigPuckSettings raises any applied
            // value below 10 to 10, so the default actually reaches the style as 10.
            AddIntegerSetting(categoryNameJigPuckDisplay, _jigPuckRevolutionLabelsLengthSetting, "JigPuckRevolutionLabelsLength", 0);

            // Runs after all supported settings are added and before the sort, so any
            // not-supported entries are sorted into place with the rest. It adds nothing unless
            // the user flag it checks on the security context is set.
            DefineNotSupportedSettings();

            // Sort the settings according to their Group name and Setting names
            _settingDefns.Sort(CriSettingsHelper.CompareDefinitionsByGroupAndName);
        }

        #endregion
        #region Other Functions

        /// <summary>
        /// Adds the fringe settings under the not-supported category, but only when the current
        /// user carries the security context flag checked below. It is called once, from the static
        /// constructor, so the user current at first use of the type decides whether these
        /// definitions exist for the rest of the process.
        /// </summary>
        private static void DefineNotSupportedSettings()
        {
            // By adding a {NotSupported} tag in front of the setting group name, this will instructs Spectra to tag these settings
            // with the {Cri_NotSupported} settings type. Old version of Spectra (7.1.8 and eariler) won't recognises this tag (and
            // basically won't display the settings). Hence this ensures that fringe settings for which LormeNix doesn't want to support
            // will not be exposed to the user.
            if (SecurityContext.Instance.IsLormeNixUser)
            {
                string categoryNotSupported = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Category_NotSupported");
                // Every entry below uses this single description key, so they all resolve the same
                // resource description.
                const string Cri_NotSupportedTag = "NotSupported";

                string defaultFontStyle = string.Empty;
                // Picks the display name mapped to TextStyle.Plain as the font style default. The
                // loop does not stop early, so if several names map to Plain, the last one
                // enumerated wins. With none, the default stays an empty string.
                foreach (string key in _textStyles.Keys)
                {
                    if (_textStyles[key] == TextStyle.Plain)
                    {
                        defaultFontStyle = key;
                    }
                }

                AddStringSetting(categoryNotSupported, _fontStyleSetting, Cri_NotSupportedTag, defaultFontStyle, new List<string>(_textStyles.Keys));
                AddBoolSetting(categoryNotSupported, _showStockLengthSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _includeChordBrakeJointsSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _bearingSimpleSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _collisionBlocksSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _verticalFloorDetailsSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _leftToRightRakeOverhangSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _drawjntOffsetsSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _engineeringJointsSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _geometryCpeSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _memberReferenceLineSetting, Cri_NotSupportedTag, false);
                AddBoolSetting(categoryNotSupported, _notesSetting, Cri_NotSupportedTag, false);
            }
        }

        /// <summary>
        /// Adds the bool setting.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="descriptionKey">The description key.</param>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        private static void AddBoolSetting(string categoryName, string settingName, string descriptionKey, bool defaultValue)
        {
            // The resource key is the fixed prefix plus descriptionKey. The description is looked
            // up once, here, and stored in the definition.
            string description = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_" + descriptionKey);
            // Boolean definitions carry no valid-value list. Every helper here passes the two
            // trailing constructor arguments as null.
            _settingDefns.Add(new CriSettingDefinition(categoryName, settingName,
                       description, SettingValueType.Boolean, null, defaultValue.ToString(), null, null));
        }

        /// <summary>
        /// Adds the string setting.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="descriptionKey">The description key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="validValues">The valid values.</param>
        private static void AddStringSetting(string categoryName, string settingName, string descriptionKey,
                        string defaultValue, List<string> validValues)
        {
            // A null validValues leaves the string free-form, while a list restricts the choice to
            // its entries, as used for the plate label layout and font style settings.
            string description = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_" + descriptionKey);
            _settingDefns.Add(new CriSettingDefinition(categoryName, settingName,
                        description, SettingValueType.String, validValues, defaultValue, null, null));
        }

        /// <summary>
        /// Same as AddStringSetting, but it returns the definition it registered. The caller can
        /// then keep it and replace its SelectFromValues later.
        /// </summary>
        private static CriSettingDefinition AddUpdatableStringSetting(string categoryName, string settingName, string descriptionKey,
                        string defaultValue, List<string> validValues)
        {
            string description = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_" + descriptionKey);
            var definition = new CriSettingDefinition(categoryName, settingName, description, SettingValueType.String, validValues, defaultValue, null, null);
            _settingDefns.Add(definition);
            return definition;
        }

        /// <summary>
        /// Adds the integer setting.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="descriptionKey">The description.</param>
        /// <param name="defaultValue">The default value.</param>
        private static void AddIntegerSetting(string categoryName, string settingName, string descriptionKey,
                        int defaultValue)
        {
            // The default is stored as its decimal text; the revolution label length default 0
            // becomes "0".
            string description = ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_SettingDescription_" + descriptionKey);
            _settingDefns.Add(new CriSettingDefinition(categoryName, settingName,
                           description, SettingValueType.Integer, null, defaultValue.ToString(), null, null));
        }

        /// <summary>
        ///  Gets the default member text style to use in the CRI.
        /// </summary>
        private static string DefaultMemberTextStyleName()
        {
            // Use LormeNix Standard as default if it exists, otherwise use the first available
            string firstFoundMemberTextStyleName = null;
            // Scans the global member text styles in their stored order. It returns as soon as a
            // display name equals the preferred name (an exact, case-sensitive match), otherwise
            // the first style seen, and null when there are no styles.
            foreach (MemberTextStyle memberTextStyle in FrameImageSettingsManager.FrameImageSettings.MemberTextStyles)
            {
                // Store the first one found if none are set yet
                if (firstFoundMemberTextStyleName == null)
                {
                    firstFoundMemberTextStyleName = memberTextStyle.DisplayName;
                }

                // Bail early if possible
                if (memberTextStyle.DisplayName == "LormeNix Standard")
                {
                    return memberTextStyle.DisplayName;
                }
            }

            // Need to return something so just return the first one found
            return firstFoundMemberTextStyleName;
        }

        /// <summary>
        /// Gets the available member text style names.
        /// </summary>
        private static List<string> AvailableMemberTextStyleNames()
        {
            // Collects the display names of the current global styles. It is called at type
            // initialization and on every GetSettingDefinitions call, so styles added later appear
            // as choices.
            var memberTextStyleNames = new List<string>();
            foreach (MemberTextStyle memberTextStyle in FrameImageSettingsManager.FrameImageSettings.MemberTextStyles)
            {
                memberTextStyleNames.Add(memberTextStyle.DisplayName);
            }

            // Sorted with the default string comparer, so the order of choices does not depend on
            // the order the styles are stored in.
            memberTextStyleNames.Sort(); // Sort for a nice UI
            return memberTextStyleNames;
        }

        /// <summary>
        ///  Look up the member text style with given name.
        /// </summary>
        private static MemberTextStyle LookupMemberTextStyle(string memberTextStyleName)
        {
            // Finds the first style whose display name equals the given name exactly, or returns
            // null. BuildDatabase treats null as "leave the style's MemberTextStyle as it is", so
            // a renamed or deleted style falls back silently.
            foreach (MemberTextStyle memberTextStyle in FrameImageSettingsManager.FrameImageSettings.MemberTextStyles)
            {
                if (memberTextStyle.DisplayName == memberTextStyleName)
                {
                    return memberTextStyle;
                }
            }

            // Nope!
            return null;
        }

        /// <summary>
        /// Gets the selection description for this CRI.
        /// </summary>
        /// <param name="frameData"></param>
        /// <param name="runtimeParameters">The runtime parameters.</param>
        /// <returns>The selection for this CRI.</returns>
        protected override DiagramSelection GetSelection(IFrameDimensionInfo frameData, IDictionary<string, object> runtimeParameters)
        {
            // The selection always targets frames and carries the frame data; runtimeParameters is
            // not read.
            return new DiagramSelection(DiagramFocus.Frames, frameData);
        }

        /// <summary>
        /// Defines the CRI output format to be used by the CRI.
        /// </summary>
        /// <param name="drawingArea">The drawing area to be assumed by the CRI.</param>
        /// <param name="units">The curent service which models the default display units.</param>
        /// <param name="runtimeParameters">Dictionary containing the run-time parameters that were specified by the
        ///  calling application with the name specified.</param>
        /// <param name="diagramStyleId">The current diagram style.</param>
        /// <param name="frameData">The data for the current frame to be used by the CRI.</param>
        /// <returns>A <see cref="FrameOutputContext"/></returns>
        protected override FrameOutputContext DefineOutputData(Rectangle drawingArea, ICriUnitsService units,
            IDictionary<string, object> runtimeParameters, Guid diagramStyleId, IFrameDimensionInfo frameData)
        {
            // Builds a modified clone of the global frame settings for this style and frame, then
            // wraps it in a full image output sized to the drawing area. The units service is
            // passed through; runtimeParameters is not read here.
            FrameSettings frameSettings = BuildDatabase(diagramStyleId, frameData);
            return InteractionHelper.CreateFrameOutputContext(
                new ImageOutput(OutputMode.Full, drawingArea), frameSettings, units, string.Empty);
        }

        /// <summary>
        /// Creates the design properties.
        /// </summary>
        /// <returns>Returns the CRI Properties</returns>
        protected override BaseCriProperties CreateDesignProperties()
        {
            // Design-time properties are the base frame image CRI properties; this class adds
            // nothing of its own to them.
            return new BaseFrameImageCriProperties();
        }

        /// <summary>
        /// Draws the design time image.
        /// </summary>
        /// <param name="width">The width of the control area.</param>
        /// <param name="height">The height of the control area.</param>
        /// <param name="isGalleryImage">Flag indicating whether it is for a toolkit gallery or not.</param>
        /// <returns>The Drawing with the design time image.</returns>
        protected override Drawing DrawDesignTimeImage(double width, double height, bool isGalleryImage)
        {
            // Draws a fixed placeholder rather than real frame data: a filled rectangle, with a
            // border only when the image is not for the gallery, and a flat truss drawn inside and
            // clipped to it.
            DrawingVisual visual = new DrawingVisual();
            Pen pen = null;
            using (DrawingContext dc = visual.RenderOpen())
            {
                Rect rect = new Rect(0, 0, width, height);
                // Gallery images keep a null pen, so DrawRectangle only fills the rectangle and
                // draws no border.
                if (!isGalleryImage)
                {
                    pen = new Pen(Brushes.Chartreuse, 3);
                    // Freezing makes the pen and, below, the finished drawing unmodifiable WPF
                    // objects that may be used from other threads.
                    pen.Freeze();
                }

                dc.DrawRectangle(Brushes.BlanchedAlmond, pen, rect);
                // The clip keeps the truss inside the rectangle. The matching Pop must come before
                // the drawing context is disposed.
                dc.PushClip(new RectangleGeometry(rect));

                // Draw a flat truss.
                PlaceHolderImageHelper.DrawFink(dc, new Rectangle(0, 0, width, height),
                                PlaceHolderImageHelper.DarkWoodBrush, null, null, null);

                dc.Pop();
            }

            // The DrawingVisual's content is taken as a DrawingGroup once the context is closed,
            // so the rendering above is complete by then.
            DrawingGroup drawingGroup = visual.Drawing;
            drawingGroup.Freeze();

            return drawingGroup;
        }

        #endregion

        #region ICriSettingsManager Implementation

        /// <summary>
        /// Gets the CRI setting description.
        /// </summary>
        /// <returns>Returns the CRI Description</returns>
        public string GetCriDescription()
        {
            return ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_CriSettingsDescription");
        }

        /// <summary>
        /// Gets the setting definition.
        /// </summary>
        /// <returns>Returns the the CRI Setting Definitions list.</returns>
        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            // Update the member text style definition with the latest values, if needed, before returning
            if (_memberTextStyleSettingDefinition != null)
            {
                // Refreshes the member text style choices from the global styles on each call,
                // because the definition list is built only once. Only the choices change; the
                // default picked at type initialization stays.
                _memberTextStyleSettingDefinition.SelectFromValues = AvailableMemberTextStyleNames();
            }

            // Returns the shared static list itself, not a copy. Any change a caller makes to the
            // list or to its definitions is seen by every instance.
            return _settingDefns;
        }

        /// <summary>
        /// Applies the settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void ApplySettings(Dictionary<string, object> settings)
        {
            // Stores the dictionary reference without copying it. BuildDatabase reads it through
            // GetSettingValue, so this must be called before output is defined.
            _settings = settings;
        }

        #endregion

        #region Dimension Methods
        /// <summary>
        /// Removes each listed instance from the set's Dimensions. Callers pass lists from
        /// FindDimensionInstancesByName after taking out any instance they mean to keep, so
        /// whatever is still in the list is dropped.
        /// </summary>
        private void RemoveInstances(DimensionSet dimensionSet, ICollection<DimensionInstance> instancesToRemove)
        {
            foreach (DimensionInstance instance in instancesToRemove)
            {
                dimensionSet.Dimensions.Remove(instance);
            }
        }

        /// <summary>
        /// A guard that either throws or returns true; it never returns false. Placed after a
        /// setting test with &amp;&amp;, it runs, and so can throw, only when that setting is on.
        /// Callers using it as a condition enter their block only when the list has instances;
        /// otherwise the build stops with an error naming the dimension and the setting.
        /// </summary>
        private bool ValidInstancesCollectionPopulated(List<DimensionInstance> instances, string settingName, string dimensionName)
        {
            if (instances == null ||
    instances.Count < 1)
            {
                throw new Exception(
                    string.Format(ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_ErrorFormat_DimensionNotFound"), dimensionName, settingName));
            }

            return true;
        }

        /// <summary>
        /// Returns a new list of every instance whose definition display name equals the given
        /// name, comparing upper-cased copies so case is ignored. Because the list is separate,
        /// callers can later remove its instances from the set safely. A null set yields an empty
        /// list, which the guard above rejects.
        /// </summary>
        private List<DimensionInstance> FindDimensionInstancesByName(string name, DimensionSet dimensionSet)
        {
            List<DimensionInstance> instances = new List<DimensionInstance>();
            string nameUsed = name.ToUpperInvariant();

            if (dimensionSet != null)
            {
                foreach (DimensionInstance instance in dimensionSet.Dimensions)
                {
                    if (instance.Definition.DisplayName.ToUpperInvariant() == nameUsed)
                    {
                        instances.Add(instance);
                    }
                }
            }

            return instances;
        }

        /// <summary>
        /// Updates the floor set. The two vertical web chain dimensions are shown or removed, then
        /// floor horizontal and beam pocket dimensions are generated from the raked overhang
        /// template found in the cross-brace set. With no floor set, enabling a web chain setting
        /// throws, while disabling it does nothing because the list to remove is empty.
        /// </summary>
        private void UpdateFloorDimensions(DimensionSet floorDimensionSet, DiagramStyle diagramStyle,
                                                    FrameSettings frameSettings, DimensionInstance overhangInstance,
            DimensionStyleOverrides styleOverrides)
        {
            UpdateDimensionInstance(_webChainBCSetting, _webChainBCDimension, floorDimensionSet, styleOverrides);
            UpdateDimensionInstance(_webChainTCSetting, _webChainTCDimension, floorDimensionSet, styleOverrides);

            UpdateFloorHorizontalDimensions(floorDimensionSet, frameSettings, overhangInstance, styleOverrides);
            UpdateBeamPocketDimensions(floorDimensionSet, diagramStyle, frameSettings, overhangInstance, styleOverrides);
        }

        /// <summary>
        /// Show-or-remove for a simple dimension. When the boolean setting is on, at least one
        /// instance with the display name must exist and all of them get the setting's style
        /// override. When it is off, all of them are removed from the set.
        /// </summary>
        private void UpdateDimensionInstance(string settingName, string dimensionName, DimensionSet dimensionSet,
            DimensionStyleOverrides styleOverrides)
        {
            List<DimensionInstance> instances = FindDimensionInstancesByName(dimensionName, dimensionSet);

            bool showDimension = (bool)CriSettingsHelper.GetSettingValue(settingName, _settings, _settingDefns);

            if (showDimension)
            {
                ValidInstancesCollectionPopulated(instances, settingName, dimensionName);
                ApplyDimensionStyleOverride(settingName, styleOverrides, instances.ToArray());
            }
            else
            {
                RemoveInstances(dimensionSet, instances);
            }
        }

        /// <summary>
        /// Hanger variant of UpdateDimensionInstance. Before the style override,
        /// ApplyDimensionPositions applies any location, offset or priority configured for this
        /// setting name.
        /// </summary>
        private void UpdateHangerDimensionInstance(string settingName, string dimensionName, DimensionSet dimensionSet,
            HangerDimensionPositions dimensionPositions, DimensionStyleOverrides styleOverrides)
        {
            List<DimensionInstance> instances = FindDimensionInstancesByName(dimensionName, dimensionSet);

            bool showDimension = (bool)CriSettingsHelper.GetSettingValue(settingName, _settings, _settingDefns);
            if (showDimension)
            {
                ValidInstancesCollectionPopulated(instances, settingName, dimensionName);
                ApplyDimensionPositions(settingName, dimensionPositions, instances.ToArray());
                ApplyDimensionStyleOverride(settingName, styleOverrides, instances.ToArray());
            }
            else
            {
                RemoveInstances(dimensionSet, instances);
            }
        }

        /// <summary>
        /// Applies the position configured for the setting to each instance. Whether or not a
        /// position is configured, every instance ends with the architectural stroke end style.
        /// </summary>
        private void ApplyDimensionPositions(string settingName, HangerDimensionPositions dimensionPositions,
            DimensionInstance[] instances)
        {
            HangerDimensionPosition hangerDimensionPosition;
            if (dimensionPositions.TryGetPopulatedHangerDimensionPosition(settingName, out hangerDimensionPosition))
            {
                DimensionOrientation? dimensionOrientation = null;
                if (hangerDimensionPosition.Location.HasValue)
                {
                    // Left maps to Left orientation and Top to Top, while Right and any other
                    // value map to Bottom.
                    switch (hangerDimensionPosition.Location.Value)
                    {
                        case HangerDimensionPosition.HangerLocation.Left:
                            dimensionOrientation = DimensionOrientation.Left;
                            break;
                        case HangerDimensionPosition.HangerLocation.Right:
                        default:
                            dimensionOrientation = DimensionOrientation.Bottom;
                            break;
                        case HangerDimensionPosition.HangerLocation.Top:
                            dimensionOrientation = DimensionOrientation.Top;
                            break;
                    }
                }

                foreach (DimensionInstance instance in instances)
                {
                    // With a configured location, the orientation is written to the instance.
                    // Without one, it is read from the instance, with Bottom as the fallback, only
                    // to decide whether the offset or the priority applies.
                    if (dimensionOrientation.HasValue)
                    {
                        instance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), dimensionOrientation.Value);
                    }
                    else
                    {
                        dimensionOrientation = instance.Properties.GetEnumPropertyValue<DimensionOrientation>(
                            nameof(DimensionInstance.Orientation), DimensionOrientation.Bottom);
                    }

                    // Top placement uses the offset as InternalShiftY and ignores the priority.
                    // Other placements use the priority and ignore the offset. An empty offset
                    // leaves the shift unchanged.
                    if (dimensionOrientation == DimensionOrientation.Top)
                    {
                        if (!string.IsNullOrEmpty(hangerDimensionPosition.Offset))
                        {
                            instance.Properties.SetPropertyValue(nameof(DimensionInstance.InternalShiftY), hangerDimensionPosition.Offset);
                        }
                    }
                    else if (hangerDimensionPosition.Priority.HasValue)
                    {
                        instance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), hangerDimensionPosition.Priority.Value);
                    }

                    instance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArchitecturalStroke);
                }
            }
            else
            {
                foreach (DimensionInstance instance in instances)
                {
                    instance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArchitecturalStroke);
                }
            }
        }

        /// <summary>
        /// Casts the setting value to bool. A value that is not a boolean throws
        /// InvalidCastException here and stops the build.
        /// </summary>
        private void UpdateDiagramStyleBoolProperty(string settingName, string propertyName, DiagramStyle diagramStyle)
        {
            var value = (bool)CriSettingsHelper.GetSettingValue(settingName, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue(propertyName, value);
        }

        /// <summary>
        /// Looks the chosen display name up in the supplied map and writes the enum's ToString name
        /// to the property. An unknown name leaves the property as it was, and a null name would
        /// make TryGetValue throw.
        /// </summary>
        private void UpdateDiagramStyleEnumProperty<T>(string settingName, string propertyName, DiagramStyle diagramStyle, Dictionary<string, T> values)
        where T : System.Enum
        {
            string key = (string)CriSettingsHelper.GetSettingValue(settingName, _settings, _settingDefns);
            if (values.TryGetValue(key, out T value))
            {
                diagramStyle.StyleProperties.SetPropertyValue(propertyName, value.ToString());
            }
        }

        /// <summary>
        /// Clones the template's definition, renames it, calls SaveAs and inserts it into
        /// frameSettings. Callers then clear and refill its Points before creating the instance.
        /// </summary>
        private static DimensionDefinition CreateDimensionDefinition(DimensionInstance originalInstance, string newDefinitionName, FrameSettings frameSettings)
        {
            DimensionDefinition newDefinition = originalInstance.Definition.Clone() as DimensionDefinition;
            newDefinition.DisplayName = newDefinitionName;
            newDefinition.SaveAs();
            frameSettings.InsertEntity(newDefinition);

            return newDefinition;
        }

        /// <summary>
        /// Clones the template instance, calls SaveAs, passes the new definition to
        /// frameSettings.UpdateEntity and points the clone at that definition. Callers edit the
        /// definition's points between CreateDimensionDefinition and this call, so UpdateEntity
        /// receives the finished definition.
        /// </summary>
        private static DimensionInstance CreateDimensionInstance(DimensionInstance originalInstance, DimensionDefinition newDefinition, FrameSettings frameSettings)
        {
            DimensionInstance newInstance = originalInstance.Clone() as DimensionInstance;
            newInstance.SaveAs();
            frameSettings.UpdateEntity(newDefinition);
            newInstance.Definition = newDefinition;

            return newInstance;
        }

        /// <summary>
        /// Always throws a formatted exception naming the dimension. Callers that test a point for
        /// null rely on it to stop before the null point is used.
        /// </summary>
        private static void CreateDimensionNotCorrectException(string dimensionName)
        {
            throw new Exception(
                string.Format(ReportingResourceHelper.GetResourceString("RuntimeSettingsCri_Error_DimensionNotCorrectFormat"), dimensionName));
        }

        #endregion

        #region Setting Methods

        #region Data Creation Methods

        /// <summary>
        /// Every edit goes to the object returned by Clone, which is what this method returns. If
        /// no diagram style has the given id, the clone comes back with no setting applied.
        /// </summary>
        private FrameSettings BuildDatabase(Guid diagramStyleId, IFrameDimensionInfo frameData)
        {
            FrameSettings frameSettings = FrameImageSettingsManager.FrameImageSettings.Clone() as FrameSettings;

            if (frameSettings.TryGetEntity(typeof(DiagramStyle), diagramStyleId, out SettingEntity entity))
            {
                DiagramStyle diagramStyle = entity as DiagramStyle;
                DimensionPointStyle pointStyle = frameSettings.DefaultPointStyle;

                DimensionSet crossBraceDimensionSet = null;
                DimensionSet floorDimensionSet = null;

                // Get the dimension sets
                foreach (DimensionSet currentDimensionSet in diagramStyle.DimensionSets)
                {
                    // Keeps one cross-brace set and one floor application set. If several match,
                    // the last one enumerated wins; sets of other types are ignored and stay as
                    // they are.
                    switch (currentDimensionSet.SetType)
                    {
                        case DimensionSetType.CrossBrace:
                            crossBraceDimensionSet = currentDimensionSet;
                            continue;

                        //For Floors we need to find the correct dimension set that is appropriate to the floor type.
                        case DimensionSetType.TrussApplication:
                            if (currentDimensionSet.TrussApplication == TrussApplicationType.Floor)
                            {
                                floorDimensionSet = currentDimensionSet;
                            }
                            continue;
                    }
                }

                // From here on, order matters: later steps read values or instances that earlier
                // steps left behind. For example, UpdateLayerItems writes ScaleText before the
                // scale block may blank it, and the nib and raked overhang steps supply the
                // templates the floor updates need.
                UpdateDiagramAppearance(pointStyle);
                UpdateLayerItems(crossBraceDimensionSet, diagramStyle);
                UpdateMembers(crossBraceDimensionSet, diagramStyle);

                // If Jig reference markers have been specified, ensure they have an appropriate size
                var showJigReferenceMarker = (bool)CriSettingsHelper.GetSettingValue(_jigReferenceMarkerSetting, _settings, _settingDefns);
                // The flag is always written. Showing the marker also fills JigReferencePointSize
                // with the default size when the style has it blank; an existing size is kept.
                diagramStyle.StyleProperties.SetPropertyValue("ShowJigReferencePoint", showJigReferenceMarker);
                if (showJigReferenceMarker && string.IsNullOrWhiteSpace(diagramStyle.StyleProperties.GetStringPropertyValue("JigReferencePointSize")))
                {
                    diagramStyle.StyleProperties.SetPropertyValue("JigReferencePointSize", _defaultSizeInPoints);
                }

                // Since it's been hard to find all the places (e.g., create CRIs) where we should be setting the "ScaleText" 
                // when the ShowScale option is changed, we decided to handle it here. Otherwise, we would have to go through different scenarios of diagrams 
                // containing differing settings: Using a Diagram Specs with showScale=True   X   Cynthia configured with showScale=True  X  Cynthia configured with showScale=False, ect.
                var showScale = (bool)CriSettingsHelper.GetSettingValue(_showScaleSetting, _settings, _settingDefns);
                // Hiding the scale replaces the ScaleText that UpdateLayerItems just wrote from
                // the scale string, and a 0pt size also hides it. Showing the scale keeps the
                // style's text size unless that is blank, in which case 12pt is used.
                if (!showScale)
                {
                    diagramStyle.StyleProperties.SetPropertyValue("ScaleText", string.Empty);

                    // make sure we are hiding the scale note in Spectra or HyPlanner
                    diagramStyle.StyleProperties.SetPropertyValue("ScaleTextSize", "0pt");
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(diagramStyle.StyleProperties.GetStringPropertyValue("ScaleTextSize")))
                    {
                        // set to default size if "ScaleText" is empty
                        diagramStyle.StyleProperties.SetPropertyValue("ScaleTextSize", _defaultTextSizeInPoints);
                    }
                }

                // Use Legacy Scale Calculation
                UpdateDiagramStyleBoolProperty(_useLegacyScaleCalculation, "UseLegacyScaleCalculation", diagramStyle);

                // Member text style and opacity: The member text style determines whehter labels have an opaque background or not,
                // and if they are drawn above (like Truss Spectrum's SingleLabel member text style) or below members,
                // and influences the direction of the text - horizontal or tangential
                var memberTextStyle = LookupMemberTextStyle((string)CriSettingsHelper.GetSettingValue(_memberTextStyleSetting, _settings, _settingDefns));
                // An unknown or deleted style name yields null, which leaves the style's current
                // member text style in place.
                if (memberTextStyle != null)
                {
                    // The style is stored by its Id, not its display name, so a later rename does
                    // not break the reference.
                    diagramStyle.StyleProperties.SetPropertyValue(nameof(DiagramStyle.MemberTextStyle), memberTextStyle.Id);
                }

                // Triggered Settings
                UpdateUserOptions(diagramStyle);
                UpdateBraces(diagramStyle);
                UpdateTimberStatus(diagramStyle);
                // Physical bearings and the analog display are plain one-to-one flags.
                UpdateDiagramStyleBoolProperty(_bearingsSetting, "ShowPhysicalBearings", diagramStyle);
                UpdateDiagramStyleBoolProperty(_analogSetting, "ShowAnalog", diagramStyle);

                // Draw notes
                UpdateDiagramStyleBoolProperty(_drawingNotesSetting, "DisplayDrawingNotes", diagramStyle);
                UpdateDiagramStyleBoolProperty(_includeDrawingNotesInScalingSetting, "IncludeNotesInScaling", diagramStyle);
                UpdateDiagramStyleBoolProperty(_allowDrawingNotesToOverlapDimensionsSetting, "AllowNotesToOverlapDimensions", diagramStyle);
                UpdateDiagramStyleBoolProperty(_showCadObjectsSetting, "ShowCadObjects", diagramStyle);

                // Posistruts
                // Far side posistruts and near side posistruts are xxx-or relationship in Cynthia.
                UpdateDiagramStyleBoolProperty(_farMetalMembersSetting, "ShowFarSidePosiStruts", diagramStyle);
                UpdateDiagramStyleBoolProperty(_nearMetalMembersSetting, "ShowNearSidePosiStruts", diagramStyle);

                // For CRIs, we always want dotted lines for the far posistruts because that's unambiguous and maintains backwards compatibility with CRIs made with earlier versions.
                diagramStyle.StyleProperties.SetPropertyValue("UseDottedLineForFarPosiStruts", true);

                // Again for backwards compatibility, we want the posistrut hatch fill to match the member hatch fill.
                diagramStyle.StyleProperties.SetPropertyValue("HatchFillMatchingPosiStruts", true);

                // Datums: Jigplate / Vertical jigpoints
                UpdateDiagramStyleBoolProperty(_platesSetting, "ShowPlates", diagramStyle);

                // The hanger, precision, plate teeth, offset and single-line label flags are each
                // copied straight onto a property of a different name.
                UpdateDiagramStyleBoolProperty(_showHangersSetting, "ShowHangers", diagramStyle);
                UpdateDiagramStyleBoolProperty(_alwayShowAllHangersSetting, "AlwaysShowAllHangers", diagramStyle);
                UpdateDiagramStyleBoolProperty(_highPrecisionPitchOutputSetting, "HighPrecisionPitchOutput", diagramStyle);
                UpdateDiagramStyleBoolProperty(_plateDirectionsSetting, "ShowPlateTeeth", diagramStyle);
                UpdateDiagramStyleBoolProperty(_plateOffsetsSetting, "ShowOffsetDim", diagramStyle);
                UpdateDiagramStyleBoolProperty(_preferSingleLineLabelsSetting, "PreferSingleLineLabels", diagramStyle);

                // The setting is the positive "use item specific colours", so the property
                // receives its negation. The default of false means item colours are ignored.
                bool ignoreItemSpecificColours = !(bool)CriSettingsHelper.GetSettingValue(_useItemSpecificColoursSetting, _settings, _settingDefns);
                diagramStyle.StyleProperties.SetPropertyValue("IgnoreItemSpecificColours", ignoreItemSpecificColours);

                // Triggered by bool values
                bool showPlateLocatorSymbols  = (bool)CriSettingsHelper.GetSettingValue(_plateLocatorsSetting, _settings, _settingDefns);
                // Plate locators on select the circle symbol and turn on offset origins; off
                // selects no symbol and turns them off. BlowupNodeSize gets the 3pt default only
                // when the style has it blank.
                PlateReferenceSymbol plateLocatorsValue = showPlateLocatorSymbols ? PlateReferenceSymbol.Circle : PlateReferenceSymbol.NoSymbol;
                diagramStyle.StyleProperties.SetPropertyValue(nameof(DiagramStyle.BlowupNodeSymbol), plateLocatorsValue);

                diagramStyle.StyleProperties.SetPropertyValue("ShowOffsetOrigins", showPlateLocatorSymbols);
                if (showPlateLocatorSymbols && string.IsNullOrWhiteSpace(diagramStyle.StyleProperties.GetStringPropertyValue("BlowupNodeSize")))
                {
                    diagramStyle.StyleProperties.SetPropertyValue("BlowupNodeSize", _referencePointSizeInPoints);
                }

                bool showDrawjntLocatorSymbols = (bool)CriSettingsHelper.GetSettingValue(_drawjntLocatorsSetting, _settings, _settingDefns);
                // Joint locators work the same way but use the cross symbol and
                // OffsetJointRefSize.
                PlateReferenceSymbol offsetJointValue = showDrawjntLocatorSymbols ? PlateReferenceSymbol.Cross : PlateReferenceSymbol.NoSymbol;
                diagramStyle.StyleProperties.SetPropertyValue(nameof(DiagramStyle.OffsetJointRefSymbol), offsetJointValue);
                if (showDrawjntLocatorSymbols && string.IsNullOrWhiteSpace(diagramStyle.StyleProperties.GetStringPropertyValue("OffsetJointRefSize")))
                {
                    diagramStyle.StyleProperties.SetPropertyValue("OffsetJointRefSize", _referencePointSizeInPoints);
                }

                // Jig puck flags are written before the dimension work and do not depend on any
                // dimension instance.
                UpdateJigPuckSettings(diagramStyle);

                // Both XML settings are parsed once here and shared by every dimension update
                // below. The parsed overrides are also stored back on the style before it is
                // saved.
                DimensionStyleOverrides styleOverrides = new DimensionStyleOverrides((string)CriSettingsHelper.GetSettingValue(_dimensionStyleOverridesSetting, _settings, _settingDefns));
                HangerDimensionPositions hangerDimensionPositions = new HangerDimensionPositions((string)CriSettingsHelper.GetSettingValue(_hangerDimensionPositionsSetting, _settings, _settingDefns));

                // These steps edit the cross-brace set in place. Most call
                // ValidInstancesCollectionPopulated, so an enabled setting whose named dimension
                // is missing, or a null cross-brace set, throws and aborts the build.
                UpdateAngles(crossBraceDimensionSet, diagramStyle, styleOverrides);
                UpdateJointAndPlateLabels(crossBraceDimensionSet, diagramStyle, frameSettings, styleOverrides);
                UpdatePratchLength(crossBraceDimensionSet, frameSettings, styleOverrides);
                UpdatePratchSetback(crossBraceDimensionSet, frameSettings, styleOverrides);
                // Bearing block heights are built from the Height instance before
                // UpdateLeftDimensions, which removes that instance when left verticals are off;
                // reversing the two would lose the template.
                UpdateBearingBlockDimensions(crossBraceDimensionSet, frameSettings, styleOverrides);
                UpdateLeftDimensions(crossBraceDimensionSet, styleOverrides);
                UpdateJigDimensions(crossBraceDimensionSet, diagramStyle, frameSettings, styleOverrides);
                UpdateHangerDimensions(crossBraceDimensionSet, frameSettings, hangerDimensionPositions, styleOverrides);
                UpdateSpanDimensions(crossBraceDimensionSet, diagramStyle, styleOverrides);
                UpdateBearingDimensions(crossBraceDimensionSet, styleOverrides);

                UpdateRakedDimensions(crossBraceDimensionSet, frameData, frameSettings, styleOverrides);
                UpdateRakedChainedDimensions(crossBraceDimensionSet, frameData, frameSettings, styleOverrides);
                // The nib instance is passed out even when the nib setting is off and its
                // instances have been removed, so the raked overhang step can still build the
                // setback dimension from it.
                UpdateNibDimensions(crossBraceDimensionSet, frameSettings, styleOverrides, out DimensionInstance nibInstance);
                // Note that we need to update the RakedOverhangs AFTER updating the Nib, since they can affect each other
                UpdateRakedOverhangDimensions(crossBraceDimensionSet, frameData, frameSettings, nibInstance, styleOverrides, out DimensionInstance overhangInstance);
                UpdateNorthLightOverhangDimensions(crossBraceDimensionSet, frameSettings, styleOverrides);

                UpdateMitreDimensions(crossBraceDimensionSet, diagramStyle, frameSettings, styleOverrides);
                // Bearing labels may be built from the hold-down labels instance, so this call
                // must stay before UpdateHoldDownDimensions, which removes the original hold-down
                // label instances.
                UpdateBearingLabelDimensions(crossBraceDimensionSet, diagramStyle, frameSettings, styleOverrides);
                UpdateHoldDownDimensions(crossBraceDimensionSet, diagramStyle, frameSettings, hangerDimensionPositions, styleOverrides);

                UpdateRightVerticalDimensions(crossBraceDimensionSet, frameData, frameSettings, styleOverrides);

                // The remaining cross-brace dimensions need only show-or-remove plus style
                // overrides.
                UpdateDimensionInstance(_bottomChordLengthSetting, _bottomChordLengthDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_topChordPanelSettings, _topChordPanelDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_topChordLengthSetting, _topChordLengthsDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_bottomChordPanelSettings, _bottomChordPanelDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_pitchBreakHeightSetting, _pitchBreakHeightDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_roomHeightSetting, _roomHeightDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_roomWidthSetting, _roomWidthDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_overallHeightSetting, _overallHeightDimension, crossBraceDimensionSet, styleOverrides);
                UpdateDimensionInstance(_overallLengthSetting, _overallLengthDimension, crossBraceDimensionSet, styleOverrides);

                // Must follow UpdateRakedOverhangDimensions, which supplies overhangInstance as
                // the template for the floor horizontal and beam pocket dimensions added to the
                // floor set.
                UpdateFloorDimensions(floorDimensionSet, diagramStyle, frameSettings, overhangInstance, styleOverrides);

                // Remove empty floor dimension sets
                if (floorDimensionSet != null)
                {
                    // A floor set is taken out of the style only when both Dimensions and
                    // DimensionsToRemove are null or empty.
                    if ((floorDimensionSet.Dimensions == null ||
                        floorDimensionSet.Dimensions.Count == 0)
                        && (floorDimensionSet.DimensionsToRemove == null ||
                        floorDimensionSet.DimensionsToRemove.Count == 0))
                    {
                        diagramStyle.DimensionSets.Remove(floorDimensionSet);
                    }
                }

                // The parsed overrides are stored on the style, and UpdateDiagramStyle then writes
                // the edited style into the cloned settings that are returned.
                diagramStyle.StyleOverrides = styleOverrides;

                // Update the database with the new diagram style
                frameSettings.UpdateDiagramStyle(diagramStyle);
            }

            return frameSettings;
        }

        private void UpdateUserOptions(DiagramStyle diagramStyle)
        {
            // One user dimension flag drives three properties, so user, all-user and shape-file
            // dimensions are always shown or hidden together.
            bool showUserDim = (bool)CriSettingsHelper.GetSettingValue(_showUserDimensionSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowUserDim", showUserDim);
            diagramStyle.StyleProperties.SetPropertyValue("ShowAllUserDims", showUserDim);
            diagramStyle.StyleProperties.SetPropertyValue("ShowShapeFileDimensions", showUserDim);
        }

        private void UpdateTimberStatus(DiagramStyle diagramStyle)
        {
            var showMaterialSummary = (bool)CriSettingsHelper.GetSettingValue(_timberStatusSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowMaterialSummary", showMaterialSummary);
        }

        /// <summary>
        /// Updates the braces.
        /// </summary>
        /// <param name="diagramStyle">The diagram style.</param>
        private void UpdateBraces(DiagramStyle diagramStyle)
        {
            // A single braces flag switches every bracing property below it, while the two
            // stiffener hatch fills are forced on whatever the flag says.
            bool showBraces = (bool)CriSettingsHelper.GetSettingValue(_bracesSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowWebBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowVariantWebBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowPurlins", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowTBrace", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowTCBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowBCBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowWebBracingA", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowTCBracingA", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowBCBracingA", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowChevronBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowVariantChevronBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowRafterBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowVariantRafterBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowExtendedPurlinInfo", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowEliminatorMemberBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowTStiffenerMemberBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("ShowIStiffenerMemberBracing", showBraces);
            diagramStyle.StyleProperties.SetPropertyValue("HatchFillTStiffenerMemberBracing", true);
            diagramStyle.StyleProperties.SetPropertyValue("HatchFillIStiffenerMemberBracing", true);
        }

        private void UpdateJigPuckSettings(DiagramStyle diagramStyle)
        {
            // Ejectors and ejector labels are separate settings, each copied directly.
            UpdateDiagramStyleBoolProperty(_jigPuckRevolutionsEjectorsSetting, "ShowJigPuckEjectors", diagramStyle);
            UpdateDiagramStyleBoolProperty(_jigPuckRevolutionsEjectorLabelsSetting, "ShowJigPuckEjectorLabels", diagramStyle);

            // Showing rails also turns on the label above the rail, so the two properties always
            // match.
            bool showRails = (bool)CriSettingsHelper.GetSettingValue(_jigPuckRevolutionsRailsSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowJigPuckRails", showRails);
            diagramStyle.StyleProperties.SetPropertyValue("ShowLabelAboveRail", showRails);
            UpdateDiagramStyleBoolProperty(_showJigPuckRailLabelsSetting, "ShowJigPuckRailLabels", diagramStyle);

            // Rail marks also drive ShowJigPucks, so the pucks are drawn exactly when the rail
            // marks are.
            bool showRailMarks = (bool)CriSettingsHelper.GetSettingValue(_showJigPuckRailMarksSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowJigPuckRailMarks", showRailMarks);
            diagramStyle.StyleProperties.SetPropertyValue("ShowJigPucks", showRailMarks);

            UpdateDiagramStyleBoolProperty(_jigPuckTopLeftSetting, "ShowJigPuckTopLeftRevolutionsLabel", diagramStyle);
            UpdateDiagramStyleBoolProperty(_jigPuckTopRightSetting, "ShowJigPuckTopRightRevolutionsLabel", diagramStyle);
            UpdateDiagramStyleBoolProperty(_jigPuckBottomLeftSetting, "ShowJigPuckBottomLeftRevolutionsLabel", diagramStyle);
            UpdateDiagramStyleBoolProperty(_jigPuckBottomRightSetting, "ShowJigPuckBottomRightRevolutionsLabel", diagramStyle);
            UpdateDiagramStyleBoolProperty(_showJigPuckNegativeRevolutionsSetting, "ShowNegativeRevolutions", diagramStyle);
            UpdateDiagramStyleBoolProperty(_showRevolutionLabelsOnSingleLineSetting, "ShowRevolutionLabelsOnSingleLine", diagramStyle);
            UpdateDiagramStyleBoolProperty(_useDefaultRevolutionLabelsLengthSetting, "UseDefaultRevolutionLabelsLength", diagramStyle);

            int jigPuckRevolutionLabelsLength = (int)CriSettingsHelper.GetSettingValue(_jigPuckRevolutionLabelsLengthSetting, _settings, _settingDefns);
            // Clamped to at least 10: the default 0, or any value below 10, becomes 10, while 25
            // stays 25. A value that is not an int fails at the cast above.
            jigPuckRevolutionLabelsLength = Math.Max(jigPuckRevolutionLabelsLength, 10);
            diagramStyle.StyleProperties.SetPropertyValue<int>("JigPuckRevolutionLabelsLength", jigPuckRevolutionLabelsLength);
        }

        private void UpdateDiagramAppearance(DimensionPointStyle pointStyle)
        {
            // Update the font family
            string fontName = (string)CriSettingsHelper.GetSettingValue(_fontSetting, _settings, _settingDefns);
            // Font name and size go to frameSettings.DefaultPointStyle, passed in by
            // BuildDatabase, not to the diagram style's properties.
            pointStyle.SetPropertyValue("FontName", fontName);

            // Adjust the text size
            string fontSize = (string)CriSettingsHelper.GetSettingValue(_fontSizeSetting, _settings, _settingDefns);
            pointStyle.SetPropertyValue("FontSize", fontSize);
        }
        #endregion

        #region Non dimmension related settings
        /// <summary>
        /// Left heel height and Height instances are treated as one group: all are removed when
        /// left verticals are off, and otherwise all get the left vertical style override. Unlike
        /// most updates, no instance is required to exist.
        /// </summary>
        private void UpdateLeftDimensions(DimensionSet dimensionSet, DimensionStyleOverrides styleOverrides)
        {
            List<DimensionInstance> instances = FindDimensionInstancesByName(_leftHeelHeightDimension, dimensionSet);
            instances.AddRange(FindDimensionInstancesByName(_heightDimension, dimensionSet));

            bool showLeftVertical = (bool)CriSettingsHelper.GetSettingValue(_leftVerticalSetting, _settings, _settingDefns);

            if (!showLeftVertical)
            {
                RemoveInstances(dimensionSet, instances);
                return;
            }

            ApplyDimensionStyleOverride(_leftVerticalSetting, styleOverrides, instances.ToArray());
        }

        /// <summary>
        /// Beam pocket widths, then heights, follow one scheme. Existing named instances are kept
        /// or removed according to the setting. When none exist and the setting is on, one is
        /// generated from the overhang template and added. The style flag is written in every case.
        /// </summary>
        private void UpdateBeamPocketDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings,
            DimensionInstance overhangInstance, DimensionStyleOverrides styleOverrides)
        {
            bool showBeamPocketWidths = (bool)CriSettingsHelper.GetSettingValue(_beamPocketWidthSetting, _settings, _settingDefns);

            List<DimensionInstance> dimensionsToProcess = FindDimensionInstancesByName(_beamPocketWidthDimension, dimensionSet);

            if (dimensionsToProcess.Count > 0)
            {
                if (!showBeamPocketWidths)
                {
                    RemoveInstances(dimensionSet, dimensionsToProcess);
                }
                else
                {
                    ApplyDimensionStyleOverride(_beamPocketWidthSetting, styleOverrides, dimensionsToProcess.ToArray());
                }
            }
            else if (showBeamPocketWidths && overhangInstance != null && dimensionSet != null)
            {
                // Generation needs both the overhang template and a floor set. Without either,
                // nothing is added, though the show flag below is still set.
                DimensionInstance beamPocketInstance = GenerateBeamPocketDimension(FramePoint.BeamPocketWidth, frameSettings, overhangInstance);
                dimensionSet.Dimensions.Add(beamPocketInstance);

                ApplyDimensionStyleOverride(_beamPocketWidthSetting, styleOverrides, beamPocketInstance);
            }

            diagramStyle.StyleProperties.SetPropertyValue("ShowBeamPocketWidths", showBeamPocketWidths);

            // Now repeat for heights
            bool showBeamPocketHeights = (bool)CriSettingsHelper.GetSettingValue(_beamPocketHeightSetting, _settings, _settingDefns);

            dimensionsToProcess = FindDimensionInstancesByName(_beamPocketHeightDimension, dimensionSet);

            if (dimensionsToProcess.Count > 0)
            {
                if (!showBeamPocketHeights)
                {
                    RemoveInstances(dimensionSet, dimensionsToProcess);
                }
                else
                {
                    ApplyDimensionStyleOverride(_beamPocketHeightSetting, styleOverrides, dimensionsToProcess.ToArray());
                }
            }
            else if (showBeamPocketHeights && overhangInstance != null && dimensionSet != null)
            {
                // Heights are generated exactly like widths, but from the BeamPocketHeight frame
                // point.
                DimensionInstance beamPocketInstance = GenerateBeamPocketDimension(FramePoint.BeamPocketHeight, frameSettings, overhangInstance);
                dimensionSet.Dimensions.Add(beamPocketInstance);

                ApplyDimensionStyleOverride(_beamPocketHeightSetting, styleOverrides, beamPocketInstance);
            }

            diagramStyle.StyleProperties.SetPropertyValue("ShowBeamPocketHeights", showBeamPocketHeights);
        }

        /// <summary>
        /// Builds a beam pocket dimension from the overhang template. It makes a renamed definition
        /// whose only point is a copy of the template's first point, moved to the pocket frame
        /// point and measured as a height or a length with text outside. The instance is oriented
        /// to the top, with a title-block arrow end style and a 2pt text distance. Any other frame
        /// point throws ArgumentException.
        /// </summary>
        private static DimensionInstance GenerateBeamPocketDimension(FramePoint framePoint, FrameSettings frameSettings,
            DimensionInstance overhangInstance)
        {
            string dimensionName;
            DistanceValue distanceValue;
            if (framePoint == FramePoint.BeamPocketHeight)
            {
                dimensionName = _beamPocketHeightDimension;
                distanceValue = DistanceValue.Height;
            }
            else if (framePoint == FramePoint.BeamPocketWidth)
            {
                dimensionName = _beamPocketWidthDimension;
                distanceValue = DistanceValue.Length;
            }
            else
            {
                throw new ArgumentException("Unexpected frame point passed to GenerateBeamPocketDimension");
            }

            //Need to base the beam pocket off a point, a rafter overhang is suitable.
            DimensionPointStyle rafterPointStyle = overhangInstance.Definition.Points.FirstOrDefault().Clone(frameSettings);

            //Now Create a new definition for the beam pocket.
            DimensionDefinition newDefinition = CreateDimensionDefinition(overhangInstance, dimensionName, frameSettings);

            // And update the point style for the beam pocket
            DimensionPointStyle newPointStyle = rafterPointStyle.Clone(frameSettings);
            // The first point is cloned twice, once from the template and once from that copy;
            // only the second copy is moved and edited.
            newPointStyle.UpdatePosition(framePoint);
            // Width uses DistanceValue.Length and height uses DistanceValue.Height, both under
            // DistanceStyle.Height.
            newPointStyle.SetPropertyValue(nameof(PropertySet.DistanceStyle), DistanceStyle.Height);
            newPointStyle.SetPropertyValue(nameof(PropertySet.DistanceValue), distanceValue);
            newPointStyle.SetPropertyValue(nameof(PropertySet.TextPosition), TextPosition.Outside);

            newDefinition.Points.Clear();
            newDefinition.Points.Add(newPointStyle);

            //We now need to create an instance for the new dimension so that drawjnt can use it.
            DimensionInstance newInstance = CreateDimensionInstance(overhangInstance, newDefinition, frameSettings);

            newInstance.Properties.SetPropertyValue(nameof(DimensionInstance.Orientation), DimensionOrientation.Top);
            newInstance.Properties.SetPropertyValue(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
            newInstance.Properties.SetPropertyValue(nameof(DimensionInstance.TextDistance), "2pt");

            return newInstance;
        }

        /// <summary>
        /// When enabled, builds two bearing block dimensions from the first Height instance. Each
        /// pairs the Height definition's bearing jig point with a bottom chord point at a truss
        /// bearing end. The Height template is left in the set for UpdateLeftDimensions to keep or
        /// remove.
        /// </summary>
        private void UpdateBearingBlockDimensions(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            bool showBearingHeight = (bool)CriSettingsHelper.GetSettingValue(_bearingBlockVerticalSetting, _settings, _settingDefns);

            if (showBearingHeight)
            {
                List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_heightDimension, dimensionSet);
                if (ValidInstancesCollectionPopulated(dimensionInstances, _bearingBlockVerticalSetting, _heightDimension))
                {
                    DimensionInstance heightInstance = dimensionInstances[0];

                    DimensionPointStyle heightPoint = null;
                    foreach (DimensionPointStyle point in heightInstance.Definition.Points)
                    {
                        // The required point is the plate-and-vertical jig point whose TrussPoint
                        // option is Bearing. A Height definition without one throws through
                        // CreateDimensionNotCorrectException.
                        if (point.PointId == FramePoint.PlateAndVerticalJigPoints
                                &&
                                point.PointOptions.GetEnumPropertyValue<TrussPoint>("TrussPoint") == TrussPoint.Bearing)
                        {
                            heightPoint = point;
                            break;
                        }
                    }

                    if (heightPoint == null)
                    {
                        CreateDimensionNotCorrectException(_heightDimension);
                    }

                    // Create the definition for the bearing dimension
                    DimensionDefinition leftBearingDimensionDefinition = CreateDimensionDefinition(heightInstance, "LeftBearingBlockDimensionName", frameSettings);

                    // Create the left bearing point
                    DimensionPointStyle bearingPointStyleLeft = heightPoint.Clone(frameSettings);

                    // Create the right bearing point
                    DimensionPointStyle bearingPointStyleRight = heightPoint.Clone(frameSettings);
                    bearingPointStyleRight.UpdatePosition(FramePoint.BottomChord);
                    // The first dimension's bottom chord end uses the right truss bearing end, and
                    // the second dimension's end uses the left one.
                    bearingPointStyleRight.PointOptions.SetPropertyValue<ExtremeBearingPoint>(nameof(BottomChordPoints.ExtremeBearingPoint), ExtremeBearingPoint.RightTrussBearingEndToBottomChord);

                    // Update the bearing definition
                    leftBearingDimensionDefinition.Points.Clear();
                    leftBearingDimensionDefinition.Points.Add(bearingPointStyleLeft);
                    leftBearingDimensionDefinition.Points.Add(bearingPointStyleRight);

                    // Update the instance of the bearing dimension
                    DimensionInstance leftBearingDimensionInstance = CreateDimensionInstance(heightInstance, leftBearingDimensionDefinition, frameSettings);

                    leftBearingDimensionInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.LeftAngled);
                    // Both block dimensions get priority 10. The first is left-angled and the
                    // second is right-oriented, and the second also puts both of its texts
                    // outside.
                    leftBearingDimensionInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), 10);

                    // Now duplicate for the right bearing
                    DimensionDefinition rightBearingDimensionDefinition = CreateDimensionDefinition(heightInstance, "RightBearingBlockDimensionName", frameSettings);

                    // Create the left bearing point
                    DimensionPointStyle rightBearingPointStyleLeft = heightPoint.Clone(frameSettings);
                    rightBearingPointStyleLeft.SetPropertyValue<TextPosition>(nameof(PropertySet.TextPosition), TextPosition.Outside);

                    // Create the right bearing point
                    DimensionPointStyle rightBearingPointStyleRight = heightPoint.Clone(frameSettings);
                    rightBearingPointStyleRight.UpdatePosition(FramePoint.BottomChord);
                    rightBearingPointStyleRight.PointOptions.SetPropertyValue<ExtremeBearingPoint>(nameof(BottomChordPoints.ExtremeBearingPoint), ExtremeBearingPoint.LeftTrussBearingEndToBottomChord);
                    rightBearingPointStyleRight.SetPropertyValue<TextPosition>(nameof(PropertySet.TextPosition), TextPosition.Outside);

                    // Update the bearing definition
                    rightBearingDimensionDefinition.Points.Clear();
                    rightBearingDimensionDefinition.Points.Add(rightBearingPointStyleLeft);
                    rightBearingDimensionDefinition.Points.Add(rightBearingPointStyleRight);

                    // Update the instance of the bearing dimension
                    DimensionInstance rightBearingDimensionInstance = CreateDimensionInstance(heightInstance, rightBearingDimensionDefinition, frameSettings);

                    rightBearingDimensionInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                    rightBearingDimensionInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), 10);

                    // Both instances are added to the set, and each takes the bearing block
                    // setting's style override.
                    dimensionSet.Dimensions.Add(leftBearingDimensionInstance);
                    dimensionSet.Dimensions.Add(rightBearingDimensionInstance);
                    ApplyDimensionStyleOverride(_bearingBlockVerticalSetting, styleOverrides, leftBearingDimensionInstance);
                    ApplyDimensionStyleOverride(_bearingBlockVerticalSetting, styleOverrides, rightBearingDimensionInstance);
                }
            }
        }

        /// <summary>
        /// Copies the layout strings onto style properties. A blank margin falls back to the
        /// style's existing ExternalGap, and the three limits are written only when non-empty, so
        /// blank settings never erase values the style already holds. The dimension set argument is
        /// not read.
        /// </summary>
        private void UpdateLayerItems(DimensionSet dimensionSet, DiagramStyle diagramStyle)
        {
            // In early Cynthia versions, we had the margin value in a dimension set. In MR4 it has been moved to
            // the style properties.  So for backwards compatibility we need to get the value and update the setting.
            string margin = (string)CriSettingsHelper.GetSettingValue(_marginSetting, _settings, _settingDefns);
            if (string.IsNullOrWhiteSpace(margin))
            {
                //If new Margin setting was empty, keep previously established ExternalGap (since all Cynthia has at this point is a
                // RuntimeCRISettings, rather than Configuration CRI, where the former loses diagramStyle ExternalGap setting).
                margin = diagramStyle.StyleProperties.GetStringPropertyValue("ExternalGap");
            }
            diagramStyle.StyleProperties.SetPropertyValue("ExternalGap", margin);

            // With Cynthia and the RuntimeSettingsFrameImageCri, these scale strings get applied to the CRI, and are not maintained in the Printer:BaseFrameImage CRI, which
            // does not have MarginOut.
            string scaleString = (string)CriSettingsHelper.GetSettingValue(_scaleStringSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ScaleText", scaleString);

            // Preferred scales are written even when empty, replacing any list the style held.
            string preferedScales = (string)CriSettingsHelper.GetSettingValue(_scalesSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("PreferredScales", preferedScales);

            // Only set these values if they have been supplied with a valid value.
            string bigBearingWidth = (string)CriSettingsHelper.GetSettingValue(_autoBigBearingSetting, _settings, _settingDefns);
            if (!string.IsNullOrEmpty(bigBearingWidth))
            {
                diagramStyle.StyleProperties.SetPropertyValue("AutoBigBearingWidth", bigBearingWidth);
            }

            string beamPocketGapMin = (string)CriSettingsHelper.GetSettingValue(_beamPocketGapMinSetting, _settings, _settingDefns);
            if (!string.IsNullOrEmpty(beamPocketGapMin))
            {
                diagramStyle.StyleProperties.SetPropertyValue("BeamPocketGapMin", beamPocketGapMin);
            }

            string beamPocketGapMax = (string)CriSettingsHelper.GetSettingValue(_beamPocketGapMaxSetting, _settings, _settingDefns);
            if (!string.IsNullOrEmpty(beamPocketGapMax))
            {
                diagramStyle.StyleProperties.SetPropertyValue("BeamPocketGapMax", beamPocketGapMax);
            }
        }

        /// <summary>
        /// Angles are handled only when the set exists and has dimensions. When they are shown, the
        /// first Angles instance is cloned twice, one at-point-angled and one apex-angled, both
        /// sharing its definition. Every original Angles instance is then removed, so with the
        /// setting off the angles disappear and no instance is required.
        /// </summary>
        private void UpdateAngles(DimensionSet dimensionSet, DiagramStyle diagramStyle, DimensionStyleOverrides styleOverrides)
        {
            if (dimensionSet != null && dimensionSet.Dimensions.Count > 0)
            {
                bool showAngles = (bool)CriSettingsHelper.GetSettingValue(_anglesSetting, _settings, _settingDefns);
                List<DimensionInstance> instances = FindDimensionInstancesByName(_anglesDimension, dimensionSet);

                // Get the first instance and use it as a template in case we need to add a dimension
                if (showAngles && instances.Count > 0)
                {
                    // The angle line flags are set only on the shown path; when angles are off,
                    // they stay as the style had them.
                    diagramStyle.StyleProperties.SetPropertyValue("ShowAngleLines", true);
                    // Add the instances
                    diagramStyle.StyleProperties.SetPropertyValue("ShowAngleLinesAccurately", true);

                    // Create the clones for the BC angle dimension instance
                    DimensionInstance bcAngleDimInstance = instances[0];

                    DimensionInstance bcClone = bcAngleDimInstance.Clone() as DimensionInstance;
                    bcClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                    bcClone.Definition = bcAngleDimInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    dimensionSet.Dimensions.Add(bcClone);

                    // Repeat for the right angle dimension instance
                    DimensionInstance rightClone = bcAngleDimInstance.Clone() as DimensionInstance;
                    rightClone.Definition = bcAngleDimInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    rightClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.ApexAngled);
                    dimensionSet.Dimensions.Add(rightClone);

                    ApplyDimensionStyleOverride(_anglesSetting, styleOverrides, bcClone, rightClone);
                }

                // This removes every original Angles instance, including the template, whichever
                // branch ran.
                RemoveInstances(dimensionSet, instances);
            }
        }

        /// <summary>
        /// Updates the bearing dimension positions, whether these are centre line or side.
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="styleOverrides">The style overrides.</param>
        private void UpdateBearingDimensions(DimensionSet dimensionSet, DimensionStyleOverrides styleOverrides)
        {
            // Bearing dimensions come in side and centre variants. When centre dimensions are
            // shown, the side-position setting picks which variant survives, and when they are not
            // shown both are removed. The kept variant must exist, and it takes the centre
            // setting's override either way.
            List<DimensionInstance> bearingSideInstances = FindDimensionInstancesByName(_bearingSideDimension, dimensionSet);
            List<DimensionInstance> bearingCentreInstances = FindDimensionInstancesByName(_bearingCentreDimension, dimensionSet);

            bool showCenter = (bool)CriSettingsHelper.GetSettingValue(_bearingCentreSetting, _settings, _settingDefns);
            bool positionToSide = (bool)CriSettingsHelper.GetSettingValue(_bearingSideSetting, _settings, _settingDefns);

            if (showCenter)
            {
                if (positionToSide)
                {
                    ValidInstancesCollectionPopulated(bearingSideInstances, _bearingCentreSetting, _bearingSideDimension);
                    RemoveInstances(dimensionSet, bearingCentreInstances);
                    ApplyDimensionStyleOverride(_bearingCentreSetting, styleOverrides, bearingSideInstances.ToArray());
                }
                else
                {
                    ValidInstancesCollectionPopulated(bearingCentreInstances, _bearingCentreSetting, _bearingCentreDimension);
                    RemoveInstances(dimensionSet, bearingSideInstances);
                    ApplyDimensionStyleOverride(_bearingCentreSetting, styleOverrides, bearingCentreInstances.ToArray());
                }
            }
            else
            {
                RemoveInstances(dimensionSet, bearingSideInstances);
                RemoveInstances(dimensionSet, bearingCentreInstances);
            }
        }

        /// <summary>
        /// Updates the bearing label dimension positions, whether these are internal or not.
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="diagramStyle">The diagram style.</param>
        /// <param name="frameSettings">The frame settings.</param>
        /// <param name="styleOverrides">The style overrides.</param>
        private void UpdateBearingLabelDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // When bearing labels are on, the first inner bearing label instance is styled, or one
            // is created from the hold-down labels instance if none exists. The style flag at the
            // end is written whether or not labels are on.
            bool showBearingLabels = (bool)CriSettingsHelper.GetSettingValue(_bearingLabelsSetting, _settings, _settingDefns);

            if (showBearingLabels)
            {
                List<DimensionInstance> dimensions = FindDimensionInstancesByName(_innerBearingLabelsDimension, dimensionSet);
                var instance = dimensions.FirstOrDefault();
                if (instance == null)
                {
                    //Need to create a bearing label inward facing Dimension. Therefore we will find the Holddown label as a base and modify the Points and Definition.
                    List<DimensionInstance> heightDimensions = FindDimensionInstancesByName(_holdDownLabelsDimension, dimensionSet);
                    if (heightDimensions.Count == 0)
                    {
                        // dimensions has no instance here, so this call throws the not-found error
                        // for the inner bearing labels. That stops the method before
                        // heightDimensions[0] would be read from an empty list.
                        ValidInstancesCollectionPopulated(dimensions, _bearingLabelsSetting, _innerBearingLabelsDimension);
                    }

                    //Grab the instance so we approach the dimension as if we created it for Cynthia.
                    DimensionInstance heightDimensionInstance = heightDimensions[0];

                    DimensionPointStyle heightDimensionStyle = null;
                    //Now grab the actual dimension styles
                    foreach (DimensionPointStyle dimensionStyle in heightDimensionInstance.Definition.Points)
                    {
                        // Only a HoldDowns point can become the label point. It is cloned, then
                        // cloned again and moved to the inner bearing label position with its own
                        // text colour.
                        if (dimensionStyle.PointId == FramePoint.HoldDowns)
                        {
                            //Now grab a copy of the style.
                            heightDimensionStyle = dimensionStyle.Clone(frameSettings);
                            break;
                        }
                    }

                    if (heightDimensionStyle == null)
                    {
                        CreateDimensionNotCorrectException(_innerBearingLabelsDimension);
                    }
                    //Now lets make changes so it acts as a bearing label
                    DimensionPointStyle bearingLabelDimensionStyle = heightDimensionStyle.Clone(frameSettings);
                    bearingLabelDimensionStyle.UpdatePosition(FramePoint.InnerBearingLabels);
                    bearingLabelDimensionStyle.SetPropertyValue("TextColour", "#FF0000");

                    //Now lets make a new Dimension Definition Object, since the definition is tied to all dimensions instances that duplicate from this dimension.
                    DimensionDefinition newLabelDimensionDefinition = CreateDimensionDefinition(heightDimensionInstance, _innerBearingLabelsDimension, frameSettings);

                    //Now lets add the modified style.
                    newLabelDimensionDefinition.Points.Clear();
                    newLabelDimensionDefinition.Points.Add(bearingLabelDimensionStyle);

                    //We now need to create an instance for the new dimension so that drawjnt can use it.
                    DimensionInstance newLabelDimensionInstance = CreateDimensionInstance(heightDimensionInstance, newLabelDimensionDefinition, frameSettings);

                    newLabelDimensionInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Bottom);
                    newLabelDimensionInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), -999);//Need to make them priority -999 so that they are placed before hold down labels

                    // The new instance is added to the set and becomes the one that receives the
                    // style override below.
                    dimensionSet.Dimensions.Add(newLabelDimensionInstance);
                    instance = newLabelDimensionInstance;
                }

                ApplyDimensionStyleOverride(_bearingLabelsSetting, styleOverrides, instance);
            }

            UpdateDiagramStyleBoolProperty(_bearingLabelsSetting, "ShowInternalBearingLabels", diagramStyle);
        }

        /// <summary>
        /// Updates the far/near side members.
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="diagramStyle">The diagram style.</param>
        private void UpdateMembers(DimensionSet dimensionSet, DiagramStyle diagramStyle)
        {
            // Turn off scab options
            diagramStyle.StyleProperties.SetPropertyValue("ShowScabs", false);
            // The generic scab properties are switched off, and the per-direction front and back
            // properties below carry the near and far member choices instead.
            diagramStyle.StyleProperties.SetPropertyValue("SuppressScabLabel", false);

            // Update members show/hide
            UpdateDiagramStyleBoolProperty(_showMembersSetting, "ShowMembers", diagramStyle);
            UpdateDiagramStyleBoolProperty(_turboWebOverlaySetting, "ShowTurboWebOverlay", diagramStyle);

            // Update the labels on the existing scabs.
            // These properties now (previously labelled as two properties per scab set) behave as properties per direction.
            // DiagramControl expects the Members property set to be manufactured and used as intended, which is an
            // intersection of properties between front and back scabs. For the member text, though, we care about each
            // scab direction separately, not just about the special case in which both scab directions are applicable.
            bool showMemberLabels = (bool)CriSettingsHelper.GetSettingValue(_memberLabelSetting, _settings, _settingDefns);

            // Update the near scabs
            bool showNearScabs = (bool)CriSettingsHelper.GetSettingValue(_nearMembersSetting, _settings, _settingDefns);
            // Labels are suppressed for a side when member labels are off or that side is hidden.
            // With labels on, near on and far off, front labels are shown and back labels are
            // suppressed.
            diagramStyle.StyleProperties.SetPropertyValue("SuppressFrontScabLabel", !showMemberLabels || !showNearScabs);
            diagramStyle.StyleProperties.SetPropertyValue("ShowFrontScabs", showNearScabs);

            // Update the far scabs
            bool showFarScabs = (bool)CriSettingsHelper.GetSettingValue(_farMembersSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("SuppressBackScabLabel", !showMemberLabels || !showFarScabs);
            diagramStyle.StyleProperties.SetPropertyValue("ShowBackScabs", showFarScabs);

            // Update the show/hide of posistrut member text.
            // Calculate a ShowMemberText value for the regular members based on member label setting,
            // and also set a separate ShowPosiStrutMemberText value for the metal members.
            ShowMemberFilter showMemberText;
            if (showMemberLabels)
            {
                // User wants to show text, make ShowMemberText setting reflect that
                showMemberText = ShowMemberFilter.All;

                // Now decide whether also to show posistrut text
                bool showFarMetalMembers = (bool)CriSettingsHelper.GetSettingValue(_farMetalMembersSetting, _settings, _settingDefns);
                bool showNearMetalMembers = (bool)CriSettingsHelper.GetSettingValue(_nearMetalMembersSetting, _settings, _settingDefns);
                // Metal member text is shown only when member labels are on and at least one metal
                // member side is visible.
                diagramStyle.StyleProperties.SetPropertyValue("ShowPosiStrutMemberText", showFarMetalMembers || showNearMetalMembers);
            }
            else
            {
                // Metal members are an extension of regular members in terms of member text - if the
                // user didn't configure regular label to be visible, don't make metal labels visible.
                showMemberText = ShowMemberFilter.None;
                diagramStyle.StyleProperties.SetPropertyValue("ShowPosiStrutMemberText", false);
            }
            // ShowMemberText is all or nothing, driven only by the member label setting.
            diagramStyle.StyleProperties.SetPropertyValue(nameof(DiagramStyle.ShowMemberText), showMemberText);

            bool opaqueLabels;

            // Update rotation of member labels
            opaqueLabels = (bool)CriSettingsHelper.GetSettingValue(_disableMemberLabelRotation, _settings, _settingDefns);
            // One local carries four independent flags in turn: two rotation-disable settings,
            // then two opacity settings, each copied as read.
            diagramStyle.StyleProperties.SetPropertyValue("DisableMemberTextRotation", opaqueLabels);

            opaqueLabels = (bool)CriSettingsHelper.GetSettingValue(_disableMetalMemberLabelRotation, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("DisablePosiStrutMemberTextRotation", opaqueLabels);

            // Update opacity of member labels
            opaqueLabels = (bool)CriSettingsHelper.GetSettingValue(_opaqueMemberLabelSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("MemberTextOpaque", opaqueLabels);

            opaqueLabels = (bool)CriSettingsHelper.GetSettingValue(_opaqueMetalMemberLabelSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("PosiStrutMemberTextOpaque", opaqueLabels);
        }

        /// <summary>
        /// Rafters (see IsRafter) replace the raked joints dimension with a four-point one built by
        /// CreateRakedRafterDimension, and every original raked joints instance is removed. Other
        /// truss types use the plain show-or-remove path.
        /// </summary>
        private void UpdateRakedDimensions(DimensionSet dimensionSet, IFrameDimensionInfo frameData, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            if (IsRafter(frameData))
            {
                bool showRakedTC = (bool)CriSettingsHelper.GetSettingValue(_rakedTCSetting, _settings, _settingDefns);
                List<DimensionInstance> rakedTCDimensions = FindDimensionInstancesByName(_rakedJointsDimension, dimensionSet);

                if (showRakedTC && ValidInstancesCollectionPopulated(rakedTCDimensions, _rakedTCSetting, _rakedJointsDimension))
                {
                    // Create a new dimension to work around a bug that prevents the off-size member text to be shown
                    DimensionInstance rakedTCDimension = CreateRakedRafterDimension(frameSettings, rakedTCDimensions[0],
                        _rakedJointsDimension, "Jack Rafter Raked");

                    dimensionSet.Dimensions.Add(rakedTCDimension);
                    ApplyDimensionStyleOverride(_rakedTCSetting, styleOverrides, rakedTCDimension);
                }
                RemoveInstances(dimensionSet, rakedTCDimensions);
            }
            else
            {
                UpdateDimensionInstance(_rakedTCSetting, _rakedJointsDimension, dimensionSet, styleOverrides);
            }
        }

        private void UpdateRakedChainedDimensions(DimensionSet dimensionSet, IFrameDimensionInfo frameData, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // When enabled, the chained raked dimension has three outcomes. On a stubbed truss
            // measured from the apex, the original is kept with along-grade measurement. On a
            // rafter, a new four-point dimension replaces it. Otherwise the original is kept as it
            // is. Whatever remains in the list is removed at the end, including the template in
            // the rafter case.
            bool showRakedChainedTC = (bool)CriSettingsHelper.GetSettingValue(_chainedTCSetting, _settings, _settingDefns);
            List<DimensionInstance> rakedTCChainedDimensions = FindDimensionInstancesByName(_chainedTCAndJointsDimension, dimensionSet);

            if (showRakedChainedTC && ValidInstancesCollectionPopulated(rakedTCChainedDimensions, _chainedTCSetting, _chainedTCAndJointsDimension))
            {
                DimensionInstance rakedTCChainedDimension = rakedTCChainedDimensions[0];
                bool measureFromApex = (bool)CriSettingsHelper.GetSettingValue(_rakedDimensionsFromApexSetting, _settings, _settingDefns);
                // A stub on either side counts. The apex branch needs both the apex setting and a
                // stub, and it is tested before the rafter branch.
                bool hasStub = frameData.HasLeftStub || frameData.HasRightStub;
                DimensionInstance styledInstance = null;

                if (measureFromApex && hasStub)
                {
                    // We must use the original dimension as it is required for cut-off trusses
                    rakedTCChainedDimension.Properties.SetPropertyValue<DistanceStyle>(nameof(DimensionInstance.DistanceStyle), DistanceStyle.MeasuredFromReferenceAlongGrade);
                    rakedTCChainedDimensions.Remove(rakedTCChainedDimension);
                    styledInstance = rakedTCChainedDimension;
                }
                else if (IsRafter(frameData))
                {
                    // Create a new dimension to work around a bug that prevents the off-size member text to be shown
                    DimensionInstance rakedTCChainedDimension2 = CreateRakedRafterDimension(frameSettings, rakedTCChainedDimension,
                        _chainedTCAndJointsDimension, "Jack Rafter Raked Chained");

                    dimensionSet.Dimensions.Add(rakedTCChainedDimension2);
                    styledInstance = rakedTCChainedDimension2;
                }
                else
                {
                    // Otherwise, we can ignore the duplicate dimensions, no reason to use a different ref point
                    rakedTCChainedDimensions.Remove(rakedTCChainedDimension);
                    styledInstance = rakedTCChainedDimension;
                }

                ApplyDimensionStyleOverride(_chainedTCSetting, styleOverrides, styledInstance);
            }

            RemoveInstances(dimensionSet, rakedTCChainedDimensions);
        }

        /// <summary>
        /// Returns whether this is a hip rafter or a rafter
        /// </summary>
        /// <param name="frameData">The frame data.</param>
        /// <returns></returns>
        private static bool IsRafter(IFrameDimensionInfo frameData)
        {
            // Matches three truss type names as whole strings, ignoring case. A null TrussType
            // compares unequal to each and yields false.
            return string.Compare(frameData.TrussType, "Rafter", ignoreCase: true) == 0
                    || string.Compare(frameData.TrussType, "Hip Rafter", ignoreCase: true) == 0
                    || string.Compare(frameData.TrussType, "Jack Rafter", ignoreCase: true) == 0;
        }

        /// <summary>
        /// Creates a new dimension instance from a template containing up to 4 points to create a Jack Rafter Raked Chained dimension.
        /// </summary>
        /// <param name="frameSettings">The frame settings.</param>
        /// <param name="originalDimension">The original dimension.</param>
        /// <param name="originalDimensionName">Name of the original dimension.</param>
        /// <param name="newDimensionName">Name of the new dimension.</param>
        private static DimensionInstance CreateRakedRafterDimension(FrameSettings frameSettings, DimensionInstance originalDimension,
            string originalDimensionName, string newDimensionName)
        {
            // Uses a copy of the template's first RakedJoints point. It stays the first point and
            // is followed by copies moved to the apex, to the right bearing end of the bottom
            // chord (outriggers excluded, rafter heuristic on) and to the left-most sole vertex.
            DimensionPointStyle rakedPoint = null;
            foreach (DimensionPointStyle point in originalDimension.Definition.Points)
            {
                if (point.PointId == FramePoint.RakedJoints)
                {
                    rakedPoint = point.Clone(frameSettings);
                    break;
                }
            }

            if (rakedPoint == null)
            {
                CreateDimensionNotCorrectException(originalDimensionName);
            }

            // All three copies are taken from rakedPoint before it is added, so each copy starts
            // from the raked joint point and is then moved.
            DimensionPointStyle newPointStyle1 = rakedPoint.Clone(frameSettings);
            DimensionPointStyle newPointStyle2 = rakedPoint.Clone(frameSettings);
            DimensionPointStyle newPointStyle3 = rakedPoint.Clone(frameSettings);

            DimensionDefinition newDefinition = CreateDimensionDefinition(originalDimension, newDimensionName, frameSettings);
            newDefinition.Points.Clear();

            // The first point remains always
            newDefinition.Points.Add(rakedPoint);

            // The second point goes always to the apex of the rafter
            newPointStyle1.UpdatePosition(FramePoint.PlateAndVerticalJigPoints);
            newPointStyle1.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.Apex);
            newDefinition.Points.Add(newPointStyle1);

            // Closing points are chords, with left and right spanning the whole panel
            newPointStyle2.UpdatePosition(FramePoint.BottomChord);
            newPointStyle2.PointOptions.SetPropertyValue<ExtremeBearingPoint>(nameof(BottomChordPoints.ExtremeBearingPoint), ExtremeBearingPoint.RightTrussBearingEndToBearing);
            newPointStyle2.PointOptions.SetPropertyValue<BearingSupportFilter>(nameof(BottomChordPoints.BearingSupportFilter), BearingSupportFilter.ExcludeOutriggers);
            newPointStyle2.PointOptions.SetPropertyValue(nameof(BottomChordPoints.UseHeuristicForRafters), true);
            newDefinition.Points.Add(newPointStyle2);

            // Closing points are chords, with left and right spanning the whole panel
            newPointStyle3.UpdatePosition(FramePoint.PlateAndVerticalJigPoints);
            newPointStyle3.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.LeftMostSoleVertex);
            newDefinition.Points.Add(newPointStyle3);

            return CreateDimensionInstance(originalDimension, newDefinition, frameSettings);
        }

        /// <summary>
        /// Joint labels and plate labels share one pattern. The first named instance is the
        /// template, clones with fixed orientations are added, and then every original instance is
        /// removed, so with both settings off nothing of that name remains.
        /// </summary>
        private void UpdateJointAndPlateLabels(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // The plate label dimensions are always shown , this prevents the joint labels from remaining in a jittery position
            diagramStyle.StyleProperties.SetPropertyValue("ShowPlateLabelsSeparately", true);

            // In keep with MR3 siemenatics, if the set the joint label dimensions without the joint label, then joints labels will not bge visible.
            bool showJointLabels = (bool)CriSettingsHelper.GetSettingValue(_jointLabelsSetting, _settings, _settingDefns);
            bool showJointLabelPlates = (bool)CriSettingsHelper.GetSettingValue(_jointLabelPlatesSetting, _settings, _settingDefns);

            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_jointLabelsDimension, dimensionSet);

            // Either joint label setting requires the Joint Labels dimension. Joint circles are
            // turned off and the heel label is moved to the top chord only on this path.
            if ((showJointLabels || showJointLabelPlates) && ValidInstancesCollectionPopulated(dimensionInstances, _jointLabelsSetting, _jointLabelsDimension))
            {
                // These magic numbers refer to the GUI of Cynthia and the associated calculations so as to replicate the display in the GUI
                diagramStyle.StyleProperties.SetPropertyValue("CircleJointValues", false);
                diagramStyle.StyleProperties.SetPropertyValue("MoveHeelJointLabelToTC", true);

                // Get the first instance and use it as a template in case we need to add a dimension
                DimensionInstance jointLabelOriginalInstance = dimensionInstances[0];
                if (showJointLabels)
                {
                    // Create the clones for the BC angle dimension instance
                    DimensionInstance top = jointLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    top.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                    top.Definition = jointLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    // int.MaxValue gives the four joint label clones the highest possible
                    // priority; the plate label clones below use one less.
                    top.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue);

                    dimensionSet.Dimensions.Add(top);

                    // Repeat for the right angle dimension instance
                    DimensionInstance right = jointLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    right.Definition = jointLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    right.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.ApexAngled);
                    right.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue);

                    dimensionSet.Dimensions.Add(right);

                    // Repeat for the right angle dimension instance
                    DimensionInstance bottom = jointLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    bottom.Definition = jointLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    bottom.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.LeftAngled);
                    bottom.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue);

                    dimensionSet.Dimensions.Add(bottom);

                    // Repeat for the right angle dimension instance
                    DimensionInstance left = jointLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    left.Definition = jointLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    left.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                    left.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue);

                    dimensionSet.Dimensions.Add(left);

                    ApplyDimensionStyleOverride(_jointLabelsSetting, styleOverrides, top, right, bottom, left);
                }

                // Plate labels reuse the joint label definition's Tabs point, moved to the plate
                // position, in a new definition. Four clones of the derived instance then cover
                // the four orientations.
                if (showJointLabelPlates)
                {
                    //Need to create a plate label Dimension. Therefore we will find the Plate Dimension as a base and modify the Points and Definition.
                    DimensionPointStyle plateLabelDimensionStyle = null;

                    //Now grab the actual dimension styles
                    foreach (DimensionPointStyle dimensionStyle in jointLabelOriginalInstance.Definition.Points)
                    {
                        if (dimensionStyle.PointId == FramePoint.Tabs)
                        {
                            //Now grab a copy of the style.
                            plateLabelDimensionStyle = dimensionStyle.Clone(frameSettings);

                            //Now lets make changes so it acts as a plate label.
                            plateLabelDimensionStyle.UpdatePosition(FramePoint.Plates);
                            break;
                        }
                    }

                    if (plateLabelDimensionStyle == null)
                    {
                        CreateDimensionNotCorrectException(_jointLabelsDimension);
                    }

                    //Now lets make a new Dimension Definition Object, since the definition is tied to all dimensions instances that duplicate from this dimension.
                    DimensionDefinition newJointLabelDimensionDefinition = CreateDimensionDefinition(jointLabelOriginalInstance, "JointLabelPlatesDimensionName", frameSettings);

                    //Now lets add the modified style.
                    newJointLabelDimensionDefinition.Points.Clear();
                    newJointLabelDimensionDefinition.Points.Add(plateLabelDimensionStyle);

                    //We now need to create an instance for the new dimension so that drawjnt can use it.
                    DimensionInstance newJointLabelDimensionInstance = CreateDimensionInstance(jointLabelOriginalInstance, newJointLabelDimensionDefinition, frameSettings);

                    // Create the clones for the BC angle dimension instance
                    DimensionInstance topJointLabelPlates = newJointLabelDimensionInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    topJointLabelPlates.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                    topJointLabelPlates.Definition = newJointLabelDimensionDefinition; //Sets with a reference to the definition if definition is not set as null.
                    topJointLabelPlates.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue - 1);

                    dimensionSet.Dimensions.Add(topJointLabelPlates);

                    // Repeat for the right angle dimension instance
                    DimensionInstance rightJointLabelPlates = newJointLabelDimensionInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    rightJointLabelPlates.Definition = newJointLabelDimensionDefinition; //Sets with a reference to the definition if definition is not set as null.
                    rightJointLabelPlates.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.ApexAngled);
                    rightJointLabelPlates.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue - 1);

                    dimensionSet.Dimensions.Add(rightJointLabelPlates);

                    // Repeat for the right angle dimension instance
                    DimensionInstance bottomJointLabelPlates = newJointLabelDimensionInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    bottomJointLabelPlates.Definition = newJointLabelDimensionDefinition; //Sets with a reference to the definition if definition is not set as null.
                    bottomJointLabelPlates.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.LeftAngled);
                    bottomJointLabelPlates.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue - 1);

                    dimensionSet.Dimensions.Add(bottomJointLabelPlates);

                    // Repeat for the right angle dimension instance
                    DimensionInstance leftJointLabelPlates = newJointLabelDimensionInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    leftJointLabelPlates.Definition = newJointLabelDimensionDefinition; //Sets with a reference to the definition if definition is not set as null.
                    leftJointLabelPlates.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                    leftJointLabelPlates.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), int.MaxValue - 1);

                    dimensionSet.Dimensions.Add(leftJointLabelPlates);

                    ApplyDimensionStyleOverride(_jointLabelPlatesSetting, styleOverrides, topJointLabelPlates, rightJointLabelPlates, bottomJointLabelPlates, leftJointLabelPlates);
                }
            }

            // Removes every original joint label instance, the template included, whatever was
            // built above.
            RemoveInstances(dimensionSet, dimensionInstances);

            // Update the plate label display centerlines settings
            bool showTopPlateLabel = (bool)CriSettingsHelper.GetSettingValue(_topPlateLabelSetting, _settings, _settingDefns);
            bool showBottomPlateLabel = (bool)CriSettingsHelper.GetSettingValue(_bottomPlateLabelSetting, _settings, _settingDefns);

            // When both plate label sizes are on, the top setting's name is the one used in a
            // not-found error.
            string plateLabelSettingName = showTopPlateLabel ? _topPlateLabelSetting : _bottomPlateLabelSetting;

            dimensionInstances = FindDimensionInstancesByName(_plateLabelsDimension, dimensionSet);

            if ((showTopPlateLabel || showBottomPlateLabel) && ValidInstancesCollectionPopulated(dimensionInstances, plateLabelSettingName, _plateLabelsDimension))
            {
                diagramStyle.StyleProperties.SetPropertyValue("ShowLabelPlateName", true);
                diagramStyle.StyleProperties.SetPropertyValue("BoxPlateLabel", false);

                // Plate label clones sit just below the joint labels, at int.MaxValue - 1.
                int priority = int.MaxValue - 1;

                // Get the first instance and use it as a template in case we need to add a dimension
                DimensionInstance plateLabelOriginalInstance = dimensionInstances[0];
                DimensionInstance clone;
                if (showTopPlateLabel)
                {
                    clone = plateLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    clone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                    clone.Definition = plateLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    clone.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), priority);

                    dimensionSet.Dimensions.Add(clone);
                    ApplyDimensionStyleOverride(_topPlateLabelSetting, styleOverrides, clone);

                    // The second top clone is cloned from the first top clone rather than from the
                    // template, and only its orientation is then changed, to Right.
                    DimensionInstance clone1 = clone.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    clone1.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                    dimensionSet.Dimensions.Add(clone1);
                    ApplyDimensionStyleOverride(_topPlateLabelSetting, styleOverrides, clone1);
                }

                if (showBottomPlateLabel)
                {
                    clone = plateLabelOriginalInstance.Clone() as DimensionInstance;

                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    clone.Definition = plateLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                    clone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.ApexAngled);
                    clone.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), priority);

                    dimensionSet.Dimensions.Add(clone);
                    ApplyDimensionStyleOverride(_bottomPlateLabelSetting, styleOverrides, clone);
                }
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            // The layout mode is written last and does not depend on the plate label flags.
            UpdateDiagramStyleEnumProperty(_plateLabelLayoutModeSetting, nameof(DiagramStyle.PlateLabelLayoutMode), diagramStyle, _plateLabelLayoutModes);
        }

        /// <summary>
        /// Splits the pratch setback into left and right dimensions: the template definition's
        /// first point goes into two renamed definitions with Side set to Left and Right. The
        /// template's orientation, offset suppression, end style and priority are set before it is
        /// cloned into the two instances. The template itself is removed with the other originals
        /// at the end.
        /// </summary>
        private void UpdatePratchSetback(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            bool showPratchSetback = (bool)CriSettingsHelper.GetSettingValue(_pratchSetbackSetting, _settings, _settingDefns);
            List<DimensionInstance> pratchSetbackDimensions = FindDimensionInstancesByName(_pratchSetbackDimension, dimensionSet);

            if (showPratchSetback && ValidInstancesCollectionPopulated(pratchSetbackDimensions, _pratchSetbackSetting, _pratchSetbackDimension))
            {
                DimensionInstance pratchSetbackOriginalInstance = pratchSetbackDimensions[0];
                DimensionPointStyle vertexPoint = null;

                // Only the first point is taken, whatever its type; an empty point list throws.
                foreach (DimensionPointStyle tempVertexPoint in pratchSetbackOriginalInstance.Definition.Points)
                {
                    vertexPoint = tempVertexPoint;
                    break;
                }

                if (vertexPoint == null)
                {
                    CreateDimensionNotCorrectException(_pratchSetbackDimension);
                }

                // The original definition should display the left set back
                pratchSetbackOriginalInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.LeftBottom);
                pratchSetbackOriginalInstance.Properties.SetPropertyValue(nameof(DimensionInstance.SurpressOffset), true);
                pratchSetbackOriginalInstance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                pratchSetbackOriginalInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), _maximumPriority);

                var pointStyleLeft = vertexPoint.Clone(frameSettings);
                var pointStyleRight = vertexPoint.Clone(frameSettings);
                // The left definition reuses the original dimension name, and the right one gets
                // its own name.
                var definitionLeft = CreateDimensionDefinition(pratchSetbackOriginalInstance, _pratchSetbackDimension, frameSettings);
                var definitionRight = CreateDimensionDefinition(pratchSetbackOriginalInstance, "Right Pratch Setback", frameSettings);

                definitionLeft.Points.Clear();
                pointStyleLeft.PointOptions.SetPropertyValue<FrameSide>(nameof(VertexPoints.Side), FrameSide.Left);
                definitionLeft.Points.Add(pointStyleLeft);

                definitionRight.Points.Clear();
                pointStyleRight.PointOptions.SetPropertyValue<FrameSide>(nameof(VertexPoints.Side), FrameSide.Right);
                definitionRight.Points.Add(pointStyleRight);

                DimensionInstance leftInstance = CreateDimensionInstance(pratchSetbackOriginalInstance, definitionLeft, frameSettings);
                dimensionSet.Dimensions.Add(leftInstance);

                DimensionInstance rightInstance = CreateDimensionInstance(pratchSetbackOriginalInstance, definitionRight, frameSettings);
                dimensionSet.Dimensions.Add(rightInstance);

                ApplyDimensionStyleOverride(_pratchSetbackSetting, styleOverrides, leftInstance, rightInstance);
            }

            RemoveInstances(dimensionSet, pratchSetbackDimensions);
        }

        /// <summary>
        /// The same left and right split as the setback, applied to the rake length. It uses two
        /// renamed definitions and changes only the template's end style and priority, not its
        /// orientation.
        /// </summary>
        private void UpdatePratchLength(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            List<DimensionInstance> pratchRakedDimensions = FindDimensionInstancesByName(_pratchLengthDimension, dimensionSet);
            bool showPratchRake = (bool)CriSettingsHelper.GetSettingValue(_pratchLengthSetting, _settings, _settingDefns);

            if (showPratchRake && ValidInstancesCollectionPopulated(pratchRakedDimensions, _pratchLengthSetting, _pratchLengthDimension))
            {
                DimensionInstance pratchRakedOriginalInstance = pratchRakedDimensions[0];
                DimensionPointStyle vertexPoint = null;

                foreach (DimensionPointStyle tempVertexPoint in pratchRakedOriginalInstance.Definition.Points)
                {
                    vertexPoint = tempVertexPoint;
                    break;
                }

                if (vertexPoint == null)
                {
                    CreateDimensionNotCorrectException(_pratchLengthDimension);
                }

                pratchRakedOriginalInstance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                pratchRakedOriginalInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), _maximumPriority);

                var pointStyleLeft = vertexPoint.Clone(frameSettings);
                var pointStyleRight = vertexPoint.Clone(frameSettings);
                var definitionLeft = CreateDimensionDefinition(pratchRakedOriginalInstance, "Left Pratch Rake", frameSettings);
                var definitionRight = CreateDimensionDefinition(pratchRakedOriginalInstance, "Right Pratch Rake", frameSettings);

                definitionLeft.Points.Clear();
                pointStyleLeft.PointOptions.SetPropertyValue<FrameSide>(nameof(VertexPoints.Side), FrameSide.Left);
                definitionLeft.Points.Add(pointStyleLeft);

                definitionRight.Points.Clear();
                pointStyleRight.PointOptions.SetPropertyValue<FrameSide>(nameof(VertexPoints.Side), FrameSide.Right);
                definitionRight.Points.Add(pointStyleRight);

                DimensionInstance leftInstance = CreateDimensionInstance(pratchRakedOriginalInstance, definitionLeft, frameSettings);
                dimensionSet.Dimensions.Add(leftInstance);

                DimensionInstance rightInstance = CreateDimensionInstance(pratchRakedOriginalInstance, definitionRight, frameSettings);
                dimensionSet.Dimensions.Add(rightInstance);

                ApplyDimensionStyleOverride(_pratchLengthSetting, styleOverrides, leftInstance, rightInstance);
            }

            RemoveInstances(dimensionSet, pratchRakedDimensions);
        }

        /// <summary>
        /// Update the nib dimension, if required. If the nib dimension should be shown, then extract the nib dimension instance
        /// and update the point style.
        /// </summary>
        /// <param name="dimensionSet">The diagram's dimension set.</param>
        /// <param name="frameSettings"></param>
        /// <param name="styleOverrides"></param>
        /// <param name="nibInstance"></param>
        private void UpdateNibDimensions(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides, out DimensionInstance nibInstance)
        {
            // The guard throws on an empty list, so a cross-brace set without a Nib dimension
            // stops the build here whether or not the nib setting is on.
            var nibInstances = FindDimensionInstancesByName(_nibDimension, dimensionSet);

            if (ValidInstancesCollectionPopulated(nibInstances, _nibSetting, _nibDimension))
            {
                nibInstance = nibInstances[0];
            }
            else
            {
                nibInstance = null;
            }

            if (nibInstance != null)
            {
                DimensionPointStyle nibPointStyle = null;
                foreach (DimensionPointStyle point in nibInstance.Definition.Points)
                {
                    if (point.PointId == FramePoint.NoggingMember)
                    {
                        nibPointStyle = point;
                        break;
                    }
                }

                if (nibPointStyle == null)
                {
                    CreateDimensionNotCorrectException(_nibDimension);
                }

                // The nogging member point is moved to the bottom right of the vertical member and
                // limited to the right-most one. TrySetPropertyValue takes strings, so the bool is
                // passed as text.
                nibPointStyle.PointOptions.TrySetPropertyValue("JointPoint", "BottomRightOfVertMember");
                nibPointStyle.PointOptions.TrySetPropertyValue(nameof(NoggingMemberPoints.RightMostOnly), true.ToString());

                nibInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Bottom);

                // The point and orientation edits are made before the setting test, so even when
                // the nib is hidden, nibInstance carries them into the overhang step.
                if (!(bool)CriSettingsHelper.GetSettingValue(_nibSetting, _settings, _settingDefns))
                {
                    RemoveInstances(dimensionSet, nibInstances);
                    return;
                }

                ApplyDimensionStyleOverride(_nibSetting, styleOverrides, nibInstance);
            }
        }

        /// <summary>
        /// Update the raked overhangs, if required. If the raked overhang dimension should be shown, then the overhang instance
        /// style is updated to match. The setback instance is also updated, if present.
        /// </summary>
        /// <param name="dimensionSet">The diagram's dimension set.</param>
        /// <param name="frameData"></param>
        /// <param name="frameSettings"></param>
        /// <param name="nibInstance"></param>
        /// <param name="styleOverrides"></param>
        /// <param name="overhangInstance"></param>
        private void UpdateRakedOverhangDimensions(DimensionSet dimensionSet, IFrameDimensionInfo frameData, FrameSettings frameSettings,
            DimensionInstance nibInstance, DimensionStyleOverrides styleOverrides, out DimensionInstance overhangInstance)
        {
            // Also throws when the set has no raked overhang dimension. The first one is passed
            // out as overhangInstance for the floor steps even when the raked overhang setting is
            // off.
            bool showRakedOverhang = (bool)CriSettingsHelper.GetSettingValue(_rakedOverhangsSetting, _settings, _settingDefns);
            var overhangInstances = FindDimensionInstancesByName(_rakedOverhangsDimension, dimensionSet);

            if (ValidInstancesCollectionPopulated(overhangInstances, _rakedOverhangsSetting, _rakedOverhangsDimension))
            {
                overhangInstance = overhangInstances[0];
            }
            else
            {
                overhangInstance = null;
            }

            if (showRakedOverhang && overhangInstance != null)
            {
                DimensionPointStyle rakedOverhangPoint = null;

                foreach (DimensionPointStyle point in overhangInstance.Definition.Points)
                {
                    if (point.PointId == FramePoint.RakedOverhangs)
                    {
                        rakedOverhangPoint = point;
                        break;
                    }
                }

                if (rakedOverhangPoint == null)
                {
                    CreateDimensionNotCorrectException(_rakedOverhangsDimension);
                }

                // As with pratch, the template gets the title-block arrow and the maximum priority
                // before instances are cloned from it.
                overhangInstance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                overhangInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), _maximumPriority);

                var leftOverhangStyle = rakedOverhangPoint.Clone(frameSettings);
                var rightOverhangStyle = rakedOverhangPoint.Clone(frameSettings);
                var leftOverhangDefinition = CreateDimensionDefinition(overhangInstance, "Left Raked Overhang", frameSettings);

                leftOverhangDefinition.Points.Clear();
                var rightOverhangDefinition = CreateDimensionDefinition(overhangInstance, "Right Raked Overhang", frameSettings);

                rightOverhangDefinition.Points.Clear();
                // Rafters with a stacked member get an apex-to-stacking-offset dimension on the
                // left, and a right-most sole to left-most sole vertex dimension on the right.
                // Other truss types split the overhang point into primary and secondary positions.
                if (IsRafter(frameData))
                {
                    bool hasStackedMember = false;
                    foreach (IMember member in frameData.Members)
                    {
                        if (member.IsStacked)
                        {
                            hasStackedMember = true;
                            break;
                        }
                    }

                    if (hasStackedMember)
                    {
                        // We need both a normal overhang and a raked overhang dimensions
                        DimensionPointStyle pointStyle1 = rakedOverhangPoint.Clone(frameSettings);
                        DimensionPointStyle pointStyle2 = rakedOverhangPoint.Clone(frameSettings);

                        //Apex
                        leftOverhangStyle.UpdatePosition(FramePoint.PlateAndVerticalJigPoints);
                        leftOverhangStyle.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.Apex);
                        leftOverhangDefinition.Points.Add(leftOverhangStyle);

                        //Soles
                        pointStyle1.UpdatePosition(FramePoint.SolesStackingOffset);
                        leftOverhangDefinition.Points.Add(pointStyle1);

                        //Soles
                        pointStyle2.UpdatePosition(FramePoint.Soles);
                        pointStyle2.PointOptions.SetPropertyValue(nameof(SolePoints.RightMostOnly), true);
                        rightOverhangDefinition.Points.Add(pointStyle2);

                        rightOverhangStyle.UpdatePosition(FramePoint.PlateAndVerticalJigPoints);
                        rightOverhangStyle.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.LeftMostSoleVertex);
                        rightOverhangDefinition.Points.Add(rightOverhangStyle);
                    }
                }
                else
                {
                    leftOverhangStyle.PointOptions.SetPropertyValue<PointPosition>(nameof(PropertySet.PointPosition), PointPosition.Primary);
                    leftOverhangDefinition.Points.Add(leftOverhangStyle);

                    rightOverhangStyle.PointOptions.SetPropertyValue<PointPosition>(nameof(PropertySet.PointPosition), PointPosition.Secondary);
                    rightOverhangDefinition.Points.Add(rightOverhangStyle);
                }

                // The left instance is at-point-angled and the right one right-bottom; both take
                // the raked overhang override.
                DimensionInstance leftInstance = CreateDimensionInstance(overhangInstance, leftOverhangDefinition, frameSettings);
                leftInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                dimensionSet.Dimensions.Add(leftInstance);

                DimensionInstance rightInstance = CreateDimensionInstance(overhangInstance, rightOverhangDefinition, frameSettings);
                rightInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.RightBottom);
                dimensionSet.Dimensions.Add(rightInstance);

                ApplyDimensionStyleOverride(_rakedOverhangsSetting, styleOverrides, leftInstance, rightInstance);

                // With a nib template, a setback dimension is added from a renamed copy of the nib
                // definition. Nogging points move to the left-most sole corner jig point, and all
                // other points put their text right of or above the tick. It is top-oriented and
                // takes the nib setting's override.
                if (nibInstance != null)
                {
                    //Edit the nib dimension to allow the saddle height to be shown
                    //First, clone the nib intsance, but not the definition in the dimension set database
                    //Then change the points on the definition and add it to the database
                    DimensionDefinition definitionToModify =
                        CreateDimensionDefinition(nibInstance, "~internalSetbackDimension~", frameSettings);

                    //Then edit the drimension definition points to allow a second dimension to be shown on the nib dimension.
                    foreach (DimensionPointStyle point in definitionToModify.Points)
                    {
                        if (point.PointId == FramePoint.NoggingMember)
                        {
                            point.UpdatePosition(FramePoint.PlateAndVerticalJigPoints);
                            point.PointOptions.TrySetPropertyValue(nameof(JigTabPoints.TrussPoint), TrussPoint.LeftMostSoleCorner.ToString());
                        }
                        else
                        {
                            point.TrySetPropertyValue(nameof(PropertySet.DistanceTextLocation),
                                DistanceTextLocation.RightOrAboveTick.ToString());
                        }
                    }

                    DimensionInstance nibInstance1 =
                        CreateDimensionInstance(nibInstance, definitionToModify, frameSettings);
                    nibInstance1.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation),
                            DimensionOrientation.Top);
                    dimensionSet.Dimensions.Add(nibInstance1);

                    ApplyDimensionStyleOverride(_nibSetting, styleOverrides, nibInstance1);
                }
            }

            // Every original raked overhang instance, the template included, is removed, while the
            // caller still holds overhangInstance.
            RemoveInstances(dimensionSet, overhangInstances);
        }

        /// <summary>
        /// Updates the floor horizontal dimension.
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="frameSettings">The frame settings.</param>
        /// <param name="overhangInstance">The overhang instance.</param>
        /// <param name="styleOverrides">The style overrides.</param>
        private void UpdateFloorHorizontalDimensions(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionInstance overhangInstance, DimensionStyleOverrides styleOverrides)
        {
            // Creates left and right floor horizontal dimensions in the floor set from the
            // overhang template's RakedOverhangs point. Both are measured as length, split into
            // primary and secondary positions, and left-oriented. The setting, a template and a
            // floor set are all required; otherwise nothing happens.
            bool showFloorDetailsValue = (bool)CriSettingsHelper.GetSettingValue(_horizontalFloorDetailsSetting, _settings, _settingDefns);

            if (showFloorDetailsValue && overhangInstance != null && dimensionSet != null)
            {
                DimensionPointStyle overhangPoint = null;

                //We need to find the rafter overhang style to clone off of.
                foreach (DimensionPointStyle iterationDimensionStyle in overhangInstance.Definition.Points)
                {
                    if (iterationDimensionStyle.PointId == FramePoint.RakedOverhangs)
                    {
                        overhangPoint = iterationDimensionStyle;
                        break;
                    }
                }

                if (overhangPoint == null)
                {
                    CreateDimensionNotCorrectException(_floorDetailsHorizontal);
                }

                //We need to update the dimension properties since it has been determined that we will be using the overhang point to make a new floor horizontal dimension.
                //Left over properties from a regular rafter overhang.
                overhangInstance.Properties.SetPropertyValue(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                overhangInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), _maximumPriority);

                //We need to have to made point styles, one for the left and the other for the right dimension.
                //We need to clone over the points return a PointStyle and then provide that to the new dimension definitions, then provide this style to a definition object.
                var leftStyle = overhangPoint.Clone(frameSettings);
                var rightStyle = overhangPoint.Clone(frameSettings);
                leftStyle.SetPropertyValue<DistanceValue>(nameof(PropertySet.DistanceValue), DistanceValue.Length);
                rightStyle.SetPropertyValue<DistanceValue>(nameof(PropertySet.DistanceValue), DistanceValue.Length);

                //Now create the Dimension definition objects that can then be passed to new instance objects that will appear in the dimension set.
                var leftDefinition = CreateDimensionDefinition(overhangInstance, "Left Floor Horizontal", frameSettings);
                var rightDefinition = CreateDimensionDefinition(overhangInstance, "Right Floor Horizontal", frameSettings);

                leftDefinition.Points.Clear();
                leftStyle.PointOptions.SetPropertyValue<PointPosition>(nameof(PropertySet.PointPosition), PointPosition.Primary);
                leftDefinition.Points.Add(leftStyle);

                rightDefinition.Points.Clear();
                rightStyle.PointOptions.SetPropertyValue<PointPosition>(nameof(PropertySet.PointPosition), PointPosition.Secondary);
                rightDefinition.Points.Add(rightStyle);

                //Now I need to change the orientation of the property list so that it is no longer just orientation Left Bottom but actually
                //the floor horizontal dimensions
                //Set the Dimension Instance to the Definition and orientate it appropriately
                DimensionInstance leftInstance = CreateDimensionInstance(overhangInstance, leftDefinition, frameSettings);
                leftInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Left);
                dimensionSet.Dimensions.Add(leftInstance);

                DimensionInstance rightInstance = CreateDimensionInstance(overhangInstance, rightDefinition, frameSettings);
                rightInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Left);
                dimensionSet.Dimensions.Add(rightInstance);

                ApplyDimensionStyleOverride(_horizontalFloorDetailsSetting, styleOverrides, leftInstance, rightInstance);
            }
        }

        /// <summary>
        /// Determines whether we need to do anything before going to the setting.
        /// </summary>
        private void UpdateNorthLightOverhangDimensions(DimensionSet dimensionSet, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // North light horizontal, raked and height dimensions are each cut down to their first
            // instance when enabled, at priority 99998 with the north light override. Every other
            // instance of those names, or all of them when the setting is off, is removed.
            const int Priority = _maximumPriority - 1;
            bool northlightOverhangEnabled = (bool)CriSettingsHelper.GetSettingValue(_northlightOverhangSetting, _settings, _settingDefns);

            //Update Northlight Horizontal Dimension
            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_northLightOverhangHorizontalDimension, dimensionSet);

            if (northlightOverhangEnabled && ValidInstancesCollectionPopulated(dimensionInstances, _northlightOverhangSetting, _northLightOverhangHorizontalDimension))
            {
                DimensionInstance firstInstance = dimensionInstances[0];
                // Taking the kept instance out of the list is what spares it from the removal that
                // follows.
                dimensionInstances.Remove(firstInstance);
                firstInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), Priority);

                ApplyDimensionStyleOverride(_northlightOverhangSetting, styleOverrides, firstInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            //Update Northlight Raked Dimension
            dimensionInstances = FindDimensionInstancesByName(_northLightOverhangRakedDimension, dimensionSet);

            if (northlightOverhangEnabled && ValidInstancesCollectionPopulated(dimensionInstances, _northlightOverhangSetting, _northLightOverhangRakedDimension))
            {
                DimensionInstance firstInstance = dimensionInstances[0];
                dimensionInstances.Remove(firstInstance);
                firstInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), Priority);

                ApplyDimensionStyleOverride(_northlightOverhangSetting, styleOverrides, firstInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            //Update Northlight Raked Height Dimension
            dimensionInstances = FindDimensionInstancesByName(_northLightOverhangHeightDimension, dimensionSet);

            if (northlightOverhangEnabled && ValidInstancesCollectionPopulated(dimensionInstances, _northlightOverhangSetting, _northLightOverhangHeightDimension))
            {
                DimensionInstance firstInstance = dimensionInstances[0];
                dimensionInstances.Remove(firstInstance);
                firstInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), Priority);

                ApplyDimensionStyleOverride(_northlightOverhangSetting, styleOverrides, firstInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);
        }

        private void UpdateMitreDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // The bevel flag follows the setting even when no bevel dimension exists, because it
            // is written before validation.
            bool showMitreDimensions = (bool)CriSettingsHelper.GetSettingValue(_mitreInfoSetting, _settings, _settingDefns);

            // Need to turn the mitres on or off
            diagramStyle.StyleProperties.SetPropertyValue("ShowBevels", showMitreDimensions);

            List<DimensionInstance> dimensionsToProcess = FindDimensionInstancesByName(_bevelLabelsDimension, dimensionSet);

            if (showMitreDimensions && ValidInstancesCollectionPopulated(dimensionsToProcess, _mitreInfoSetting, _bevelLabelsDimension))
            {
                DimensionInstance bevelLabelOriginalInstance = dimensionsToProcess[0];
                DimensionPointStyle bevelPoint = null;

                foreach (DimensionPointStyle tempBevelPoint in bevelLabelOriginalInstance.Definition.Points)
                {
                    bevelPoint = tempBevelPoint;
                    break;
                }

                if (bevelPoint == null)
                {
                    CreateDimensionNotCorrectException(_bevelLabelsDimension);
                }

                bool showValueAndType = (bool)CriSettingsHelper.GetSettingValue(_showMitreValueAndTypeSetting, _settings, _settingDefns);
                // ShowAngleValue is set on the first point of the template definition itself, and
                // that definition is assigned to both clones below.
                bevelPoint.PointOptions.SetPropertyValue(nameof(MitreVertexPoints.ShowAngleValue), showValueAndType);

                DimensionInstance frontClone = bevelLabelOriginalInstance.Clone() as DimensionInstance;

                //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                frontClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.LeftAngled);
                frontClone.Definition = bevelLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                dimensionSet.Dimensions.Add(frontClone);

                // Repeat for the right bevel dimension instance
                DimensionInstance backClone = bevelLabelOriginalInstance.Clone() as DimensionInstance;

                //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                backClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                backClone.Definition = bevelLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null
                dimensionSet.Dimensions.Add(backClone);

                ApplyDimensionStyleOverride(_mitreInfoSetting, styleOverrides, frontClone, backClone);
            }

            RemoveInstances(dimensionSet, dimensionsToProcess);
        }

        private void UpdateHangerDimensions(DimensionSet dimensionSet, FrameSettings frameSettings, HangerDimensionPositions dimensionPositions, DimensionStyleOverrides styleOverrides)
        {
            // Hanger labels use plain show-or-remove. The all-back and all-front hanger dimensions
            // are derived from the first Hangers All Back instance.
            UpdateDimensionInstance(_hangerLabelsSetting, _hangerLabelsDimension, dimensionSet, styleOverrides);

            //For Hanger show all back, this one has an extra property I need to set.
            bool backSetMember = (bool)CriSettingsHelper.GetSettingValue(_frontHangersSetting, _settings, _settingDefns);
            // backSetMember holds the front hangers setting and frontSetMember the back one. The
            // back instance is built when frontSetMember is true and the front instance when
            // backSetMember is true. The error message prefers the front setting's name.
            bool frontSetMember = (bool)CriSettingsHelper.GetSettingValue(_backHangersSetting, _settings, _settingDefns);

            string settingName = backSetMember ? _frontHangersSetting : _backHangersSetting;

            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_generalHangerPositionDimension, dimensionSet);

            if ((backSetMember || frontSetMember) && ValidInstancesCollectionPopulated(dimensionInstances, settingName, _generalHangerPositionDimension))
            {
                DimensionInstance originalInstance = dimensionInstances[0];
                DimensionPointStyle pointStyle = null;
                foreach (DimensionPointStyle tempHangerStyle in originalInstance.Definition.Points)
                {
                    pointStyle = tempHangerStyle;
                    break;
                }

                if (pointStyle == null)
                {
                    CreateDimensionNotCorrectException(_generalHangerPositionDimension);
                }

                // The template's orientation and end style are set before both definitions are
                // derived. Each derived definition keeps only a copy of the first point, with
                // HangerSelection set to Back or Front.
                originalInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Bottom);
                originalInstance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                if (frontSetMember)
                {
                    DimensionDefinition definitionBack = CreateDimensionDefinition(originalInstance, "All back hangers", frameSettings);

                    //Need to create a new Point Style we can modify and add to the new Dimension Definition.
                    DimensionPointStyle pointintStyleBack = pointStyle.Clone(frameSettings);

                    //Need to clear any set dimension points in the newly created definition since the default definition contains all memebr points.
                    definitionBack.Points.Clear();

                    //Update the point in the use it below the truss option.
                    pointintStyleBack.PointOptions.SetPropertyValue<HangerSelection>(nameof(HangerPoints.HangerSelection), HangerSelection.Back);
                    definitionBack.Points.Add(pointintStyleBack);

                    DimensionInstance instanceBack = CreateDimensionInstance(originalInstance, definitionBack, frameSettings);
                    dimensionSet.Dimensions.Add(instanceBack);
                    ApplyDimensionStyleOverride(_backHangersSetting, styleOverrides, instanceBack);
                }

                if (backSetMember)
                {
                    //Need to create duplicate to make a top dimension for hangers front.
                    DimensionDefinition definitionFront = CreateDimensionDefinition(originalInstance, "All front hangers", frameSettings);

                    //Need to create a new Point Style we can modify and add to the new Dimension Definition.
                    DimensionPointStyle pointintStyleFront = pointStyle.Clone(frameSettings);

                    //Need to clear any set dimension points in the newly created definition since the default definition contains all memebr points.
                    definitionFront.Points.Clear();

                    pointintStyleFront.PointOptions.SetPropertyValue<HangerSelection>(nameof(HangerPoints.HangerSelection), HangerSelection.Front);
                    definitionFront.Points.Add(pointintStyleFront);

                    //Create a new Dimension Instance since there is no longer enough information left in the single dimension.
                    DimensionInstance instanceFront = CreateDimensionInstance(originalInstance, definitionFront, frameSettings);
                    dimensionSet.Dimensions.Add(instanceFront);
                    ApplyDimensionStyleOverride(_frontHangersSetting, styleOverrides, instanceFront);
                }
            }

            // All original all-back instances, the template included, are then removed.
            RemoveInstances(dimensionSet, dimensionInstances);

            // All the other hangers have points with a base of Before Truss point, so these can have dimension positions applied to them
            UpdateHangerDimensionInstance(_hangersFittedFrontSetting, _hangerFactoryFittedFrontDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersFittedBackSetting, _hangerFactoryFittedBackDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersStandardFrontSetting, _hangerStandardFrontDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersStandardBackSetting, _hangerStandardBackDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersNailFrontSetting, _hangerNailFrontDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersNailBackSetting, _hangerNailBackDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangerNoStdFrontSetting, _hangerNoStdNoFittedFrontDimension, dimensionSet, dimensionPositions, styleOverrides);
            UpdateHangerDimensionInstance(_hangersNoStdBackSetting, _hangerNoStdNoFittedBackDimension, dimensionSet, dimensionPositions, styleOverrides);
        }


        private void UpdateHoldDownDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings, HangerDimensionPositions dimensionPositions, DimensionStyleOverrides styleOverrides)
        {
            // Hold-down labels are duplicated as at-point-angled and bottom clones that share the
            // template's definition, after which all originals are removed. Hold-down dimensions
            // then go through the hanger position path.
            bool holddownLabelsEnabled = (bool)CriSettingsHelper.GetSettingValue(_holdDownLabelsSetting, _settings, _settingDefns);
            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_holdDownLabelsDimension, dimensionSet);

            if (holddownLabelsEnabled && ValidInstancesCollectionPopulated(dimensionInstances, _holdDownLabelsSetting, _holdDownLabelsDimension))
            {
                DimensionInstance holddownLabelOriginalInstance = dimensionInstances[0];

                DimensionInstance frontClone = holddownLabelOriginalInstance.Clone() as DimensionInstance;

                //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                frontClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.AtPointAngled);
                frontClone.Definition = holddownLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null.
                dimensionSet.Dimensions.Add(frontClone);

                // Repeat for the right bevel dimension instance
                DimensionInstance backClone = holddownLabelOriginalInstance.Clone() as DimensionInstance;

                //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                backClone.Definition = holddownLabelOriginalInstance.Definition; //Sets with a reference to the definition if definition is not set as null
                backClone.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Bottom);
                dimensionSet.Dimensions.Add(backClone);

                ApplyDimensionStyleOverride(_holdDownLabelsSetting, styleOverrides, frontClone, backClone);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            UpdateHangerDimensionInstance(_holdDownsSetting, _holdDownDimension, dimensionSet, dimensionPositions, styleOverrides);
        }

        private void UpdateJigDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // Bottom chord jig points keep their first instance when shown and drop the rest. The
            // two complete-raking settings are then stored inverted, as horizontal-only flags.
            bool showJigPointsValue = (bool)CriSettingsHelper.GetSettingValue(_bottomChordJigPointsSetting, _settings, _settingDefns);
            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_bottomChordJigPointsDimension, dimensionSet);

            if (showJigPointsValue && ValidInstancesCollectionPopulated(dimensionInstances, _bottomChordJigPointsSetting, _bottomChordJigPointsDimension))
            {
                DimensionInstance originalInstance = dimensionInstances[0];
                dimensionInstances.Remove(originalInstance);

                ApplyDimensionStyleOverride(_bottomChordJigPointsSetting, styleOverrides, originalInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            bool showCompleteBcRaking = (bool)CriSettingsHelper.GetSettingValue(_showCompleteBottomChordJigPointsSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("ShowOnlyBCHorizontalDimension", !showCompleteBcRaking);

            bool showCompleteTcRaking = (bool)CriSettingsHelper.GetSettingValue(_showCompleteTopChordJigPointsSetting, _settings, _settingDefns);
            diagramStyle.StyleProperties.SetPropertyValue("UseOnlyHorizontalDimension", !showCompleteTcRaking);

            bool showTopJigValue = (bool)CriSettingsHelper.GetSettingValue(_topChordJigPointsSetting, _settings, _settingDefns);
            bool showHorizontalTopJigValue = (bool)CriSettingsHelper.GetSettingValue(_horizontalTopChordJigPointsSetting, _settings, _settingDefns);

            // Top chord jig points can yield an angled and a horizontal-only variant from the same
            // template point; they differ only in UseHorizontalTopChordOnly. The template is then
            // removed with the rest.
            string topJigSettingName = showTopJigValue ? _topChordJigPointsSetting : _horizontalTopChordJigPointsSetting;
            dimensionInstances = FindDimensionInstancesByName(_topChordJigPointsDimension, dimensionSet);

            if ((showTopJigValue || showHorizontalTopJigValue) && ValidInstancesCollectionPopulated(dimensionInstances, topJigSettingName, _topChordJigPointsDimension))
            {
                DimensionInstance originalInstance = dimensionInstances[0];

                //Need to update some properties for the specific dimension. You will also need to create a clone in order to duplicate the dimension.
                //Values are from reverse engineering.
                DimensionPointStyle originalInstanceStyle = null;

                //Boilerplate code copied from other examples of using dimension definitions to set the styles.
                //There should only ever be one.
                foreach (DimensionPointStyle dimensionStyle in originalInstance.Definition.Points)
                {
                    originalInstanceStyle = dimensionStyle;
                    break;
                }

                if (originalInstanceStyle == null)
                {
                    CreateDimensionNotCorrectException(_topChordJigPointsDimension);
                }

                //Left over properties from a regular rafter overhang.
                originalInstance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Left);
                originalInstance.Properties.SetPropertyValue<EndStyle>(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlock);
                if (showTopJigValue)
                {
                    DimensionDefinition definitionToModify = CreateDimensionDefinition(originalInstance, "Top chord jig points", frameSettings);
                    DimensionPointStyle newPointStyle = originalInstanceStyle.Clone(frameSettings);
                    definitionToModify.Points.Clear();
                    newPointStyle.PointOptions.SetPropertyValue(nameof(JigTabPoints.UseHorizontalTopChordOnly), false);
                    definitionToModify.Points.Add(newPointStyle);
                    DimensionInstance instanceAngled = CreateDimensionInstance(originalInstance, definitionToModify, frameSettings);
                    dimensionSet.Dimensions.Add(instanceAngled);
                    ApplyDimensionStyleOverride(_topChordJigPointsSetting, styleOverrides, instanceAngled);
                }

                if (showHorizontalTopJigValue)
                {
                    DimensionDefinition definitionToModify = CreateDimensionDefinition(originalInstance, "Horizontal top chord jig points", frameSettings);
                    DimensionPointStyle newPointStyle = originalInstanceStyle.Clone(frameSettings);
                    definitionToModify.Points.Clear();
                    newPointStyle.PointOptions.SetPropertyValue(nameof(JigTabPoints.UseHorizontalTopChordOnly), true);
                    definitionToModify.Points.Add(newPointStyle);
                    DimensionInstance instanceHorizontal = CreateDimensionInstance(originalInstance, definitionToModify, frameSettings);
                    dimensionSet.Dimensions.Add(instanceHorizontal);
                    ApplyDimensionStyleOverride(_horizontalTopChordJigPointsSetting, styleOverrides, instanceHorizontal);
                }
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            // Camber dimensions are updated here, right after the jig dimensions and on the same
            // cross-brace set.
            UpdateCamberDimensions(dimensionSet, diagramStyle, styleOverrides);
        }

        private void UpdateCamberDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, DimensionStyleOverrides styleOverrides)
        {
            // Circled camber dimension.
            UpdateDiagramStyleBoolProperty(_circledCamberSetting, "CircleCamberValues", diagramStyle);

            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_camberLabelsDimension, dimensionSet);

            bool showCamberLabel = (bool)CriSettingsHelper.GetSettingValue(_camberLabelsSetting, _settings, _settingDefns);
            bool showCamberLocationApex = (bool)CriSettingsHelper.GetSettingValue(_camberLocationApexSetting, _settings, _settingDefns);
            bool showCamberLocationOrigin = (bool)CriSettingsHelper.GetSettingValue(_camberLocationOriginSetting, _settings, _settingDefns);
            bool showCamberLocationY = (bool)CriSettingsHelper.GetSettingValue(_camberLocationYSetting, _settings, _settingDefns);

            // The first enabled camber setting, checked in the order label, apex, origin, Y, names
            // the setting in a not-found error. The name stays empty when none are on, and then
            // validation is never reached.
            string settingName = string.Empty;
            if (showCamberLabel)
            {
                settingName = _camberLabelsSetting;
            }
            else if (showCamberLocationApex)
            {
                settingName = _camberLocationApexSetting;
            }
            else if (showCamberLocationOrigin)
            {
                settingName = _camberLocationOriginSetting;
            }
            else if (showCamberLocationY)
            {
                settingName = _camberLocationYSetting;
            }

            bool removeCamberDimension = true;  // If the value is false, then the camber dimension should not be removed.

            DimensionInstance camberLabelOriginalInstance = null;
            if ((showCamberLabel || showCamberLocationApex || showCamberLocationOrigin || showCamberLocationY) &&
                 ValidInstancesCollectionPopulated(dimensionInstances, settingName, _camberLabelsDimension))
            {
                // The camber label instance is the template that each combined location copies. It
                // stays in the set only when camber labels themselves are on.
                camberLabelOriginalInstance = dimensionInstances[0];

                if (showCamberLabel)
                {
                    removeCamberDimension = false;
                }
            }

            //FYI. These priorities are required to ensure that the camber dimensions are actually the last in the priority list. I am assuming that once the Maximum Priority is exceeded then the dimensions become random.
            int priority = _camberPriority;
            // Each enabled location adds its own dimension plus a copy of the camber label
            // template, taking two priorities. When no camber setting is on, the template is null
            // and every call goes straight to removal.
            AddCamberLabelCombinedDimensions(showCamberLocationApex, _camberLocationApexSetting, _bottomChordCamberApexDimension, DistanceStyle.MeasuredFromReferenceAlongGrade,
                    camberLabelOriginalInstance, dimensionSet, true, styleOverrides, ref priority);
            AddCamberLabelCombinedDimensions(showCamberLocationOrigin, _camberLocationOriginSetting, _bottomChordCamberOriginDimension, DistanceStyle.Absolute,
                    camberLabelOriginalInstance, dimensionSet, true, styleOverrides, ref priority);
            AddCamberLabelCombinedDimensions(showCamberLocationY, _camberLocationYSetting, _bottomChordCamberYDimension, DistanceStyle.Height,
                    camberLabelOriginalInstance, dimensionSet, false, styleOverrides, ref priority);

            if (removeCamberDimension)
            {
                RemoveInstances(dimensionSet, dimensionInstances);
            }
            else
            {
                // Apply any style overrides from the Camber dimension
                ApplyDimensionStyleOverride(_camberLabelsSetting, styleOverrides, dimensionInstances.ToArray());
            }
        }

        /// <summary>
        /// For an enabled location with a template, the first instance of the location dimension is
        /// cloned with the given distance style and the next priority. A copy of the camber label
        /// instance is then added with the priority after that. The location's original instances
        /// are removed in every case.
        /// </summary>
        private void AddCamberLabelCombinedDimensions(bool includeDimension, string settingName, string dimensionName, DistanceStyle distanceStyle,
             DimensionInstance originalCamberLabelInstance, DimensionSet dimensionSet, bool displayMeasurements,
            DimensionStyleOverrides styleOverrides, ref int priority)
        {
            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(dimensionName, dimensionSet);

            if (includeDimension && null != originalCamberLabelInstance &&
                ValidInstancesCollectionPopulated(dimensionInstances, settingName, dimensionName))
            {
                var newInstance = dimensionInstances[0].Clone() as DimensionInstance;
                newInstance.SaveAs();

                newInstance.Properties.SetPropertyValue<DistanceStyle>(nameof(DimensionInstance.DistanceStyle), distanceStyle);
                newInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), priority++);
                // The Y-only location passes displayMeasurements false, which sets a 0pt font on
                // every point of the new instance's definition.
                if (!displayMeasurements)
                {
                    foreach (DimensionPointStyle tempPointStyle in newInstance.Definition.Points)
                    {
                        tempPointStyle.SetPropertyValue(nameof(PropertySet.FontSize), "0pt");
                    }
                }
                // The origin location uses an architectural stroke end. The apex location uses a
                // camber-line arrow end and adds to the definition a rafter apex point with
                // DistanceStyle.CamberPLine.
                if (settingName == _camberLocationOriginSetting)
                {
                    newInstance.Properties.SetPropertyValue(nameof(DimensionInstance.EndStyle), EndStyle.ArchitecturalStroke);
                }
                else if (settingName == _camberLocationApexSetting)
                {
                    // The Dimension definition keeps a reference to the one style we have. Since we are going to add another style we need to do this.
                    // Example, I want to still have a dimension from top chord to bottom instead of a camber dimension.
                    //Very Important to Set the properties first, since the  definition reference will change all definitions to be orientation left.
                    newInstance.Properties.SetPropertyValue(nameof(DimensionInstance.EndStyle), EndStyle.ArrowForTitleBlockCamberLine);
                    // The extra point is cloned with newInstance.Owner rather than with
                    // frameSettings.
                    var camberStyle = newInstance.Definition.Points.First().Clone(newInstance.Owner);
                    camberStyle.UpdatePosition(FramePoint.RafterApex);
                    camberStyle.SetPropertyValue(nameof(PropertySet.DistanceStyle), DistanceStyle.CamberPLine);
                    newInstance.Definition.Points.Add(camberStyle);
                }

                ApplyDimensionStyleOverride(settingName, styleOverrides, newInstance);

                DimensionInstance originalCopyInstance = originalCamberLabelInstance.Clone() as DimensionInstance;
                originalCopyInstance.SaveAs();
                originalCopyInstance.Properties.SetPropertyValue<int>(nameof(DimensionInstance.Priority), priority++);
                originalCopyInstance.Properties.SetPropertyValue<DistanceStyle>(nameof(DimensionInstance.DistanceStyle), distanceStyle);

                dimensionSet.Dimensions.Add(newInstance);
                dimensionSet.Dimensions.Add(originalCopyInstance);
                ApplyDimensionStyleOverride(settingName, styleOverrides, originalCopyInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);
        }
        /// <summary>
        /// Updates the show/hide for all the types of dimensioning options for the McJig reference points.
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="diagramStyle">The dimensioning style.</param>
        private void UpdateSpanDimensions(DimensionSet dimensionSet, DiagramStyle diagramStyle, DimensionStyleOverrides styleOverrides)
        {
            // The jig height instance is kept only if the actual span instance was kept and the
            // jig-height-with-span setting is on. removeJigHeight becomes true only when the span
            // instance survives.
            bool removeJigHeight = false;

            List<DimensionInstance> dimensionInstances = FindDimensionInstancesByName(_actualSpanDimension, dimensionSet);

            if ((bool)CriSettingsHelper.GetSettingValue(_actualSpanSetting, _settings, _settingDefns) &&
                ValidInstancesCollectionPopulated(dimensionInstances, _actualSpanSetting, _actualSpanDimension))
            {
                DimensionInstance dimensionInstance = dimensionInstances[0];
                dimensionInstances.Remove(dimensionInstance);
                removeJigHeight = true;

                ApplyDimensionStyleOverride(_actualSpanSetting, styleOverrides, dimensionInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            dimensionInstances = FindDimensionInstancesByName(_jigHeightDimension, dimensionSet);

            bool removeTurboWeb = (bool)CriSettingsHelper.GetSettingValue(_jigHeightWithSpanSetting, _settings, _settingDefns);

            // Validation is reached only when both flags are true, so a missing jig-only summary
            // dimension is tolerated in every other case.
            if (removeJigHeight && removeTurboWeb && ValidInstancesCollectionPopulated(dimensionInstances, _jigHeightWithSpanSetting, _jigHeightDimension))
            {
                DimensionInstance dimensionInstance = dimensionInstances[0];
                dimensionInstances.Remove(dimensionInstance);

                ApplyDimensionStyleOverride(_jigHeightWithSpanSetting, styleOverrides, dimensionInstance);
            }

            RemoveInstances(dimensionSet, dimensionInstances);

            UpdateDimensionInstance(_spanAndOverhangsSetting, _spanAndOverhangDimension, dimensionSet, styleOverrides);
        }

        /// <summary>
        /// Updates the show/hide for all the types of dimensioning options for the right vertical dimension
        /// </summary>
        /// <param name="dimensionSet">The dimension set.</param>
        /// <param name="frameData"></param>
        /// <param name="frameSettings"></param>
        /// <param name="styleOverrides"></param>
        private void UpdateRightVerticalDimensions(DimensionSet dimensionSet, IFrameDimensionInfo frameData, FrameSettings frameSettings, DimensionStyleOverrides styleOverrides)
        {
            // The first right vertical instance is kept with its override. A scissor height
            // dimension is added from its plate-and-vertical jig point, running from the bearing
            // point to the left-most corner and oriented right. The instance's absence throws even
            // when the setting is off.
            bool showRightVerticalDimensions = (bool)CriSettingsHelper.GetSettingValue(_rightVerticalSetting, _settings, _settingDefns);
            var rightVerticalInstances = FindDimensionInstancesByName(_rightVerticalDimension, dimensionSet);
            DimensionInstance rightVertInstance;

            if (ValidInstancesCollectionPopulated(rightVerticalInstances, _rightVerticalSetting, _rightVerticalDimension))
            {
                rightVertInstance = rightVerticalInstances[0];
            }
            else
            {
                rightVertInstance = null;
            }

            if (showRightVerticalDimensions && rightVertInstance != null)
            {
                // Remove the "right vertical dimension" from the list, since we will be using a modified dimension instead
                rightVerticalInstances.Remove(rightVertInstance);
                ApplyDimensionStyleOverride(_rightVerticalSetting, styleOverrides, rightVertInstance);

                DimensionPointStyle rightVerticalOriginalStyle = null;

                //We need to find the original dimension style to replace in the dimension set with 2 new style options
                foreach (DimensionPointStyle iterationDimensionStyle in rightVertInstance.Definition.Points)
                {
                    if (iterationDimensionStyle.PointId == FramePoint.PlateAndVerticalJigPoints)
                    {
                        rightVerticalOriginalStyle = iterationDimensionStyle;
                        break;
                    }
                }

                if (rightVerticalOriginalStyle == null)
                {
                    CreateDimensionNotCorrectException(_rightVerticalDimension);
                }

                var definition = CreateDimensionDefinition(rightVertInstance, "Scissor Height", frameSettings);
                definition.Points.Clear();

                DimensionPointStyle bearingPoint = rightVerticalOriginalStyle.Clone(frameSettings);
                bearingPoint.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.Bearing);
                definition.Points.Add(bearingPoint);

                DimensionPointStyle cornerPoint = rightVerticalOriginalStyle.Clone(frameSettings);
                cornerPoint.PointOptions.SetPropertyValue<TrussPoint>(nameof(JigTabPoints.TrussPoint), TrussPoint.LeftMostCorner);
                definition.Points.Add(cornerPoint);

                DimensionInstance instance = CreateDimensionInstance(rightVertInstance, definition, frameSettings);
                instance.Properties.SetPropertyValue<DimensionOrientation>(nameof(DimensionInstance.Orientation), DimensionOrientation.Right);
                dimensionSet.Dimensions.Add(instance);
                ApplyDimensionStyleOverride(_rightVerticalSetting, styleOverrides, instance);
            }

            RemoveInstances(dimensionSet, rightVerticalInstances);
        }
        /// <summary>
        /// Assigns the populated override for the setting to every instance passed, or sets each
        /// instance's override to null when none is populated for that name.
        /// </summary>
        private void ApplyDimensionStyleOverride(string settingName, DimensionStyleOverrides styleOverrides, params DimensionInstance[] instances)
        {
            if (styleOverrides.TryGetPopulatedStyleOverride(settingName, out DimensionStyleOverride styleOverride))
            {
                foreach (var instance in instances)
                {
                    instance.StyleOverride = styleOverride;
                }
            }
            else
            {
                foreach (var instance in instances)
                {
                    instance.StyleOverride = null;
                }
            }
        }
        #endregion
        #endregion

        #region Nested Class Declaration
        /// <summary>
        /// Class which represents the Dimension Style Overrides setting.
        /// </summary>
        private class DimensionStyleOverridesSetting :
            IDataProviderReportSettingContextualMergeable,
            IDataProviderReportSettingContextual
        {
            /// <summary>
            /// Fixed identifier returned by Id.
            /// </summary>
            private static readonly Guid _id = new Guid("{8589EE60-11C7-4E5B-8870-2874C6631238}");
            /// <summary>
            /// Setting names offered to the style overrides editor. The list reads the outer
            /// class's static strings, which are assigned at the start of the outer static
            /// constructor, before this type is first constructed there.
            /// </summary>
            private static readonly List<string> _styleOverrideNames =
                new List<string>
                {
                    _analogSetting,
                    _anglesSetting,
                    _bearingLabelsSetting,
                    _bearingsSetting,
                    _bracesSetting,
                    _actualSpanSetting,
                    _beamPocketHeightSetting,
                    _beamPocketWidthSetting,
                    _camberLocationYSetting,
                    _camberLocationApexSetting,
                    _camberLabelsSetting,
                    _bottomChordJigPointsSetting,
                    _bottomChordPanelSettings,
                    _bearingBlockVerticalSetting,
                    _bearingCentreSetting,
                    _bottomChordLengthSetting,
                    _horizontalFloorDetailsSetting,
                    _backHangersSetting,
                    _frontHangersSetting,
                    _hangersFittedBackSetting,
                    _hangersFittedFrontSetting,
                    _hangersNailBackSetting,
                    _hangersNailFrontSetting,
                    _hangersNoStdBackSetting,
                    _hangerNoStdFrontSetting,
                    _hangersStandardBackSetting,
                    _hangersStandardFrontSetting,
                    _holdDownsSetting,
                    _horizontalTopChordJigPointsSetting,
                    _nibSetting,
                    _northlightOverhangSetting,
                    _overallLengthSetting,
                    _overallHeightSetting,
                    _rakedOverhangsSetting,
                    _pitchBreakHeightSetting,
                    _pratchLengthSetting,
                    _pratchSetbackSetting,
                    _camberLocationOriginSetting,
                    _roomHeightSetting,
                    _roomWidthSetting,
                    _spanAndOverhangsSetting,
                    _topChordJigPointsSetting,
                    _topChordPanelSettings,
                    _topChordLengthSetting,
                    _rakedTCSetting,
                    _chainedTCSetting,
                    _showUserDimensionSetting,
                    _webChainBCSetting,
                    _webChainTCSetting,
                    _drawingNotesSetting,
                    _bottomPlateLabelSetting,
                    _topPlateLabelSetting,
                    _hangerLabelsSetting,
                    _holdDownLabelsSetting,
                    _jigPuckBottomLeftSetting,
                    _jigPuckBottomRightSetting,
                    _jigPuckRevolutionsEjectorsSetting,
                    _jigPuckRevolutionsRailsSetting,
                    _jigPuckTopLeftSetting,
                    _jigPuckTopRightSetting,
                    _jigReferenceMarkerSetting,
                    _jointLabelPlatesSetting,
                    _jointLabelsSetting,
                    _memberLabelSetting,
                    _showMembersSetting,
                    _mitreInfoSetting,
                    _plateDirectionsSetting,
                    _plateLocatorsSetting,
                    _plateOffsetsSetting,
                    _platesSetting,
                    _showScaleSetting,
                    _turboWebOverlaySetting,
                    _leftVerticalSetting,
                    _rightVerticalSetting,
                    _jigHeightWithSpanSetting
                };

            /// <summary>
            /// Gets the identifier.
            /// </summary>
            public Guid Id
            {
                get { return _id; }
            }


            /// <summary>
            /// Gets the display name.
            /// </summary>
            public string DisplayName
            {
                get { return ReportingResourceHelper.GetResourceString("DimensionStyleOverridesSetting_DisplayName"); }
            }


            /// <summary>
            /// The only working edit overload. It needs both the current setting values and the
            /// inherited values, passes them with the override names to the interaction helper, and
            /// returns the helper's result.
            /// </summary>
            public string EditSetting(Window ownerWindow, Dictionary<string, object> settingValues,
                               List<string> inheritedValues, string value)
            {
                return InteractionHelper.ConfigureDimensionStyleOverridesSetting(value, settingValues,
                                                                                 inheritedValues, _styleOverrideNames);
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="settingValues">The setting values.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, Dictionary<string, object> settingValues, string value)
            {
                // Overloads lacking either the setting values or the inherited values always throw
                // NotSupportedException.
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DimensionStyleOverridesSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="inheritedValues">The inherited values.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, List<string> inheritedValues, string value)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DimensionStyleOverridesSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, string value)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("DimensionStyleOverridesSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Gets the display representation.
            /// </summary>
            /// <param name="value">The value.</param>
            public string GetDisplayRepresentation(List<string> inheritedValues, string value)
            {
                // Inherited values are merged into one hierarchy first, and the current value is
                // then merged over it. The display text comes from ToString, while GetMergedValue
                // returns the same merge as XML.
                DimensionStyleOverrides mergedStyleOverridesHierarchy = DimensionStyleOverrides.MergeStyleOverridesHierarchy(inheritedValues);

                return new DimensionStyleOverrides(value).CreateMergedStyleOverrides(mergedStyleOverridesHierarchy).ToString();
            }

            /// <summary>
            /// Gets the display representation.
            /// </summary>
            /// <param name="value">The value.</param>
            public string GetDisplayRepresentation(string value)
            {
                return new DimensionStyleOverrides(value).ToString();
            }

            /// <summary>
            /// Gets the merged value.
            /// </summary>
            public string GetMergedValue(List<string> inheritedValues, string value)
            {
                var mergedStyleOverridesHierarchy = DimensionStyleOverrides.MergeStyleOverridesHierarchy(inheritedValues);
                return new DimensionStyleOverrides(value).CreateMergedStyleOverrides(mergedStyleOverridesHierarchy).ToXml();
            }

            /// <summary>
            /// Looks up the value.
            /// </summary>
            /// <param name="value">The current value.</param>
            /// <param name="key">The key used to lookup a related value.</param>
            /// <returns></returns>
            public object LookUp(string value, object key)
            {
                // LookUp ignores the key and returns the value unchanged.
                return value;
            }
        }

        /// <summary>
        /// Same pattern as the style overrides setting, for hanger dimension positions. Its names
        /// are the eight hanger settings plus hold-downs, the same set that goes through
        /// UpdateHangerDimensionInstance.
        /// </summary>
        private class HangerDimensionPositionsSetting :
            IDataProviderReportSettingContextualMergeable,
            IDataProviderReportSettingContextual
        {
            private static readonly Guid _id = new Guid("{CD040AA0-A39A-4DD0-9FE2-26EF6A734F3D}");
            private static readonly List<string> _hangerSettingNames =
                new List<string>
                {
                    _hangersFittedBackSetting,
                    _hangersFittedFrontSetting,
                    _hangersNailBackSetting,
                    _hangersNailFrontSetting,
                    _hangersNoStdBackSetting,
                    _hangerNoStdFrontSetting,
                    _hangersStandardBackSetting,
                    _hangersStandardFrontSetting,
                    _holdDownsSetting
                };

            /// <summary>
            /// Gets the identifier.
            /// </summary>
            public Guid Id
            {
                get { return _id; }
            }

            /// <summary>
            /// Gets the display name.
            /// </summary>
            public string DisplayName
            {
                get { return ReportingResourceHelper.GetResourceString("HangerDimensionPositionsSetting_DisplayName"); }
            }

            public string EditSetting(Window ownerWindow, Dictionary<string, object> settingValues,
                               List<string> inheritedValues, string value)
            {
                // Passes the current value, the setting values and the inherited values, with the
                // hanger setting names, to the interaction helper.
                return InteractionHelper.ConfigureHangerDimensionPositionsSetting(value, settingValues,
                                                                                 inheritedValues, _hangerSettingNames);
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="settingValues">The setting values.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, Dictionary<string, object> settingValues, string value)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("HangerDimensionPositionsSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="inheritedValues">The inherited values.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, List<string> inheritedValues, string value)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("HangerDimensionPositionsSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Edits the setting.
            /// </summary>
            /// <param name="ownerWindow">The owner window.</param>
            /// <param name="value">The value.</param>
            public string EditSetting(Window ownerWindow, string value)
            {
                throw new NotSupportedException(ReportingResourceHelper.GetResourceString("HangerDimensionPositionsSetting_RequiresSettingContextAndInheritedValuesError"));
            }

            /// <summary>
            /// Gets the display representation.
            /// </summary>
            /// <param name="value">The value.</param>
            public string GetDisplayRepresentation(List<string> inheritedValues, string value)
            {
                // Merges the inherited position data into one hierarchy, then combines the current
                // value with it for display. GetMergedValue does the same but returns XML.
                HangerDimensionPositions mergedHangerDimensionPositionsHierarchy = HangerDimensionPositions.MergeHangerDimensionPositionHierarchy(inheritedValues);

                return new HangerDimensionPositions(value).CreateHangerDimensionPositions(mergedHangerDimensionPositionsHierarchy).ToString();
            }

            /// <summary>
            /// Gets the display representation.
            /// </summary>
            /// <param name="value">The value.</param>
            public string GetDisplayRepresentation(string value)
            {
                return new HangerDimensionPositions(value).ToString();
            }

            /// <summary>
            /// Gets the merged value.
            /// </summary>
            public string GetMergedValue(List<string> inheritedValues, string value)
            {
                var mergedStyleOverridesHierarchy = HangerDimensionPositions.MergeHangerDimensionPositionHierarchy(inheritedValues);
                return new HangerDimensionPositions(value).CreateHangerDimensionPositions(mergedStyleOverridesHierarchy).ToXml();
            }

            /// <summary>
            /// Looks up the value.
            /// </summary>
            /// <param name="value">The current value.</param>
            /// <param name="key">The key used to lookup a related value.</param>
            /// <returns></returns>
            public object LookUp(string value, object key)
            {
                // Returns the stored value whatever key is passed.
                return value;
            }
        }
        #endregion

        #endregion
    }
}
