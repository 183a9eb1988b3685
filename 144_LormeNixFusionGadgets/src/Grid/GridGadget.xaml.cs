namespace LormeNix.Fusion.Gadgets.Grid
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Editors.ExpressionEditor;
	using DevExpress.Xpf.ExpressionEditor;
	using DevExpress.Xpf.Grid;

	using LormeNix.Common.BusinessEntities.FilterConfiguration;
	using LormeNix.Common.UI.FilterConfiguration;
	using LormeNix.Common.UI.Interfaces;
	using LormeNix.Common.UI.Services;

	/// <summary>
	/// Interaction logic for GridGadget.xaml
	/// </summary>
	public partial class GridGadget : UserControl, IGridGadget, ICustomizationControlPersister
	{
		#region Private variable

		private CustomizationControlService _customizationService;

		private int _formatConditionChangeCounter;
		
		#endregion

		#region Constructors

		public GridGadget()
		{
			this.InitializeComponent();
			_tableView.FormatConditions.CollectionChanged += TableView_FormatConditions_CollectionChanged;
		}

		#endregion

		#region Properties

		private CustomizationControlService CustomizationService
		{
			get
			{
				if (_customizationService == null)
				{
					_customizationService = new CustomizationControlService(this);
				}

				return _customizationService;
			}
		}

		public GridGadgetViewModel ViewModel
		{
			get
			{
				return (GridGadgetViewModel)this.DataContext;
			}
			set
			{
				if (this.DataContext != value)
				{
					this.DataContext = value;
				}
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Persists the customization controls by entity.
		/// </summary>
		public void PersistCustomizationControlsByEntity()
		{
			UserSelectedGadget settings = this.ViewModel.Settings;

			// Nothing is saved when the grid has no columns, so an empty grid cannot replace a
			// stored layout.
			if (settings != null && settings.Id != Guid.Empty && _resultGrid.Columns.Count > 0)
			{
				this.CustomizationService.SaveCustomizations(_resultGrid, settings.Id, default(Guid?), true);
				this.CacheGridSelections(settings, this._resultGrid);
			}
		}

		private void LoadGridSelections(UserSelectedGadget gadget, GridControl grid)
		{
			if (grid != null)
			{
				grid.UnselectAll();
				if (gadget != null)
				{
					// TopRowIndex comes from the value that CacheGridSelections stored for this
					// gadget when customizations were last persisted.
					grid.View.TopRowIndex = gadget.ScrollPosition;
				}
			}
		}

		private void CacheGridSelections(UserSelectedGadget gadget, GridControl grid)
		{
			if (gadget != null && grid != null)
			{
				gadget.ScrollPosition = grid.View.TopRowIndex;
			}
		}

        /// <summary>
        /// Restores the customization controls by entity.
        /// </summary>
        public void RestoreCustomizationControlsByEntity()
		{
            UserSelectedGadget entity = this.ViewModel.Settings;
            if (entity != null && entity.Id != Guid.Empty)
            {
                this.CustomizationService.LoadCustomizationControlSettings(
                    entity.Id, this._resultGrid, entity.QueryModelId);

                // When loading the grid, clear the selection and restore the scroll position.
                _resultGrid.Dispatcher.BeginInvoke(new Action(() => 
                {
                    this.LoadGridSelections(entity, this._resultGrid);
                }),
                    System.Windows.Threading.DispatcherPriority.Input);   
            }
		}

        /// <summary>
        /// Caches the customization controls by entity.
        /// </summary>
        public void CacheCustomizationControlsByEntity()
		{
            UserSelectedGadget entity = this.ViewModel.Settings;
            if (entity != null && entity.Id != Guid.Empty)
            {
                // Set to -1 so the next format-condition change brings the counter back to 0, and
                // the save it triggers passes false as the last flag; only later changes pass
                // true.
                _formatConditionChangeCounter = -1;

				this.CustomizationService.CacheCustomizationControlSettings(
                    entity.Id, this._resultGrid, entity.QueryModelId);
            }
		}

		public void EndEdit()
		{
			if (_tableView.IsEditing)
			{
				_tableView.CommitEditing();
			}
		}

		/// <summary>
		/// Handles the mouse button down on an editable column. Ensures the user clicked
		/// on a selected row. The selection is removed when the mouse goes down so the
		/// cell isn't active yet.
		/// </summary>
		public void EditableColumn_PreviewMouseLeftButtonDown(UIElement uiElement)
		{
			// The handles are captured now because the selection is cleared while the mouse is
			// down.
			var selectedItems = _resultGrid.GetSelectedRowHandles();

			if (uiElement != null && selectedItems != null)
			{
				MouseButtonEventHandler handler = null;

				// Add one-time event handler for preview mouse button left up.
				handler = new MouseButtonEventHandler((s, o) => {
					Array.ForEach(selectedItems, new Action<int>(i => _resultGrid.SelectItem(i)));

					// Remove this event handler as soon as we have executed.
					uiElement.PreviewMouseLeftButtonUp -= handler;

					// If more than one rows are selected show editor because it gets hidden.
					if (selectedItems.Length > 1)
					{
						if (!this.ViewModel.IsEditingCell)
						{
							_tableView.ShowEditor();
						}
					}
				});
				uiElement.PreviewMouseLeftButtonUp += handler;
			}
		}

		public void ResetGridColumns(List<GridColumn> gridColumns, List<GridSummaryItem> groupSummaries, List<GridSummaryItem> totalSummaries)
		{
			try
			{
				// BeginInit and BeginDataUpdate hold off layout and data refresh until the full
				// column and summary sets are in place; the finally block always ends both, in
				// reverse order, so an exception cannot leave the grid frozen.
				this._resultGrid.BeginInit();
				this._resultGrid.BeginDataUpdate();

				this._resultGrid.Columns.Clear();
				foreach (var gc in gridColumns)
				{
					this._resultGrid.Columns.Add(gc);
				}

				this._resultGrid.GroupSummary.Clear();
				foreach (var gsi in groupSummaries)
				{
					this._resultGrid.GroupSummary.Add(gsi);
				}

				this._resultGrid.TotalSummary.Clear();
				foreach (var tsi in totalSummaries)
				{
					this._resultGrid.TotalSummary.Add(tsi);
				}
			}
			finally
			{
				this._resultGrid.EndDataUpdate();
				this._resultGrid.EndInit();
			}
		}

		public void Cleanup()
		{
			// Unhooks the handler added in the constructor and drops the data source; call this
			// when the gadget is discarded.
			_tableView.FormatConditions.CollectionChanged -= TableView_FormatConditions_CollectionChanged;
			_resultGrid.ItemsSource = null;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles enterkey to tab through editors.
		/// Special case for MultilineText enabled text editors.
		/// </summary>
		///
		/// <remarks>
		/// This works for new editor value (the way it previously works 22.1.7 version and lower).
		/// This is not working for existing display name edit.
		/// </remarks>
		///
		/// <note type="hack">
		/// If shift key is also pressed then move the focus to the previous row.
		/// </note>
		private void TableView_KeyUp(object sender, KeyEventArgs e)
		{
			var editor = this._tableView.ActiveEditor as TextEdit;

			// A TextEdit tagged "AcceptsAltReturn" takes Alt+Enter as a line break instead of a
			// move to the next row; it returns early so the Enter handling below does not run.
			if (editor != null && editor.Tag as string == "AcceptsAltReturn" && e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
			{
				if (e.Key == Key.Return || e.SystemKey == Key.Return)
				{
					var caretIndex = editor.CaretIndex;
					var value = editor.Text;

					if (editor.SelectionLength > 0)
					{
						// Selected text is removed first so the new line replaces it, as typed
						// text would.
						value = value.Remove(editor.SelectionStart, editor.SelectionLength);
						caretIndex = editor.SelectionStart;
					}

					editor.Text = value.Insert(caretIndex, Environment.NewLine);
					// The caret ends up just past the inserted line break, so it moves on by the
					// length of Environment.NewLine (two characters on Windows).
					editor.CaretIndex = caretIndex + Environment.NewLine.Length;
					return;
				}
			}

			if (e.Key == Key.Return || e.Key == Key.Return)
			{
				// The editor is closed before the move so its value is committed to the current
				// row.
				this._tableView.CloseEditor();
				
				if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
				{
					this._tableView.MovePrevRow();
				}
				else
				{
					this._tableView.MoveNextRow();
				}

				var focusedRowHandle = this._tableView.FocusedRowHandle;

				// If the row reached is not selected, the selection is reduced to that row so
				// editing and selection stay on the same row.
				if (!this._tableView.IsRowSelected(focusedRowHandle))
				{
					this._resultGrid.UnselectAll();
					this._resultGrid.SelectItem(focusedRowHandle);
				}

				this._tableView.ShowEditor();
			}
		}

		/// <remarks>
		/// In case editing the date time editor throws an exception upon editor showing,
		/// the showing editor progress will be canceled, so there's not chance for deadlock to occur,
		/// because the editor does not get into a semi-initialized state.
		///
		/// This is a copy of a DevExpress bug workaround.
		///
		/// The reject changes did not work because of this fix, so the editor is no
		/// longer getting into bad state, because editing is prevented.
		/// </remarks>
		private void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			// Cells in the new-item row are left as the grid decides. Elsewhere, a column without
			// BusinessPropertyGridColumnData in its Tag is never editable.
			if (this.ViewModel != null && e.RowHandle != DataControlBase.NewItemRowHandle)
			{
				var cancel = true;
				var columnData = e.Column.Tag as LormeNix.Common.UI.FilterConfiguration.BusinessPropertyGridColumnData;

				if (columnData != null)
				{
					cancel = !this.ViewModel.CanEdit(columnData.Column);
					// IsEditingCell is set here only when the column is tagged; the HiddenEditor
					// handler clears it again.
					this.ViewModel.IsEditingCell = !cancel;
				}

				e.Cancel = cancel;
			}
		}

		/// <remarks>
		/// This method is invoked whenever the grid's table view handles editing (or edit).
		///
		/// This code snippet selects the edited value.
		/// </remarks>
		private void TableView_ShownEditor(object sender, EditorEventArgs e)
		{
            IBaseEdit editor = e.Editor;
			var editorToProcess = editor as TextEdit;

			if (editorToProcess != null)
			{
				// The editor's template may hold an inner "PART_Editor" TextEdit; if it does, that
				// is the one whose text gets selected.
				var textEdit = editorToProcess.EditTemplate.FindName("PART_Editor", editorToProcess) as TextEdit;

				if (textEdit != null)
				{
					editorToProcess = textEdit;
				}

				// Move the select all invocation an event later to avoid being overwritten by any other process.
				this.Dispatcher.BeginInvoke(
					new Action(() =>
					{
						editorToProcess.SelectAll();
					}));
			}
		}

		/// <remarks>
		/// Added ability to turn Total Summary on/off for selected columns.
		/// </remarks>
		private void TableView_ShowGridPopupMenu(object sender, GridMenuEventArgs e)
		{
			if (e.MenuInfo.Column != null)
			{
				_columnTotal.IsChecked = e.MenuInfo.Column.HasTotalSummaries;

				var column = e.MenuInfo.Column.Tag as BusinessPropertyGridColumnData;

				if (column != null)
				{
					// Totals can only be switched on for numeric properties. If the column has no
					// BusinessPropertyGridColumnData, IsEnabled keeps whatever it was set to last.
					_columnTotal.IsEnabled = column.Property.IsNumeric;
				}
			}
		}

		private void TableView_HiddenEditor(object sender, EditorEventArgs e)
		{
			if (this.ViewModel != null)
			{
				this.ViewModel.IsEditingCell = false;
			}
		}
		#endregion

		private void OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
		{
			if (sender is GridControl)
			{
				// The grid's own copy is replaced: e.Handled stops it, and the clipboard gets a
				// tab-separated header line followed by one line for each selected data row.
				Clipboard.Clear();
				Clipboard.SetDataObject(this.GetData((GridControl)sender));
				e.Handled = true;
			}
		}

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="gridControl">The grid control.</param>
		private string GetData(GridControl gridControl)
		{
			List<string> linesData = new List<string>();
			// Columns are ordered by VisibleIndex so each copied cell lines up under its header.
			var visibleColumns = gridControl.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

			foreach (int handle in gridControl.GetSelectedRowHandles())
			{
				// Group rows have negative handles, so only handles of 0 or more are copied.
				if (handle > -1)   // Skip group rows.
				{
					List<string> data = new List<string>();
					foreach (var column in visibleColumns)
					{
						string text = string.Empty;
						object obj = gridControl.GetCellDisplayText(handle, column);

						if (obj is DateTime)
						{
							DateTime datetime = (DateTime)obj;
							// If it's a pure date, use the date; otherwise use the time.
							if (datetime.TimeOfDay == TimeSpan.Zero)
							{
								text = datetime.ToShortDateString();
							}
							else
							{
								text = datetime.ToShortTimeString();
							}
						}
						else if (obj != null)
						{
							text = obj.ToString();
						}

						data.Add(text);
					}

					linesData.Add(string.Join("\t", data));
				}
			}

			// When no data rows are selected, the result is the header line followed by one
			// trailing line break.
			return string.Join("\t", visibleColumns.Select(c => c.HeaderCaption as string)) +
				Environment.NewLine + string.Join(Environment.NewLine, linesData);
		}

		private void TableView_FormatConditions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var settings = this.ViewModel.Settings;

			if (settings != null && settings.Id != Guid.Empty)
			{
				// The first change after caching leaves the counter at 0 and saves with false;
				// each change after that saves with true.
				_formatConditionChangeCounter++;

				this.CustomizationService.SaveCustomizations(
					_resultGrid, settings.Id, settings.QueryModelId, (_formatConditionChangeCounter > 0));
			}
		}

		/// <summary>
		/// This method handles client side identified expression created value.
		/// When the expression editor closes, the column's expression is passed to the view model.
		/// </summary>
		private void TableView_UnboundExpressionEditorCreated(object sender, UnboundExpressionEditorEventArgs e)
		{
			RoutedEventHandler handler = null;

			// The expression is read once the editor unloads, which happens after it closes, so
			// the column's final UnboundExpression goes to the view model; the handler removes
			// itself on first run.
			handler = new RoutedEventHandler((o, a) =>
			{
				var editor = o as ExpressionEditorControl;

				if (editor != null)
				{
					editor.Unloaded -= handler;
					this.ViewModel.UpdateCalculatedValue(e.Column.FieldName, e.Column.UnboundExpression);
				}
			});

			e.ExpressionEditorControl.Unloaded += handler;
		}
	}
}
