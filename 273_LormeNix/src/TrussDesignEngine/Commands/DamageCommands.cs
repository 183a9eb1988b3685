using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to add damage to a trss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class AddDamageCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so the host can always find damage additions by this identifier. The
			// overloads split by target: a plate alone, or a wood member with a point on it and a
			// damage type. The licence check stands apart from CanExecute, so the host can ask it
			// without holding any truss.
			get { return TrussDesignEngineCommandIdentifier.AddDamage; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Determines whether damage can be added to the modeled truss for this plate.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The plate to repair</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IPlatedConnection plate);

		/// <summary>
		/// Determines whether damage can be added to the modeled truss for this member.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="member">The member to repair</param>
		/// <param name="location">The location in the member to repair</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, Point2D location);

		/// <summary>
		/// Executes the command to enter repair data for a plate
		/// </summary>
		///  <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The plate to repair</param>
		/// <param name="displayProperties">The display properties for the repair</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IPlatedConnection plate, IDisplayProperties displayProperties);

		/// <summary>
		/// Executes the command to enter repair data for a member
		/// </summary>
		///  <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="member">The member to repair</param>
		/// <param name="location">The location in the member to repair</param>
		/// <param name="damageType">The type of the damage.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, Point2D location, DamageType damageType);

		/// <summary>
		/// Tests whether the user's license allows damage repair
		/// </summary>
		public abstract bool IsLicensedForDamageRepair();

		#endregion // Methods
	}

	/// <summary>
	/// A command to delete repair damage to a modeled truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DeleteDamageCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed identifier for damage deletion. The member overloads name the damage to
			// delete, so one member can carry several damages and only the named one is meant for
			// removal; the plate overloads name no particular damage.
			get { return TrussDesignEngineCommandIdentifier.DeleteDamage; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether damage can be deleted from a modeled truss
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame);

		/// <summary>
		/// Determines whether damage can be deleted from the modeled truss for this plate.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied damage.</param> 
		/// <param name="plate">The plate to remove damage from</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IPlatedConnection plate);

		/// <summary>
		/// Determines whether damage can be deleted from the modeled truss for this damage on this member.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied repair damage.</param> 
		/// <param name="member">The member to delete repair damage for</param>
		/// <param name="damage">The damage to delete</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, IMemberDamage damage);

		/// <summary>
		/// Executes the command to delete repair damage for a plate
		/// </summary>
		///  <param name="modeledTrussFrame">The modeled truss which contains the applied repair.</param> 
		/// <param name="plate">The plate repair to delete</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IPlatedConnection plate);

		/// <summary>
		/// Executes the command to delete repair damage for a member
		/// </summary>
		///  <param name="modeledTrussFrame">The modeled truss which contains the applied repair.</param> 
		/// <param name="member">The member to delete repair damage for</param>
		/// <param name="damage">The repair damage to delete</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, IMemberDamage damage);

		#endregion // Methods
	}

	/// <summary>
	/// A command to move memeber repair damage.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class MoveMemberDamageCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed identifier for moving damage. The minimum and maximum locations from
			// CanExecute are meant as the bounds for newLocation in Execute; they are described as
			// holding limits only when CanExecute returns true, so a false result leaves them
			// meaningless.
			get { return TrussDesignEngineCommandIdentifier.MoveMemberDamage; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether damage can be repositioned for this member and returns the min and max allowable positions.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss to which the damage belongs.</param>
		/// <param name="member">The member to which the damage belongs.</param>
		/// <param name="memberDamage">The repair damage to reposition.</param>
		/// <param name="minAllowedLocation">The minimum allowable location to which the damage can be repositioned (if command passes).</param>
		/// <param name="maxAllowedLocation">The maximum allowable location to which the damage can be repositioned (if command passes).</param>
		/// <returns>True if the repair damage can be repositioned.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, IMemberDamage memberDamage,
			out float minAllowedLocation, out float maxAllowedLocation);

		/// <summary>
		/// Repositions member repair damage.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss to which the damage belongs.</param>
		/// <param name="member">The member to which the damage belongs.</param>
		/// <param name="memberDamage">The repair damage to reposition.</param>
		/// <param name="newLocation">The new location for the repair damage.</param>
		/// <returns>True if the command completes normally; otherwise, False.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, IMemberDamage memberDamage, float newLocation);

		#endregion // Methods
	}
}
