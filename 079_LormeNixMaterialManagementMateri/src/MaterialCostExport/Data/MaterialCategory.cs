/*
 * Holds a material category's name on top of the identity from IdentifiedObject. ReadXml takes the
 * Name attribute before the base reads Id and advances the reader, and WriteXml writes Name after
 * Id.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;




namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class MaterialCategory : IdentifiedObject {
                private string _name;


                public MaterialCategory() {
                        _name = string.Empty;
                }


                public MaterialCategory(Guid id, string name)
                        : base(id) {
                        _name = name;
                }


                #region Properties
                public string Name {
                        get { return _name; }
                        set { _name = value; }
                }
                #endregion // Properties


                #region XmlSerialization
                public override void ReadXml(XmlReader reader) {
                        _name = reader.GetAttribute("Name") ?? string.Empty;
                        base.ReadXml(reader);
                }


                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        // An empty name is not written, and reading it back gives an empty string,
                        // not null.
                        if (!string.IsNullOrEmpty(_name))
                                writer.WriteAttributeString("Name", _name);
                }
                #endregion
        }
}
