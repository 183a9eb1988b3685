/*
 * Code-behind that attaches a change detector to the window once its XAML is loaded, and receives
 * its view model through Unity property injection as the DataContext.
 */
using LormeNix.Common.UI.Utility;
using Unity;

// ReSharper disable once CheckNamespace
namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ArchivePurgeQueriesAndSettingsWindow.xaml.
    /// </summary>
    public partial class ArchivePurgeQueriesAndSettingsWindow
    {
        public ArchivePurgeQueriesAndSettingsWindow()
        {
            InitializeComponent();

            var changeDetector = new ChangeDetector();
            changeDetector.Initialize(this, false);
        }


        [Dependency]
        public ArchivePurgeQueriesAndSettingsViewModel ViewModel
        {
            get => DataContext as ArchivePurgeQueriesAndSettingsViewModel;
            set
            {
                // Only a different instance replaces the DataContext; the getter returns null
                // whenever DataContext holds anything other than this view model type.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
