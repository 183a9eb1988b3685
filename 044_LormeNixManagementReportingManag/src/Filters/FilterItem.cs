/*
 * One selectable entry in a filter checklist: its name is fixed at construction, and IsSelected
 * raises a change notification only when its value actually changes.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
	public class FilterItem : ObservableObject
	{
		private string _name;
		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected; 
			}
			set
			{
				if (value != _isSelected)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}
		public string Name 
		{ 
			get 
			{ 
				return _name; 
			} 
		}

		public FilterItem(string name, bool isSelected)
    {
      _name = name;
      _isSelected = isSelected;
    }
	}
}
