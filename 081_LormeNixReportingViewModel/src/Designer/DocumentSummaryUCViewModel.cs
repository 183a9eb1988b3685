/*
 * Keeps the document summary panel in step with the designer. It exposes the current report as the
 * first entry of a root list. It copies the selection manager's current selections into
 * SelectedItems and hands selections made in the view back to that manager. The constructor copies
 * the existing selection first and then subscribes to SelectionChanged, so the designer and its
 * SelectionManager must already exist. Setting DesignReport rebuilds the root list and raises
 * change notices, and the three page commands are built lazily from the designer's own command
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class DocumentSummaryUCViewModel : BaseViewModel
	{
	
		#region Fields

		DesignerMainViewModel _designerMainViewModel;
		/// <summary>
		/// The collection instance is created once and only cleared and refilled, so bindings to
		/// RootItems stay attached across report changes.
		/// </summary>
		ObservableCollection<BaseDesignItem> _rootItems;
		DesignReport _designReport;
		/// <summary>
		/// A copy of the selection manager's CurrentSelections, replaced by a new list on each
		/// refresh.
		/// </summary>
		List<object> _selectedItems;

		ICommand _newReportPageCommand;
		ICommand _arrangeReportPagesCommand;
		ICommand _deleteReportPageCommand;

		#endregion

		#region Constructors
		public DocumentSummaryUCViewModel(DesignerMainViewModel designerMainViewModel)
		{
			_rootItems = new ObservableCollection<BaseDesignItem>();
			_designerMainViewModel = designerMainViewModel;
			// Copy the selection before subscribing, so the panel starts with whatever is already
			// selected and later changes arrive through OnSelectionChanged.
			RefreshSelectedItems();
			_designerMainViewModel.SelectionManager.SelectionChanged += OnSelectionChanged;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// <value>
		/// gets DesignerMainViewModel
		/// </value>
		/// </summary>
		public DesignerMainViewModel DesignerMainViewModel
		{
			get { return _designerMainViewModel; }
		}
		
		/// <summary>
		/// <value>
		/// gets RootItems
		/// </value>
		/// </summary>
		public ObservableCollection<BaseDesignItem> RootItems
		{
			get { return _rootItems; }
		}
		
		/// <summary>
		/// <value>
		/// sets or gets DesignReport
		/// </value>
		/// </summary>
		public DesignReport DesignReport
		{
			get { return _designReport; }
			set
			{
				// Assigning the report that is already set skips the rebuild and both
				// notifications.
				if (_designReport != value)
				{
					_designReport = value;
					UpdateRootItems();
					// IsPagingAllowed reads the designer's DesignReport rather than this field,
					// but it is re-announced here whenever the panel's report changes.
					OnPropertyChanged("IsPagingAllowed");
					OnPropertyChanged("DesignReport");
				}
			}
		}

		public bool IsPagingAllowed
		{
			get
			{
				// Paging is allowed when there is no designer, when the designer has no report, or
				// when its report is not a report block; for a report block this returns false.
				return _designerMainViewModel == null || _designerMainViewModel.DesignReport == null || !_designerMainViewModel.DesignReport.IsReportBlock;
			}
		}

		/// <summary>
		/// <value>
		/// sets or gets SelectedItems
		/// </value>
		/// </summary>
		public IList<object> SelectedItems
		{
			get { return _selectedItems; }
			set
			{
				// Every assignment turns off insert mode, including ones that are ignored below.
				DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
				// The value is already typed as IList<object>, so this only guards against null.
				var items = value as IList<object>;
				if (items != null)
				{
					// Double-click in tree view casues selection changed to be called one extra time after
					// the double-click had already eventually selected one item.  This causes that already
					// selected item to be ignored.
					if (items.Count == 1 && items[0] == null)
						return;
					
					// Each element is cast to VisualDesignItem. The backing _selectedItems is not
					// assigned here, and the getter returns only what RefreshSelectedItems last
					// copied.
					IEnumerable<VisualDesignItem> temItems = items.Cast<VisualDesignItem>();
					DesignerMainViewModel.SelectionManager.SelectItems(temItems);
					DesignerMainViewModel.BringSelectionIntoView();
				}
			}
		}

		public ICommand NewReportPageCommand
		{
			get
			{
				// Created on first read and then reused, so every binding gets the same command
				// instance.
				if (_newReportPageCommand == null)
				{
					_newReportPageCommand = new DesignerMainViewModel.NewReportPageCmd(DesignerMainViewModel);
				}
				return _newReportPageCommand;
			} 
		}

		public ICommand ArrangeReportPagesCommand
		{
			get
			{
				if (_arrangeReportPagesCommand == null)
				{
					_arrangeReportPagesCommand = new DesignerMainViewModel.ArrangeReportPagesCmd(DesignerMainViewModel);
				}
				return _arrangeReportPagesCommand;
			}
		}

		public ICommand DeleteReportPageCommand
		{
			get
			{
				if (_deleteReportPageCommand == null)
				{
					_deleteReportPageCommand = new DesignerMainViewModel.DeleteReportPageCmd(DesignerMainViewModel);
				}
				return _deleteReportPageCommand;
			}
		}

		#endregion

		#region Non-Public Methods

		internal void UpdateRootItems()
		{
			// With no report the list ends empty, with a report block it holds just the report,
			// and otherwise it holds the report followed by a null entry.
			_rootItems.Clear();

			if (_designReport != null)
			{
				_rootItems.Add(_designReport);
				
				if (!_designReport.IsReportBlock)
					_rootItems.Add(null);
			}
		}

		#endregion

		private void RefreshSelectedItems()
		{
			// A fresh list is built each time, so lists handed out earlier are not changed in
			// place.
			_selectedItems = new List<object>();
			List<VisualDesignItem> vdis = _designerMainViewModel.SelectionManager.CurrentSelections;
			if (vdis != null) {
				foreach (var vdi in vdis) {
					_selectedItems.Add(vdi);
				}
			}
		}
	
		private void OnSelectionChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes to any other selection manager property are ignored.
			if (e.PropertyName == "CurrentSelections") {
				RefreshSelectedItems();
				OnPropertyChanged("SelectedItems");
			}
		}

	}
}
