/*
 * Holds every setting of one output scheme as a mutable field behind a get/set property, with no
 * validation, events or change tracking, so each value stays as it was last set. Most settings are
 * read back as stored. The panel height, sheathing height and sheathing width sizes are kept as
 * '|'-separated text, and PanelHeightValues, SheathingHeightValues and SheathingWidthValues turn
 * that text into float lists, reparsing it on each call. List and dictionary properties hand out
 * the stored object itself, so a caller's edits change the scheme. Several settings come in pairs,
 * such as a number and its display text, or a flag both here and in the linked MultiWallProperties
 * object, and each half of a pair is stored separately. A static helper, ToXPathLiteral, quotes a
 * string for use inside an XPath expression.
 */
using LormeNix.Production.Output.ProductionItemObjects;
using System;
using System.Collections.Generic;

namespace LormeNix.PlugIn.Settings
{
    public class SchemeDef
    {
        /// <summary>
        /// The dictionary and the five lists below start empty rather than null, so their getters
        /// return an object that callers can add to at once; a setter can still replace any of
        /// them, null included.
        /// </summary>
        IDictionary<string, int> _typeDict = new Dictionary<string, int>();
        List<float> _restrictedSheetHeightValues = new List<float>();
        List<PartType> _partTypes = new List<PartType>();
        List<string> _selectedMaterial = new List<string>();
        List<string> _selectedMaterialAlias = new List<string>();
        List<string> _excludedMemberTypes = new List<string>();

        #region Fields
        /// <summary>
        /// Boolean options start false, and only their own property setters change them, so setting
        /// one option never switches another on in this class.
        /// </summary>
        private bool _activateDirectLoad;
        private bool _compactXml;
        private bool _createJobFolder;
        private bool _createSeparateLevelFiles;
        private bool _disableBottomPlateFastening;
        private bool _disableTopPlateFastening;
        private bool _ewpIncludeJobName;
        private bool _excludeMaterialsId;
        private bool _excludePartWithAngles;
        private bool _excludePrecutLengths;
        private bool _flipAngle;
        private bool _floorIncludeLevelName;
        private bool _groupByBundle;
        private bool _includeBundledWalls;
        private bool _includeIAccessory;
        private bool _includeIBeam;
        private bool _includeIFloorJoist;
        private bool _includeILedger;
        private bool _includeIPost;
        private bool _includeIRoofSolid;
        private bool _includeIWoodWallMember;
        private bool _includeNonBundledWalls;
        private bool _includeSillPlate;
        private bool _includeStandardNotches;
        private bool _includeFloorPanels;
        private bool _includeSupportedMemberDetails;
        private bool _joistHorizontalView;
        /// <summary>
        /// Stored separately from MultiWallProperties.MultiWall, so setting either one leaves the
        /// other as it was.
        /// </summary>
        private bool _multiWall;
        private bool _providePerimeterSawLines;
        private bool _removeSheetNailLineOnHoldBacksOption;
        private bool _replaceFullHeightSheetOption;
        private bool _routVerticalObstructions;
        private bool _sizeFilter;
        private bool _skipAdjacentNonSeamNailingVerticalMember;
        private bool _skipTouchPanelEdgeVerticalMember;
        private bool _trimBottomOfSheathing;
        private bool _trimFullHeightSheet;
        private bool _trimSheathingWidthOption;
        private bool _trimTopOfSheathing;
        private bool _useFullSheetOnPanelsEnd;
        private bool _useJobFolder;
        /// <summary>
        /// A plain flag that no setter in this class raises, so code that edits the scheme must set
        /// and clear it itself.
        /// </summary>
        private bool _valueChanged;
        private bool _includeTreatmentInGrade;
        private bool _useStructureFastenerLines;
        /// <summary>
        /// Like _multiWall, this is independent of the same-named setting in MultiWallProperties.
        /// </summary>
        private bool _AppendWallIDsToMulti_wallFilename;
        private bool _RoutSheathingForWallAccessory;
        private bool _ExcludeAllWallAccessoryBlocks;
        private bool _excludeHeaderNails;
        private bool _includeDecimals;
        private bool _markCenterOfGravity;
        private bool _useContinuousGlueLines; // Rout glueline when connector is glueline
        private bool _routLiftingPoints;
        private bool _includeAllPlates;
        private bool _doNotFastenVerticalBlocks;
        private bool _buildJunctionsAsSubcomponent;
        private bool _buildFlatStudJunctionsAsSubcomponent;
        private bool _buildBeampocketsAsSubcomponent;


