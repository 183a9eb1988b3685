/*
 * Backs a package overview screen and works on the cloned package taken from the controller. It
 * shows or hides the pricing fields according to the user's package-pricing privilege, and offers
 * the package type list for selection. An edit to a pricing field arrives through
 * PricingChangedCommand, which passes the field and its prior value to the controller's pricing
 * engine. SetOldPricing runs at construction, after each such edit and on every
 * PricingChangedEvent for this shell. Cleanup must be called to drop the event subscription.
 */
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Resources;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Packages
{
    /// <summary>
    /// View model implementation of the PackagesOverviewContainerView.
    /// </summary>
    public class PackagesOverviewViewModel : OverviewWithPricingViewModel, ICleanupable
    {
        #region Fields (1) 

        /// <summary>
        /// Kept so that Cleanup can remove the PricingChangedEvent subscription made in the
        /// constructor.
        /// </summary>
        private readonly SubscriptionToken _pricingChangedToken;

        #endregion Private Fields 

        #region Class Variables (4) 

        private readonly DelegateCommand<object> _pricingChangedCommand;
        private readonly Package _package;
        private readonly ListCollectionView _packageTypes;
        private readonly Visibility _pricingFieldsVisibility = Visibility.Collapsed;

        #endregion Private Member Variables 

        #region Constructors (1) 
        public PackagesOverviewViewModel(IEventAggregator eventAggregator,
                                         IProjectsController controller,
                                         IStructureService structureService)
            : base(eventAggregator, controller, structureService)
        {
            // Must be assigned before SetOldPricing(Package) below, because the Package property
            // reads this field.
            _package = (Package)_controller.ClonedSelectedEntity;

            _pricingChangedCommand = new DelegateCommand<object>(OnPricingChangedCommand);
            // Events are delivered on the UI thread without a strong reference to this view model.
            // The filter passes only events whose ShellId equals this controller's shell to
            // OnRecalculation, so events from other shells are ignored.
            _pricingChangedToken = this._eventAggregator.GetEvent<PricingChangedEvent>().Subscribe((args) => OnRecalculation(args),
                                                                                ThreadOption.UIThread,
                                                                                false,
                                                                                (args) => args.ShellId == _controller.ShellId);

            var facility = _controller.CachedCurrentProject.Facility;
            Privilege privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OverridePackagePricing, facility);

            //if a user has the privilege to override package pricing then allow them to see the pricing information
            //in the package overview...which they basically can only see by going to the pricing tab
            if (((int)privilege & (int)Privilege.Read) == (int)Privilege.Read)
            {
                _pricingFieldsVisibility = Visibility.Visible;
            }

            SetOldPricing(Package);

            var allPackageTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PackageTypeList, false)
                .ToList();

            _packageTypes = new ListCollectionView(allPackageTypes);
        }

        #endregion Constructors 

        #region Public Member Methods (3) 

        public override void Cleanup()
        {
            base.Cleanup();
            this._eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
        }

        #endregion Public Member Methods 

        #region Public Properties (4) 

        public ICommand PricingChangedCommand => _pricingChangedCommand;

        public ICollectionView PackageTypeCollectionView => _packageTypes;

        public Visibility PricingFieldsVisibility => _pricingFieldsVisibility;

        public Package Package => _package;

        #endregion Public Properties 

        #region Private Member Methods (2) 

        private void OnPricingChangedCommand(object parameter)
        {
            // A null parameter does nothing; any other value must be a PricingFields member, or
            // the cast throws.
            if (parameter != null)
            {
                // The member's name selects the property of the same name on OldPricing through
                // reflection. Each PricingFields member used here therefore needs a matching
                // property whose value unboxes to decimal. For example, a field named X reads
                // OldPricing.X as the prior price that is handed to SetPrice.
                PricingFields pricingField = (PricingFields)parameter;

                // get the old value to use to compare with new price. 
                decimal priceParse = (decimal)this.OldPricing.GetType()
                    .GetProperty(pricingField.ToString())
                    .GetValue(this.OldPricing, null);
                _controller.PricingEngine.SetPrice(pricingField, OrderTransaction, Package, priceParse);

                SetOldPricing(Package);
            }
        }

        private void OnRecalculation(PricingChangedEventArgs args)
        {
            // The arguments are used only by the subscription filter; each matching event simply
            // repeats SetOldPricing on the current package.
            SetOldPricing(Package);
        }

        #endregion Private Member Methods 

    }
}
