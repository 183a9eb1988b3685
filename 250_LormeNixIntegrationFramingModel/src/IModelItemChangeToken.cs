/*
 * Identifies one changed item by its id, application category, entity type and fabricated type,
 * with its parent package and release group names.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
    public interface IModelItemChangeToken
    {
        Guid ItemID { get; set; }
        Guid ApplicationCategoryID { get; set; }
        Guid EntityTypeID { get; set; }
        TrussType.FabricatedType FabricatedType { get; set; }
        string ParentPackageName { get; set; }
        string ParentReleaseGroupName { get; set; }
    }
}
