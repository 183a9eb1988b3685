/*
 * Pairs a maximum moment value with a bTopTen flag; both are nullable and stored as given.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MaxMoment
    {
        public MaxMoment() { }

        /// <summary>
        /// The parameter names equal the property names, so this. is needed to reach the
        /// properties.
        /// </summary>
        public MaxMoment(bool? bTopTen, float? fMaxMoment)
        {
            this.bTopTen = bTopTen;
            this.fMaxMoment = fMaxMoment;
        }

        public bool? bTopTen { get; set; }
        public float? fMaxMoment { get; set; }
    }
}
