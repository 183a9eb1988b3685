using LormeNix.Defaults;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.DescriptiveTruss;



namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command edits the basics of a descriptive truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class EditDescriptiveTrussBasicsCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.EditDescriptiveTrussBasics; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="descriptiveTruss">The modeled truss which contains the descriptive truss to perform the procedures upon.</param>
		/// <param name="helper">An <see cref="IDescriptiveTrussHelper"/> containing the data required to create a descriptive truss.</param>
		/// <returns><b>true</b> The descriptive truss can be edited; otherwise, <b>false</b>.</returns>
		public abstract bool CanExecute(IModeledTruss descriptiveTruss, out IDescriptiveTrussHelper helper);

		/// <summary>
		/// Executes the command to edit a shaped descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The descriptive truss to edit.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="shape">The shape of the descriptive truss.</param>
		/// <param name="shapeVariables">The parameters of the shape.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="creationMethod">How the truss is being created.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was edited; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteShapedDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType, IBasics basics, ITrussShapeIdentifier shape, System.Collections.Generic.IEnumerable<ILineParameterVariable> shapeVariables, string trussDescription, DescriptiveCreationMethod creationMethod, bool isUninhabitable = false);

		/// <summary>
		/// Executes the command to edit a detail descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The descriptive truss to edit.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was edited; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteDetailedDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType, IBasics basics, string trussDescription, bool isUninhabitable = false);

		/// <summary>
		/// Executes the command to edit a profiled descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The descriptive truss to edit.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was edited; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteProfiledDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType, IBasics basics, string trussDescription, bool isUninhabitable = false);
		#endregion // Methods
	}
}
