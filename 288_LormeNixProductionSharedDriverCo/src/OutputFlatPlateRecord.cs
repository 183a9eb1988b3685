/*
 * Adds flat-plate geometry to the shared plate members of OutputPlateCommon: a consideration code,
 * a reference point, outline coordinates, fixing text and bolt-hole data. The copy constructor
 * copies the inherited part first through the base constructor, then rebuilds its own points and
 * lists. Clone hands the result back as IOutputPlateCommon.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputFlatPlateRecord : OutputPlateCommon, IOutputFlatPlateRecord
    {
        public OutputFlatPlateRecord()
        {
        }

        /// <summary>
        /// The same source object is passed to the base constructor, which deals with the inherited
        /// members before this body runs. The source must not be null.
        /// </summary>
        public OutputFlatPlateRecord(OutputFlatPlateRecord flatPlateRecord) : base(flatPlateRecord)
        {
            ConsiderationCode = flatPlateRecord.ConsiderationCode;
            // The reference point becomes a new Point3, or null if the source has none.
            ReferencePoint = flatPlateRecord.ReferencePoint == null ? null : new Point3(flatPlateRecord.ReferencePoint);
            // Both point lists are copied into new Lists of new Point3 objects, so editing the
            // copy's coordinates leaves the source alone. A null list stays null, and every entry
            // must be non-null for the Point3 constructor.
            CoordinateList = flatPlateRecord.CoordinateList?.Select(p => new Point3(p)).ToList();
            Fixing = flatPlateRecord.Fixing;
            BoltHoleDiameter = flatPlateRecord.BoltHoleDiameter;
            BoltHoleCoordinateList = flatPlateRecord.BoltHoleCoordinateList?.Select(p => new Point3(p)).ToList();
        }

        public long ConsiderationCode { get; set; }

        public Point3 ReferencePoint { get; set; }

        public IEnumerable<Point3> CoordinateList { get; set; }

        public string Fixing { get; set; }

        public double BoltHoleDiameter { get; set; }

        public IEnumerable<Point3> BoltHoleCoordinateList { get; set; }

        public IOutputPlateCommon Clone()
        {
            return new OutputFlatPlateRecord(this);
        }
    }
}
