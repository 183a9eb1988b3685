using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.EngineeringProperties
{
    /// <summary>
    /// Encapsulates the design values held in a IEngineeringMaterialData instance
    /// so that they can be edited by the UI.
    /// </summary>
    /// <typeparam name="T">The type of the design values to encapsulate.</typeparam>
    public class DesignValuesModifier<T> : IDesignValuesModifier 
    {
        private readonly Dictionary<string, DesignValuesProperty<T>> _properties = new Dictionary<string, DesignValuesProperty<T>>();
        private static readonly DesignValuesPropertyInfo<T>[] _propertyDeclarations;

        /// <summary>
        /// Reflects over T once per closed generic type, so every modifier of the same T shares one
        /// list of property descriptors.
        /// </summary>
        static DesignValuesModifier()
        {
            // Includes every public instance property of T, read-only ones too; overloaded
            // indexers would share a name and make the constructor's Add throw.
            var allProps = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            _propertyDeclarations = new DesignValuesPropertyInfo<T>[allProps.Length];
            for (int i = 0; i < allProps.Length; i++)
            {
                _propertyDeclarations[i] = new DesignValuesPropertyInfo<T>(allProps[i]);
            }
        }
    
        /// <summary>
        /// Instantiates a new modifier.
        /// </summary>
        /// <param name="designValues">The design values to modify.</param>
        public DesignValuesModifier(T designValues)
        {
            foreach (DesignValuesPropertyInfo<T> prop in _propertyDeclarations)
            {
                // One wrapper per property around the given instance, keyed by property name; a
                // duplicate name throws ArgumentException.
                _properties.Add(prop.Name, new DesignValuesProperty<T>(prop, designValues));
            }
        }

        /// <summary>
        /// Access the properties by string name.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>A property exposing the design value.</returns>
        public IDesignValuesProperty this[string name]
        {
            // An unknown name throws KeyNotFoundException instead of returning null.
            get { return _properties[name]; }
        }

        public IEnumerator<IDesignValuesProperty> GetEnumerator()
        {
            return _properties.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Subscribing attaches the handler to every wrapped property, so one subscription receives
        /// changes from all of them; removal must pass the same delegate.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                foreach (var prop in _properties.Values)
                {
                    prop.PropertyChanged += value;
                }
            }
            remove
            {
                foreach (var prop in _properties.Values)
                {
                    prop.PropertyChanged -= value;
                }
            }
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)_properties.Values).CopyTo(array, index);
        }

        public int Count
        {
            get { return _properties.Count; }
        }

        public bool IsSynchronized
        {
            // Reports the inner dictionary's settings; access through this class is not
            // synchronised.
            get { return ((ICollection)_properties).IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return ((ICollection)_properties).SyncRoot; }
        }
    }
}
