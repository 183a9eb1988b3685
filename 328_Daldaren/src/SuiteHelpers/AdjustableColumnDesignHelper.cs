/*
 * Sorts candidate column caps into compatible and non-compatible sets for a column, using a table
 * that maps each column series to the cap names allowed on it. The table, the list of series that
 * ship with a top plate and an extra top-plate material ID all come from an adapter that is found
 * at runtime by scanning for a component assembly. Each of these values is loaded on first use and
 * kept in a static field. The public cap queries all run through one private split, and each
 * returns one side of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lormenix.Design;
using Daldaren.Reflection;
using Daldaren.Configuration;
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.SuiteHelpers
{
	public static class AdjustableColumnDesignHelper
	{
		#region Public Methods

		/// <summary>
		/// Returns only the compatible side of the split; the non-compatible set is built and then
		/// discarded.
		/// </summary>
		public static InventoryMaterials GetCompatibleColumnCapMaterials(IInventoryCapAndPost columnMaterial,
			IInventoryMaterial[] columnCapConsiderList)
		{
			InventoryMaterials compatibleCaps = null;
			InventoryMaterials nonCompatibleCaps = null;

			GetCompatibleAndNonCompatibleColumnCapMaterials(columnMaterial,
				columnCapConsiderList,
				out compatibleCaps,
				out nonCompatibleCaps);
			
			return compatibleCaps;
		}

		public static InventoryMaterials GetNonCompatibleColumnCapMaterials(IInventoryCapAndPost columnMaterial,
			IInventoryMaterial[] columnCapConsiderList)
		{
			InventoryMaterials compatibleCaps = null;
			InventoryMaterials nonCompatibleCaps = null;

			GetCompatibleAndNonCompatibleColumnCapMaterials(columnMaterial,
				columnCapConsiderList,
				out compatibleCaps,
				out nonCompatibleCaps);

			return nonCompatibleCaps;
		}

		/// <summary>
		/// Wraps the cap in a one-element list, so the answer is whether that one cap lands on the
		/// compatible side. With a null column material, the whole list stays compatible and the
		/// answer is true.
		/// </summary>
		public static bool IsColumnCapMaterialCompatible(IInventoryCapAndPost capMaterial,
			IInventoryCapAndPost columnMaterial)
		{
			InventoryMaterials result = GetCompatibleColumnCapMaterials(columnMaterial,
				new IInventoryMaterial[1] { capMaterial });

			return result.Any();
		}

		public static bool TopPlateShippedWithColumnSeries(string series)
		{
			// The first call triggers the adapter search, and the series counts only if the loaded
			// list contains it.
			return SeriesShippedWithTopPlate.Contains(series);
		}

		#endregion Public Methods

		#region Internal Methods
		
		private static void GetCompatibleAndNonCompatibleColumnCapMaterials(IInventoryCapAndPost columnMaterial,
			IInventoryMaterial[] columnCapConsiderList, 
			out InventoryMaterials compatibleCaps, 
			out InventoryMaterials nonCompatibleCaps)
		{
			// Until the series lookup runs, the compatible set holds every candidate, so a null
			// column material returns the whole list as compatible and nothing as non-compatible.
			compatibleCaps = new InventoryMaterials(columnCapConsiderList);
			nonCompatibleCaps = new InventoryMaterials();
			if(columnMaterial == null)
			{
				return;
			}

			// Get appropriate list of caps, base on the column material
			List<string> compatibleCapNames;
			// A series absent from the table gets an empty name list, which sends every candidate
			// to the non-compatible side. Series must not be null, because a Dictionary lookup
			// throws on a null key.
			if (!CompatibleCapsDict.TryGetValue(columnMaterial.Series, out compatibleCapNames))
            {
				compatibleCapNames = new List<string>();
			}

			// Get the elements of the capList that are in the list
			List<IInventoryCapAndPost> filteredCaps = new List<IInventoryCapAndPost>();
			List<IInventoryCapAndPost> notFilteredCaps = new List<IInventoryCapAndPost>();
			// The foreach casts each element to IInventoryCapAndPost, so every entry of the
			// consider list must implement it or the loop throws InvalidCastException. Matching is
			// done by the cap's Name against the allowed names.
			foreach (IInventoryCapAndPost capMaterial in columnCapConsiderList)
			{
				if (compatibleCapNames.Contains(capMaterial.Name))
				{
					filteredCaps.Add(capMaterial);
				} else {
					notFilteredCaps.Add(capMaterial);
				}
			}

			IInventoryMaterial[] tmpArray = filteredCaps.ToArray();
			compatibleCaps = new InventoryMaterials(tmpArray);
			tmpArray = notFilteredCaps.ToArray();
			nonCompatibleCaps = new InventoryMaterials(tmpArray);
		}		

		private static Dictionary<string, List<string>> SetupCompatibleCapsDictionary()
		{
			IAdjustableColumnMemberDesignEngineAdapter adapter = FindAdjustableColumnMemberDesingEngineAdapter();
			if (adapter != null)
            {
				return adapter.GetCompatibleColumnCaps();
			}

			return new Dictionary<string, List<string>>();
		}

		private static IList<string> SetupSeriesShippedWithTopPlateList()
		{
			IAdjustableColumnMemberDesignEngineAdapter adapter = FindAdjustableColumnMemberDesingEngineAdapter();
			if(adapter != null)
			{
				return adapter.GetSeriesShippedWithTopPlate();
			}
			return new List<string>();
		}

		/// <summary>
		/// Searches the current directory for that assembly, takes the first type implementing the
		/// adapter interface and creates it with its parameterless constructor; returns null if no
		/// such type is found. Each call repeats the search, and the cached properties below exist
		/// to avoid that.
		/// </summary>
		private static IAdjustableColumnMemberDesignEngineAdapter FindAdjustableColumnMemberDesingEngineAdapter()
		{
			IAdjustableColumnMemberDesignEngineAdapter adaptor = null;

			InstalledComponents componentList = ReflectionHelper.FindComponents(".", "AdjustableColumnMemberDesignEngineAdapter.dll");
			Type adjustableColumnMemberDesignEngineAdapter = typeof(IAdjustableColumnMemberDesignEngineAdapter);
			Type designEngineAdapterType = componentList.DiscoverAll(adjustableColumnMemberDesignEngineAdapter).FirstOrDefault();
			if (designEngineAdapterType != null)
			{
				adaptor = Activator.CreateInstance(designEngineAdapterType) as IAdjustableColumnMemberDesignEngineAdapter;
			}

			return adaptor;
		}
		#endregion Internal Methods

		#region Properties

		/// <summary>
		/// Null means not yet loaded. Once a value is set, even an empty result because no adapter
		/// was found, it is kept for the process and the search is not repeated.
		/// </summary>
		private static Dictionary<string, List<string>> _compatibleCapsDict = null;
		private static IList<string> _seriesShippedWithTopPlate = null;

		/// <summary>
		/// A dictionary whose keys represent the column series of the column and
		/// whose value represent a list of suitable caps
		/// </summary>
		private static Dictionary<string, List<string>> CompatibleCapsDict
		{
			get
			{
				if(_compatibleCapsDict == null)
				{
					_compatibleCapsDict = SetupCompatibleCapsDictionary();
				}
				return _compatibleCapsDict;
			}
		}

		/// <summary>
		/// A list of series that ship with a top plate
		/// </summary>
		private static IList<string> SeriesShippedWithTopPlate
		{
			get
			{
				if(_seriesShippedWithTopPlate == null)
				{
					_seriesShippedWithTopPlate = SetupSeriesShippedWithTopPlateList();
				}
				return _seriesShippedWithTopPlate;
			}
		}

		private static Guid _additionalTopPlateMaterialID = Guid.Empty;
		public static Guid AdditionalTopPlateMaterialID
		{
			get
			{
				// Unlike the two cached collections, this value is looked up again on each read
				// while it still holds its initial value, so without an adapter every access
				// repeats the assembly search.
				if (_additionalTopPlateMaterialID == Guid.Empty)
				{
					IAdjustableColumnMemberDesignEngineAdapter adapter = FindAdjustableColumnMemberDesingEngineAdapter();
					if (adapter != null)
					{
						_additionalTopPlateMaterialID = adapter.GetAdditionalTopPlateMaterialID();
					}
				}
				return _additionalTopPlateMaterialID;
			}
		}
		#endregion Properties
	}
}
