/*
 * Holds several typed child values of one type T as a composite display property, with one text
 * box per child. ToString shows the shared value or the localized "varies" text, and SetValue
 * converts one string to every child through each child's TypeConverter. Child change events are
 * forwarded through ChildPropertyChangedEvent, so handlers are moved whenever the child list is
 * replaced. StringInputExpandablePickerConverter turns a grid string into a new picker by cloning
 * the one found in the descriptor context and calling SetValue on the clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// This class is very similar to StringInputPicker.  The major difference is that there are multiple
    /// textboxes displayed.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StringInputExpandablePickerConverter))]
    [UIAutoTypeEditor(true)]
    public class StringInputExpandablePicker<T> : CompositeDisplayProperties, IStringInputExpandablePickerConvertible
        where T : ICloneable
    {
        /// <summary>
        /// Receives the picker itself, not the child that changed.
        /// </summary>
        public delegate void ChildPropertyChangedEventHandler(StringInputExpandablePicker<T> sender);

        /// <summary>
        /// Clones taken when each child is added. They feed DefaultValues and are not touched by
        /// SetValue.
        /// </summary>
        private IList<DynamicDisplayProperty<T>> originalValues = new List<DynamicDisplayProperty<T>>();

        #region CompositeDisplayProperties Members

        [Browsable(false)]
        public override object[] DefaultValues
        {
            get
            {
                // Defaults come from originalValues, not the current children, so they show values
                // as first added; the category name is localized on each read.
                List<object> values = new List<object>(originalValues.Count);
                foreach (DynamicDisplayProperty<T> property in originalValues)
                {
                    values.Add(new DefaultValue(property.Property, property.Name,
                        Infrastructure.Resources.Strings.Strings.Text(property.CategoryName)));
                }
                return values.ToArray();
            }
            // The setter is empty, so assigned defaults are discarded.
            set
            {
            }
        }

        #endregion CompositeDisplayProperties Members

        /// <summary>
        /// This is the default constructor also required for serialization.
        /// </summary>
        public StringInputExpandablePicker() { }

        /// <summary>
        /// This is the copy constructor.
        /// </summary>
        /// <param name="source">source object</param>
        protected StringInputExpandablePicker(StringInputExpandablePicker<T> source)
            : base(source)
        {
            //Copy the original children
            this.originalValues = new List<DynamicDisplayProperty<T>>(source.originalValues);

            // The base copy is cleared and refilled with clones, so the new picker never shares
            // child objects with the source. Note that originalValues above is a new list holding
            // the same element objects.
            CompositeProperties.Clear();
            foreach (DynamicDisplayProperty<T> childProp in source.ChildProperties)
            {
                CompositeProperties.Add((DynamicDisplayProperty<T>)childProp.Clone());
            }
            // Handlers go on the cloned children; the source's children keep their own handlers to
            // the source.
            RegisterChildPropertyEventHandlers();
            // The subscribers are copied as well, so handlers of the source also hear changes in
            // the copy.
            ChildPropertyChangedEvent = source.ChildPropertyChangedEvent;
        }

        /// <summary>
        /// This returns a string representation of the property.
        /// </summary>
        /// <returns>The object's value stored as a string.</returns>
        public override string ToString()
        {
            // Example: children "5" and "5" give "5"; "5" and "6" give the localized varies text;
            // no children give an empty string.
            string retVal = string.Empty;
            foreach (IDisplayProperties prop in CompositeProperties)
            {
                if (prop != null)
                {
                    if (retVal.Equals(string.Empty))
                    {
                        retVal = prop.ToString();
                    }
                    else if (retVal.Equals(prop.ToString()) == false)
                    {
                        return Strings.Text(PropertyStrings.Varies);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Equals determination base on the string values of the text
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj == this)
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (!obj.GetType().Equals(GetType()))
            {
                return false;
            }

            // Each child of this instance is looked up in the other, and both must hold the same
            // number of children.
            return AreValuesEqual((StringInputExpandablePicker<T>)obj);
        }

        public override int GetHashCode()
        {
            // Derived from the displayed text, so two pickers whose children all share one value
            // hash alike.
            return this.ToString().GetHashCode();
        }

        public override object Clone()
        {
            // Goes through the copy constructor, so children are cloned and event subscribers
            // carried over.
            return new StringInputExpandablePicker<T>(this);
        }

        public event ChildPropertyChangedEventHandler ChildPropertyChangedEvent;
        protected virtual void RaiseChildPropertyChangedEvent()
        {
            // Checked first because invoking a delegate with no subscribers would throw.
            if (ChildPropertyChangedEvent != null)
            {
                ChildPropertyChangedEvent(this);
            }
        }

        /// <summary>
        /// Add the value as a child.  The name must be unique.
        /// </summary>
        /// <param name="value">Value to store.  Cannot be null.</param>
        /// <param name="name">Child property name.  Should be unique.</param>
        public void AddChildProperty(T value, string name, string description)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Names are compared with case-sensitive string equality, so "Width" and "width" may
            // both be added.
            foreach (DynamicDisplayProperty<T> childProp in this.ChildProperties)
            {
                if (childProp.Name.Equals(name))
                {
                    throw new ArgumentException(
                        "Attempting to add multiple properties with the same name.",
                        string.Format("Property name:  {0}", name));
                }
            }

            // The index is the count before this child is added, so the first child gets 0, the
            // second 1, and so on.
            int index = ChildProperties.Count();
            DynamicDisplayProperty<T> property = new DynamicDisplayProperty<T>(value, name,
                description, index);

            //Save off the original value (by cloning) for the Reset method.
            originalValues
                .Add((DynamicDisplayProperty<T>)property.Clone());

            // Handlers are attached before the child is added, so its first change already reaches
            // ChildPropertyChangedEvent.
            RegisterChildPropertyEventHandlers(property);
            CompositeProperties.Add(property);
        }

        /// <summary>
        /// Writes one converted value to every child.
        /// </summary>
        public void SetValue(string newValue)
        {
            //ignore values that start with the varies string
            if (newValue.Equals(Strings.Text(PropertyStrings.Varies), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            SetAllValues(newValue);
        }

        public T GetChildPropertyValue(string name)
        {
            DynamicDisplayProperty<T> child = FindChildProperty(name);

            if (child == null)
            {
                throw new ArgumentException(
                    "This picker does not contain a child property with the specified name.",
                    string.Format("Name:  '{0}'.", name));
            }

            // A clone is returned, so changing it does not alter the stored child.
            return (T)child.Property.Clone();
        }

        public bool ContainsChildProperty(string name)
        {
            return FindChildProperty(name) != null;
        }

        #region Private Helpers

        private void SetAllValues(string value)
        {
            // Conversion is done on clones first. If any child's converter throws, the exception
            // leaves before CompositeProperties is cleared, and the current children stay intact.
            var newChildProps = new List<DynamicDisplayProperty<T>>();

            foreach (DynamicDisplayProperty<T> childProp in ChildProperties)
            {
                newChildProps.Add((DynamicDisplayProperty<T>)childProp.Clone());
            }

            foreach (var childProp in newChildProps)
            {
                // The converter is chosen from each child's current value, so children of
                // different concrete types under T each parse the string their own way.
                TypeConverter tc = TypeDescriptor.GetConverter(childProp.Property);
                string s = tc.ConvertToString(childProp);
                var convertedValue = (T)tc.ConvertFromString(value);
                childProp.Property = convertedValue;
            }

            // Old children are detached before they are dropped, so a later change on them no
            // longer raises this picker's event.
            UnregisterChildPropertyEventHandlers();

            CompositeProperties.Clear();
            foreach (var childProp in newChildProps)
            {
                CompositeProperties.Add(childProp);
            }

            // Rewires the new children, which come from the clones built above.
            RegisterChildPropertyEventHandlers();
        }

        private bool AreValuesEqual(StringInputExpandablePicker<T> other)
        {
            if (other == null)
            {
                return false;
            }

            if (!this.GetType().Equals(other.GetType()))
            {
                return false;
            }

            // Comparing counts first means every child must be matched by name; extra children on
            // either side give false.
            if (ChildProperties.Count() != other.ChildProperties.Count())
            {
                return false;
            }

            foreach (DynamicDisplayProperty<T> childProp in ChildProperties)
            {
                DynamicDisplayProperty<T> otherChild = other.FindChildProperty(childProp.Name);

                if (otherChild == null)
                {
                    return false;
                }

                // Uses T's Equals on the values, while the names are only used for lookup.
                if (!childProp.Property.Equals(otherChild.Property))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A lazy filter over CompositeProperties that skips items of other types. It is re-run on
        /// every enumeration, so it always reflects the current children.
        /// </summary>
        private IEnumerable<DynamicDisplayProperty<T>> ChildProperties
        {
            get
            {
                foreach (DisplayPropertiesBase child in CompositeProperties)
                {
                    if (child is DynamicDisplayProperty<T>)
                    {
                        yield return (DynamicDisplayProperty<T>)child;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first child with that exact, case-sensitive name, or null.
        /// </summary>
        private DynamicDisplayProperty<T> FindChildProperty(string name)
        {
            foreach (DynamicDisplayProperty<T> child in ChildProperties)
            {
                if (child.Name.Equals(name))
                {
                    return child;
                }
            }
            return null;
        }

        private void ChildPropertyChanged(DynamicDisplayProperty<T> sender)
        {
            RaiseChildPropertyChangedEvent();
        }

        private void RegisterChildPropertyEventHandlers()
        {
            foreach (DynamicDisplayProperty<T> childProp in ChildProperties)
            {
                RegisterChildPropertyEventHandlers(childProp);
            }
        }

        private void UnregisterChildPropertyEventHandlers()
        {
            foreach (DynamicDisplayProperty<T> childProp in ChildProperties)
            {
                UnregisterChildPropertyEventHandlers(childProp);
            }
        }

        private void RegisterChildPropertyEventHandlers(DynamicDisplayProperty<T> childProperty)
        {
            childProperty.PropertyChangedEvent += ChildPropertyChanged;
        }

        private void UnregisterChildPropertyEventHandlers(DynamicDisplayProperty<T> childProperty)
        {
            childProperty.PropertyChangedEvent -= ChildPropertyChanged;
        }

        #endregion Private Helpers
    }

    /// <summary>
    /// Converts a string from the grid into a new picker holding that value for every child.
    /// </summary>
    [Serializable]
    internal class StringInputExpandablePickerConverter : ExpandableObjectConverter
    {
        #region TypeConverter Members

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            // Only strings are handled here; other source types go to ExpandableObjectConverter.
            if (t == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, t);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            if (value is string)
            {
                // The current value is read from the descriptor context; if it does not implement
                // IStringInputExpandablePickerConvertible, the code falls through to the base
                // conversion.
                IStringInputExpandablePickerConvertible picker = GetPickerFromContext(context);
                if (null != picker)
                {
                    // The picker is cloned before SetValue, so the object in the grid is not
                    // changed; the caller receives a separate instance.
                    IStringInputExpandablePickerConvertible toReturn =
                        (IStringInputExpandablePickerConvertible)picker.Clone();
                    toReturn.SetValue((string)value);
                    return toReturn;
                }
            }
            return base.ConvertFrom(context, info, value);
        }

        #endregion TypeConverter Members

        private IStringInputExpandablePickerConvertible GetPickerFromContext(ITypeDescriptorContext context)
        {
            return DisplayTypeConverter.GetValueFromContext(context) as IStringInputExpandablePickerConvertible;
        }
    }
}
