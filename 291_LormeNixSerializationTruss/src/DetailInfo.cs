/*
 * Describes one end of a truss detail, as used by DetailBasics.LeftEnd and RightEnd: overhang,
 * bearing size, ribbon and seat-cut values, and a file name. Its nullable properties are filled
 * either by setters or by the eleven-argument constructor, which copies each argument unchanged.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class DetailInfo
    {
        public DetailInfo()
        {

        }

        public DetailInfo(Overhang overhang, float? bearingSize, float? topRibbon, float? botRibbon, float? seatCut, string modFileName, float? innerRibbon, float? outerRibbon, bool? dualRibbon, bool? ribbonNotch, float? ribbonNotchDepth)
        {
            this.Overhang = overhang;
            BearingSize = bearingSize;
            TopRibbon = topRibbon;
            BotRibbon = botRibbon;
            SeatCut = seatCut;
            ModFileName = modFileName;
            InnerRibbon = innerRibbon;
            OuterRibbon = outerRibbon;
            DualRibbon = dualRibbon;
            RibbonNotch = ribbonNotch;
            RibbonNotchDepth = ribbonNotchDepth;
        }


        public Overhang Overhang { get; set; }
        public float? BearingSize { get; set; }
        public float? TopRibbon { get; set; }
        public float? BotRibbon { get; set; }
        public float? SeatCut { get; set; }
        public string ModFileName { get; set; }
        public float? InnerRibbon { get; set; }
        public float? OuterRibbon { get; set; }
        public bool? DualRibbon { get; set; }
        /// <summary>
        /// RibbonNotch and RibbonNotchDepth are stored independently. A depth may be present while
        /// the flag is false or null, and nothing here ties the two together.
        /// </summary>
        public bool? RibbonNotch { get; set; }
        public float? RibbonNotchDepth { get; set; }
    }
}
