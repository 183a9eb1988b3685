namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// A lumber treatment, by product and species group; its number keys the treatment factors in
    /// the database.
    /// </summary>
    public enum LumberTreatmentTypeEnum
    {
        None,
        Imetoyer2000,
        Imetoyer,
        Timbereco2000,
        Timbereco2000WithCure,
        DriconGreenSP,
        DriconGreenDF,
        DriconGreenSPF,
        DriconGreenOther,
        PyroGuardSP,
        PyroGuardDF,
        PyroGuardOther,
        FlameProSP,
        FlameProSPF,
        FlameProDF,
        FlameProOther,
        FireProSP,
        FireProSPF,
        FireProDF,
        FireProOther,
    }
}
