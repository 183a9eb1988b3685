namespace Daldaren.Shared.DisplayProperties
{
    public partial class BeamPocketTemplate
    {
        /// <summary>The side of a portal frame the pocket's beam bears on (a portal's pockets are made for its left and its right post).</summary>
        public PortalSide SideOfPortal { get; set; }
    }
}
