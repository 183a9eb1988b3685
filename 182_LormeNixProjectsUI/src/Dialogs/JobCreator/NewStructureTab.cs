using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The job creator's structure tab, which its controller lists among the tabs and whose markup
    /// is not among the part's files: the site of the new structures (the searchable name and
    /// address view) over its view model, as the transaction tab holds its own.
    /// </summary>
    public class NewStructureTab : UserControl
    {
        internal readonly SearchableNameAndAddressUC _siteInformation;

        public NewStructureTab()
        {
            _siteInformation = new SearchableNameAndAddressUC();
            Content = _siteInformation;
            Loaded += NewStructureTab_Loaded;
        }

        [Dependency]
        public NewStructureTabViewModel ViewModel
        {
            get
            {
                return DataContext as NewStructureTabViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        public bool RefreshSiteAddressInformationAfterLoad { get; set; }

        private void NewStructureTab_Loaded(object sender, RoutedEventArgs e)
        {
            // The site address is reloaded on the first Loaded only, as on the transaction tab.
            Loaded -= NewStructureTab_Loaded;
            if (RefreshSiteAddressInformationAfterLoad)
            {
                _siteInformation.LoadSiteAddressInformation();
            }
        }
    }
}
