namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// The wall's member counts by kind and ply (critical, nailing and king studs, trimmers,
    /// headers, window sills and filler bottom nailers, each single, double and triple ply) and its
    /// single and cross strip bracing, as part 185's extractor counts them with the wall's member
    /// type quantity calculators (0 to 255 each).
    /// </summary>
    public partial class WoodWall
    {
        public byte SinglePlyCriticalStudsQty { get; set; }
        public byte DoublePlyCriticalStudsQty { get; set; }
        public byte TriplePlyCriticalStudsQty { get; set; }
        public byte SinglePlyNailingStudsQty { get; set; }
        public byte DoublePlyNailingStudsQty { get; set; }
        public byte TriplePlyNailingStudsQty { get; set; }
        public byte SinglePlyKingStudsQty { get; set; }
        public byte DoublePlyKingStudsQty { get; set; }
        public byte TriplePlyKingStudsQty { get; set; }
        public byte SinglePlyTrimmersQty { get; set; }
        public byte DoublePlyTrimmersQty { get; set; }
        public byte TriplePlyTrimmersQty { get; set; }
        public byte SinglePlyHeadersQty { get; set; }
        public byte DoublePlyHeadersQty { get; set; }
        public byte TriplePlyHeadersQty { get; set; }
        public byte SinglePlyWindowSillsQty { get; set; }
        public byte DoublePlyWindowSillsQty { get; set; }
        public byte TriplePlyWindowSillsQty { get; set; }
        public byte SinglePlyFillerBottomNailersQty { get; set; }
        public byte DoublePlyFillerBottomNailersQty { get; set; }
        public byte TriplePlyFillerBottomNailersQty { get; set; }
        public byte SingleStripBracingQty { get; set; }
        public byte CrossStripBracingQty { get; set; }
    }
}
