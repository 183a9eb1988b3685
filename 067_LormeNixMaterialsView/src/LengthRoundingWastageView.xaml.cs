/*
 * Code-behind for a WPF tab whose DataContext is the view model, which Unity supplies through the
 * Dependency-marked property. On load the tab passes itself to the view model's InitModel; tree
 * selection changes push the newly selected node into the view model, and preview mouse and key
 * events go to shared helpers. Every handler does nothing while no view model is set.
 */
using LormeNix.Common.UI.Navigation;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Materials.Common.Localization;
using LormeNix.Materials.Common.PluginCommon;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel.RulesOrchestration;
using LormeNix.MaterialManagement.Resources.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using Unity;

namespace LormeNix.Materials.View
{
    [FusionInjection("Materials Rounding / Wastage", 0)]
    public partial class LengthRoundingWastageView : TabItem
    {
        [Dependency]
        public LengthRoundingWastageViewModel ViewModel
        {
            // The cast yields null when DataContext is null and throws if it holds some other
            // type.
            get { return (LengthRoundingWastageViewModel)DataContext; }
            set
            {
                if(value == DataContext)
                    return;

                DataContext = value;
            }
        }

        public LengthRoundingWastageView()
        {
            InitializeComponent();

            // Initialisation waits for Loaded because Unity sets the injected property only after
            // the constructor returns.
            Loaded += OnViewLoaded;
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if(ViewModel == null)
                return;

            ViewModel.InitModel(this);
        }

        private void OnSelectedApplicationCategoryChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if(ViewModel == null)
                return;

            // The as-cast gives null for any selected item that is not this node type, which
            // clears the view model's selection.
            ViewModel.SelectedApplicationCategory = e.NewValue as ApplicationCategoryNode;
        }

        private void OnSelectedMemberTypeChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if(ViewModel == null)
                return;

            ViewModel.SelectedMemberType = e.NewValue as MemberSettingNode;
        }
        
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(ViewModel == null)
                return;

            MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, ViewModel);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(ViewModel == null)
                return;

            MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, ViewModel);
        }
    }
}