        /// <summary>
        /// Numeric options start at 0. Several of them have a string partner field below (the
        /// offset from edge, the two minimum sizes to nail and the sheathing width trim), stored
        /// separately, so updating the number does not update its text, nor the reverse.
        /// </summary>
        private float _framingNailOffsetFromEdge;
        private float _framingNailValue;
        private float _perimeterOverRoutDistance;
        private float _overRoutDistance;
        private float _overCutDistance;
        private float _safetyRailingAdjustment;
        private float _trimEndRoundIngUp;
        private float _trimEndRoundIngUpExtra;
        private float _trimEndUndersizeBy;
        private float _trimSheathingWidthValue;
        private float _MinimumMemberLengthToNailValue;
        private float _MinimumMemberThicknessToNailValue;

        /// <summary>
        /// Integer options, tool indexes and nail counts included, start at 0 and are read as
        /// stored, with no range check here.
        /// </summary>
        private int _bvxToolSpeed;
        private int _deckingFastenerToolIndex;
        private int _framing2X4NumberOfNails;
        private int _framing2X6NumberOfNails;
        private int _glueToolIndex;
        private int _inkToolIndex;
        private int _liftingPointToolIndex;
        private int _sheathingOptions;
        private int _trimEndOption;
        /// <summary>
        /// Unlike the lists initialized above, these two have no initializer, so MmdlTypes and
        /// PanelHeightGridList return null until they are assigned.
        /// </summary>
        private List<string> _mmdlTypes;
        private List<string> _panelHeightGridList;
        /// <summary>
        /// Starts null, so code must assign a MultiWallProperties object before reading members
        /// through that property.
        /// </summary>
        private MultiWallProperties _multiWallProperties;
        /// <summary>
        /// String options start null. Only FilePostfix turns null into an empty string when read;
        /// every other string property returns null as it is.
        /// </summary>
        private string _fileDestination;
        private string _filePostfix;
        private string _fileVersion;
        private string _framingNailLength;
        private string _framingNailOffsetFromEdgeDisplay;
        private string _jobName;
        private string _maxLength;
        private string _maxThickness;
        private string _maxWidth;
        private string _millingToolId;
        private string _minThickness;
        private string _minWidth;
        private string _mmdlFileName;
        /// <summary>
        /// Raw text parsed by PanelHeightValues: all '[' characters are dropped first, then entries
        /// are split on '|' and the number before the first ':' in each is kept.
        /// </summary>
        private string _panelHeightList;
        private string _pluginOutput;
        private string _schemeName;
        private string _trimSheathingWidthDisplay;
        /// <summary>
        /// Raw text parsed by SheathingHeightValues and SheathingWidthValues under the same '|' and
        /// ':' rules, but without the '[' removal.
        /// </summary>
        private string _sheathingHeightList;
        private string _sheathingWidthList;
        private string _defaultFastenerId;
        private string _MinimumMemberLengthToNail;
        private string _MinimumMemberThicknessToNail;

        /// <summary>
        /// Options declared after the block above follow the same defaults: false for the flags,
        /// null for the strings, and null for _fastenerList until a list is assigned.
        /// </summary>
        private bool _addStackingData;
        private bool _routOpeningsAndSteps;
        private bool _ProvidePerimeterRoutLines;
        private string _perimeterTrimmingType;
        private bool _useRoutLinesInsteadOfSawLines;
        private List<FastenerInfo> _fastenerList;
        private bool _groupByLevel;
        private bool _useMaterialAlias;
        private string _separateFilesOption;


        #endregion

        #region Public Properties

        #region bool

        /// <summary>
        /// Each property here is a plain pass-through to its backing field, with no checks and no
        /// side effects, so a read returns exactly the last value written.
        /// </summary>
        public bool ActivateDirectLoad
        {
            get
            {
                return _activateDirectLoad;
            }
            set
            {
                _activateDirectLoad = value;
            }
        }

