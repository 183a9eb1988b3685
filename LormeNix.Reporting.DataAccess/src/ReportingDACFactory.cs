using LormeNix.Infrastructure.DAC;

namespace LormeNix.Reporting.DataAccess
{
    /// <summary>
    /// The factory of the reporting DACs, which the reporting initializer adds to the DAC factory:
    /// every public DAC of this assembly, keyed by the name of its entity type.
    /// </summary>
    public partial class ReportingDACFactory : BaseDACFactory
    {
    }
}
