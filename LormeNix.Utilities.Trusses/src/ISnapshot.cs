namespace LormeNix.Utilities.Trusses
{
    /// <summary>
    /// A snapshot taken of a truss; part 077's open job keeps them by truss label and calls no member.
    /// </summary>
    public interface ISnapshot
    {
    }
}
