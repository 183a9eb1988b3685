using System.Collections.Generic;
using System.Drawing;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Change the web pattern of a modeled truss.
    /// </summary>
    public abstract class ChangeWebPatternCommand : TrussDesignEngineCommand
    {
        #region Methods...

        /// <summary>
        /// Returns the pattern string for the given truss. Execute takes strings of this same form.
        /// </summary>
        public abstract string GetWebPattern(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Determines whether the web pattern can be changed on a truss.
        /// </summary>
        /// <param name="trussFrame">The truss on which the web pattern will be changed.</param>
        /// <returns>
        /// Returns true  if the web pattern can be changed.  False if not possible.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Changes the web pattern on a given truss.
        /// </summary>
        /// <param name="trussFrame">The truss on which the web pattern will be changed.</param>
        /// <param name="webPattern">web pattern string</param>
        /// <returns>
        /// Returns true if successful.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, string webPattern);

        /// <summary>
        /// Lists the pattern strings that may be passed to Execute for this truss.
        /// </summary>
        public abstract List<string> GetAllWebPatterns(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Returns null unless a derived class overrides it, so callers must handle a missing
        /// image.
        /// </summary>
        public virtual System.Drawing.Image GetWebPatternImage(IModeledTrussFrame trussFrame, string webPattern)
        { return null; }

        #endregion // Methods...

        #region Properties...

        /// <summary>
        /// Gets the TrussDesignEngineCommandIdentifier.ChangeWebPattern.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every web pattern command reports the same identifier.
            get { return TrussDesignEngineCommandIdentifier.ChangeWebPattern; }
        }
        #endregion // Properties...
    }
}
