/*
 * Wraps one cloneable value together with a name, description, sort hint, category, category sort
 * hint and read-only flag, and shows it in a property grid as a single property. The constructor
 * and both Property accessors clone the value, so the stored instance is not handed out through
 * Property. GetProperties wraps each base descriptor so its Name is the display name and its get
 * and set go through Property, and the setter raises PropertyChangedEvent after each assignment.
 * Clone goes through the protected copy constructor, which clones the value and copies the name,
 * description, sort hints and category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    public class DynamicDisplayProperty<T> : DisplayPropertiesBase where T : ICloneable
    {
        private readonly string name;
        private readonly string description;
        private readonly int sortHint;

        private readonly Enum categoryName;
        private readonly int categorySortHint;

        private bool isReadOnly;
        private object propertyTag;
        private T property;

        public delegate void PropertyChangedEventHandler(DynamicDisplayProperty<T> sender);
        public event PropertyChangedEventHandler PropertyChangedEvent;

        /// <summary>
        /// This four-argument form puts the property in the Misc_Property_Category category with
        /// category sort hint 0.
        /// </summary>
        public DynamicDisplayProperty(T value, string name, string description, int sortHint)
            : this(value, name, description, sortHint, PropertyStrings.Misc_Property_Category, 0)
		{ 
		}

        public DynamicDisplayProperty(T value, string name, string description, int sortHint, 
            Enum categoryName, int categorySortHint)
			{
                // Null is rejected before the clone on the next lines; a null name or description
                // becomes an empty string.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

				property = (T)value.Clone();
				this.name = name == null ? string.Empty : name;
				this.description = description == null ? string.Empty : description;
				this.sortHint = sortHint;

                this.categoryName = categoryName;
                this.categorySortHint = categorySortHint;
            }

        protected DynamicDisplayProperty(DynamicDisplayProperty<T> source)
            : base(source)
        {
            property = (T)source.property.Clone();
            name = source.name;
            description = source.description;
            sortHint = source.sortHint;
            categoryName = source.categoryName;
            categorySortHint = source.categorySortHint;
        }

        public override object Clone()
        {
            return new DynamicDisplayProperty<T>(this);
        }

        public override string ToString()
        {
            // The text comes from the TypeConverter registered for the value's runtime type, for
            // example DisplayStringConverter when the value is a DisplayString.
            return TypeDescriptor.GetConverter(Property).ConvertToString(Property);
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return this.GetProperties(new Attribute[0]);
        }
        /// <summary>
        /// Each descriptor from the base is wrapped so that grid reads and writes go through
        /// Property.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(attributes);
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in props)
            {
                list.Add(new DynamicDisplayPropertyDescriptor(pd));
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }

        private class DynamicDisplayPropertyDescriptor : LocPropertyDescriptor
        {
            public DynamicDisplayPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
                : base(basePropertyDescriptor)
            {
            }

            public override string Name { get { return DisplayName; } }
            

            public override object GetValue(object component)
            {
                return (component as DynamicDisplayProperty<T>).Property;
            }

            /// <summary>
            /// Going through Property's setter means the value is cloned, null is rejected and
            /// PropertyChangedEvent fires.
            /// </summary>
            public override void SetValue(object component, object val)
            {
                (component as DynamicDisplayProperty<T>).Property = (T)val;
            }
        }

        #region Browsable False locale-dependant properties

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Name;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                // Reports the runtime type of the stored value, which can be a subclass of T.
                return property.GetType().Name;
            }
        }

        [Browsable(false)]
        public string Name
        {
            get { return name; }
        }

        [Browsable(false)]
        public string Description
        {
            get { return description; }
        }

        [Browsable(false)]
        public int SortHint
        {
            get { return sortHint; }
        }

        [Browsable(false)]
        public Enum CategoryName
        {
            get { return categoryName; }
        }

        [Browsable(false)]
        public int CategorySortHint
        {
            get { return categorySortHint; }
        }

        [Browsable(false)]
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        [Browsable(false)]
        public object PropertyTag
        {
            get { return propertyTag; }
            set { propertyTag = value; }
        }
        #endregion
        /// <summary>
        /// The attribute arguments are the names of the members declared above;
        /// RefreshProperties.All asks the grid to re-query every property after this one changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [DynamicSortHint("SortHint")]
        [DynamicDisplayName("Name")]
        [DynamicDescription("Description")]
        [DynamicReadOnly("IsReadOnly")]
        public T Property
        {
            // Each read returns a new clone, so changing the returned object does not change the
            // stored value; assign it back through the setter to change it.
            get { return (T)property.Clone(); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                // The clone is stored before the event is raised, so a handler that reads
                // sender.Property sees the new value.
                property = (T)value.Clone();
                RaisePropertyChangedEvent();
            }
        }

        protected virtual void RaisePropertyChangedEvent()
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this);
            }
        }
    }
}
