/*
 * Holds the fixed text used across the reporting code: placeholders, wall and placement keywords,
 * captions and help text for graphic customization options, unit suffixes, format patterns, report
 * type identifiers and setting names. Every member is a public const string except one static
 * method, GetParameterString, which turns a setting name into its "@"-prefixed parameter form.
 * Because the members are constants, the compiler copies their values into each place that uses
 * them. Code in other assemblies keeps the old text until it is rebuilt after a value changes.
 * Values are matched as exact text, so spacing, case and spelling inside them all count.
 */
using System;

namespace LormeNix.Structure.Reporting.Utils
{
	/// <summary>
	/// Collection of constant strings used between rdlc files and classes
	/// </summary>
	public static class ReportConstStrings
	{
		/// <summary>
		/// The angle brackets are part of the stored text, so any comparison against these
		/// placeholders has to include them, and an ordinary name can only equal them if it also
		/// carries the brackets.
		/// </summary>
		public const string NoneDisplay = "<None>";
		public const string MultipleDisplay = "<Multiple>";
		/// <summary>
		/// Starts with a space, so appending it directly to a name gives a separated suffix: "W12"
		/// + WallContinued yields "W12 Continued" without any extra spacing logic.
		/// </summary>
		public const string WallContinued = " Continued";

		public const string NotApplicable = "N/A";

		/// <summary>
		/// Lower-case keywords with no space or hyphen. An exact comparison treats "Panelized" or
		/// "field frame" as different values, so text matched against these must use the same
		/// spelling and case.
		/// </summary>
		public const string PanelizedWall = "panelized";
		public const string FieldFramedWall = "fieldframe";

		/// <summary>
		/// The three stacking placement choices. ProductionQuery_Extend and ProductionQuery_Hold
		/// below hold the same "Extend" and "Hold" text, but they are separate constants, so
		/// editing one leaves the other unchanged.
		/// </summary>
		public const string StackingPlacementExtend = "Extend";
		public const string StackingPlacementHold = "Hold";
		public const string StackingPlacementGap = "Gap";

		/// <summary>
		/// Both unit suffixes begin with a space so they can be appended to a formatted amount, for
		/// example "12.50" + WallPricingLinearFoot gives "12.50 per L.F.".
		/// </summary>
		public const string WallPricingLinearFoot = " per L.F.";
		public const string WallPricingBoardFoot = " per B.F.";

		#region Elevation
		/// <summary>
		/// Elevation graphic customization text. Most options come as a pair: a short caption and a
		/// matching constant ending in Desc that holds the longer help sentence. The two category
		/// strings name the general group and the dimensions group.
		/// </summary>
		public const string ElevationCRI_Description = "Customize the elevation graphic.";
		public const string ElevationCRICategory_General = "Elevation Graphic Options";
		public const string ElevationCRICategory_Dimensions = "Elevation Graphic Dimensions";

		public const string ShowLabels = "Draw Part Labels";
		public const string ShowLabelsDesc = "If checked on, the Part Labels will be drawn on the Elevation Graphic.";

		public const string ShowPanelShading = "Draw Panel Shading";
		public const string ShowPanelShadingDesc = "If checked on, the Pieces within the Panel will be drawn shaded. If checked, off, only the outline of the members will be drawn.";

		public const string ShowSheathing = "Draw Sheet Members";
		public const string ShowSheathingDesc = "If checked on, the system will draw the Sheathing members on the Elevation Graphic.";

		public const string ShowPanelCADObject = "Draw CAD objects";
		public const string ShowPanelCADObjectDesc = "If checked on, the system will draw the CAD Object members on the Elevation Graphic.";

		public const string ShowWorkLines = "Draw Worklines";
		public const string ShowWorkLinesDesc = "If checked on, the system will draw the Work Lines members on the Elevation Graphic.";

		public const string ShowDimensionLabels = "Display Dimension Labels";
		public const string ShowDimensionLabelsDesc = "If checked on, the system will create the Dimension Labels on the end of the Autodimensions on the Elevation Graphic.";

		public const string ShowBPVTopandBottomCripples = "Draw BPV Top Cripples and Bottom Cripples";
		public const string ShowBPVTopandBottomCripplesDesc = "If checked on, the Top Cripples and Bottom Cripples will be displayed on the Bottom Plate View of the Elevation Graphic.";

