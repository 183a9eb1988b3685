using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Dynamic Property Provider responsible for creating dynamic properties based on Material Properties.
    /// </summary>
    public sealed class MaterialPropertyDynamicPropertyProvider : IDynamicPropertyProvider
    {
        /// <summary>
        /// Returns an enumerator that enables iteration
        /// over all of the DynamicPropertyData objects
        /// created by this DynamicPropertyProvider.
        /// </summary>
        public IEnumerable<DynamicPropertyData> PropertyData
        {
            get
            {
                // Get all predefined material properties and convert them to DynamicPropertyDescriptors.
                IEnumerable<DynamicPropertyDescriptor> predefinedProperties = PredefinedPropertyType.LookupAll.Values.Select(prop => MaterialPropertyDynamicPropertyHelper.CreatePropertyDescriptor(prop));

                // Get all of the user created Material Properties.
                IEnumerable<DynamicPropertyDescriptor> userDefinedProperties =
                    MaterialApi.Instance.DataHandle.PropertyTypeCollection
                        .Where(prop => prop.IsUserDefined)
                        .Select(property => MaterialPropertyDynamicPropertyHelper.CreateUserDefinedPropertyDescriptor(property))
                        .Where(descriptor => descriptor != null);

                // Union drops duplicate descriptors by their equality, so equal predefined and
                // user-defined descriptors appear once. The sequence is rebuilt on every read of
                // the property.
                return predefinedProperties.Union(userDefinedProperties).Select(descriptor => new DynamicPropertyData(descriptor));
            }
        }
    }
}
