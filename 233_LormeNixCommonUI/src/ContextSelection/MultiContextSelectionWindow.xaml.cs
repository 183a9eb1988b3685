/*
 * The window shows two DevExpress grids, the available search results and the output queue of
 * chosen items. It builds their columns from business object metadata, reads and sets their
 * selection and entity ids, and reads the print quantities typed into the output grid. Each grid's
 * columns are created once into a cached list and reused later: rebuilds hide them, then show and
 * rebind the ones the current query needs. The shared flag _processChangesToColumnVisibility stops
 * the VisibleColumns listeners from refreshing the view model while code is changing columns.
 * Those listeners are attached in OnLoaded and removed in OnUnLoaded, and grid layouts are cached
 * and loaded under the context business object's id.
 */
using ActiproSoftware.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using DataTemplate = System.Windows.DataTemplate;
using Thickness = System.Windows.Thickness;

namespace LormeNix.Common.UI.ContextSelection
{
	/// <summary>
	/// Interaction logic for MultiContextSelectionWindow.xaml
	/// </summary>
	public partial class MultiContextSelectionWindow : Window,
													   IMultiContextSelectionWindow,
													   ICustomizationControlPersister
	{
		#region Fields

		/// <summary>
		/// Removes every character that is not a word character, so a property name such as "Due
		/// Date" gives the column name "_DueDate".
		/// </summary>
		private static readonly Regex _columnNameCleanupRegex = new Regex(@"[^\w_]", RegexOptions.Compiled);

		/// <summary>
		/// Column cache for the available results grid, one column per displayed business property.
		/// It is filled only while empty; after that each rebuild resets the Visible and
		/// CellTemplate of these same column objects.
		/// </summary>
		private readonly List<GridColumn> _availableResultsBusinessObjectColumnList = new List<GridColumn>();

		/// <summary>
		/// Column cache for the output queue grid, kept in the same way as the available results
		/// list.
		/// </summary>
		private readonly List<GridColumn> _selectedResultsBusinessObjectColumnList = new List<GridColumn>();

		/// <summary>
		/// Style given to the TextBlock in every generated read-only cell template.
		/// </summary>
		private readonly Style _normalTextBlockCellStyle;

		/// <summary>
		/// CellStyle assigned to every column that CreateColumn builds.
		/// </summary>
		private readonly Style _normalColumnCellStyle;

		/// <summary>
		/// Style given to the TextBox in the editable print quantity template.
		/// </summary>
		private readonly Style _normalTextBoxCellStyle;

		/// <summary>
		/// Header template assigned to every column that CreateColumn builds.
		/// </summary>
		private readonly DataTemplate _normalColumnHeaderTemplate;

		/// <summary>
		/// While false, both VisibleColumns handlers skip their view model refresh. This keeps a
		/// column change made by code from starting a new search, whose results would rebuild the
		/// columns again.
		/// </summary>
		private bool _processChangesToColumnVisibility;

		/// <summary>
		/// Watches the VisibleColumns property of both grid views.
		/// </summary>
		private DependencyPropertyDescriptor _visibleColumnsPropertyDescriptor;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the MultiContextSelectionWindow class.
		/// </summary>
		public MultiContextSelectionWindow()
		{
			// Must run first, because the named grids, views, combo box and text box used below
			// are created here.
			InitializeComponent();

			// FindResource throws if a key is missing. The as-casts leave a field null only when
			// the resource has a different type.
			_normalTextBlockCellStyle = FindResource( DxGridResourceKeys.NormalTextBlockCellStyle ) as Style;
			_normalColumnCellStyle = FindResource( DxGridResourceKeys.NormalColumnCellStyle ) as Style;
			_normalTextBoxCellStyle = FindResource( DxGridResourceKeys.NormalTextBoxCellStyle ) as Style;
			_normalColumnHeaderTemplate = FindResource( DxGridResourceKeys.NormalColumnHeaderTemplate ) as DataTemplate;
			
			// Both views share one handler, which shows % wildcards as * in the filter text.
			_resultsTableView.CustomFilterDisplayText += UpdateTableViewCustomFilterDisplayText;
			_outputTableView.CustomFilterDisplayText += UpdateTableViewCustomFilterDisplayText;

			_searchesComboBox.DropDownOpened += SearchesComboBox_DropDownOpened;
			_searchInputTextBox.KeyDown += SearchInputTextBox_KeyDown;

			// Only the descriptor is fetched here. Listeners are attached in OnLoaded and detached
			// in OnUnLoaded, so an unloaded window stops reacting to column changes.
			_visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty( GridViewBase.VisibleColumnsProperty, typeof( GridViewBase ) );

			Loaded += OnLoaded;

			Unloaded += OnUnLoaded;

			// Turns visibility handling on once construction has finished.
			_processChangesToColumnVisibility = true;
		}

		#endregion Constructors

		#region Properties
		/// <summary>
		/// Unity sets this as a property dependency. The view model is stored as the DataContext,
		/// so the XAML bindings and this property always refer to the same object.
		/// </summary>
		[Dependency]
		public MultiContextSelectionWindowViewModel ViewModel
		{
			get
			{
				return (MultiContextSelectionWindowViewModel) DataContext;
			}

			set
			{
				// Skips the assignment when the same instance is passed again.
				if ( value != DataContext )
				{
					DataContext = value;
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Forces the customization control to save its settings. This is used when we have a window 
		/// that contains a customization control and we want it to save its settings (which is 
		/// usually done in Dispose methods, but this window is a singleton so the Window never really 
		/// closes until AutoMate closes) 
		/// </summary>
		public void PersistCustomizationControlsByEntity()
		{
			// The service is read from the attached CustomizationBehavior property. If it is
			// absent, or the context object is null or has an empty Guid, nothing is cached. Both
			// grids are stored under the same business object id, so each object keeps its own
			// layouts.
			CustomizationControlService customizationControlService = (CustomizationControlService) GetValue( CustomizationBehavior.CustomizationControlServiceProperty );
			BusinessObjectMetadata selectedBusinessObject = ViewModel.OriginalContextObject;

			if ( customizationControlService != null && selectedBusinessObject != null  && ( selectedBusinessObject.Id != Guid.Empty) )
			{
				customizationControlService.CacheCustomizationControlSettings( selectedBusinessObject.Id, _searchResultsDxGrid );
				customizationControlService.CacheCustomizationControlSettings( selectedBusinessObject.Id, _outputQueueDxGrid );
			}
		}

		/// <summary>
		/// Forces the customization control to load its settings. This is used when we have a window 
		/// that contains a customization control and we want it to load its settings (which is 
		/// usually done in Dispose methods, but this window is a singleton so the Window never really 
		/// closes until AutoMate closes) 
		/// </summary>
		public void RestoreCustomizationControlsByEntity()
		{
			// Loads both grids under the same id that PersistCustomizationControlsByEntity uses,
			// so a saved layout returns when the same business object is shown again.
			CustomizationControlService customizationControlService = (CustomizationControlService) GetValue( CustomizationBehavior.CustomizationControlServiceProperty );
			BusinessObjectMetadata selectedBusinessObject = ViewModel.OriginalContextObject;

			if ( customizationControlService != null && selectedBusinessObject != null && ( selectedBusinessObject.Id != Guid.Empty ) )
			{
				customizationControlService.LoadCustomizationControlSettings( selectedBusinessObject.Id, _searchResultsDxGrid );
				customizationControlService.LoadCustomizationControlSettings( selectedBusinessObject.Id, _outputQueueDxGrid );
			}
		}

		/// <summary>
		/// Each wrapper below binds a shared helper to one grid. "Available" means
		/// _searchResultsDxGrid with _availableResultsBusinessObjectColumnList, and "Selected"
		/// means _outputQueueDxGrid with _selectedResultsBusinessObjectColumnList.
		/// </summary>
		public void CreateAvailableSearchResultsGridColumns( BusinessObjectMetadata businessObject, IList<QueryProperty> queryProperties )
		{
			CreateSearchResultsGridColumns( businessObject, queryProperties, _availableResultsBusinessObjectColumnList, _searchResultsDxGrid );
		}

		public void CreateSelectedSearchResultsGridColumns( BusinessObjectMetadata businessObject, IList<QueryProperty> queryProperties )
		{
			CreateSearchResultsGridColumns( businessObject, queryProperties, _selectedResultsBusinessObjectColumnList, _outputQueueDxGrid );
		}

		public void UpdateAvailableSearchResultsGridColumns( IList<QueryProperty> queryProperties )
		{
			UpdateSearchResultsGridColumns( queryProperties, _availableResultsBusinessObjectColumnList );
		}

		public void UpdateSelectedSearchResultsGridColumns( IList<QueryProperty> queryProperties )
		{
			UpdateSearchResultsGridColumns( queryProperties, _selectedResultsBusinessObjectColumnList );
		}

		/// <summary>
		/// When columnsChanged is true, every visible business property column is returned, not
		/// only those already in the query packet.
		/// </summary>
		public IList<BusinessPropertyMetadata> GetAvailableSearchResultsGridColumnProperties( QueryPacket queryPacketToMerge, bool columnsChanged = false )
		{
			return GetSearchResultsGridColumnProperties( _searchResultsDxGrid, queryPacketToMerge, columnsChanged );
		}

		public IList<BusinessPropertyMetadata> GetSelectedSearchResultsGridColumnProperties( QueryPacket queryPacketToMerge )
		{
			return GetSearchResultsGridColumnProperties( _outputQueueDxGrid, queryPacketToMerge );
		}

		/// <summary>
		/// Returns -1 when no row is selected.
		/// </summary>
		public int GetAvailableSearchResultsFirstSelectedRow()
		{
			return GetSearchResultsFirstSelectedRow( _searchResultsDxGrid );
		}

		public int GetSelectedSearchResultsFirstSelectedRow()
		{
			return GetSearchResultsFirstSelectedRow( _outputQueueDxGrid );
		}

		/// <summary>
		/// Passing -1 clears the selection. A row past the end is clamped to the last visible row.
		/// </summary>
		public void SetAvailableSearchResultsSelectedRow( int rowToSelect )
		{
			SetSearchResultsSelectedRow( _searchResultsDxGrid, rowToSelect );
		}

		public void SetSelectedSearchResultsSelectedRow( int rowToSelect )
		{
			SetSearchResultsSelectedRow( _outputQueueDxGrid, rowToSelect );
		}

		/// <summary>
		/// Reads ids from every row of ItemsSource, not just the rows on screen.
		/// </summary>
		public IList<KeyValuePair<Guid, long?>> GetAvailableSearchResultsAllIds()
		{
			return GetSearchResultsAllIds( _searchResultsDxGrid );
		}

		public IList<KeyValuePair<Guid, long?>> GetSelectedSearchResultsAllIds()
		{
			return GetSearchResultsAllIds( _outputQueueDxGrid );
		}

		/// <summary>
		/// Reads ids from the selected rows only.
		/// </summary>
		public IList<KeyValuePair<Guid, long?>> GetAvailableSearchResultsSelectedIds()
		{
			return GetSearchResultsSelectedIds( _searchResultsDxGrid );
		}

		public IList<KeyValuePair<Guid, long?>> GetSelectedSearchResultsSelectedIds()
		{
			return GetSearchResultsSelectedIds( _outputQueueDxGrid );
		}

		/// <summary>
		/// Returns a list of KeyValuePair consisting of a document local id matched with a print quantity
		/// </summary>
		/// <returns>Returns a list of KeyValuePair consisting of a document local id matched with a print quantity</returns>
		public IList<KeyValuePair<long, int>> GetPrintItemQuantities()
		{
			//Contains all the local ids of the retreived
			//documents and their print quantities
			IList<KeyValuePair<long, int>> resultList = new List<KeyValuePair<long, int>>();

			//Process the visuals of the _output queue datagrid
			//(The area where we can update the print quantities)
			int rowNumber = 0;
			// Finds the column by the field name that CreateSearchResultsGridColumns gives to the
			// ItemQuantity column when print quantities apply.
			GridColumn column = _outputQueueDxGrid.Columns["_printQuantity"];

			// Quantities are read from the rendered TextBox of each row, starting at row handle 0.
			// The loop stops at the first handle that has no row element or no cell element, so
			// only rows with visual elements are read.
			var rowElement = _outputQueueDxGrid.View.GetRowElementByRowHandle( rowNumber );

			var cellElement = _outputQueueDxGrid.View.GetCellElementByRowHandleAndColumn( rowNumber, column );

			while ( rowElement != null && cellElement != null )
			{
				var textBox = cellElement.GetVisualChildOfType<TextBox>();
				string txtBoxInput = textBox.Text;
				int updatedPrintQty;
				// A quantity that is not a positive whole number adds nothing; for example "0",
				// "-2" and "abc" are all skipped.
				if ( int.TryParse( txtBoxInput, out updatedPrintQty ) && updatedPrintQty > 0 )
				{
					DataRow dataRow = ( DataRow ) ( ( RowData ) rowElement.DataContext ).Row;
					// The local id is taken from the last column of the row's DataTable, so that
					// column must hold it. A null, non-numeric or non-positive id drops the row,
					// even when its quantity is valid.
					int lastColumnIndex = dataRow.Table.Columns.Count - 1;

					object localId = dataRow.ItemArray[lastColumnIndex];
					long localIdKeyValue = 0;
					if ( localId != null && long.TryParse( localId.ToString(), out localIdKeyValue ) && localIdKeyValue > 0 )
					{
						resultList.Add( new KeyValuePair<long, int>( localIdKeyValue, updatedPrintQty ) );
					}
				}

				//Go to the next row and its column
				{
					// Moves to the next row handle and fetches its row and quantity cell.
					rowNumber ++;

					rowElement = _outputQueueDxGrid.View.GetRowElementByRowHandle( rowNumber );

					cellElement = _outputQueueDxGrid.View.GetCellElementByRowHandleAndColumn( rowNumber, column );
				}
			}

			return resultList;
		}

		private void CreateSearchResultsGridColumns( BusinessObjectMetadata businessObject, IList<QueryProperty> queryProperties, List<GridColumn> businessObjectColumnList, GridControl gridControl )
		{
			try
			{
				// Batches all column and data changes. The finally block ends both batches even if
				// a step throws.
				gridControl.BeginInit();
				gridControl.BeginDataUpdate();

				// Stops the visibility handlers from reacting while columns are removed and added
				// again.
				_processChangesToColumnVisibility = false;

				// On the first call this fills the cache; on later calls it hides every cached
				// column and clears its template.
				CreateAllResultsGridColumnsForBusinessObject( businessObject, businessObjectColumnList );

				gridControl.Columns.Clear();

				// Only query properties backed by BusinessPropertyMetadata get a column. A cached
				// column matches only when both Id and DynamicId agree, so the same Id with a
				// different DynamicId finds a different column.
				foreach ( var queryProperty in queryProperties.Where( qp => qp.BusinessProperty is BusinessPropertyMetadata ) )
				{
					GridColumn column = businessObjectColumnList.FirstOrDefault( qp => queryProperty.BusinessProperty.Id == ( ( BusinessPropertyMetadata ) qp.Tag ).Id
						                                                                  && ( ( BusinessPropertyMetadata ) queryProperty.BusinessProperty ).DynamicId == ( ( BusinessPropertyMetadata ) qp.Tag ).DynamicId );

					if ( column != null )
					{
						// The property's position in queryProperties sets both the display order
						// and the ItemArray slot the template binds to. For example, the third
						// query property shows ItemArray[2], so row fields must follow query
						// property order.
						column.VisibleIndex = queryProperties.IndexOf( queryProperty );

						column.CellTemplate = CreateCellTemplate( queryProperties.IndexOf( queryProperty ) );

						column.Visible = true;

						gridControl.Columns.Add( column );
					}
				}

				// Cached columns that are not in the query are added hidden, so the grid always
				// holds every available column.
				foreach ( var column in businessObjectColumnList )
				{
					if ( !column.Visible )
					{
						gridControl.Columns.Add( column );
					}
				}

				gridControl.RefreshData();

				//Update column views
				if ( ViewModel.IsPrintQuantityColumnApplicable )
				{
					// Applies only to the output queue. The ItemQuantity column's field becomes
					// _printQuantity and its header changes; GetPrintItemQuantities looks the
					// column up by that field name.
					if ( gridControl.Name == "_outputQueueDxGrid" )
					{
						GridColumn itemQuantityColumn = _outputQueueDxGrid.Columns["ItemQuantity"];
						itemQuantityColumn.FieldName = "_printQuantity";
						itemQuantityColumn.Header = Resource.ColumnTitle_PrintQuantity;
						itemQuantityColumn.HeaderToolTip = Resource.ColumnHint_PrintQuantity;
					}
				}

				_processChangesToColumnVisibility = true;
			}
			finally
			{
				gridControl.EndDataUpdate();
				gridControl.EndInit();
			}
		}

		/// <summary>
		/// Columns are built only while the list is empty. Otherwise the existing ones are reset,
		/// which keeps the column objects, and any state DevExpress holds on them, across rebuilds.
		/// </summary>
		private void CreateAllResultsGridColumnsForBusinessObject( BusinessObjectMetadata selectedBusinessObject, List<GridColumn> businessObjectColumnList )
		{
			if ( businessObjectColumnList.Count == 0 )
			{
				// Gathers displayed properties from the selected object and its related objects.
				// Objects with a dynamic field name list their properties relative to the selected
				// object.
				List<BusinessObjectMetadata> relatedBusinessObjects = MetadataParser.GetRelatedBusinessObjects( selectedBusinessObject );

				var businessPropertyMetadataList = new List<BusinessPropertyMetadata>();

				//Determine the business properties of the selected business object and all related business objects
				//so we can create an item in the list of available columns for each one
				foreach ( var businessObjectMetadata in relatedBusinessObjects )
				{
					if ( string.IsNullOrEmpty( businessObjectMetadata.DynamicFieldName ) )
					{
						businessPropertyMetadataList.AddRange( businessObjectMetadata.DisplayedProperties() );
					}
					else
					{
						businessPropertyMetadataList.AddRange( businessObjectMetadata.DisplayedProperties( selectedBusinessObject ) );
					}
				}

				//Create the column for each business property
				foreach ( BusinessPropertyMetadata businessProperty in businessPropertyMetadataList )
				{
					GridColumn column = CreateColumn( businessProperty );

					businessObjectColumnList.Add( column );
				}
			}
			else
			{
				foreach ( GridColumn column in businessObjectColumnList )
				{
					column.Visible = false;
					column.CellTemplate = null;
				}
			}
		}

		/// <summary>
		/// Unlike CreateSearchResultsGridColumns, this leaves the grid's column collection and
		/// VisibleIndex alone. It only shows or hides cached columns and rebinds their templates to
		/// the new positions.
		/// </summary>
		private void UpdateSearchResultsGridColumns( IList<QueryProperty> queryProperties, List<GridColumn> businessObjectColumnList )
		{
			_processChangesToColumnVisibility = false;

			foreach ( GridColumn column in businessObjectColumnList )
			{
				var queryProperty = queryProperties.FirstOrDefault( qp => qp.BusinessProperty is BusinessPropertyMetadata
					                                                          && ( ( BusinessPropertyMetadata ) column.Tag ).Id == qp.BusinessProperty.Id
					                                                          && ( ( BusinessPropertyMetadata ) column.Tag ).DynamicId == ( ( BusinessPropertyMetadata ) qp.BusinessProperty ).DynamicId );

				if ( queryProperty != null )
				{
					// ItemQuantity gets an editable TextBox bound to the same ItemArray slot;
					// GetPrintItemQuantities reads this TextBox.
					if ( queryProperty.BusinessProperty.FieldName == "ItemQuantity" )
					{
						//Print Quantity
						column.CellTemplate = CreatePrintQuantityTemplate( queryProperties.IndexOf( queryProperty ) );
					}
					else
					{
						column.CellTemplate = CreateCellTemplate( queryProperties.IndexOf( queryProperty ) );
					}

					column.Visible = true;
				}
				else if ( column.Visible )
				{
					column.Visible = false;
					column.CellTemplate = null;
				}
			}

			_processChangesToColumnVisibility = true;
		}

		/// <summary>
		/// Walks the visible columns in display order and skips any column whose Tag is not
		/// metadata. A column is kept when its Tag is the same object as a query property's
		/// BusinessProperty, since == compares references here, or when columnsChanged is true.
		/// </summary>
		private IList<BusinessPropertyMetadata> GetSearchResultsGridColumnProperties( GridControl gridControl, QueryPacket queryPacketToMerge, bool columnsChanged = false )
		{
			IList<BusinessPropertyMetadata> updatedBusinessPropertyMetadataList = new List<BusinessPropertyMetadata>();

			foreach ( GridColumn column in ( ( GridViewBase ) gridControl.View ).VisibleColumns )
			{
				if ( column.Tag is BusinessPropertyMetadata
				     && ( queryPacketToMerge.QueryProperties.Any( qp => qp.BusinessProperty == column.Tag ) || columnsChanged ) )
				{
					updatedBusinessPropertyMetadataList.Add( ( BusinessPropertyMetadata ) column.Tag );
				}
			}

			return updatedBusinessPropertyMetadataList;
		}

		/// <summary>
		/// Returns the first handle that GetSelectedRowHandles reports.
		/// </summary>
		private static int GetSearchResultsFirstSelectedRow( GridControl gridControl )
		{
			int firstSelectedRow = -1;

			int[] selectedRowHandles = gridControl.GetSelectedRowHandles();

			if ( selectedRowHandles.Length > 0 )
			{
				firstSelectedRow = selectedRowHandles[0];
			}

			return firstSelectedRow;
		}

		/// <summary>
		/// BeginSelection and EndSelection group the clear and reselect into one change. For
		/// example, with 5 visible rows a request for row 9 selects row 4, and with 0 rows the
		/// clamp gives -1, so nothing is selected.
		/// </summary>
		private void SetSearchResultsSelectedRow( GridControl gridControl, int rowToSelect )
		{
			gridControl.BeginSelection();

			gridControl.UnselectAll();

			if ( rowToSelect != -1 )
			{
				// This is done so the selection changed event fires. Otherwise, if the item reselected, 
				// the button commands are not changed.
				if ( rowToSelect >= gridControl.VisibleRowCount )
				{
					rowToSelect = gridControl.VisibleRowCount - 1;
				}

				if ( rowToSelect >= 0 )
				{
					gridControl.SelectItem( rowToSelect );

					// Focus moves together with the selection, so the focused row and the selected
					// row match.
					gridControl.View.FocusedRowHandle = rowToSelect;
				}
			}

			gridControl.EndSelection();
		}

		private IList<KeyValuePair<Guid, long?>> GetSearchResultsAllIds( GridControl gridControl )
		{
			// ItemsSource must be a sequence of DataRow, or the cast throws InvalidCastException.
			return GetIdsFromRows( ( IEnumerable<DataRow> ) gridControl.ItemsSource ).ToList();
		}

		private IList<KeyValuePair<Guid, long?>> GetSearchResultsSelectedIds( GridControl gridControl )
		{
			// OfType skips any selected item that is not a DataRow.
			return GetIdsFromRows( gridControl.SelectedItems.OfType<DataRow>() ).ToList();
		}

		/// <summary>
		/// Yields the pairs lazily as they are read. Rows for which DataTableUtilities returns no
		/// key are skipped, and each pair holds the key's UniqueId and its nullable Id.
		/// </summary>
		private IEnumerable<KeyValuePair<Guid, long?>> GetIdsFromRows( IEnumerable<DataRow> rows )
		{
			foreach ( DataRow dataRow in rows )
			{
				EntityKey entityKey = DataTableUtilities.GetEntityKey( dataRow );

				if ( entityKey != null )
				{
					yield return new KeyValuePair<Guid, long?>( entityKey.UniqueId, entityKey.Id );
				}
			}
		}

		/// <summary>
		/// Every new column starts hidden and is tagged with its metadata. The matching code in the
		/// create, update and property lookup methods reads this Tag back.
		/// </summary>
		private GridColumn CreateColumn( BusinessPropertyMetadata businessProperty )
		{
			GridColumn column = new GridColumn();

			column.CellStyle = _normalColumnCellStyle;

			column.Header = ( string ) new BONameToResourceStringConverter().Convert( businessProperty, null, null, null );

			column.HeaderTemplate = _normalColumnHeaderTemplate;

			column.FilterPopupMode = FilterPopupMode.CheckedList;

			column.FieldName = businessProperty.Name;

			column.Name = "_" + _columnNameCleanupRegex.Replace( businessProperty.Name, "" );

			// Date properties get a DateTime unbound type and default sorting; all other
			// properties are typed as strings and use custom sort mode.
			column.UnboundType = ( businessProperty.IsDate )
				? DevExpress.Data.UnboundColumnType.DateTime
				: DevExpress.Data.UnboundColumnType.String;

			column.SortMode = ( businessProperty.IsDate )
				? DevExpress.XtraGrid.ColumnSortMode.Default
				: DevExpress.XtraGrid.ColumnSortMode.Custom;

			column.Visible = false;

			column.Tag = businessProperty;

			return column;
		}

		/// <summary>
		/// Builds a read-only TextBlock template at runtime. Its binding path
		/// RowData.Row.ItemArray[index] reads the DataRow's value at that position, so index 2
		/// shows the third field. Seal makes the template immutable before it is assigned.
		/// </summary>
		private DataTemplate CreateCellTemplate( int index )
		{
			DataTemplate newCellTemplate = new DataTemplate();

			var factory = new FrameworkElementFactory( typeof( TextBlock ) );

			factory.SetValue( TextBlock.StyleProperty, _normalTextBlockCellStyle );

			factory.SetValue( TextBlock.PaddingProperty, new Thickness( 5, 2, 5, 2 ) );

			factory.SetValue( TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center );

			factory.SetValue( TextBlock.TextAlignmentProperty, TextAlignment.Left );

			factory.SetValue( TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis );

			factory.SetBinding( TextBlock.TextProperty, new System.Windows.Data.Binding( $"RowData.Row.ItemArray[{index}]" ) );

			newCellTemplate.VisualTree = factory;

			newCellTemplate.Seal();

			return newCellTemplate;
		}

		/// <summary>
		/// Same binding path as CreateCellTemplate, but the cell is a TextBox, so the user can type
		/// a quantity.
		/// </summary>
		private DataTemplate CreatePrintQuantityTemplate( int index )
		{
			DataTemplate newCellTemplate = new DataTemplate();

			var factory = new FrameworkElementFactory( typeof( TextBox ) );

			factory.SetValue( TextBox.StyleProperty, _normalTextBoxCellStyle );

			factory.SetBinding( TextBox.TextProperty, new System.Windows.Data.Binding( $"RowData.Row.ItemArray[{index}]" ) );

			newCellTemplate.VisualTree = factory;

			newCellTemplate.Seal();

			return newCellTemplate;
		}

		/// <summary>
		/// A user change to the visible columns reruns the available search with columnsChanged
		/// set, so newly shown columns are included. The flag stays false during the call, so
		/// columns rebuilt by the refresh do not re-enter this handler.
		/// </summary>
		private void AvailableResultsGridVisibleColumnsChanged( object sender, EventArgs e )
		{
			if ( _processChangesToColumnVisibility )
			{
				_processChangesToColumnVisibility = false;
				ViewModel.RefreshAvailableSearchResults( columnsChanged : true );
				_processChangesToColumnVisibility = true;
			}
		}

		private void SelectedResultsGridVisibleColumnsChanged( object sender, EventArgs e )
		{
			if ( _processChangesToColumnVisibility )
			{
				_processChangesToColumnVisibility = false;
				ViewModel.RefreshSelectedSearchResults();
				_processChangesToColumnVisibility = true;
			}
		}

		/// <summary>
		/// Key.Return and Key.Enter share the same value, so either name catches the Enter key.
		/// </summary>
		private void SearchInputTextBox_KeyDown( object sender, KeyEventArgs e )
		{
			// Execute search only if 
			// 1. The Enter key is hit and
			// 2. There is a saved search selected and
			// 3. There is some text in the search input box (which is validated in the execute command 
			//  .. and not here so we centralize code)
			if ( e.Key == Key.Return
			     && ViewModel.SelectedSearch != null )
			{
				ViewModel.ExecuteSearchCommand.Execute( null );
			}
		}

		/// <summary>
		/// Reloads the saved searches each time the list opens, so the list shows the current set.
		/// </summary>
		private void SearchesComboBox_DropDownOpened( object sender, EventArgs e )
		{
			ViewModel.RefreshSavedSearchesList();
		}

		/// <summary>
		/// Rewrites a top-level binary operator and the direct binary operands of a group. Deeper
		/// nested groups are left unchanged.
		/// </summary>
		private void UpdateTableViewCustomFilterDisplayText( object sender, CustomFilterDisplayTextEventArgs e )
		{
			if ( e.Value is DevExpress.Data.Filtering.BinaryOperator )
			{
				ReplaceCustomFilterOperandText( ( DevExpress.Data.Filtering.BinaryOperator ) e.Value );
			}
			else if ( e.Value is DevExpress.Data.Filtering.GroupOperator )
			{
				var groupItem = ( DevExpress.Data.Filtering.GroupOperator ) e.Value;

				foreach ( var item in ( List<DevExpress.Data.Filtering.CriteriaOperator> ) groupItem.Operands )
				{
					var subItem = item as DevExpress.Data.Filtering.BinaryOperator;
					if ( subItem != null )
					{
						ReplaceCustomFilterOperandText( subItem );
					}
				}
			}
		}

		/// <summary>
		/// Replaces every % in a string right operand with *; for example "ab%" becomes "ab*". The
		/// operand object itself is changed, not just its displayed text.
		/// </summary>
		private void ReplaceCustomFilterOperandText( DevExpress.Data.Filtering.BinaryOperator binaryOperator )
		{
			if ( binaryOperator.RightOperand is DevExpress.Data.Filtering.OperandValue )
			{
				DevExpress.Data.Filtering.OperandValue operandValue = ( DevExpress.Data.Filtering.OperandValue ) binaryOperator.RightOperand;
				if ( operandValue.Value is string )
				{
					operandValue.Value = ( ( string ) operandValue.Value ).Replace( "%", "*" );
				}
			}
		}

		/// <summary>
		/// Runs the available refresh once before subscribing, so the first results match the
		/// columns that are visible at load time.
		/// </summary>
		private void OnLoaded( object sender, RoutedEventArgs e )
		{
			AvailableResultsGridVisibleColumnsChanged( this, EventArgs.Empty );

			_visibleColumnsPropertyDescriptor.AddValueChanged( _searchResultsDxGrid.View, AvailableResultsGridVisibleColumnsChanged );

			_visibleColumnsPropertyDescriptor.AddValueChanged( _outputQueueDxGrid.View, SelectedResultsGridVisibleColumnsChanged );
		}

		/// <summary>
		/// Detaches both listeners, so loading the window again does not add duplicate
		/// subscriptions.
		/// </summary>
		private void OnUnLoaded( object sender, RoutedEventArgs args )
		{
			_visibleColumnsPropertyDescriptor.RemoveValueChanged( _searchResultsDxGrid.View, AvailableResultsGridVisibleColumnsChanged );

			_visibleColumnsPropertyDescriptor.RemoveValueChanged( _outputQueueDxGrid.View, SelectedResultsGridVisibleColumnsChanged );
		}

		/// <summary>
		/// Explicit interface member that forwards to Window.Owner.
		/// </summary>
		Window IMultiContextSelectionWindow.Owner
		{
			get
			{
				return Owner;
			}

			set
			{
				Owner = value;
			}
		}

		/// <summary>
		/// Forwards to Window.ShowDialog, which blocks until the window closes.
		/// </summary>
		bool? IMultiContextSelectionWindow.ShowDialog()
		{
			return ShowDialog();
		}

		#endregion Methods
	}
}
