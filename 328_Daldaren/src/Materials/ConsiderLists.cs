using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using Daldaren.DataStructures;
using Daldaren.Serialization;
using Daldaren.Settings;
using Daldaren.SuiteHelpers;

namespace Daldaren.Materials
{
	/// <summary>
	/// This class is a container for ConsiderLists
	/// </summary>
	[Serializable]
	public class ConsiderLists : IEnumerable<ConsiderList>
	{
		#region Fields

		private ConsiderList[] _considerListArray;
		private readonly MultiMap<MaterialApplicationCategory, ConsiderList> _considerListAppCatDictionary;
		private readonly Dictionary<MaterialApplicationCategory, ConsiderList> _defaultConsiderLists = new Dictionary<MaterialApplicationCategory, ConsiderList>();

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConsiderLists"/> class.
		/// </summary>
		/// <param name="considerListArray">The considerlist vector</param>
		public ConsiderLists(ConsiderList[] considerListArray)
		{
			// The input array is copied, so later changes to the caller's array do not affect this
			// container.
			_considerListArray = new ConsiderList[considerListArray.Length];

			_considerListAppCatDictionary = new MultiMap<MaterialApplicationCategory, ConsiderList>();
			for (int i = 0; i < _considerListArray.Length; i++)
			{
				_considerListArray[i] = considerListArray[i];
				_considerListAppCatDictionary.Add(considerListArray[i].ApplicationCategory, considerListArray[i]);
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the number of consider lists
		/// </summary>
		public int Count => _considerListArray.Length;

	    #endregion Properties

		#region Methods

		#region Operations
		/// <summary>
		/// Gets array of consider lists
		/// </summary>
		/// <param name="appCat">The material application category to filter by.</param>
		/// <returns>An array of consider lists belonging to the specified category</returns>
		public ConsiderList[] GetConsiderLists(MaterialApplicationCategory appCat)
		{
			return _considerListAppCatDictionary.GetValues(appCat).ToArray();
		}

		public ConsiderList GetConsiderList(MaterialApplicationCategory appCat, Guid id)
		{
			var considerLists = GetConsiderLists(appCat);

			if (considerLists != null)
			{
				foreach (var cl in considerLists)
				{
					if (cl.ID == id)
						return cl;
				}
			}

			return null;
		}

		public ConsiderList GetDefault(MaterialApplicationCategory appCat)
		{
			// The lookup happens under the lock so that only one default is created per category.
			ConsiderList result;
			lock (_defaultConsiderLists)
			{
				// only 1 needed for generic card
				{
					if (!_defaultConsiderLists.TryGetValue(appCat, out result))
					{
						foreach (var cl in _considerListAppCatDictionary.GetValues(appCat).ToArray())
						{
							// The default is the first list of the category that holds any
							// material; a new empty list named Default is made only if none does,
							// and it is cached like a found one.
							if (cl.AllMaterials.Length > 0)
							{
								result = cl;
								break;
							}
						}

                        if (result == null) // Nothing found so make one.
                            result = new ConsiderList(Guid.NewGuid(), "Default", appCat, false, MaterialCategory.Unknown, new InventoryMaterials(), false, Daldaren.SuiteHelpers.Facilities.RootOrganization.Id);

                        _defaultConsiderLists.Add(appCat, result);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Each call makes a new empty list with a fresh id, so two results never compare as the
		/// same.
		/// </summary>
		public static ConsiderList GetGenericList(MaterialApplicationCategory appCat)
		{
			return new ConsiderList(Guid.NewGuid(), "Generic", appCat, false, MaterialCategory.UserDefinedMaterial, new InventoryMaterials(), false, Daldaren.SuiteHelpers.Facilities.RootOrganization.Id);
		}
		#endregion Operations


		#region IEnumerable<ConsiderList> Members

		public System.Collections.Generic.IEnumerator<ConsiderList> GetEnumerator() 
		{ 
			for (int i = 0; i < _considerListArray.Length; i++)
				yield return _considerListArray[i]; 
		}

		#endregion IEnumerable<ConsiderList> Members

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
		    return this.GetEnumerator();
		}

	    #endregion IEnumerable Members

		#endregion Methods
	}
}
