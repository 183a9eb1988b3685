/*
 * Code-behind for a tab whose view model is injected by Unity and receives this view once it is
 * loaded, so the view model can call back into helpers here: focusing the name field, switching
 * the tree selection handler and reading the visible rows of the available-material grid. The
 * active-material grid's layout is saved whenever that grid becomes hidden, through one lazily
 * created service bound to this tab. The constructor captures the expander row's expanded sizes
 * before applying the expander's current state. Mouse handlers select tree items on right click
 * and record the order list item under the pointer.
 */
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Attributes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Unity;

namespace LormeNix.Materials.View
{
    [FusionInjection("Material List", 0)]
    public partial class ConsiderView : TabItem
    {
        #region private members
        /// <summary>
        /// List box item under the pointer at the last left press on the order list; null if the
        /// press hit no item, and cleared on release.
        /// </summary>
        private ListBoxItem _dragItem;
        /// <summary>
        /// Only copy of the row's expanded sizes; the row's own values are overwritten whenever the
        /// expander is collapsed.
        /// </summary>
        private readonly double _expanderMinHeight;
        private readonly GridLength _expanderHeight;
        private CustomizationControlService _customizationService;
        #endregion

        /// <summary>
        /// Set by Unity property injection; the getter casts DataContext, so any other non-null
        /// DataContext type makes it throw.
        /// </summary>
        [Dependency]
        public ConsiderViewModel ViewModel
        {
            get { return (ConsiderViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        private CustomizationControlService CustomizationService
        {
            get
            {
                // Built on first use so saving and loading share one service instance bound to
                // this tab.
                if (_customizationService is null)
                {
                    _customizationService = new(this);
                }
                return _customizationService;
            }
        }
        public ConsiderView()
        {
            this.InitializeComponent();
            this.Loaded += OnViewLoaded;

            // Read before ExpandOrCollapse because a collapsed expander would replace the row's
            // MinHeight and Height with 0 and Auto.
            _expanderMinHeight = _expanderRow.MinHeight;
            _expanderHeight = _expanderRow.Height;
            ExpandOrCollapse();
            _activeMaterialDataGrid.IsVisibleChanged += OnGridVisibilityChanged;
        }

        public void PersistCustomizationControls()
            => CustomizationService.SaveCustomizations(_activeMaterialDataGrid);

        public void RestoreCustomizationControls()
            => CustomizationService.LoadCustomizations(_activeMaterialDataGrid);

        /// <summary>
        /// The view is handed over only after loading, so named controls exist when the view model
        /// calls back.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
            => ViewModel.InitModel(this);

        private void OnGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is the new IsVisible value; only hiding triggers a save, becoming visible
            // does nothing.
            var newVisibility = (bool)e.NewValue;
            if (!newVisibility)
                PersistCustomizationControls();
        }
        private void ExpandOrCollapse()
        {
            if (_sortConfigurationExpander.IsExpanded)
            {
                _expanderRow.MinHeight = _expanderMinHeight;
                _expanderRow.Height = _expanderHeight;
                _gridSplitter2.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed: the row shrinks to the expander header with no minimum and the
                // splitter is hidden.
                _expanderRow.MinHeight = 0;
                _expanderRow.Height = GridLength.Auto;
                _gridSplitter2.Visibility = Visibility.Collapsed;
            }
        }
        private static object GetObjectDataFromPoint(ListBox source, Point point)
        {
            // Walks visual parents from the hit element until a ListBoxItem or the list box itself
            // is reached; returns null if nothing was hit.
            if (source.InputHitTest(point) is UIElement element)
            {
                if (element is ListBoxItem)
                    return element;
                while (element != source)
                {
                    element = VisualTreeHelper.GetParent(element) as UIElement;
                    if (element is ListBoxItem)
                        return element;
                }
            }
            return null;
        }
        private void Expander_ExpandOrCollapse(object sender, RoutedEventArgs e)
            => ExpandOrCollapse();
        internal void SetFocusOnNameField(string name)
        {
            _materialListNameTextBox.SelectAll();
            Keyboard.Focus(_materialListNameTextBox);
        }

        /// <summary>
        /// A null NewValue is ignored so the view model keeps its last group; a selected item that
        /// is not a ConsiderGroupNode sets null.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                ViewModel.SelectedConsiderGroup = e.NewValue as ConsiderGroupNode;
            }
        }

        /// <summary>
        /// While the handler is off, tree selection changes do not reach
        /// ViewModel.SelectedConsiderGroup.
        /// </summary>
        internal void TreeViewSelectedItemChangedHandlerSwitcher(bool turnOn)
        {
            if(turnOn)
                _applicationCategoryTreeView.SelectedItemChanged += TreeView_SelectedItemChanged;
            else
                _applicationCategoryTreeView.SelectedItemChanged -= TreeView_SelectedItemChanged;
        }
        private void lstBoxCustomizeOrder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBox listBox)
            {
                _dragItem = GetObjectDataFromPoint(listBox, e.GetPosition(listBox)) as ListBoxItem;
            }
            // Marked handled even when no item was hit, so later handlers on the route do not
            // process this press.
            e.Handled = true;
        }

        private void lstBoxCustomizeOrder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragItem = null;
        }

        private void OnAvailableMaterialFilterChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.UpdateAvailableMaterialCommandState();
        }
        public IEnumerable<int> GetVisibleAvailableMaterials() => GetVisibleMaterials(_availableMaterialDataGrid);
        private IEnumerable<int> GetVisibleMaterials(GridControl gridControl)
        {
            List<int> list = new List<int>();
            // Maps each visible row, in display order, to its ItemsSource index; if filtering
            // leaves source items 4 and 1 with 4 sorted first, the result is [4, 1].
            for (int i = 0; i < gridControl.VisibleRowCount; i++)
            {
                int visibleRowHandle = gridControl.GetRowHandleByVisibleIndex(i);
                //The index of item in ItemsSource of the grid
                int listIndex = gridControl.GetListIndexByRowHandle(visibleRowHandle);
                list.Add(listIndex);
            }
            return list;
        }

        /// <summary>
        ///  Overriding Right Mouse Click behavior because default presentation selects
        ///  item only on Left Mouse Button
        /// </summary>
        private void OnTreeViewMouseRightButton(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element clicked, often part of the item template, so
            // the search climbs to the owning TreeViewItem.
            var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (treeViewItem != null)
            {
                treeViewItem.IsSelected = true;
                // Handled only when an item was found; clicks on empty tree space keep default
                // handling.
                e.Handled = true; 
            }
        }
        private static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            // Yields null when source is null or has no TreeViewItem ancestor.
            while (source != null && !(source is TreeViewItem))
                source = VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }
    }
}
