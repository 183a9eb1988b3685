/*
 * Code-behind for the results page of the recosting dialog, which shows the results in a tree grid
 * that is fully expanded once the page has loaded. Structure expanders toggle their own row. A
 * row's children are built by SetsAndItemsConverter in recosting mode the first time that row is
 * expanded.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using LormeNix.Common.BusinessEntities.LevelsOfDetail;
using LormeNix.Foundation.UI.Controls.GridView;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Extensions;
using LormeNix.Projects.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.JobBoxes;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Interaction Logic for RecostingResultsPage.xaml.
    /// </summary>
    public partial class RecostingResultsPage: PageFunction<object>, IRecostingPageIdentifier
    {
        /// <summary>
        /// This single converter instance serves every row expansion on this page.
        /// </summary>
        private readonly SetsAndItemsConverter _structureItemsSourceConverter = new SetsAndItemsConverter();
        
        public RecostingResultsPage()
        {
            InitializeComponent();
            Loaded += (sender, e) => { treeGrid.ExpandAll(); };
        }
        
        public RecostingResultsPage(object data) : this()
        {
            DataContext = data;
        }


        public RecostingPageIdentifier PageIdentifier => RecostingPageIdentifier.Results;


        private void StructureExpander_Checked(object sender, RoutedEventArgs e)
        {
            SetStructureNodeExpanded(sender, true);
        }

        private void StructureExpander_Unchecked(object sender, RoutedEventArgs e)
        {
            SetStructureNodeExpanded(sender, false);
        }

        /// <summary>
        /// Walks up from the expander to its TreeGridViewItem, and changes nothing if none is
        /// found. Children are generated only while ItemsSource is still null, so later expansions
        /// reuse them and collapsing a row keeps them.
        /// </summary>
        private void SetStructureNodeExpanded(object sender, bool isExpanded)
        {
            var dependencyObject = sender as DependencyObject;
            TreeGridViewItem targetTreeGridViewItem;
            if (dependencyObject != null && dependencyObject.TryFindAncestor<TreeGridViewItem>(out targetTreeGridViewItem))
            {
                // If the converter returns something that is not an IEnumerable, ItemsSource
                // becomes null and the row is built again on its next expansion.
                if (isExpanded && targetTreeGridViewItem.ItemsSource == null)
                    targetTreeGridViewItem.ItemsSource = _structureItemsSourceConverter.Convert(targetTreeGridViewItem.DataContext, null, SetsAndItemsConverterUsage.Recosting, null) as IEnumerable;
                targetTreeGridViewItem.IsExpanded = isExpanded;
            }
        }
    }
}