		public const string ShowJackUnderStud = "Draw Jack/Under Stud";
		public const string ShowJackUnderStudDesc = "If checked on, the Jack/Under Stud will be displayed on the Bottom Plate View of the Elevation Graphic.";

		public const string ShowUserInputDimensions = "Display User Defined Dimensions";
		public const string ShowUserInputDimensionsDesc = "If checked on, the system will display user defined dimensions on the Elevation Graphic.";

		public const string ShowDimensionBlocking = "Blocking";
		public const string ShowDimensionBlockingDesc = "If checked on, Blocking autodimensions will be displayed on the Elevation Graphic.";

		/// <summary>
		/// The trailing space is part of this caption, as it also is for Header Height, Major
		/// Components and Stud Locations below. Code that compares or looks up these captions by
		/// text has to keep that space.
		/// </summary>
		public const string ShowDimensionBracing = "Bracing ";
		public const string ShowDimensionBracingDesc = "If checked on, Bracing Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionChainStud = "Chain Stud Dimension";
		/// <summary>
		/// This description speaks of choosing which side of the studs to measure to, with None
		/// producing no chain dimension, where the neighbouring options read as a simple checked
		/// on/off choice.
		/// </summary>
		public const string ShowDimensionChainStudDesc = "Indicates which side of the studs the autodimension will measure to. None will generate no Stud Chain Dimension.";

		/// <summary>
		/// The doubled backslash is a C# escape, so the stored caption holds a single backslash:
		/// Lifting Point\Obstruction Dimensions. The Desc string uses the same escape.
		/// </summary>
		public const string ShowLiftingPtObstructionDimensions = "Lifting Point\\Obstruction Dimensions";
		public const string ShowLiftingPtObstructionDimensionsDesc = "If checked on, Lifting Point\\Obstruction autodimensions will be displayed on the Elevation Graphic.";
		
		public const string ShowDimensionHeaderHeight = "Header Height ";
		public const string ShowDimensionHeaderHeightDesc = "If checked on, Header Height Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionHeaderExtension = "Header Extension";
		public const string ShowDimensionHeaderExtensionDesc = "If checked on, Header Extension Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionOpeningDropOffHeight = "Opening Drop Off Height";
		public const string ShowDimensionOpeningDropOffHeightDesc = "If checked on, Opening Drop Off Height Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionWindowSillHeight = "Window Sill Height";
		public const string ShowDimensionWindowSillHeightDesc = "If checked on, Window Sill Height Height Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionInternalRoom = "Internal Room";
		public const string ShowDimensionInternalRoomDesc = "If checked on, Internal Room Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionLeftWallHeight = "Left Wall Height";
		public const string ShowDimensionLeftWallHeightDesc = "If checked on, the Left Wall Height Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionMajorComponents = "Major Components ";
		public const string ShowDimensionMajorComponentsDesc = "If checked on, the Major Components Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionOpeningChain = "Opening Chain Dimension";
		public const string ShowDimensionOpeningChainDesc = "If checked on, the Opening Chain Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionOverallLength = "Overall Length";
		public const string ShowDimensionOverallLengthDesc = "If checked on, the Overall Length Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionOverallWallHeight = "Overall Wall Height";
		public const string ShowDimensionOverallWallHeightDesc = "If checked on, the Overall Wall Height Autodimension will be displayed on the Elevation Graphic. This dimension is only created if the Overall wall height is different than the Left Wall Height.";

		public const string ShowDimensionRightWallHeight = "Right Wall Height";
		public const string ShowDimensionRightWallHeightDesc = "If checked on, the Right Wall Height Autodimension will be displayed on the Elevation Graphic. This dimension is only created if the Overall wall height is different than the Left Wall Height.";

		public const string ShowDimensionRoughOpeningHeight = "Rough Opening Height";
		public const string ShowDimensionRoughOpeningHeightDesc = "If checked on, the Rough Opening Height Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionRoughOpeningWidth = "Rough Opening Width";
		public const string ShowDimensionRoughOpeningWidthDesc = "If checked on, the Rough Opening Width Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionSheathing = "Sheathing Dimensions";
		public const string ShowDimensionSheathingDesc = "If checked on, Sheathing Autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionSlopedTopPlateMarking = "Sloped Top Plate Marking";
		public const string ShowDimensionSlopedTopPlateMarkingDesc = "If checked on, the Members along the Sloped Top Plate will be dimensioned.";

