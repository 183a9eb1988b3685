namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// The namespace that this folder's persistently serializable types are written under.
	/// </summary>
	public static class CalculationsSerializationHelper
	{
		public const string Namespace = "LormeNix.Administration.BusinessEntities.Calculations";
	}
}
