/*
 * Saves a view model and then each of its children, gathering every validation error into one list
 * shown together. Execute calls SaveMainViewModel, which saves the main view model through ISave
 * and then hands its IParent children to SaveSubViewModels. The view model must implement IParent,
 * or the cast at the start throws.
 */
namespace LormeNix.Reporting.ViewModel.Commands
{
    using System.Collections;
    using System.Collections.Generic;

    using LormeNix.Foundation.Validation;
    using LormeNix.Reporting.View;

    public class SaveMainViewModelCmd : BaseCommand<BaseViewModel>
    {
        #region Ctor

        public SaveMainViewModelCmd(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        #endregion

        #region Overrides

        public override void Execute(object parameter)
        {
            // The parameter and the bool result are both ignored here.
            SaveMainViewModel();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Saves the main viewmodel's unsaved data.
        /// </summary>
        /// <returns>True, if save has no errors. False otherwise.</returns>
        protected virtual bool SaveMainViewModel()
        {
            var parentToSave = (IParent)this.ViewModel;
            var brokenRules = new List<BrokenRule>();

            var saveViewModel = this.ViewModel as ISave;
            if (saveViewModel != null && saveViewModel.SaveCommand != null)
            {
                // The main view model is saved through Save() directly, whatever its HasChanges
                // value; its errors are read only when that save fails.
                if (saveViewModel.Save())
                {
                    saveViewModel.HasChanges = false;
                }
                else
                {
                    var validation = this.ViewModel as IValidate;
                    if (validation != null && validation.Errors.Count > 0)
                    {
                        brokenRules.AddRange(validation.Errors);
                    }
                }
            }

            // Children are saved even after a failed main save. For example, two main errors plus
            // one child error show three rules and return false.
            brokenRules.AddRange(SaveSubViewModels(parentToSave.Children).ToArray());
            if (brokenRules.Count > 0)
            {
                this.ViewModel.ShowErrorMessages(brokenRules);
            }

            return brokenRules.Count < 1;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Items that do not implement ISave are not saved, but their errors are still collected.
        /// </summary>
        private List<BrokenRule> SaveSubViewModels(IList subViewModels)
        {
            var brokenRules = new List<BrokenRule>();
            foreach (var viewModel in subViewModels)
            {
                var saveViewModel = viewModel as ISave;
                if (saveViewModel != null && saveViewModel.HasChanges && saveViewModel.SaveCommand != null)
                {
                    // HasChanges is cleared only when the child reports no validation errors after
                    // its save.
                    saveViewModel.SaveCommand.Execute(null);
                    var childValidation = viewModel as IValidate;
                    if (childValidation == null || childValidation.Errors.Count < 1)
                    {
                        saveViewModel.HasChanges = false;
                    }
                }

                // Errors come from every IValidate child, including children not saved in this
                // pass.
                var validation = viewModel as IValidate;
                if (validation != null && validation.Errors.Count > 0)
                {
                    brokenRules.AddRange(validation.Errors);
                }
            }

            return brokenRules;
        }
        #endregion
    }
}
