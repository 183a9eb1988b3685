/*
 * Abstract base for translators that turn a material into a metadata string and parse such a
 * string back. Each subclass serves one material class type, fixed through the constructor.
 * CreatePropertiesXml is the shared helper that renders a property dictionary as a single XML
 * element.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    abstract class MaterialMetadataTranslator : IMaterialMetadataTranslator
    {
        protected const string propElementName = "Properties";

        protected MaterialMetadataTranslator(MaterialClassType matClassType)
        {
            MatClassType = matClassType;
        }

        public MaterialClassType MatClassType { get; private set; }
        public abstract string GetMetadata(IMaterial material);
        public abstract string GetReplicaMetadata(object material);
        public abstract IMaterialMetadata ParseMetadata(string metadata);

        /// <summary>
        /// Writes one Properties element with no declaration and no indentation, using each key as
        /// an attribute name. For example, {"Width": 1.5} gives &lt;Properties Width="1.5" /&gt;.
        /// Disposing the writer closes the element before the builder is read. Each key must be a
        /// valid XML attribute name.
        /// </summary>
        protected string CreatePropertiesXml(IDictionary<string, object> properties)
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                CultureInfo invariant = CultureInfo.InvariantCulture;

                writer.WriteStartElement(propElementName);
                foreach (KeyValuePair<string, object> property in properties)
                {
                    // The invariant culture always writes '.' as the decimal point, whatever the
                    // current culture. A null value becomes an empty attribute.
                    writer.WriteAttributeString(property.Key, System.Convert.ToString(property.Value, invariant));
                }
            }

            return builder.ToString();
        }
    }
}
