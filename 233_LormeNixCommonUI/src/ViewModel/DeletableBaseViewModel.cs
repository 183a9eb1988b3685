/*
 * Adds a delete command to the savable view-model base. The command is enabled only while the
 * current user holds delete privilege on the model. Running it asks for confirmation, checks
 * privilege again, deletes through the common service, clears validation errors on success and
 * reports the outcome. Privilege is judged on the model from GetModel, or on the security model
 * substituted for it when the view model implements ISecurityLogicModel. Subclasses can replace
 * the confirmation, the deletion itself and the post-delete handling.
 */
using System;
using System.Windows.Input;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Resources;
using MessageBoxEx = LormeNix.Foundation.UI.Controls.MessageBoxEx;
using Resource = LormeNix.Infrastructure.Resources.Resource;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Common.SecurityLogic;
using Prism.Commands;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Wraps business entities to provide specific display and editting capabilities required by the application.
    /// </summary>
    public abstract class DeletableBaseViewModel : SavableBaseViewModel, IDeletableViewModel
    {
        #region Fields

        /// <summary>
        /// Held as a DelegateCommand, which lets derived classes raise CanExecuteChanged;
        /// DeleteCommand exposes it only as ICommand.
        /// </summary>
        protected readonly DelegateCommand _deleteCommand;

        #endregion

        #region Constructors

        protected DeletableBaseViewModel(ISavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _deleteCommand = new DelegateCommand(Delete, CanDelete);
        }

        #endregion

        #region Properties

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
        }

        #endregion

        #region Methods

        protected virtual void Delete()
        {
            MessageBoxEx.ResultValue deleteConfirmResult = DisplayDeleteConfirmation();
            if (deleteConfirmResult == MessageBoxEx.ResultValue.Yes)
            {
                // Checked again at execution time, not only through CanDelete, so a call that
                // skips CanExecute still meets the privilege check.
                if (HasDeletePrivilege())
                {
                    ResultInfo deleteResult = DoDelete();
                    if (!deleteResult.HasError)
                    {
                        // Validation errors are cleared only on success; PostDelete runs in both
                        // cases.
                        if (Validator != null)
                        {
                            Validator.RemoveAllErrors();
                        }
                    }  
                    PostDelete(deleteResult);
                }
                else
                {
                    object obj = GetModel();
                    ISecurityLogicModel securityLogicModel = this as ISecurityLogicModel;
                    if (securityLogicModel != null)
                    {
                        obj = securityLogicModel.GetSecurityModel(obj);
                    }
                    // This branch only runs for a non-null model, since HasDeletePrivilege grants
                    // a null model; the message names its runtime type.
                    MessageBoxEx.ShowInformationMessage(string.Format(Resource.SecurityException_DeleteEntity, obj.GetType().Name));
                }
            }
        }

        protected virtual bool CanDelete()
        {
            return this.HasDeletePrivilege();
        }

        protected bool HasDeletePrivilege()
        {
            bool flag = false;
            object securityModel = this.GetModel();
            ISecurityLogicModel securityLogicModel = this as ISecurityLogicModel;
            if (securityLogicModel != null)
            {
                securityModel = securityLogicModel.GetSecurityModel(securityModel);
            }
            // No model at all counts as deletable. An entity is checked by
            // SecurityLogicAPI.CanDelete, an enum by testing the Delete bit of the user's
            // privilege flags, and any other type is denied.
            if (securityModel == null)
            {
                flag = true;
            }
            else
            {
                BaseEntity baseEntity = securityModel as BaseEntity;
                if (baseEntity != null)
                {
                    flag = SecurityLogicAPI.CanDelete(baseEntity);
                }
                else if (securityModel is Enum)
                {
                    flag = (SecurityLogicAPI.GetCurrentUserPrivilege((Enum)securityModel, null) & Privilege.Delete) != 0;
                }
            }
            return flag;
        }

        protected virtual ResultInfo DoDelete()
        {
            var service = new CommonService();
            // A model that is not a BaseEntity is passed to the service as null.
            return service.Delete(GetModel() as BaseEntity);
        }

        protected virtual MessageBoxEx.ResultValue DisplayDeleteConfirmation()
        {
            return MessageBoxEx.ShowWarningMessage(Resource.System_Delete_Warning_Msg);
        }

        protected virtual void PostDelete(ResultInfo resultInfo)
        {
            if (resultInfo.HasError)
            { 
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, resultInfo.Errors);
                return;
            }
            // Clearing HasChanges on success also refreshes the CanExecute of the save and cancel
            // commands through the SavableBaseViewModel setter.
            HasChanges = false;
        }
        #endregion
    }
}