        public bool CompactXml
        {
            get { return _compactXml; }
            set { _compactXml = value; }
        }

        public bool CreateJobFolder
        {
            get { return _createJobFolder; }
            set { _createJobFolder = value; }
        }

        public bool CreateSeparateLevelFiles
        {
            get { return _createSeparateLevelFiles; }
            set { _createSeparateLevelFiles = value; }
        }

        public bool DisableBottomPlateFastening
        {
            get { return _disableBottomPlateFastening; }
            set { _disableBottomPlateFastening = value; }
        }

        public bool DisableTopPlateFastening
        {
            get { return _disableTopPlateFastening; }
            set { _disableTopPlateFastening = value; }
        }

        public bool EwpIncludeJobName
        {
            get { return _ewpIncludeJobName; }
            set { _ewpIncludeJobName = value; }
        }

        public bool ExcludeMaterialsId
        {
            get { return _excludeMaterialsId; }
            set { _excludeMaterialsId = value; }
        }

        public bool ExcludePartWithAngles
        {
            get { return _excludePartWithAngles; }
            set { _excludePartWithAngles = value; }
        }

        public bool ExcludePrecutLengths
        {
            get { return _excludePrecutLengths; }
            set { _excludePrecutLengths = value; }
        }

        public bool FlipAngle
        {
            get { return _flipAngle; }
            set { _flipAngle = value; }
        }

        public bool FloorIncludeLevelName
        {
            get { return _floorIncludeLevelName; }
            set { _floorIncludeLevelName = value; }
        }

        public bool GroupByBundle
        {
            get { return _groupByBundle; }
            set { _groupByBundle = value; }
        }

        public bool IncludeBundledWalls
        {
            get { return _includeBundledWalls; }
            set { _includeBundledWalls = value; }
        }

        public bool IncludeIAccessory
        {
            get { return _includeIAccessory; }
            set { _includeIAccessory = value; }
        }

        public bool IncludeIBeam
        {
            get { return _includeIBeam; }
            set { _includeIBeam = value; }
        }

        public bool IncludeIFloorJoist
        {
            get { return _includeIFloorJoist; }
            set { _includeIFloorJoist = value; }
        }

        public bool IncludeILedger
        {
            get { return _includeILedger; }
            set { _includeILedger = value; }
        }

        public bool IncludeIPost
        {
            get { return _includeIPost; }
            set { _includeIPost = value; }
        }

        public bool IncludeIRoofSolid
        {
            get { return _includeIRoofSolid; }
            set { _includeIRoofSolid = value; }
        }

        public bool IncludeIWoodWallMember
        {
            get { return _includeIWoodWallMember; }
            set { _includeIWoodWallMember = value; }
        }

        public bool IncludeNonBundledWalls
        {
            get { return _includeNonBundledWalls; }
            set { _includeNonBundledWalls = value; }
        }

        public bool IncludeSillPlate
        {
            get { return _includeSillPlate; }
            set { _includeSillPlate = value; }
        }

        public bool IncludeStandardNotches
        {
            get { return _includeStandardNotches; }
            set { _includeStandardNotches = value; }
        }

        public bool IncludeFloorPanels
        {
            get { return _includeFloorPanels; }
            set { _includeFloorPanels = value; }
        }

        public bool IncludeSupportedMemberDetails
        {
            get { return _includeSupportedMemberDetails; }
            set { _includeSupportedMemberDetails = value; }
        }

        public bool JoistHorizontalView
        {
            get { return _joistHorizontalView; }
            set { _joistHorizontalView = value; }
        }

        /// <summary>
        /// Independent of MultiWallProperties.MultiWall, so code reading one will not see changes
        /// made to the other.
        /// </summary>
        public bool MultiWall
        {
            get { return _multiWall; }
            set { _multiWall = value; }
        }

        /// <summary>
        /// Also duplicated in MultiWallProperties, and the two are not kept in step in either
        /// direction.
        /// </summary>
        public bool AppendWallIDsToMulti_wallFilename
        {
            get { return _AppendWallIDsToMulti_wallFilename; }
            set { _AppendWallIDsToMulti_wallFilename = value; }
        }

        public bool ProvidePerimeterSawLines
        {
            get { return _providePerimeterSawLines; }
            set { _providePerimeterSawLines = value; }
        }

