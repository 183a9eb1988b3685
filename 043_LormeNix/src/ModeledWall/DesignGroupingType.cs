using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Kinds of member grouping a wall design can contain. Each value carries a localized display
    /// name through its attribute, so a new value needs a matching resource string.
    /// </summary>
    public enum DesignGroupingType
    {
        [LocDisplayName(IntegrationInterfacesString.Stud_String)]
        Stud,

        [LocDisplayName(IntegrationInterfacesString.OpeningShoulder_String)]
        OpeningShoulder,

        [LocDisplayName(IntegrationInterfacesString.Header_String)]
        Header,

        [LocDisplayName(IntegrationInterfacesString.TopPlate_String)]
        TopPlate,

        [LocDisplayName(IntegrationInterfacesString.BottomPlate_String)]
        BottomPlate,

        [LocDisplayName(IntegrationInterfacesString.Trimmer_String)]
        Trimmer,

        [LocDisplayName(IntegrationInterfacesString.Sill_String)]
        Sill,

        [LocDisplayName(IntegrationInterfacesString.UnderOvers_String)]
        UnderOvers,

        /// <summary>
        /// Junction and BeamPocket come after the member kinds, so reordering would change the
        /// numeric value of any stored grouping type.
        /// </summary>
        [LocDisplayName(IntegrationInterfacesString.Junction_String)]
        Junction,

        [LocDisplayName(IntegrationInterfacesString.BeamPocket_String)]
        BeamPocket,
    }
}
