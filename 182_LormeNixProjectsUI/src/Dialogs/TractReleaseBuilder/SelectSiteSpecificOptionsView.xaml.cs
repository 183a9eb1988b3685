/*
 * Code-behind for a WPF dialog view: Unity sets the view model through the ViewModel property,
 * which keeps it as the DataContext, and the checkbox handler passes each change to that view
 * model and then refreshes the options tree's layout.
 */
#region Usings

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LormeNix.Common.Resources.CommonProjectMessages;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.CustomControls;
using LormeNix.Projects.UI.ViewModels;
using Unity;

#endregion

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    public partial class SelectSiteSpecificOptionsView
    {
        public SelectSiteSpecificOptionsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity fills this property after the constructor runs, so DataContext stays unset until
        /// the view is resolved through the container.
        /// </summary>
        [Dependency]
        public SelectSiteSpecificOptionsViewModel ViewModel
        {
            get
            {
                // A DataContext of any other type makes this cast throw.
                return (SelectSiteSpecificOptionsViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The sender is passed on so the view model can tell which checkbox raised the event.
            ViewModel.UpdateCheckBoxes(sender);

            //must refresh the layout once we have finished updating the treeview.
            //This needs to happen otherwise you won't see some checkboxes update (eg. select all)
            _optionsTree.UpdateLayout();
        }
    }
}
