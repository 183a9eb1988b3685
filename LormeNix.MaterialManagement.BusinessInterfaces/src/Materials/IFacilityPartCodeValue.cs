namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The text of a part code, as the older materials API (part 079) matches it.
    /// </summary>
    public interface IFacilityPartCodeValue
    {
        string Text { get; }
    }
}
