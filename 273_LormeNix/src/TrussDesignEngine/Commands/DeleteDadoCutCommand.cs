using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
 
namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Class is responsible for command that deletes Dado Cut.
	/// </summary>
	public abstract class DeleteDadoCutCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the Command ID.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.DeleteDadoCut;
 
		/// <summary>
		/// Determines whether the Dado Cut in question has a known reference, a stored equivalent
		/// reference, or a reference that holds the same values as a known reference.
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="targetDadoCut">The target Dado Cut</param>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut targetDadoCut);
 
		/// <summary>
		/// Removes the Dado Cut from the list of cuts on the modeled truss
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="targetDadoCut">Existing Dado Cut</param>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut targetDadoCut);
	}
}
