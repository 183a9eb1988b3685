namespace Daldaren.UI.LocalCommandHandlers
{
	/// <summary>
	/// The IDs of the file handler's prebuilt commands (its File and Help menu navigation commands
	/// and the New File, New Job and Save As commands it hands to the File menu). Each is the ID of
	/// the local command the handler routes it as (IsMyCommand reads the ID as a LocalCommands
	/// value), so a command built with one of these IDs comes back to this handler.
	/// </summary>
	internal enum Commands
	{
		FileMenuNavigation = LocalCommands.FileMenu,
		NewFile = LocalCommands.NewFile,
		NewJob = LocalCommands.NewJob,
		SaveJobAs = LocalCommands.SaveJobAs,
		HelpMenuNavigation = LocalCommands.HelpMenu,
		HelpAdditionalResourcesMenu = LocalCommands.HelpAdditionalResourcesMenu,
		HelpLicenseMenu = LocalCommands.HelpLicenseMenu,
	}
}

namespace Daldaren.UI
{
	/// <summary>
	/// Menu categories of the program's own (local) commands, beside the suite's MenuCategories
	/// (a command's MenuCategory is compared with them as numbers): the job tree's context menu,
	/// and the file commands the job tree lists (a category of its own, after every suite one).
	/// </summary>
	internal enum LocalCategories
	{
		JobTreeContextMenu = Daldaren.Shared.MenuCategories.JobTreeContext,
		FileJobTree = 1 << 16,
	}
}
