/*
 * Holds the user's selections for a data transfer as item filters and include flags, grouped into
 * material, organization, per-user and system-wide parts. Reset returns each part to its starting
 * state, SetFilterSelectAll pushes one select-all value down through the top-level filters and the
 * nested scheme and provider filters, and the IncludeAny properties report whether a part selects
 * anything. The ItemFilter and CommonDataFilter fields are readonly and created once, so callers
 * can keep references to them across Reset.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Common.DataTransferLib
{
	public sealed class DataFilter
	{
		#region public Methods

		/// <summary>
		/// Clears each filter through its own Reset and turns the four material flags off;
		/// assigning null to UserFilters and ExportOptionIds goes through their setters, which
		/// store empty sequences instead.
		/// </summary>
		public void Reset()
		{
			_materialLists.Reset();
			_materialCategories.Reset();
			_applicationCategories.Reset();
			_materialCostCategories.Reset();
			_materialSubstitutionCategories.Reset();
			_roundingWastageSchemes.Reset();
			_accumulationSchemes.Reset();
			_materialCostSchemes.Reset();
			_partCodeLevels.Reset();
			_materialDefaults.Reset();
			_includeMaterialSymbols = false;
			_includeMaterialAliases = false;
			_includeSymbolsDefinitions = false;
			_includeAllInventory = false;

			_schemeSets.Reset();
			_orgCommonFilter.Reset();
			UserFilters = null;
			_sysFilter.Reset();
			ExportOptionIds = null;
		}

		/// <summary>
		/// Sets one select-all value on every filter in the object and on the four material include
		/// flags.
		/// </summary>
		public void SetFilterSelectAll( bool selectAll )
		{
			_materialCostCategories.IsSelectAll = selectAll;
			_materialSubstitutionCategories.IsSelectAll = selectAll;
			_materialLists.IsSelectAll = selectAll;
			_materialCategories.IsSelectAll = selectAll;
			_applicationCategories.IsSelectAll = selectAll;
			_roundingWastageSchemes.IsSelectAll = selectAll;
			_accumulationSchemes.IsSelectAll = selectAll;
			_materialCostSchemes.IsSelectAll = selectAll;
			_partCodeLevels.IsSelectAll = selectAll;
			_materialDefaults.IsSelectAll = selectAll;
			_includeMaterialSymbols = selectAll;
			_includeMaterialAliases = selectAll;
			_includeSymbolsDefinitions = selectAll;
			_includeAllInventory = selectAll;

			_schemeSets.IsSelectAll = selectAll;
			// The loop runs after IsSelectAll is assigned, so it reaches whatever scheme sets
			// IncludedItems yields at that point, and each one's inner Schemes filter gets the
			// same value.
			foreach( ISelectedItem<SchemesetFilter> ssFilter in _schemeSets.IncludedItems )
				ssFilter.Item.Schemes.IsSelectAll = selectAll;

			SetFilterSelectAll( _orgCommonFilter, selectAll );
			SetFilterSelectAll( _sysFilter, selectAll );
			// Each per-user filter goes through the CommonDataFilter overload, so users get the
			// same treatment as the org and system filters.
			foreach( var userFilter in _userFilters )
				SetFilterSelectAll( userFilter, selectAll );
		}

		/// <summary>
		/// Applies the value to a common filter's settings and providers, then to the data-id
		/// filter of each provider that IncludedItems yields after the providers flag has been set.
		/// </summary>
		void SetFilterSelectAll( CommonDataFilter filter, bool selectAll )
		{
			filter.Settings.IsSelectAll = selectAll;
			filter.Providers.IsSelectAll = selectAll;
			foreach( ISelectedItem<ProviderIdFilter> providerFilter in filter.Providers.IncludedItems )
				providerFilter.Item.IncludeDataIds.IsSelectAll = selectAll;
		}

		#endregion public Methods

		#region material data properties

		public ItemFilter<System.Guid> MaterialLists
		{
			get { return _materialLists; }
		}
		readonly ItemFilter<System.Guid> _materialLists = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> MaterialCategories
		{
			get { return _materialCategories; }
		}
		readonly ItemFilter<System.Guid> _materialCategories = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> ApplicationCategories
		{
			get { return _applicationCategories; }
		}
		readonly ItemFilter<System.Guid> _applicationCategories = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> MaterialCostCategories
		{
			get { return _materialCostCategories; }
		}
		readonly ItemFilter<System.Guid> _materialCostCategories = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> MaterialSubstitutionCategories
		{
			get { return _materialSubstitutionCategories; }
		}
		readonly ItemFilter<System.Guid> _materialSubstitutionCategories = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> RoundingWastageSchemes
		{
			get { return _roundingWastageSchemes; }
		}
		readonly ItemFilter<System.Guid> _roundingWastageSchemes = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> AccumulationSchemes
		{
			get { return _accumulationSchemes; }
		}
		readonly ItemFilter<System.Guid> _accumulationSchemes = new ItemFilter<System.Guid>();

		public ItemFilter<System.Guid> MaterialCostSchemes
		{
			get { return _materialCostSchemes; }
		}
		readonly ItemFilter<System.Guid> _materialCostSchemes = new ItemFilter<System.Guid>();

		public ItemFilter<int> PartCodeLevels
		{
			get { return _partCodeLevels; }
		}
		readonly ItemFilter<int> _partCodeLevels = new ItemFilter<int>();

		public ItemFilter<System.Guid> MaterialDefaults
		{
			get { return _materialDefaults; }
		}
		readonly ItemFilter<System.Guid> _materialDefaults = new ItemFilter<System.Guid>();

		public bool IncludeMaterialSymbols
		{
			get { return _includeMaterialSymbols; }
			set { _includeMaterialSymbols = value; }
		}
		bool _includeMaterialSymbols = false;

		public bool IncludeMaterialAliases
		{
			get { return _includeMaterialAliases; }
			set { _includeMaterialAliases = value; }
		}
		bool _includeMaterialAliases = false;

		/// <summary>
		/// The getter also reports true whenever material symbols are included: with
		/// IncludeMaterialSymbols true and this property set to false, it still reads true.
		/// </summary>
		public bool IncludeSymbolsDefinitions
		{
			get { return _includeSymbolsDefinitions || _includeMaterialSymbols; }
			set { _includeSymbolsDefinitions = value; }
		}
		bool _includeSymbolsDefinitions = false;

		public bool IncludeAllInventory
		{
			get { return _includeAllInventory; }
			set { _includeAllInventory = value; }
		}
		bool _includeAllInventory = false;

		#endregion material data properties

		#region organization data properties

		public ItemFilter<SchemesetFilter> SchemeSets
		{
			get { return _schemeSets; }
		}
		readonly ItemFilter<SchemesetFilter> _schemeSets = new ItemFilter<SchemesetFilter>();

		public CommonDataFilter OrgFilter
		{
			get { return _orgCommonFilter; }
		}
		readonly CommonDataFilter _orgCommonFilter = new CommonDataFilter();

		public IEnumerable<PerUserFilter> UserFilters
		{
			get { return _userFilters; }
			// Null is stored as an empty sequence so SetFilterSelectAll and IncludeAnyUserFilters
			// can enumerate it without a null check.
			set { _userFilters = value ?? Enumerable.Empty<PerUserFilter>(); }
		}
		IEnumerable<PerUserFilter> _userFilters = Enumerable.Empty<PerUserFilter>();

		public CommonDataFilter SysFilter
		{
			get { return _sysFilter; }
		}
		readonly CommonDataFilter _sysFilter = new CommonDataFilter();


		#endregion organization data properties

		#region other properties

		public bool IsSimplified
		{
			get { return _isSimplified; }
			set { _isSimplified = value; }
		}
		bool _isSimplified = false;

		public IEnumerable<System.Guid> ExportOptionIds
		{
			get { return _exportOptionIds; }
			// Null becomes an empty sequence, which is also what Reset leaves here.
			set { _exportOptionIds = value ?? Enumerable.Empty<System.Guid>(); }
		}
		IEnumerable<System.Guid> _exportOptionIds = Enumerable.Empty<System.Guid>();

		#endregion other properties

		#region Convenience properties

		/// <summary>
		/// True when any material filter, the scheme sets or the org common filter selects
		/// something; per-user and system filters are not counted here.
		/// </summary>
		public bool IncludeAnyOrgFilters
		{
			get { return IncludeAnyMaterialFilters || _schemeSets.IncludeAny || _orgCommonFilter.IncludeAny; }
		}

		/// <summary>
		/// Looks only at the ItemFilter members; the four boolean include flags don't affect the
		/// result.
		/// </summary>
		public bool IncludeAnyMaterialFilters
		{
			get
			{
				return _materialLists.IncludeAny || _materialCategories.IncludeAny || _applicationCategories.IncludeAny || _materialCostCategories.IncludeAny
					|| _materialSubstitutionCategories.IncludeAny
					|| _roundingWastageSchemes.IncludeAny
					|| _partCodeLevels.IncludeAny || _materialDefaults.IncludeAny
					|| _accumulationSchemes.IncludeAny || _materialCostSchemes.IncludeAny;
			}
		}

		public bool IncludeAnyUserFilters
		{
			get
			{
				// With no user filters, Any returns false.
				return _userFilters.Any( filter => filter.IncludeAny );
			}
		}

		public bool IncludeAnySysFilters
		{
			get
			{
				return _sysFilter.IncludeAny;
			}
		}

		#endregion Convenience properties
	}
}
