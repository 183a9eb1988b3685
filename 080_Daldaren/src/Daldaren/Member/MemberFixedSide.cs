namespace Daldaren.Member 
{
    /// <summary>
    /// These enums for half cuts also line up with the standard COG_ values for design
    /// where .. LeftAlignBelow = COG_ < COG_LEFTALIGN.
    /// </summary>
    public enum MemberFixedSide : sbyte
    {
        /// <summary>
        /// AboveRight and Right share -1, and BelowLeft and Left share 1, so each pair compares
        /// equal and converts to the same number.
        /// </summary>
        AboveRight = -1,
        Right = -1,
        Center = 0,
        BelowLeft = 1,
        Left = 1,
    }
}
