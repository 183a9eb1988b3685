/*
 * A sub-filter with one settable string Value, a ValueType, and validation state taken from
 * IValidatable.
 */
using System.Windows;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface ISingleValueSubFilter : IGridSubFilter, System.ICloneable, IValidatable
    {
        string Value { get; set; }
        System.Type ValueType { get; }
    }
}
