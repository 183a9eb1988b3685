namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
	/// <summary>
	/// Actions that can be run against an action context.
	/// </summary>
	public enum ActionType
	{
		CreateProductionGroup,
		GoToFullView,
		ArchiveJob,
		RestoreJob,
		ReviewMaterials
	}
}
