/*
 * Holds the zone rules for splicing one chord situation: a tolerance, four bool? switches, and
 * three PanelZone objects stored as PnlUpr, PnlInt and PnlLwr. SpliceControl keeps one of these
 * per situation.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class SpliceZones
    {
        #region constructors

        public SpliceZones() { }
        /// <summary>
        /// The three PanelZone arguments share a type, so their order alone decides which becomes
        /// PnlUpr, PnlInt and PnlLwr. All three are null after the parameterless constructor.
        /// </summary>
        public SpliceZones(
            float? jntSnalTolerance,
            bool? splHeelPnl,
            bool? oneSplLmt,
            bool? splJnt,
            bool? splAdjJnt,
            PanelZone pnlUpr,
            PanelZone pnlInt,
            PanelZone pnlLwr)
        {
            this.JntSnalTolerance = jntSnalTolerance;
            this.SplHeelPnl = splHeelPnl;
            this.OneSplLmt = oneSplLmt;
            this.SplJnt = splJnt;
            this.SplAdjJnt = splAdjJnt;
            this.PnlUpr = pnlUpr;
            this.PnlInt = pnlInt;
            this.PnlLwr = pnlLwr;
        }
        #endregion

        #region properties
        public float? JntSnalTolerance { get; set; }
        public bool? SplHeelPnl { get; set; }
        public bool? OneSplLmt { get; set; }
        public bool? SplJnt { get; set; }
        public bool? SplAdjJnt { get; set; }
        public PanelZone PnlUpr { get; set; }
        public PanelZone PnlInt { get; set; }
        public PanelZone PnlLwr { get; set; }
        #endregion
    }
}
