namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for EntityMaterialType.
	/// </summary>
	public enum EntityMaterialType
	{
		/// <summary>
		/// Tells a specific material apart from a generic one.
		/// </summary>
		Material,
		Generic
	}
}
