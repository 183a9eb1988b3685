// The floor truss's width as IFloorTruss gives it (part 170's floor panel CDT output divides it by
// the plies for one ply's width, as the truss's own member factory does).
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The truss's width across all its plies (its properties' FloorTrussWidth).
        /// </summary>
        public float TrussWidth
        {
            get { return Properties.FloorTrussWidth; }
        }
    }
}
