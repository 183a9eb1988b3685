using System;
using System.Collections;

namespace Daldaren.Materials
{
	/// <summary>
	/// Specifies a collection of IInventoryConsiderList items for the purpose of loading
	/// or identifing categories.  If a collection has an item that passes the Type test the IsRelevant flag will be
	/// marked as true.  This can be used by the MaterialCompactor to load relevant items into IIMLists or to load
	/// all the items in the collection.
	/// </summary>
	public interface IInventoryConsiderListCollection : IList, ICollection, IEnumerable
	{
        /// <summary>
        /// Identifies this collection.
        /// </summary>
        Guid ID
        {
            get;
        }
        /// <summary>
        /// The category this collection qualifies; AddNew takes a category for each new list.
        /// </summary>
        MaterialApplicationCategory ApplicationCategory{	get; set;}
		/// <summary>
		/// Returns the item at a ceratin index.  This can be a complex lookup if the list has not been sorted.
		/// </summary>
		IInventoryConsiderList  GetItem(int index);
		/// <summary>
		/// Create a new IIM list and add it to the list.
		/// </summary>
		IInventoryConsiderList AddNew(MaterialApplicationCategory appCat);
		
		//
		// Allows for array indexing to simplify coding and reduce clutter.
		//
		IInventoryConsiderList this[int index]{	get; }
  
		//
		// Allows for checking to see if this collection contains the given item.
		//
		bool Contains(IInventoryConsiderList iicl);

		//
		// Adds a new item 
		//
		int Add(IInventoryConsiderList iicl);
        
		//
		// Removes the item from this collection.
		//
		void Remove(IInventoryConsiderList iicl);
	}
}
