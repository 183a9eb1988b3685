using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One row of a <see cref="DynamicDisplayProperties"/> set: a named value whose change its
    /// owner may refuse.
    /// </summary>
    public class DynamicDisplayItemInfo
    {
        public class ItemValueChangedEventArgs : EventArgs
        {
            public ItemValueChangedEventArgs(object oldValue, object newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }

            public object OldValue { get; }

            public object NewValue { get; }

            /// <summary>
            /// Set by a handler to keep the old value.
            /// </summary>
            public bool CancelUpdate { get; set; }
        }

        public DynamicDisplayItemInfo(string name, string displayName, object value)
        {
            Name = name;
            DisplayName = displayName;
            Value = value;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public object Value { get; private set; }

        public event EventHandler<ItemValueChangedEventArgs> ItemValueChanged;

        /// <summary>
        /// Takes the new value unless a handler of <see cref="ItemValueChanged"/> cancels it;
        /// true when it was taken.
        /// </summary>
        public bool SetValue(object newValue)
        {
            ItemValueChangedEventArgs args = new ItemValueChangedEventArgs(Value, newValue);
            ItemValueChanged?.Invoke(this, args);
            if (args.CancelUpdate)
                return false;
            Value = newValue;
            return true;
        }
    }

    /// <summary>
    /// Property-grid rows built at run time (e.g. one material row per member of a custom beam's
    /// template).
    /// </summary>
    public class DynamicDisplayProperties : DisplayPropertiesBase
    {
        public DynamicDisplayProperties(string displayName)
        {
            Name = displayName;
        }

        [Browsable(false)]
        public string Name { get; }

        [Browsable(false)]
        public List<DynamicDisplayItemInfo> Items { get; } = new List<DynamicDisplayItemInfo>();

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}
