using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command checks a truss's design against its modeled loading, without redesigning it
	/// (the engine's integrated validation, which part 107 runs).
	/// </summary>
	public abstract class ValidateModeledLoadingDesignCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.ValidateModeledLoadingDesign; } }

		/// <summary>
		/// Whether the truss is in a state that allows the command to run.
		/// </summary>
		public abstract bool CanExecute();

		/// <summary>
		/// Runs the command on the truss; true when it completes normally.
		/// </summary>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame);
	}
}
