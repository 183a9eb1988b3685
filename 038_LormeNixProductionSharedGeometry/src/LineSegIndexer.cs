namespace LormeNix.ProductionShared.Geometry
{
    public partial class LineSeg
    {
        /// <summary>The segment's ends: 0 is the start point, 1 the end point.</summary>
        public FPoint this[int index]
        {
            get { return ptLineSeg[index]; }
            set { ptLineSeg[index] = value; }
        }
    }
}
