using System.Collections.Generic;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Change the web pattern of a modeled truss.
    /// </summary>
    public abstract class ChangeWebPatternPanelsCommand : TrussDesignEngineCommand
    {
        #region Methods...

        /// <summary>
        /// Determines whether the web pattern can be changed on a truss.
        /// </summary>
        /// <param name="trussFrame">The truss on which the web pattern will be changed.</param>
        /// <returns>
        /// Returns true  if the web pattern can be changed.  False if not possible.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Also returns, through the out parameters, the current pattern, the panel limits for each
        /// chord, the candidate patterns and whether alternatives exist. When it returns false,
        /// callers should not rely on the out values.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, out string webPattern, out List<PanelOptions> topChordPanelOptions, out List<PanelOptions> bottomChordPanelOptions, out List<string> webPatterns, out bool alternatives);

        /// <summary>
        /// Changes the web pattern on a given truss.
        /// </summary>
        /// <param name="trussFrame">The truss on which the web pattern will be changed.</param>
        /// <param name="webPattern">web pattern string</param>
        /// <returns>
        /// Returns true if successful.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, string webPattern, List<PanelEdit> topChordEdits, List<PanelEdit> bottomChordEdits);

        #endregion // Methods...

        #region Properties...

        /// <summary>
        /// Gets the TrussDesignEngineCommandIdentifier.ChangeWebPatternPanels.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get { return TrussDesignEngineCommandIdentifier.ChangeWebPatternPanels; }
        }
        #endregion // Properties...

        /// <summary>
        /// Describes the panel count limits offered for one chord. CurrentCount is expected to lie
        /// between MinimumCount and MaximumCount, but no setter enforces this.
        /// </summary>
        public class PanelOptions
        {
            private int _currentCount;
            private int _minimumCount;
            private int _maximumCount;
            /// <summary>
            /// Tells the editor whether to offer a symmetric edit choice for this chord.
            /// </summary>
            private bool _isSymmetricEditCheckBoxNeeded;
            private bool _isEditable;

            public int CurrentCount { get { return _currentCount; } set { _currentCount = value; } }
            public int MinimumCount { get { return _minimumCount; } set { _minimumCount = value; } }
            public int MaximumCount { get { return _maximumCount; } set { _maximumCount = value; } }
            public bool IsSymmetricEditCheckBoxNeeded { get { return _isSymmetricEditCheckBoxNeeded; } set { _isSymmetricEditCheckBoxNeeded = value; } }
            public bool IsEditable { get { return _isEditable; } set { _isEditable = value; } }
        }

        /// <summary>
        /// Carries the panel count chosen for one chord back into Execute. It holds only the values
        /// the user may change, not the limits.
        /// </summary>
        public class PanelEdit
        {
            private int _currentCount;
            private bool _isEditable;

            public int CurrentCount { get { return _currentCount; } set { _currentCount = value; } }
            public bool IsEditable { get { return _isEditable; } set { _isEditable = value; } }
        }
    }
}
