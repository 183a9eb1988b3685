using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Add a load to the specified load case.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class AddLoadToLoadCaseCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.AddLoadToLoadCase; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to add.</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		/// <summary>
		/// Adds the specified load to a load case.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to add.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		#endregion // Methods
	}

	/// <summary>
	/// Edits an existing load.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class EditLoadCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.EditLoad; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that contains the load.</param>
		/// <param name="loadDesignResultItem">The load to edit.</param>
		/// <param name="multiSelect">Single or multiple load edit?</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem, bool multiSelect = false);

		/// <summary>
		/// Edits the specified load.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that contains the load.</param>
		/// <param name="loadDesignResultItem">The load to edit.</param>
		/// <param name="propertiesToEdit">The new properties for the load.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem, IDisplayProperties propertiesToEdit);

		/// <summary>
		/// Gets this Command's IDisplayProperties object, specific to the state of this Command's parameters.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that contains the load.</param>
		/// <param name="loadDesignResultItem">The load to edit.</param>
		/// <param name="multiSelect">Single or multiple edit?</param>
		/// <returns>The edit view for this Command.</returns>
		public abstract IDisplayProperties GetDisplayProperties(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem, bool multiSelect = false);

		#endregion // Methods
	}

	/// <summary>
	/// Create a new load and add it to the specified load default.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class NewLoadCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.NewLoad; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="selectedLoadCase">The load case the load should be added to.</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, int selectedLoadCase);

		/// <summary>
		/// Creates and adds the specified load.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="propertiesToEdit">The new load properties.</param>
		/// <param name="selectedLoadCase">The load case the load should be added to.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, IDisplayProperties propertiesToEdit, int selectedLoadCase);

		/// <summary>
		/// Gets this Command's IDisplayProperties object, specific to the state of this Command's parameters.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <returns>The edit view for this Command.</returns>
		public abstract IDisplayProperties GetDisplayProperties(IModeledTrussFrame modeledTruss);

		#endregion // Methods
	}

	/// <summary>
	/// Inserts a new load case.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class NewLoadCaseCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.NewLoadCase; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadCase">The case number to test against existing load case numbers.</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, int loadCase);

		/// <summary>
		/// Executes an insert of the specified load case at the specified load case number.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadCase">The load case to add.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, int loadCase);

		#endregion // Methods
	}

	/// <summary>
	/// Removes the specified load case.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class RemoveLoadCaseCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.RemoveLoadCase; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadCase">The load case to test.</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, int loadCase);

		/// <summary>
		/// Executes removal of the specified load case.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadCase">The load case to remove.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, int loadCase);

		#endregion // Methods
	}

	/// <summary>
	/// Remove a load from all load cases.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class RemoveLoadFromAllLoadCasesCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.RemoveLoadFromAllLoadCases; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to remove.</param>
		/// <returns>True, if the command can be executed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		/// <summary>
		/// Removes the specified load.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to remove.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		#endregion // Methods
	}

	/// <summary>
	/// Removes a load from the specified load case.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class RemoveLoadFromLoadCaseCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.RemoveLoadFromLoadCase; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to remove.</param>
		/// <returns>True if the command can be removed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		/// <summary>
		/// Removes the specified load from a load case.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <param name="loadDesignResultItem">The load to remove.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, ILoadDesignResultItem loadDesignResultItem);

		#endregion // Methods
	}

	/// <summary>
	/// Resets all load cases.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class ResetAllLoadCasesCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.ResetAllLoadCases; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Tests if the command is ready to execute.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <returns>True, if the command can be removed.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss);

		/// <summary>
		/// Resets all load cases of the truss.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss that will be affected.</param>
		/// <returns>True if the command is successful.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss);

		#endregion // Methods
	}
}
