namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// The namespace that this folder's persistently serializable types are written under.
	/// </summary>
	public static class SystemConfigurationSerializationHelper
	{
		public const string Namespace = "LormeNix.Administration.BusinessEntities.SystemConfiguration";
	}
}
