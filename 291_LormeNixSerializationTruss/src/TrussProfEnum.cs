namespace LormeNix.Serialization.Truss
{
    // 03/20/2023 MDLMain, back to back profile with web angle, roof overhang...
    public enum TrussProfEnum
    {
        /// <summary>
        /// NotSet is 0; later profiles number implicitly, so append only.
        /// </summary>
        TrussProfNotSet = 0,
        TrussProfCommon,
        TrussProfFlat,
        TrussProfFlatBackToBack,
        TrussProfHip,
        TrussProfMono,
        TrussProfMonoBackToBack,
        TrussProfPartialHip,
        TrussProfPartialHipBackToBack
    }
}
