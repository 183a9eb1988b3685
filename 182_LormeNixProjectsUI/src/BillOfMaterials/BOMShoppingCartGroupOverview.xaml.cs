/*
 * Code-behind for a WPF user control that gets its layout from XAML markup and its data from a
 * BOMShoppingCartGroupOverviewViewModel. The constructor builds the markup first. Afterwards the
 * Unity container sees the [Dependency] attribute and assigns the view model, which is stored as
 * the DataContext so the XAML bindings resolve against it.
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
    /// Interaction logic for BOMShoppingCartGroupOverview.xaml
    /// </summary>
    public partial class BOMShoppingCartGroupOverview : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartGroupOverview"/> class.
        /// </summary>
        public BOMShoppingCartGroupOverview()
        {
            // Builds the elements declared in the XAML and wires up their named fields, which stay
            // null until this call returns.
            this.InitializeComponent();

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the ViewModel for this View
        /// </summary>
        [Dependency]
        public BOMShoppingCartGroupOverviewViewModel ViewModel
        {
            // The explicit cast returns null when DataContext is null. It throws
            // InvalidCastException when DataContext holds any other type, including a value
            // inherited from a parent element.
            get { return (BOMShoppingCartGroupOverviewViewModel)this.DataContext; }
            set
            {
                // Checks reference identity, so handing the same instance back leaves the
                // DataContext untouched.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        #endregion Properties

    }
}
