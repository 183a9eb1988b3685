using LormeNix.PlugIn.PanelUtils;
using Daldaren.Member;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.PlugIn.PanelObjects
{
    [Serializable]
    public class SubAssemblyObj
    {
        public string SubAssemblyName { get; set; }
        public string SubAssemblyID { get; set; }
        public string ProductionNote { get; set; }
        public string FamilyMemberName { get; set; }
        public string AlignmentCode { get; set; }
        /// <summary>
        /// Sum of the components' board feet
        /// </summary>
        public float BoardFeet { get; set; }
        public float CompHeight { get; set; }
        public float CompLength { get; set; }
        public float CompThickness { get; set; }
        public float CoordXStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStart { get; set; }
        public float CoordYStop { get; set; }
        public float CoordZStart { get; set; }
        public float CoordZStop { get; set; }
        public int FamilyMember { get; set; }
        public int OCMFamilyMember { get; set; }

        /// <summary>
        /// List of boards
        /// </summary>
        public List<BoardObj> Boards { get; set; }
        public List<BoardObj> RoughOpenings { get; set; }
        public SubAssemblyObj()
        {
            Boards = new List<BoardObj>();
            RoughOpenings = new List<BoardObj>();
            BoardFeet = 0.0f;
        }

        /// <summary>
        /// Sets the bounding box to enclose every board with FamilyMember of 1 or more. Boards with
        /// FamilyMember 0 or below are skipped. If no board qualifies, the start values stay at
        /// Single.MaxValue and the stop values at Single.MinValue, and the Comp sizes become
        /// negative infinity.
        /// </summary>
        public void SetBoundingCoordinates()
        {
            float x1 = Single.MaxValue;
            float y1 = Single.MaxValue;
            float z1 = Single.MaxValue;
            float x2 = Single.MinValue;
            float y2 = Single.MinValue;
            float z2 = Single.MinValue;
            List<float> heights = new List<float>();
            var isVerticalStud = false;
            // Starts at 1 because the first height found goes into the heights list instead of
            // being counted. After the loop, count equals the number of vertical studs when they
            // all share one height.
            var count = 1;
            foreach (BoardObj board in Boards.Where(b => b.FamilyMember >= 1))
            {
                x1 = Math.Min(x1, board.CoordXStart);
                x2 = Math.Max(x2, board.CoordXStop);
                y1 = Math.Min(y1, board.CoordYStart);
                y2 = Math.Max(y2, board.CoordYStop);
                z1 = Math.Min(z1, board.CoordZStart);
                z2 = Math.Max(z2, board.CoordZStop);
                // Stud-height tracking applies only to vertical boards, and only when this
                // sub-assembly is a stud assembly.
                if (board.PartIsVertical == 1 && FamilyMember == (int)MemberType.Stud)
                {
                    if(!isVerticalStud)
                    {
                        // Once any vertical board is found to be on edge, the flag stays true.
                        isVerticalStud = board.PartOrientation == (int)Orientation.OnEdge;
                    }
                    var height = board.CoordYStop - board.CoordYStart;
                    if(heights.Any(h => h.AlmostEquals(height)))
                    {
                        count++;
                    }
                    else
                    {
                        heights.Add(height);
                    }
                }
            }

            // A stud assembly is reclassified as KingStud when every board is a vertical stud of
            // one height and none of them is on edge. Example: three vertical flat boards that are
            // each 92.5 high give heights [92.5] and count 3, which equals Boards.Count, so the
            // assembly becomes KingStud.
            if(FamilyMember == (int)MemberType.Stud && count == Boards.Count && heights.Count == 1 && !isVerticalStud)
            {
                FamilyMember = (int)MemberType.KingStud;
            }

            CoordXStart = x1;
            CoordYStart = y1;
            CoordZStart = z1;
            CoordXStop = x2;
            CoordYStop = y2;
            CoordZStop = z2;
            // Sizes are derived from the box. Example: X running from 10 to 13.5 gives CompLength
            // 3.5.
            CompLength = x2 - x1;
            CompThickness = z2 - z1;
            CompHeight = y2 - y1;
        }

        /// <summary>
        /// The CDT family codes of a wall panel's subassemblies (a subassembly's FamilyMember, as
        /// part 103 sets it from the wall component's kind). The CDT writers (part 015) give three:
        /// 20, the multi-ply beam written as an MSB block; 25, the opening whose nail lines follow
        /// its rough opening (the king and trimmer set around it); 99, the dummy beam pocket pieces
        /// (the load-bearing trim set part 103 adds between a beam and a plate) that never get
        /// sheathing nail lines. No file gives the other codes: they are numbered from 1000 in the
        /// order this class and part 103 first name them. To check.
        /// </summary>
        public enum MemberType
        {
            MultiPly = 20,
            KingTrimSet = 25,
            LBTrimSet = 99,
            Stud = 1000,
            KingStud,
            LadderBlk,
            DoublePly,
            Header,
            AssemblyGroup
        }
    }
}