		public const string ShowDimensionSlopedBottomPlateMarking = "Sloped Bottom Plate Marking";
		public const string ShowDimensionSlopedBottomPlateMarkingDesc = "If checked on, the Members along the Sloped Bottom Plate will be dimensioned.";

		public const string ShowDimensionSquareDimension = "Square Dimension";
		public const string ShowDimensionSquareDimensionDesc = "If checked on, the Square Autodimension will be displayed on the Elevation Graphic.";

		public const string ShowDimensionVTPOffsets = "VTP Offsets";
		public const string ShowDimensionVTPOffsetsDesc = "If checked on, the VTP Offsets will be displayed on the Elevation Graphic.";

		/// <summary>
		/// The trailing space makes this value different from BPVShowStudDims ("Stud Locations"
		/// with no space). The two read the same on screen but are not equal under string
		/// comparison.
		/// </summary>
		public const string ShowBottomPlateStudDimensions = "Stud Locations ";
		public const string ShowBottomPlateStudDimensionsDesc = "If checked on, the Stud Locations Autodimension will be displayed on the Bottom Plate View of the Elevation Graphic.";

		public const string ShowBPVTopandBottomCrippleDimensions = "BPV Top Cripple and Bottom Cripple Dimensions";
		public const string ShowBPVTopandBottomCrippleDimensionsDesc = "If checked on, the Top Cripple and Bottom Cripple AutoDimensions will be displayed on the Bottom Plate View of the Elevation Graphic.";

		public const string ShowJackUnderStudDimensions = "Jack/Under Stud Dimensions";
		public const string ShowJackUnderStudDimensionsDesc = "If checked on, the Jack/Under Stud AutoDimensions will be displayed on the Bottom Plate View of the Elevation Graphic.";

		public const string ShowOpeningSizeDimensions = "Opening Size Dimensions";
		public const string ShowOpeningSizeDimensionsDesc = "If checked on, Opening Size autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionHeaderCrippleChain = "Header Cripple Chain Dimensions";
		public const string ShowDimensionHeaderCrippleChainDesc = "If checked on, Header Cripple Chain autodimensions will be displayed on the Elevation Graphic.";

		public const string ShowDimensionSillCrippleChain = "Sill Cripple Chain Dimensions";
		public const string ShowDimensionSillCrippleChainDesc = "If checked on, Sill Cripple Chain autodimensions will be displayed on the Elevation Graphic.";
		#endregion Elevation

		#region NailingRegions
		/// <summary>
		/// Nailing region options: one category caption and two caption/description pairs, one for
		/// drawing the manual regions and one for their legend.
		/// </summary>
		public const string NailingRegionCRICategory_General = "Nailing Region Options";
		public const string ShowNailingRegions = "Show Manual Nailing Regions";
		public const string ShowNailingRegionsDesc = "Show the panel's manual nailing regions (if existing).";
		public const string ShowNailingRegionsLegend = "Show Nailing Regions Legend";
		public const string ShowNailingRegionsLegendDesc = "Show the legend for the manual nailing regions.";
		#endregion

		#region BPV
		/// <summary>
		/// Bottom plate view customization text. The three category strings (Objects, Labels,
		/// Dimensions) group the caption/description pairs that follow.
		/// </summary>
		public const string BPVCRI_Description = "Customize the bottom plate graphic.";
		public const string BPVCRICategory_Objects = "Objects";
		public const string BPVCRICategory_Labels = "Labels";
		public const string BPVCRICategory_Dimensions = "Dimensions";

		public const string BPVShowCripples = "Cripples";
		public const string BPVShowCripplesDesc = "Show cripples in bottom plate view.";
		public const string BPVShowUndersOvers = "Unders/Overs";
		public const string BPVShowUndersOversDesc = "Show unders/overs in bottom plate view.";

