namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// Certain container types cannot be configured yet as they depend on others (specifically, RelatedItem depends on ModelGeometryItem).
	/// <para>Assembly: RelatedItem.Quantity</para>
	/// <para>Entity: LengthItem.GageCode, LengthItem.GradeCode, RelatedItem.Quantity</para>
	/// <para>XML: ModelMetaData.GageCode, ModelMetaData.GradeCode, TreeMetaData.CoreLengthItem.Length, TreeMetaData.CoreLengthItem.RadiusX, TreeMetaData.CoreLengthItem.RadiusY, TreeMetaData.ItemPrice.CalculatedPrice, TreeMetaData.ItemPrice.GrossPrice, TreeMetaData.ItemPrice.OverridenPrice, TreeMetaData.ItemPrice.SellingPrice, TreeMetaData.PiecePrice.CalculatedPrice, TreeMetaData.PiecePrice.GrossPrice, TreeMetaData.PiecePrice.OverridenPrice, TreeMetaData.PiecePrice.SellingPrice</para>
	/// </summary>
	public enum ComponentDetailMappingContainerType
	{
		/// <summary>
		/// Indicates an Entity property.
		/// </summary>
		Entity,
		/// <summary>
		/// Indicates an Assembly property.
		/// </summary>
		Assembly,
		/// <summary>
		/// Indicates an XML property.
		/// </summary>
		XML
	}
}
