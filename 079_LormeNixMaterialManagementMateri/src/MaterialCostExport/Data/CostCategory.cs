/*
 * Holds a cost category's owner name and name on top of the identity from IdentifiedObject and
 * round-trips them as XML attributes beside the Id. Reading takes these attributes first and then
 * lets the base read Id and advance the reader; writing lets the base emit Id first.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;




namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class CostCategory : IdentifiedObject {
                private string _ownerName;
                private string _name;


                /// <summary>
                /// The parameterless constructor leaves the owner name null until it is set or read
                /// from XML, while the name starts empty.
                /// </summary>
                public CostCategory() {
                        _name = string.Empty;
                }


                public CostCategory(Guid id, string name)
                        : base(id) {
                        _name = name;
                }


                #region Properties
                public string OwnerName {
                        get { return _ownerName; }
                        set { _ownerName = value; }
                }


                public string Name {
                        get { return _name; }
                        set { _name = value; }
                }
                #endregion // Properties


                #region XmlSerialization
                public override void ReadXml(XmlReader reader) {
                        _ownerName = reader.GetAttribute("OwnerName") ?? string.Empty;
                        _name = reader.GetAttribute("Name") ?? string.Empty;

                        base.ReadXml(reader);
                }


                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        // Null and empty values are both left out, and ReadXml turns a missing
                        // attribute into an empty string, so either one reads back as empty.
                        if (!string.IsNullOrEmpty(_ownerName))
                                writer.WriteAttributeString("OwnerName", _ownerName);

                        if (!string.IsNullOrEmpty(_name))
                                writer.WriteAttributeString("Name", _name);
                }
                #endregion
        }
}
