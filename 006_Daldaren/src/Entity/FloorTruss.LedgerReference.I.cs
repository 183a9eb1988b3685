namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>A ledger along the truss is measured from the truss's top, as along a wall's.</summary>
        public float ElevationReferenceHeight
        {
            get { return TopHeight; }
        }
    }
}
