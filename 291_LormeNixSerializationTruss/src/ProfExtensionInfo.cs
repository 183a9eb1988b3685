/*
 * Holds extension settings for one flat segment index: per-entry existence flags, per-entry
 * extension lengths, and nullable corner thickness, front angle and dropped flag.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ProfExtensionInfo
    {
        public int? FlatSegmentIndex { get; set; }
        public List<bool> BExist { get; set; }
        /// <summary>
        /// Declared as List&lt;float&gt; while ProfInfo.CalHipExtension is List&lt;float?&gt;, so
        /// copying between the two needs a per-element conversion and a choice for null entries;
        /// this class does not keep BExist the same length as this list.
        /// </summary>
        public List<float> CalHipExtension { get; set; }
        public float? CornerThickness { get; set; }
        public float? FrontAngle { get; set; }
        public bool? BDropped { get; set; }
        public ProfExtensionInfo()
        {
        }
        public ProfExtensionInfo(int? flatSegmentIndex, List<bool> bExist, List<float> calHipExtension, float? cornerThickness, float? frontAngle, bool? bDropped)
        {
            this.FlatSegmentIndex = flatSegmentIndex;
            this.BExist = bExist;
            this.CalHipExtension = calHipExtension;
            this.CornerThickness = cornerThickness;
            this.FrontAngle = frontAngle;
            this.BDropped = bDropped;
        }
    }
}
