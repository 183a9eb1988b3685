/*
 * Holds the data for one splice: the two points of its line, the end values of the two members it
 * joins, the distance between those points, a label, a plumb location and references to related
 * members. Clone returns a memberwise copy that gets its own point array. Copy overwrites this
 * instance from another one and does nothing when given null or itself.
 */
using LormeNix.Bearings;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using System;
using System.Linq;
using LormeNix.Pieces;


namespace LormeNix.Truss
{
    [System.Serializable]
    public class SpliceInfo : ICloneable
    {
        #region member data
        // 2 points of splice yline
        private LormeNix.Geometry.Point2D[] pt = new LormeNix.Geometry.Point2D[2];
        private int member1End;
        private int member2End;
        // distance between 2 points
        private float dist;

        private string origLabel = string.Empty;
        private LormeNix.FabricatedItems.LineLocn plumbLoc;
        private Member mp1;     // handy objs
        private Member mp2;     // handy objs

        private Member mpSplice;     // handy objs
        private Member mpPlumb;     // handy objs

        /// <summary>
        /// The setter keeps the caller's array reference as given, and it does not check the
        /// array's length.
        /// </summary>
        public Point2D[] Pt
        {
            get { return pt; }
            set { pt = value; }
        }
        public int Member1End
        {
            get { return member1End; }
            set { member1End = value; }
        }
        public int Member2End
        {
            get { return member2End; }
            set { member2End = value; }
        }

        public float Dist
        {
            get { return dist; }
            set { dist = value; }
        }

        public string OrigLabel
        {
            get { return origLabel; }
            set { origLabel = value; }
        }
        public LormeNix.FabricatedItems.LineLocn PlumbLoc
        {
            get { return plumbLoc; }
            set { plumbLoc = value; }
        }
        public Member Mp1
        {
            get { return mp1; }
            set { mp1 = value; }
        }
        public Member Mp2
        {
            get { return mp2; }
            set { mp2 = value; }
        }

        public Member SpliceMember
        {
            get { return mpSplice; }
            set { mpSplice = value; }
        }

        public Member PlumbMember
        {
            get { return mpPlumb; }
            set { mpPlumb = value; }
        }

        #endregion

        #region public functions
        /// <summary>
        /// The memberwise clone alone would share the Pt array between both objects. The copy
        /// therefore gets a new array, while the Member references stay shared.
        /// </summary>
        public virtual object Clone()
        {
            SpliceInfo rtn = (SpliceInfo)MemberwiseClone();
            // do any deep copying
            rtn.Pt = (Point2D[])this.Pt.Clone();
            return rtn;
        }

        /// <summary>
        /// The Member references are shared, not duplicated, and Pt becomes a new array.
        /// SpliceMember and PlumbMember are not assigned, so they keep this instance's values.
        /// </summary>
        public virtual void Copy(SpliceInfo from)
        {
            if (from == null || (object)this == (object)from)
                return;

            Member1End = from.Member1End;
            Member2End = from.Member2End;
            Dist = from.Dist;
            OrigLabel = from.OrigLabel;
            PlumbLoc = from.PlumbLoc;
            Mp1 = from.Mp1;
            Mp2 = from.Mp2;
            Pt = (Point2D[])from.Pt.Clone();
        }


        #endregion
    }
}
