/*
 * An empty property set for rules that have no settings of their own; the stock length
 * optimization and total linear footage rules each return a new one.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    internal sealed class PreconfiguredAccumulationRuleProperties : ObservableObject, IAccumulationRuleProperties
    {
    }
}
