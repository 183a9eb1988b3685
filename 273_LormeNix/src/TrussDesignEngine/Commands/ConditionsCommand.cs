using System.Collections.Generic;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command creates a conditional truss prior to designing 
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class ConditionsCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.ManageConditions; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Test whethere the command has multiple conditions
		/// </summary>
		public abstract bool HasMultipleConditions(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Returns the next condition.  If at end of list, returns first condition
		/// </summary>
		public abstract List<System.Guid> NextCondition(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Returns the previous condition.  If at beginning of list, then returns last condition
		/// </summary>
		public abstract List<System.Guid> PreviousCondition(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Returns a condition by the condition index
		/// </summary>
		public abstract void ApplyConditionByIndex(IModeledTrussFrame modeledTrussFrame, int condition);

		/// <summary>
		/// Delete one condition truss from the frame conditions
		/// </summary>
		public abstract void RemoveConditionTruss(IModeledTruss conditionTruss);

		/// <summary>
		/// Sets the conditions for the modeled truss frames
		/// </summary>
		public abstract void CreateConditions(List<IModeledTrussFrame> modeledTrussFrames);

		/// <summary>
		/// Returns the list of all Ids for all conditions
		/// </summary>
		public abstract List<System.Guid> IdsForAllConditions(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Used to change the design preference frame of a condition
		/// </summary>
		public abstract void SetConditionForModeledTruss(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Allow caller to check Ids / Condition
		/// </summary>
		public abstract List<List<System.Guid>> IdsPerCondition(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Used to copy a condition to a new condition
		/// </summary>
		public abstract void CopyToNewCondition(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Used to get the current condition information
		/// </summary>
		public abstract bool GetConditionalInformation(IModeledTrussFrame modeledTrussFrame, out int currentConditionIndex, out int totalConditionCount);

		/// <summary>
		/// Used to remove the current condition
		/// </summary>
		public abstract void RemoveCurrentCondition(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Used to update an existing condition
		/// </summary>
		public abstract void UpdateExistingCondition(IModeledTruss modeledTruss);

		/// <summary>
		/// Checks whether the multi-condition feature is enabled
		/// </summary>
		public abstract bool IsMultiConditionEnabled(IModeledTruss modeledTruss);

		/// <summary>
		/// Gets the design condition list of spacing and returns the float - i.e. "13.44"
		/// </summary>
		public abstract float GetDesignConditionSpacing(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Gets the design condition list of repetitive stress
		/// </summary>
		public abstract bool GetDesignConditionReptitiveStress(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Gets the current index of the condition that is set in the design conditions on the modeled truss frame
		/// </summary>
		public abstract int GetCurrentConditionIndex(IModeledTrussFrame modeledTrussFrame);

		#endregion // Methods
	}
}
