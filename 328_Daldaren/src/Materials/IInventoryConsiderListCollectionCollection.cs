using System;
using System.Collections;

namespace Daldaren.Materials
{

	/// <summary>
	/// Manages a collection of IInventoryConsiderList items and holds the category which will be used to qualify
	/// the category of the items in the List.  <see cref="IsRelevant"/> will be true if their is a match
	/// during load.  
	/// </summary>
	public interface IInventoryConsiderListCollectionCollection : IList, ICollection, IEnumerable
	{	
        /// <summary>
        /// Returns the id of the collection, which is also the
        /// lightembossitem id.
        /// </summary>
        Guid ID
        {
            // Identifies this collection.
            get;
        }
		//
		// Do a nice get that returns the given index.  Some incoherency can
		// get into this because we need the item to be in a non-sorted state to retrieve this by index.
		// Since we do not have locking structures we can not know if the item will be placed in the 
		// position we have retrieved.
		//
		IInventoryConsiderListCollection GetItem(int index);

        //
        // Allows for array indexing.  Same disclaimers as above apply.
        //
        IInventoryConsiderListCollection this[int index]{	get;	}
		//
		// Allows us to Add a new 
		//
		IInventoryConsiderListCollection AddNew(MaterialApplicationCategory appCat);

		//
		// Allows us to check if the given ConsiderListCollectionCollection contains
        // the CLCC in question This is what cleanup and Resynch use to find and delete
		// items thus rendering their tabs inconsistent.  Prototype shows you at the end.
        //
		bool Contains(IInventoryConsiderListCollection iicl);
		/// <summary>
		/// The Contains and Find overloads search by category, by list or by id; the Find overloads
		/// return the match that was located.
		/// </summary>
		bool Contains(MaterialApplicationCategory category);

		bool Contains(IInventoryConsiderList iicl);
		IInventoryConsiderList Find(IInventoryConsiderList iicl);
        IInventoryConsiderList Find(Guid id);
        //
        // Adds ANOTHER Item.  This can NOT be used to place an item at a
        // certain location for yet another reason if this were a vector.
        //
        int Add(IInventoryConsiderListCollection iicl);
		/// <summary>
		/// Adds a single list, unlike the overload above, which adds a whole collection.
		/// </summary>
		int Add(IInventoryConsiderList icl);
		//
		// Removes the nominated item from the list.  This
        // removal is optimized for speed as it does not take a sorted list to
        // get rid of the item.
		//
		void Remove(IInventoryConsiderListCollection iicl);
        
		/// <summary>
		/// Returns the collection for the given application category.
		/// </summary>
		IInventoryConsiderListCollection Find(MaterialApplicationCategory category);
	}
}