        public bool RemoveSheetNailLineOnHoldBacksOption
        {
            get { return _removeSheetNailLineOnHoldBacksOption; }
            set { _removeSheetNailLineOnHoldBacksOption = value; }
        }

        public bool ReplaceFullHeightSheetOption
        {
            get { return _replaceFullHeightSheetOption; }
            set { _replaceFullHeightSheetOption = value; }
        }

        public bool RoutVerticalObstructions
        {
            get { return _routVerticalObstructions; }
            set { _routVerticalObstructions = value; }
        }

        public bool SizeFilter
        {
            get { return _sizeFilter; }
            set { _sizeFilter = value; }
        }

        public bool SkipAdjacentNonSeamNailingVerticalMember
        {
            get { return _skipAdjacentNonSeamNailingVerticalMember; }
            set { _skipAdjacentNonSeamNailingVerticalMember = value; }
        }

        /// <summary>
        /// Whether a vertical member on a sheathing seam at the panel's edge is left unnailed
        /// (part 015's sheathing nailing).
        /// </summary>
        public bool SkipTouchPanelEdgeVerticalMember
        {
            get { return _skipTouchPanelEdgeVerticalMember; }
            set { _skipTouchPanelEdgeVerticalMember = value; }
        }

        public bool TrimBottomOfSheathing
        {
            get { return _trimBottomOfSheathing; }
            set { _trimBottomOfSheathing = value; }
        }

        public bool TrimFullHeightSheet
        {
            get { return _trimFullHeightSheet; }
            set { _trimFullHeightSheet = value; }
        }

        public bool TrimSheathingWidthOption
        {
            get { return _trimSheathingWidthOption; }
            set { _trimSheathingWidthOption = value; }
        }

        public bool TrimTopOfSheathing
        {
            get { return _trimTopOfSheathing; }
            set { _trimTopOfSheathing = value; }
        }

        public bool UseFullSheetOnPanelsEnd
        {
            get { return _useFullSheetOnPanelsEnd; }
            set { _useFullSheetOnPanelsEnd = value; }
        }

        public bool UseJobFolder
        {
            get { return _useJobFolder; }
            set { _useJobFolder = value; }
        }

        public bool ValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }

        public bool IncludeTreatmentInGrade
        {
            get { return _includeTreatmentInGrade; }
            set { _includeTreatmentInGrade = value; }
        }

        public bool UseStructureFastenerLines
        {
            get { return _useStructureFastenerLines; }
            set { _useStructureFastenerLines = value; }
        }

        public bool RoutSheathingForWallAccessory
        {
            get { return _RoutSheathingForWallAccessory; }
            set { _RoutSheathingForWallAccessory = value; }
        }
        public bool ExcludeAllWallAccessoryBlocks
        {
            get { return _ExcludeAllWallAccessoryBlocks; }
            set { _ExcludeAllWallAccessoryBlocks = value; }
        }

        public bool ExcludeHeaderNails
        {
            get { return _excludeHeaderNails; }
            set { _excludeHeaderNails = value; }
        }

        public bool IncludeDecimals
        {
            get { return _includeDecimals; }
            set { _includeDecimals = value; }
        }

        public bool IncludeAllPlates
        {
            get { return _includeAllPlates; }
            set { _includeAllPlates = value; }
        }

        public bool MarkCenterOfGravity
        {
            get { return _markCenterOfGravity; }
            set { _markCenterOfGravity = value; }
        }

        public bool UseContinuousGlueLines
        {
            get { return _useContinuousGlueLines; }
            set { _useContinuousGlueLines = value; }
        }

        public bool RoutLiftingPoints
        {
            get { return _routLiftingPoints; }
            set { _routLiftingPoints = value; }
        }

        public bool DoNotFastenVerticalBlocks
        {
            get { return _doNotFastenVerticalBlocks; }
            set { _doNotFastenVerticalBlocks = value; }
        }

        public bool BuildJunctionsAsSubcomponent
        {
            get { return _buildJunctionsAsSubcomponent; }
            set { _buildJunctionsAsSubcomponent = value; }
        }
        public bool BuildFlatStudJunctionsAsSubcomponent
        {
            get { return _buildFlatStudJunctionsAsSubcomponent; }
            set { _buildFlatStudJunctionsAsSubcomponent = value; }
        }
        public bool BuildBeampocketsAsSubcomponent
        {
            get { return _buildBeampocketsAsSubcomponent; }
            set { _buildBeampocketsAsSubcomponent = value; }
        }

