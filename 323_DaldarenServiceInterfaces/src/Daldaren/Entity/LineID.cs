namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a line or plane entity that part 088's auto-frame picks or masks by (a line
    /// entity's line, a plane's cut line, base line and overhang line, the auto-frame's own line); a line's mask is
    /// its number's bit (Types.MaskDetail).
    /// </summary>
    public enum LineID
    {
        Line,
        CutLine,
        BaseLine,
        AutoFrame,
        OverhangLine
    }
}
