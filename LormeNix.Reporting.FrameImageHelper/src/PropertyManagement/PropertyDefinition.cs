namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>The definition of a property that a style may set.</summary>
    public class PropertyDefinition
    {
        public PropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
