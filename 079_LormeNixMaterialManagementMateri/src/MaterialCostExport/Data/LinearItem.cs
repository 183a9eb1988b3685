/*
 * Adds an optional usage and stock length to the cost item data of NonLinearItem and carries both
 * as XML attributes beside the inherited ones.
 */
using System;
using System.Xml;
using System.Globalization;
using LormeNix.MaterialManagement.BusinessInterfaces;




namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class LinearItem : NonLinearItem { 
                private Usage? _usage;
                private float? _stockLength;


                public LinearItem() { }


                public LinearItem(Guid id, Guid costEffectiveDateId, Guid materialId, Usage usage, float stockLength)
                        : base(id, costEffectiveDateId, materialId) {
                        _usage = usage;
                        _stockLength = stockLength;
                }


                #region Properties
                public Usage? Usage {
                        get { return _usage; }
                        set { _usage = value; }
                }

                public float? StockLength {
                        get { return _stockLength; }
                        set { _stockLength = value; }
                }
                #endregion // Properties


                #region IXmlSerializable Members 
                public override void ReadXml(XmlReader reader) {
                        // Enum.TryParse accepts member names or numbers; a missing attribute gives
                        // null, while text that does not parse throws FormatException through
                        // ParseString.
                        _usage = ReadNullableAttribute<Usage>(reader, "Usage", Enum.TryParse);
                        _stockLength = ReadNullableAttribute<float>(reader, "StockLength", TryParseFloat);

                        // Called last because the base reads the remaining attributes and then
                        // advances the reader.
                        base.ReadXml(reader);
                }

                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        // Float text uses the invariant culture, so reading back does not depend
                        // on the current culture; older current-culture text is still accepted on read.
                        if (_usage.HasValue)
                                writer.WriteAttributeString("Usage", _usage.Value.ToString());
                        // Usage is written as its member name, whereas UnitBase in the base class
                        // is written as a number; Enum.TryParse reads either form back.
                        if (_stockLength.HasValue)
                                writer.WriteAttributeString("StockLength", _stockLength.Value.ToString(CultureInfo.InvariantCulture));
                }
                #endregion
        }
}
