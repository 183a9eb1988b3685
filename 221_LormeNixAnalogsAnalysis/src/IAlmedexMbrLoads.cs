namespace LormeNix.Analogs.Analysis
{
    /// <summary>
    /// Serializable enums: the numeric values may be stored, so keep the existing order.
    /// </summary>
    [System.Serializable]
    public enum ElemType
    {
        ET_TRUSS_LINK = 0,   // truss link e.g. Chord, Web, Stringer etc..
        ET_BEAM,       // normal beam
        ET_BEAM_WITH_ELAST_CONN,// beam with elastic connection at both ends
        ET_ROT_SPRING,  // rotational spring
        ET_LIN_SPRING, // linear translational spring
        ET_OVERHANG,
        // Part 302's names: a truss member is the truss link; a tension-only member is a new kind.
        ELEM_TRUSSMEMBER = ET_TRUSS_LINK,
        ELEM_TENSION_ONLY = 6
    }

    /// <summary>
    /// FT_ZERO_FORCE is explicitly 0. New tags belong at the end.
    /// </summary>
    [System.Serializable()]
    public enum ForceTag
    {
        FT_ZERO_FORCE = 0,
        FT_BEND_ONLY,
        FT_COMP_ONLY,
        FT_TENS_ONLY,
        FT_BEND_N_COMP,
        FT_BEND_N_TEN,
        FT_OTHER_FORCE
    }
}
