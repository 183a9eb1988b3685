/*
 * Base for view models that edit one model object and can save it. Derived classes supply the
 * object through GetModel, and HasSavePrivilege checks it against the current Mode through
 * SecurityLogicAPI; CanSave exposes that check. DiscardChanges restores a BaseEntity from the
 * entity cache. After a successful save, PostSave clears history records, moves AddNew to Edit and
 * resets HasChanges. History records come from the view model itself when it implements
 * IHistoryRecordsContainerProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.SecurityLogic;

namespace LormeNix.Common.UI.ViewModel
{
    public abstract class BaseSavableBaseViewModel : ValidatableViewModel, IChangesDiscardable, ISavableViewModel
    {
        #region Constructor
        public BaseSavableBaseViewModel(ISavableViewModelDependencies dependencies)
        {
            // A null dependencies object throws ArgumentNullException. Only its MessageBoxService
            // is kept.
            if (dependencies == null)
            {
                throw new ArgumentNullException("dependencies");
            }
            MessageBoxService = dependencies.MessageBoxService;
        }
        #endregion Constructor

        #region Protected Properties
        protected LormeNix.Common.UI.Services.IMessageBoxService MessageBoxService { get; }
        #endregion Protected Properties

        #region IChangesDiscardable
        public virtual void DiscardChanges()
        {
            // Only BaseEntity models are reverted, using the cache for the entity's runtime type
            // and the entry under its Id. Any other model, including null, makes this a no-op.
            BaseEntity bizEntity = GetModel() as BaseEntity;
            if (bizEntity != null)
            {
                EntityCache cache = EntityCacheFactory.Instance.GetCache(bizEntity.GetType());
                ManagerBCHelper.DeepCopy(cache.GetValue(bizEntity.Id), bizEntity, cache);
            }
        }
        #endregion IChangesDiscardable

        #region ISavableViewModel
        public bool CanSave()
        {
            return HasSavePrivilege();
        }
        public abstract ICommand SaveCommand { get; }
        public abstract ICommand SaveAndCloseCommand { get; }
        public abstract ICommand CancelChangesCommand { get; }

        public abstract bool Save();

        #endregion ISavableViewModel

        #region Protected Methods

        /// <summary>
        /// Returns null unless overridden. A null model makes HasSavePrivilege return true and
        /// DiscardChanges do nothing.
        /// </summary>
        protected virtual object GetModel()
        {
            return null;
        }

        protected bool HasSavePrivilege()
        {
            // Starts as true, so saving is allowed for a null model, a model of any other type, or
            // a Mode other than Edit or AddNew.
            bool hasSavePrivilege = true;
            object model = GetModel();
            ISecurityLogicModel securityLogicModel = this as ISecurityLogicModel;
            if(securityLogicModel != null)
            {
                model = securityLogicModel.GetSecurityModel(model);                
            }
            if(model == null)
            {
                hasSavePrivilege = true;
            }
            else if(model is BaseEntity bizEntity)
            {
                if(Mode == Mode.Edit)
                {
                    hasSavePrivilege = SecurityLogicAPI.CanUpdate(bizEntity);
                }
                else if (Mode == Mode.AddNew)
                {
                    hasSavePrivilege = SecurityLogicAPI.CanCreate(bizEntity);
                }
            }
            else if (model is System.Enum enumModel)
            {
                Privilege privilege = SecurityLogicAPI.GetCurrentUserPrivilege(enumModel);
                if (Mode == Mode.Edit)
                {
                    // Flag test on the current user's privilege: editing needs the Update bit,
                    // while adding accepts Create or Active. For example, a privilege holding only
                    // Create allows AddNew but refuses Edit.
                    hasSavePrivilege = (privilege & Privilege.Update) != 0;
                }
                else if (Mode == Mode.AddNew)
                {
                    hasSavePrivilege = (privilege & Privilege.Create) != 0 || (privilege & Privilege.Active) != 0;
                }
            }
            return hasSavePrivilege;
        }
        protected virtual void PostSave(ResultInfo resultInfo)
        {
            // An error result changes nothing, so the edits, the Mode and the pending history
            // records all remain.
            if (!resultInfo.HasError)
            {
                ClearHistoryRecords();
                if (Mode == Mode.AddNew)
                {
                    // Once inserted, the entity exists, so the next save must update it and the
                    // privilege check must use CanUpdate.
                    Mode = Mode.Edit;
                }
                HasChanges = false;
            }
        }

        protected virtual void ClearHistoryRecords()
        {
            IHistoryRecordsContainerProvider historyRecordsContainerProvider = this as IHistoryRecordsContainerProvider;
            if (historyRecordsContainerProvider != null)
            {
                historyRecordsContainerProvider.Container.ClearHistoryRecords();
            }
        }
        protected virtual IEnumerable<HistoryRecord> GetHistoryRecords()
        {
            // Without a history container the result is an empty sequence, so callers can pass it
            // straight on.
            IHistoryRecordsContainerProvider historyRecordsContainerProvider = this as IHistoryRecordsContainerProvider;
            if (historyRecordsContainerProvider != null)
            {
                return historyRecordsContainerProvider.Container.HistoryRecords;
            }
            return Enumerable.Empty<HistoryRecord>();
        }

        #endregion Protected Methods
    }
}
