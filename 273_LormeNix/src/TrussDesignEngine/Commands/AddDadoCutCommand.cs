using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using System.Collections.Generic;
 
namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Class is responsible for command that adds Dado Cut.
	/// </summary>
	public abstract class AddDadoCutCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the Command ID.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.AddDadoCut;
 
		/// <summary>
		/// Determines whether this method can be executed.
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="dadoCutProps">Proposed Dado Cut Properties</param>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps, out List<string> errors);
 
		/// <summary>
		/// Creates a Dado Cut and adds to the truss.
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="dadoCutProps">Proposed Dado Cut Properties</param>
		public abstract IDadoCut Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps);
	}
}
