/*
 * Code-behind for the shopping cart overview control. It pairs the XAML view with a
 * BOMShoppingCartOverviewViewModel held in DataContext. After InitializeComponent has built the
 * markup, the Unity container fills the [Dependency]-marked ViewModel property. The setter stores
 * the view model as the data source for every binding in the control.
 */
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
using LormeNix.ProjectManagement.BusinessEntities.Projects;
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
    /// Interaction logic for BOMShoppingCartOverview.xaml
    /// </summary>
    public partial class BOMShoppingCartOverview : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartOverview"/> class.
        /// </summary>
        public BOMShoppingCartOverview()
        {
            // Instantiates the markup from the XAML file. Code that uses named elements has to run
            // after this call.
            this.InitializeComponent();

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the ViewModel for this View
        /// </summary>
        [Dependency]
        public BOMShoppingCartOverviewViewModel ViewModel
        {
            // The getter returns nothing of its own. It casts DataContext, yielding null when
            // unset and throwing InvalidCastException when DataContext holds another type,
            // possibly inherited from an ancestor.
            get { return (BOMShoppingCartOverviewViewModel)this.DataContext; }
            set
            {
                // The comparison is by reference, so the DataContext is only replaced when a
                // different object arrives.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        #endregion Properties

    }
}
