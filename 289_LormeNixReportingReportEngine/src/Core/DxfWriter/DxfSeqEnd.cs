namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    /// <summary>
    /// This class represents the SeqEnd entity.
    /// </summary>
    internal class DxfSeqEnd : DxfEntity
    {
        /// <summary>
        /// Only the entity type name is written for this marker; it has no group codes of its own.
        /// </summary>
        internal DxfSeqEnd() : base()
        {
        }

        internal override string EntityType => "SEQEND";

        /// <summary>
        /// Intentionally empty: a SEQEND carries no data beyond the common entity fields.
        /// </summary>
        protected override void DoWrite(DxfFile dxfFile)
        {
        }
    }
}
