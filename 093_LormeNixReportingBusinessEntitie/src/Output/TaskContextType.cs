using LormeNix.Foundation.Utilities;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Defines the different structural elements that a <c>ReportTask</c> can be based on.
    /// </summary>
    public enum TaskContextType
    {
        /// <summary>
        /// Enumeration that describes that a report task has no context being applied to it.
        /// </summary>
        None,

        /// <summary>
        /// Enumeration that describes that a report task's context is of the structure variety.
        /// </summary>
        StructureSource,

        /// <summary>
        /// Enumeration that describes that a report task's context is of the panel variety.
        /// </summary>
        FrameSource,

        /// <summary>
        /// Enumeration that describes that a report task's context is of the cut item variety.
        /// </summary>
        ItemSource,

        /// <summary>
        /// Enumeration that describes that a report task's context is of the panel member variety.
        /// </summary>
        MemberSource
    }
}
