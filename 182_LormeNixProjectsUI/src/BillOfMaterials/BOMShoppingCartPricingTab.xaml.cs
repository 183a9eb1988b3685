/*
 * Code-behind for the shopping cart pricing tab. It holds no logic beyond connecting the XAML view
 * to a BOMShoppingCartPricingTabViewModel. The markup is built in the constructor. The Unity
 * container later injects the view model through the property marked [Dependency], and that
 * property keeps it in DataContext as the binding source for the tab.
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
    /// Interaction logic for BOMShoppingCartPricingTab.xaml
    /// </summary>
    public partial class BOMShoppingCartPricingTab : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMShoppingCartPricingTab"/> class.
        /// </summary>
        public BOMShoppingCartPricingTab()
        {
            // Constructs the XAML content so that named fields and bindings are in place before
            // any later use.
            this.InitializeComponent();

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the ViewModel for this View
        /// </summary>
        [Dependency]
        public BOMShoppingCartPricingTabViewModel ViewModel
        {
            // Casts the current DataContext. With no DataContext the result is null. A DataContext
            // of another type, whether set locally or inherited from a parent, makes the cast
            // throw InvalidCastException.
            get { return (BOMShoppingCartPricingTabViewModel)this.DataContext; }
            set
            {
                // Skips the write when the same view model instance is passed again, comparing by
                // reference.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }


        #endregion Properties
    }
}
