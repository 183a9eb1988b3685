/*
 * Adds asynchronous save, save-and-close and cancel-changes commands to the savable base view
 * model. Every save path runs through SaveAsync, which checks the save privilege, validates, runs
 * the overridable DoSave while a progress dialog is shown, reports errors and hands the result to
 * PostSave. CancelChanges asks the user what to do with pending edits and then keeps, discards or
 * saves them. Derived classes must change HasChanges through this property so the buttons
 * re-evaluate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.UI.Services;
using LormeNix.Common.SecurityLogic;

namespace LormeNix.Common.UI.ViewModel
{
    public abstract class AsyncSavableBaseViewModel : BaseSavableBaseViewModel
    {
        #region fields
        /// <summary>
        /// Required: the constructor throws ArgumentNullException when it is null. It is used only
        /// to show the progress dialog while DoSave runs.
        /// </summary>
        private readonly ICommonDialogService _dialogService;
        private readonly AsyncCommand _saveAndCloseCommand;
        private readonly AsyncCommand _saveCommand;
        private readonly AsyncCommand _cancelChangesCommand;
        #endregion fields

        #region Constructor
        protected AsyncSavableBaseViewModel(ISavableViewModelDependencies dependencies, ICommonDialogService dialogService)
            : base(dependencies)
        {
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

            // Save needs both pending changes and the save privilege. Save-and-close needs only
            // the privilege. Cancel needs only pending changes.
            _saveCommand = new AsyncCommand(SaveAsync, () => HasChanges && CanSave());
            _saveAndCloseCommand = new AsyncCommand(SaveAndClose, CanSave);
            _cancelChangesCommand = new AsyncCommand(CancelChanges, () => HasChanges);
        }
        #endregion Constructor

        #region Public Properties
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
                // Only these two commands read HasChanges in their predicates, so only they are
                // told to re-query CanExecute.
                _saveCommand.RaiseCanExecuteChanged();
                _cancelChangesCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion Public Properties

        #region public ISavableViewModel
        /// <summary>
        /// Returns true when the caller should stop its own action and false when it may go on.
        /// With no pending changes it returns false without asking. A failed save also returns
        /// true, because the edits are still pending.
        /// </summary>
        public virtual async Task<bool> CancelChanges()
        {
            bool cancelClose = false;
            if (HasChanges)
            {
                var result = MessageBoxEx.ShowQuestionMessage(Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel);
                switch (result)
                {
                    // Cancel keeps the changes and stops the caller; Yes shares OK's value and saves.
                    case MessageBoxEx.ResultValue.Cancel:
                        cancelClose = true;
                        break;
                    case MessageBoxEx.ResultValue.No: // discard any changes
                        if(Validator != null)
                        {
                            Validator.RemoveAllErrors();
                        }
                        DiscardChanges();
                        HasChanges = false;
                        // Discarding always leaves the view model in Edit, even when it was adding
                        // a new entity.
                        Mode = Mode.Edit;
                        break;
                    case MessageBoxEx.ResultValue.OK: // save changes
                        cancelClose = !(await SaveAsync()).Item1;
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
            return cancelClose;
        } 

        /// <summary>
        /// Synchronous entry point: it blocks the calling thread on SaveAsync's Result and returns
        /// only the success flag, dropping the ResultInfo.
        /// </summary>
        public override bool Save()
        {
            return SaveAsync().Result.Item1;
        }

        /// <summary>
        /// Returns true only when the privilege check passes, validation finds no broken rules and
        /// DoSave reports no error. Validation failures skip DoSave but still reach PostSave, which
        /// changes nothing for an error result. A missing privilege returns false without calling
        /// PostSave.
        /// </summary>
        public virtual async Task<(bool, ResultInfo)> SaveAsync()
        {
            ResultInfo resultInfo = ResultInfo.ValidResult;
            if (HasSavePrivilege())
            {
                IList<BrokenRule> errors = Validate();
                if (errors != null && errors.Count > 0)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, errors);
                    resultInfo = new ResultInfo(errors);
                }
                else
                {
                    // DoSave is started before the dialog is shown, so the dialog receives the
                    // running task. The await then reads its result.
                    Task<ResultInfo> saveTask = DoSave();
                    _dialogService.ShowProgressDialog(saveTask, LormeNix.Common.Resources.Resource.Save_Header, LormeNix.Common.Resources.Resource.Save_Message, 200);
                    resultInfo = await saveTask;
                    if (resultInfo.HasError)
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, resultInfo.Errors);
                    }
                }
                PostSave(resultInfo);
                return (!resultInfo.HasError, resultInfo);
            }
            else
            {
                // The message names the runtime type of the same object HasSavePrivilege checked:
                // the security model when this view model implements ISecurityLogicModel.
                object model = GetModel();
                ISecurityLogicModel securityLogicModel = this as ISecurityLogicModel;
                if (securityLogicModel != null)
                {
                    model = securityLogicModel.GetSecurityModel(model);
                }
                string info = string.Format(Resource.SecurityException_UpdateEntity, model.GetType().Name);
                MessageBoxEx.ShowInformationMessage(info, MessageBoxEx.MessageBoxExButton.OK);
                resultInfo = new ResultInfo(new[] { new BrokenRule(info) });
                return (false, resultInfo);
            }
        }

        protected async Task SaveAndClose()
        {
            if ((await SaveAsync()).Item1)
            {
                OnRequestClose(true);
            }
        }

        /// <summary>
        /// Provide a default save function that can be used by all derived classes
        /// </summary>
        protected virtual async Task<ResultInfo> DoSave()
        {
            // A model that is not a BaseEntity, including null, is not stored, and ValidResult
            // comes back, so SaveAsync treats it as a success.
            ResultInfo resultInfo = ResultInfo.ValidResult;
            var service = new LormeNix.Infrastructure.UI.Services.CommonService();
            BaseEntity entity = GetModel() as BaseEntity;
            // History records are read on the calling thread. Only the Insert or Update call runs
            // on the thread pool.
            var historyRecords = GetHistoryRecords();
            if (entity != null)
            {
                await Task.Run(() =>
                {
                    // AddNew inserts and every other mode updates. After a successful insert,
                    // PostSave switches the mode to Edit, so the next save updates the same
                    // entity.
                    if (Mode == Mode.AddNew)
                    {
                        resultInfo = service.Insert(entity, historyRecords);
                    }
                    else
                    {
                        resultInfo = service.Update(entity, historyRecords);
                    }
                });
            }
            return resultInfo;
        }
        #endregion
    }
}
