/*
 * Starts a save-as on a single-entity view model after dealing with unsaved changes. In AddNew or
 * SaveAs mode the pending changes are simply saved; otherwise the user is asked whether to save
 * first. InitializeSaveAs receives whether the copy is treated as new, which is false only when
 * the user chose Yes and the save left no errors.
 */
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Designer;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class SaveAsCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public SaveAsCmd(BaseViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            //Update the source for validation
            ViewValidator.UpdateAllSources(this.ViewModel);

            bool isNew = true;

            // With no unsaved changes or no save command there is no prompt, and save-as starts
            // with isNew true.
            if(this.ViewModel != null && this.ViewModel.HasChanges && this.ViewModel.SaveCommand != null)
            {
                // In these modes the save command runs and the method returns, so InitializeSaveAs
                // is not called.
                if(this.ViewModel.Mode == EditMode.AddNew || this.ViewModel.Mode == EditMode.SaveAs)
                {
                    this.ViewModel.SaveCommand.Execute(null);
                    return;
                }
                
                MessageBoxEx.ResultValue result = MessageBoxEx.ResultValue.Cancel;
                result = MessageBoxEx.ShowSaveConfirmationMessage(string.Format(GlobalResources.GetString("System_SaveAs_Confirmation_Msg"), this.ViewModel.ObjectName, this.ViewModel.ObjectName));
                // Any answer other than Yes or Cancel, such as No, skips saving and continues to
                // InitializeSaveAs with isNew true.
                if(result == MessageBoxEx.ResultValue.Yes)
                {
                    this.ViewModel.SaveCommand.Execute(null);
                    // A save counts as failed when it leaves entries in Errors; the return then
                    // skips InitializeSaveAs.
                    if(this.ViewModel.Errors != null && this.ViewModel.Errors.Count > 0)
                    {
                        //Break out -- save has failed
                        return;
                    }
                    else
                    {
                        isNew = false;
                    }

                }
                else if(result == MessageBoxEx.ResultValue.Cancel)
                {
                    //Break out due to cancel
                    return;
                }
            }

            this.ViewModel.InitializeSaveAs(isNew);            
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanExecuteSaveAs();
        }
    }
}
