/*
 * Carries one cost entry that ties a Material to a CostEffectiveDate, each by Guid or by local
 * text, with optional cost, price, unit base, in-stock and use-for-costing values; LinearItem
 * extends it. OnCostEffectiveDateIdChanged and OnMaterialIdChanged resolve the links late: each
 * copies the Guid once the referenced object receives one and then detaches. ReadXml parses
 * attributes through ReadNullableAttribute with a TryParse-shaped delegate, so a missing attribute
 * becomes null and one that does not parse throws FormatException. WriteXml leaves out any value
 * that is null.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class NonLinearItem : IdentifiedObject {
                /// <summary>
                /// Unlike the base class's local id, these start null rather than empty; the Local
                /// properties treat null and empty alike through IsNullOrEmpty.
                /// </summary>
                private string _localCostEffectiveDateId;
                private Guid? _costEffectiveDateId; 
                private string _localMaterialId;
                private Guid? _materialId;
                private float? _cost;
                private float? _price;
                private CostingUnitBaseType? _unitBase;
                private bool? _inStock;
                private bool? _useForCosting;


                #region Construction
                public NonLinearItem() { }


                public NonLinearItem(Guid id, Guid costEffectiveDateId, Guid materialId) : base(id) { 
                        _costEffectiveDateId = costEffectiveDateId;
                        _materialId = materialId;
                }
                #endregion // Construction


                #region Properties
                public Guid? CostEffectiveDateId {
                        get { return _costEffectiveDateId; }
                }


                public string LocalCostEffectiveDateId {
                        get { return string.IsNullOrEmpty(_localCostEffectiveDateId) ? (_costEffectiveDateId.HasValue ? _costEffectiveDateId.Value.ToString() : string.Empty) : _localCostEffectiveDateId; }
                }


                public Guid? MaterialId {
                        get { return _materialId; }
                }


                public string LocalMaterialId {
                        get { return string.IsNullOrEmpty(_localMaterialId) ? (_materialId.HasValue ? _materialId.Value.ToString() : string.Empty) : _localMaterialId; }
                }


                public float? Cost {
                        get { return _cost; }
                        set { _cost = value; }
                }


                public float? Price {
                        get { return _price; }
                        set { _price = value; }
                }


                public CostingUnitBaseType? UnitBase {
                        get { return _unitBase; }
                        set { _unitBase = value; }
                }


                public bool? InStock {
                        get { return _inStock; }
                        set { _inStock = value; }
                }


                public bool? UseForCosting {
                        get { return _useForCosting; }
                        set { _useForCosting = value; }
                }
                #endregion // Properties


                #region Event Handlers
                /// <summary>
                /// Each handler casts its sender to the matching type and removes itself, so it
                /// fires at most once per subscription and must only be attached to that type's
                /// IdChanged.
                /// </summary>
                public void OnCostEffectiveDateIdChanged(object sender, EventArgs args) { 
                        CostEffectiveDate costEffectiveDate = (CostEffectiveDate)sender;

                        _costEffectiveDateId = costEffectiveDate.Id;
                        costEffectiveDate.IdChanged -= OnCostEffectiveDateIdChanged;
                }


                public void OnMaterialIdChanged(object sender, EventArgs args) { 
                        Material material = (Material)sender;

                        _materialId = material.Id;
                        material.IdChanged -= OnMaterialIdChanged;
                }
                #endregion /// Event Handlers


                #region IXmlSerializable Members 
                public override void ReadXml(XmlReader reader) {
                        ReadId(reader, "CostEffectiveDateId", out _costEffectiveDateId, out _localCostEffectiveDateId);
                        ReadId(reader, "MaterialId",          out _materialId,          out _localMaterialId);

                        // Example: Cost="12.5" gives 12.5f, no Cost attribute gives null, and
                        // Cost="abc" throws FormatException, which ends the read.
                        _cost = ReadNullableAttribute<float>(reader, "Cost", TryParseFloat);
                        _price = ReadNullableAttribute<float>(reader, "Price", TryParseFloat);
                        // Enum.TryParse accepts the integer text that WriteXml produces as well as
                        // member names.
                        _unitBase = ReadNullableAttribute<CostingUnitBaseType>(reader, "UnitBase", Enum.TryParse);
                        _inStock = ReadNullableAttribute<bool>(reader, "InStock", bool.TryParse);
                        _useForCosting = ReadNullableAttribute<bool>(reader, "UseForCosting", bool.TryParse);
                        
                        base.ReadXml(reader);
                }


                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        WriteId(writer, "CostEffectiveDateId", _costEffectiveDateId, _localCostEffectiveDateId);
                        WriteId(writer, "MaterialId",          _materialId,          _localMaterialId);

                        // The "R" format writes text that parses back to the identical float, so
                        // cost and price survive a round trip.
                        if (_cost.HasValue)
                                writer.WriteAttributeString("Cost", _cost.Value.ToString("R", CultureInfo.InvariantCulture));
                        if (_price.HasValue)
                                writer.WriteAttributeString("Price", _price.Value.ToString("R", CultureInfo.InvariantCulture));
                        // The zero-valued member is skipped, so an item with that unit base reads
                        // back with UnitBase null rather than that value.
                        if (_unitBase.HasValue && _unitBase != default(CostingUnitBaseType))
                                writer.WriteAttributeString("UnitBase", Convert.ToInt32(_unitBase).ToString());
                        // bool.ToString writes "True" or "False", and bool.TryParse reads either
                        // back regardless of case.
                        if (_inStock.HasValue)
                                writer.WriteAttributeString("InStock", _inStock.Value.ToString());
                        if (_useForCosting.HasValue)
                                writer.WriteAttributeString("UseForCosting", _useForCosting.Value.ToString());
                }
                #endregion // IXmlSerializable Members 


                #region Protected Methods
                /// <summary>
                /// Matches the shape of the framework's TryParse methods, so bool.TryParse,
                /// Enum.TryParse and TryParseFloat can be passed as method groups.
                /// </summary>
                protected delegate Boolean ParseFunc<T>(String s, out T value);
 
 
                /// <summary>
                /// Unlike ReadNullableAttribute, a missing attribute throws MissingFieldException
                /// naming the element and the attribute; a present value still goes through
                /// ParseString.
                /// </summary>
                protected T ReadAttribute<T>(XmlReader reader, String name, ParseFunc<T> parseFunc) {
                        String attr = reader.GetAttribute(name);
                        if (attr == null)
                                throw new System.MissingFieldException(String.Format("Missing required attribute {0}.{1}", reader.Name, name));
                        return ParseString(reader.Name, attr, parseFunc);
                } // ReadAttribute() 


                protected T? ReadNullableAttribute<T>(XmlReader reader, String name, ParseFunc<T> parseFunc) where T : struct {
                        String attr = reader.GetAttribute(name);
                        // An empty attribute is not null, so it goes to the parser, and the float,
                        // bool and enum parsers used here fail on it and throw.
                        return attr == null ? null : (T?)ParseString(reader.Name, attr, parseFunc);
                }
                #endregion // Protected Methods

 
                #region Private Methods
                /// <summary>
                /// Invariant text as now written, else the current culture's text of older files.
                /// </summary>
                protected static bool TryParseFloat(String s, out float value) {
                        // Example: "12,5" fails the invariant parse because NumberStyles.Float
                        // allows no group separators, and then parses as 12.5 under a culture that
                        // uses a comma as its decimal separator.
                        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || float.TryParse(s, out value);
                }


                /// <summary>
                /// The error message gives the element name, the raw text and the target type name,
                /// but not the attribute name.
                /// </summary>
                private T ParseString<T>(String nodeName, String s, ParseFunc<T> parseFunc) {
                        T result;
                        if (parseFunc(s, out result))
                                return result;
                         
                        throw new FormatException(String.Format("Error parsing '{0}.{1}' as '{2}'.",
                                nodeName,
                                s,
                                typeof(T).Name));
                } // ParseString()   
                #endregion // Private Methods
        }
}
