namespace Daldaren.Materials
{
	public enum StorageType
	{
		/// <summary>
		/// SQL is 0, the default.
		/// </summary>
		SQL,            // Primary
		File,           // Not Supported
		/// <summary>
		/// Materials kept by an outside source; a Storage cannot be made of it.
		/// </summary>
		External
	}
}
