/*
 * Extends the member record with lumber data: grading and treatment strings, cuts, a plan outline,
 * several lengths, member type codes, volume, nominal and stock sizes, and reductions.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class WoodMemberDTO : MemberDTO
    {    
        public string Grade { get; set; }
        public string Species { get; set; }
        public string Condition { get; set; }
        public string Treatment { get; set; }
        /// <summary>
        /// Set separately from Cuts; nothing here keeps it equal to Cuts.Count.
        /// </summary>
        public int NumberOfCuts { get; set; }
        public List<CutDTO> Cuts { get; set; } = new List<CutDTO>();
        public List<PointF> PlanViewPoints { get; set; } = new List<PointF>();
        public float CenterLength { get; set; }
       
        public float LongSideLength { get; set; }
        public int MemberType { get; set; }
        public string EntityMemberType { get; set; }
        public float Volume { get; set; }
        public float NominalThickness { get; set; }
        public float NominalWidth { get; set; }
        public float StockLength { get; set; }
        /// <summary>
        /// A byte, so only values 0 to 255 fit.
        /// </summary>
        public byte PosiStyle { get; set; }
        public bool IsPrecut { get; set; }
        /// <summary>
        /// Cuts, PlanViewPoints and Reductions all start as empty lists.
        /// </summary>
        public List<ReductionDTO> Reductions { get; set; } = new List<ReductionDTO>();
    }
}
