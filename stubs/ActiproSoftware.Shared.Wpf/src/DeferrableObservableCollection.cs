// Stand-in for ActiproSoftware.Shared.Wpf's DeferrableObservableCollection<T>: an observable
// collection, as the quick access toolbar customization (part 081) lists ribbon controls in it.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ActiproSoftware.Windows
{
    public class DeferrableObservableCollection<T> : ObservableCollection<T>
    {
        public DeferrableObservableCollection()
        {
        }

        public DeferrableObservableCollection(IEnumerable<T> items) : base(items)
        {
        }
    }
}
