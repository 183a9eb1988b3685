namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The role of a member of a header style (HeaderStyleMemberProperties.Type): the header's own
    /// plies, its cap, filler, backer and spacers, and the sill plies under an opening. A member of
    /// a dynamic material takes the material its opening sets for that role.
    /// </summary>
    public enum HeaderStyleMemberType
    {
        Main,
        Filler,
        CapOrSill,
        RegularPly,
        HdrBackerPly,
        HeaderBacker,
        HeaderCap,
        HeaderFiller,
        HeaderMaterial,
        MultiPlySillLocation1,
        VISIBLE_SPACER
    }
}
