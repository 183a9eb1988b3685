/*
 * Holds one design service ticket: the organization, builder and project it belongs to, its ticket
 * and display ids, status and designer, schedule values, drawing file references, notes and
 * priority.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class DesignServiceTicketDTO : IDesignServiceTicketDTO
    {
        public int OwningOrganizationId { get; set; }
        public int BuilderId { get; set; }
        public string ProjectId { get; set; }
        public string TicketId { get; set; }
        public string DisplayId { get; set; }
        public string ServiceRequest { get; set; }
        public string DesignStatus { get; set; }
        public string DesignerName { get; set; }
        /// <summary>
        /// Square footage, design hours and every start and finish value are kept as strings, so
        /// callers must parse them before using them as numbers or dates.
        /// </summary>
        public string ActualSquareFootage { get; set; }
        public string ActualStart { get; set; }
        public string ActualFinish { get; set; }
        public string ProjectedStart { get; set; }
        public string RequestedFinish { get; set; }
        public string RequestedFinishPeriod { get; set; }
        public string DrawingReferenceFramerFile { get; set; }
        public string DrawingReferenceMaterialListFile { get; set; }
        public string Notes { get; set; }
        public string TicketPriority { get; set; }
        public string ActualDesignHours { get; set; }
    }
}
