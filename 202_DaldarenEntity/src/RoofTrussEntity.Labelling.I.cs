namespace Daldaren.Entity
{
    public partial class RoofTrussEntity
    {
        /// <summary>The width of the truss's material as its labels give it: the bottom chord's (as a
        /// wall's truss header gives its own); a wall's header side reads the truss's contact by it.</summary>
        public float MaterialWidthForLabelling
        {
            get { return Properties.BottomChordWidth; }
        }
    }
}
