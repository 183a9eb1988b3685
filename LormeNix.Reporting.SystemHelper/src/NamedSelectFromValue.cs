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

        public string Name { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// A value that was found wrong is marked invalid and is not applied.
        /// </summary>
        public bool IsValid { get; set; } = true;

        /// <summary>Why the value was found wrong, for the list that shows it.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>In an editable list: whether the name is valid (not blank, not repeated), and why not.</summary>
        public bool IsNameValid { get; set; } = true;

        public string NameErrorMessage { get; set; }

        /// <summary>In an editable list: whether the value is valid for the list's type, and why not.</summary>
        public bool IsValueValid { get; set; } = true;

        public string ValueErrorMessage { get; set; }

        /// <summary>
        /// Orders values by their shown names, in the current culture.
        /// </summary>
        public static int CompareByName(NamedSelectFromValue x, NamedSelectFromValue y)
        {
            return string.Compare(x?.Name, y?.Name, System.StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Orders values by the values themselves (an enumeration's values in their declared order).
        /// </summary>
        public static int CompareByValue(NamedSelectFromValue x, NamedSelectFromValue y)
        {
            return System.Collections.Comparer.Default.Compare(x?.Value, y?.Value);
        }

        public override string ToString() => Name;
    }
}
