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

        public override string ToString() => Name;
    }
}
