// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds: the members that the BTL writer (part 174) reads, which the
// records of part 288 hold.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public partial interface IOutputMemberRecord
    {
        string MaterialAlias { get; set; }
    }

    public partial interface IOutputOrderRecord
    {
        string OrderTransactionName { get; set; }
    }

    public partial interface IOutputCutDetails
    {
        double CutOffset { get; set; }
    }

    public partial interface IOutputRipCut
    {
        PieceFace Face { get; set; }
    }

    public partial interface IOutputBirdsmouth
    {
        double Location { get; set; }
        double Depth { get; set; }
        double Length { get; set; }
    }

    public partial interface IOutputTaperCut
    {
        double Location { get; set; }
        double DepthRemaining { get; set; }
        double Width { get; set; }
    }

    public partial interface IOutputButterflyCut
    {
        double Location { get; set; }
        double DepthRemaining { get; set; }
        double Width { get; set; }
    }

    public partial interface IOutputAssemblyObstructionRecord
    {
        float AssemblyPositionAngle { get; set; }
    }
}
