using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The tables of a member design report (part 186's member problem query reads them from
// IMemberReportable.GetMemberReportData, which the member problems here fill through
// SetupReportTables); no part holds them. Written from that reader: each table is one kind of
// result row, its values as the design gives them ("Internal..." values in the suite's internal
// units, which the reader converts), and "Calcid" the id of the report they belong to.
namespace Daldaren.Engineering
{
    /// <summary>What every member design report table carries: the id of its report.</summary>
    public abstract class MemberDesignReportTable : IReportTable
    {
        public string Calcid { get; set; }
    }

    public class MemberCalcTable : MemberDesignReportTable
    {
        public float InternalCutLength { get; set; }
        public string MemberLabel { get; set; }
        public string ProductCCMCNumber { get; set; }
        public string DesignTag { get; set; }
        public string Disclaimer7 { get; set; }
        public string Disclaimer8 { get; set; }
        public string LoadDesc { get; set; }
        public string MaterialName { get; set; }
        public string OriginalMaterialName { get; set; }
        public string Pitch { get; set; }
        public string Ply { get; set; }
        public float InternalSADepth { get; set; }
        public float InternalWADepth { get; set; }
        public string Spacing { get; set; }
        public string Status { get; set; }
        public string StatDesc { get; set; }
        public string UseDescription { get; set; }
        public string UseDescription2 { get; set; }
        public float InternalUnbracedTopLength { get; set; }
        public float InternalUnbracedBottomLength { get; set; }
        public string SupportedCondition { get; set; }
        public float FloorBottomDeadLoad { get; set; }
        public float FloorDeadLoad { get; set; }
        public float FloorLiveLoad { get; set; }
        public string Decking { get; set; }
        public float DeckingThickness { get; set; }
        public string Ceiling { get; set; }
        public float CeilingThickness { get; set; }
        public string Blocking { get; set; }
        public int RowsOfBlocking { get; set; }
        public string Strapping { get; set; }
        public int RowsOfStrapping { get; set; }
        public string DeckingAttachment { get; set; }
        public float ProductMass { get; set; }
        public List<Lormenix.Design.SupportSolution> SupportSolutions { get; set; } = new List<Lormenix.Design.SupportSolution>();
    }

    public class WallInfoTable : MemberDesignReportTable
    {
        public string WallMaterial { get; set; }
        public float WallMaterialDeadLoad { get; set; }
        public float WallMaterialRestraintSpacing { get; set; }
        public float ShippingWeight { get; set; }
    }

    public class PositiveMomentDesignTable : MemberDesignReportTable
    {
        public float InternalDesignMoment { get; set; }
        public float InternalMomentLocation { get; set; }
        public float InternalControlMoment { get; set; }
        public string MomentResult { get; set; }
        public string MomentLDF { get; set; }
        public string MomentLComb { get; set; }
    }

    public class NegativeMomentDesignTable : MemberDesignReportTable
    {
        public float InternalDesignMoment { get; set; }
        public float InternalMomentLocation { get; set; }
        public float InternalControlMoment { get; set; }
        public string MomentResult { get; set; }
        public string MomentLDF { get; set; }
        public string MomentLComb { get; set; }
    }

    public class MomentDesignTable : MemberDesignReportTable
    {
        public float InternalDesignMoment { get; set; }
        public float InternalMomentLocation { get; set; }
        public float InternalControlMoment { get; set; }
        public string MomentResult { get; set; }
        public string MomentLDF { get; set; }
        public string MomentLComb { get; set; }
    }

    public class ShearDesignTable : MemberDesignReportTable
    {
        public float InternalDesignShear { get; set; }
        public float InternalShearLocation { get; set; }
        public float InternalControlShear { get; set; }
        public string ShearResult { get; set; }
        public string ShearLDF { get; set; }
        public string ShearLComb { get; set; }
    }

    public class CantileverDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignCantileverDeflection { get; set; }
        public float InternalCantileverDeflectionLocation { get; set; }
        public float InternalControlCantileverDeflection { get; set; }
        public string CantileverDeflectionResult { get; set; }
        public string CantileverDeflectionLDF { get; set; }
        public string CantileverDeflectionLComb { get; set; }
    }

    public class BareJoistDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignLoadDeflection { get; set; }
        public float InternalLoadDeflectionLocation { get; set; }
        public float InternalControlLoadDeflection { get; set; }
        public string ControlLOverLoadDeflection { get; set; }
        public string LoadDeflectionResult { get; set; }
        public string LoadDeflectionLDF { get; set; }
        public string LoadDeflectionLComb { get; set; }
    }

    public class PositiveLiveLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignLiveLoadDeflection { get; set; }
        public float InternalLiveLoadDeflectionLocation { get; set; }
        public float InternalControlLiveLoadDeflection { get; set; }
        public string ControlLOverLiveLoadDeflection { get; set; }
        public string LiveLoadDeflectionResult { get; set; }
        public string LiveLoadDeflectionLDF { get; set; }
        public string LiveLoadDeflectionLComb { get; set; }
    }

    public class NegativeLiveLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignLiveLoadDeflection { get; set; }
        public float InternalLiveLoadDeflectionLocation { get; set; }
        public float InternalControlLiveLoadDeflection { get; set; }
        public string ControlLOverLiveLoadDeflection { get; set; }
        public string LiveLoadDeflectionResult { get; set; }
        public string LiveLoadDeflectionLDF { get; set; }
        public string LiveLoadDeflectionLComb { get; set; }
    }

    public class LiveLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignLiveLoadDeflection { get; set; }
        public float InternalLiveLoadDeflectionLocation { get; set; }
        public float InternalControlLiveLoadDeflection { get; set; }
        public string ControlLOverLiveLoadDeflection { get; set; }
        public string LiveLoadDeflectionResult { get; set; }
        public string LiveLoadDeflectionLDF { get; set; }
        public string LiveLoadDeflectionLComb { get; set; }
    }

    public class TotalLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignTotalLoadDeflection { get; set; }
        public float InternalTotalLoadDeflectionLocation { get; set; }
        public float InternalControlTotalLoadDeflection { get; set; }
        public string ControlLOverTotalLoadDeflection { get; set; }
        public string TotalLoadDeflectionResult { get; set; }
        public string TotalLoadDeflectionLDF { get; set; }
        public string TotalLoadDeflectionLComb { get; set; }
    }

    public class PositiveTotalLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignTotalLoadDeflection { get; set; }
        public float InternalTotalLoadDeflectionLocation { get; set; }
        public float InternalControlTotalLoadDeflection { get; set; }
        public string ControlLOverTotalLoadDeflection { get; set; }
        public string TotalLoadDeflectionResult { get; set; }
        public string TotalLoadDeflectionLDF { get; set; }
        public string TotalLoadDeflectionLComb { get; set; }
    }

    public class NegativeTotalLoadDeflectionTable : MemberDesignReportTable
    {
        public float InternalDesignTotalLoadDeflection { get; set; }
        public float InternalTotalLoadDeflectionLocation { get; set; }
        public float InternalControlTotalLoadDeflection { get; set; }
        public string ControlLOverTotalLoadDeflection { get; set; }
        public string TotalLoadDeflectionResult { get; set; }
        public string TotalLoadDeflectionLDF { get; set; }
        public string TotalLoadDeflectionLComb { get; set; }
    }

    public class DesignTable : MemberDesignReportTable
    {
        public float InternalElasticLoadDeflectionLocation { get; set; }
        public string ControlLOverElasticLoadDeflection { get; set; }
        public string ElasticLoadDeflectionResult { get; set; }
        public string ElasticLoadDeflectionLComb { get; set; }
        public float InternalPermanentLoadDeflectionLocation { get; set; }
        public string ControlLOverPermanentLoadDeflection { get; set; }
        public string PermanentLoadDeflectionResult { get; set; }
        public string DesignInteractionEquation { get; set; }
        public string ControlInteractionEquation { get; set; }
        public string ResultInteractionEquation { get; set; }
        public string VMSLDF { get; set; }
        public string VMSLComb { get; set; }
        public string DesignSlendernessRatio { get; set; }
        public string ControlSlendernessRatio { get; set; }
        public string ResultSlendernessRatio { get; set; }
        public float InternalBearingStress { get; set; }
        public string BearingStressResult { get; set; }
        public float ReinforcementAtStartInternalLength { get; set; }
        public string ReinforcementAtStartName { get; set; }
        public string ReinforcementAtStartType { get; set; }
        public float ReinforcementAtEndInternalLength { get; set; }
        public string ReinforcementAtEndName { get; set; }
        public string ReinforcementAtEndType { get; set; }
        public string CvcPercentage { get; set; }
        public string CvcSolutionResult { get; set; }
        public string MaxVibrationLimit { get; set; }
        public float CvcControlSpan { get; set; }
        public float CvcRatio { get; set; }
        public string ControllingCombinationName { get; set; }
        public string ControllingCombinationDescription { get; set; }
    }

    public class SupportTable : MemberDesignReportTable
    {
        public string SupportIDString { get; set; }
        public float InternalStart { get; set; }
        public float InternalEnd { get; set; }
        public string Source { get; set; }
    }

    public class LoadTable : MemberDesignReportTable
    {
        public string Type { get; set; }
        public float InternalStart { get; set; }
        public float InternalEnd { get; set; }
        public string Source { get; set; }
        public string UserLoadNote { get; set; }
        public string LoadFace { get; set; }
        public float InternalDeadLoadDownStart { get; set; }
        public float InternalDeadLoadDownEnd { get; set; }
        public float InternalDeadLoadUpStart { get; set; }
        public float InternalDeadLoadUpEnd { get; set; }
        public float InternalFloorLiveLoadDownStart { get; set; }
        public float InternalFloorLiveLoadDownEnd { get; set; }
        public float InternalFloorLiveLoadUpStart { get; set; }
        public float InternalFloorLiveLoadUpEnd { get; set; }
        public float InternalRoofLiveLoadDownStart { get; set; }
        public float InternalRoofLiveLoadDownEnd { get; set; }
        public float InternalRoofLiveLoadUpStart { get; set; }
        public float InternalRoofLiveLoadUpEnd { get; set; }
        public float InternalWindLoadDownStart { get; set; }
        public float InternalWindLoadDownEnd { get; set; }
        public float InternalWindLoadUpStart { get; set; }
        public float InternalWindLoadUpEnd { get; set; }
        public float InternalSnowLoadDownStart { get; set; }
        public float InternalSnowLoadDownEnd { get; set; }
        public float InternalSnowLoadUpStart { get; set; }
        public float InternalSnowLoadUpEnd { get; set; }
        public string SAEcc { get; set; }
        public string WAEcc { get; set; }
    }

    public class OpeningTable : MemberDesignReportTable
    {
        public string Letter { get; set; }
        public string Label { get; set; }
        public float InternalWidth { get; set; }
        public float InternalHeight { get; set; }
    }

    public class HoleGeometryTable : MemberDesignReportTable
    {
        public string HoleLabel { get; set; }
        public float InternalHoleLocation { get; set; }
        public float InternalHoleWidth { get; set; }
        public bool HoleIsCircular { get; set; }
        public float InternalHoleHeight { get; set; }
    }

    public class HoleDesignTable : MemberDesignReportTable
    {
        public float HoleDesign { get; set; }
        public float HoleControl { get; set; }
        public string HoleResult { get; set; }
        public string HoleLComb { get; set; }
        public string HoleLGroup { get; set; }
        public float HoleDesignLocation { get; set; }
        public float HoleMomentControl { get; set; }
        public float HoleMomentDesign { get; set; }
        public string HoleMomentLComb { get; set; }
    }

    public class ConnectorTable : MemberDesignReportTable
    {
        public string Support { get; set; }
        public string Manuf { get; set; }
        public string Model { get; set; }
        public string LormenixEquivalent { get; set; }
        public ConnectorProductType ProductType { get; set; }
        public string Face { get; set; }
        public string Member { get; set; }
        public string Fasteners { get; set; }
        public string SupportingMemberFasteners { get; set; }
        public string SupportedMemberFasteners { get; set; }
        public string Top { get; set; }
        public string MinSeatLength { get; set; }
        public string Other { get; set; }
        public float RequiredBearingLength { get; set; }
        public float RequiredBearingLengthWithWebStiffener { get; set; }
    }

    public class WarningTable : MemberDesignReportTable
    {
        public string InternalWarning { get; set; }
    }

    public class CriticalReactionTable : MemberDesignReportTable
    {
        public float InternalCritReactionLocationEnd { get; set; }
        public float InternalCritReactionLocationStart { get; set; }
        public float InternalBearingStress { get; set; }
        public float InternalCritReactionControl { get; set; }
        public float InternalCritReactionDesign { get; set; }
        public string CritReactionLComb { get; set; }
        public string CritReactionLDF { get; set; }
        public string CritReactionResult { get; set; }
        public string SupportID { get; set; }
        public float BearingLength { get; set; }
        public float RequiredSupportLength { get; set; }
        public float RequiredSupportLengthWithWebStiffener { get; set; }
        public float SupportCapacity { get; set; }
        public string SupportType { get; set; }
        public float SupportingMemberReaction { get; set; }
        public float CrushingStressControl { get; set; }
        public float CrushingStressDesign { get; set; }
    }

    public class ProductDesignNoteTable : MemberDesignReportTable
    {
        public string Note { get; set; }
        public string Type { get; set; }
    }

    public class ProductErrorNoteTable : MemberDesignReportTable
    {
        public string Note { get; set; }
    }

    public class ProductWarningNoteTable : MemberDesignReportTable
    {
        public string Note { get; set; }
    }

    public class ProductInformationalNoteTable : MemberDesignReportTable
    {
        public string Note { get; set; }
    }

    public class ProductErrorAndWarningNoteTable : MemberDesignReportTable
    {
        public string Note { get; set; }
    }

    public class WebStiffenerTable : MemberDesignReportTable
    {
        public string Name { get; set; }
        public float InternalLocation { get; set; }
    }

    public class ProductDesignCalculationsTable : MemberDesignReportTable
    {
        public string BuildNumber { get; set; }
        public string DesignEngineKey { get; set; }
    }

    public class AnalysisReactionTable : MemberDesignReportTable
    {
        public float InternalDeadLoadUpStart { get; set; }
        public float InternalDeadLoadUpEnd { get; set; }
        public float InternalDeadLoadDownStart { get; set; }
        public float InternalDeadLoadDownEnd { get; set; }
        public float InternalFloorLiveLoadUpStart { get; set; }
        public float InternalFloorLiveLoadUpEnd { get; set; }
        public float InternalFloorLiveLoadDownStart { get; set; }
        public float InternalFloorLiveLoadDownEnd { get; set; }
        public float InternalRoofLiveLoadUpStart { get; set; }
        public float InternalRoofLiveLoadUpEnd { get; set; }
        public float InternalRoofLiveLoadDownStart { get; set; }
        public float InternalRoofLiveLoadDownEnd { get; set; }
        public float InternalWindLoadUpStart { get; set; }
        public float InternalWindLoadUpEnd { get; set; }
        public float InternalWindLoadDownStart { get; set; }
        public float InternalWindLoadDownEnd { get; set; }
        public float InternalSnowLoadUpStart { get; set; }
        public float InternalSnowLoadUpEnd { get; set; }
        public float InternalSnowLoadDownStart { get; set; }
        public float InternalSnowLoadDownEnd { get; set; }
    }
}
