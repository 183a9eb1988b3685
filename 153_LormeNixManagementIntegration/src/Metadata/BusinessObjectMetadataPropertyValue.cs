/*
 * Pairs a value with the metadata property it belongs to. Because Value is typed object, it
 * accepts any value, including null or a boxed value type, and nothing checks that value against
 * the associated property.
 */
using LormeNix.Management.Common.UI.Metadata;
using LormeNix.ManagementApp.Interfaces.Metadata;

namespace LormeNix.Management.Integration.Metadata
{
    public class BusinessObjectMetadataPropertyValue : IBusinessObjectMetadataPropertyValue
    {
        private IBusinessObjectMetadataProperty _businessObjectProperty;
        private object _value;

        public IBusinessObjectMetadataProperty BusinessObjectMetadataProperty
        {
            get { return _businessObjectProperty; }
            set {  _businessObjectProperty = value;   }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
