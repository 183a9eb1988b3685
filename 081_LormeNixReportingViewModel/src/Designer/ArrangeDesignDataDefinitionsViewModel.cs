/*
 * Lets the user reorder a design report's data sources, and the data sets under each one, then
 * writes that order back to the report. The constructor groups each data set under the data source
 * its query names. It leaves out the internal data source and records which group holds each data
 * set, so a selected set can find its sibling list. The view reports the selection through
 * SelectedItemChangedCommand, and the up and down commands move that item within its own list and
 * then select it again. CommitChanges rebuilds both report collections in list order, appends the
 * internal source and set, and closes with true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Designer;
using static LormeNix.Reporting.ViewModel.Designer.DataSummaryUCViewModel;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class ArrangeDesignDataDefinitionsViewModel : BaseViewModel
	{

		#region Constructor
		/// <summary>
		/// A data set appears in Items only if its query names a listed data source, so sets of the
		/// internal source are not shown. Dictionary.Add throws if two listed data sets share a
		/// name.
		/// </summary>
		public ArrangeDesignDataDefinitionsViewModel(DesignReport designReport)
		{
			_designReport = designReport;
			_dataSourceItems = new ObservableCollection<DataSourceItem>();
			_dataSetNameToDataSourceMap = new Dictionary<string, DataSourceItem>();

			foreach (DesignDataSourceDefn dataSourceDefn in _designReport.DataSourceDefinitions)
            {
				string dataSourceName = dataSourceDefn.Name;
				// The internal data source is kept out of the list so it cannot be moved;
				// CommitChanges appends it after the others.
				if (dataSourceName != cInternalDataSourceName)
                {
					DataSourceItem item = new DataSourceItem();
					item.DataSourceName = dataSourceName;
					item.DataSetDefinitions = new ObservableCollection<DesignDataSetDefn>();
					foreach (DesignDataSetDefn dataSet in _designReport.DataSetDefinitions)
					{
						if (dataSet.Query.DataSourceName == dataSourceName)
						{
							item.DataSetDefinitions.Add(dataSet);
							// GetParentCollection uses this map to find the list that a selected
							// data set lives in.
							_dataSetNameToDataSourceMap.Add(dataSet.Name, item);
						}
					}
					_dataSourceItems.Add(item);
				}
            }

			OkCommand = new DelegateCommand(CommitChanges);
			MoveDataDefinitionUpCommand = new DelegateCommand(MoveDataDefinitionUp, CanMoveDataDefinitionUp);
			MoveDataDefinitionDownCommand = new DelegateCommand(MoveDataDefinitionDown, CanMoveDataDefinitionDown);
			SelectedItemChangedCommand = new DelegateCommand(SelectedItemChanged);
		}

		/// <summary>
		/// These are the names of the internal data source and data set that are hidden from the
		/// user and restored on commit.
		/// </summary>
		private const String cInternalDataSourceName = "ReportEngine";
		private const String cInternalDataSetName = "Context";

		private DesignReport _designReport;
		/// <summary>
		/// This holds either a DataSourceItem or a DesignDataSetDefn, as passed in by
		/// SelectedItemChanged; both move commands act on it.
		/// </summary>
		private Object _selectedItem;
		private IList _selectedItems;
		private ObservableCollection<DataSummaryUCViewModel.DataSourceItem> _dataSourceItems;
		private Dictionary<String, DataSummaryUCViewModel.DataSourceItem> _dataSetNameToDataSourceMap;
		#endregion

		public ObservableCollection<DataSummaryUCViewModel.DataSourceItem> Items
		{
			get { return _dataSourceItems; }
		}

		public IList SelectedItems
		{
			get
			{
				return _selectedItems;
			}
			set
			{
				if (_selectedItems != value)
				{
					_selectedItems = value;
					OnPropertyChanged(nameof(SelectedItems));
				}
			}
		}

		#region Command properties
		public ICommand OkCommand
		{
			get;
			private set;
		}

		public ICommand MoveDataDefinitionUpCommand
		{
			get;
			private set;
		}

		public ICommand MoveDataDefinitionDownCommand
		{
			get;
			private set;
		}

		public ICommand SelectedItemChangedCommand
		{
			get;
			private set;
		}
		#endregion Command properties

		#region Command implementations
		/// <summary>
		/// The old data sources are copied before the new collections are built, because each list
		/// entry is matched by name against that copy. For example, Items [B with set b1, A with
		/// sets a1 and a2] gives sources B, A, then the internal one, and sets b1, a1, a2, then the
		/// internal set.
		/// </summary>
		private void CommitChanges(object parameter)
		{
			List<DesignDataSourceDefn> originalDataSources = new List<DesignDataSourceDefn>(_designReport.DataSourceDefinitions);
			DataSourcesDefn rdlDataSources = _designReport.CreateRDLDataSourceDefinitions();

			DesignDataSourceDefinitions dataSources = new DesignDataSourceDefinitions(_designReport, rdlDataSources);
			DataSetsDefn rdlDataSetDefinitions = _designReport.CreateRDLDataSetDefinitions();

			DesignDataSetDefinitions dataSetDefinitions = new DesignDataSetDefinitions(_designReport, rdlDataSetDefinitions);
			foreach (DataSourceItem item in Items)
			{
				foreach (DesignDataSourceDefn originalDesignDefn in originalDataSources)
				{
					if (originalDesignDefn.Name == item.DataSourceName)
					{
						dataSources.Add(originalDesignDefn);
						foreach (DesignDataSetDefn dataSet in item.DataSetDefinitions)
							dataSetDefinitions.Add(dataSet);
						// Only the first source with a matching name is taken, so its data sets
						// are added once.
						break;
					}
				}
			}

			// Always add the reportengine internal data source and definition back in
			DesignDataSourceDefn internalDataSource;
			// The internal source is looked up on the existing report collection and is added only
			// if it is found.
			_designReport.DataSourceDefinitions.TryGetNamedDataSource(cInternalDataSourceName, out internalDataSource);
			if (internalDataSource != null)
			{
				dataSources.Add(internalDataSource);
			}

			DesignDataSetDefn internalDataSet;
			_designReport.DataSetDefinitions.TryGetByName(cInternalDataSetName, out internalDataSet);
			if (internalDataSet != null)
			{
				dataSetDefinitions.Add(internalDataSet);
			}

			// If its a report block then we need to remove the sample data
			if (_designReport.IsReportBlock)
            {
				foreach (DesignDataSourceDefn dataSource in dataSources)
                {
					// The collection's ContextController is the one source whose context data is
					// kept.
					if (dataSource != dataSources.ContextController)
						dataSource.ClearContextData();
                }
            }
			// The report's collections are replaced only after both new ones are fully filled.
			_designReport.DataSourceDefinitions = dataSources;
			_designReport.DataSetDefinitions = dataSetDefinitions;

			Close(true);
		}

		/// <summary>
		/// This returns true only when the selection has a parent list and is not at index 0 in it.
		/// </summary>
		private bool CanMoveDataDefinitionUp(Object parameter)
		{
			if (_selectedItem != null)
			{
				IList parentItems = GetParentCollection(_selectedItem);
				if (parentItems != null)
					return parentItems.IndexOf(_selectedItem) > 0;
			}
			return false;
		}

		private void MoveDataDefinitionUp(Object parameter)
		{
			Object previousSelection = _selectedItem;

			if (_selectedItem != null)
			{
				IList parentItems = GetParentCollection(_selectedItem);
				if (parentItems != null)
					MoveUp(_selectedItem, parentItems);
			}
			// The moved item is selected again so the view's selection follows it to its new
			// place.
			UpdateSelection(previousSelection);
		}

		/// <summary>
		/// The item is removed and then inserted one place earlier. For [a,b,c] with c selected,
		/// index 2 gives [a,b] and then [a,c,b].
		/// </summary>
		private void MoveUp(object item, IList collection)
		{
			int index = collection.IndexOf(item);
			if (index > 0)
			{
				collection.RemoveAt(index);
				collection.Insert(index - 1, item);
			}
		}

		/// <summary>
		/// In a list of three, index 2 equals lastItemPosition, so moving down is refused for the
		/// last item.
		/// </summary>
		private bool CanMoveDataDefinitionDown(Object parameter)
		{
			if (_selectedItem != null)
			{
				IList parentItems = GetParentCollection(_selectedItem);
				if (parentItems != null)
				{
					int lastItemPosition = parentItems.Count - 1;
					return parentItems.IndexOf(_selectedItem) < lastItemPosition;
				}
			}
			return false;
		}

		private void MoveDataDefinitionDown(Object parameter)
		{
			Object previousSelection = _selectedItem;
			if (_selectedItem != null)
			{
				IList parentItems = GetParentCollection(_selectedItem);
				if (parentItems != null)
					MoveDown(_selectedItem, parentItems);
			}
			UpdateSelection(previousSelection);
		}

		/// <summary>
		/// The item is removed and then inserted one place later. For [a,b,c] with a selected,
		/// index 0 gives [b,c] and then [b,a,c].
		/// </summary>
		private void MoveDown(object item, IList collection)
		{
			int index = collection.IndexOf(item);
			if (index < collection.Count - 1)
			{
				collection.RemoveAt(index);
				collection.Insert(index + 1, item);
			}
		}

		/// <summary>
		/// A data source belongs to the top-level list, and a data set belongs to its group's list,
		/// found by name. Anything else gives null, which disables both move commands.
		/// </summary>
		private IList GetParentCollection(Object item)
		{
			if (item is DataSummaryUCViewModel.DataSourceItem)
				return _dataSourceItems;

			DesignDataSetDefn setDef = item as DesignDataSetDefn;
			DataSummaryUCViewModel.DataSourceItem parentItem;
			if (setDef != null && _dataSetNameToDataSourceMap.TryGetValue(setDef.Name, out parentItem))
				return parentItem.DataSetDefinitions;

			return null;
		}

		/// <summary>
		/// A new list is assigned each time, so the reference changes and SelectedItems raises its
		/// change notification. A null item gives an empty selection.
		/// </summary>
		private void UpdateSelection(Object itemToSelect)
		{
			List<Object> selections = new List<object>();
			if (itemToSelect != null)
				selections.Add(itemToSelect);
			SelectedItems = selections;
			_selectedItem = itemToSelect;

		}

		/// <summary>
		/// The view's current selection becomes the item that the move commands and their
		/// CanExecute checks use.
		/// </summary>
		private void SelectedItemChanged(object parameter)
		{
			_selectedItem = parameter;
		}
        #endregion Command implementations

    }
}
