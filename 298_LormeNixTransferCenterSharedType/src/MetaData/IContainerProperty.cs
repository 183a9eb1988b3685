/*
 * A property that groups child properties and lays them out in a WPF Orientation.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IContainerProperty : IProperty, INotifyPropertyChanged, System.ICloneable
    {
        System.Windows.Controls.Orientation Orientation { get; }
        IEnumerable<IProperty> Properties { get; }
    }
}
