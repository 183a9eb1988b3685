namespace Daldaren.Member
{
    /// <summary>
    /// How a wall member lies (part 204's members and material list, part 186's cutting report):
    /// standing up the wall, lying along it, or laid flat. FlatWise and HorizontalMember are other
    /// names its callers give.
    /// </summary>
    public enum MemberOrientation
    {
        Vertical,
        Horizontal,
        Flat,
    }
}
