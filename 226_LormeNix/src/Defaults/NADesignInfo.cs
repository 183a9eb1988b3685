/*
 * Keeps one overhang wind-exposure flag in a static field, so every caller reads and writes the
 * same value.
 */
using LormeNix.BuildingCode;
using LormeNix.Geometry;

namespace LormeNix.Defaults
{
    public class NADesignInfo
    {
        private static bool overHangExposedToWind;
        
        public static bool OverHangExposedToWind
        {
            get { return overHangExposedToWind; }
            set { overHangExposedToWind = value; }
        }
    }
}
