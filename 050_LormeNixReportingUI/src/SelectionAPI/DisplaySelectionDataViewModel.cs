/*
 * Wraps one SelectionRuntimeData and exposes its values as read-only properties for display
 * binding, reading the wrapped object each time a getter is called.
 */
using LormeNix.Foundation.UI.ViewModel;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.UI.SelectionAPI
{
    public class DisplaySelectionDataViewModel : EmptyViewModel
    {
        public DisplaySelectionDataViewModel( SelectionRuntimeData selectionData )
        {
            // selectionData is not checked for null here, and every getter dereferences it.
            _selectionData = selectionData;
        }

        public string SelectedType { get => _selectionData.WrappedType; }

        public string Name { get => _selectionData.Name; }

        public string Description { get => _selectionData.Description; }

        public string AllowedContextTypes { get => _selectionData.AllowedContextNames; }

        public string PrimaryContext { get => _selectionData.DefaultPrimaryContextName; }

        public string SecondaryContext { get => _selectionData.RequiredSecondaryContextName; }

        public BitmapImage Image { get => _selectionData.Image; }

        private SelectionRuntimeData _selectionData;
    }
}
