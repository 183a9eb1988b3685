/*
 * Holds an opening hole for output: a label, a 2D outline stored as a point list, flags for
 * sheet-through and rout openings, an arch drop distance, a shape code and identifiers. The copy
 * constructor duplicates the outline points and copies the other values directly. Clone returns
 * the copy as IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputOpeningHole : IOutputOpeningHole
    {
        public OutputOpeningHole()
        {
        }

        public OutputOpeningHole(OutputOpeningHole openingHole)
        {
            this.Id = openingHole.Id;
            this.Label = openingHole.Label;
            // The points become new Point2 objects in a fresh List, so editing the copy's outline
            // leaves the source alone. A null list stays null.
            this.CoordinateList = openingHole.CoordinateList?.Select(p => new Point2(p)).ToList();
            this.SheetThroughOpening = openingHole.SheetThroughOpening;
            this.RoutOpening = openingHole.RoutOpening;
            this.Id = openingHole.Id;
            this.MatchingId = openingHole.MatchingId;
            this.ArchDropDistance = openingHole.ArchDropDistance;
            this.Shape = openingHole.Shape;
        }

        public string Label { get; set; }
        public IEnumerable<Point2> CoordinateList { get; set; }
        public bool SheetThroughOpening { get; set; }
        public bool RoutOpening { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public float ArchDropDistance { get; set; }
        public int Shape { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputOpeningHole(this);
        }
    }
}
