using System;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Settings;

namespace LormeNix.Structure.Integration
{
	partial class LibraryComponentExtractor
	{
		/// <summary>
		/// The subassembly templates of the organization's library, grouped by the library group
		/// they are kept in; templates saved as openings are left to GetOpenings.
		/// </summary>
		private static IEnumerable<ILibraryGroup> GetSubassemblies(ILibrarySettingsAccessor settingsAccessor)
		{
			return GroupSubassemblyTemplates(settingsAccessor, false);
		}

		/// <summary>
		/// The library's templates saved as openings (WoodWallComponentHelper.SavedAsOpening),
		/// grouped by the opening library they are kept in.
		/// </summary>
		private static IEnumerable<ILibraryGroup> GetOpenings(ILibrarySettingsAccessor settingsAccessor)
		{
			return GroupSubassemblyTemplates(settingsAccessor, true);
		}

		/// <summary>
		/// The simulator templates of the library grouped as a custom component's template is
		/// (WoodWallComponentHelper.GetTemplateDetails: its library name), each item named after
		/// its template.
		/// </summary>
		private static IEnumerable<ILibraryGroup> GetCustomComponents(ILibrarySettingsAccessor settingsAccessor)
		{
			var groups = new List<ILibraryGroup>();
			var byName = new Dictionary<string, LibraryGroup>();
			var templates = settingsAccessor.GetLibrarySetting(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
			if (templates == null)
				return groups;

			foreach (PropertiesBase item in templates)
			{
				var template = item as JunctionSimulatorTemplateProperties;
				if (template != null)
					AddToGroup(groups, byName, template.LibraryName, template.TemplateName);
			}
			return groups;
		}

		private static IEnumerable<ILibraryGroup> GroupSubassemblyTemplates(ILibrarySettingsAccessor settingsAccessor, bool openings)
		{
			var groups = new List<ILibraryGroup>();
			var byName = new Dictionary<string, LibraryGroup>();
			PropertiesBase templates = settingsAccessor.GetLibrarySetting(typeof(DisplaySubassemblyTemplateGroup));
			if (templates == null)
				return groups;

			foreach (PropertiesBase item in templates)
			{
				var template = item as SubassemblyTemplateProperties;
				if (template != null && template.IsOpening == openings)
					AddToGroup(groups, byName, template.GroupName, template.TemplateName);
			}
			return groups;
		}

		private static void AddToGroup(List<ILibraryGroup> groups, Dictionary<string, LibraryGroup> byName, string groupName, string itemName)
		{
			groupName = groupName ?? string.Empty;
			if (!byName.TryGetValue(groupName, out LibraryGroup group))
			{
				group = new LibraryGroup(groupName);
				byName.Add(groupName, group);
				groups.Add(group);
			}
			group.Add(new LibraryItem(itemName));
		}
	}
}
