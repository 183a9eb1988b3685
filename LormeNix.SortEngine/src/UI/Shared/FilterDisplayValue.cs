namespace LormeNix.SortEngine.UI.Shared
{
    /// <summary>
    /// A value a sort's filter condition can take, as a sort provider lists it.
    /// </summary>
    public class FilterDisplayValue
    {
    }
}
