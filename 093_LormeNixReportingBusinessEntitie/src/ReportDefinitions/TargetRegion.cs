/*
 * Lists the report regions that content can target, each member tagged with a resource key for its
 * display text.
 */
using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    public enum TargetRegion : int
    {
        /// <summary>
        /// As the first member, AnyRegion has value 0, so it is the default of an unset
        /// TargetRegion.
        /// </summary>
        [ResourceDescription("AnyRegion", typeof(Resources))] AnyRegion,
        [ResourceDescription("PageHeader_lower", typeof(Resources))] PageHeader,
        [ResourceDescription("Body", typeof(Resources))] Body,
        [ResourceDescription("PageFooter_lower", typeof(Resources))] PageFooter
    }
}
