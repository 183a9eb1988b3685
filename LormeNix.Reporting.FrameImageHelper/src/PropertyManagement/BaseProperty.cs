namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>A named property value, held as invariant text.</summary>
    public class BaseProperty
    {
        private readonly string _value;

        public BaseProperty(string name, string value)
        {
            Name = name;
            _value = value;
        }

        public string Name { get; }

        public string GetStringValue() => _value;
    }
}
