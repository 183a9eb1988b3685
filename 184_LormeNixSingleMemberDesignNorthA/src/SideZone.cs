/*
 * Describes one zone along the member, from Start to End, with four loads split into down/up and
 * front/back, each with its own load duration factor. The default and range constructors set all
 * four factors to 1.0, and the copy constructor takes every value from the source zone.
 */
using System;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal class SideZone
    {
        private const float DEFAULTFACTOR = 1.0f;

        public float Start { get; set; }

        public float End { get; set; }

        public float DownFrontLoad { get; set; }

        public float DownFrontLoadDurationFactor { get; set; }

        public float UpFrontLoad { get; set; }

        public float UpFrontLoadDurationFactor { get; set; }

        public float DownBackLoad { get; set; }
      
        public float DownBackLoadDurationFactor { get; set; }

        public float UpBackLoad { get; set; }

        public float UpBackLoadDurationFactor { get; set; }

        /// <summary>
        /// Midpoint of the zone, so 2 to 6 gives 4.
        /// </summary>
        public float Center => (Start + End) / 2.0f;

        /// <summary>
        /// Checks down-back, down-front, up-back and up-front in that order, and each replaces the
        /// current pick only when it is strictly larger. Down loads compete by absolute value, so a
        /// negative down load can win, while an up load wins only when its signed value exceeds the
        /// current magnitude. For example, down-back −3, down-front 2, up-back 4 and up-front 1
        /// return 4 with the up-back factor. If every load is zero the result is 0 with a factor of
        /// 0, not 1.0.
        /// </summary>
        public float MaximumLoad(out float loadDurationFactor)
        {
            float val = 0.0f;
            loadDurationFactor = 0.0f;

            if (Math.Abs(DownBackLoad) > Math.Abs(val))
            {
                val = DownBackLoad;
                loadDurationFactor = DownBackLoadDurationFactor;
            }

            if (Math.Abs(DownFrontLoad) > Math.Abs(val))
            {
                val = DownFrontLoad;
                loadDurationFactor = DownFrontLoadDurationFactor;
            }

            if (UpBackLoad > Math.Abs(val))
            {
                val = UpBackLoad;
                loadDurationFactor = UpBackLoadDurationFactor;
            }

            if (UpFrontLoad > Math.Abs(val))
            {
                val = UpFrontLoad;
                loadDurationFactor = UpFrontLoadDurationFactor;
            }

            return val;
        }

        public SideZone()
        {
            this.UpBackLoadDurationFactor = DEFAULTFACTOR;
            this.UpFrontLoadDurationFactor = DEFAULTFACTOR;
            this.DownBackLoadDurationFactor = DEFAULTFACTOR;
            this.DownFrontLoadDurationFactor = DEFAULTFACTOR;
        }

        public SideZone(SideZone zone)
        {
            this.Start = zone.Start;
            this.End = zone.End;
            this.UpBackLoad = zone.UpBackLoad;
            this.UpFrontLoad = zone.UpFrontLoad;
            this.DownBackLoad = zone.DownBackLoad;
            this.DownFrontLoad = zone.DownFrontLoad;
            this.UpBackLoadDurationFactor = zone.UpBackLoadDurationFactor;
            this.UpFrontLoadDurationFactor = zone.UpFrontLoadDurationFactor;
            this.DownBackLoadDurationFactor = zone.DownBackLoadDurationFactor;
            this.DownFrontLoadDurationFactor = zone.DownFrontLoadDurationFactor;
        }

        internal SideZone(float start, float end)
        {
            this.Start = start;
            this.End = end;
            this.UpBackLoadDurationFactor = DEFAULTFACTOR;
            this.UpFrontLoadDurationFactor = DEFAULTFACTOR;
            this.DownBackLoadDurationFactor = DEFAULTFACTOR;
            this.DownFrontLoadDurationFactor = DEFAULTFACTOR;
        }
    }
}
