/*
 * Names the kinds of member groupings a wall is split into for design.
 * IWallDesignGrouping.GroupingType holds one of these values, and
 * IWallDesignEngine.CanDesignGrouping takes one to decide per kind. Each value's LocDisplayName
 * attribute points at a resource string key, so the shown label comes from resources, not the
 * member name.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledWall
{
    public enum DesignGroupingType
    {
        /// <summary>
        /// Values number from zero in declaration order (Stud 0, BeamPocket 9, CriticalStuds 10),
        /// so inserting one mid-list shifts every later number.
        /// </summary>
        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Stud)]
        Stud,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_OpeningShoulder)]
        OpeningShoulder,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Header)]
        Header,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_TopPlate)]
        TopPlate,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_BottomPlate)]
        BottomPlate,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Trimmer)]
        Trimmer,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Sill)]
        Sill,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_UnderOvers)]
        UnderOvers,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Junction)]
        Junction,

        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_BeamPocket)]
        BeamPocket,

        /// <summary>
        /// Part 204: the wall's critical and end studs, grouped apart from its common studs (shown
        /// under the studs' name).
        /// </summary>
        [LocDisplayName(IntegrationInterfacesString.WDE_DesignGrouping_Stud)]
        CriticalStuds,

    }
}