		public const string BPVShowStudIndicators = "Stud and Cripple Type Indicators";
		public const string BPVShowStudIndicatorsDesc = "Show stud and cripple type indicators in bottom plate view.";
		/// <summary>
		/// The AP pair words the indicator option with unders/overs where the plain pair above says
		/// cripples. Both pairs are defined side by side, and each has its own description.
		/// </summary>
		public const string BPVShowStudIndicatorsAP = "Stud and Unders/Overs Type Indicators";
		public const string BPVShowStudIndicatorsAPDesc = "Show stud and unders/overs type indicators in bottom plate view.";
		public const string BPVShowStudDims = "Stud Locations";
		public const string BPVShowStudDimsDesc = "Show stud locations in bottom plate view.";
		public const string BPVShowSheathingHoldbackDims = "Sheathing Hold and Extend Values";
		public const string BPVShowSheathingHoldbackDimsDesc = "Show sheathing hold and extend values in bottom plate view.";
		public const string BPVShowMajorCompDims = "Major Components";
		public const string BPVShowMajorCompDimsDesc = "Show major component dimensions in bottom plate view.";

		public const string BPVShowOpeningLabels = "Opening Label";
		public const string BPVShowOpeningLabelsDesc = "Show opening labels in bottom plate view.";
		public const string BPVShowOpeningSizes = "Opening Size";
		public const string BPVShowOpeningSizesDesc = "Show opening sizes in bottom plate view.";
		public const string BPVShowHeaderName = "Header Name";
		public const string BPVShowHeaderNameDesc = "Show header names in bottom plate view.";
		public const string BPVShowHeaderHeight = "Header Height";
		public const string BPVShowHeaderHeightDesc = "Show header heights in bottom plate view.";
		public const string BPVShowBracingLabels = "Bracing";
		public const string BPVShowBracingLabelsDesc = "Show bracing labels in bottom plate view.";
		public const string BPVShowSubcomponentName = "Subcomponent Name";
		public const string BPVShowSubcomponentNameDesc = "Show subcomponent names in bottom plate view.";
		public const string BPVShowJunctionLabels = "Junction Label";
		public const string BPVShowJunctionLabelsDesc = "Show junction labels in bottom plate view.";

		/// <summary>
		/// Composite format string with two slots. For example, string.Format(BPVOpeningSizeFormat,
		/// "36", "48") gives "R.O. 36 x 48", with the first argument before the "x" and the second
		/// after it.
		/// </summary>
		public const string BPVOpeningSizeFormat = "R.O. {0} x {1}";
		#endregion BPV

		#region Decking
		/// <summary>
		/// Display names for the three decking sheet shape kinds: full, reduced and odd shaped.
		/// </summary>
		public const string DeckingSheetImageShapeType_FullType = "Full sheet";
		public const string DeckingSheetImageShapeType_ReducedType = "Reduced sheet";
		public const string DeckingSheetImageShapeType_OddType = "Odd shaped sheet";
		#endregion

		#region DefineBundleOrder
		/// <summary>
		/// Bundle graphic customization text, following the same caption-plus-description pattern
		/// as the elevation options.
		/// </summary>
		public const string BundleCRI_Description = "Customize the bundle graphic.";
		public const string BundleCRI_Category_General = "Bundle Graphic Options";

		public const string BundleCRI_ShowOverallBundleHeight = "Dimension Overall Height";
		public const string BundleCRI_ShowOverallBundleHeightDesc = "If checked on, the system will create a dimension for the Overall Height of the Bundle on the Bundle Graphic.";

		public const string BundleCRI_ShowOverallBundleWidth = "Dimension Overall Width";
		public const string BundleCRI_ShowOverallBundleWidthDesc = "If checked on, the system will create a dimension for the Overall Width of the Bundle on the Bundle Graphic.";

		public const string BundleCRI_ShowPanelLabels = "Show Panel Labels";
		public const string BundleCRI_ShowPanelLabelsDesc = "If checked on, the system will draw the Panel Labels on each Panel within the Bundle Graphic.";

		public const string BundleCRI_ShowPanelLengths = "Show Panel Length";
		public const string BundleCRI_ShowPanelLengthsDesc = "If checked on, the system will append the Panel Length to the Panel Label drawn on the Bundle Graphic.";
		#endregion DefineBundleOrder

