using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces.Utilites
{
    /// <summary>
    /// The sections of an organization's materials that an edit changed. The materials API (part 159)
    /// collects them per organization (OR-ed together) and hands them to the materials mirror
    /// exporters; the materials views (part 067) name the section each save touched.
    /// </summary>
    [Flags]
    public enum UpdatedMaterialsSectionFlags
    {
        None = 0,
        Material = 1 << 0,
        Materials = 1 << 1,
        MaterialCost = 1 << 2,
        MaterialProperties = 1 << 3,
        InventoryItems = 1 << 4,
        ConsiderList = 1 << 5,
        Aggregation = 1 << 6,
        Designs = 1 << 7,
        MetricMaterials = 1 << 8,
        FacilityCosting = 1 << 9,
        PartCodes = 1 << 10,
        Substitutions = 1 << 11,
    }

    /// <summary>
    /// A materials mirror exporter plug-in (an assembly named "*Exporter.MaterialsMirror.dll"): the
    /// materials API runs its ExecuteExport with the organization and the sections changed since the
    /// last run.
    /// </summary>
    public interface IMaterialsExporter
    {
        void ExecuteExport(Guid orgId, UpdatedMaterialsSectionFlags updateSection, bool displayFailures, bool isFirstIteration);
    }
}
