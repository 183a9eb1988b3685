/*
 * Holds three optional flags: whether a signature was cleared, whether it was changed, and whether
 * the series signature changed. Each is bool?, so null means the flag was never set, which is not
 * the same as false.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class SignatureStatus
    {
        #region Constructors
        public SignatureStatus() { }

        public SignatureStatus(
            bool? signatureCleared,
            bool? signatureChanged,
            bool? seriesSigChanged )
        {
            this.SignatureCleared = signatureCleared;
            this.SignatureChanged = signatureChanged;
            this.SeriesSigChanged = seriesSigChanged;

        }
        #endregion

        #region Properties
        public bool? SignatureCleared { get; set; }
        public bool? SignatureChanged { get; set; }
        public bool? SeriesSigChanged { get; set; }
        #endregion
    }
}
