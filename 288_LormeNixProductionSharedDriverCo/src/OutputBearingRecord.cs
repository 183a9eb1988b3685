/*
 * Records a bearing of an assembly as a 2D location with an Id and a MatchingId, and clones itself
 * through a copy constructor.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBearingRecord : IOutputBearingRecord
    {
        public OutputBearingRecord()
        { }
        public OutputBearingRecord(OutputBearingRecord outputBearingRecord)
        {
            Location = outputBearingRecord.Location;
            Id = outputBearingRecord.Id;
            MatchingId = outputBearingRecord.MatchingId;
        }

        public Point2 Location { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }

        /// <summary>
        /// The copy assigns Location directly rather than building a new Point2.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputBearingRecord(this);
        }
    }
}
