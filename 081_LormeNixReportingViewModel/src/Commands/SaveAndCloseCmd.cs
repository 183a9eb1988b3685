/*
 * Save command that closes the view model after a successful save, taking the close result from a
 * command parameter that must parse as true or false; a failed save leaves the view model open
 * with its errors shown by SaveCmd.
 */
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Reporting.ViewModel.Commands
{
    public class SaveAndCloseCmd<TEntity> : SaveCmd<TEntity>
        where TEntity : BaseEntity
    {
        public override void Execute(object parameter)
        {
            bool closeResult;

            // Validated before saving, so a bad parameter throws and nothing is saved.
            if (!IsParameterBoolean(parameter, out closeResult))
            {
                throw new ArgumentException("SaveAndCloseCommand's CommandParameter has to be true or false to set the CloseResult");
            }

            if (SaveViewModel())
            {
                CloseViewModel(closeResult);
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

        public SaveAndCloseCmd(BaseViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Virtual hook so a subclass can change how the view model is closed after a successful
        /// save.
        /// </summary>
        protected virtual void CloseViewModel(bool boolParameter)
        {
            this.ViewModel.Close(boolParameter);
        }
    }
}
