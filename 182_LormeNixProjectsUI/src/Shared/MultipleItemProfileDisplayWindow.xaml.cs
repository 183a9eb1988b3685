using System.Collections.Generic;
using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// The modeless window of the selected items' profiles. Show, Close, Activate and Closed are
    /// the window's own; the item list is kept and drawn by its MultipleTrussImageControl.
    /// </summary>
    public partial class MultipleItemProfileDisplayWindow : Window, IMultipleItemProfileDisplayWindow
    {
        public MultipleItemProfileDisplayWindow()
        {
            InitializeComponent();
        }

        public void RemoveAllItems()
        {
            _itemImages.RemoveAllItems();
        }

        public void ResetDisplayedItemList(IEnumerable<IImageDecorator> itemImages)
        {
            _itemImages.ResetDisplayedItemList(itemImages);
        }
    }
}