        public bool AddStackingData
        {
            get { return _addStackingData; }
            set { _addStackingData = value; }
        }
        public bool RoutOpeningsAndSteps
        {
            get { return _routOpeningsAndSteps; }
            set { _routOpeningsAndSteps = value; }
        }

        public bool GroupByLevel
        {
            get { return _groupByLevel; }
            set { _groupByLevel = value; }
        }
        public bool UseMaterialAlias
        {
            get { return _useMaterialAlias; }
            set { _useMaterialAlias = value; }
        }
        #endregion
        #region float

        /// <summary>
        /// The number used for the nail offset; FramingNailOffsetFromEdgeDisplay holds its text
        /// form in a separate field, so both must be set to keep them matching.
        /// </summary>
        public float FramingNailOffsetFromEdge
        {
            get { return _framingNailOffsetFromEdge; }
            set { _framingNailOffsetFromEdge = value; }
        }

        public float FramingNailValue
        {
            get { return _framingNailValue; }
            set { _framingNailValue = value; }
        }

        //Minimum size to nail  
        public float MinimumMemberLengthToNailValue
        {
            // Numeric partner of MinimumMemberLengthToNail; the two are stored separately and
            // neither is derived from the other.
            get { return _MinimumMemberLengthToNailValue; }
            set { _MinimumMemberLengthToNailValue = value; }
        }
        //Minimum size thickness to nail  
        public float MinimumMemberThicknessToNailValue
        {
            get { return _MinimumMemberThicknessToNailValue; }
            set { _MinimumMemberThicknessToNailValue = value; }
        }
        public float PerimeterOverRoutDistance
        {
            get { return _perimeterOverRoutDistance; }
            set { _perimeterOverRoutDistance = value; }
        }

        public float OverRoutDistance
        {
            get { return _overRoutDistance; }
            set { _overRoutDistance = value; }
        }

        public float OverCutDistance
        {
            get { return _overCutDistance; }
            set { _overCutDistance = value; }
        }

        public float SafetyRailingAdjustment
        {
            get { return _safetyRailingAdjustment; }
            set { _safetyRailingAdjustment = value; }
        }

        public float TrimEndRoundIngUp
        {
            get { return _trimEndRoundIngUp; }
            set { _trimEndRoundIngUp = value; }
        }

        public float TrimEndRoundIngUpExtra
        {
            get { return _trimEndRoundIngUpExtra; }
            set { _trimEndRoundIngUpExtra = value; }
        }

        public float TrimEndUndersizeBy
        {
            get { return _trimEndUndersizeBy; }
            set { _trimEndUndersizeBy = value; }
        }

        /// <summary>
        /// Numeric partner of TrimSheathingWidthDisplay, stored separately;
        /// TrimSheathingWidthOption is a third, separate field.
        /// </summary>
        public float TrimSheathingWidthValue
        {
            get { return _trimSheathingWidthValue; }
            set { _trimSheathingWidthValue = value; }
        }

        #endregion

        /// <summary>
        /// Returns the stored dictionary itself, so entries a caller adds stay in the scheme;
        /// assigning a new one replaces the empty dictionary created with the object.
        /// </summary>
        public IDictionary<string, int> TypeDict
        {
            get { return _typeDict; }
            set { _typeDict = value; }
        }

        #region int

        public int BvxToolSpeed
        {
            get { return _bvxToolSpeed; }
            set { _bvxToolSpeed = value; }
        }

        public int DeckingFastenerToolIndex
        {
            get { return _deckingFastenerToolIndex; }
            set { _deckingFastenerToolIndex = value; }
        }

        public int Framing2X4NumberOfNails
        {
            // Nail counts are plain ints with no range check, so 0 or a negative value is stored
            // as given.
            get { return _framing2X4NumberOfNails; }
            set { _framing2X4NumberOfNails = value; }
        }

        public int Framing2X6NumberOfNails
        {
            get { return _framing2X6NumberOfNails; }
            set { _framing2X6NumberOfNails = value; }
        }

