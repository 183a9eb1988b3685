using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// View model for the dialog that edits the name of an output scheme.
    /// </summary>
    public class EditSchemeNameViewModel : BaseViewModel<OutputScheme>
    {
        #region Constructors

        /// <summary>
        /// Creates the view model for the given scheme.
        /// </summary>
        /// <param name="scheme">The scheme whose name is edited.</param>
        public EditSchemeNameViewModel(OutputScheme scheme)
            : base(scheme, EditMode.None)
        {                                    
        }        

        #endregion

        #region Properties

        /// <summary>
        /// Get and Set the Scheme name through an adapter.
        /// </summary>
        public string SchemeName
        {
            get
            {
                if (Entity != null)
                    return Entity.Name;
                else
                    return null;
            }

            set
            {
                // Without an entity the typed value is dropped, and the getter keeps returning
                // null.
                if (Entity != null && Entity.Name != value)
                {
                    Entity.Name = value;                    
                    // Raised only when the name actually changed, so re-entering the same text
                    // does not notify.
                    OnPropertyChanged("SchemeName");
                }
            }
        }


        /// <summary>
        /// Indicates the  maximum number of characters the name can contain.
        /// </summary>
        public int NameMaxLength
        {
            get 
            {
                // The dialog's length limit; ValidateSchemeName is not shown to enforce the same
                // figure.
                return 50;
            }
        }        

        /// <summary>
        /// Ok command that gets triggered from the Scheme Name dialog.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new OkCmd(this);
                return _okCommand;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Overrides the base Validate method.  Checks the scheme
        /// name through the scheme business component.
        /// </summary>        
        public override void Validate()
        {
            // The business component is looked up by the entity type name under the default data
            // context, so the cast holds only while that mapping returns an OutputSchemeBC.
            OutputSchemeBC bc = (OutputSchemeBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(OutputScheme).Name);

            // Validates the entity in place; the setter has already written the typed name into
            // the scheme, so the rules see the current text.
            List<BrokenRule> brokenRules = bc.ValidateSchemeName(Entity);
            // A null or empty result means no rule was broken and nothing is added to Errors.
            if (brokenRules != null && brokenRules.Count > 0) // add to the view model
            {
                Errors.AddRange(brokenRules.ToArray());
            }
        }

        public override bool CanClose(bool closeResult)
        {
             return true;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Validates the scheme name and closes the dialog when it is valid.
        /// </summary>        
        internal class OkCmd : BaseCommand<EditSchemeNameViewModel>
        {
            public OkCmd(EditSchemeNameViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The wait cursor covers the business rule check; it is reset after it whether or
                // not the dialog closes.
                WindowHelper.GetActiveWindow().Cursor = System.Windows.Input.Cursors.Wait;
                ViewModel.Validate();
                if (!ViewModel.HasErrors)
                {
                    // Close runs only with no errors, so a failed check leaves the dialog open
                    // showing the broken rules.
                    ViewModel.Close(true);
                }
                WindowHelper.GetActiveWindow().Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        #endregion

        private ICommand _okCommand;
    }
}