		#region MaterialQueryWF
		/// <summary>
		/// Pricing method labels. All but Piece start with a slash so they read as a per-unit
		/// suffix after an amount, for example "4.25" + MaterialQuery_PricingMethod_LinFootage
		/// gives "4.25/Ln.Ft".
		/// </summary>
		public const string MaterialQuery_PricingMethod_Piece = "Piece";
		public const string MaterialQuery_PricingMethod_LinFootage = "/Ln.Ft";
		public const string MaterialQuery_PricingMethod_SqFootage = "/Sq.Ft";
		public const string MaterialQuery_PricingMethod_ThousandActFootage = "/kFt";
		public const string MaterialQuery_PricingMethod_ThousandBoardFootage = "/kBF";
		#endregion //MaterialQueryWF

		#region ProductionQuery
		/// <summary>
		/// UpAndDown contains an ampersand and spaces, so it is display text rather than an
		/// identifier. Hold and Extend carry the same values as the stacking placement constants
		/// above.
		/// </summary>
		public const string ProductionQuery_Hold = "Hold";
		public const string ProductionQuery_Extend = "Extend";
		public const string ProductionQuery_Flush = "Flush";
		public const string ProductionQuery_Up = "Up";
		public const string ProductionQuery_Down = "Down";
		public const string ProductionQuery_UpAndDown = "Up & Down";
		#endregion //ProductionQuery

		#region StackPlacement
		/// <summary>
		/// Stacking placement customization text. The description asks whether field framed or
		/// unstacked panelized walls should be shown.
		/// </summary>
		public const string StackPlacementCRI_CustomizeDisplay = "Customize the stacking placement graphic";
		public const string StackPlacementCRI_ShowUnstackedPanels = "Display unstacked Panels";
		public const string StackPlacementCRI_ShowUnstackedPanelsDesc = "Should field framed/unstacked panelized walls be shown";
		#endregion

		#region Subcomponent
		/// <summary>
		/// Caption for the component graphic group. The description strings in this region follow
		/// the wording of the elevation descriptions but name the Component Graphic in place of the
		/// Elevation Graphic.
		/// </summary>
		public const string ShowComponentGroup = "Component Graphic Options";

		public const string ShowComponentDimensionFirstCrippleLocation = "First Cripple Location";
		public const string ShowComponentDimensionFirstCrippleLocationDesc = "If checked on, the First Cripple Location Autodimension will be displayed on the Component Graphic.";

		public const string ShowComponentDimensionHeaderHeightDesc = "If checked on, Header Height Autodimensions will be displayed on the Component Graphic.";

		public const string ShowComponentDimensionHeaderExtensionDesc = "If checked on, Header Extension Autodimensions will be displayed on the Component Graphic.";

		public const string ShowComponentDimensionRoughOpeningHeightDesc = "If checked on, the Rough Opening Height Autodimension will be displayed on the Comopnent Graphic.";

		public const string ShowComponentDimensionRoughOpeningWidthDesc = "If checked on, the Rough Opening Width Autodimension will be displayed on the Comopnent Graphic.";

		public const string ShowComponentDimensionHeaderCrippleChainDesc = "If checked on, Header Cripple Chain Autodimensions will be displayed on the Component Graphic..";

		public const string ShowComponentDimensionSillCrippleChainDesc = "If checked on, Sill Cripple Chain Autodimensions will be displayed on the Component Graphic.";

		/// <summary>
		/// Two caption/description pairs that switch the elevation view and the bottom plate view
		/// drawn for each subcomponent.
		/// </summary>
		public const string ShowSubcomponentElevationView = "Draw Elevation View";
		public const string ShowSubcomponentElevationViewDesc = "Show the elevation view for each subcomponent in the report.";
		public const string ShowSubcomponentBottomPlateView = "Draw Subcomponent Bottom Plate View";
		public const string ShowSubcomponentBottomPlateViewDesc = "Show the bottom plate view for each subcomponent";
		#endregion Subcomponent

		#region RunReports
		/// <summary>
		/// Member type names compared or shown as plain text.
		/// </summary>
		public const string MemberTypeBeam = "Beam";
		public const string MemberTypePost = "Post";
		#endregion RunReports

		#region UserLoad
		/// <summary>
		/// The per-unit-length constant stores "LineLoad", not a unit string, so code reading the
		/// value sees only that word.
		/// </summary>
		public const string ForceUnits_Force = "Force";
		public const string ForceUnits_ForcePerUnitLength = "LineLoad";

