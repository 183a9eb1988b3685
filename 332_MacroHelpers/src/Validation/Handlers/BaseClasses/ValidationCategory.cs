/*
 * Lists the kinds of validation available to handlers; each member carries a SortHint ordering
 * number and a Description whose text before the pipe is a short title and after it a longer
 * explanation.
 */
using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;

namespace MacroHelpers.Validation.Handlers.BaseClasses
{

    /// <summary>
    /// Members take the default underlying values 0 through 17 in declaration order, so each
    /// SortHint equals the underlying value plus one: Properties is 0 with hint 1, and
    /// XMLSingleMember is 17 with hint 18.
    /// </summary>
    public enum ValidationCategory
    {
        /// <summary>
        /// The hint is passed through an explicit UInt16 cast because a bare numeric literal would
        /// be an int; across all members the hints are distinct and run without gaps from 1 to 18.
        /// </summary>
        [SortHint((UInt16)1), Description("Property|Validate selected entity properties.")]
        Properties,
        [SortHint((UInt16)2), Description("Entity Count|Validate a count of specified entities in the job (Either selected or that just exist in the job).")] 
        EntityCount,
        [SortHint((UInt16)3), Description("Comparable|Comparable XML information for entities which existed prior to the macro helpers.")]
        Comparable,
        [SortHint((UInt16)4), Description("Job Information|Validation that pertains to the entire job (regardless of selection).")]
        JobSnapshot,
        [SortHint((UInt16)5), Description("Plan Polygon|Validate the Planview polygon for Structual entities (Entities that can have bearings/loads/connections).")]
        StructuralPlanPolygon,
        [SortHint((UInt16)6), Description("File Size|Validate the size of the saved file.")]
        FileSize,
        // System specific validation
        [SortHint((UInt16)7), Description("Truss Validation|Validate the xml comparable items for trusses.")]
        XMLTruss,
        [SortHint((UInt16)8), Description("Wall Validation|Validate the xml comparable items for walls.")]
        XMLWall,
        [SortHint((UInt16)9), Description("Cell Validation|Validate the cells that are created during load distribution.")]
        Cell,
        [SortHint((UInt16)10), Description("Designed Member Solution|Validate the solution XML files generated while designing members.")]
        DesignedMemberSolution,
        [SortHint((UInt16)11), Description("Member Payload|Validate the payload XML files generated from members.")]
        DesignedMemberPayload,
        [SortHint((UInt16)12), Description("Comparison Data|Specific entities can provide data that can be compared on that pertains only to those entities.")]
        ComparisonProvider,
        [SortHint((UInt16)13), Description("Job Open Invalidation|Validate that when the job opens there was no invalidation.")]
        JobOpen,
        [SortHint((UInt16)14), Description("Reporting Data|Validate the data that is sent to the reporting engine to produce reports.")]
        Reporting,
        [SortHint((UInt16)15), Description("Snow Zone Validation|Validate the xml comparable items for snow zones.")]
        XmlSnowZone,
        [SortHint((UInt16)16), Description("Wind Zone Validation|Validate the xml comparable items for wind zones.")]
        XmlWindZone,
        [SortHint((UInt16)17), Description("BOM|Validate the Bill Of Materials shopping cart.")]
        BOM,
        /// <summary>
        /// A member added after this one would get underlying value 18, and hint 19 keeps the hints
        /// distinct and gap-free; its description should keep the same title-pipe-explanation form.
        /// </summary>
        [SortHint((UInt16)18), Description("Single Member Validation|Validate the xml comparable items for single members.")]
        XMLSingleMember

    }
}
