using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// IAllowTrussInput's member (part 088 reads the lines a truss may be input to end at), for the
// floor truss: written from its callers.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The truss's own lines, whichever kind of floor truss it is drawn as, and its webs: not
        /// its label, end indicator or review mark.
        /// </summary>
        public Mask GetSelectableTrussLines()
        {
            return Types.MaskDetail(FamilyType.FloorTruss, FloorTrussLineID.LibraryFloorTruss | FloorTrussLineID.ProductionFloorTruss |
                FloorTrussLineID.UserFloorTruss | FloorTrussLineID.Webs);
        }
    }
}
