namespace LormeNix.Materials.ModelAccess.Interface
{
	using System.Collections.Generic;
	using LormeNix.Materials.ModelAccess.Interface;

	/// <summary>
	/// Defines the UserDefinedComposite interface
	/// </summary>
	public interface IUserDefinedComposite : IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IComposite
	{
		/// <summary>
		/// Gets a value indicating whether IsConsumerModifiable
		/// </summary>
		bool IsConsumerModifiable { get; }

		/// <summary>
		/// Gets a value indicating whether HasCompositeConfigurations
		/// </summary>
		bool HasCompositeConfigurations { get; }

		/// <summary>
		/// Gets the CompositePropertyValues
		/// </summary>
		new IEnumerable<ICompositePropertyValue> CompositePropertyValues { get; }
	}
}
