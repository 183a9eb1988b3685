using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shared
{
	/// <summary>
	/// The delivery tab of a transaction or structure, which the shell's view mapper places. Its markup is not among the
	/// part's files: a view with no content of its own stands in, holding its view model (set by the container) as its
	/// data context, so that the tab loads.
	/// </summary>
	public class DeliveryTab : UserControl
	{
		[Dependency]
		public DeliveryTabViewModel ViewModel
		{
			get { return (DeliveryTabViewModel)DataContext; }
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
