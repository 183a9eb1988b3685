/*
 * Holds the metadata for one business object property: a business property's metadata together
 * with a display name, an alias and the property's full path. Each value sits in a plain backing
 * field, with no validation, defaults beyond null, or change notification, so callers fill in all
 * four themselves.
 */
using LormeNix.Management.Common.UI.Metadata;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Integration.Metadata
{
    public class BusinessObjectMetadataProperty : IBusinessObjectMetadataProperty
    {
        string _displayName;
        string _alias;
        BusinessPropertyMetadata _businessPropertyMetadata;
        string _propertyFullPath;

        public string DisplayName
        {
            get{ return _displayName; }
            set{ _displayName = value; }
        }

        public string Alias
        {
            get {  return _alias; }
            set { _alias = value; }
        }

        public BusinessPropertyMetadata BusinessPropertyMetadata
        {
            get { return _businessPropertyMetadata; }
            set { _businessPropertyMetadata = value; }
        }

        public string PropertyFullPath
        {
            get { return _propertyFullPath; }
            set { _propertyFullPath = value; }
        }
    }
}
