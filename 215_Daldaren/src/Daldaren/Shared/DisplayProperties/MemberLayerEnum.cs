namespace Daldaren.Shared.DisplayProperties
{
    using Daldaren.LocalizedStrings;
    using Utilities;

    /// <summary>
    /// MemberLayerEnum
    /// </summary>
    public enum MemberLayerEnum: int
    {
        /// <summary>
        /// Main
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSSDESIGN_LayerName_Main)]
        Main = 0,

        /// <summary>
        /// Front
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSSDESIGN_LayerName_Front)]
        Front = 1,

        /// <summary>
        /// Back
        /// </summary>
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSSDESIGN_LayerName_Back)]
        Back = 2,
    }
}
