/*
 * A tab whose tree grid shows the project tree definition groups of its view model, expanding them
 * and selecting the first group once the grid is shown. The view model arrives through the
 * Dependency-marked property and is stored as the DataContext, which every handler reads back.
 * Both Loaded and each LayoutUpdated pass run ExpandAllGroups, and Loaded also selects the first
 * top-level group. Finding a group's visual item walks the generated containers recursively, so
 * only groups whose containers exist can be expanded or selected.
 */
using LormeNix.Admin.Resources;
using LormeNix.Administration.BusinessEntities.Rules;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.VisualServices.Help;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls.GridView;
using LormeNix.Foundation.UI.Extensions;
using LormeNix.Foundation.Utilities.DependencyInjectionUtilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// Interaction logic for FacilityProjectTreeView.xaml
    /// </summary>
    [FusionInjection("FacilityOverview", 3)]
    public partial class FacilityProjectTreeView : TabItem
    {
        public FacilityProjectTreeView()
        {
            InitializeComponent();
            _configureProjectTreeGridView.Loaded += _configureTrackingPointsTreeGridView_Loaded;
            // LayoutUpdated fires after every layout pass, so groups that appear or are
            // re-rendered later get expanded again.
            _configureProjectTreeGridView.LayoutUpdated += _configureProjectTreeGridView_LayoutUpdated;
        }

        private void _configureProjectTreeGridView_LayoutUpdated(object sender, EventArgs e)
        {
            ExpandAllGroups(DataContext as FacilityProjectTreeViewModel);
        }

        [Dependency]
        public FacilityProjectTreeViewModel ViewModel
        {
            get { return DataContext as FacilityProjectTreeViewModel; }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }

        private void _configureTrackingPointsTreeGridView_Loaded(object sender, RoutedEventArgs e)
        {
            ExpandAllGroups(DataContext as FacilityProjectTreeViewModel);
            // Unlike the as cast above, this direct cast throws if DataContext is null or of
            // another type; for an empty group list FirstOrDefault gives null, and SetSelectedItem
            // then only clears SelectedValue.
            SetSelectedItem(((FacilityProjectTreeViewModel)DataContext).ProjectTreeGroups.FirstOrDefault());
        }

        public void ExpandAllGroups(FacilityProjectTreeViewModel viewModel)
        {
            if (viewModel != null)
            {
                // Only two levels are expanded, the top-level groups and their direct SubGroups;
                // groups nested deeper are left as they are.
                foreach (ProjectTreeDefinitionGroup group in viewModel.ProjectTreeGroups)
                {
                    ExpandGroup(group);

                    if (group.SubGroups != null)
                    {
                        foreach (ProjectTreeDefinitionGroup subGroup in group.SubGroups)
                        {
                            ExpandGroup(subGroup);
                        }
                    }
                }
            }
        }

        public void SetSelectedItem(ProjectTreeDefinitionGroup trackingDefinition)
        {
            if (trackingDefinition != null)
            {
                // Forcing layout first lets the grid generate containers for items just added or
                // expanded, so the search below can find them.
                _configureProjectTreeGridView.UpdateLayout();

                var item = FindTreeGridViewItem(trackingDefinition);

                if (item != null)
                {
                    item.SetValue(TreeViewItem.IsSelectedProperty, true);
                    item.Focus();
                }
            }

            // This runs whether or not a container was found or the argument was null, so the
            // grid's SelectedValue always ends up equal to the argument.
            _configureProjectTreeGridView.SelectedValue = trackingDefinition;
        }

        public void ExpandGroup(ProjectTreeDefinitionGroup group)
        {
            if (group != null)
            {
                // Because each call forces layout, a parent expanded in ExpandAllGroups has
                // generated its child containers by the time its SubGroups are expanded next.
                _configureProjectTreeGridView.UpdateLayout();

                var item = FindTreeGridViewItem(group);

                if (item != null)
                {
                    item.SetValue(TreeViewItem.IsExpandedProperty, true);
                }

                return;
            }
        }

        ///<summary>
        /// Finds the TreeGridViewItem for the specified ProjectTreeDefinition.
        /// Needed for nested children then it will also recursively call
        /// FindTreeGridViewItemChild
        /// </summary>
        private TreeGridViewItem FindTreeGridViewItem(ProjectTreeDefinitionGroup trackingDefinition)
        {
            // The search is depth-first: each top-level item is checked, then its whole subtree,
            // before the next item. The loop casts every item to ProjectTreeDefinitionGroup, so an
            // item of another type would throw. Items with no generated container are skipped
            // together with all their descendants.
            foreach (ProjectTreeDefinitionGroup definition in _configureProjectTreeGridView.Items)
            {
                var container = _configureProjectTreeGridView.ItemContainerGenerator.ContainerFromItem(definition) as TreeGridViewItem;

                if (container != null)
                {
                    if (definition == trackingDefinition)
                    {
                        return container;
                    }
                    else
                    {
                        var helper = FindTreeGridViewItemChild(container, trackingDefinition);

                        if (helper != null)
                        {
                            return helper;
                        }
                    }
                }
            }

            return null;
        }

        ///<summary>
        /// Finds the TreeGridViewItem for the specified ProjectTreeDefinition
        /// </summary>
        private TreeGridViewItem FindTreeGridViewItemChild(TreeGridViewItem parent, ProjectTreeDefinitionGroup trackingDefinition)
        {
            // Items are enumerated as object here, so the match below compares references; any
            // descendant whose container has not been generated yet cannot be found.
            foreach (var definition in parent.Items)
            {
                var container = parent.ItemContainerGenerator.ContainerFromItem(definition) as TreeGridViewItem;

                if (container != null)
                {
                    if (definition == trackingDefinition)
                    {
                        return container;
                    }
                    else
                    {
                        var helper = FindTreeGridViewItemChild(container, trackingDefinition);

                        if (helper != null)
                        {
                            return helper;
                        }
                    }
                }
            }

            return null;
        }
    }
}
