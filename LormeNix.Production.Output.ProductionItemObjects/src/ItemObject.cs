using System.Xml.Linq;
using Daldaren.Shared;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// One item handed to an output driver in the "Item" column of the item object tables; the
    /// drivers tell the kinds apart by their type (RectPrismObject, ...).
    /// </summary>
    public abstract class ItemObject
    {
        /// <summary>
        /// The item as one element of the given name, one child per value and per feature, as
        /// <see cref="ItemObjects.ToXml"/> writes each item (part 283's beams).
        /// </summary>
        public XElement ToXml(Units units, string elementName, string precision, int truncate)
        {
            return ItemObjects.ValuesToXml(this, elementName, precision, truncate);
        }
    }
}
