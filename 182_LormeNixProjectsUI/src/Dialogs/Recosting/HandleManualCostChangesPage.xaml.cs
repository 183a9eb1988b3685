/*
 * Shows the manual-cost-change step of the recosting wizard, binding its XAML to whatever object
 * it is given and identifying itself as the ManualChange page.
 */
using System.Windows.Navigation;
using LormeNix.Foundation.Utilities;
using Unity;
using System.Windows;
using LormeNix.Foundation.UI.Wizards;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Interaction logic for HandleManualCostChangesPage.xaml
    /// </summary>
    public partial class HandleManualCostChangesPage : PageFunction<object>, IRecostingPageIdentifier
    {
        public HandleManualCostChangesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before DataContext is set,
        /// letting bindings resolve against the passed object.
        /// </summary>
        public HandleManualCostChangesPage(object data)
            : this()
        {
            this.DataContext = data;
        }

        public RecostingPageIdentifier PageIdentifier
        {
            get { return RecostingPageIdentifier.ManualChange; }
        }
    }
}
