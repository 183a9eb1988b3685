/*
 * Describes one legend row, its plan label and description, plus Copy for handing out separate
 * instances.
 */
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface ITrussWebBracingLegendData : IMaxRowListData
    {
        string PlanLabel { get; }
        string Description { get; }
        ITrussWebBracingLegendData Copy();
    }
}
