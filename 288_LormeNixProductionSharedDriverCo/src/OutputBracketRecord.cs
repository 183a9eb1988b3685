/*
 * Describes a bracket on an assembly: its type, fixing, intersecting assembly and label, layer,
 * reference line, 3D outline coordinates and bolt holes with their diameter and 2D positions. The
 * copy constructor gives the clone its own coordinate lists, and Clone returns the copy as an
 * assembly feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBracketRecord : IOutputBracketRecord
    {
        public OutputBracketRecord()
        { }
        public OutputBracketRecord(OutputBracketRecord outputBracketRecord)
        {
            BracketType = outputBracketRecord.BracketType;
            Fixing = outputBracketRecord.Fixing;
            IntersectingAssembliesType = outputBracketRecord.IntersectingAssembliesType;
            IntersectingLabel = outputBracketRecord.IntersectingLabel;
            NameMemberInternal = outputBracketRecord.NameMemberInternal;
            FactoryFitted = outputBracketRecord.FactoryFitted;
            Layer = outputBracketRecord.Layer;
            ReferenceLine = outputBracketRecord.ReferenceLine;
            // Each Point3 is rebuilt with its copy constructor into a new List, so the clone's
            // outline can change without touching the source; a null list stays null.
            CoordinateList = outputBracketRecord.CoordinateList?.Select(p => new Point3(p)).ToList();
            NumberOfBolts = outputBracketRecord.NumberOfBolts;
            BoltHoleDiameter = outputBracketRecord.BoltHoleDiameter;
            // The bolt hole positions are copied the same way as Point2 values; NumberOfBolts is
            // copied as a separate value and is not derived from this list's count.
            BoltHoleCoordinateList = outputBracketRecord.BoltHoleCoordinateList?.Select(p => new Point2(p)).ToList();
            Id = outputBracketRecord.Id;
            MatchingId = outputBracketRecord.MatchingId;
        }

        public string BracketType { get; set; }
        public string Fixing { get; set; }
        public string IntersectingAssembliesType { get; set; }
        public string IntersectingLabel { get; set; }
        public string NameMemberInternal { get; set; }
        public int FactoryFitted { get; set; }
        public int Layer { get; set; }
        public int ReferenceLine { get; set; }
        public IEnumerable<Point3> CoordinateList { get; set; }
        public int NumberOfBolts { get; set; }
        public double BoltHoleDiameter { get; set; }
        public IEnumerable<Point2> BoltHoleCoordinateList { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }

        /// <summary>
        /// Returned as IOutputAssemblyFeature, the common type the assembly features here use for
        /// cloning.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputBracketRecord(this);
        }
    }
}
