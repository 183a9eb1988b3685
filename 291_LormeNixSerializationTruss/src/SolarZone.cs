/*
 * Defines one zone by its start and end distances, a rake length and angle, the side it is
 * installed from, and flags for flat and piggyback sections. SolarLoadCondition keeps a list of
 * these zones. All values are nullable and stay null after the parameterless constructor.
 */
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for defining the zonelength in reference to where it begins and ends.
    /// </summary>
    public sealed class SolarZone
    {
        #region constructors

        public SolarZone() { }

        /// <summary>
        /// Takes seven positional parameters, and startDistance through rakeAngle are all double?.
        /// Swapped arguments among those four compile without complaint.
        /// </summary>
        public SolarZone(
            SolarInstallSide? installationSide,
            double? startDistance,
            double? endDistance,
            double? rakeLength,
            double? rakeAngle,
            bool? isFlatSection,
            bool? isPiggybackSection)
        {
            this.InstallationSide = installationSide;
            this.StartDistance = startDistance;
            this.EndDistance = endDistance;
            this.RakeLength = rakeLength;
            this.RakeAngle = rakeAngle;
            this.IsFlatSection = isFlatSection;
            this.IsPiggybackSection = isPiggybackSection;
        }
        #endregion

        #region properties
        public SolarInstallSide? InstallationSide { get; set; }
        public double? StartDistance { get; set; }
        public double? EndDistance { get; set; }
        public double? RakeLength { get; set; }
        public double? RakeAngle { get; set; }
        public bool? IsFlatSection { get; set; }
        public bool? IsPiggybackSection { get; set; }
        #endregion
    }
}
