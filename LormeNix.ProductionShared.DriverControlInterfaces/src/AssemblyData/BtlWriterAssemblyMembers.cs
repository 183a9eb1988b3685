// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds: the members that the BTL writer (part 174) reads, which the
// records of part 288 hold.
namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public partial interface IOutputAssemblyRecord
    {
        int NumberOfPlies { get; set; }
        double Thickness { get; set; }
        double LocationLeft { get; set; }
        double LocationRight { get; set; }
    }
}
