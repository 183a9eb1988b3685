namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a load chart's width interval takes the material of an opening's king studs and
    /// trimmers (jacks) from: the wall's material settings, or the interval's own (user defined)
    /// materials. Written from its callers (part 204's custom component, which takes the
    /// interval's king stud and jack materials when they are user defined).
    /// </summary>
    public enum OpeningStudMatMethod
    {
        WallMaterial,
        UserDefindMaterial
    }
}
