using System.Windows.Controls;

using Unity;

using LormeNix.Foundation.UI.Attributes;
using LormeNix.Admin.UI.Configuration;


namespace LormeNix.Admin.UI.FacilityConfig
{
   /// <summary>
   /// Interaction logic for JobNameConfigurationView.xaml
   /// </summary>
   [FusionInjection("FacilityOverview", 6)]
   public partial class JobNameConfigurationView :
      TabItem,
      IJobNameConfigurationView
   {
      /// <summary>
      /// Creates a new instance of <see cref="JobNameConfigurationView"/>
      /// </summary>
      public JobNameConfigurationView() 
      {
			InitializeComponent();
		}

      /// <summary>
      /// Gets or sets the View's View Model
      /// </summary>
      [Dependency]
      public JobNameConfigurationViewModel ViewModel 
      {
         // Throws if DataContext holds another type; null until Unity injects the view model.
         get => (JobNameConfigurationViewModel)DataContext;
         set 
         { 
            if (value != DataContext)
            {
               // Child controls inherit DataContext, making this view model their binding source.
               DataContext = value;
            }
         }
      }
   }
}
