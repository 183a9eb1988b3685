using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for delete webbing zone area command.
    /// </summary>
    public abstract class DeleteWebbingZoneAreaCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.DeleteWebbingZoneArea; }
		}

		/// <summary>
		/// Executes the delete webbing zone area command.
		/// </summary>
		/// <param name="trussFrame">The modeled truss frame.</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <returns>true if success</returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, float start, float end);
        /// <summary>
        /// The default ignores location and deletes by the start and end range alone.
        /// </summary>
        public virtual bool Execute(IModeledTrussFrame modeledTrussFrame, Point2D location, float start, float end)
        { return Execute(modeledTrussFrame, start, end); }

        /// <summary>
        /// Callers should check this before calling Execute.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);
	}
}
