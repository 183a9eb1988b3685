using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Represents the command to check if a truss is exempt from analysis.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CheckIfTrussIsExemptFromAnalysisCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.CheckIfTrussIsExemptFromAnalysis;

		#endregion

		#region Methods

		/// <summary>
		/// Checks whether the truss is exempt from analysis.
		/// </summary>
		/// <param name="trussFrame">The truss frame to check.</param>
		/// <returns>True if the truss is exempt from analysis; false otherwise.</returns>
		public abstract bool IsExempt(IModeledTrussFrame trussFrame);

		#endregion
	}
}
