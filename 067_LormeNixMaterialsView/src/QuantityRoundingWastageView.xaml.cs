/*
 * A tab view for material rounding and wastage rules that uses its injected view model as its
 * DataContext and forwards user actions to it. Once loaded, it hands itself to the view model's
 * InitModel. When the rules grid's filter changes, it takes the first quoted value and sends it to
 * the view model as the search key. Tree selection, mouse and key previews are also passed to the
 * view model, and these handlers do nothing while no view model is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

using DevExpress.Xpf.Grid;

using LormeNix.Common.UI;
using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Materials.View
{
    [FusionInjection("Materials Rounding / Wastage", 1)]
    public partial class QuantityRoundingWastageView : TabItem
    {
        /// <summary>
        /// Reads and writes go straight to DataContext, so assigning the same instance again is
        /// skipped.
        /// </summary>
        [Dependency]
        public QuantityRoundingWastageViewModel ViewModel
        {
            get => (QuantityRoundingWastageViewModel)DataContext;
            set
            {
                if(value == DataContext) return;
                DataContext = value;
            }
        }

        public QuantityRoundingWastageView()
        {
            InitializeComponent();

            Loaded += OnViewLoaded;
            _roundingWastageRulesGrid.FilterChanged += OnSearchKeyChanged;
        }

        private void OnSearchKeyChanged(object sender, RoutedEventArgs e)
        {
            var filter = _roundingWastageRulesGrid.FilterString;
            if(string.IsNullOrWhiteSpace(filter))
            {
                ViewModel.UpdateSearchKey(string.Empty);
                return;
            }
            // For a filter such as Contains([Name], 'abc'), the text between the first two quotes
            // gives the key "abc".
            var startIndex = filter.IndexOf('\'');
            // If no quoted value is found, the method returns and the previous search key stays in
            // place.
            if(startIndex < 0) return;
            startIndex = startIndex + 1;
            var endIndex = filter.Substring(startIndex).IndexOf('\'');
            if(endIndex < 0) return;
            var searchKey = filter.Substring(startIndex, endIndex);
            ViewModel.UpdateSearchKey(searchKey);
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if(ViewModel == null) return;
            ViewModel.InitModel(this);
        }

        private void OnSelectedApplicationCategoryChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if(ViewModel == null) return;
            // Any selected value that is not an ApplicationCategoryNode clears the selection to
            // null.
            ViewModel.SelectedApplicationCategory = e.NewValue as LormeNix.Materials.ModelAccess.ApplicationCategoryNode;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(ViewModel == null) return;
            MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, ViewModel);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(ViewModel == null) return;
            MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, ViewModel);
        }
    }
}
