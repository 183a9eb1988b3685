using System.Collections.Generic;

using LormeNix.DisplayProperties;
using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Units;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to edit the Girder Loading Information for the modeled truss entity.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class EditGirderLoadingCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.EditGirderLoading; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Girder Loading Info to edit.</param> 
		/// <param name="dispPropList">The correct display property for the girder node.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, out List<DisplayLoadProperties> dispPropList);

		/// <summary>
		/// Creates some girder loading properties for a node.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Girder Loading Info to edit.</param>
		/// <param name="loadingData">Parameters to compute properties.</param>
		/// <returns>A new set of Girder Loading Properties.</returns>
		public abstract DisplayLoadProperties NewGirderLoadProperties(IModeledTrussFrame modeledTruss, PropertiesBase loadingData = null);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Girder Loading Info to edit.</param> 
		/// <param name="dispPropList">The new value for the Girder Loading properties.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, List<DisplayLoadProperties> dispPropList);

		#endregion // Methods
	}
}
