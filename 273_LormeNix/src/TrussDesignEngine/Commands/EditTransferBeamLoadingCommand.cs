using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Command that edits transfer-beam loading; the command ID is sealed so derived commands
	/// always report EditTransferBeamLoading. CanExecute hands back through its out parameter the
	/// display load list that Execute then takes as input.
	/// </summary>
	public abstract class EditTransferBeamLoadingCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the Command ID.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.EditTransferBeamLoading;

		/// <param name="modeledTruss">The modeled truss that will be used to determine the predominant loading direction</param>
		/// <param name="allUniqueTrusses">All unique trusses in the project used to determine truss loading direction on truss attachment locations.</param>
		/// <param name="dispPropList">Hold Display Load Properties List</param>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allUniqueTrusses, out List<DisplayLoadProperties> dispPropList);

		/// <param name="modeledTruss">Current Modeled Truss</param>
		/// <param name="loadingData">Display load properties with action data needed to assign the truss.</param>
		public abstract DisplayLoadProperties NewTransferBeamProperties(IModeledTrussFrame modeledTruss, PropertiesBase loadingData = null);

		/// <param name="modeledTruss">Current Modeled Truss</param>
		/// <param name="allTrusses">All Trusses</param>
		/// <param name="dispPropList">Hold Display Load Properties List</param>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allTrusses, List<DisplayLoadProperties> dispPropList);

		/// <param name="modeledTruss">Current Modeled Truss</param>
		/// <param name="allTrusses">All Trusses</param>
		/// <param name="loadingData">Display load properties with action data needed to assign the truss.</param>
		public abstract DisplayLoadProperties NewLoadProperties(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allTrusses, PropertiesBase loadingData = null);
	}
}
