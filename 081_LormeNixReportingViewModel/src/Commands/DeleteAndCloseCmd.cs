/*
 * Delete command that also closes the view model, using the command parameter, which must read
 * true or false, as the close result; the view model closes only when the confirmed delete
 * succeeds.
 */
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Reporting.ViewModel.Commands
{
    public class DeleteAndCloseCmd<TEntity> : DeleteCmd<TEntity>
        where TEntity : BaseEntity
    {
        public DeleteAndCloseCmd(BaseViewModel<TEntity> baseViewModel)
            : base(baseViewModel)
        {
        }

        public override void Execute(object parameter)
        {
            bool closeResult;
            // Checked before the confirmation prompt, so a missing or non-boolean parameter throws
            // without asking or deleting.
            if (!IsParameterBoolean(parameter, out closeResult))
            {
                throw new ArgumentException("DeleteAndCloseCommand's CommandParameter has to be true or false to set the CloseResult");
            }

            if (DeleteViewModel())
            {
                this.ViewModel.Close(closeResult);
            }
        }

        private bool IsParameterBoolean(object parameter, out bool boolParameter)
        {
            boolParameter = false;
            if (parameter == null)
            {
                return false;
            }

            return bool.TryParse(parameter.ToString(), out boolParameter);
        }
    }
}