        public int GlueToolIndex
        {
            get { return _glueToolIndex; }
            set { _glueToolIndex = value; }
        }

        public int InkToolIndex
        {
            get { return _inkToolIndex; }
            set { _inkToolIndex = value; }
        }

        public int LiftingPointToolIndex
        {
            get { return _liftingPointToolIndex; }
            set { _liftingPointToolIndex = value; }
        }

        /// <summary>
        /// SheathingOptions and TrimEndOption are integer codes, and this class neither defines nor
        /// checks their values.
        /// </summary>
        public int SheathingOptions
        {
            get { return _sheathingOptions; }
            set { _sheathingOptions = value; }
        }

        public int TrimEndOption
        {
            get { return _trimEndOption; }
            set { _trimEndOption = value; }
        }

        #endregion

        /// <summary>
        /// Returns the live list, which starts empty, so adding or removing items through it
        /// changes the scheme directly.
        /// </summary>
        public List<string> ExcludedMemberTypes
        {
            get { return _excludedMemberTypes; }
            set { _excludedMemberTypes = value; }
        }

        /// <summary>
        /// Turns PanelHeightList into floats: it strips every '[' character, splits the text on
        /// '|', and keeps the part of each entry before its first ':' if that part parses as a
        /// float. For example, "[96:8ft|48:4ft|x" becomes "96:8ft|48:4ft|x" and yields 96 and 48,
        /// with "x" dropped.
        /// </summary>
        public List<float> PanelHeightValues()
        {
            var values = new List<float>();

            // Null or empty text gives an empty list rather than an exception.
            if (!string.IsNullOrEmpty(_panelHeightList))
            {
                // Only '[' is removed, wherever it occurs; all other characters are left for
                // TryParse to accept or reject.
                var cleanList = _panelHeightList.ToString().Replace("[", "");

                // Catches text made only of '[' characters, which is empty after the Replace.
                if (cleanList.Length > 0)
                {
                    // Each '|' separates one entry; empty pieces, such as those from a trailing
                    // '|', fail the parse below and are skipped.
                    var splitValues = cleanList.Split('|');

                    foreach (var val in splitValues)
                    {
                        float value;

                        // Split(':')[0] is the whole entry when it has no ':', so "120" still
                        // yields 120. TryParse uses the current culture and adds nothing when it
                        // fails, so a bad entry is dropped without an error and the other entries
                        // keep their order.
                        if (float.TryParse(val.Split(':')[0], out value))
                        {
                            values.Add(value);
                        }
                    }
                }
            }

            // A new list is built on every call, and it is empty when nothing parsed; changing it
            // leaves _panelHeightList untouched.
            return values;
        }
        /* [Roof Trusses] Plugin Setting to restrict Net Panel Height */
        public List<float> RestrictedSheetHeightValues
        {
            // Returns the stored list itself, which starts empty; unlike the sheathing values, it
            // is not parsed from text.
            get
            {
                return _restrictedSheetHeightValues;
            }
            set
            {
                _restrictedSheetHeightValues = value;
            }
        }
        /// <summary>
        /// Live list of PartType entries, starting empty, holding whatever objects callers put in
        /// it.
        /// </summary>
        public List<PartType> PartTypes
        {
            get
            {
                return _partTypes;
            }
            set
            {
                _partTypes = value;
            }
        }
        public List<string> MmdlTypes
        {
            get { return _mmdlTypes; }
            set { _mmdlTypes = value; }
        }

        /// <summary>
        /// Held separately from PanelHeightList, since PanelHeightValues reads only the string and
        /// not this list.
        /// </summary>
        public List<string> PanelHeightGridList
        {
            get { return _panelHeightGridList; }
            set { _panelHeightGridList = value; }
        }

