namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A level's settings; here only the floor container's justification (once
    /// FloorContainerProperties' nested ContainerJustification).
    /// </summary>
    public partial class PropertiesLevel
    {
        /// <summary>
        /// Which face of the floor container sits at the level's reference height.
        /// </summary>
        public enum JustificationFloorContainer
        {
            Top,
            Bottom
        }
    }
}
