using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess.Interface
{
	/// <summary>
	/// Interface for user defined materials, which can belong to one and only one material type.
	/// </summary>
	public interface IUserDefinedMaterial : IMaterial, ISimpleProduct, IMaterialProduct
	{
		/// <summary>
		/// Gets all available material property values for default configuration of the material type.  Material property values will appear in display sequence.
		/// </summary>
		IEnumerable<IMaterialPropertyValue> MaterialPropertyValues { get; }
	}
}
