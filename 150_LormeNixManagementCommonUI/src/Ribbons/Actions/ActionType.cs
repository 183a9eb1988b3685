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
		ReviewMaterials,
		// The clipboard and delete actions, which the admin shell (part 135) excludes, appended.
		Copy,
		Paste,
		Delete,
		// Enabling transmitted items, which the dashboard shell (part 028) excludes, appended.
		EnableTransmitted,
		// Creating a new entity, which the projects shell (part 182) excludes, appended.
		New,
		// The entity-specific actions (those of a selected project, transaction or structure), which
		// the tract release window of the projects shell (part 182) excludes, appended.
		SpecificActions,
		// The paste variants (linked, pricing only, standard), which the simple projects shell (part 156)
		// excludes, appended.
		Paste_Linked,
		Paste_Pricing,
		Paste_Standard
	}
}
