/*
 * Mutable record of one reference and status entry tied to an OTId, filled through setters after
 * the empty constructor; the strings stay null and OTId stays 0 until assigned.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class OTReferenceHistoryData
    {
        private long _otId;
        private string _reference;
        private string _status;

        public OTReferenceHistoryData() { }
        public long OTId { get => _otId; set => _otId = value; }
        public string  Status { get => _status; set => _status = value; }
        public string Reference { get => _reference; set => _reference = value; }

    }
}
