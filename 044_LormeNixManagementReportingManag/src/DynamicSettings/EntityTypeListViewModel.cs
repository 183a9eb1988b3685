using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;

using LormeNix.Foundation.UI.ViewModel;
using LormeNix.EntityTypes;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// Dialog view model: the tree's selected rows feed SelectedNodes, and a check box click
	/// toggles all of them together.
	/// </summary>
	public class EntityTypeListViewModel : EmptyViewModel 
	{
		private ObservableCollection<DisplayEntityType> _selectedNodes = new ObservableCollection<DisplayEntityType>();
		private EntityTypeList _entityTypeList;
		private readonly DelegateCommand _okCommand;
		readonly DelegateCommand<bool?> _toggleSelectedCommand;

		/// <summary>The entity type list shown in the dialog</summary>
		public EntityTypeList EntityTypeList
		{
			get { return _entityTypeList; }
		}

		/// <summary>
		/// The list of selected nodes in the current dialog
		/// </summary>
		public ObservableCollection<DisplayEntityType> SelectedNodes
		{
			get { return _selectedNodes; }
		}

		/// <summary>
		/// Command for pressing OK button
		/// </summary>
		public System.Windows.Input.ICommand OkCommand
		{
			get { return _okCommand; }
		}

		/// <summary>Toggle IsSelected</summary>
		public System.Windows.Input.ICommand ToggleSelectedCommand
		{
			get { return _toggleSelectedCommand; }
		}

		/// <summary>
		/// Standard Ctor
		/// </summary>
		public EntityTypeListViewModel(EntityTypeList entityTypeList)
		{
			_entityTypeList = entityTypeList;
			_okCommand = new DelegateCommand(OnOK);
			_toggleSelectedCommand = new DelegateCommand<bool?>(ToggleIsSelected);
		}

		/// <summary>
		/// Command that takes selected binding items and close the dialog.
		/// </summary>
		private void OnOK()
		{
			OnRequestClose(true);
		}

		/// <summary>
		/// Toggles the selection state of the selected items. A selected usage category toggles all of its entity types; entity types whose usage category is also selected are left to that category.
		/// </summary>
		/// <param name="previousValue">The previous value to be used when determining the new value. This is used when checkboxes are in a three-value selection situation.</param>
		private void ToggleIsSelected(Nullable<bool> previousValue)
		{
			// A mixed state counts as unselected, so clicking a mixed box selects everything.
			if(!previousValue.HasValue)
			{
				previousValue = false;
			}

			bool isSelectedNewValue = !previousValue.Value;

			// First pass sets whole categories so the second pass can skip leaves whose category
			// already decided their state.
			List<EntityTypeUsageCategory> excludeUsageCats = new List<EntityTypeUsageCategory>();
			foreach (DisplayEntityType etItem in _selectedNodes)
			{
				if (etItem.IsUsageCategory == true)
				{
					excludeUsageCats.Add(etItem.UsageCategory);
					foreach(DisplayEntityType childEntityType in etItem.Children)
						childEntityType.IsSelected = isSelectedNewValue;
				}
			}
			foreach (DisplayEntityType etItem in _selectedNodes)
			{
				if ((etItem.IsUsageCategory == false) && !excludeUsageCats.Contains(etItem.UsageCategory))
				{
					etItem.IsSelected = isSelectedNewValue;
				}
			}
			// Categories are recomputed last, after every leaf has its new value.
			_entityTypeList.UpdateUsageCategoryState();
		}
	}
}