        /// <summary>
        /// A live list that starts empty; SelectedMaterialAlias below is a separate list, and
        /// nothing in this class links the two.
        /// </summary>
        public List<string> SelectedMaterial
        {
            get
            {
                return _selectedMaterial;
            }
            set
            {
                _selectedMaterial = value;
            }
        }
        public List<string> SelectedMaterialAlias
        {
            get
            {
                return _selectedMaterialAlias;
            }
            set
            {
                _selectedMaterialAlias = value;
            }
        }
        /// <summary>
        /// Parses SheathingHeightList the same way PanelHeightValues parses its text, except that
        /// '[' is not stripped: "[48|96" gives only 96, because "[48" fails TryParse and is
        /// skipped.
        /// </summary>
        public List<float> SheathingHeightValues()
        {
            var values = new List<float>();

            if (!string.IsNullOrEmpty(_sheathingHeightList))
            {
                var cleanList = _sheathingHeightList;

                if (cleanList.Length > 0)
                {
                    var splitValues = cleanList.Split('|');

                    foreach (var val in splitValues)
                    {
                        float value;

                        // An entry without ':' parses as a whole, so "96" gives 96, and any text
                        // after the first ':' is ignored.
                        if (float.TryParse(val.Split(':')[0], out value))
                        {
                            values.Add(value);
                        }
                    }
                }
            }

            return values;
        }
        /// <summary>
        /// Follows the same rules as SheathingHeightValues but reads SheathingWidthList; for
        /// example, "48:full|24:half" yields 48 and 24, in that order.
        /// </summary>
        public List<float> SheathingWidthValues()
        {
            var values = new List<float>();

            if (!string.IsNullOrEmpty(_sheathingWidthList))
            {
                var cleanList = _sheathingWidthList;

                if (cleanList.Length > 0)
                {
                    var splitValues = cleanList.Split('|');

                    foreach (var val in splitValues)
                    {
                        float value;

                        if (float.TryParse(val.Split(':')[0], out value))
                        {
                            values.Add(value);
                        }
                    }
                }
            }

            return values;
        }
        #region string

        /// <summary>
        /// Has no default list, so this returns null until a caller assigns one, and after that it
        /// returns the assigned list itself.
        /// </summary>
        public List<FastenerInfo> FastenerList
        {
            get
            {
                return _fastenerList;
            }
            set
            {
                _fastenerList = value;
            }
        }

        #endregion
        /// <summary>
        /// The linked multi-wall options object, null until set; its MultiWall and
        /// AppendWallIDsToMulti_wallFilename values are stored separately from this class's own.
        /// </summary>
        public MultiWallProperties MultiWallProperties
        {
            get { return _multiWallProperties; }
            set { _multiWallProperties = value; }
        }

        /// <summary>
        /// Stored separately from ProvidePerimeterSawLines and UseRoutLinesInsteadOfSawLines, and
        /// this class allows any mix of the three.
        /// </summary>
        public bool ProvidePerimeterRoutLines
        {
            get
            {
                return _ProvidePerimeterRoutLines;
            }
            set
            {
                _ProvidePerimeterRoutLines = value;
            }
        }
        /// <summary>
        /// Unlike FilePostfix, FileDestination returns null when unset.
        /// </summary>
        public string FileDestination
        {
            get { return _fileDestination; }
            set { _fileDestination = value; }
        }

        public string FilePostfix
        {
            // Reads back an empty string when the field is null, so callers can append it to a
            // file name without a null check; the setter still stores null as given.
            get { return _filePostfix ?? string.Empty; }
            set { _filePostfix = value; }
        }

        public string FileVersion
        {
            get { return _fileVersion; }
            set { _fileVersion = value; }
        }

        public string PerimeterTrimmingType
        {
            get { return _perimeterTrimmingType; }
            set { _perimeterTrimmingType = value; }
        }

        public bool UseRoutLinesInsteadOfSawLines
        {
            get { return _useRoutLinesInsteadOfSawLines; }
            set { _useRoutLinesInsteadOfSawLines = value; }
        }

        public string FramingNailLength
        {
            get { return _framingNailLength; }
            set { _framingNailLength = value; }
        }

        public string FramingNailOffsetFromEdgeDisplay
        {
            get { return _framingNailOffsetFromEdgeDisplay; }
            set { _framingNailOffsetFromEdgeDisplay = value; }
        }

