namespace LormeNix.Common.BusinessEntities.Methods
{
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Xml;
    using LormeNix.Infrastructure.Entity;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [XmlRoot]
    public class Method : CacheableEntity, IXmlSerializable, IMethodAttribute
    {
        private string _name;
        private DataType _dataType = BusinessEntities.DataType.Text;

        private MethodFunction _methodFunction;

        private MethodProductCategories _productCategory;

        private MethodContext _context;
        private AttributeSourceType _sourceType;
        private Guid? _businessObjectId;
        private Guid? _businessPropertyId;
        private Guid? _dynamicPropertyId;
        private ObservableCollection<MethodAttributeCondition> _attributeConditions = new ObservableCollection<MethodAttributeCondition>();
        private bool _includePly;

        public Method() : this(Guid.NewGuid())
        {
        }

        public Method(Guid id)
        {
            _id = id;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public DataType DataType
        {
            get { return _dataType; }
            set { Set(ref _dataType, value); }
        }

        public MethodContext Context
        {
            get { return _context; }
            set { Set(ref _context, value); }
        }

        [XmlElement]
        public MethodFunction MethodFunction
        {
            get { return _methodFunction; }
            set { Set(ref _methodFunction, value); }
        }

        [XmlElement]
        public AttributeSourceType SourceType
        {
            get { return _sourceType; }
            set { Set(ref _sourceType, value); }
        }

        [XmlElement]
        public Guid? BusinessPropertyId
        {
            get { return _businessPropertyId; }
            set { Set(ref _businessPropertyId, value); }
        }

        [XmlElement]
        public Guid? DynamicPropertyId
        {
            get { return _dynamicPropertyId; }
            set { Set(ref _dynamicPropertyId, value); }
        }

        [XmlElement]
        public Guid? BusinessObjectId
        {
            get { return _businessObjectId; }
            set { Set(ref _businessObjectId, value); }
        }

        [XmlElement]
        public MethodProductCategories ProductCategory
        {
            get { return _productCategory; }
            set { Set(ref _productCategory, value); }
        }

        [XmlElement]
        public ObservableCollection<MethodAttributeCondition> AttributeConditions
        {
            get { return _attributeConditions; }
            set { Set(ref _attributeConditions, value); }
        }

        [XmlElement]
        public bool IncludePly
        {
            get { return _includePly; }
            set { Set(ref _includePly, value); }
        }

        public override object Clone()
        {
            // base.Clone() produces a shallow copy, so the clone would share the condition list
            // with the source; the steps below replace it with a new list of deep-cloned
            // conditions, letting either copy be edited without changing the other.
            Method method = base.Clone() as Method;
            EntityCollection<MethodAttributeCondition> list = new EntityCollection<MethodAttributeCondition>(_attributeConditions);
            // The field is assigned directly rather than through the property, so no change
            // notification is raised on the new copy.
            method._attributeConditions = new ObservableCollection<MethodAttributeCondition>(list.DeepCloneList());
            return method;
        }

        /// <summary>
        /// This method is reserved and should not be used.When implementing the IXmlSerializable interface,
        /// you should return null(Nothing in Visual Basic) from this method, and instead,
        /// if specifying a custom schema is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute to the class.
        /// </summary>
        /// <returns>An System.Xml.Schema.XmlSchema that describes the XML representation
        ///     of the object that is produced by the System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)
        ///     method and consumed by the System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)
        ///     method.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The System.Xml.XmlReader stream from which the object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            // Moves past the wrapper element's start tag; if that element is empty there is
            // nothing to read, and every property keeps its default.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();

            if (isEmpty)
            {
                return;
            }

            // Only properties declared on Method are matched, so inherited public properties are
            // never filled from XML even if an element carries their name.
            IEnumerable<PropertyInfo> properties = typeof(Method).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // Each matched element is consumed by Deserialize and each unknown one by Skip, so the
            // reader always advances; the loop ends at the wrapper's end tag, which is then
            // consumed.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                PropertyInfo prop = properties.FirstOrDefault(p => p.Name == reader.Name);
                if (prop != null)
                {
                    XmlSerializer xs = XmlSerializerCache.Get(prop.PropertyType, new XmlRootAttribute(prop.Name));
                    object val = xs.Deserialize(reader);
                    // A null result leaves the current value in place, so a missing or nil element
                    // never clears a property such as AttributeConditions.
                    if (val != null)
                    {
                        prop.SetValue(this, val, null);
                    }
                }
                else
                {
                    reader.Skip();
                }
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Write metod's element properties only.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Only properties marked [XmlElement] are written, so Name, DataType and Context are
            // not written out at all, and they keep their defaults after a round trip.
            IEnumerable<PropertyInfo> properties = typeof(Method).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .Where(p => Attribute.IsDefined(p, typeof(XmlElementAttribute)));
            foreach (PropertyInfo prop in properties)
            {
                // Properties whose type is not marked serializable are skipped silently rather
                // than failing the whole write.
                if (prop.PropertyType.IsSerializable)
                {
                    // Each property is written as its own root element named after the property,
                    // which is the name ReadXml matches back against the property list.
                    XmlSerializer xs = XmlSerializerCache.Get(prop.PropertyType, new XmlRootAttribute(prop.Name));
                    // An empty namespace set keeps the serializer from adding its default xsi/xsd
                    // declarations to every element.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    xs.Serialize(writer, prop.GetValue(this, null), ns);
                }
            }
        }

        public void ClearProductCategory()
        {
            // Writes the field directly, so unlike the ProductCategory setter no change
            // notification is raised.
            _productCategory = MethodProductCategories.None;
        }
    }
}
