/*
 * Supplies save, save-and-close and cancel commands for editing view models. Save checks the
 * user's update privilege, runs validation, hands a valid model to DoSave and then calls PostSave
 * with the result, whether it succeeded or not. Cancel asks the user whether to keep, discard or
 * save pending changes. Setting HasChanges refreshes the save and cancel commands, which both
 * depend on it. The default DoSave inserts or updates the model through the common service,
 * depending on Mode.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using MessageBoxEx = LormeNix.Foundation.UI.Controls.MessageBoxEx;
using Resource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Provides the save, save and close and cancel commands for view models that edit business entities.
    /// </summary>
    public abstract class SavableBaseViewModel : BaseSavableBaseViewModel
    {
        #region Fields

        private readonly DelegateCommand _saveAndCloseCommand;
        private readonly DelegateCommand _saveCommand;
        private readonly DelegateCommand _cancelChangesCommand;

        #endregion

        #region Constructors

        protected SavableBaseViewModel(ISavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            // Save needs pending changes as well as CanSave, while save-and-close needs only
            // CanSave, so it stays enabled with no changes.
            _saveCommand = new DelegateCommand(() => Save(), () => HasChanges && CanSave());
            _saveAndCloseCommand = new DelegateCommand(SaveAndClose, CanSave);
            _cancelChangesCommand = new DelegateCommand(() => CancelChanges(), () => HasChanges);
        }

        #endregion

        #region Properties

        public override ICommand SaveCommand
        {
            get { return _saveCommand; }
        }

        public override ICommand CancelChangesCommand
        {
            get { return _cancelChangesCommand; }
        }

        public override ICommand SaveAndCloseCommand
        {
            get { return _saveAndCloseCommand; }
        }

        public override bool HasChanges
        {
            get { return base.HasChanges; }
            set
            {
                base.HasChanges = value;
                // Refreshes only the two commands whose CanExecute reads HasChanges;
                // save-and-close does not read it.
                _saveCommand.RaiseCanExecuteChanged();
                _cancelChangesCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks the user what to do with pending changes.
        /// </summary>
        /// <returns>true if the changes are kept and the cancel is aborted.</returns>
        public virtual bool CancelChanges()
        {
            // Returns true when the user keeps the changes: Cancel or closing the box aborts, and
            // Yes aborts only if the save fails. With no pending changes it returns false without
            // asking.
            bool cancelled = false;
            if (HasChanges)
            {
                switch (MessageBoxEx.ShowQuestionMessage(Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel))
                {
                    case MessageBoxEx.ResultValue.Cancel:
                    case MessageBoxEx.ResultValue.XButton:
                        cancelled = true;
                        break;
                    case MessageBoxEx.ResultValue.No:
                        // No discards the edit: errors are cleared, DiscardChanges reverts the
                        // model, then HasChanges is reset and the view returns to View mode.
                        if (Validator != null)
                        {
                            Validator.RemoveAllErrors();
                        }
                        DiscardChanges();
                        HasChanges = false;
                        Mode = Mode.View;
                        break;
                    case MessageBoxEx.ResultValue.Yes:
                        cancelled = !Save();
                        break;
                    default:
                        // Any other result value throws.
                        throw new InvalidEnumArgumentException();
                }
            }
            return cancelled;
        }

        public override bool Save()
        {
            ResultInfo resultInfo;
            return Save(out resultInfo);
        }

        public virtual bool Save(out ResultInfo resultInfo)
        {
            resultInfo = ResultInfo.ValidResult;
            // Without update privilege nothing is validated or saved and PostSave is not called;
            // the user sees a message naming the model's, or the security model's, type and false
            // is returned.
            if (HasSavePrivilege())
            {
                IList<BrokenRule> brokenRules = Validate();
                // A null or empty list means validation passed; otherwise the broken rules become
                // the returned ResultInfo.
                if (brokenRules != null && brokenRules.Count > 0)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, brokenRules);
                    resultInfo = new ResultInfo(brokenRules);
                }
                else
                {
                    resultInfo = DoSave();
                    if (resultInfo.HasError)
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, resultInfo.Errors);
                    }
                }
                PostSave(resultInfo);
                return !resultInfo.HasError;
            }

            object obj = GetModel();
            ISecurityLogicModel securityLogicModel = this as ISecurityLogicModel;
            if (securityLogicModel != null)
            {
                obj = securityLogicModel.GetSecurityModel(obj);
            }
            MessageBoxEx.ShowInformationMessage(string.Format(Resource.SecurityException_UpdateEntity, obj.GetType().Name));
            return false;
        }

        protected void SaveAndClose()
        {
            // Closes only after a successful save; a failed or refused save keeps the view open.
            if (Save())
            {
                OnRequestClose(true);
            }
        }

        protected virtual ResultInfo DoSave()
        {
            ResultInfo resultInfo = ResultInfo.ValidResult;
            var service = new CommonService();
            // A model that is not a BaseEntity is skipped and the valid result returned, so the
            // save reports success without writing anything.
            BaseEntity entity = GetModel() as BaseEntity;
            IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();
            if (entity != null)
            {
                // AddNew inserts; any other mode updates the existing entity.
                if (Mode == Mode.AddNew)
                {
                    resultInfo = service.Insert(entity, historyRecords);
                }
                else
                {
                    resultInfo = service.Update(entity, historyRecords);
                }
            }
            return resultInfo;
        }

        #endregion
    }
}
