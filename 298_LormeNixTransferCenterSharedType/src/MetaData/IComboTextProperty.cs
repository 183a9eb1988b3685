/*
 * A text property that offers a list of Options; AllowCustomInput says whether other values may be
 * typed.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IComboTextProperty : ITextProperty, INotifyPropertyChanged, System.ICloneable
    {
        IEnumerable<string> Options { get; }
        bool AllowCustomInput { get; }
    }
}
