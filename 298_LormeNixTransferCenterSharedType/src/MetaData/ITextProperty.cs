/*
 * A property with a settable string Value, a PropertyType, and a WPF Orientation used for layout.
 */
using System.ComponentModel;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface ITextProperty : IProperty, INotifyPropertyChanged, System.ICloneable
    {
        System.Windows.Controls.Orientation Orientation { get; }
        string Value { get; set; }
        System.Type PropertyType { get; }
    }
}
