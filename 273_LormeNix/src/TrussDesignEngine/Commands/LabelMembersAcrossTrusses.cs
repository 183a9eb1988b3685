using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Defines the interface to label chords and webs across trusses.
	/// </summary>
	public abstract class LabelMembersAcrossTrusses : TrussDesignEngineCommand
	{
		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <returns>true if success, false otherwise.</returns>
		public abstract bool Execute(List<IModeledTrussFrame> modeledTrussFrames, bool combineChordLabels);

        /// <summary>
        /// Takes no arguments, so the answer cannot depend on the frame list passed to Execute.
        /// </summary>
        public abstract bool CanExecute();


        /// <summary>
        /// Gets the current command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.LabelMembersAcrossTrusses; }
		}
	}
}
