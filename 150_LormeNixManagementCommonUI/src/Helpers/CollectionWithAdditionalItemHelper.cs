/*
 * Builds collections that start with an extra item for list controls. It also keeps an
 * ObservableCollection of IdValuePair in step with a fresh list by Id, removing, adding and
 * updating items in place rather than replacing the collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Common.UI.Helpers
{
	public static class CollectionWithAdditionalItemHelper
	{
		/// <summary>
		/// The extra item, an empty string by default, comes first, followed by the wrapped
		/// collection through a CollectionContainer.
		/// </summary>
		public static CompositeCollection CreateCompositeCollectionWithAdditionalItem(IEnumerable collection, string addtionalItemName = "")
		{
			return new CompositeCollection
			{
				addtionalItemName,
				new CollectionContainer { Collection = collection }
			};
		}

		public static ObservableCollection<IdValuePair> CreateObservableIdValuePairCollectionWithAddtionalItem(IEnumerable<IdValuePair> collection)
		{
			var emptyItem = new IdValuePair(System.Guid.Empty, string.Empty);
			var result = new ObservableCollection<IdValuePair>(new[] { emptyItem }.Union(collection));
			return result;
		}

		public static void RefreshCollection(IEnumerable<IdValuePair> refreshedList, ObservableCollection<IdValuePair> currentCollection)
		{
			//New entities that should be added to the collection,
			var addedList = refreshedList.Where(r =>
			{
				// This query is deferred and runs during the add loop, so a second refreshed item
				// whose Id was just added is skipped.
				return currentCollection.Any(c => c.Id == r.Id) != true;
			});

			//Entities that should be deleted from the collection
			var removedList = currentCollection.Where(c =>
			{
				// ToList is needed because the removal loop changes currentCollection, which this
				// query enumerates.
				return refreshedList.Any(r => r.Id == c.Id) != true;
			}).ToList();

			//Entities that might be updated on the collection
			var updatedList = refreshedList.Where(r =>
			{
				// Also deferred, so it runs after the adds and matches the just-added items too,
				// whose Value is written back onto itself.
				return currentCollection.Any(u => u.Id == r.Id);
			});

			foreach (var item in removedList)
			{
				currentCollection.Remove(item);
			}

			foreach (var item in addedList)
			{
				currentCollection.Add(item);
			}

			foreach (var refreshPair in updatedList)
			{
				currentCollection.First(p => p.Id == refreshPair.Id).Value = refreshPair.Value;
			}
		}

		public static void RefreshAndSortCollection(IEnumerable<IdValuePair> refreshedList, ObservableCollection<IdValuePair> currentCollection)
		{
			RefreshCollection(refreshedList, currentCollection);
			currentCollection.Sort((x, y) => x.Value.CompareTo(y.Value));
		}

		/// <summary>
		/// Copies and sorts the items, then moves each into place. For [C, A, B] sorted to [A, B,
		/// C], A moves from 1 to 0 giving [A, C, B], then B moves from 2 to 1.
		/// </summary>
		private static void Sort<T>(this ObservableCollection<T> collection, System.Comparison<T> comparison)
		{
			var sortableList = new System.Collections.Generic.List<T>(collection);
			sortableList.Sort(comparison);

			for (int i = 0; i < sortableList.Count; i++)
			{
				collection.Move(collection.IndexOf(sortableList[i]), i);
			}
		}
	}
}
