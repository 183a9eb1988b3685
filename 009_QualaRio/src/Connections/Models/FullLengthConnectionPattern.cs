/*
 * Holds one full-length fastener pattern, filled once by its constructor and read through the
 * IFullLengthConnection getters, with the ply, capacity and fastener fields inherited from
 * BasicConnectionPattern. CalculateCapacity scales the chosen per-fastener capacity by rows,
 * spacing and ply count, and the fastener queries fall back to zero when no fastener is set.
 */
using QualaRio.Connections.Interface;
using System;

namespace QualaRio.Connections.Models
{
    [Serializable]
    class FullLengthConnectionPattern : BasicConnectionPattern, IFullLengthConnection
    {
        internal ConnectionHelperBase.TypeOfMember typeMember;

        private double ocs;
        internal int rows;
        internal bool staggered;

        internal FullLengthConnectionPattern(int id, string gid, ConnectionHelperBase.TypeOfMember typeMember, ConnectionFastenerModel fastener, double plyThickness,
            double capacityUS, double capacityCA, int plies, double minMemberDepth, double maxMemberDepth, double OCS, int rows, bool staggered, Plies fastenerSides) : base()
        {
            this.id = id;
            // Two suffixes are appended: ply thickness and spacing each divided by 0.0254, rounded
            // to two decimals and to a whole number, so 0.0381 and 0.3048 give "_1.5_12".
            this.gid = gid + "_" + Math.Round(plyThickness / 0.0254, 2).ToString() + "_" + Math.Round(OCS / 0.0254).ToString();
            this.typeMember = typeMember;
            this.fastener = fastener;
            this.plyThickness = plyThickness;
            this.capacityUS = capacityUS;
            this.capacityCA = capacityCA;
            this.plies = plies;
            this.minMemberDepth = minMemberDepth;
            this.maxMemberDepth = maxMemberDepth;
            this.ocs = OCS;
            this.rows = rows;
            this.staggered = staggered;
            this.fastenerSides = fastenerSides;
        }

        public double OCS()
        {
            return ocs;
        }

        public int Rows()
        {
            return rows;
        }

        public bool Staggered()
        {
            return staggered;
        }

        public double CalculateCapacity(bool us)
        {
            // Example: capacity 100, rows 2, ocs 0.5, plies 3 gives 100 * 2 / 0.5 * 1.5 = 600; the
            // float cast stops the ply ratio from truncating.
            return ((us) ? capacityUS : capacityCA) * rows / ocs * (plies / (float)(plies - 1)); // adjust capacity per ply (the fastener experiences loading twice for 3 plies and once for 2).
        }

        public double PennyWeight()
        {
            if (fastener == null) { return 0; }
            return fastener.PennyWeight();
        }

        public double FastenerDiameter()
        {
            if (fastener == null) { return 0; }
            return fastener.Diameter;
        }
    }
}
