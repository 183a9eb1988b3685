/*
 * Code-behind for the quick search window that builds the results grid's columns from business
 * object metadata and keeps them in sync with the view model's QueryPacket. Columns are created
 * once per primary data source id and cached in a multimap. Later rebuilds reuse those cached
 * columns, first hiding them and then reshowing the ones the packet lists, in the packet's order.
 * Grid layout is cached and restored through the customization control service, keyed by the saved
 * quick search's id. Restoring also rebuilds the columns, writes the visible columns back into the
 * packet and may then start the search. The grid's filter display text shows * where the
 * underlying filter holds the % wildcard.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using Unity;

namespace LormeNix.Common.UI.FilterConfiguration
{
    public partial class QuickSearchWindow : Window, ICustomizationControlPersister, IAssociatedShellView
    {
        /// <summary>
        /// This value is only stored and returned here; ShellId reads the view model instead.
        /// </summary>
        private Guid _associatedShellId;
        /// <summary>
        /// The key is a business object metadata id, and it holds every column created for that
        /// object and its related objects; entries are added once and never removed here.
        /// </summary>
        private readonly MultiMap<Guid, GridColumn> _businessObjectGridColumnMap = new MultiMap<Guid, GridColumn>();

        #region Construction/Destruction

        /// <summary>
        ///     Constructor
        /// </summary>
        public QuickSearchWindow()
        {
            InitializeComponent();

            // The handler is attached once for the window's lifetime, so every filter text the
            // table view builds goes through the wildcard rewrite below.
            this._tableView.CustomFilterDisplayText += this.UpdateTableViewCustomFilterDisplayText;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the ViewModel
        /// </summary>
        [Dependency]
        public QuickSearchWindowViewModel ViewModel
        {
            get
            {
                return (QuickSearchWindowViewModel) this.DataContext;
            }
            set
            {
                // Assigning the instance already in DataContext does nothing, so the handler is
                // not subscribed twice to the same view model.
                if (value != this.DataContext)
                {
                    value.RequestQueryPropertiesUpdate += this.UpdateQueryProperties;
                    this.DataContext = value;
                }
            }
        }

        /// <summary>
        ///     Specifies the instance of the shell associated with this window.
        /// </summary>
        public Guid ShellId
        {
            get
            {
                // Reads through ViewModel, so DataContext must already hold a
                // QuickSearchWindowViewModel.
                return this.ViewModel.ShellId;
            }
        }

        /// <summary>
        ///     Specifies the instance of the Shell associated with this window.
        /// </summary>
        public Guid AssociatedShellId
        {
            get
            {
                return this._associatedShellId;
            }
            set
            {
                this._associatedShellId = value;
            }
        }

        /// <summary>
        ///     Name of the Shell
        /// </summary>
        public string ShellName
        {
            get
            {
                return ShellNames.QuickSearchShell;
            }
        }

        #endregion

        public void PersistCustomizationControlsByEntity()
        {
            // The service comes from an attached behavior property; when it is absent the method
            // does nothing.
            var panelCustomizationService = (CustomizationControlService) this.GetValue(
                CustomizationBehavior.CustomizationControlServiceProperty);

            var savedEntity = this.ViewModel.SelectedSavedQuickSearch;

            // A search without a non-empty Id has no key to cache under, so its layout is not
            // kept.
            if (panelCustomizationService != null && savedEntity != null && savedEntity.Id != Guid.Empty)
            {
                panelCustomizationService.CacheCustomizationControlSettings(savedEntity.Id, this._quickSearchResultsDxGrid);
            }
        }

        public void RestoreCustomizationControlsByEntity()
        {
            var panelCustomizationService = (CustomizationControlService) this.GetValue(
                CustomizationBehavior.CustomizationControlServiceProperty);

            var selectedSavedQuickSearch = this.ViewModel.SelectedSavedQuickSearch;
            if (panelCustomizationService != null && selectedSavedQuickSearch != null && selectedSavedQuickSearch.Id != Guid.Empty)
            {
                panelCustomizationService.LoadCustomizationControlSettings(selectedSavedQuickSearch.Id, this._quickSearchResultsDxGrid);
                // The columns are rebuilt after the saved layout loads, so their order and
                // visibility follow the QueryPacket.
                ResetResultGridColumns();
            }

            // This runs even when no layout was restored, so the packet's properties match the
            // grid's visible columns before any search.
            UpdateQueryProperties(null, null);

            // The search runs only after the query properties are synced, so it asks for the
            // columns now shown.
            if (this.ViewModel.PerformSearch)
            {
                ViewModel.SearchCommand.Execute(null);
            }
        }

        /// <summary>
        ///     Updates the QueryProperties in QueryPacket based on visible columns in the Datagrid.
        /// </summary>
        private void UpdateQueryProperties(object sender, EventArgs e)
        {
            QueryPacket queryPacket = this.ViewModel.QueryPacket;
            if (queryPacket != null)
            {
                // The list is rebuilt from scratch in visible-column order; columns whose Tag is
                // not BusinessPropertyGridColumnDataBase add nothing.
                queryPacket.QueryProperties.Clear();

                var visibleColumnProperties = this._quickSearchResultsDxGrid.View.VisibleColumns.
                    Select(column => column.Tag).
                    OfType<BusinessPropertyGridColumnDataBase>().
                    Select(columnData => columnData.Property);

                foreach (BusinessPropertyMetadata visibleProperty in visibleColumnProperties)
                {
                    queryPacket.QueryProperties.Add(new QueryProperty(visibleProperty, true));
                }
            }
        }

        public void ResetResultGridColumns()
        {
            this.CreateResultGridColumns(null, null);
        }

        /// <summary>
        ///     Creates all Grid Columns that will be used to display Query Results in the Quick Search Datagrid.
        /// </summary>
        private void CreateResultGridColumns(object sender, DataTransferEventArgs e)
        {
            try
            {
                this._quickSearchResultsDxGrid.BeginInit();
                // Begin/End calls bracket the rebuild so the grid processes the column changes as
                // one batch; the finally block closes them even if an exception is thrown.
                this._quickSearchResultsDxGrid.BeginDataUpdate();
                this._quickSearchResultsDxGrid.Columns.Clear();

                var primaryDatasource = this.ViewModel.SelectedPrimaryDataSource;
                if (primaryDatasource != null)
                {
                    // On the first call for this id the columns are created; on later calls the
                    // cached ones are hidden and their templates cleared.
                    CreateAllGridColumnsForBusinessObject(primaryDatasource);
                
                    QueryPacket queryPacket = this.ViewModel.QueryPacket;
                    if (queryPacket != null)
                    {
                        foreach (QueryProperty queryProperty in queryPacket.QueryProperties)
                        {
                            // Example: with QueryProperties [Name, Date], the Name column gets
                            // VisibleIndex 0 and the Date column gets 1; a property with no
                            // matching cached column is skipped.
                            GridColumn gridColumn = this._businessObjectGridColumnMap.GetValues(primaryDatasource.Id).
                                FirstOrDefault(gc => HasSameProperty(gc, queryProperty.BusinessProperty));
                
                            if (gridColumn != null)
                            {
                                gridColumn.VisibleIndex = queryPacket.QueryProperties.IndexOf(queryProperty);
                                gridColumn.ActualVisibleIndex = queryPacket.QueryProperties.IndexOf(queryProperty);
                                gridColumn.Visible = true;
                                this._quickSearchResultsDxGrid.Columns.Add(gridColumn);
                            }
                        }
                
                        // The cached columns left hidden are appended after the visible ones. When
                        // QueryPacket is null, no columns are added at all.
                        foreach (GridColumn gridColumn in this._businessObjectGridColumnMap.GetValues(primaryDatasource.Id))
                        {
                            if (!gridColumn.Visible)
                            {
                                this._quickSearchResultsDxGrid.Columns.Add(gridColumn);
                            }
                        }
                    }
                }
            }
            finally
            {
                this._quickSearchResultsDxGrid.EndDataUpdate();
                this._quickSearchResultsDxGrid.EndInit();
            }
        }

        /// <summary>
        ///     Updates the Quick Search Grid Columns that need to display the data returned in Quick Search Results.
        /// </summary>
        private void UpdateResultGridColumnsWithData(object sender, DataTransferEventArgs e)
        {
            // Each result DataColumn is matched to the cached column for the same property;
            // unmatched data columns and columns are left unchanged.
            if (this.ViewModel.QuickSearchResults != null)
            {
                foreach (DataColumn dataColumn in this.ViewModel.QuickSearchResults.Columns)
                {
                    BusinessPropertyMetadata property = DataTableUtilities.GetPropertyMetadata(dataColumn);
                    GridColumn gridColumn =
                        this._businessObjectGridColumnMap.GetValues(this.ViewModel.SelectedPrimaryDataSource.Id).
                            Where(gc => HasSameProperty(gc, property)).FirstOrDefault();

                    if (gridColumn != null)
                    {
                        var businessPropertyGridColumnData = new BusinessPropertyGridColumnData(property, dataColumn);

                        // FieldName binds the grid column to the DataTable column by name, and the
                        // richer Tag replaces the base data set when the column was created.
                        gridColumn.FieldName = dataColumn.ColumnName;
                        gridColumn.Tag = businessPropertyGridColumnData;
                        gridColumn.CellTemplateSelector = new BusinessPropertyTemplateSelector(businessPropertyGridColumnData);
                    }
                }
            }
        }
        
        /// <summary>
        ///     Creates Column metadata for the properties of a Business Object, and adds it to the Business Object GridColumn Map.
        /// </summary>
        private void CreateAllGridColumnsForBusinessObject(BusinessObjectMetadata selectedBusinessObject)
        {
            // Properties are collected from the selected object and the objects MetadataParser
            // returns as related to it. Objects with a DynamicFieldName get their displayed
            // properties relative to the selected object.
            if (!this._businessObjectGridColumnMap.ContainsKey(selectedBusinessObject.Id))
            {
                var businessObjects = MetadataParser.GetRelatedBusinessObjects(selectedBusinessObject);
                var properties = new List<BusinessPropertyMetadata>();

                foreach (BusinessObjectMetadata bom in businessObjects)
                {
                    if (string.IsNullOrEmpty(bom.DynamicFieldName))
                    {
                        properties.AddRange(bom.DisplayedProperties());
                    }
                    else
                    {
                        properties.AddRange(bom.DisplayedProperties(selectedBusinessObject));
                    }
                }

                foreach (BusinessPropertyMetadata property in properties)
                {
                    GridColumn gridColumn = QueryPropertiesTemplateHelper.CreateColumn(property);
                    // This base Tag has no DataColumn yet; UpdateResultGridColumnsWithData
                    // replaces it once results arrive.
                    gridColumn.Tag = new BusinessPropertyGridColumnDataBase(property);
                    this._businessObjectGridColumnMap.Add(selectedBusinessObject.Id, gridColumn);
                }
            }
            else
            {
                foreach (GridColumn gridColumn in this._businessObjectGridColumnMap.GetValues(selectedBusinessObject.Id))
                {
                    gridColumn.Visible = false;
                    gridColumn.CellTemplateSelector = null;
                }
            }
        }

        private bool HasSameProperty(GridColumn column, IPropertyMetadata property)
        {
            var gridColumnData = column.Tag as BusinessPropertyGridColumnDataBase;
            if (gridColumnData == null)
            {
                // A column without business property data in its Tag never matches.
                return false;
            }

            //Need to Support Metadata Flattened Table Points.
            //Since FlattenedTrackingPoint is a proxy Property - it needs to be converted to a non-proxy property before calling "IsSame"
            if (gridColumnData.Property.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint)
            {
                // This branch applies only when the column's property belongs to the tracking
                // point and the incoming property belongs to the flattened tracking point. A
                // missing source property gives false instead of falling back to the direct
                // comparison.
                var proxyProperty = property as BusinessPropertyMetadata;
                if (proxyProperty != null && proxyProperty.BusinessObjectMetadataId == Metadata.FlattenedTrackingPoint)
                {
                    var sourceProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(proxyProperty);
                    return sourceProperty != null && sourceProperty.IsSame(gridColumnData.Property, true);
                }
            }

            return gridColumnData.Property.IsSame(property, true);
         }

        /// <summary>
        ///     Event handler that is fired when the filter display text of the results table view is built;
        ///     replaces the data base wild cards in the filter operands.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTableViewCustomFilterDisplayText(object sender, CustomFilterDisplayTextEventArgs e)
        {
            // Only a binary operator or a group operator is rewritten; any other criteria keeps
            // its default display text.
            if (e.Value is BinaryOperator)
            {
                e.Value = ReplaceCustomFilterOperandText((BinaryOperator) e.Value);
                return;
            }
            if (e.Value is GroupOperator)
            {
                var groupOperator = (GroupOperator) e.Value;
                // Only the group's direct binary operands are rewritten; nested groups and other
                // operands are passed through unchanged.
                e.Value = new GroupOperator(groupOperator.OperatorType, groupOperator.Operands.Select(o => o is BinaryOperator ? ReplaceCustomFilterOperandText((BinaryOperator) o) : o).ToArray());
                return;
            }
        }

        /// <summary>
        ///     Replacs the data base text wild cards with wild cards the user can recognize, in a copy,
        ///     so the grid's own filter keeps them.
        /// </summary>
        /// <param name="binaryOperator"></param>
        private BinaryOperator ReplaceCustomFilterOperandText(BinaryOperator binaryOperator)
        {
            // Example: Like with the operand 'abc%' displays as 'abc*'. A new operator is
            // returned, so the grid's actual filter keeps '%'; non-string or non-value right
            // operands are returned as they are.
            if (binaryOperator.RightOperand is OperandValue)
            {
                var operand = (OperandValue)binaryOperator.RightOperand;
                if (operand.Value is string)
                {
                    return new BinaryOperator(binaryOperator.LeftOperand, new OperandValue(((string)operand.Value).Replace("%", "*")), binaryOperator.OperatorType);
                }
            }
            return binaryOperator;
        }
    }
}