		/// <summary>
		/// Names of the force formatting cases, written as identifiers without spaces.
		/// ForceFormatting_EmptyField is a separate value, a single dash.
		/// </summary>
		public const string ForceFormatting_Empty = "Empty";
		public const string ForceFormatting_SinglePositive = "SinglePositive";
		public const string ForceFormatting_SingleNegative = "SingleNegative";
		public const string ForceFormatting_DualPointForceComponent = "DualPointForceComponent";
		public const string ForceFormatting_PositiveLine = "PositiveLine";
		public const string ForceFormatting_NegativeLine = "NegativeLine";
		public const string ForceFormatting_DualLineForceComponent = "DualLineForceComponent";
		public const string ForceFormatting_EmptyField = "-";
		/// <summary>
		/// The tapered delimiter has a space on each side, so joining two values directly gives
		/// readable text: "100" + ForceFormatting_TaperedLoadDelimiter + "200" yields "100 To 200".
		/// The direction delimiter has no spaces and gives "100/200".
		/// </summary>
		public const string ForceFormatting_ForceDirectionDelimiter = "/";
		public const string ForceFormatting_TaperedLoadDelimiter = " To ";
		#endregion UserLoad

		#region SinglememberReport
		/// <summary>
		/// Design standard abbreviations, followed by identifiers for the member report kinds. The
		/// identifiers are PascalCase words without spaces, unlike the display strings around them.
		/// </summary>
		public const string MemberReport_NBCC = "NBCC";
		public const string MemberReport_LSD = "LSD";
		public const string MemberReport_ASD = "ASD";
		/// <summary>
		/// Format string with three slots: string.Format(MemberReport_Software_Product_Version,
		/// "X", "Y", "Z") gives "X Y Version Z". Calling it with fewer than three arguments makes
		/// string.Format throw a FormatException.
		/// </summary>
		public const string MemberReport_Software_Product_Version = "{0} {1} Version {2}";
		public const string MemberReport_SlopedMemberReport = "SlopedMemberReport";
		public const string MemberReport_HorizontalMemberReport = "HorizontalMemberReport";
		public const string MemberReport_VerticalMemberReport = "VerticalMemberReport";
		public const string MemberReport_WallMemberReport = "WallMemberReport";
		public const string MemberReport_HeaderMemberReport = "HeaderMemberReport";
		public const string MemberReport_CRIDescription = "Customize the member report graphic.";
		/// <summary>
		/// Lines naming the design engine behind a member report, with a fallback text when the
		/// engine is unknown.
		/// </summary>
		public const string MemberReport_DesignEngine_Boise = "Designed by Boise Cascade Design Engine";
		public const string MemberReport_DesignEngine_SMDE = "Designed by Single Member Design Engine";
		public const string MemberReport_DesignEngine_Unknown = "Unknown Design Engine";
		#endregion

		#region MaterialListReport
		/// <summary>
		/// Section names for the material list report.
		/// </summary>
		public const string MaterialListReport_Products = "Products";
		public const string MaterialListReport_WallFraming = "Wall Framing";
		public const string MaterialListReport_Accessories = "Accessories";
		public const string MaterialListReport_Blocking = "Blocking";
		#endregion

		#region GlobalMaterialCosting
		/// <summary>
		/// These option values are camel-cased, while the MaterialInformationReport_ values below
		/// are all lower case. An exact (ordinal) comparison therefore never matches one set
		/// against the other, even where the words are the same.
		/// </summary>
		public const string GlobalMaterialCostingReport_CurrentLevelOrSelection = "currentLevelOrSelection";
		public const string GlobalMaterialCostingReport_AllLevelsConsolidated = "allLevelsConsolidated";
		public const string GlobalMaterialCostingReport_AllLevelsSeperated = "allLevelsSeperated";

		/// <summary>
		/// Labels for four numbered tax columns.
		/// </summary>
		public const string GlobalMaterialCostingReport_TaxOne = "Tax 1";
		public const string GlobalMaterialCostingReport_TaxTwo = "Tax 2";
		public const string GlobalMaterialCostingReport_TaxThree = "Tax 3";
		public const string GlobalMaterialCostingReport_TaxFour = "Tax 4";

		/// <summary>
		/// Angle-bracketed placeholder, matched with its brackets like NoneDisplay above.
		/// </summary>
		public const string GlobalMaterialCostingReport_Default = "<Default>";

