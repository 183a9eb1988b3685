namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What an opening's truss header is fabricated with as one component: nothing besides the
    /// header, or the header with the opening's other members (which are then plated as a second
    /// group).
    /// </summary>
    public enum HeaderComponentFabricationType
    {
        None,
        HeaderAndOpeningMembers
    }
}
