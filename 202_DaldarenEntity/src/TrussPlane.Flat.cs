namespace Daldaren.Entity
{
    public partial class TrussPlane
    {
        /// <summary>
        /// Whether the chord in this plane is a flat: the plane is level (part 088 seeks the lowest
        /// set-down flat among a template's trusses).
        /// </summary>
        public bool CreatesFlat
        {
            get { return Plane().IsHorizontal(); }
        }
    }
}
