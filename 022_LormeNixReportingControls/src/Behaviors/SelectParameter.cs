/*
 * Selection parameter that can be declared and bound in markup: the toggle and range flags are
 * dependency properties registered through RegisterDataProperty, while the selected and focus
 * state live in plain fields. A command records that state with SetSelectionState, and once
 * FixSelectionState runs, later calls leave it unchanged; SelectBehavior's post-CanExecute step
 * calls FixSelectionState on any ISelectParameter it receives.
 */
namespace LormeNix.Reporting.Controls.Behaviors
{
    using System.Windows;

    /// <summary>
    /// <see cref="IBehaviorParameter"/> implementation that allows for intensive configuration of the selection
    /// mechanism.
    /// </summary>
    public class SelectParameter : FreezableParameter, ISelectParameter
    {
        /// <summary>
        /// Starts true in the constructor; FixSelectionState clears it and nothing here sets it
        /// back, so the lock is one-way.
        /// </summary>
        private bool _canSetSelection;
        /// <summary>
        /// Null until SetSelectionState runs; while null, IsSelection and IsDeselection both return
        /// false.
        /// </summary>
        private bool? _isSelected;
        /// <summary>
        /// Null reads as false, so FocusedOnSelection is false until a state is recorded.
        /// </summary>
        private bool? _focusOnSelection;

        /// <summary>
        /// Identifies the <b>IsToggleSelection</b> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsToggleSelectionProperty =
            RegisterDataProperty("IsToggleSelection", typeof(bool), typeof(SelectParameter), false);

        /// <summary>
        /// Identifies the <b>IsRangeSelection</b> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRangeSelectionProperty =
            RegisterDataProperty("IsRangeSelection", typeof(bool), typeof(SelectParameter), false);

        static SelectParameter()
        {
        }

        public SelectParameter()
        {
            _canSetSelection = true;
        }

        #region ISelectParameter Members

        public bool IsSelection
        {
            get { return _isSelected.HasValue && !_isSelected.Value; }
        }

        public bool IsDeselection
        {
            get { return _isSelected.HasValue && _isSelected.Value; }
        }

        public bool FocusedOnSelection
        {
            get { return _focusOnSelection.GetValueOrDefault(false); }
        }

        public bool IsToggleSelection
        {
            get { return (bool)GetValue(IsToggleSelectionProperty); }
            set { SetValue(IsToggleSelectionProperty, value); }
        }

        public bool IsRangeSelection
        {
            get { return (bool)GetValue(IsRangeSelectionProperty); }
            set { SetValue(IsRangeSelectionProperty, value); }
        }

        /// <summary>
        /// Ignored once locked: SetSelectionState(true, true) after FixSelectionState keeps the
        /// earlier values.
        /// </summary>
        public void SetSelectionState(bool isSelected, bool focusOnSelection)
        {
            if (_canSetSelection)
            {
                _isSelected = isSelected;
                _focusOnSelection = focusOnSelection;
            }
        }

        public void FixSelectionState()
        {
            _canSetSelection = false;
        }

        #endregion ISelectParameter Members
    }
}
