/*
 * WPF user control that exposes a bindable PricingModel dependency property and a ViewModel
 * property backed by its DataContext, so the XAML's bindings resolve against whatever view model
 * is assigned.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.ProjectManagement.BusinessEntities;


namespace LormeNix.Projects.UI.Shared
{
	/// <summary>
	/// Interaction logic for ItemPricingDetailsUC.xaml
	/// </summary>
	public partial class ItemPricingDetailsUC : UserControl
	{
		public static readonly DependencyProperty PricingModelProperty =
			DependencyProperty.Register(nameof(PricingModel), typeof(ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingWrapper), typeof(ItemPricingDetailsUC));

		public int PricingModel
		{
			get { return (int)GetValue(PricingModelProperty); }
			set { SetValue(PricingModelProperty, value); }
		}

		#region Constructor

		public ItemPricingDetailsUC()
		{
			// Builds the child elements declared in the XAML, so they exist before anything uses
			// them.
			InitializeComponent();
		}

		#endregion

 
		#region Properties
		public ItemPricingDetailsUCViewModel ViewModel
		{
			// Throws InvalidCastException if DataContext holds another type, and returns null when
			// none is set.
			get { return (ItemPricingDetailsUCViewModel)this.DataContext; }
			set
			{
				if (value != this.DataContext)
				{
					// DataContext is inherited by child elements, so the new view model becomes
					// their binding source too.
					this.DataContext = value;
				}
			}
		}
		#endregion
	}
}
