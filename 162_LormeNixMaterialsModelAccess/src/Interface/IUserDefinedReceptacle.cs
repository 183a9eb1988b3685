using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.ModelAccess.Interface
{
	/// <summary>
	/// Interface for receptacles 
	/// </summary>
	public interface IUserDefinedReceptacle : IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasLength, IHasWidth, IHasDepth, IHasWeight
	{
		/// <summary>
		/// Gets the ID for the shape of the container
		/// </summary>
		ReceptacleShapeEnum Shape { get; }

		/// <summary>
		/// Gets the diameter of the material
		/// </summary>
		float Diameter { get; }
	}
}
