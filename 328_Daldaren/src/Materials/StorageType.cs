namespace Daldaren.Materials
{
	public enum StorageType
	{
		/// <summary>
		/// SQL is 0, the default.
		/// </summary>
		SQL,            // Primary
		File            // Not Supported
	}
}
