using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The groups of application categories by which the projects shell's model import (part 182)
    /// types items and finds the parents of attachables.
    /// </summary>
    public partial class MgmtSchemeManagerBC
    {
        /// <summary>
        /// The categories whose items carry a fabrication type (shop or field built) without a
        /// location: the built-up headers and posts, as the catalogue names them. A field-built item
        /// of these is imported as a field piece or field composite.
        /// </summary>
        public static IEnumerable<Guid> FabricationTypeSettingsApplicationCategoryIds => CatalogueIds(ApplicationCategoryType.Header, ApplicationCategoryType.Posts);

        /// <summary>
        /// The categories whose items the attachables (hangers, hold-downs, fasteners) are attached
        /// to: the catalogue's trusses and the import pattern's own truss categories.
        /// </summary>
        public static IEnumerable<Guid> ApplicationCategoryIdsSupplyingAttachables =>
            CatalogueIds(ApplicationCategoryType.Truss)
                .Concat(new[] { ApplicationCategoryId_FloorTrusses, ApplicationCategoryId_ManualRoofTrusses, ApplicationCategoryId_ManualFloorTrusses })
                .ToList();

        /// <summary>
        /// The categories of the attachables whose items are put in the set of the item they are
        /// attached to: the hangers (and their assemblies), hold-downs and fasteners.
        /// </summary>
        public static IEnumerable<Guid> ApplicationCategoryIdsForParentSetProcessing =>
            HangerApplicationCategoryIds.Concat(HolddownApplicationCategoryIds).Concat(CatalogueIds(ApplicationCategoryType.Fasteners)).Distinct().ToList();

        /// <summary>
        /// The wall members' categories that only the model import gives (the report-specific plates
        /// and strappings the catalogue has no entry for); their items are imported as truss members.
        /// </summary>
        public static IEnumerable<Guid> WallMembersModelImportOnlyApplicationCategoryIds => new[]
        {
            ApplicationCategoryId_VeryBottomPlates,
            ApplicationCategoryId_VeryTopPlates,
            ApplicationCategoryId_WallCappingPlates,
            ApplicationCategoryId_WallStrappings,
        };
    }
}
