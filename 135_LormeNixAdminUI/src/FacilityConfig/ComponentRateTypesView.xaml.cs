namespace LormeNix.Admin.UI.FacilityConfig
{
	using LormeNix.Foundation.Utilities.Extensions;
	using System.Windows.Controls;

	using LormeNix.Foundation.UI.Attributes;
	using Unity;

	/// <summary>
	/// Interaction logic for ComponentRateTypesView.xaml
	/// </summary>
	[FusionInjectionAttribute("FacilityCostSettings", 1)]
	public partial class MarkupDiscountRateTypesView : TabItem
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the MarkupDiscountRateTypesView class.
		/// </summary>
		public MarkupDiscountRateTypesView()
		{
			this.InitializeComponent();
		}
		#endregion

		#region Properties

		/// <summary>
		/// ViewModel attached to this view
		/// </summary>
		[Dependency]
		public MarkupDiscountRateTypesViewModel ViewModel
		{
			// Throws InvalidCastException if the DataContext has been set to anything other than
			// this view model; a null DataContext returns null.
			get { return (MarkupDiscountRateTypesViewModel)this.DataContext; }
			set
			{
				// Skips reassignment when the same instance is injected again, so bindings are not
				// re-evaluated needlessly.
				if (value != this.DataContext)
				{
					this.DataContext = value;
				}
			}
		}

		#endregion
	}
}
