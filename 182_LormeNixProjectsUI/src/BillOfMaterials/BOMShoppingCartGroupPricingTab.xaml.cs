/*
 * Code-behind for the pricing-tab user control of a shopping cart group. Its only logic links the
 * control to a BOMShoppingCartGroupPricingTabViewModel. InitializeComponent creates the XAML
 * content first. When the view is resolved through Unity, the container injects the view model via
 * the [Dependency] property. The setter places it in DataContext, and the tab's bindings read from
 * it there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using Unity;
using Unity;
using Prism.Commands;
using LormeNix.Common.UI;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.UserControls;
using DevExpress.Xpf.Grid;

using LormeNix.Infrastructure.Resources;
using DevExpress.Xpf.PivotGrid;
using LormeNix.ProjectManagement.BusinessEntities.Projects.Enumerations;
using LormeNix.ProjectManagement.BusinessEntities.Structures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Structures.Enumerations;
using LormeNix.Management.Common.UI;
using DevExpress.Xpf.Core.ServerMode;
using LormeNix.ProjectManagement.BusinessEntities.Time;
using LormeNix.Common.BusinessEntities;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.Common;
using LormeNix.ProjectManagement.BusinessEntities.Projects.Portal;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Management.Settings.Portal;

namespace LormeNix.Projects.UI.BillOfMaterials
{
    /// <summary>
    /// Interaction logic for BOMShoppingCartGroupPricingTab.xaml
    /// </summary>
    public partial class BOMShoppingCartGroupPricingTab : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartGroupPricingTab"/> class.
        /// </summary>
        public BOMShoppingCartGroupPricingTab()
        {
            // Creates the XAML-defined content; named elements and bindings exist only after this
            // line.
            this.InitializeComponent();

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the ViewModel for this View
        /// </summary>
        [Dependency]
        public BOMShoppingCartGroupPricingTabViewModel ViewModel
        {
            // Reads DataContext and casts it. The result is null if nothing is set, and an
            // exception is thrown if an unrelated object is there, for example one inherited from
            // the hosting element.
            get { return (BOMShoppingCartGroupPricingTabViewModel)this.DataContext; }
            set
            {
                // Only a different instance is written, so repeated injection of the same view
                // model is a no-op.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }


        #endregion Properties
    }
}
