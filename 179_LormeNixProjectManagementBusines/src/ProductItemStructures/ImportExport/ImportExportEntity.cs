using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// Structure represents BOM entity
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public class ImportExportEntity
    {
        #region Fields
        /// <summary>
        /// Every property is serialized by XmlSerializer, which needs the public parameterless
        /// constructor and public setters kept in place.
        /// </summary>
        private String _name;
        private ImportExportItemType _itemType;
        private Boolean _isPartOfModel;
        /// <summary>
        /// Written as an attribute; a Guid attribute must parse on import, so an empty or malformed
        /// value fails deserialization instead of giving Guid.Empty.
        /// </summary>
        private Guid _modelEntityId;
        /// <summary>
        /// The element name decides the concrete type: IndividualItem maps to
        /// ImportExportIndividualItem, ManualItem to ImportExportManualItem and so on. Assigning an
        /// object of any type not listed in the attributes throws on export.
        /// </summary>
        private Object _item;
        private Boolean _isPartOfBOM;
        #endregion Fields

        #region Properties
        /// <summary>
        /// The name of the item
        /// </summary>
        [XmlAttribute]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The type of the item
        /// </summary>
        [XmlAttribute]
        public ImportExportItemType ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
        /// <summary>
        /// Value indicating whether or not the item is a part of a model
        /// </summary>
        [XmlAttribute]
        public Boolean IsPartOfModel
        {
            get { return _isPartOfModel; }
            set { _isPartOfModel = value; }
        }
        /// <summary>
        /// The model entity id
        /// </summary>
        [XmlAttribute]
        public Guid ModelEntityId
        {
            get { return _modelEntityId; }
            set { _modelEntityId = value; }
        }
        /// <summary>
        /// The item
        /// </summary>
        [XmlElement("AggregateItem", typeof(ImportExportAggregateItem))]
        [XmlElement("AncillaryItem", typeof(ImportExportAncillaryItem))]
        [XmlElement("ComponentItem", typeof(ImportExportComponentItem))]
        [XmlElement("CompositeItem", typeof(ImportExportCompositeItem))]
        [XmlElement("IndividualItem", typeof(ImportExportIndividualItem))]
        [XmlElement("ManualItem", typeof(ImportExportManualItem))]
        [XmlElement("ServiceItem", typeof(ImportExportServiceItem))]
        public Object Item
        {
            // Nothing ties Item to ItemType, so a reader should not assume the element kind and
            // the ItemType attribute agree.
            get { return _item;}
            set { _item = value;}
        }
        /// <summary>
        /// Value indicating whether or not the item has to be a part of the BOM
        /// </summary>
        [XmlAttribute]
        public Boolean IsPartOfBOM
        {
            get { return _isPartOfBOM; }
            set { _isPartOfBOM = value; }
        }
        #endregion
    }
}
