namespace Daldaren.Entity
{
    /// <summary>What the panel reports (part 186's elevation and production queries) read to
    /// hatch a member in the wall's elevation.</summary>
    public partial interface IWoodWallMember
    {
        /// <summary>Whether the member is drawn hatched in the wall's elevation.</summary>
        bool AddHatchingInElevationView { get; }
    }

    public partial class WoodWallMember
    {
        /// <summary>
        /// A member whose material lies flat shows its wide face in the elevation, and is drawn
        /// hatched there to tell it from the members standing on edge.
        /// </summary>
        public bool AddHatchingInElevationView
        {
            get { return IsOnFlat; }
        }
    }
}
