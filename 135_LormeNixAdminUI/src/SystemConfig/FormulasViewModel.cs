/*
 * Wraps a formula builder view model so that the formulas tab can act as a savable, cleanup-aware
 * and activation-aware view. HasChanges and the save and cancel commands are passed straight
 * through to the builder, and the builder is initialized each time the tab becomes active.
 * Lock-status messages from the builder are republished on the event aggregator, tagged with this
 * shell's id.
 */
using System;
using System.Windows.Input;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using Prism;
using Prism.Events;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Required because the Formulas view is a stand-alone, and cannot be integrated in the 
    /// ProductionSetupViewModel. This is because its view will mess up the formatting(it will
    /// load the contentcontrol first and then the formulas view).
    /// 
    /// Instead, it was created as a stand-alone view.
    /// </summary>
    public class FormulasViewModel : EmptyViewModel, ISavableViewModel, ICleanupable, IActiveAware
    {
        #region Constructors
        public FormulasViewModel(FormulaBuilderUCViewModel userControl, IEventAggregator eventAggregator, Guid shellId)
        {
            // The shell id is a Guid value type and is not checked.
            if (userControl == null) throw new ArgumentNullException("userControl");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");

            _shellId = shellId;
            _formulaBuilderViewModel = userControl;
            _formulaBuilderViewModel.DisplayLockStatus += DisplayLockStatus;
            _eventAggregator = eventAggregator;
            // The structure alias schemes are loaded once, when the view model is constructed.
            ApplicationModel.LoadStructureAliasSchemes();

        }
        #endregion

        #region Properties
        /// <summary>
        /// No state is held here; both read and write go to the builder.
        /// </summary>
        public bool HasChanges
        {
            get { return _formulaBuilderViewModel.HasChanges; }
            set { _formulaBuilderViewModel.HasChanges = value; }
        }

        public ICommand SaveCommand
        {
            get { return _formulaBuilderViewModel.SaveCommand; }
        }

        public ICommand CancelChangesCommand
        {
            get { return _formulaBuilderViewModel.CancelChangesCommand; }
        }

        public event EventHandler IsActiveChanged;

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set 
            {
                // Set reports whether the value actually changed, so the activation logic runs
                // only on a real change and not on a repeated assignment.
                if (Set(ref _isActive, value, "IsActive"))
                    OnIsActiveChanged(new EventArgs()); 
            }
        }
        #endregion

        #region Public Methods

        public void Cleanup()
        {
            // Detaches from the builder's event before the builder cleans itself up.
            _formulaBuilderViewModel.DisplayLockStatus -= DisplayLockStatus;
            _formulaBuilderViewModel.Cleanup();
        }

        public FormulaBuilderUCViewModel FormulaBuilderViewModel
        {
            get { return _formulaBuilderViewModel; }
        }

        #endregion

        #region Private Fields
        private readonly FormulaBuilderUCViewModel _formulaBuilderViewModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly Guid _shellId;

        #endregion

        #region Private Methods
        protected virtual void OnIsActiveChanged(EventArgs e)
        {
            // Initializes the builder on every activation, but not on deactivation, so each return
            // to the tab reloads its formulas.
            if (IsActive)
                FormulaBuilderViewModel.Initialize();
            IsActiveChanged.RaiseEvent(this, e);
        }

        private void DisplayLockStatus(object sender, DisplayStatusBarMessageEventArgs e)
        {
            // Use the locking event to communicate with the shell as to what admin lock is active.            
            _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Publish(new DisplayStatusBarMessageEventArgs(e.Message, _shellId));
        }
        #endregion
    }
}
