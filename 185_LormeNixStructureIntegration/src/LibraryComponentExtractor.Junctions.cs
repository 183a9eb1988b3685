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
		/// The junction templates of the organization's library, grouped by their fabrication
		/// type, each item named after its junction; empty when the library holds none.
		/// </summary>
		private static IEnumerable<ILibraryGroup> GetJunctions(ILibrarySettingsAccessor settingsAccessor)
		{
			var groups = new List<ILibraryGroup>();
			var byName = new Dictionary<string, LibraryGroup>();
			var templates = settingsAccessor.GetLibrarySetting(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
			if (templates == null)
				return groups;

			foreach (PropertiesBase item in templates)
			{
				var template = item as JunctionSimulatorTemplateProperties;
				if (template == null)
					continue;
				string groupName = template.JunctionType.ToString();
				if (!byName.TryGetValue(groupName, out LibraryGroup group))
				{
					group = new LibraryGroup(groupName);
					byName.Add(groupName, group);
					groups.Add(group);
				}
				group.Add(new LibraryItem(template.JunctionName));
			}
			return groups;
		}
	}
}
