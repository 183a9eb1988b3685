using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace LormeNix.Administration.BusinessManagers.Integration
{
    /// <summary>
    /// The application categories that the projects shell's model import (part 182) sorts model
    /// items into and reads its import pattern nodes by.
    /// </summary>
    public partial class MgmtSchemeManagerBC
    {
        // The import pattern's own categories, which the import gives model items that the
        // catalogue files under one category (trusses, walls) and whose nodes the pattern lists
        // apart; they have no catalogue entry and their stored ids can't be had: plain distinct
        // values stand for them, after the report-specific ones above.
        public static readonly Guid ApplicationCategoryId_FloorTrusses = new Guid("00000000-0000-0000-0002-000000000008");
        public static readonly Guid ApplicationCategoryId_SolidWall = new Guid("00000000-0000-0000-0002-000000000009");
        public static readonly Guid ApplicationCategoryId_FieldFrameWall = new Guid("00000000-0000-0000-0002-00000000000a");
        public static readonly Guid ApplicationCategoryId_PanelizedWoodWall = new Guid("00000000-0000-0000-0002-00000000000b");
        public static readonly Guid ApplicationCategoryId_UnspecifiedWallComponent = new Guid("00000000-0000-0000-0002-00000000000c");
        public static readonly Guid ApplicationCategoryId_ManualRoofTrusses = new Guid("00000000-0000-0000-0002-00000000000d");
        public static readonly Guid ApplicationCategoryId_ManualFloorTrusses = new Guid("00000000-0000-0000-0002-00000000000e");

        /// <summary>
        /// The catalogue's id of the application category of the given type (Guid.Empty where the
        /// catalogue has none).
        /// </summary>
        public static Guid GetAppCatIdFromType(ApplicationCategoryType applicationCategoryType)
        {
            return ApplicationCategoryMap.GetApplicationCategoryId(applicationCategoryType);
        }

        /// <summary>
        /// The catalogue's fasteners category.
        /// </summary>
        public static Guid ApplicationCategoryId_Fasteners => GetAppCatIdFromType(ApplicationCategoryType.Fasteners);

        /// <summary>
        /// The catalogue's hanger categories (hangers and hanger assemblies).
        /// </summary>
        public static IEnumerable<Guid> HangerApplicationCategoryIds => CatalogueIds(ApplicationCategoryType.Hangers, ApplicationCategoryType.HangerAssembly);

        /// <summary>
        /// The catalogue's hold-down category.
        /// </summary>
        public static IEnumerable<Guid> HolddownApplicationCategoryIds => CatalogueIds(ApplicationCategoryType.Holdowns);

        // The ids of the categories of these types that the catalogue has.
        private static IEnumerable<Guid> CatalogueIds(params ApplicationCategoryType[] types)
        {
            return types.Select(GetAppCatIdFromType).Where(id => id != Guid.Empty).Distinct().ToList();
        }
    }
}