		/// <summary>
		/// Column labels for length and size values in the costing report.
		/// </summary>
		public const string GlobalMaterialCostingReport_Length = "Length";
		public const string GlobalMaterialCostingReport_TotalLength = "Total Length";
		public const string GlobalMaterialCostingReport_NominalLength = "Nominal Length";
		public const string GlobalMaterialCostingReport_Size = "Size";
		#endregion GlobalMaterialCosting

		#region MaterialInformation
		/// <summary>
		/// Notching side names. Primary and Secondary hold the same text as the sheathing fastener
		/// side values below, but they are separate constants.
		/// </summary>
		public const string NotchingSidePrimary = "Primary";
		public const string NotchingSideSecondary = "Secondary";
		public const string NotchingSideTop = "Top";

		public const string SheathingFasteners_Side_Primary = "Primary";
		public const string SheathingFasteners_Side_Secondary = "Secondary";
		/// <summary>
		/// Row count labels for sheathing fasteners: one row or two rows.
		/// </summary>
		public const string SheathingFasteners_Rows_Single = "Single";
		public const string SheathingFasteners_Rows_Double = "Double";

		/// <summary>
		/// Pick list labels, followed by three complete user-facing messages for a configuration
		/// file that fails to load, a scheme that is not named, and a scheme that cannot be used.
		/// </summary>
		public const string PickList_Percentage = "Percentage";
		public const string PickList_Sheets = "Sheets";
		public const string PickList_Sheathing = "Sheathing";
		public const string PickList_FileError = "Error loading the accumulation configuration file. Please ensure you have the settings correctly configured.";
		public const string PickList_NoSchemeSpecified = "No accumulation scheme specified. Please edit the report settings and set a scheme name.";
		public const string PickList_UnusableScheme = "The accumulation scheme specified is not usable. Please verify your report settings.";

		/// <summary>
		/// Labels that tell a cost figure apart from a price figure.
		/// </summary>
		public const string MaterialCosting_Cost = "Cost";
		public const string MaterialCosting_Price = "Price";

		/// <summary>
		/// All lower case, unlike the GlobalMaterialCostingReport_ option values above, so callers
		/// must compare using this exact casing or ignore case.
		/// </summary>
		public const string MaterialInformationReport_CurrentLevelOrSelection = "currentlevelorselection";
		public const string MaterialInformationReport_AllLevelsConsolidated = "alllevelsconsolidated";
		public const string MaterialInformationReport_AllLevelsSeperated = "alllevelsseperated";
		#endregion MaterialInformation

		#region Setting Parameter String
		#region PanelReport
		public const string Panel_WallTypes = "WallTypes";
		public const string Panel_GroupByBundle = "GroupByBundle";
		public const string Panel_IncludeWallTypes = "IncludeWallTypes";
		public const string Panel_IncludeLaborWorkTypes = "IncludeLaborWorkTypes";
		public const string Panel_IncludeWasteFactor = "IncludeWasteFactor";
		public const string Panel_BundleOrderSelected = "BundleOrderSelected";
		public const string Panel_WallTypeSelected = "WallTypeSelected";
		public const string Panel_IncludeBeams = "IncludeBeams";
		public const string Panel_IncludeWallMembers = "IncludeWallMembers";
		public const string Panel_IncludePosts = "IncludePosts";
		public const string Panel_SortOrder = "SortOrder";
		public const string Panel_MultiPlyStudsAreSubcomponents = "MultiPlyStudsAreSubcomponents";
		public const string Panel_IncludeFloorTrussAccessories = "IncludeFloorTrussAccessories";
		#endregion PanelReport

		#region Bundle
		/// <summary>
		/// Bundle report setting names for including placement and summary output.
		/// </summary>
		public const string Bundle_IncludePlacement = "IncludePlacement";
		public const string Bundle_IncludeSummary = "IncludeSummary";
		#endregion Bundle

		#region Component
		/// <summary>
		/// Component report setting names: whether to show the customization options, the sort key,
		/// and where cripples are measured from.
		/// </summary>
		public const string Component_ShowComponentCRI = "ShowComponentCRI";
		public const string Component_ComponentSort = "ComponentSort";
		public const string Component_MeasureCripplesFrom = "MeasureCripplesFrom";
		#endregion Component

		#region HeaderJack
		public const string HeaderJack_IncludePads = "IncludePads";
		#endregion HeaderJack

