using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Settings.Methods
{
    /// <summary>
    /// The comparisons a method's attribute conditions can make, each with the operator of the
    /// table expression that evaluates it. The first six compare numbers; text also takes Like.
    /// </summary>
    public static class MethodTableCreator
    {
        public static IReadOnlyDictionary<QueryFilterCriterion, string> Criteria { get; } = new Dictionary<QueryFilterCriterion, string>
        {
            { QueryFilterCriterion.Equals, "=" },
            { QueryFilterCriterion.LessThan, "<" },
            { QueryFilterCriterion.GreaterThan, ">" },
            { QueryFilterCriterion.GreaterThanOrEqual, ">=" },
            { QueryFilterCriterion.LessThanOrEqual, "<=" },
            { QueryFilterCriterion.DoesNotEqual, "<>" },
            { QueryFilterCriterion.Like, "LIKE" }
        };
    }
}
