namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// One item handed to an output driver in the "Item" column of the item object tables; the
    /// drivers tell the kinds apart by their type (RectPrismObject, ...).
    /// </summary>
    public abstract class ItemObject
    {
    }
}
