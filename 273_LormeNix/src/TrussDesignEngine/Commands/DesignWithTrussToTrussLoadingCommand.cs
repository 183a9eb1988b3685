using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Units;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Represents a design command for determining loads from other trusses after loading has occurred.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DesignWithTrussToTrussLoadingCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.DesignWithTrussToTrussLoading; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the trusses upon which this command is invoked are in a state that allows this command be executed.
		/// </summary>
		/// <returns>True if the current trusses are in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute();

		/// <summary>
		/// Determines whether the trusses upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="selectedTrusses">The selected modeled trusses to be designed</param> 
		/// <param name="trussesAndRelations">The trusses and relations to be used in the design. Typically a superset of selected trusses which may contain additional trusses required to perform a valid design.</param> 
		/// <param name="trussLabelsWithInvalidData">The labels of the trusses with invalid data.</param>
		/// <returns>True if the current trusses are in a valid state for executing this command. False, otherwise.</returns>
		public virtual bool CanExecute(IEnumerable<IModeledTrussFrame> selectedTrusses, IEnumerable<IModeledTrussFrame> trussesAndRelations, out List<string> trussLabelsWithInvalidData)
		{
			// The default assumes every truss is valid and reports an empty list, never null, so
			// callers can enumerate it without a null check.
			trussLabelsWithInvalidData = new List<string>();
			// With no override, any selection passes; subclasses must override this overload to
			// make any truss fail validation.
			return true;
		}

		/// <summary>
		/// Determines whether the trusses upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="selectedTrusses">The selected modeled trusses to be designed</param> 
		/// <param name="trussesAndRelations">The trusses and relations to be used in the design. Typically a superset of selected trusses which may contain additional trusses required to perform a valid design.</param> 
		/// <param name="trussLabelsWithInvalidData">The labels of the trusses with invalid data.</param>
		/// <param name="trussLabelsWithCircularDependency">The labels of the trusses with a circular dependency.</param>
		/// <returns>True if the current trusses are in a valid state for executing this command. False, otherwise.</returns>
		public virtual bool CanExecute(IEnumerable<IModeledTrussFrame> selectedTrusses, IEnumerable<IModeledTrussFrame> trussesAndRelations, out List<string> trussLabelsWithInvalidData, out List<string> trussLabelsWithCircularDependency)
		{
			// Filled before delegating so the out parameter is always set; the base reports no
			// circular dependencies, and only the invalid-data check from the shorter overload
			// decides the result.
			trussLabelsWithCircularDependency = new List<string>();
			return CanExecute(selectedTrusses, trussesAndRelations, out trussLabelsWithInvalidData);
		}

		/// <summary>
		/// Executes the command
		/// </summary>
		///<param name="selectedTrusses">The selected modeled trusses to be designed</param> 
		/// <param name="trussesAndRelations">The trusses and relations to be used in the design. Typically a superset of selected trusses which may contain additional trusses required to perform a valid design.</param> 
		/// <param name="doMaintainHangers">Whether to maintain the hangers.</param>
		/// <param name="progressBar">The progress bar to report to.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IEnumerable<IModeledTrussFrame> selectedTrusses, IEnumerable<IModeledTrussFrame> trussesAndRelations, bool doMaintainHangers, IProgressBar progressBar);

		/// <summary>
		/// Gets dependencies of trusses which have not been designed
		/// </summary>
		/// <param name="selectedTrusses">selected modeled trusses to be designed</param>
		/// <returns>List of KeyValuePairs, key is the truss, value is list of dependencies</returns>
		public virtual List<KeyValuePair<string, List<string>>> GetUndesignedDependencies(IEnumerable<IModeledTrussFrame> selectedTrusses)
		{
			// The base reports no undesigned dependencies, so callers treat an empty list as
			// nothing blocking the design. Each entry pairs a truss label with the labels it
			// depends on.
			return new List<KeyValuePair<string, List<string>>>();
		}

		#endregion // Methods
	}
}
