/*
 * Builds static lookups in both directions between ApplicationCategoryType values and application
 * category ids, once, from the required categories that MaterialApi reports. One id may map to
 * several types, and entries with an empty id are left out. Assembly category ids are also paired
 * with their connector ids for end cuts and gusset sets; IsAssemblyApplicationCategoryId answers
 * from that pairing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;

namespace LormeNix.Materials.API
{
	public static class ApplicationCategoryMap
	{
		private static readonly Dictionary<ApplicationCategoryType, Guid> _appCatIds;
		private static readonly Dictionary<Guid, List<ApplicationCategoryType>> _appCatTypes;
		private static readonly Dictionary<Guid, Guid> _assemblyToConnectorDictionary;

		static ApplicationCategoryMap()
		{
			_appCatIds = new Dictionary<ApplicationCategoryType, Guid>();
			_appCatTypes = new Dictionary<Guid, List<ApplicationCategoryType>>();

			foreach (var appCatKvp in MaterialApi.Instance.DataHandle.GetRequiredApplicationCategories())
			{
				// Application categories not needed for review must have an Id of Guid.Empty.
				// Assume all others are required.
				var appCatId = appCatKvp.Key;
				if(appCatId == Guid.Empty) 
				{
					continue;
				}

				var appCatValue = (ApplicationCategoryType)appCatKvp.Value;
				// Dictionary.Add throws if the same type arrives twice, which would make the type
				// initializer fail.
				_appCatIds.Add(appCatValue, appCatKvp.Key);

				List<ApplicationCategoryType> types;
				if (!_appCatTypes.TryGetValue(appCatId, out types))
				{
					types = new List<ApplicationCategoryType>();
					_appCatTypes.Add(appCatId, types);
				}
				types.Add(appCatValue);
			}

			_assemblyToConnectorDictionary = new Dictionary<Guid, Guid>();

			Guid endCutId, gusSetId;
			// An assembly id is paired only when its connector type also has an id.
			if (_appCatIds.TryGetValue(ApplicationCategoryType.ConnectorEndCutsAssembly, out endCutId))
			{
				if (endCutId != Guid.Empty)
				{
					Guid endCutConnectorId;
					if (_appCatIds.TryGetValue(ApplicationCategoryType.ConnectorEndCuts, out endCutConnectorId))
					{
						_assemblyToConnectorDictionary.Add(endCutId, endCutConnectorId);
					}
				}
			}
			if (_appCatIds.TryGetValue(ApplicationCategoryType.ConnectorGussetSetsAssembly, out gusSetId))
			{
				Guid gusSetConnectorId;
				if (_appCatIds.TryGetValue(ApplicationCategoryType.ConnectorGussetSets, out gusSetConnectorId))
				{
					_assemblyToConnectorDictionary.Add(gusSetId, gusSetConnectorId);
				}
			}
		}

		/// <summary>
		/// Unmapped types give Guid.Empty, the same value that marks categories not needed for
		/// review.
		/// </summary>
		public static Guid Lookup(ApplicationCategoryType appCatType)
		{
			Guid id;
			if (_appCatIds.TryGetValue(appCatType, out id))
			{
				return id;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Unknown ids give an empty sequence instead of null.
		/// </summary>
		public static IEnumerable<ApplicationCategoryType> Lookup(Guid appCatId)
		{
			List<ApplicationCategoryType> appCatType;
			if (_appCatTypes.TryGetValue(appCatId, out appCatType))
			{
				return appCatType;
			}
			return Enumerable.Empty<ApplicationCategoryType>();
		}

		public static bool IsAssemblyApplicationCategoryId(Guid appCatId)
		{
			return _assemblyToConnectorDictionary.ContainsKey(appCatId);
		}

		public static IEnumerable<KeyValuePair<ApplicationCategoryType, Guid>> GetApplicationCataegoryEnumIdPairs()
		{
			return _appCatIds;
		}

		public static Guid GetApplicationCategoryId(ApplicationCategoryType appCatType)
		{
			return Lookup(appCatType);
		}
	}
}
