using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Materials.View.Composite
{
    public partial class CompositeElementUserControl : UserControl
    {
        /// <summary>
        /// Null until a CompositeElementViewModel is assigned as DataContext, so callers must check
        /// before use.
        /// </summary>
        private CompositeElementViewModel ViewModel => DataContext as CompositeElementViewModel;

        public CompositeElementUserControl()
        {
            InitializeComponent();
            // InitModel runs on Loaded rather than in the constructor, because DataContext is
            // usually not yet set during construction.
            Loaded += OnViewLoaded;
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.InitModel(this);
            }
        }

        private void OnSelectionListChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel?.OnSelectionListItemSelectionChanged();
        }
      
        // Limitation of dx grid, LookupEditGotFocus handler need to be 
        // added in order to achieve proper functionality
        private void LookupEditGotFocus(object sender, RoutedEventArgs e)
        {
            var edit = sender as LookUpEdit;
            edit?.SelectAll();
        }
      
        // Limitation of dx grid, OnMaterialSelectedIndexChanged handler need to be 
        // added in order to achieve proper functionality
        private void OnMaterialSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Uses e.Source rather than sender, since the handler is attached in the cell template
            // and the raised event's source is the LookUpEdit whose selection changed.
            var edit = e.Source as LookUpEdit;
            if (edit == null) return;
            
            var item = edit.SelectedItem as CompositeMemberItem.MemberMaterialItem;
            if (item == null) return;
            
            // Only material items react; other selections are ignored.
            item.Select();
        }
    }
}
