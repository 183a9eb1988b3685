/*
 * Holds eighteen nullable pass/fail flags for one result, each set independently, and a null flag
 * is distinct from false. An object is built either empty, with every flag null, or through the
 * positional constructor, which copies each argument to the property of matching name.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class PnlFailFlags
    {
        /// <summary>
        /// Every flag is bool?, so readers must handle null separately: a test such as
        /// IsDeflectionFailed == true gives false for both false and null.
        /// </summary>
        public bool? IsIPLoverDFailed { get; set; }
        public bool? IsOPLoverDFailed { get; set; }
        public bool? IsMaxLengthExceeded { get; set; }
        public bool? IsLimitedBracesExceeded { get; set; }
        public bool? IsUnbrLenTooSmall { get; set; }
        public bool? IsDeflectionFailed { get; set; }
        public bool? IsWebShearFailed { get; set; }
        public bool? IsEliminatorFailed { get; set; }
        public bool? IsAtticFloorDepthFailed { get; set; }
        /// <summary>
        /// A Warn flag kept beside the Failed flag of the same name; the two are stored apart, and
        /// nothing here ties one to the other, so both may be true at once.
        /// </summary>
        public bool? IsAtticFloorDepthWarn { get; set; }
        public bool? IsWebBraceFailed { get; set; }
        public bool? IsWebBraceTooShort { get; set; }
        public bool? IsWebBraceTrimmedTooMuch { get; set; }
        public bool? IsWebBraceSizeNotMatchWeb { get; set; }
        public bool? IsWebBraceGradeNotMatchWeb { get; set; }
        public bool? IsWebBraceSpeciesNotMatchWeb { get; set; }
        public bool? IsWebBraceConditionNotMatchWeb { get; set; }
        public bool? IsWebBraceTreatmentNotMatchWeb { get; set; }

        public PnlFailFlags()
        {
        }

        /// <summary>
        /// All eighteen parameters share the type bool?, so passing two of them in swapped order
        /// still compiles. The order follows the property declarations one for one, and named
        /// arguments are the only guard against a mix-up.
        /// </summary>
        public PnlFailFlags(bool? isIPLoverDFailed, bool? isOPLoverDFailed, bool? isMaxLengthExceeded, bool? isLimitedBracesExceeded, bool? isUnbrLenTooSmall, bool? isDeflectionFailed, bool? isWebShearFailed, bool? isEliminatorFailed, bool? isAtticFloorDepthFailed, bool? isAtticFloorDepthWarn, bool? isWebBraceFailed, bool? isWebBraceTooShort, bool? isWebBraceTrimmedTooMuch, bool? isWebBraceSizeNotMatchWeb, bool? isWebBraceGradeNotMatchWeb, bool? isWebBraceSpeciesNotMatchWeb, bool? isWebBraceConditionNotMatchWeb, bool? isWebBraceTreatmentNotMatchWeb)
        {
            this.IsIPLoverDFailed = isIPLoverDFailed;
            this.IsOPLoverDFailed = isOPLoverDFailed;
            this.IsMaxLengthExceeded = isMaxLengthExceeded;
            this.IsLimitedBracesExceeded = isLimitedBracesExceeded;
            this.IsUnbrLenTooSmall = isUnbrLenTooSmall;
            this.IsDeflectionFailed = isDeflectionFailed;
            this.IsWebShearFailed = isWebShearFailed;
            this.IsEliminatorFailed = isEliminatorFailed;
            this.IsAtticFloorDepthFailed = isAtticFloorDepthFailed;
            this.IsAtticFloorDepthWarn = isAtticFloorDepthWarn;
            this.IsWebBraceFailed = isWebBraceFailed;
            this.IsWebBraceTooShort = isWebBraceTooShort;
            this.IsWebBraceTrimmedTooMuch = isWebBraceTrimmedTooMuch;
            this.IsWebBraceSizeNotMatchWeb = isWebBraceSizeNotMatchWeb;
            this.IsWebBraceGradeNotMatchWeb = isWebBraceGradeNotMatchWeb;
            this.IsWebBraceSpeciesNotMatchWeb = isWebBraceSpeciesNotMatchWeb;
            this.IsWebBraceConditionNotMatchWeb = isWebBraceConditionNotMatchWeb;
            this.IsWebBraceTreatmentNotMatchWeb = isWebBraceTreatmentNotMatchWeb;
        }
    }
}
