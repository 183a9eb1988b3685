namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Where a pitch break breaks a wood wall's outline: at its top, at its bottom or at
    /// both (part 204's pitch breaks and component templates).</summary>
    public enum PitchBreakLocation
    {
        Top,
        Bottom,
        Both
    }
}
