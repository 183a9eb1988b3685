/*
 * Describes one stretch of solar panel loading by a from and to distance, a rake length and angle,
 * a side flag and a piggyback flag. All values are nullable, so missing ones stay null rather than
 * becoming zero.
 */
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for Solar distance of panel loading from either left or right plate edge
    /// </summary>
    public sealed class SolarDist
    {
        #region constructors
        public SolarDist() { }

        public SolarDist(
            bool? fromLeft,
            double? fromDist,
            double? toDist,
            double? rakeLength,
            double? rakeAngle,
            bool? isPiggybackSection)
        {
            this.FromLeft = fromLeft;
            this.FromDist = fromDist;
            this.ToDist = toDist;
            this.RakeLength = rakeLength;
            this.RakeAngle = rakeAngle;
            this.IsPiggybackSection = isPiggybackSection;
        }
        #endregion

        #region Proprties
        /// <summary>
        /// No ordering between FromDist and ToDist is enforced here, and neither is any range on
        /// the rake values. The constructor stores whatever it is given.
        /// </summary>
        public bool? FromLeft { get; set; }
        public double? FromDist { get; set; }
        public double? ToDist { get; set; }
        public double? RakeLength { get; set; }
        public double? RakeAngle { get; set; }
        public bool? IsPiggybackSection { get; set; }
        #endregion
    }
}
