using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for ExternalTrackingPointRelationshipsView.xaml
	/// </summary>
	public partial class ExternalTrackingPointRelationshipsView : Window
	{
		/// <summary>
		/// Creates an instance of ExternalTrackingPointRelationshipsView.
		/// </summary>
		public ExternalTrackingPointRelationshipsView()
		{
			// Unity assigns the Dependency-marked ViewModel property only after this constructor
			// returns, so DataContext is still null here.
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the ExternalTrackingPointRelationshipsViewModel.
		/// </summary>
		[Unity.Dependency]
		public ExternalTrackingPointRelationshipsViewModel ViewModel
		{
			get { return (ExternalTrackingPointRelationshipsViewModel)DataContext; }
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
