/*
 * Describes one sheathing instance: its id, a SheathingSetting, an existence flag, its area, the
 * outline points and a text anchor point, plus several lists of distance and peak points.
 * Everything is stored as given. Area is not derived from SheathingPoints, so the two can disagree
 * if only one of them is updated.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class Sheathing
    {
        public Guid? ID { get; set; }
        public SheathingSetting Setting { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from false.
        /// </summary>
        public bool? Exist { get; set; }
        public float? Area { get; set; }
        public List<Point2D> SheathingPoints { get; set; }
        public Point2D SheathInfoTextPoint { get; set; }
        /// <summary>
        /// The left, right, cathedral peak, start and end point lists are separate and can each be
        /// null or empty.
        /// </summary>
        public List<Point2D> LeftDistancePoints { get; set; }
        public List<Point2D> RightDistancePoints { get; set; }
        public List<Point2D> CathedralPeakPoints { get; set; }
        public List<Point2D> StartAtDistancePoints { get; set; }
        public List<Point2D> EndAtDistancePoints { get; set; }

        public Sheathing()
        { }

        public Sheathing(Guid? id, SheathingSetting setting, bool? exist, float? area,
                         List<Point2D> sheathingPoints, Point2D sheathInfoTextPoint,
                         List<Point2D> leftDistancePoints, List<Point2D> rightDistancePoints,
                         List<Point2D> cathedralPeakPoints, List<Point2D> startAtDistancePoints,
                         List<Point2D> endAtDistancePoints)
        {
            // Point lists are kept by reference and shared with the caller.
            ID = id;
            Setting = setting;
            Exist = exist;
            Area = area;
            SheathingPoints = sheathingPoints;
            SheathInfoTextPoint = sheathInfoTextPoint;
            LeftDistancePoints = leftDistancePoints;
            RightDistancePoints = rightDistancePoints;
            CathedralPeakPoints = cathedralPeakPoints;
            StartAtDistancePoints = startAtDistancePoints;
            EndAtDistancePoints = endAtDistancePoints;
        }
    }
}
