/*
 * Carries three optional unsigned 64-bit values grouped as a truss signature. The parameterless
 * constructor leaves all three null, and the other constructor stores its arguments unchanged in
 * ChordTypes, PartNumbers and Bearings.
 */
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for Masterlib7 truss signature
    /// </summary>
    public sealed class Signature
    {
        #region constructors

        public Signature() { }

        public Signature(
            ulong? chordTypes,
            ulong? partNumbers,
            ulong? bearings)
        {
            this.ChordTypes = chordTypes;
            this.PartNumbers = partNumbers;
            this.Bearings = bearings;
        }
        #endregion constructors


        #region properties
        public ulong? ChordTypes { get; set; }
        public ulong? PartNumbers { get; set; }
        public ulong? Bearings { get; set; }

        #endregion properties
    }
}
