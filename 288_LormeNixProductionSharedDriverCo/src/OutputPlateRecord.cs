/*
 * Adds a plate's placement and geometry to the common plate fields: a consideration code, a
 * reference point, a locating label, an outline, front and rear coordinates, a gauge, an assembly
 * angle, an orientation, and a width and length. The copy constructor first runs the base copy
 * constructor for the shared fields, then copies its own fields, rebuilding points as new Point2
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputPlateRecord : OutputPlateCommon, IOutputPlateRecord
    {
        public OutputPlateRecord()
        {
        }

        /// <summary>
        /// base(plateRecord) copies Id, Label, JointLabel and both layers before this body sets the
        /// plate-specific fields.
        /// </summary>
        public OutputPlateRecord(OutputPlateRecord plateRecord) : base (plateRecord)
        {

            this.ConsiderationCode = plateRecord.ConsiderationCode;
            this.ReferencePoint = plateRecord.ReferencePoint is null ? null : new Point2(plateRecord.ReferencePoint);
            this.LocatingLabel = plateRecord.LocatingLabel;
            // The outline is rebuilt as a new List of new Point2 objects, so the two records do
            // not share points. A null list stays null.
            this.CoordinateList = plateRecord.CoordinateList?.Select(p => new Point2(p)).ToList();
            this.FrontCoordinate = plateRecord.FrontCoordinate;
            this.RearCoordinate = plateRecord.RearCoordinate;
            this.Gauge = plateRecord.Gauge;
            this.AssemblyPositionAngle = plateRecord.AssemblyPositionAngle;
            this.Orientation = plateRecord.Orientation;
            this.Width = plateRecord.Width;
            this.Length = plateRecord.Length;
        }

        public long ConsiderationCode { get; set; }
        public Point2 ReferencePoint { get; set; }
        public string LocatingLabel { get; set; }
        public IEnumerable<Point2> CoordinateList { get; set; }
        public double FrontCoordinate { get; set; }
        public double RearCoordinate { get; set; }
        public double Gauge { get; set; }
        public double AssemblyPositionAngle { get; set; }
        public PlateOrientation Orientation { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }

        /// <summary>
        /// This Clone hides the base Clone rather than overriding it. A call through an
        /// OutputPlateCommon variable runs the base method and copies only the common fields, while
        /// a call through an OutputPlateRecord variable returns the full copy.
        /// </summary>
        public new IOutputPlateCommon Clone()
        {
            return new OutputPlateRecord(this);
        }
    }
}
