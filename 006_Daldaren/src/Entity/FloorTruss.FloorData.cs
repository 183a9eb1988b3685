// What the truss design engine reads of the floor truss as a floor member (IModeledFloorData),
// which no file of the part holds: written from the truss's own files (its zones) and settings.
using System.Collections.Generic;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The truss's webbing zones.
        /// </summary>
        public IEnumerable<LormeNix.ModeledTruss.IFloorZone> GetFloorZones
        {
            get { return FloorZones(); }
        }

        /// <summary>
        /// The top chord members stacked one on another.
        /// </summary>
        public int StackedTopChordCount
        {
            get { return Properties.TopChordPly; }
        }

        /// <summary>
        /// The bottom chord members stacked one on another.
        /// </summary>
        public int StackedBottomChordCount
        {
            get { return Properties.BottomChordPly; }
        }
    }
}
