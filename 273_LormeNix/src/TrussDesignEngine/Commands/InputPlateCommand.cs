using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.DisplayProperties;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for an input plate command.
    /// </summary>
    public abstract class InputPlateCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Fixed identifier for every plate input implementation.
			get { return TrussDesignEngineCommandIdentifier.InputPlate; }
		}

		/// <summary>
		/// Executes the plate command.
		/// </summary>
		/// <returns>true if successful</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, Point2D point);
        /// <summary>
        /// Callers should check this before calling Execute. Execute has no default, so each
        /// subclass supplies both methods.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss);
    }
}
