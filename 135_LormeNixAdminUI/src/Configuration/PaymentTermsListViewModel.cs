/*
 * Edits the payment terms of the organization behind one configuration block. It keeps two
 * collections. The originals are loaded through PaymentTermManagerBC and serve as the saved
 * baseline. The working collection holds clones that the grid edits through a ListCollectionView.
 * Saving passes both collections to PaymentTermService.UpdateChanges, and the originals are
 * reloaded after a successful save or delete. Discarding copies the originals back into the
 * working items and rebuilds the clones. CheckDefault, bound through CheckDefaultCommand, clears
 * the default flag on every other term when one term is made the default.
 */
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessLogic.Invoices;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Administration.ConfigurationBlocks;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Common;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;

using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Acts as the DataContext of an IPaymentTermsListView and takes save, delete and validation
    /// hooks from DeletableBaseViewModel.
    /// </summary>
    public class PaymentTermsListViewModel : DeletableBaseViewModel, IViewAware<IPaymentTermsListView>, IViewModel, IAdminLockable
    {
        #region "Private Members"

        private readonly IAdminSyncManager _syncManager;
        private readonly IAdminController _controller;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IPaymentTermsListView _view;
        private readonly PaymentTermService _paymentTermService;
        /// <summary>
        /// Wraps _paymentTerms. Its CurrentItem is the row that is validated, and the row removed
        /// after a delete.
        /// </summary>
        private System.Windows.Data.ListCollectionView _paymentTermsCollectionView;
        /// <summary>
        /// The working collection of clones that the grid edits. Its items are separate objects
        /// from the originals.
        /// </summary>
        private EntityCollection<PaymentTerm> _paymentTerms;
        /// <summary>
        /// The baseline from the manager, used to detect changes on save and to restore values on
        /// discard.
        /// </summary>
        private EntityCollection<PaymentTerm> _originalPaymentTerms;
        private readonly ICommand _addPaymentTermCommand;
        private readonly BusinessLevelModifierViewModel _modifier;
        private readonly PaymentTermManagerBC _paymentTermManagerBC;
        private readonly DelegateCommand<PaymentTerm> _checkDefaultCommand;

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Gets the locking info.
        /// </summary>
        /// <value>The locking info.</value>
        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public IPaymentTermsListView View => _view;

        /// <summary>
        /// Gets the modifier.
        /// </summary>
        /// <value>The modifier.</value>
        public BusinessLevelModifierViewModel Modifier => _modifier;

        /// <summary>
        /// Gets or sets the original payment terms.
        /// </summary>
        /// <value>The original payment terms.</value>
        public EntityCollection<PaymentTerm> OriginalPaymentTerms
        {
            get { return _originalPaymentTerms; }
            set { _originalPaymentTerms = value; }
        }

        /// <summary>
        /// Gets or sets the payment terms.
        /// </summary>
        /// <value>The payment terms.</value>
        public EntityCollection<PaymentTerm> PaymentTerms
        {
            get { return _paymentTerms; }
            set { _paymentTerms = value; }
        }

        /// <summary>
        /// Gets or sets the payment terms collection view.
        /// </summary>
        /// <value>The payment terms collection view.</value>
        public ListCollectionView PaymentTermsCollectionView
        {
            get { return _paymentTermsCollectionView; }
            set
            {
                _paymentTermsCollectionView = value;
                OnPropertyChanged(nameof(PaymentTermsCollectionView));
            }
        }

        public IConfigurationBlock ConfigurationBlock => _modifier.ConfigurationBlock;

        /// <summary>
        /// Gets the editing organization.
        /// </summary>
        /// <value>The editing organization.</value>
        public IOrganization EditingOrganization
        {
            get { return _modifier.ConfigurationBlock.Organization; }
        }

        /// <summary>
        /// Gets the name of the modify business level.
        /// </summary>
        /// <value>The name of the modify business level.</value>
        public string ModifyBusinessLevelName
        {
            get { return Resource.System_Settings_Belong_To + " <" + EditingOrganization.Name + ">"; }
        }

        /// <summary>
        /// Gets the AddPaymentTermCommand.
        /// </summary>
        /// <value>The AddPaymentTermCommand.</value>
        public ICommand AddPaymentTermCommand => _addPaymentTermCommand;

        /// <summary>
        /// Gets the CheckDefaultCommand.
        /// </summary>
        /// <value>The CheckDefaultCommand.</value>
        public ICommand CheckDefaultCommand => _checkDefaultCommand;

        #endregion

        #region "Constructor"

        /// <summary>
        /// The order of steps matters here. The view is wired first. InitializeConfigurationBlock
        /// must run before ConfigurationBlock is read. IsLocal is adjusted before the locking info
        /// is decided.
        /// </summary>
        public PaymentTermsListViewModel(IPaymentTermsListView view, IAdminController controller,
                    IAdminSyncManager syncManager, PaymentTermService paymentTermService, BusinessLevelModifierViewModel modifier, SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _syncManager = syncManager;
            _controller = controller;
            _view = view;
            // Setting the view's ViewModel makes this instance the view's DataContext.
            _view.ViewModel = this;
            _paymentTermService = paymentTermService;
            _modifier = modifier;
            _addPaymentTermCommand = new DelegateCommand<object>(AddPaymentTerm);
            // Prepares _modifier.ConfigurationBlock for payment term configuration. Everything
            // below reads that block.
            _modifier.InitializeConfigurationBlock(typeof(PaymentTermConfigurationBlockElement));
            _paymentTermManagerBC = ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>();
            _checkDefaultCommand = new DelegateCommand<PaymentTerm>(CheckDefault);
            // A single-facility installation is always treated as local, which also causes the
            // locking info below to be created when a configuration block exists.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }
            // When the block is null, the collections and the collection view are never created
            // and stay null.
            if (null != _modifier.ConfigurationBlock)
            {
                InitializeViewData();
            }
            if (_modifier.IsLocal && null != _modifier.ConfigurationBlock)
            {
                 // Locking info exists only in local mode with a configuration block; otherwise LockingInfo stays null.
                 _lockingInfo = new AdminLockingInfo(AdminLockingInfo.PaymentTermsLockingId, _modifier.ConfigurationBlock.Organization);
            }
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors => _paymentTermService.HasErrorsInPaymentTermChanged(PaymentTerms);

        #endregion

        #region "Protected Methods"

        /// <summary>
        /// Posts the delete.
        /// </summary>
        /// <param name="resultInfo">The result info.</param>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            // On success, the deleted term is taken to be the grid's current item. It is removed
            // from the working list and its row validation is cleared. The originals are then
            // reloaded so the deleted term drops out of the baseline.
            if (!resultInfo.HasError)
            {
                var itemToRemove = PaymentTermsCollectionView.CurrentItem as PaymentTerm;
                PaymentTerms.Remove(itemToRemove);
                DataGridFunctions.ClearValidation(itemToRemove, View);
                ResetOriginalPaymentTerms();
            }
            else
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, resultInfo.Errors);
            }
        }

        #endregion

        #region "Private Method"
    
        /// <summary>
        /// Does the save.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            // When there are no changes, or when any working term has errors, nothing is sent and
            // ValidResult is returned, so the save still counts as successful.
            if (HasChanges && !HasErrors)
            {
                var paymentTermMethodService = new PaymentTermService();
                return paymentTermMethodService.UpdateChanges(PaymentTerms, OriginalPaymentTerms);
            }

            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// Posts the save.
        /// </summary>
        /// <param name="info">The info.</param>
        protected override void PostSave(ResultInfo info)
        {
            // The originals are refreshed only when a save actually ran and succeeded.
            // base.PostSave is called in every case.
            if (HasChanges && !HasErrors && !info.HasError)
            {
                ResetOriginalPaymentTerms();
            }

            base.PostSave(info);
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns>Sends current payment term to the validator.</returns>
        protected override object GetModel()
        {
            // Only the currently selected term is handed to validation, not the whole list.
            return PaymentTermsCollectionView.CurrentItem;
        }

        /// <summary>
        /// Initializes the view data.
        /// </summary>
        private void InitializeViewData()
        {
            _paymentTerms = new EntityCollection<PaymentTerm>();
            _originalPaymentTerms = new EntityCollection<PaymentTerm>();
            _paymentTermsCollectionView = new ListCollectionView(_paymentTerms);
            // Loads the organization's terms, replacing the empty collection created just above.
            _originalPaymentTerms = _paymentTermManagerBC.GetPaymentTermsByHomeFacility(_modifier.ConfigurationBlock.Organization);
            // Cloning keeps grid edits away from the baseline until a save.
            CreateClonePaymentTerms(_paymentTerms, _originalPaymentTerms);
            _paymentTermsCollectionView = new ListCollectionView(_paymentTerms);
        }

        public void ResetOriginalPaymentTerms()
        {
            // Resolves the manager by the entity type's name. If the result is not a
            // PaymentTermManagerBC, the originals are left as they were.
            if (ManagerBCMapper.Instance.GetManagerBC(typeof(PaymentTerm).Name) is PaymentTermManagerBC paymentTermManagerBC)
            {
                // Replaces the reference to the originals rather than their contents. The working
                // clones are not touched.
                _originalPaymentTerms = paymentTermManagerBC.GetPaymentTermsByHomeFacility(_modifier.ConfigurationBlock.Organization);

            }
        }

        /// <summary>
        /// Appends a clone of each original to workingCollection. For example, three originals and
        /// an empty working list give three clones. Parameter reassignments do not reach the
        /// caller, so the caller must pass a non-null working list. A null originalCollection
        /// leaves the caller's collections unchanged.
        /// </summary>
        public void CreateClonePaymentTerms(EntityCollection<PaymentTerm> workingCollection, EntityCollection<PaymentTerm> originalCollection)
        {
            if (originalCollection != null)
            {
                if (workingCollection == null)
                    workingCollection = new EntityCollection<PaymentTerm>();

                for (int i = 0; i < originalCollection.Count; i++)
                {
                    workingCollection.Add(originalCollection[i].Clone() as PaymentTerm);
                }
            }
            else
            {
                originalCollection = new EntityCollection<PaymentTerm>();
                workingCollection = new EntityCollection<PaymentTerm>();
            }
        }

        private void AddPaymentTerm(object parameter)
        {
            // Creates the new term and adds it to _paymentTerms. The next line expects it to sit
            // at the end of the list.
            PaymentTermBC.CreateAndAddPaymentTerm(ConfigurationBlock, _paymentTerms);
            _paymentTermsCollectionView.MoveCurrentToLast();
            HasChanges = true;
            // For example, with four existing terms the new one is at index 4, and focus moves to
            // row 4's description.
            var curIndex = PaymentTermsCollectionView.IndexOf(PaymentTermsCollectionView.CurrentItem);
            View.SetFocusOnNameField(curIndex);
        }

        private void CheckDefault(PaymentTerm paymentTerm)
        {
            if (paymentTerm != null)
            {
                // Only checking the box has an effect. Unchecking the default leaves the list with
                // no default.
                if (paymentTerm.IsDefault)
                {
                    // Compares by Id rather than by reference. For example, if A is the default
                    // and B is checked, A.IsDefault becomes false and B keeps true.
                    foreach (var pt in _paymentTerms.Where(pt => pt.Id != paymentTerm.Id && pt.IsDefault))
                    {
                        pt.IsDefault = false;
                    }
                }
            }
        }

        public void Refresh()
        {
            // Reads the current terms of the configuration block straight from the manager.
            var result = _paymentTermManagerBC.GetByParent((BaseEntity)ConfigurationBlock, new List<PaymentTerm>()).ToList();
            // Pushes the fresh list into the sync manager's collection for this configuration
            // block.
            _syncManager.RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock, PaymentTerm>((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)ConfigurationBlock, result));
            // Clear and AddRange refill the same originals instance rather than replacing it. This
            // needs _originalPaymentTerms to be non-null.
            _originalPaymentTerms.Clear();
            _originalPaymentTerms.AddRange(result);
            // The controller brings the working clones in line with the refreshed originals.
            _controller.RefreshCloneListFromCacheList(_originalPaymentTerms, _paymentTerms);
        }

        public override void DiscardChanges()
        {
            var count = PaymentTerms.Count;
            var cache = EntityCacheFactory.Instance.GetCache<PaymentTerm>();
            for (var i = 0; i < count; i++)
            {
                // Matches by Id. A term added since the last load has no original.
                var tempPaymentTerm = _originalPaymentTerms.FirstOrDefault(pt => pt.Id == PaymentTerms[i].Id);
                if (tempPaymentTerm != null)
                {
                    // Copies the saved values back into the existing working object, so anything
                    // still holding that object sees the reverted state.
                    ManagerBCHelper.DeepCopy(tempPaymentTerm, PaymentTerms[i], cache);
                }
                else if (Validator != null)
                {
                    // New terms have no baseline, so only their row validation is removed. The
                    // rebuild below drops the terms themselves.
                    Validator.RemoveDataGridRowValidation(PaymentTerms[i]);
                }
            }

            _paymentTerms.Clear();
            // Rebuilds the clones from the originals. Refresh then makes the grid show the rebuilt
            // list.
            CreateClonePaymentTerms(_paymentTerms, _originalPaymentTerms);
            _paymentTermsCollectionView.Refresh();
        }
        #endregion
    }

}
