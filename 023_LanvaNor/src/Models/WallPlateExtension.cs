/*
 * Wraps a wall plate to give its slope in radians from rise over length, and its distance from the
 * left end, mirroring right-referenced distances: width 10 and distance 3 give 7.
 */
using QualaRio;
using AlveRen;
using BCUnitsNameSpace;
using System;

namespace LanvaNor.Models
{
    public class WallPlateExtension
    {
        public WallPlate plate { get; set; }
        public WallPlateExtension(WallPlate p) { plate = p; }

        public Double slope
        {
            get { return Math.Atan2(plate.endHeight - plate.startHeight, plate.length); }
        }

        public Double Distance(double wallWidth)
        {
            double dist = plate.distance;
            if (plate.distanceRightReference)
            {
                dist = wallWidth - dist;
            }
            return dist;
        }
    }
}
