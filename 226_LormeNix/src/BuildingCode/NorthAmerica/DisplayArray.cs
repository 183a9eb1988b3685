/*
 * Exposes a list of property descriptors, all bound to one component, as an expandable object and
 * as a typed sequence of their current values. Reads and writes through the indexer and the
 * enumerator go through each descriptor against that component. GetProperties and GetPropertyOwner
 * let a property grid show the stored descriptors as child properties of this object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace LormeNix.BuildingCode.NorthAmerica
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]

    public class DisplayArray<TComponent, TValues> : System.Collections.CollectionBase, System.ComponentModel.ICustomTypeDescriptor, IEnumerable<TValues>
    {
        /// <summary>
        /// The single object every stored descriptor reads from and writes to; it is set once in
        /// the constructor and not checked for null.
        /// </summary>
        TComponent _component;
        public DisplayArray(TComponent component)
        {
            _component = component;

        }

        public void Add(PropertyDescriptor emp)
        {
            List.Add(emp);
        }

        public void Remove(PropertyDescriptor emp)
        {
            List.Remove(emp);
        }

        public TValues this[int index]
        {
            // Unlike the enumerator, this cast throws when the descriptor's current value is not a
            // TValues.
            get { return (TValues)((PropertyDescriptor)List[index]).GetValue(_component); }
            set { ((PropertyDescriptor)List[index]).SetValue(_component, value); }
        }



        #region TypeConverter


        /// <summary>
        /// The attribute filter is ignored; every stored descriptor is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list of property descriptors
            for (int i = 0; i < List.Count; i++)
            {
                PropertyDescriptor oEmployeePropertyDescriptor = (PropertyDescriptor)List[i];

                // Add to the collection
                pds.Add(oEmployeePropertyDescriptor);
            }

            return pds;
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }
        public object GetEditor(Type editorBaseType)
        {
            // Like the other lookups here, this one passes true, so custom type descriptors are
            // not consulted for the editor.
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }


        /// <summary>
        /// Returns the component for any descriptor, so callers invoke the descriptors on it rather
        /// than on this array.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return _component;
        }


        #endregion



        /// <summary>
        /// Hides CollectionBase.GetEnumerator, so foreach over a DisplayArray-typed variable yields
        /// the descriptors' values rather than the descriptors themselves.
        /// </summary>
        public new IEnumerator<TValues> GetEnumerator()
        {
            var enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {

                var value = (enumerator.Current as PropertyDescriptor).GetValue(_component);
                // A null value, or one of another type, fails this test and is skipped, so the
                // sequence can be shorter than Count.
                if (value is TValues)
                {
                    yield return (TValues)value;
                }

            }
        }



    }


}
