using System.Windows.Controls.Primitives;
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
	/// <summary>
	/// Interaction logic for MultiFamilyGroup.xaml.
	/// </summary>
	public partial class MultiFamilyGroup
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MultiFamilyGroup" /> class.
		/// </summary>
		public MultiFamilyGroup()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the View Model.
		/// </summary>
		[Dependency]
		public MultiFamilyGroupViewModel ViewModel
		{
			get => DataContext as MultiFamilyGroupViewModel;
			set
			{
				// Unity injects the view model after construction; assigning the same instance
				// again is skipped.
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
