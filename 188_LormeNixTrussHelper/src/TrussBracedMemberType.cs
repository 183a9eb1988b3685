namespace LormeNix.TrussHelper
{
    /// <summary>
    /// The reason for the brace.
    /// </summary>
    public enum TrussBracedMemberType { ChordBrace, WebBrace,
 // Part 287's and part 168's names: where it means a value above, the same value; else a new one after them.
 Web = WebBrace,
 // Part 215's name for the chords' continuous bracing.
 Continuous = ChordBrace,
 ChordHigh = 2,}
}
