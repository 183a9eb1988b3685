/*
 * Read-only numeric inputs for a member's snow load report, including ground snow and rain loads,
 * the importance factor, the values Ca, Cb, Cw, Cs and Ct, and winter averages.
 */
namespace Daldaren.ServiceInterfaces;

public interface IMemberSnowLoadReportData
{
    double GroundSnowLoad { get; }
    double RainLoad { get; }
    double SnowLoadImportanceFactor { get; }
    double Ca { get; }
    double Cb { get; }
    double Cw { get; }
    double Cs { get; }
    double Ct { get; }
    double AvgWinterTemperature { get; }
    double AvgWinterWindSpeed { get; }
}
