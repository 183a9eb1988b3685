/*
 * Describes a material with a name and a link to its MaterialCategory, held as a Guid or, until
 * the category has one, as local text read from XML. OnMaterialCategoryIdChanged lets a material
 * wait on a category's IdChanged, take its Guid once assigned, and then detach. XML output carries
 * Id, MaterialCategoryId and Name.
 */
using System;
using System.Xml;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class Material : IdentifiedObject {
                private Guid? _materialCategoryId; 
                private string _localMaterialCategoryId = string.Empty;
                private string _name;


                public Material() {
                        _name = string.Empty;
                }


                public Material(Guid id, Guid materialCategoryId, string name)
                        : base(id) {
                        _materialCategoryId = materialCategoryId;
                        _name = name;
                }


                #region Properties
                public Guid? MaterialCategoryId {
                        get { return _materialCategoryId; }
                }


                public string LocalMaterialCategoryId {
                        // Returns the local text if non-empty, otherwise the Guid as a string,
                        // otherwise an empty string.
                        get { return string.IsNullOrEmpty(_localMaterialCategoryId) ? (_materialCategoryId.HasValue ? _materialCategoryId.Value.ToString() : string.Empty) : _localMaterialCategoryId; }
                }


                public string Name {
                        get { return _name; }
                        set { _name = value; }
                }


                #endregion // Properties


                #region Event Handlers
                /// <summary>
                /// The sender is cast to MaterialCategory, so attach this only to that type's
                /// IdChanged; because it detaches itself, it runs once per subscription.
                /// </summary>
                public void OnMaterialCategoryIdChanged(object sender, EventArgs args) {
                        MaterialCategory materialCategory = (MaterialCategory)sender;

                        _materialCategoryId = materialCategory.Id;
                        materialCategory.IdChanged -= OnMaterialCategoryIdChanged;
                }
                #endregion // Event Handlers


                #region XmlSerialization
                public override void ReadXml(XmlReader reader) {
                        _name = reader.GetAttribute("Name") ?? string.Empty;

                        ReadId(reader, "MaterialCategoryId", out _materialCategoryId, out _localMaterialCategoryId);

                        base.ReadXml(reader);
                }


                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        // WriteId always emits MaterialCategoryId, as an empty string when neither
                        // a Guid nor local text is set, whereas Name is left out when empty.
                        WriteId(writer, "MaterialCategoryId", _materialCategoryId, _localMaterialCategoryId);

                        if (!string.IsNullOrEmpty(_name))
                                writer.WriteAttributeString("Name", _name);
                }
                #endregion // XmlSerialization
        }
}
