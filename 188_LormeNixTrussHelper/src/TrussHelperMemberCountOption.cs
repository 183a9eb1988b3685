namespace LormeNix.TrussHelper
{
    /// <summary>
    /// Specifies which member quantity to retrieve.
    /// </summary>
    public enum TrussHelperMemberCountOption { TopChords, BottomChords, AllCommonMembers }
}
