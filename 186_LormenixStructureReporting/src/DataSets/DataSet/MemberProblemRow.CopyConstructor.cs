/*
 * Creates a MemberProblemRow that takes on the state of an existing row. It first runs the
 * parameterless constructor, then assigns each listed property of the source row to the property
 * of the same name on the new row, one line per property. The lines shown only read from the
 * source. A property left out of the list keeps whatever this() gives it, so the list has to grow
 * whenever the row gains a property that copies should carry. Nothing here clones a value: each
 * line passes on exactly what the source getter returns.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public partial class MemberProblemRow : BaseReportingRow
	{
		/// <summary>
		/// The : this() chain runs the parameterless constructor to completion before the body
		/// starts, so every default it sets for a listed property is overwritten below. A null
		/// rowToCopy gets through this() and then throws NullReferenceException at the first read
		/// of rowToCopy.
		/// </summary>
		public MemberProblemRow(MemberProblemRow rowToCopy) : this()
		{
			// No right-hand side reads from the new row, only from rowToCopy. The result therefore
			// does not depend on the order of these lines unless a setter itself reads other
			// properties.
			BuildingCode = rowToCopy.BuildingCode;
			DesignMethod = rowToCopy.DesignMethod;
			MemberCutLength = rowToCopy.MemberCutLength;
			// Support, its start and end, and SupportSource are copied together, so the copy keeps
			// the same pairing of support and extent as the source.
			Support = rowToCopy.Support;
			SupportStart = rowToCopy.SupportStart;
			SupportEnd = rowToCopy.SupportEnd;
			SupportSource = rowToCopy.SupportSource;
			// Per-case groups in this list follow dead, floor live, roof live, snow, four entries
			// each. A new load case needs a line in each such group, or its value stays at the
			// this() default.
			AnalysisReactionDead = rowToCopy.AnalysisReactionDead;
			AnalysisReactionFloorLive = rowToCopy.AnalysisReactionFloorLive;
			AnalysisReactionRoofLive = rowToCopy.AnalysisReactionRoofLive;
			AnalysisReactionSnow = rowToCopy.AnalysisReactionSnow;
			// The load description fields are copied as a block with the load values that follow,
			// so a copied load keeps its own start, end, source, note and face.
			LoadType = rowToCopy.LoadType;
			LoadStart = rowToCopy.LoadStart;
			LoadEnd = rowToCopy.LoadEnd;
			LoadSource = rowToCopy.LoadSource;
			UserLoadNote = rowToCopy.UserLoadNote;
			LoadFace = rowToCopy.LoadFace;
			// Each value replaces whatever this() set. If the source holds LoadDead 50 and this()
			// leaves it at 0, the copy reads 50 after this line.
			LoadDead = rowToCopy.LoadDead;
			LoadFloorLive = rowToCopy.LoadFloorLive;
			LoadRoofLive = rowToCopy.LoadRoofLive;
			LoadSnow = rowToCopy.LoadSnow;
			// Only Disclaimer6 and Disclaimer7 are in the list. Any other disclaimer member the
			// row might carry keeps its this() value in a copy.
			Disclaimer6 = rowToCopy.Disclaimer6;
			Disclaimer7 = rowToCopy.Disclaimer7;
			// MaterialName is copied here and OriginalMaterialName near the end, independently, so
			// a copy keeps both even when they differ.
			MaterialName = rowToCopy.MaterialName;
			MemberLabel = rowToCopy.MemberLabel;
			Pitch = rowToCopy.Pitch;
			Ply = rowToCopy.Ply;
			DesignStatus = rowToCopy.DesignStatus;
			DesignStatusDescription = rowToCopy.DesignStatusDescription;
			ProgramDescription = rowToCopy.ProgramDescription;
			UseDescription = rowToCopy.UseDescription;
			// TimeStamp is taken from the source rather than set anew, so a copy carries the
			// source's timestamp and not the moment of copying.
			TimeStamp = rowToCopy.TimeStamp;
			JobName = rowToCopy.JobName;
			LoadDescription = rowToCopy.LoadDescription;
			MemberSpacing = rowToCopy.MemberSpacing;
			SupportedCondition = rowToCopy.SupportedCondition;
			UnbracedLengthTop = rowToCopy.UnbracedLengthTop;
			UnbracedLengthBottom = rowToCopy.UnbracedLengthBottom;
			// CalcID and the connector IDs are copied unchanged, so the source and the copy hold
			// equal ID values. Any lookup keyed by these values sees both rows.
			CalcID = rowToCopy.CalcID;
			ConnectorSupportID = rowToCopy.ConnectorSupportID;
			ConnectorManufacturer = rowToCopy.ConnectorManufacturer;
			ConnectorModel = rowToCopy.ConnectorModel;
			ConnectorLormenixEquivalent = rowToCopy.ConnectorLormenixEquivalent;
			ConnectorTop = rowToCopy.ConnectorTop;
			ConnectorFace = rowToCopy.ConnectorFace;
			ConnectorMember = rowToCopy.ConnectorMember;
			ConnectorMinSeatLength = rowToCopy.ConnectorMinSeatLength;
			ConnectorOther = rowToCopy.ConnectorOther;
			// Eccentricity and depth are copied for both the strong and weak directions, four
			// values in all.
			StrongAccessEcc = rowToCopy.StrongAccessEcc;
			WeakAccessEcc = rowToCopy.WeakAccessEcc;
			StrongAccessDepth = rowToCopy.StrongAccessDepth;
			WeakAccessDepth = rowToCopy.WeakAccessDepth;
			// The moment block has an undivided, a positive and a negative variant for each of
			// Design, Location, Control, Result, LDF and LoadCombo: 6 fields times 3 variants
			// gives 18 assignments.
			MomentDesign = rowToCopy.MomentDesign;
			PositiveMomentDesign = rowToCopy.PositiveMomentDesign;
			NegativeMomentDesign = rowToCopy.NegativeMomentDesign;
			MomentLocation = rowToCopy.MomentLocation;
			NegativeMomentLocation = rowToCopy.NegativeMomentLocation;
			PositiveMomentLocation = rowToCopy.PositiveMomentLocation;
			MomentControl = rowToCopy.MomentControl;
			PositiveMomentControl = rowToCopy.PositiveMomentControl;
			NegativeMomentControl = rowToCopy.NegativeMomentControl;
			MomentResult = rowToCopy.MomentResult;
			PositiveMomentResult = rowToCopy.PositiveMomentResult;
			NegativeMomentResult = rowToCopy.NegativeMomentResult;
			MomentLDF = rowToCopy.MomentLDF;
			PositiveMomentLDF = rowToCopy.PositiveMomentLDF;
			NegativeMomentLDF = rowToCopy.NegativeMomentLDF;
			MomentLoadCombo = rowToCopy.MomentLoadCombo;
			PositiveMomentLoadCombo = rowToCopy.PositiveMomentLoadCombo;
			NegativeMomentLoadCombo = rowToCopy.NegativeMomentLoadCombo;
			// Shear has only the undivided variant, so its six fields are copied once each.
			ShearDesign = rowToCopy.ShearDesign;
			ShearLocation = rowToCopy.ShearLocation;
			ShearControl = rowToCopy.ShearControl;
			ShearResult = rowToCopy.ShearResult;
			ShearLDF = rowToCopy.ShearLDF;
			ShearLoadCombo = rowToCopy.ShearLoadCombo;
			// Live load deflection has positive and negative variants only for Location and
			// LoadCombo. Design, Control, Result and LDF are copied once.
			LiveLoadDeflectionDesign = rowToCopy.LiveLoadDeflectionDesign;
			LiveLoadDeflectionLocation = rowToCopy.LiveLoadDeflectionLocation;
			PositiveLiveLoadDeflectionLocation = rowToCopy.PositiveLiveLoadDeflectionLocation;
			NegativeLiveLoadDeflectionLocation = rowToCopy.NegativeLiveLoadDeflectionLocation;
			LiveLoadDeflectionControl = rowToCopy.LiveLoadDeflectionControl;
			LiveLoadDeflectionResult = rowToCopy.LiveLoadDeflectionResult;
			LiveLoadDeflectionLDF = rowToCopy.LiveLoadDeflectionLDF;
			LiveLoadDeflectionLoadCombo = rowToCopy.LiveLoadDeflectionLoadCombo;
			PositiveLiveLoadDeflectionLoadCombo = rowToCopy.PositiveLiveLoadDeflectionLoadCombo;
			NegativeLiveLoadDeflectionLoadCombo = rowToCopy.NegativeLiveLoadDeflectionLoadCombo;
			// Total load, cantilever and bare joist deflection each copy the same six fields
			// without positive or negative variants.
			TotalLoadDeflectionDesign = rowToCopy.TotalLoadDeflectionDesign;
			TotalLoadDeflectionLocation = rowToCopy.TotalLoadDeflectionLocation;
			TotalLoadDeflectionControl = rowToCopy.TotalLoadDeflectionControl;
			TotalLoadDeflectionResult = rowToCopy.TotalLoadDeflectionResult;
			TotalLoadDeflectionLDF = rowToCopy.TotalLoadDeflectionLDF;
			TotalLoadDeflectionLoadCombo = rowToCopy.TotalLoadDeflectionLoadCombo;
			CantileverDeflectionDesign = rowToCopy.CantileverDeflectionDesign;
			CantileverDeflectionLocation = rowToCopy.CantileverDeflectionLocation;
			CantileverDeflectionControl = rowToCopy.CantileverDeflectionControl;
			CantileverDeflectionResult = rowToCopy.CantileverDeflectionResult;
			CantileverDeflectionLDF = rowToCopy.CantileverDeflectionLDF;
			CantileverDeflectionLoadCombo = rowToCopy.CantileverDeflectionLoadCombo;
			BareJoistDeflectionDesign = rowToCopy.BareJoistDeflectionDesign;
			BareJoistDeflectionLocation = rowToCopy.BareJoistDeflectionLocation;
			BareJoistDeflectionControl = rowToCopy.BareJoistDeflectionControl;
			BareJoistDeflectionResult = rowToCopy.BareJoistDeflectionResult;
			BareJoistDeflectionLDF = rowToCopy.BareJoistDeflectionLDF;
			BareJoistDeflectionLoadCombo = rowToCopy.BareJoistDeflectionLoadCombo;
			// Elastic load deflection copies location, L-over-deflection control, result and load
			// combination, with no Design or LDF member. Permanent load deflection below copies
			// three fields and no load combination.
			ElasticLoadDeflectionLocation = rowToCopy.ElasticLoadDeflectionLocation;
			ElasticLoadControlLOverDeflection = rowToCopy.ElasticLoadControlLOverDeflection;
			ElasticLoadDeflectionResult = rowToCopy.ElasticLoadDeflectionResult;
			ElasticLoadDeflectionLoadCombo = rowToCopy.ElasticLoadDeflectionLoadCombo;
			PermanentLoadDeflectionLocation = rowToCopy.PermanentLoadDeflectionLocation;
			PermanentLoadControlLOverDeflection = rowToCopy.PermanentLoadControlLOverDeflection;
			PermanentLoadDeflectionResult = rowToCopy.PermanentLoadDeflectionResult;
			// Interaction equation copies five fields, slenderness ratio three, and bearing stress
			// two.
			InteractionEquationDesign = rowToCopy.InteractionEquationDesign;
			InteractionEquationControl = rowToCopy.InteractionEquationControl;
			InteractionEquationResult = rowToCopy.InteractionEquationResult;
			InteractionEquationLDF = rowToCopy.InteractionEquationLDF;
			InteractionEquationLoadCombo = rowToCopy.InteractionEquationLoadCombo;
			SlendernessRatioDesign = rowToCopy.SlendernessRatioDesign;
			SlendernessRatioControl = rowToCopy.SlendernessRatioControl;
			SlendernessRatioResult = rowToCopy.SlendernessRatioResult;
			BearingStressControl = rowToCopy.BearingStressControl;
			BearingStressResult = rowToCopy.BearingStressResult;
			DesignTag = rowToCopy.DesignTag;
			UseDescription2 = rowToCopy.UseDescription2;
			Warning = rowToCopy.Warning;
			// DistanceTolerance sits among the RowContains flags. Copying the flags with their
			// data gives the copy the same set of true and false RowContains values as its source.
			RowContainsConnectorInfo = rowToCopy.RowContainsConnectorInfo;
			DistanceTolerance = rowToCopy.DistanceTolerance;
			RowContainsSupportInfo = rowToCopy.RowContainsSupportInfo;
			RowContainsLoadInfo = rowToCopy.RowContainsLoadInfo;
			RowContainsDesignResults = rowToCopy.RowContainsDesignResults;
			RowContainsDesignReactions = rowToCopy.RowContainsDesignReactions;
			HideSlopedInfo = rowToCopy.HideSlopedInfo;
			// Together with the four plain reactions at the top, each load case has four reaction
			// values: plain, Negative, NegativeEnd and End. Four cases times four values gives 16
			// reaction assignments.
			AnalysisReactionDeadNegative = rowToCopy.AnalysisReactionDeadNegative;
			AnalysisReactionFloorLiveNegative = rowToCopy.AnalysisReactionFloorLiveNegative;
			AnalysisReactionRoofLiveNegative = rowToCopy.AnalysisReactionRoofLiveNegative;
			AnalysisReactionSnowNegative = rowToCopy.AnalysisReactionSnowNegative;
			AnalysisReactionDeadNegativeEnd = rowToCopy.AnalysisReactionDeadNegativeEnd;
			AnalysisReactionFloorLiveNegativeEnd = rowToCopy.AnalysisReactionFloorLiveNegativeEnd;
			AnalysisReactionRoofLiveNegativeEnd = rowToCopy.AnalysisReactionRoofLiveNegativeEnd;
			AnalysisReactionSnowNegativeEnd = rowToCopy.AnalysisReactionSnowNegativeEnd;
			AnalysisReactionDeadEnd = rowToCopy.AnalysisReactionDeadEnd;
			AnalysisReactionFloorLiveEnd = rowToCopy.AnalysisReactionFloorLiveEnd;
			AnalysisReactionRoofLiveEnd = rowToCopy.AnalysisReactionRoofLiveEnd;
			AnalysisReactionSnowEnd = rowToCopy.AnalysisReactionSnowEnd;
			// The applied loads mirror the reaction layout, plain, Negative, NegativeEnd and End
			// for each of the four cases, which is another 16 assignments.
			LoadDeadNegative = rowToCopy.LoadDeadNegative;
			LoadFloorLiveNegative = rowToCopy.LoadFloorLiveNegative;
			LoadRoofLiveNegative = rowToCopy.LoadRoofLiveNegative;
			LoadSnowNegative = rowToCopy.LoadSnowNegative;
			LoadDeadNegativeEnd = rowToCopy.LoadDeadNegativeEnd;
			LoadFloorLiveNegativeEnd = rowToCopy.LoadFloorLiveNegativeEnd;
			LoadRoofLiveNegativeEnd = rowToCopy.LoadRoofLiveNegativeEnd;
			LoadSnowNegativeEnd = rowToCopy.LoadSnowNegativeEnd;
			LoadDeadEnd = rowToCopy.LoadDeadEnd;
			LoadFloorLiveEnd = rowToCopy.LoadFloorLiveEnd;
			LoadRoofLiveEnd = rowToCopy.LoadRoofLiveEnd;
			LoadSnowEnd = rowToCopy.LoadSnowEnd;
			// Formatting and tapering settings are per load case, in the same four-case order.
			// Wind has its own pair further down, so it needs no entry here.
			DeadFormatting = rowToCopy.DeadFormatting;
			FloorLiveFormatting = rowToCopy.FloorLiveFormatting;
			RoofLiveFormatting = rowToCopy.RoofLiveFormatting;
			SnowFormatting = rowToCopy.SnowFormatting;
			DeadTaperingSetting = rowToCopy.DeadTaperingSetting;
			FloorLiveTaperingSetting = rowToCopy.FloorLiveTaperingSetting;
			RoofLiveTaperingSetting = rowToCopy.RoofLiveTaperingSetting;
			SnowTaperingSetting = rowToCopy.SnowTaperingSetting;
			// ForceUnits is copied as a setting only. None of the force values above is converted,
			// so the copy's numbers and units match the source's.
			ForceUnits = rowToCopy.ForceUnits;
			RowContainsWarnings = rowToCopy.RowContainsWarnings;
			// These two L-over-deflection controls are placed apart from their deflection groups.
			// Because no line depends on another, their position has no effect.
			LiveLoadControlLOverDeflection = rowToCopy.LiveLoadControlLOverDeflection;
			TotalLoadControlLOverDeflection = rowToCopy.TotalLoadControlLOverDeflection;
			// ImageData is handed over as the getter returns it; this constructor has no separate
			// copying step for it.
			ImageData = rowToCopy.ImageData;
			// The opening fields and RowContainsOpeningInfo are copied together, so the copy's
			// flag matches its opening data.
			OpeningLetter = rowToCopy.OpeningLetter;
			OpeningLabel = rowToCopy.OpeningLabel;
			OpeningWidth = rowToCopy.OpeningWidth;
			OpeningDepth = rowToCopy.OpeningDepth;
			RowContainsOpeningInfo = rowToCopy.RowContainsOpeningInfo;
			// ShowHeader is copied from the source, not reset, so a copy keeps the source's header
			// setting.
			ShowHeader = rowToCopy.ShowHeader;
			// The hole geometry, including HoleIsCircular, is copied together with
			// RowContainsHoleInfo. The hole design fields follow later.
			HoleID = rowToCopy.HoleID;
			HoleLocation = rowToCopy.HoleLocation;
			HoleIsCircular = rowToCopy.HoleIsCircular;
			HoleWidth = rowToCopy.HoleWidth;
			HoleHeight = rowToCopy.HoleHeight;
			RowContainsHoleInfo = rowToCopy.RowContainsHoleInfo;
			// The critical reaction block copies its flag, results, location start and end,
			// support ID and formatting as one set.
			RowContainsCriticalReaction = rowToCopy.RowContainsCriticalReaction;
			CritReactionBearingStress = rowToCopy.CritReactionBearingStress;
			CritReactionControl = rowToCopy.CritReactionControl;
			CritReactionDesign = rowToCopy.CritReactionDesign;
			CritReactionLComb = rowToCopy.CritReactionLComb;
			CritReactionLDF = rowToCopy.CritReactionLDF;
			CritReactionSupportID = rowToCopy.CritReactionSupportID;
			CritReactionLocationStart = rowToCopy.CritReactionLocationStart;
			CritReactionLocationEnd = rowToCopy.CritReactionLocationEnd;
			CritReactionResult = rowToCopy.CritReactionResult;
			CritReactionFormatting = rowToCopy.CritReactionFormatting;
			// Each product note kind pairs its text with a RowContains flag. Design notes and the
			// combined error-and-warning notes also carry a type value.
			ProductDesignNoteText = rowToCopy.ProductDesignNoteText;
			ProductDesignNoteType = rowToCopy.ProductDesignNoteType;
			RowContainsProductDesignNotes = rowToCopy.RowContainsProductDesignNotes;
			ProductErrorNoteText = rowToCopy.ProductErrorNoteText;
			RowContainsProductErrorNotes = rowToCopy.RowContainsProductErrorNotes;
			ProductWarningNoteText = rowToCopy.ProductWarningNoteText;
			RowContainsProductWarningNotes = rowToCopy.RowContainsProductWarningNotes;
			ProductInformationalNoteText = rowToCopy.ProductInformationalNoteText;
			RowContainsProductInformationalNotes = rowToCopy.RowContainsProductInformationalNotes;
			ProductErrorAndWarningNoteText = rowToCopy.ProductErrorAndWarningNoteText;
			ProductErrorAndWarningNoteType = rowToCopy.ProductErrorAndWarningNoteType;
			RowContainsProductErrorAndWarningNotes = rowToCopy.RowContainsProductErrorAndWarningNotes;
			// Reinforcement has three fields each at the start and at the end: length, name and
			// type.
			ReinforcementAtStartLength = rowToCopy.ReinforcementAtStartLength;
			ReinforcementAtStartName = rowToCopy.ReinforcementAtStartName;
			ReinforcementAtStartType = rowToCopy.ReinforcementAtStartType;
			ReinforcementAtEndLength = rowToCopy.ReinforcementAtEndLength;
			ReinforcementAtEndName = rowToCopy.ReinforcementAtEndName;
			ReinforcementAtEndType = rowToCopy.ReinforcementAtEndType;
			// CvcPercentage and CvcSolutionResult are copied here. CvcControlSpan and
			// CvcActualSpan are copied further down.
			CvcPercentage = rowToCopy.CvcPercentage;
			CvcSolutionResult = rowToCopy.CvcSolutionResult;
			// The controlling combination's name and description travel together, so the copy does
			// not pair one combination's name with another's description.
			ControllingCombinationName = rowToCopy.ControllingCombinationName;
			ControllingCombinationDescription = rowToCopy.ControllingCombinationDescription;
			// The web stiffener fields are copied here. The required lengths that include the web
			// stiffener are two separate properties, copied further down.
			RowContainsWebStiffener = rowToCopy.RowContainsWebStiffener;
			WebStiffenerName = rowToCopy.WebStiffenerName;
			WebStiffenerLocation = rowToCopy.WebStiffenerLocation;
			// Hole design copies design, control, result, LComb and LGroup plus its flag.
			// HoleDesignLocation is assigned separately further down.
			HoleDesign = rowToCopy.HoleDesign;
			HoleControl = rowToCopy.HoleControl;
			HoleResult = rowToCopy.HoleResult;
			HoleLComb = rowToCopy.HoleLComb;
			HoleLGroup = rowToCopy.HoleLGroup;
			RowContainsHoleDesignInfo = rowToCopy.RowContainsHoleDesignInfo;
			// UsedDesignEngine and DesignEngineKey are copied on separate lines, so the copy keeps
			// the source's values for both.
			UsedDesignEngine = rowToCopy.UsedDesignEngine;
			SupportType = rowToCopy.SupportType;
			HoleMomentDesign = rowToCopy.HoleMomentDesign;
			HoleMomentControl = rowToCopy.HoleMomentControl;
			HoleMomentLoadCombination = rowToCopy.HoleMomentLoadCombination;
			// Support capacity, length and required length are copied together; the longer support
			// design block follows later.
			SupportCapacity = rowToCopy.SupportCapacity;
			SupportLength = rowToCopy.SupportLength;
			SupportRequiredLength = rowToCopy.SupportRequiredLength;
			// Twelve System_ load values are copied for the roof plane, ceiling plane, floor,
			// attic and ground snow.
			System_RoofPlaneDeadLoad = rowToCopy.System_RoofPlaneDeadLoad;
			System_RoofPlaneLiveLoad = rowToCopy.System_RoofPlaneLiveLoad;
			System_CeilingPlaneDeadLoad = rowToCopy.System_CeilingPlaneDeadLoad;
			System_CeilingPlaneLiveLoad = rowToCopy.System_CeilingPlaneLiveLoad;
			System_FloorTopChordDeadLoad = rowToCopy.System_FloorTopChordDeadLoad;
			System_FloorTrussBottomChordDeadLoad = rowToCopy.System_FloorTrussBottomChordDeadLoad;
			System_FloorLiveLoad = rowToCopy.System_FloorLiveLoad;
			System_AtticFloorLiveLoad = rowToCopy.System_AtticFloorLiveLoad;
			System_AtticFloorDeadLoad = rowToCopy.System_AtticFloorDeadLoad;
			System_AtticCeilingDeadLoad = rowToCopy.System_AtticCeilingDeadLoad;
			System_AtticWallDeadLoad = rowToCopy.System_AtticWallDeadLoad;
			System_GroundSnowLoad = rowToCopy.System_GroundSnowLoad;
			// Each result ID is copied with its RowContains flag. The cantilever and bare joist
			// deflection flags are copied even though they have no matching ID.
			MomentId = rowToCopy.MomentId;
			RowContainsMomentInfo = rowToCopy.RowContainsMomentInfo;
			ShearId = rowToCopy.ShearId;
			RowContainsShearInfo = rowToCopy.RowContainsShearInfo;
			LiveLoadDeflectionId = rowToCopy.LiveLoadDeflectionId;
			RowContainsCantileverDeflectionInfo = rowToCopy.RowContainsCantileverDeflectionInfo;
			RowContainsLiveLoadDeflectionInfo = rowToCopy.RowContainsLiveLoadDeflectionInfo;
			RowContainsPositiveLiveLoadDeflectionInfo = rowToCopy.RowContainsPositiveLiveLoadDeflectionInfo;
			RowContainsNegativeLiveLoadDeflectionInfo = rowToCopy.RowContainsNegativeLiveLoadDeflectionInfo;
			TotalLoadDeflectionId = rowToCopy.TotalLoadDeflectionId;
			RowContainsTotalLoadDeflectionInfo = rowToCopy.RowContainsTotalLoadDeflectionInfo;
			RowContainsBareJoistLoadDeflectionInfo = rowToCopy.RowContainsBareJoistLoadDeflectionInfo;
			RowContainsPositiveTotalLoadDeflectionInfo = rowToCopy.RowContainsPositiveTotalLoadDeflectionInfo;
			RowContainsNegativeTotalLoadDeflectionInfo = rowToCopy.RowContainsNegativeTotalLoadDeflectionInfo;
			// HoleDesignLocation belongs with the hole design fields above. Copying it here
			// instead changes nothing because the order of the lines has no effect.
			HoleDesignLocation = rowToCopy.HoleDesignLocation;
			SupportRequiredLengthWithWebStiff = rowToCopy.SupportRequiredLengthWithWebStiff;
			// The engine key, build and version numbers are copied from the source, so a copy
			// reports the source's numbers.
			DesignEngineKey = rowToCopy.DesignEngineKey;
			BuildNumber = rowToCopy.BuildNumber;
			ApplicationVersionNumber = rowToCopy.ApplicationVersionNumber;
			ApplicationBuildNumber = rowToCopy.ApplicationBuildNumber;
			// The wall material fields, decking, ceiling, blocking and strapping settings, and
			// their row counts are all copied as they stand.
			WallMaterial = rowToCopy.WallMaterial;
			WallMaterialDeadLoad = rowToCopy.WallMaterialDeadLoad;
			WallMaterialRestraintSpacing = rowToCopy.WallMaterialRestraintSpacing;
			WallShippingWeight = rowToCopy.WallShippingWeight;
			Decking = rowToCopy.Decking;
			DeckingThickness = rowToCopy.DeckingThickness;
			Ceiling = rowToCopy.Ceiling;
			CeilingThickness = rowToCopy.CeilingThickness;
			Blocking = rowToCopy.Blocking;
			RowsOfBlocking = rowToCopy.RowsOfBlocking;
			Strapping = rowToCopy.Strapping;
			RowsOfStrapping = rowToCopy.RowsOfStrapping;
			DeckingAttachment = rowToCopy.DeckingAttachment;
			// Support design splits into positive and negative reactions. Each side has a
			// controlling combination name, a specific name, a load duration factor and four
			// per-case combination loads.
			SupportBearingLengthRequired = rowToCopy.SupportBearingLengthRequired;
			SupportControlBearingLength = rowToCopy.SupportControlBearingLength;
			SupportControlCrushingStress = rowToCopy.SupportControlCrushingStress;
			SupportControlReactionNeg = rowToCopy.SupportControlReactionNeg;
			SupportControlReactionPos = rowToCopy.SupportControlReactionPos;
			SupportControlReactionWebStiffener = rowToCopy.SupportControlReactionWebStiffener;
			SupportDesignCrushingStress = rowToCopy.SupportDesignCrushingStress;
			SupportDesignReactionNegative = rowToCopy.SupportDesignReactionNegative;
			SupportDesignReactionNegControllingCombinationName = rowToCopy.SupportDesignReactionNegControllingCombinationName;
			SupportDesignReactionNegControllingCombinationNameSpecific = rowToCopy.SupportDesignReactionNegControllingCombinationNameSpecific;
			SupportDesignReactionNegLoadDurationFactor = rowToCopy.SupportDesignReactionNegLoadDurationFactor;
			SupportDesignReactionPositive = rowToCopy.SupportDesignReactionPositive;
			SupportDesignReactionPosControllingCombinationName = rowToCopy.SupportDesignReactionPosControllingCombinationName;
			SupportDesignReactionPosControllingCombinationNameSpecific = rowToCopy.SupportDesignReactionPosControllingCombinationNameSpecific;
			SupportDesignReactionPosLoadDurationFactor = rowToCopy.SupportDesignReactionPosLoadDurationFactor;
			SupportDesignReactionPosCombinationRoofLiveLoad = rowToCopy.SupportDesignReactionPosCombinationRoofLiveLoad;
			SupportDesignReactionPosCombinationFloorLiveLoad = rowToCopy.SupportDesignReactionPosCombinationFloorLiveLoad;
			SupportDesignReactionPosCombinationSnowLoad = rowToCopy.SupportDesignReactionPosCombinationSnowLoad;
			SupportDesignReactionPosCombinationDeadLoad = rowToCopy.SupportDesignReactionPosCombinationDeadLoad;
			// On the negative side floor live comes before roof live, the reverse of the positive
			// side. Either order copies the same values.
			SupportDesignReactionNegCombinationFloorLiveLoad = rowToCopy.SupportDesignReactionNegCombinationFloorLiveLoad;
			SupportDesignReactionNegCombinationRoofLiveLoad = rowToCopy.SupportDesignReactionNegCombinationRoofLiveLoad;
			SupportDesignReactionNegCombinationSnowLoad = rowToCopy.SupportDesignReactionNegCombinationSnowLoad;
			SupportDesignReactionNegCombinationDeadLoad = rowToCopy.SupportDesignReactionNegCombinationDeadLoad;
			// SupportLocation and SupportPass close the support design block and are copied with
			// it.
			SupportLocation = rowToCopy.SupportLocation;
			SupportPass = rowToCopy.SupportPass;
			SupportRequiredBearingLengthWithWebStiffener = rowToCopy.SupportRequiredBearingLengthWithWebStiffener;
			// Product weight and the floor container live and dead loads are copied as single
			// values.
			ProductWeight = rowToCopy.ProductWeight;
			FloorContainerLiveLoad = rowToCopy.FloorContainerLiveLoad;
			FloorContainerDeadLoad = rowToCopy.FloorContainerDeadLoad;
			// EntityTypeName and the two Cvc spans are copied like any other property.
			EntityTypeName = rowToCopy.EntityTypeName;
			CvcControlSpan = rowToCopy.CvcControlSpan;
			CvcActualSpan = rowToCopy.CvcActualSpan;
			// Snow, wind, terrain and importance inputs are copied together, so the copy describes
			// the same design environment as the source.
			SpecifiedSnowLoad = rowToCopy.SpecifiedSnowLoad;
			ReferenceVelocityPressure = rowToCopy.ReferenceVelocityPressure;
			OpeningCondition = rowToCopy.OpeningCondition;
			TypeOfTerrain = rowToCopy.TypeOfTerrain;
			BuildingCodePartNumber = rowToCopy.BuildingCodePartNumber;
			ImportanceCategory = rowToCopy.ImportanceCategory;
			HeightOfGround = rowToCopy.HeightOfGround;
			ImportanceFactor = rowToCopy.ImportanceFactor;
			WindSpeed = rowToCopy.WindSpeed;
			ExposureCategory = rowToCopy.ExposureCategory;
			EnclosureClassification = rowToCopy.EnclosureClassification;
			// SupportingMemberControlReaction and MaxFactoredReaction are taken from the source as
			// they stand.
			SupportingMemberControlReaction = rowToCopy.SupportingMemberControlReaction;
			MaxFactoredReaction = rowToCopy.MaxFactoredReaction;
			HeightAboveGround = rowToCopy.HeightAboveGround;
			MaxVibrationLimit = rowToCopy.MaxVibrationLimit;
			// Wind loads use four values, positive and negative at start and end, plus tapering,
			// formatting and two reactions.
			WindLoadPositiveStart = rowToCopy.WindLoadPositiveStart;
			WindLoadPositiveEnd = rowToCopy.WindLoadPositiveEnd;
			WindLoadNegativeStart = rowToCopy.WindLoadNegativeStart;
			WindLoadNegativeEnd = rowToCopy.WindLoadNegativeEnd;
			WindLoadTaperingSetting = rowToCopy.WindLoadTaperingSetting;
			WindLoadFormatting = rowToCopy.WindLoadFormatting;
			WindLoadPositiveReaction = rowToCopy.WindLoadPositiveReaction;
			WindLoadNegativeReaction = rowToCopy.WindLoadNegativeReaction;
			// MemberDesignedForWind is copied along with the wind values above it.
			MemberDesignedForWind = rowToCopy.MemberDesignedForWind;
			// ProductCCMCNumber is copied as the source holds it.
			ProductCCMCNumber = rowToCopy.ProductCCMCNumber;
			OriginalMaterialName = rowToCopy.OriginalMaterialName;
			// The ply-to-ply flag is copied with its image string, load design type, point load
			// notes and solution header, so the flag matches the data.
			RowContainsPlyToPlyImageInformation = rowToCopy.RowContainsPlyToPlyImageInformation;
			PlyToPlyImageString = rowToCopy.PlyToPlyImageString;
			PlyToPlyLoadDesignType = rowToCopy.PlyToPlyLoadDesignType;
			PlyToPlyPointLoadNotes = rowToCopy.PlyToPlyPointLoadNotes;
			PlyToPlySolutionTypeHeader = rowToCopy.PlyToPlySolutionTypeHeader;
			// The loading standard, wind method, risk category and tornado settings are copied
			// together, along with the wind load duration factor and exposure category.
			LoadingStandard = rowToCopy.LoadingStandard;
			WindDesignMethod = rowToCopy.WindDesignMethod;
			OccupancyRiskCategory = rowToCopy.OccupancyRiskCategory;
			ConsiderTornadoLoad = rowToCopy.ConsiderTornadoLoad;
			TornadoWindSpeed = rowToCopy.TornadoWindSpeed;
			LoadDurationFactorWind = rowToCopy.LoadDurationFactorWind;
			WindDesignExposureCategory = rowToCopy.WindDesignExposureCategory;
			// UserLoadName is the last assignment. After it, each listed property holds the
			// source's value, and any property not in the list keeps its this() value.
			UserLoadName = rowToCopy.UserLoadName;
		}
	}
}
