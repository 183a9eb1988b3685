/*
 * WPF tab item for sort schemes whose view model is injected by Unity through the write-only
 * ViewModel property and then serves as its DataContext.
 */
using LormeNix.Administration.Resources.Localization.Resources;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.SortEngine.UI;
using LormeNix.Management.Common.UI;
using Unity;
using System.Windows.Controls;


namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Interaction logic for SortSchemeView.xaml
    /// </summary>
    [FusionInjection("FacilityResourceManagement",3)]
    public partial class SortSchemeView : TabItem
    {
        #region Constructors

        public SortSchemeView()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Sets the DataContext
        /// </summary>
        [Dependency]
        public SortSchemeViewModel ViewModel
        {
            set
            {
                // Assigning only a different instance keeps a repeated injection of the same view
                // model from resetting the DataContext.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }


        #endregion
    }
}
