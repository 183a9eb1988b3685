/*
 * Serves a fixed set of five substitution categories, built in the constructor from lookup IDs and
 * names rather than loaded through the data model. Enumeration yields them in a set order, and the
 * Guid indexer searches that sequence. An ID with no match returns a shared empty model. Clear
 * changes nothing, so the set persists when DataModel clears its caches.
 */
namespace LormeNix.MaterialManagement.BusinessModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Model;
	using MM=LormeNix.Materials.Model;

	public class SubstitutionCategoryCache
		: IEnumerable<SubstitutionCategoryModel>
	{
		private readonly DataModel _dataModel;

		private readonly SubstitutionCategoryModel _beamPost;
		private readonly SubstitutionCategoryModel _trussSystems;
		private readonly SubstitutionCategoryModel _sheathing;
		private readonly SubstitutionCategoryModel _joistSystems;
		private readonly SubstitutionCategoryModel _wallSystems;

		/// <summary>
		/// Returned for every unknown ID; one instance is shared, so every miss gets the same
		/// object.
		/// </summary>
		private readonly SubstitutionCategoryModel _empty;

		public SubstitutionCategoryModel this[Guid id]
		{
			get
			{
				// Linear search over the five yielded entries; the first entry with a matching ID
				// wins.
				SubstitutionCategoryModel entity 
					= (from sc in this where sc.Id == id select sc).FirstOrDefault();
				return entity ?? _empty;
			}
		}

		public SubstitutionCategoryCache(DataModel dataModel)
		{
			_dataModel = dataModel;

			_beamPost = new SubstitutionCategoryModel(
				new SubstitutionCategoryHandle(SubstitutionSchemeCategoryLookup.BeamPostId, "BeamPost"));
			_trussSystems = new SubstitutionCategoryModel(
				new SubstitutionCategoryHandle(SubstitutionSchemeCategoryLookup.TrussSystemsId, "TrussSystems"));
			_sheathing = new SubstitutionCategoryModel(
				new SubstitutionCategoryHandle(SubstitutionSchemeCategoryLookup.SheathingId, "Sheathing"));
			_joistSystems = new SubstitutionCategoryModel(
				new SubstitutionCategoryHandle(SubstitutionSchemeCategoryLookup.JoistSystemsId, "JoistSystems"));
			_wallSystems = new SubstitutionCategoryModel(
				new SubstitutionCategoryHandle(SubstitutionSchemeCategoryLookup.WallSystemsId, "WallSystems"));

			_empty = new SubstitutionCategoryModel();
		}

		/// <summary>
		/// DataModel.Clear calls this on every clear and reset, so the five built-in categories are
		/// never rebuilt.
		/// </summary>
		public void Clear()
		{
			// does nothing at the moment
		}

		public IEnumerator<SubstitutionCategoryModel> GetEnumerator()
		{
			yield return _beamPost;
			yield return _trussSystems; 
			yield return _sheathing;
			yield return _joistSystems;
			yield return _wallSystems;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	} // SubstitutionCategoryCache
}
