// Members of the floor truss that its files use and no file holds, written from their callers.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The face of the truss a height is measured from.
        /// </summary>
        public enum TrussHeightReference
        {
            Top,
            Bottom
        }
    }
}
