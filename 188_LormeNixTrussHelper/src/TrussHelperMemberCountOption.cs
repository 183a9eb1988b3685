namespace LormeNix.TrussHelper
{
    /// <summary>
    /// Specifies which member quantity to retrieve.
    /// </summary>
    public enum TrussHelperMemberCountOption { TopChords, BottomChords, AllCommonMembers,
        // Part 189's names for the values above.
        TopChordOnly = TopChords, BottomChordOnly = BottomChords, AllMembers = AllCommonMembers }
}
