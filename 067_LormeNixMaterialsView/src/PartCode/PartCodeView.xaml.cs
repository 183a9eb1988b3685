/*
 * Code-behind for the Part Codes view, whose view model is injected by Unity and kept as its
 * `DataContext`.
 */
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Materials.View.PartCode
{
    [PreserveDataContext]
    [FusionInjection("Part Codes")]
    public partial class PartCodeView
    {
        [Dependency]
        public PartCodeViewModel ViewModel
        {
            get => (PartCodeViewModel)DataContext;
            set
            {
                // Assigns only when it differs, avoiding a redundant `DataContext` change.
                if (value != DataContext) DataContext = value;
            }
        }

        public PartCodeView()
        {
            InitializeComponent();
        }
    }
}
