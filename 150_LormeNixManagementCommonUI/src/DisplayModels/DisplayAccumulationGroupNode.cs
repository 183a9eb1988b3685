/*
 * Abstract base for accumulation group tree nodes, holding a name plus selection and expansion
 * flags; every setter goes through ObservableObject's Set so changes can be observed.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public abstract class DisplayAccumulationGroupNode : ObservableObject
	{
		private string _name;
		private bool _isSelected;
		private bool _isExpanded;

		protected DisplayAccumulationGroupNode(string name)
		{
			_name = name;
		}
		
		public string Name
		{
			get => _name;
			set => Set(ref _name, value);
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => Set(ref _isSelected, value);
		}

		public bool IsExpanded
		{
			get => _isExpanded;
			set => Set(ref _isExpanded, value);
		}
	}
}
