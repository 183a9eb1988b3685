/*
 * Represents a dated entry belonging to a cost category, which it identifies by the category's
 * Guid or, until the category has one, by local text read from XML. OnCostCategoryIdChanged can be
 * attached to a CostCategory's IdChanged; when that category first gets a Guid the handler copies
 * it and detaches, so the link resolves once. XML reading and writing add CostCategoryId and Date
 * attributes to the base Id.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public class CostEffectiveDate : IdentifiedObject {
                private Guid? _costCategoryId;
                private string _localCostCategoryId = string.Empty;
                private DateTime? _date;
                private const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";


                public CostEffectiveDate() { }


                public CostEffectiveDate(Guid id, Guid costCategoryId, DateTime date)
                        : base(id) {
                        _costCategoryId = costCategoryId;
                        _date = date;
                }


                #region Properties
                public Guid? CostCategoryId {
                        get { return _costCategoryId; }
                }


                public string LocalCostCategoryId {
                        // Example: local text "cat-7" with no Guid returns "cat-7"; empty local
                        // text with a Guid returns the Guid's string; with neither it returns an
                        // empty string.
                        get { return string.IsNullOrEmpty(_localCostCategoryId) ? (_costCategoryId.HasValue ? _costCategoryId.Value.ToString() : string.Empty) : _localCostCategoryId; }
                }


                public DateTime? Date {
                        get { return _date; }
                        set { _date = value; }
                }
                #endregion // Properties


                #region Event Handlers
                /// <summary>
                /// The sender is cast to CostCategory, so attach this only to that type's
                /// IdChanged; the local id text is not cleared, so LocalCostCategoryId still
                /// returns it when non-empty.
                /// </summary>
                public void OnCostCategoryIdChanged(object sender, EventArgs args) {
                        CostCategory costCategory = (CostCategory)sender;

                        _costCategoryId = costCategory.Id;
                        costCategory.IdChanged -= OnCostCategoryIdChanged;
                }
                #endregion // Event Handlers


                #region XmlSerialization
                public override void ReadXml(XmlReader reader) {
                        // Attributes are read before base.ReadXml because the base moves the
                        // reader past the element, and GetAttribute then no longer sees them.
                        ReadId(reader, "CostCategoryId", out _costCategoryId, out _localCostCategoryId);

                        // An empty or missing Date yields null; any other text is read in the
                        // written format, else goes to DateTime.Parse, which throws on bad input.
                        string test = reader.GetAttribute("Date");
                        DateTime parsed;

                        _date = string.IsNullOrEmpty(test) ? (DateTime?)null : (DateTime.TryParseExact(test, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed) ? parsed : DateTime.Parse(test));

                        base.ReadXml(reader);
                }


                public override void WriteXml(XmlWriter writer) {
                        base.WriteXml(writer);

                        WriteId(writer, "CostCategoryId", _costCategoryId, _localCostCategoryId);

                        // Written culture-invariant to the tick and without a time zone, so reading
                        // back gives the same date and time regardless of culture settings.
                        if (_date.HasValue)
                                writer.WriteAttributeString("Date", _date.Value.ToString(DateFormat, CultureInfo.InvariantCulture));
                }
                #endregion
        }
}
