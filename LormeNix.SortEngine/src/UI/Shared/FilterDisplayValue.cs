namespace LormeNix.SortEngine.UI.Shared
{
    /// <summary>
    /// A value a sort's filter condition can take, as a sort provider lists it.
    /// </summary>
    public class FilterDisplayValue
    {
        /// <summary>The value as the filter condition stores it (an enum member's name, an id as text).</summary>
        public string Id { get; set; }

        /// <summary>The value as the user sees it.</summary>
        public string DisplayValue { get; set; }
    }
}
