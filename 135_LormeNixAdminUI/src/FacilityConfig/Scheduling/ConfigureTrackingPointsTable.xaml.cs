/*
 * Code-behind for a tree grid of tracking point definition groups: it expands or collapses groups,
 * selects a definition's row, and adds or removes optional columns. Row lookups walk item
 * containers down from the top-level groups, so each lookup first calls UpdateLayout to have
 * containers generated. Five optional columns are built once from the control's resources and kept
 * in fields; the Set...Column methods add or remove them. When the tree loads, groups are expanded
 * and the first group is selected. Check box and mapping combo box changes route back through
 * SetSelectedItem.
 */
#region

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.AdministrationData;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Controls.GridView;
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
// The table's check boxes and combo boxes are the plain ones (the ribbon's namespace has its own).
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;

#endregion

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    ///     Interaction logic for ConfigureTrackingPointsTable.xaml
    /// </summary>
    public partial class ConfigureTrackingPointsTable : UserControl
    {
        /// <summary>
        /// Header text for the optimization columns; it starts as null until something sets it.
        /// </summary>
        public static readonly DependencyProperty OptimizationHeaderProperty =
            DependencyProperty.Register(nameof(OptimizationHeader), typeof(string), typeof(ConfigureTrackingPointsTable),
                new PropertyMetadata(null));

        /// <summary>
        /// Count of optimized tracking points; it starts at 0.
        /// </summary>
        public static readonly DependencyProperty NumberOfOptimizedTrackingPointsProperty =
            DependencyProperty.Register(nameof(NumberOfOptimizedTrackingPoints), typeof(int),
                typeof(ConfigureTrackingPointsTable), new PropertyMetadata(0));

        /// <summary>
        /// Optional column shown only when SetResubmitterColumn(true) is called. The constructor
        /// builds it once, and the same instance is added to and removed from the grid each time.
        /// </summary>
        private GridViewColumn _resubmitterColumn;

        /// <summary>
        /// Optional restrictor column, built once in the constructor and added or removed by
        /// SetRestrictorColumn.
        /// </summary>
        private GridViewColumn _restrictorColumn;
        
        /// <summary>
        /// One of three mapping columns that share the header "Data Warehouse Mappings"; only their
        /// cell templates tell them apart.
        /// </summary>
        private GridViewColumn _itemLevelDWMappingColumn;

        /// <summary>
        /// Mapping column for order transactions. It has the same header as the other two mapping
        /// columns but its own cell template.
        /// </summary>
        private GridViewColumn _orderTransactionDWMappingColumn;

        /// <summary>
        /// Mapping column for structure levels, toggled by SetStructureLevelDWMappingColumn.
        /// </summary>
        private GridViewColumn _structureLevelDWMappingColumn;

        /// <summary>
        ///     Construct the view.
        /// </summary>
        public ConfigureTrackingPointsTable()
        {
            // This must run before the column setup below, because the cell templates come from
            // the control's Resources, which the XAML load fills in.
            InitializeComponent();

            // When the tree is loaded, its groups are expanded and the first group is selected;
            // see the handler below.
            _configureTrackingPointsTreeGridView.Loaded += _configureTrackingPointsTreeGridView_Loaded;

            // The optional columns are created here but not added to the grid; each stays out
            // until its Set...Column method is called with true.
            _resubmitterColumn = new GridViewColumn
                                     {
                                         Header = "Enable Resubmission",
                                         CellTemplate =
                                             (DataTemplate)Resources["_trackingPointIsResubmitterDataTemplate"]
                                     };

            _restrictorColumn = new GridViewColumn
                                    {
                                        Header = "Restrictor",
                                        CellTemplate =
                                            (DataTemplate)Resources["_trackingPointIsJobRestrictorDataTemplate"]
                                    };
            // The three mapping columns below share one header text, so the Set...Column lookups
            // rely on the cell template to find the right one.
            _itemLevelDWMappingColumn = new GridViewColumn
                                            {
                                                Header = "Data Warehouse Mappings",
                                                CellTemplate =
                                                    (DataTemplate)Resources["_itemLevelDWMappingDataTemplate"]
                                            };
            _orderTransactionDWMappingColumn = new GridViewColumn
            {
                Header = "Data Warehouse Mappings",
                CellTemplate =
                    (DataTemplate)Resources["_orderTransactionDWMappingDataTemplate"]
            };
            _structureLevelDWMappingColumn = new GridViewColumn
                                            {
                                                Header = "Data Warehouse Mappings",
                                                CellTemplate =
                                                    (DataTemplate)Resources["_structureLevelDWMappingDataTemplate"]
                                            };
        }
        

        /// <summary>
        ///     Gets/sets the optimization (ie. quantity & tim) headers.
        /// </summary>
        public string OptimizationHeader
        {
            // Wrapper over the dependency property, so values set through bindings or styles are
            // what is read here.
            get { return (string)GetValue(OptimizationHeaderProperty); }
            set { SetValue(OptimizationHeaderProperty, value); }
        }

        /// <summary>
        ///     Gets/sets the number of control tracking points present.
        /// </summary>
        public int NumberOfOptimizedTrackingPoints
        {
            // Wrapper over the dependency property; the default from registration is 0.
            get { return (int)GetValue(NumberOfOptimizedTrackingPointsProperty); }
            set { SetValue(NumberOfOptimizedTrackingPointsProperty, value); }
        }

        /// <summary>
        ///     Expand all groups within the view.
        /// </summary>
        public void ExpandAllGroups(ConfigureTrackingPointsViewModel viewModel)
        {
            // A null view model makes this do nothing. Only two levels are walked: each group,
            // then its direct SubGroups.
            if (viewModel != null)
            {
                foreach (TrackingPointDefinitionGroup trackingPointGroup in viewModel.TrackingPointGroups)
                {
                    // The parent is expanded before its subgroups because a subgroup's container
                    // is only generated once its parent is expanded. ExpandGroup's UpdateLayout
                    // makes it available for the next lookup.
                    ExpandGroup(trackingPointGroup);

                    // A group with null SubGroups is expanded by itself, and nothing more is done
                    // for it.
                    if (trackingPointGroup.SubGroups != null)
                    {
                        foreach (TrackingPointDefinitionGroup subTrackingPointGroup in trackingPointGroup.SubGroups)
                        {
                            ExpandGroup(subTrackingPointGroup);
                        }
                    }
                }
            }
        }


        /// <summary>
        ///     Expand the group within the view.
        /// </summary>
        public void ExpandGroup(TrackingPointDefinitionGroup group)
        {
            // A null group is ignored.
            if (group != null)
            {
                // Item containers exist only once layout has run, so this comes first; otherwise
                // FindTreeGridViewItem could return null for rows just added or just revealed.
                _configureTrackingPointsTreeGridView.UpdateLayout();

                // If the group's row has no container, for example because it sits under a
                // collapsed parent, nothing is expanded.
                TreeGridViewItem trackingPointGroup = FindTreeGridViewItem(group);

                if (trackingPointGroup != null)
                {
                    trackingPointGroup.SetValue(TreeViewItem.IsExpandedProperty, true);
                }
            }
        }


        /// <summary>
        ///     Collapse the group within the view.
        /// </summary>
        public void CollapseGroup(TrackingPointDefinitionGroup group)
        {
            // Mirrors ExpandGroup, but clears IsExpanded; a null group or a row that cannot be
            // found is ignored.
            if (group != null)
            {
                _configureTrackingPointsTreeGridView.UpdateLayout();

                TreeGridViewItem trackingPointGroup = FindTreeGridViewItem(group);

                if (trackingPointGroup != null)
                {
                    trackingPointGroup.SetValue(TreeViewItem.IsExpandedProperty, false);
                }
            }
        }


        /// <summary>
        ///     Set the selected item within the view.
        /// </summary>
        public void SetSelectedItem(ITrackingDefinition trackingDefinition)
        {
            // With a null definition no row is touched, but SelectedValue below is still set to
            // null.
            if (trackingDefinition != null)
            {
                _configureTrackingPointsTreeGridView.UpdateLayout();


                // The row's container is found by reference equality with the definition, searched
                // depth-first from the top-level groups.
                TreeGridViewItem trackingDefinitionItem = FindTreeGridViewItem(trackingDefinition);

                if (trackingDefinitionItem != null)
                {
                    trackingDefinitionItem.SetValue(TreeViewItem.IsSelectedProperty, true);
                    // Focus follows selection, so keyboard input goes to the chosen row.
                    trackingDefinitionItem.Focus();
                }
            }

            // _configureTrackingPointsTreeGridView does not support TreeView item selection because it does some custom focus handling (to update the DataContext for child instances)
            // but it does support the need to select an item so update the DataContext for subviews
            _configureTrackingPointsTreeGridView.SelectedValue = trackingDefinition;
        }

        /// <summary>
        ///     Add/remove the Resubmitter column.
        /// </summary>
        /// <param name="isColumnVisible"></param>
        public void SetResubmitterColumn(bool isColumnVisible)
        {
            // The column is matched by both cell template and header. The header alone cannot tell
            // apart columns that share header text.
            GridViewColumn resubmitterColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _resubmitterColumn.CellTemplate &&
                column.Header == _resubmitterColumn.Header);

            // Adding only when no match is found keeps repeated calls with true from adding the
            // column twice; repeated calls with false do nothing once it is gone.
            if (isColumnVisible && resubmitterColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_resubmitterColumn);
            }

            if (!isColumnVisible && resubmitterColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(resubmitterColumn);
            }
        }

        /// <summary>
        ///     Add/remove the Restrictor column.
        /// </summary>
        /// <param name="isColumnVisible"></param>
        public void SetRestrictorColumn(bool isColumnVisible)
        {
            // Same add or remove pattern as SetResubmitterColumn, keyed on the restrictor template
            // and header.
            GridViewColumn restrictorColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _restrictorColumn.CellTemplate &&
                column.Header == _restrictorColumn.Header);

            if (isColumnVisible && restrictorColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_restrictorColumn);
            }

            if (!isColumnVisible && restrictorColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(restrictorColumn);
            }
        }

        /// <summary>
        /// Add/remove the Item level DW mapping column
        /// </summary>
        /// <param name="isColumnVisible"></param>
        public void SetItemLevelDWMappingColumn(bool isColumnVisible)
        {
            // The header matches all three mapping columns, so the item-level cell template is
            // what picks out this one.
            GridViewColumn itemLevelDWMappingColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _itemLevelDWMappingColumn.CellTemplate &&
                column.Header == _itemLevelDWMappingColumn.Header);

            // Adds the kept instance only when no column with this template and header is present.
            if (isColumnVisible && itemLevelDWMappingColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_itemLevelDWMappingColumn);
            }

            // Removal passes the kept field instance to Columns.Remove.
            if (!isColumnVisible && itemLevelDWMappingColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(_itemLevelDWMappingColumn);
            }
        }

        /// <summary>
        /// Add/remove the order transaction DW mapping column
        /// </summary>
        /// <param name="isColumnVisible"></param>
        public void SetOrderTransactionDWMappingColumn(bool isColumnVisible)
        {
            // Matched on the order transaction template; the header alone is shared with the other
            // mapping columns.
            GridViewColumn orderTransactionDWMappingColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _orderTransactionDWMappingColumn.CellTemplate &&
                column.Header == _orderTransactionDWMappingColumn.Header);

            // Adds the kept instance only when no matching column is present.
            if (isColumnVisible && orderTransactionDWMappingColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_orderTransactionDWMappingColumn);
            }

            // Removal passes the kept field instance to Columns.Remove.
            if (!isColumnVisible && orderTransactionDWMappingColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(_orderTransactionDWMappingColumn);
            }
        }

        /// <summary>
        /// Add/remove the structure level DW mapping column
        /// </summary>
        /// <param name="isColumnVisible"></param>
        public void SetStructureLevelDWMappingColumn(bool isColumnVisible)
        {
            // Matched on the structure level template together with the shared mapping header.
            GridViewColumn structureLevelDWMappingColumn = _configureTrackingPointsGridView.Columns.FirstOrDefault(column =>
                column.CellTemplate == _structureLevelDWMappingColumn.CellTemplate &&
                column.Header == _structureLevelDWMappingColumn.Header);

            // Adds the kept instance only when no matching column is present.
            if (isColumnVisible && structureLevelDWMappingColumn == null)
            {
                _configureTrackingPointsGridView.Columns.Add(_structureLevelDWMappingColumn);
            }

            // Removal passes the kept field instance to Columns.Remove.
            if (!isColumnVisible && structureLevelDWMappingColumn != null)
            {
                _configureTrackingPointsGridView.Columns.Remove(_structureLevelDWMappingColumn);
            }
        }

        /// <summary>
        ///     Local methods follow.
        /// </summary>

        private void _configureTrackingPointsTreeGridView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is put back into the visual tree, so this
            // runs each time: all groups and subgroups are expanded again.
            ExpandAllGroups(DataContext as ConfigureTrackingPointsViewModel);

            // Selects the first top-level group. With no groups, FirstOrDefault gives null and
            // SetSelectedItem clears SelectedValue.
            SetSelectedItem(((ConfigureTrackingPointsViewModel)DataContext).TrackingPointGroups.FirstOrDefault());
        }


        private TreeGridViewItem FindTreeGridViewItem(ITrackingDefinition trackingDefinition)
        {
            // Top-level items are treated as groups. For each one the search checks the group
            // itself, then searches its children depth-first.
            foreach (TrackingPointDefinitionGroup trackingPointGroup in _configureTrackingPointsTreeGridView.Items)
            {
                var container =
                    _configureTrackingPointsTreeGridView.ItemContainerGenerator.ContainerFromItem(trackingPointGroup) as
                        TreeGridViewItem;

                // Items without a generated container are skipped along with their whole subtree,
                // since their children cannot be reached.
                if (container != null)
                {
                    // This is a reference comparison, so only the same object matches, not an
                    // equal copy.
                    if (trackingPointGroup == trackingDefinition)
                    {
                        return container;
                    }

                    TreeGridViewItem itemContainer = FindTreeGridViewItemChild(container, trackingDefinition);

                    if (itemContainer != null)
                    {
                        return itemContainer;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recursive, depth-first search of a container's child items. It returns the first
        /// container whose item is the same object as trackingDefinition, or null.
        /// </summary>
        private TreeGridViewItem FindTreeGridViewItemChild(TreeGridViewItem parent,
                                                           ITrackingDefinition trackingDefinition)
        {
            foreach (object item in parent.Items)
            {
                // Each child's container comes from the parent's own generator, so a collapsed
                // parent with no generated children yields nothing here.
                var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeGridViewItem;

                if (container != null)
                {
                    if (item == trackingDefinition)
                    {
                        return container;
                    }

                    TreeGridViewItem subContainer = FindTreeGridViewItemChild(container, trackingDefinition);

                    if (subContainer != null)
                    {
                        return subContainer;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that returns the first object that is an instance of type. It checks
        /// the object itself, then its visual children, then its logical children, or returns null.
        /// </summary>
        private object GetObjectByType(object currentObject, Type type)
        {
            if (type.IsInstanceOfType(currentObject))
            {
                return currentObject;
            }

            // Objects that are not dependency objects, such as plain strings among logical
            // children, are only checked against type and have no children searched.
            var childDependencyObject = currentObject as DependencyObject;

            if (childDependencyObject != null)
            {
                // VisualTreeHelper only accepts Visual or Visual3D, so other dependency objects
                // skip straight to the logical children.
                if (childDependencyObject is Visual || childDependencyObject is Visual3D)
                {
                    int numChildsTree = VisualTreeHelper.GetChildrenCount(childDependencyObject);

                    for (int i = 0; i < numChildsTree; i++)
                    {
                        DependencyObject childVisual = VisualTreeHelper.GetChild(childDependencyObject, i);
                        object obj = GetObjectByType(childVisual, type);

                        if (obj != null)
                        {
                            return obj;
                        }
                    }
                }

                // Logical children are searched after the visual ones. A node in both trees can be
                // reached twice, but the first match returns at once.
                IEnumerable childrenLogical = LogicalTreeHelper.GetChildren(childDependencyObject);

                foreach (object childrenLogicalObject in childrenLogical)
                {
                    object obj = GetObjectByType(childrenLogicalObject, type);

                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Selects the row whose check box changed, taken from the check box's DataContext. If that
        /// is not an ITrackingDefinition, null is passed and SelectedValue is cleared.
        /// </summary>
        private void ChangeSelectionOnCheckBoxChanged(object checkedBox, RoutedEventArgs e)
        {
            var checkBox = checkedBox as CheckBox;

            if (checkBox != null)
            {
                SetSelectedItem(checkBox.DataContext as ITrackingDefinition);
            }
        }

        private void OnDWMappingComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a change from one value to another is handled. The first selection, with
            // nothing removed, or a clear, with nothing added, is ignored.
            var comboBox = sender as ComboBox;

            if (comboBox != null
                && e.AddedItems.Count > 0
                && e.RemovedItems.Count > 0)
            {
                // Only the first removed item is used. It is taken to be an EnumDisplayTextPair,
                // and its EnumName is the mapping being given up.
                string removedEnumName = ((EnumDisplayTextPair)e.RemovedItems[0]).EnumName;

                // The row's definition supplies the ReportingFieldLink. The view model receives it
                // with the released mapping name and updates the available mappings from them.
                string reportingFieldLink = ((TrackingPointDefinition)(comboBox.DataContext)).ReportingFieldLink;

                ((ConfigureTrackingPointsViewModel)DataContext).UpdateAvailableDWMappings(reportingFieldLink, removedEnumName);

                // Re-selects the changed row so the selection stays on the definition whose
                // mapping was just edited.
                SetSelectedItem(comboBox.DataContext as ITrackingDefinition);
            }
        }
    }
}
