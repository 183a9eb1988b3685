/*
 * Code-behind for a window that shows quick-search results in a DevExpress grid whose view model
 * is injected by Unity and held as the DataContext. On a reset, it builds one grid column per
 * non-hidden column of the results table and caches them by business object id. Columns that match
 * the query packet's properties are added first, visible and in query order, followed by any
 * cached column still not visible. Each column is then bound to its data column and given a cell
 * template selector. It also swaps "%" for "*" in filter operands and runs the search command on
 * Enter.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Collections;

using System;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Unity;


namespace LormeNix.Common.UI.FilterConfiguration
{
	public partial class QuickSearchResultsWindow : IAssociatedShellView
	{
		#region Initialization

		/// <summary>
		/// Keyed by the selected business object's metadata id, this holds the columns built for
		/// that object; the same instances are re-added to the grid and then bound to data.
		/// </summary>
		private readonly MultiMap<Guid, GridColumn>    _businessObjectGridColumnMap = new MultiMap<Guid, GridColumn>();

		public QuickSearchResultsWindow()
		{
			InitializeComponent();

			_tableView.CustomFilterDisplayText += UpdateTableViewCustomFilterDisplayText;
			_searchInputTextBox.KeyDown += SearchInputTextBox_KeyDown;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The container sets this through Unity's Dependency attribute; the setter skips the
		/// assignment when the same instance is already the DataContext.
		/// </summary>
		[Dependency]
		public QuickSearchResultsWindowViewModel ViewModel
		{
			get => (QuickSearchResultsWindowViewModel) DataContext;

			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}

		public Guid AssociatedShellId { get; set; }
		#endregion

		public string ShellName => ShellNames.QuickSearchShell;

		public Guid ShellId => ViewModel.ShellId;

		#region Methods

		public void ResetResultGridColumns()
		{
			// Null sender and args are safe here because the methods they reach never read them.
			CreateResultGridColumns(null, null);
		}

		private void CreateResultGridColumns(object sender, DataTransferEventArgs e)
		{
			try
			{
				// Grid updates stay suspended while columns are cleared and re-added, and the
				// finally block ends them in reverse order even if building throws.
				_quickSearchResultsDxGrid.BeginInit();
				_quickSearchResultsDxGrid.BeginDataUpdate();

				_quickSearchResultsDxGrid.Columns.Clear();
				// The old filter is cleared because it may name columns that are about to be
				// removed.
				_quickSearchResultsDxGrid.FilterString = string.Empty;
				BusinessObjectMetadata businessObjectMetadata = ViewModel.SelectedPrimaryDataSource;
				if (businessObjectMetadata != null && ViewModel.QuickSearchResults != null)
				{
					CreateAllGridColumnsForBusinessObject(businessObjectMetadata);
					QueryPacket queryPacket = ViewModel.QueryPacket;
					if (queryPacket != null)
					{
						foreach (QueryProperty queryProperty in queryPacket.QueryProperties)
						{
							// With query properties [A, B], A gets VisibleIndex 0 and B gets 1.
							// The Contains check keeps a column that matches two query properties
							// from being added twice.
							GridColumn gridColumn = _businessObjectGridColumnMap.GetValues(businessObjectMetadata.Id).FirstOrDefault(gc => HasSameProperty(gc, queryProperty.BusinessProperty));
							if (gridColumn != null && !_quickSearchResultsDxGrid.Columns.Contains(gridColumn))
							{
								gridColumn.VisibleIndex       = queryPacket.QueryProperties.IndexOf(queryProperty);
								gridColumn.ActualVisibleIndex = queryPacket.QueryProperties.IndexOf(queryProperty);
								gridColumn.Visible            = true;
								_quickSearchResultsDxGrid.Columns.Add(gridColumn);
							}
						}

						// Cached columns that no query property claimed are still added, hidden,
						// so the grid holds every result column.
						foreach (GridColumn gridColumn in _businessObjectGridColumnMap.GetValues(businessObjectMetadata.Id))
						{
							if (!gridColumn.Visible)
							{
								_quickSearchResultsDxGrid.Columns.Add(gridColumn);
							}
						}
					}
				}

				// This runs even when no columns were built; in that case it does nothing, because
				// it checks the same view model values.
				UpdateResultGridColumnsWithData(sender, e);
			}
			finally
			{
				_quickSearchResultsDxGrid.EndDataUpdate();
				_quickSearchResultsDxGrid.EndInit();
			}
		}

		private void UpdateResultGridColumnsWithData(object sender, DataTransferEventArgs e)
		{
			if (ViewModel.QuickSearchResults != null && ViewModel.SelectedPrimaryDataSource != null)
			{
				// Each data column is matched to its cached column by property. FieldName binds
				// the cell values, and the tag is replaced with data that carries the DataColumn.
				// A data column with no matching grid column, such as a hidden one, is skipped.
				foreach (DataColumn dataColumn in ViewModel.QuickSearchResults.Columns)
				{
					BusinessPropertyMetadata businessPropertyMetadata = DataTableUtilities.GetPropertyMetadata(dataColumn);

					GridColumn gridColumn = _businessObjectGridColumnMap.GetValues(ViewModel.SelectedPrimaryDataSource.Id).Where(gc => HasSameProperty(gc, businessPropertyMetadata)).FirstOrDefault();
					if (gridColumn != null)
					{
						BusinessPropertyGridColumnData businessPropertyGridColumnData = new BusinessPropertyGridColumnData(businessPropertyMetadata, dataColumn);

						gridColumn.FieldName                = dataColumn.ColumnName;
						gridColumn.Tag                      = businessPropertyGridColumnData;
						gridColumn.CellTemplateSelector     = new BusinessPropertyTemplateSelector(businessPropertyGridColumnData, false, false);
					}
				}
			}
		}

		private void CreateAllGridColumnsForBusinessObject(BusinessObjectMetadata selectedBusinessObject)
		{
			// Rebuilding drops the earlier columns for this id so the map never holds stale or
			// duplicate columns.
			if (_businessObjectGridColumnMap.ContainsKey(selectedBusinessObject.Id))
			{
				_businessObjectGridColumnMap.Remove(selectedBusinessObject.Id);
			}

			// The list keeps the results table's column order, which sets the order of the hidden
			// columns added later.
			System.Collections.Generic.List<BusinessPropertyMetadata> sortedList = new System.Collections.Generic.List<BusinessPropertyMetadata>();
			foreach (DataColumn dataColumn in ViewModel.QuickSearchResults.Columns)
			{
				if (!DataTableUtilities.GetPropertyMetadata(dataColumn).Hide)
				{
					sortedList.Add(DataTableUtilities.GetPropertyMetadata(dataColumn));
				}
			}
			foreach (BusinessPropertyMetadata bizPropMetadata in sortedList)
			{
				GridColumn gridColumn = QueryPropertiesTemplateHelper.CreateColumn(bizPropMetadata);
				gridColumn.Tag = new BusinessPropertyGridColumnDataBase(bizPropMetadata);
				_businessObjectGridColumnMap.Add(selectedBusinessObject.Id, gridColumn);
			}
		}

		private bool HasSameProperty(GridColumn column, IPropertyMetadata property)
		{
			BusinessPropertyGridColumnDataBase columnDataBase = column.Tag as BusinessPropertyGridColumnDataBase;
			if (columnDataBase == null)
			{
				return false;
			}

			// A tracking-point column can match a flattened tracking-point proxy property only
			// through that proxy's source property. If no source is found, they do not match.
			if (columnDataBase.Property.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint)
			{
				if (property is BusinessPropertyMetadata proxyProperty && proxyProperty.BusinessObjectMetadataId == Metadata.FlattenedTrackingPoint)
				{
					BusinessPropertyMetadata sourceProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(proxyProperty);
					return sourceProperty != null && sourceProperty.IsSame(columnDataBase.Property, true);
				}
			}

			return columnDataBase.Property.IsSame(property, true);
		}

		private void UpdateTableViewCustomFilterDisplayText(object sender, CustomFilterDisplayTextEventArgs e)
		{
			if (e.Value is BinaryOperator binaryOperator)
			{
				ReplaceCustomFilterOperandText(binaryOperator);
			}
			else if (e.Value is GroupOperator groupOperator)
			{
				// Only binary operators directly inside the group are rewritten; nested groups are
				// not searched.
				foreach (BinaryOperator customFilterOperator in groupOperator.Operands.OfType<BinaryOperator>())
				{
					ReplaceCustomFilterOperandText(customFilterOperator);
				}
			}
		}

		private void ReplaceCustomFilterOperandText(BinaryOperator binaryOperator)
		{
			if (binaryOperator.RightOperand is OperandValue operandValue && operandValue.Value is string customFilterStringValue)
			{
				// The operand's value is changed in place, so "ab%" becomes "ab*".
				operandValue.Value = customFilterStringValue.Replace("%", "*");
			}
		}

		private void SearchInputTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			//Hitting the enter key if the search input textbox has focus and there is a search selected will trigger the search command
			if (e.Key == Key.Return && ViewModel.SelectedSavedQuickSearchIdAndName != null)
			{
				// The command is run with a null parameter.
				ViewModel.SearchCommand.Execute(null);
			}
		}

		#endregion
	}
}
