using System;
using System.Collections.ObjectModel;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// An accumulation group of the tree: its report group ids and its application categories, each
	/// of which points back at the group while it is in it.
	/// </summary>
	public sealed class DisplayAccumulationGroupSetting : DisplayAccumulationGroupNode
	{
		private readonly ObservableCollection<DisplayAccumulationGroupAppCat> _applicationCategories = new ObservableCollection<DisplayAccumulationGroupAppCat>();

		public DisplayAccumulationGroupSetting(string name) : base(name)
		{
		}

		public Guid ReportGroupId { get; set; }

		public Guid ReportGroupItemSettingsId { get; set; }

		public ObservableCollection<DisplayAccumulationGroupAppCat> ApplicationCategories
		{
			get => _applicationCategories;
		}

		public void AddApplicationCategory(DisplayAccumulationGroupAppCat appCat)
		{
			appCat.ParentGroup = this;
			_applicationCategories.Add(appCat);
		}

		public void RemoveApplicationCategory(DisplayAccumulationGroupAppCat appCat)
		{
			if (_applicationCategories.Remove(appCat))
			{
				appCat.ParentGroup = null;
			}
		}

		public void RemoveAllApplicationCategories()
		{
			foreach (var appCat in _applicationCategories)
			{
				appCat.ParentGroup = null;
			}
			_applicationCategories.Clear();
		}

		public void UnselectAllApplicationCategories()
		{
			foreach (var appCat in _applicationCategories)
			{
				appCat.IsSelected = false;
			}
		}
	}
}
