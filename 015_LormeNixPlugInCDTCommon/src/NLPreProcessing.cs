/*
 * Plain data records for plate nailing: NLNailing is a nailing run from a start point to a stop
 * point, and NPANailing is one nail spot on a top or bottom plate.
 */
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;

namespace LormeNix.PlugIn.CDTCommon
{
    public class NLNailing
    {
        public float XStart { get; set; }
        public float YStart { get; set; }
        public float ZStart { get; set; }
        public float XStop { get; set; }
        public float YStop { get; set; }
        public float ZStop { get; set; }
        public float nailingDistance { get; set; }
        public int OptionIndex { get; set; }
        public bool Seam { get; set; }
        public string FastenerType{ get; set; }

        public NLNailing()
        {
            this.Seam = false;
        }
    }

    public class NPANailing
    {
         public float XAbsolutePosition { get; set; }
         public float YAbsolutePosition { get; set; }
         /// <summary>
         /// PlateNailingGenerator builds this from a string of nail slot digits, such as 12, parsed
         /// to an int; 0 means no slot.
         /// </summary>
         public int ZPositionIndex { get; set; }
         public bool IsForBottomPlate { get; set; }
         public float NailingPartThickness { get; set; }
         public float[] ZNailOffsets { get; set; }
    }
}
