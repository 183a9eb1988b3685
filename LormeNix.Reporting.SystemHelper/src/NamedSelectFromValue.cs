namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// A value offered for selection, with the name shown for it.
    /// </summary>
    public class NamedSelectFromValue
    {
        public NamedSelectFromValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        /// <summary>
        /// A value that was found wrong is marked invalid and is not applied.
        /// </summary>
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Orders values by their shown names, in the current culture.
        /// </summary>
        public static int CompareByName(NamedSelectFromValue x, NamedSelectFromValue y)
        {
            return string.Compare(x?.Name, y?.Name, System.StringComparison.CurrentCulture);
        }

        public override string ToString() => Name;
    }
}
