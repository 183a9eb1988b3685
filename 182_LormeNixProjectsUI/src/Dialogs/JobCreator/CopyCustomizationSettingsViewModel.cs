/*
 * Lets the user choose which parts of a job are copied, keeping each choice as a bit in the
 * CopyOptions flags of a clone of the logged-in user's record and writing that record back through
 * the user manager in Save. Each boolean option property reads or changes one UserCopyOptions bit
 * through SetCopyOption, so checkbox bindings edit the clone directly. AreGroupsActivated looks up
 * the home facility and, as a side effect, fills the four group activation fields that the
 * IsXGroupFeatureActivated properties return. Whether the seals and job-files options apply
 * depends on the controller's project category and dialog mode.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Projects.UI.Services;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    public class CopyCustomizationSettingsViewModel : ValidatableViewModel, IJobCreatorInput
    {
        #region Fields

        /// <summary>
        /// Holds the clone taken in the constructor; every option setter writes to it, and Save
        /// passes it to the user manager's Update.
        /// </summary>
        private User _user;
        /// <summary>
        /// These four fields are set only by the two activation helpers called from
        /// AreGroupsActivated, so they read false until that property has been read at least once.
        /// </summary>
        private bool _isProductionGroupActivated;
        private bool _isDeliveryGroupActivated;
        private bool _isInvoiceGroupActivated;
        private bool _isSupplierGroupActivated;

        /// <summary>
        /// Supplies the project category and dialog mode that decide which options are shown or
        /// valid.
        /// </summary>
        private readonly JobCreatorController _controller;
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        #endregion /Fields

        public CopyCustomizationSettingsViewModel(JobCreatorController controller)
        {
            // Cloning keeps the flag edits on this instance until Save hands it to Update.
            _user = (User)ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId).Clone();
            _controller = controller;
        }

        public User User { get { return _user; } }

        public bool UserDefinedFields
        {
            // The mask-and-compare test is true only when every bit of the option is set in
            // CopyOptions.
            get { return (_user.CopyOptions & UserCopyOptions.UserDefinedFields) == UserCopyOptions.UserDefinedFields; }
            set { SetCopyOption(UserCopyOptions.UserDefinedFields, value); }
        }

        public bool Attachments
        {
            get { return (_user.CopyOptions & UserCopyOptions.Attachments) == UserCopyOptions.Attachments; }
            set { SetCopyOption(UserCopyOptions.Attachments, value); }
        }

        public bool Seals
        {
            get { return (_user.CopyOptions & UserCopyOptions.Seals) == UserCopyOptions.Seals; }
            set { SetCopyOption(UserCopyOptions.Seals, value); }
        }

        public bool LooseItems
        {
            get { return (_user.CopyOptions & UserCopyOptions.LooseItems) == UserCopyOptions.LooseItems; }
            set { SetCopyOption(UserCopyOptions.LooseItems, value); }
        }

        public bool UnlockPrice
        {
            get { return (_user.CopyOptions & UserCopyOptions.UnlockPrice) == UserCopyOptions.UnlockPrice; }
            set { SetCopyOption(UserCopyOptions.UnlockPrice, value); }
        }

        public bool Notes
        {
            get { return (_user.CopyOptions & UserCopyOptions.Notes) == UserCopyOptions.Notes; }
            set { SetCopyOption(UserCopyOptions.Notes, value); }
        }

        public bool ProductionGroups
        {
            get { return (_user.CopyOptions & UserCopyOptions.ProductionGroups) == UserCopyOptions.ProductionGroups; }
            set { SetCopyOption(UserCopyOptions.ProductionGroups, value); }
        }

        public bool DeliveryGroups
        {
            get { return (_user.CopyOptions & UserCopyOptions.DeliveryGroups) == UserCopyOptions.DeliveryGroups; }
            set { SetCopyOption(UserCopyOptions.DeliveryGroups, value); }
        }

        public bool InvoiceGroups
        {
            get { return (_user.CopyOptions & UserCopyOptions.InvoiceGroups) == UserCopyOptions.InvoiceGroups; }
            set { SetCopyOption(UserCopyOptions.InvoiceGroups, value); }
        }

        public  bool SupplierGroups
        {

            get { return (_user.CopyOptions & UserCopyOptions.SupplierGroups) == UserCopyOptions.SupplierGroups;}
            set { SetCopyOption(UserCopyOptions.SupplierGroups, value); } 
        }

        public bool JobFiles
        {
            get { return (_user.CopyOptions & UserCopyOptions.JobFiles) == UserCopyOptions.JobFiles; }
            set { SetCopyOption(UserCopyOptions.JobFiles, value); }
        }

        public bool AreGroupsActivated
        {
            get
            {
                // The home facility is fetched again on every read, and both helpers run before
                // the OR, so all four activation fields are refreshed even when the first result
                // is already true.
                var homeFacility = _facilityManagerBC.GetHomeFacility();
                var _isOrderTransactionGroupActivated = GetOrderTransactionGroupsActivation(homeFacility);
                var _isStructureGroupActivated = GetStructureGroupFeatureActivation(homeFacility);
                return _isOrderTransactionGroupActivated || _isStructureGroupActivated;
            }
        }
        public bool IsProductionGroupFeatureActivated
        {
            // Returns the value cached by the last read of AreGroupsActivated, not a fresh lookup.
            get { return _isProductionGroupActivated; }
        }
        public bool IsDeliveryGroupFeatureActivated
        {
            get { return _isDeliveryGroupActivated; }
        }

        public bool CompanyFinancialFields
        {
            get { return (_user.CopyOptions & UserCopyOptions.CompanyFinancialFields) == UserCopyOptions.CompanyFinancialFields; }
            set { SetCopyOption(UserCopyOptions.CompanyFinancialFields, value); }
        }

        public bool IsSealsOptionValid
        {
            // Seals are valid only when the project category is none of the three roof-truss
            // layout types and the seal service is enabled; any one of those layout categories
            // turns the option off.
            get { return ((_controller.Project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.RoofTrussCommercialLayout && _controller.Project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.RoofTrussCommercialTrussInstallationLayout && _controller.Project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.RoofTrussLayoutCopiedFromIntegrityBOMorManuSheet) && SealService.IsEnabled); }
        }

        public bool IsInvoiceGroupFeatureActivated
        {
            get { return _isInvoiceGroupActivated; }
        }

        public bool IsSupplierGroupFeatureActivated
        {
            get { return _isSupplierGroupActivated; }
        }
        
        public bool IsJobFilesCopyCheckboxVisible
        {
            // The job-files checkbox is hidden for the two modes that copy from an existing
            // project or existing tract project.
            get { return _controller.Mode != CommonJobDialogMode.CopyProjectFromExistingProject && _controller.Mode != CommonJobDialogMode.CopyTractProjectFromExistingTractProject; }
        }

        public IList<BrokenRule> Save(bool copyJobFiles)
        {
            // Returns the broken rules reported by Update; the copy options are saved as part of
            // the user record.
            return ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Update(_user);
        }

        public void CancelChanges()
        {
        }

        #region Private Methods
        private void SetCopyOption(UserCopyOptions option, bool value)
        {
            // Setting ORs the bits in and clearing ANDs with their complement; with Notes and
            // Seals set, clearing Seals leaves only Notes, and setting Notes again changes
            // nothing.
            if (value)
                _user.CopyOptions |= option;
            else
                _user.CopyOptions &= ~option;
        }
        #endregion /Private Methods

        #region Feature Suppression
        private bool GetStructureGroupFeatureActivation(Facility fac)
        {
            // With no facility the fields keep their earlier values, so the result reflects the
            // last facility seen, or false if none was.
            if (fac != null)
            {
                // A group counts as activated when its feature is not suppressed at the Hide level
                // for this facility.
                _isProductionGroupActivated = (!new FeatureSuppressionSettingsHelper().GetIsSuppressed(fac.Id, FeatureSuppressionTypes.ProductionGroups, FeatureSuppressionLevel.Hide));
                _isDeliveryGroupActivated = (!new FeatureSuppressionSettingsHelper().GetIsSuppressed(fac.Id, FeatureSuppressionTypes.DeliveryGroups, FeatureSuppressionLevel.Hide));
            }
            return _isProductionGroupActivated || _isDeliveryGroupActivated;
        }
        private bool GetOrderTransactionGroupsActivation(Facility fac)
        {
            // Invoice and supplier groups apply only when the mode does not copy a structure into
            // an existing order transaction, an existing project or a new project.
            var isOrderTransaction = !(_controller.Mode == CommonJobDialogMode.CopyStructureToExistingOrderTransaction || _controller.Mode == CommonJobDialogMode.CopyStructureToExistingProject || _controller.Mode == CommonJobDialogMode.CopyStructureToNewProject);
            if (fac != null)
            {
                _isInvoiceGroupActivated = (!new FeatureSuppressionSettingsHelper().GetIsSuppressed(fac.Id, FeatureSuppressionTypes.InvoiceGroups, FeatureSuppressionLevel.Hide)) && isOrderTransaction;
                _isSupplierGroupActivated = (!new FeatureSuppressionSettingsHelper().GetIsSuppressed(fac.Id, FeatureSuppressionTypes.SupplierGroups, FeatureSuppressionLevel.Hide)) && isOrderTransaction;
            }
            return _isInvoiceGroupActivated || _isSupplierGroupActivated; 
        }
        #endregion

        #region ICleanupable Members

        public void Cleanup()
        {
        }

        #endregion
    }
}
