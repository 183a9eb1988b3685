namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Where a load on a member comes from.
    /// </summary>
    public enum LoadOriginType
    {
        Floor,
        // Estimated from the forces of the structure; the member design engine (part 071) does not
        // send these axial loads to the calculation.
        ForceEstimated,
        // The origins that the single member design engine (part 184) tells apart: a load fragment of the
        // analysis, a horizontal deflection load, a reaction of another member, the user's own, none and
        // not yet known.
        Fragment,
        HorizontalDfl,
        Reactant,
        UserDefined,
        NonOrigin,
        Undetermined,
    }
}