		#region Subcomponent
		/// <summary>
		/// Subcomponent report setting names.
		/// </summary>
		public const string Subcomponent_IncludeMultiPlyStuds = "IncludeMultiPlyStuds";
		public const string Subcomponent_BundleSorting = "BundleSorting";
		#endregion Subcomponent

		#region Costing
		/// <summary>
		/// Costing report setting names.
		/// </summary>
		public const string Costing_OutputCostingAs = "OutputCostingAs";
		public const string Costing_UseJobSettings = "UseJobSettings";
		public const string Costing_UseJobSelection = "UseJobSelection";
		#endregion Costing

		#region Sheathing
		/// <summary>
		/// Sheathing_GroupBySelected and Strapping_GroupBySelected hold the same value, so code
		/// that keys settings only by this text sees one name for both reports.
		/// </summary>
		public const string Sheathing_GroupBySelected = "GroupBySelected";
		#endregion Sheathing

		#region Strapping
		public const string Strapping_GroupBySelected = "GroupBySelected";
		#endregion Strapping

		#region Plate
		/// <summary>
		/// Plate report setting name.
		/// </summary>
		public const string Plate_IncludeWalls = "IncludeWalls";
		#endregion Plate

		#region Cutting
		/// <summary>
		/// Cutting report setting names for the sections to include, plus a context setting.
		/// </summary>
		public const string Cutting_IncludePanelInformation = "IncludePanelInformation";
		public const string Cutting_IncludeNonPanelInformation = "IncludeNonPanelInformation";
		public const string Cutting_IncludeHeaderInformation = "IncludeHeaderInformation";
		public const string Cutting_IncludeHoleInformation = "IncludeHoleInformation";
		public const string Cutting_Context = "Context";
		#endregion Cutting

		#region MaterialInformation
		/// <summary>
		/// Material information setting names for the optional data sections.
		/// </summary>
		public const string MaterialInformation_IncludePlanViewMaterialData = "IncludePlanViewMaterialData";
		public const string MaterialInformation_IncludeMaterialCostingData = "IncludeMaterialCostingData";
		public const string MaterialInformation_IncludeConnectorCostingData = "IncludeConnectorCostingData";
		#endregion MaterialInformation

		#region Truss
		/// <summary>
		/// The stored value is "ReportSetting_SortMethod", without the Truss_ part of the constant
		/// name, so it is this shorter text that must match wherever the setting is read.
		/// </summary>
		public const string Truss_ReportingSetting_SortMethod = "ReportSetting_SortMethod";
		#endregion Truss

		#region MemberProblem
		/// <summary>
		/// Member problem report setting names for the report type and for running across all
		/// entities.
		/// </summary>
		public const string MemberProblem_MemberProblemReportType = "MemberProblemReportType";
		public const string MemberProblem_RunAllEntities = "RunAllEntities";
		#endregion MemberProblem

		#region GlobalMaterialPrice
		/// <summary>
		/// Setting names for the global material costing report: an output setting and the material
		/// list report type.
		/// </summary>
		public const string GlobalMaterialCosting_OutputSetting = "OutputSetting";
		public const string GlobalMaterialCosting_MaterialListReportType = "MaterialListReportType";
		#endregion GlobalMaterialPrice

		#region PickList
		/// <summary>
		/// Pick list setting names: the material group, one include switch for each sheathing kind,
		/// and the consolidation option.
		/// </summary>
		public const string PickList_MaterialGroup = "MaterialGroup";
		public const string PickList_IncludeWallSheathing = "IncludeWallSheathing";
		public const string PickList_IncludeFloorSheathing = "IncludeFloorSheathing";
		public const string PickList_IncludeRoofSheathing = "IncludeRoofSheathing";
		public const string PickList_IncludeCustomSectionSheathing = "IncludeCustomSectionSheathing";
		public const string PickList_ConsolidateBy = "ConsolidateBy";
		#endregion PickList

		#region Job
		/// <summary>
		/// Job report setting names.
		/// </summary>
		public const string Job_IncludeMBAAttributes = "IncludeMBAAttributes";
		public const string Job_IncludeBracingCheck = "IncludeBracingCheck";
		#endregion Job
		#endregion Setting Parameter String

		public static string GetParameterString(string stringToConvert)
		{
			return "@" + stringToConvert;
		}
	}
}
