namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>The definition of a property that a style may set: its names, the category and place it is shown in.</summary>
    public class PropertyDefinition
    {
        public PropertyDefinition(string name)
        {
            Name = name;
            DisplayName = name;
            Category = string.Empty;
        }

        public string Name { get; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        /// <summary>The category the property grid groups the property under.</summary>
        public string Category { get; set; }

        /// <summary>The category's name as the user reads it (the category where no text is held for it).</summary>
        public string DisplayCategory
        {
            get
            {
                string text = FrameImageResourceHelper.GetResourceString(Category);
                return string.IsNullOrEmpty(text) || text == Category ? Category : text;
            }
        }

        /// <summary>The order within its category, lowest first.</summary>
        public int Priority { get; set; }

        /// <summary>A property of this definition holding the value (none where null).</summary>
        public virtual BaseProperty CreateProperty(object value) => new BaseProperty(this, value);
    }

    /// <summary>A property that is on or off.</summary>
    public class BoolPropertyDefinition : PropertyDefinition
    {
        public BoolPropertyDefinition(string name) : base(name) { }
    }

    /// <summary>A property holding a size (a length with its unit).</summary>
    public class SizePropertyDefinition : PropertyDefinition
    {
        public SizePropertyDefinition(string name) : base(name) { }
    }

    /// <summary>A property holding a whole number.</summary>
    public class IntegerPropertyDefinition : PropertyDefinition
    {
        public IntegerPropertyDefinition(string name) : base(name) { }
    }

    /// <summary>A property holding a number.</summary>
    public class DoublePropertyDefinition : PropertyDefinition
    {
        public DoublePropertyDefinition(string name) : base(name) { }
    }
}
