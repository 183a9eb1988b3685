using LormeNix.Infrastructure.PluginHost;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.API
{
	/// <summary>
	/// Collects material changes per organisation and runs the materials mirror export plugins
	/// </summary>
	public static class MaterialsExporterCache
	{
		/// <summary>
		/// Holds one combined set of changed section flags per organisation until the next mirror
		/// run; guarded by locking on itself.
		/// </summary>
		private static Dictionary<Guid, UpdatedMaterialsSectionFlags> _materialMirrorCache = new Dictionary<Guid, UpdatedMaterialsSectionFlags>();

		public static void AddChangesToCache(Guid orgId, UpdatedMaterialsSectionFlags flag)
		{
			lock (_materialMirrorCache)
			{
				// Flags are OR-ed, so registering Sections A then B for one organisation gives a
				// single entry A|B and one export run.
				if (_materialMirrorCache.TryGetValue(orgId, out UpdatedMaterialsSectionFlags updateFlags) == true)
				{
					// there is already the update area registered so add the area to the
					// already existing area to minimize mirroring batch iteration
					flag |= updateFlags;
				}
				_materialMirrorCache[orgId] = flag;
			}
		}

		public static void RunMirror(bool displayFailures = false)
		{
			KeyValuePair<Guid, UpdatedMaterialsSectionFlags>[] cache;
			lock (_materialMirrorCache)
			{
				// Snapshot and clear under the lock so plugins run outside it; changes added
				// meanwhile wait for the next run.
				cache = _materialMirrorCache.ToArray();
				_materialMirrorCache.Clear();
			}
			// Only the first organisation in a batch is told it is the first iteration; an empty
			// cache runs no plugins.
			bool firstIteration = true;
			foreach (var cacheItem in cache)
			{
				RunMirror(cacheItem.Key, cacheItem.Value, displayFailures, firstIteration);
				firstIteration = false;
			}
		}

		public static void RunMirror(Guid orgId, UpdatedMaterialsSectionFlags updateSection, bool displayFailures, bool isFirstIteration = true)
		{
			var parms = new object[] { orgId, updateSection, displayFailures, isFirstIteration };
			// Runs ExecuteExport on every plugin whose assembly name matches the mask, passing the
			// arguments in this order.
			PluginSurrogate.ExecutePluginMethod<IMaterialsExporter>("ExecuteExport", parms, "*Exporter.MaterialsMirror.dll");
		}
	}
}
