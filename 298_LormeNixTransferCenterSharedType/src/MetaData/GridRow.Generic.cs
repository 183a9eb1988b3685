/*
 * For each type T, builds once, in the static constructor, a cache of GridCellPropertyDescriptor
 * objects, one per property the type's descriptor reports. The cache is keyed by property name,
 * and each entry's index is its position in that list. GetAccessor maps a property lambda onto the
 * cached descriptor for that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public static class GridRow<T>
    {
        #region Static Constructor

        static GridRow()
        {
            // Taking the descriptor from the registered provider means custom
            // TypeDescriptionProviders for T affect the reported properties. The full namespace is
            // needed because TypeDescriptor here names this class's own property.
            _typeDescriptor = System.ComponentModel.TypeDescriptor.GetProvider(typeof(T)).GetTypeDescriptor(typeof(T));

            // This reads the static TypeDescriptor property of this class, which was set on the
            // line above.
            var props = TypeDescriptor.GetProperties();
            _propertyDescriptors = new Dictionary<string, GridCellPropertyDescriptor>();

            // The loop position becomes each descriptor's index. A duplicate property name would
            // make Add throw, which surfaces as a TypeInitializationException.
            for (var i = 0; i < props.Count; i++)
            {
                var property = new GridCellPropertyDescriptor(i, props[i]);
                _propertyDescriptors.Add(property.Name, property);
            }
        }

        #endregion

        #region Properties

        public static IEnumerable<GridCellPropertyDescriptor> Properties
        {
            get { return _propertyDescriptors.Values; }
        }

        public static ICustomTypeDescriptor TypeDescriptor
        {
            get { return _typeDescriptor; }
        }

        #endregion

        public static GridRowPropertyAccessor<TProperty> GetAccessor<TProperty>(
            Expression<Func<T, TProperty>> propertyExpression)
        {
            // Only a direct member access such as x => x.Name works here. Any other body fails the
            // cast, and a name missing from the cache throws KeyNotFoundException.
            var name = ((MemberExpression)propertyExpression.Body).Member.Name;
            return new GridRowPropertyAccessor<TProperty>(_propertyDescriptors[name]);
        }

        #region Fields

        private static readonly Dictionary<string, GridCellPropertyDescriptor> _propertyDescriptors;

        private static readonly ICustomTypeDescriptor _typeDescriptor;

        #endregion
    }
}
