namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>
        /// True when the wall was last framed as seen from its primary face (a wall framed while
        /// seen from its secondary face, or flipped since, reads its components' stored sides the
        /// other way round). A new wall is framed from its primary face.
        /// </summary>
        public bool WasFabricatedForPrimarySideViewing { get; set; } = true;
    }
}
