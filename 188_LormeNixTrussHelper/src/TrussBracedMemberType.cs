namespace LormeNix.TrussHelper
{
    /// <summary>
    /// The reason for the brace.
    /// </summary>
    public enum TrussBracedMemberType { ChordBrace, WebBrace, Web = WebBrace, TopChord = ChordBrace }
}
