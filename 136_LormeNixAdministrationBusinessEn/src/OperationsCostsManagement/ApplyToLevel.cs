using System.Resources;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
	/// <summary>
	/// The levels tax rules can be applied to
	/// </summary>
	[PersistentlySerializable(Namespace = OperationsCostsManagementSerializationHelper.Namespace)]
	public enum ApplyToLevel
	{
		/// <summary>
		/// Invalid/no level to apply the tax to
		/// </summary>
		None,
		/// <summary>
		/// Tax will be applied to the Order Transaction
		/// </summary>
		OrderTransaction,
		/// <summary>
		/// Tax will be applied to the Structure
		/// </summary>
		Structure
	}

	/// <summary>
	/// The ObjectType
	/// </summary>
	[PersistentlySerializable(Namespace = OperationsCostsManagementSerializationHelper.Namespace)]
	public enum ObjectType
	{
		/// <summary>
		/// defines constants
		/// </summary>
		Constant,
		/// <summary>
		/// defines Variable
		/// </summary>
		Variable,
		// The objects the costing screens (part 135) name; appended.
		Facility,
		Global,
		Input,
		WoodTruss,
		Project,
		System
	}

	/// <summary>
	/// ITaxRateRelationship
	/// </summary>
	public interface ITaxRateRelationship
	{
		/// <summary>
		/// This sequence number used to order the tax rate calculation
		/// </summary>
		int SequenceOrder { get; set; }
	}
}
