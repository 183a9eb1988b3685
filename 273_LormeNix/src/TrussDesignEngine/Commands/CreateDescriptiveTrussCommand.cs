using System.Collections.Generic;

using LormeNix.Defaults;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.DescriptiveTruss;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command creates a new descriptive truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CreateDescriptiveTrussCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.CreateDescriptiveTruss; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="helper">An <see cref="IDescriptiveTrussHelper"/> containing the data required to create a descriptive truss.</param>
		/// <returns><b>true</b> A descriptive truss can be created; otherwise, <b>false</b>.</returns>
		public abstract bool CanExecute(out IDescriptiveTrussHelper helper);

		/// <summary>
		/// Executes the command to create a shaped descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The truss entity to execute.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="shape">The shape of the descriptive truss.</param>
		/// <param name="shapeVariables">The parameters of the shape.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="creationMethod">How the truss is being created.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was created; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteShapedDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType, IBasics basics, ITrussShapeIdentifier shape, IEnumerable<ILineParameterVariable> shapeVariables, string trussDescription, DescriptiveCreationMethod creationMethod, bool isUninhabitable = false);

		/// <summary>
		/// Executes the command to create a detailed descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The truss entity to execute.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="creationMethod">How the truss is being created.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was created; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteDetailedDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType, IBasics basics, string trussDescription, DescriptiveCreationMethod creationMethod, bool isUninhabitable = false);

		/// <summary>
		/// Executes the command to create a Profiled descriptive truss.
		/// </summary>
		/// <param name="descriptiveTruss">The truss entity to execute.</param>
		/// <param name="applicationType">Whether to create a single ply, multi ply, or inline repair truss.</param>
		/// <param name="basics">The basics to create the descriptive truss.</param>
		/// <param name="trussDescription">The string describing the truss.</param>
		/// <param name="creationMethod">How the truss is being created.</param>
		/// <param name="isUninhabitable">If the bottom chord don't conform to Uniform Plumbing Code.</param>
		/// <returns><b>true</b> If the truss was created; otherwise, <b>false</b>.</returns>
		public abstract bool ExecuteProfiledDescriptive(IModeledTruss descriptiveTruss, ApplicationType applicationType,IBasics basics,string trussDescription, DescriptiveCreationMethod creationMethod, bool isUninhabitable = false);
		#endregion // Methods
	}
}
