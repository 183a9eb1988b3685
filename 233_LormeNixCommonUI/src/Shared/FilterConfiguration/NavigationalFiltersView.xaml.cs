/*
 * Window shell whose ViewModel property is filled by Unity property injection. The setter writes
 * the NavigationalFiltersViewModel into DataContext only when it differs, and the getter casts
 * DataContext back, throwing if it holds another type.
 */
using System.Windows;
using Unity;

using LormeNix.Common.UI.Utility;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
	/// <summary>
	/// Interaction logic for NavigationalFiltersView.xaml
	/// </summary>
	public partial class NavigationalFiltersView : Window
	{
		#region Constructors
		public NavigationalFiltersView ()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Dependency Properties
		[Dependency]
		public NavigationalFiltersViewModel ViewModel
		{
			get
			{
				return (NavigationalFiltersViewModel)this.DataContext;
			}
			set
			{
				if (value != this.DataContext)
				{
					this.DataContext = value;
				}
			}
		}		
		#endregion

	}
}
