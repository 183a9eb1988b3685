using System;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// A property value of a style (text, number, size, colour, entity id), kept as invariant text;
    /// the property grid edits its Value, and is told when it changes.
    /// </summary>
    public class BaseProperty : INotifyPropertyChanged
    {
        private object _value;

        public BaseProperty(string name, string value)
        {
            Name = name;
            _value = value;
        }

        public BaseProperty(PropertyDefinition definition, object value)
        {
            Definition = definition;
            Name = definition.Name;
            _value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        /// <summary>The definition of the property; none for a value read without one.</summary>
        public PropertyDefinition Definition { get; }

        public object Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value)) return;
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        /// <summary>Whether the property holds a value (an empty text is none).</summary>
        public bool HasValue => _value != null && !(_value is string text && text.Length == 0);

        public string GetStringValue() => Convert.ToString(_value, CultureInfo.InvariantCulture);
    }

    /// <summary>A property whose value names a setting entity by its id.</summary>
    public class EntityProperty : BaseProperty
    {
        public EntityProperty(PropertyDefinition definition, Guid? value)
            : base(definition, value)
        {
        }

        public new Guid? Value
        {
            get { return base.Value as Guid? ?? (Guid.TryParse(base.Value as string, out Guid id) ? id : (Guid?)null); }
            set { base.Value = value; }
        }
    }
}
