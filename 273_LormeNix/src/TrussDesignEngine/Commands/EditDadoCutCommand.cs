using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using System.Collections.Generic;
 
namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Class is responsible for command that edits Dado Cut.
	/// </summary>
	public abstract class EditDadoCutCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the Command ID.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.EditDadoCut;
 
		/// <summary>
		/// Returns whether the values of TargetSurface, TargetElevation and Thickness are valid
		/// for the specified Dado Cut.
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="dadoCutProps">The target Dado Cut and Proposed Dado Cut Properties</param>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps);
 
		/// <summary>
		/// Modifies a Dado Cut that is attached to a truss
		/// </summary>
		/// <param name="selectedChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="dadoCutProps">The target Dado Cut and Proposed Dado Cut Properties</param>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps);
 
		/// <summary>
		/// Determines whether the Dado Cut is in bounds and does not clash with other dado cuts.
		/// </summary>
		/// <param name="parentChord">The upper or lower chord to which the Dado cut is to be associated.</param>
		/// <param name="targetDadoCut">The target Dado Cut</param>
		public abstract bool IsValidAgainstParentChord(IModeledTrussFrame modeledTruss, ITrussMember parentChord, IDadoCut targetDadoCut, ref List<string> errors);
 
		/// <summary>
		/// Determines whether the Dado Cut is valid against if it overlaps with the auxiliary members.
		/// </summary>
		/// <param name="dadoCutChordMember">Chord In Question</param>
		/// <param name="auxiliaryMember">Aux Member In Question</param>
		/// <param name="dadoCutProps">Proposed Dado Cut Properties</param>
		public abstract bool IsValidAgainstAuxiliaryMember(IModeledTrussFrame modeledTruss, ITrussMember dadoCutChordMember, ITrussMember auxiliaryMember, IDadoCut dadoCutProps, ref List<string> errors);
 
		/// <summary>
		/// Determines whether the Dado cut is regular 
		/// Cases for irregular cut are 
		///  - Start Cut is less than 0
		///  - End Cut is less than 0
		///  - Outer Start Length is greater than MemberLength
		///  - Outer End Length is 0 or less
		/// </summary>
		/// <param name="selectedChord">Upper or Lower truss chord to which the cut belongs</param>
		/// <param name="dadoCutProps">Proposed Dado Cut Properties</param>
		public abstract bool IsDadoCutRegular(ITrussMember selectedChord, IDadoCut dadoCutProps);
	}
}
