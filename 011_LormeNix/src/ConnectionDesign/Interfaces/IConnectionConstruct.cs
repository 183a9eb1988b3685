namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// A stored connection construct of the standard connections (ConnectionConstruct, part 130).
    /// </summary>
    public interface IConnectionConstruct
    {
    }
}
