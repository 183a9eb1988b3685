// Part 313's members of the plane's settings (its display grids read and set them): a first
// slice, the plain values; the rest (roof material, fascia, heel and overhang details) come with
// the types they need.
namespace Daldaren.Shared.DisplayProperties
{
    using System.Collections.Generic;

    public partial class PropertiesPlane
    {
        public PropertiesPlane()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copy constructor: every value of the source.
        /// </summary>
        public PropertiesPlane(PropertiesPlane p)
            : base(p)
        {
            Type = p.Type;
            FasciaAtShiftClick = p.FasciaAtShiftClick;
            IsRoof = p.IsRoof;
            IsCeiling = p.IsCeiling;
            Pitch = p.Pitch;
            HeelHeight = p.HeelHeight;
            ButtCut = p.ButtCut;
            Birdsmouth = p.Birdsmouth;
            Overhang = p.Overhang;
            Cantilever = p.Cantilever;
            HorizontalOffset = p.HorizontalOffset;
            OverEntityHeight = p.OverEntityHeight;
            CeilingVerticalOffset = p.CeilingVerticalOffset;
            SupportsAtCenters = p.SupportsAtCenters;
            IsSlave = p.IsSlave;
            IsStructural = p.IsStructural;
            IsPiggyback = p.IsPiggyback;
            IsNorthlight = p.IsNorthlight;
            IsRippedTail = p.IsRippedTail;
            HasDefiningEdge = p.HasDefiningEdge;
            ProvidesSupport = p.ProvidesSupport;
            ReplaceExistPlns = p.ReplaceExistPlns;
            IncludeDecking = p.IncludeDecking;
            SchemeUsed = p.SchemeUsed;
            TModFilePath = p.TModFilePath;
            ModVariables = p.ModVariables == null ? null : new List<ModVariable>(p.ModVariables);
            CopyDetails(p);
        }

        /// <summary>
        /// A copy to change without touching this one.
        /// </summary>
        public virtual PropertiesPlane CreateCopy()
        {
            return new PropertiesPlane(this);
        }

        public float Pitch { get; set; }

        public float HeelHeight { get; set; }

        public float ButtCut { get; set; }

        public float Birdsmouth { get; set; }

        public float Overhang { get; set; }

        public float Cantilever { get; set; }

        public float HorizontalOffset { get; set; }

        public float OverEntityHeight { get; set; }

        public float CeilingVerticalOffset { get; set; }

        public float SupportsAtCenters { get; set; }

        /// <summary>
        /// The plane follows a master plane.
        /// </summary>
        public bool IsSlave { get; set; }

        public bool IsRoofButNotSlave
        {
            get { return IsRoof && !IsSlave; }
        }

        public bool IsStructural { get; set; }

        public bool IsPiggyback { get; set; }

        public bool IsNorthlight { get; set; }

        public bool IsRippedTail { get; set; }

        public bool HasDefiningEdge { get; set; }

        public bool ProvidesSupport { get; set; }

        public bool ReplaceExistPlns { get; set; }

        public bool IncludeDecking { get; set; }

        public string SchemeUsed { get; set; }

        /// <summary>
        /// The truss modification file and the variables read from it.
        /// </summary>
        public string TModFilePath { get; set; }

        public List<ModVariable> ModVariables { get; set; }
    }
}
