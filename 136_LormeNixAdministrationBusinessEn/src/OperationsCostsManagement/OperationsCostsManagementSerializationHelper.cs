namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
	/// <summary>
	/// The namespace that this folder's persistently serializable types are written under.
	/// </summary>
	public static class OperationsCostsManagementSerializationHelper
	{
		public const string Namespace = "LormeNix.Administration.BusinessEntities.OperationsCostsManagement";
	}
}
