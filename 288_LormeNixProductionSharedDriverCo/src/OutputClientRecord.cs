/*
 * Wraps client details as a single string that can be cloned.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputClientRecord : IOutputClientRecord
    {
        public OutputClientRecord()
        {
        }
        public OutputClientRecord(OutputClientRecord outputClientRecord)
        {
            Details = outputClientRecord.Details;
        }

        public string Details { get; set; }

        /// <summary>
        /// The copy shares the same string instance, which needs no deep copy because strings are
        /// immutable.
        /// </summary>
        public IOutputClientRecord Clone()
        {
            return new OutputClientRecord(this);
        }
    }
}