        //Minimum size to nail
        public string MinimumMemberLengthToNail
        {
            get { return _MinimumMemberLengthToNail; }
            set { _MinimumMemberLengthToNail = value; }
        }
        //Minimum size thickness to nail
        public string MinimumMemberThicknessToNail
        {
            get { return _MinimumMemberThicknessToNail; }
            set { _MinimumMemberThicknessToNail = value; }
        }
        public string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        /// <summary>
        /// The size bounds MaxLength, MaxThickness, MaxWidth, MinThickness and MinWidth are plain
        /// text. Nothing here parses them, so any string, whether empty or non-numeric, is
        /// accepted, and converting them is left to readers.
        /// </summary>
        public string MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        public string MaxThickness
        {
            get { return _maxThickness; }
            set { _maxThickness = value; }
        }

        public string MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        /// <summary>
        /// Stored as text, unlike the int tool indexes above, and no lookup happens here.
        /// </summary>
        public string MillingToolId
        {
            get { return _millingToolId; }
            set { _millingToolId = value; }
        }

        public string MinThickness
        {
            get { return _minThickness; }
            set { _minThickness = value; }
        }

        public string MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        /// <summary>
        /// MMDLFileName is a text field separate from the MmdlTypes list, and neither is read or
        /// checked against the other here.
        /// </summary>
        public string MMDLFileName
        {
            get { return _mmdlFileName; }
            set { _mmdlFileName = value; }
        }

        /// <summary>
        /// Raw text behind PanelHeightValues; nothing is cached, so a new value takes effect on
        /// that method's next call.
        /// </summary>
        public string PanelHeightList
        {
            get { return _panelHeightList; }
            set { _panelHeightList = value; }
        }

        public string PlugInOutput
        {
            get { return _pluginOutput; }
            set { _pluginOutput = value; }
        }

        /// <summary>
        /// SchemeName, like the other strings, starts null and is not checked for being empty or
        /// unique.
        /// </summary>
        public string SchemeName
        {
            get { return _schemeName; }
            set { _schemeName = value; }
        }

        /// <summary>
        /// Wraps a string as an XPath string literal. XPath has no escape for quotes, so this tries
        /// single quotes first, then double quotes, and builds a concat() call only when both kinds
        /// of quote occur.
        /// </summary>
        public static string ToXPathLiteral(string value)
        {
            // Null is quoted like an empty string, giving ''.
            if (value == null)
            {
                value = string.Empty;
            }
            // With no apostrophe, the value is wrapped in single quotes, so abc becomes 'abc'.
            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }
            // With apostrophes but no double quote, the value is wrapped in double quotes, so it's
            // becomes "it's".
            if (value.IndexOf('"') < 0)
            {
                return "\"" + value + "\"";
            }
            // With both kinds, each apostrophe closes the current single-quoted piece, adds "'" as
            // its own argument and reopens, so a'b"c becomes concat('a',"'",'b"c').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public string TrimSheathingWidthDisplay
        {
            get { return _trimSheathingWidthDisplay; }
            set { _trimSheathingWidthDisplay = value; }
        }

        /// <summary>
        /// Raw text behind SheathingHeightValues, in the same format as PanelHeightList but without
        /// the '[' stripping.
        /// </summary>
        public string SheathingHeightList
        {
            get { return _sheathingHeightList; }
            set { _sheathingHeightList = value; }
        }

        /// <summary>
        /// Raw text behind SheathingWidthValues, parsed by the same rules on each call.
        /// </summary>
        public string SheathingWidthList
        {
            get { return _sheathingWidthList; }
            set { _sheathingWidthList = value; }
        }

        /// <summary>
        /// An id string kept separate from FastenerList; nothing here checks that it names an entry
        /// in that list.
        /// </summary>
        public string DefaultFastenerId
        {
            get { return _defaultFastenerId; }
            set { _defaultFastenerId = value; }
        }

        /// <summary>
        /// Free text, and this class defines no set of allowed values for it.
        /// </summary>
        public string SeparateFilesOption
        {
            get { return _separateFilesOption; }
            set { _separateFilesOption = value; }
        }

        #endregion

        /// <summary>
        /// The board families an output scheme treats in its own way (part 015's plate nailing
        /// gives a double-member walking chord one nail in the middle). Compared with a board's
        /// family member; no file gives the code: it is set clear of the universal family codes
        /// (Daldaren.Family, from 0). To check.
        /// </summary>
        public enum BoardFamilyMemberTypes
        {
            ekDoubleMemberWalkingChord = 1000
        }
    }
}
