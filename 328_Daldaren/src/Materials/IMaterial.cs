using Daldaren.Shared;

namespace Daldaren.Materials
{
	/// <summary>
	/// Base material type interface
	/// </summary>
	public interface IMaterial
	{
		/// <summary>
		/// View of material guid
		/// </summary>
		System.Guid ID {get;}
		/// <summary>
		/// View of primary stored material id 
		/// </summary>
		System.Guid ContainedID {get;}
		/// <summary>
		/// Name of material
		/// </summary>
		string ProductName {get;}
		/// <summary>
		/// Returns rotated status	of material instance.     
		/// </summary>
		bool IsRotated {get;}
		
		/// <summary>
		/// Return overall width (actual(height) when measured)
		/// </summary>
		float ActualWidth {get;}
		/// <summary>
		/// Return overall depth (actual(thickness) when measured)
		/// </summary>
		float ActualDepth {get;}		
		
		/// <summary>
		/// Manufacturer of material instance.     
		/// </summary>
		IMaterialManufacturer Manufacturer {get;}
		/// <summary>
		/// LormeNix clients only. Material alternate id is built into BusinessEntities for lookup quickly.		
		/// </summary>
		string AlternateID {get;}
		/// <summary>
		/// Make copy of existing material instance
		/// </summary>
		/// <param name="copyRotated"></param>
		/// <returns></returns>
		IMaterial MakeCopy(bool copyRotated);
		/// <summary>
		/// Returns a string for use in status or web sorting - there are no rules for its formatting
		/// </summary>
		/// <param name="unitConverter"></param>
		/// <param name="roundedLength"></param>
		/// <returns></returns>
		string GenerateSortID(Units unitConverter, float roundedLength);
		/// <summary>
		/// Returns true if the material is a temporary
		/// </summary>
		bool IsTemporary{ get;}
		/// <summary>
		/// Returns the material category of the material
		/// </summary>
		MaterialCategory MaterialCategory { get; }
		/// <summary>
		/// Returns the ID of the material as it is known to the indicated external system.
		/// </summary>
		/// <param name="manufacturer"></param>
		/// <returns></returns>
		string ExternalSystemID(System.Guid manufacturer);
		/// <summary>
		/// Obtains the product ID for the specified manufacturer
		/// </summary>
		/// <param name="manufacturerID"></param>
		/// <returns></returns>
		string GetProductID(System.Guid manufacturerID);

		/// <summary>
		/// Sets the product ID for the specified manufacturer
		/// </summary>
		/// <param name="manufacturerID"></param>
		/// <param name="productID"></param>
		void SetProductID(System.Guid manufacturerID, string productID);

        /// <summary>
        /// Returns the corresponding inventory material
        /// </summary>
        /// <remarks>
        /// This does not require authentication
        /// </remarks>
        IInventoryMaterial InventoryMaterial
        {get;}
	}
}
