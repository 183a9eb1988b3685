/*
 * Looks up wall-component library groups for one organization. A library settings accessor is
 * built from the organization's Id and handed to a single helper chosen by the component type. The
 * private LibraryGroup and LibraryItem classes hold the group names and item names those lookups
 * carry back to callers.
 */
using LormeNix.Common;
using System;
using System.Collections.Generic;

using LormeNix.ModelApp.Interfaces;
using LormeNix.Settings;
using LormeNix.Integration.FramingModel;
using Daldaren.EntityManager;

namespace LormeNix.Structure.Integration
{
	partial class LibraryComponentExtractor
	{
		public static IEnumerable<ILibraryGroup> GetWallComponents(IOrganization org, WoodWallComponentType type)
		{
			IEnumerable<ILibraryGroup> groups = null;

			var settingsAccessor = LibraryManager.CreateLibrarySettingsAccessor(org.Id);
			// Each of the four recognised types picks exactly one helper. Any other type falls
			// through to an empty list rather than null, so callers can still enumerate the
			// result.
			if (type == WoodWallComponentType.Subassembly)
			{
				groups = GetSubassemblies(settingsAccessor);
			}
			else if (type == WoodWallComponentType.OpeningAssembly)
			{
				groups = GetOpenings(settingsAccessor);
			}
			else if (type == WoodWallComponentType.Custom)
			{
				groups = GetCustomComponents(settingsAccessor);
			}
			else if (type == WoodWallComponentType.Junction)
			{
				groups = GetJunctions(settingsAccessor);
			}
			else
			{
				groups = new List<ILibraryGroup>();
			}

			return groups;
		}

		[Serializable]
		private class LibraryGroup : ILibraryGroup
		{
			public LibraryGroup(string name) { Name = name; }
			#region LibraryGroup Members

			public string Name { get; set; }

			/// <summary>
			/// Items keep insertion order in a plain List, and Add checks for neither duplicates
			/// nor null.
			/// </summary>
			public void Add(ILibraryItem item) { items.Add(item); }

			public IEnumerable<ILibraryItem> Items { get { return items; } }

			List<ILibraryItem> items = new List<ILibraryItem>();
			#endregion
		}

		[Serializable]
		private class LibraryItem : ILibraryItem
		{
			public LibraryItem(string name) { Name = name; }

			#region LibraryItem Members

			public string Name { get; set; }

			#endregion
		}
	}
}
