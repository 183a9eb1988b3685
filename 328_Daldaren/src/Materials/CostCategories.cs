/*
 * Holds a fixed array of cost categories and finds them by ID with linear scans, where the first
 * match wins and a miss gives null. The array is either taken as given or built from suite
 * handles, one CostCategory per handle in input order. While building from handles it also records
 * an edition of a default category, which DefaultEdition exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Settings;

namespace Daldaren.Materials
{
	/// <summary>
	/// Container for cost categories.
	/// </summary>
	[Serializable]
	public class CostCategories : IEnumerable<CostCategory>
	{		
		/// <summary>
		/// Keeps its default value when built from an array or when no default category has
		/// editions; the loop never stops early, so with several default categories the last one
		/// that has editions supplies its first edition.
		/// </summary>
		readonly CostCategory.Edition _defaultEdition; // so single edition guarantees one known
		private readonly CostCategory[] _costCategoryArray;

	    public CostCategory.Edition DefaultEdition => _defaultEdition;

	    /// <summary>
	    /// Only the reference is stored, so later changes the caller makes to the array show
	    /// through here.
	    /// </summary>
	    internal CostCategories( CostCategory[] costCategoryArray )
		{
			_costCategoryArray = costCategoryArray;
		}

        internal CostCategories(IEnumerable<LormeNix.Materials.ModelAccess.CostCategoryHandle> costCategories)
		{
			var arr = new List<CostCategory>();

            foreach (LormeNix.Materials.ModelAccess.CostCategoryHandle ccat in costCategories)
			{
				var cc = new CostCategory(ccat);
				arr.Add(cc);
				if (cc.IsDefault)
                {
					if (cc.Editions.Length > 0)
						_defaultEdition = cc.Editions[0];
                }
			}

			_costCategoryArray = arr.ToArray();
		}
		
		public bool Contains( Guid id )
		{
			foreach( CostCategory cat in _costCategoryArray )
			{
				if( cat.ID == id )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Public counterpart of the internal indexer, with the same scan; callers must check for
		/// null.
		/// </summary>
		public CostCategory Find(Guid id)
		{
			foreach (CostCategory cat in _costCategoryArray)
			{
				if (cat.ID == id)
					return cat;
			}

			return null;
		}

		internal CostCategory this [Guid id]
		{
			get
			{
				foreach( CostCategory cat in _costCategoryArray )
				{
					if( cat.ID == id )
						return cat;
				}

				return null;
			}
		}

		#region IEnumerable<CostCategory> Members

		/// <summary>
		/// Yields categories in array order, one at a time, reading the live array on each step.
		/// </summary>
		public System.Collections.Generic.IEnumerator<CostCategory> GetEnumerator() 
		{ 
			for (int i = 0; i < _costCategoryArray.Length; i++)
				yield return _costCategoryArray[i]; 
		}

		#endregion IEnumerable<CostCategory> Members

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
		    return GetEnumerator();
		}

	    #endregion IEnumerable Members
	}
}
