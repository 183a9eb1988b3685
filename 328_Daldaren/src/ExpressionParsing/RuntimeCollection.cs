/*
 * Groups runtime objects by Type. RuntimeCollection is an untyped list, RuntimeCollectionContainer
 * pairs a Type with one such list, and RuntimeCollectionContainerCollection holds containers
 * distinguished by their Type. Adding a container whose Type is already present merges its items
 * into the existing container instead of adding a second entry. Lookup, containment and removal
 * all match on Type alone.
 */
using System;
using System.Collections;
namespace Daldaren.ExpressionParsing
{
	public class RuntimeCollection : CollectionBase
	{
		public int Add(object o)
		{
			return List.Add(o);
		}
	}

	public class RuntimeCollectionContainer
	{
		private RuntimeCollection collection = new RuntimeCollection();
		private Type type;

		/// <summary>
		/// The default container is typed as object and, unlike the other constructors, discards
		/// the field's initial empty list, leaving Collection null.
		/// </summary>
		public RuntimeCollectionContainer()
		{
			type = typeof(object);
			collection = null;
		}

		/// <summary>
		/// Keeps the empty RuntimeCollection from the field initializer.
		/// </summary>
		public RuntimeCollectionContainer(Type t)
		{
			type = t;
		}

		public RuntimeCollectionContainer(Type t, RuntimeCollection cb)
		{
			type = t;
			collection = cb;
		}
		
		public Type Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public RuntimeCollection Collection
		{
			get
			{
				return collection;
			}
			set
			{
				collection = value;
			}
		}

	}

	public class RuntimeCollectionContainerCollection: CollectionBase
	{
		public RuntimeCollectionContainerCollection()
		{
		}

		public RuntimeCollectionContainer GetItem(int index)
		{
			return (RuntimeCollectionContainer)this.List[index];
		}

		public RuntimeCollectionContainer this[int index]
		{
			get
			{
				return GetItem(index);
			}
		}

		public int Add(RuntimeCollectionContainer rcc)
		{
			int retVal;
			// When the Type is already present, rcc.Collection and the existing container's
			// Collection must both be non-null, since the merge enumerates one and adds to the
			// other. In that case the returned index is the existing entry's.
			int findIndex = FindIndex(rcc.Type);
			if(findIndex < 0)
			{
				// type is unfoud so just add this one
				retVal = this.List.Add(rcc);
			}
			else
			{
				// type has been found so get a reference to its collection 
				// and add all the items of the current container to this collection
				RuntimeCollectionContainer tempRuntimeCollectionContainer =  this.GetItem(findIndex);
				foreach(Object o in rcc.Collection)
				{
					tempRuntimeCollectionContainer.Collection.Add(o);
				}
				retVal = findIndex;
			}
			return retVal;
		}

		public bool Contains(RuntimeCollectionContainer rcc)
		{
			foreach(RuntimeCollectionContainer t in this)
			{
				if(rcc.Type == t.Type)
					return true;
			}
			return false;
		}

		public RuntimeCollectionContainer Find(Type t)
		{
			foreach(RuntimeCollectionContainer t2 in this)
				if(t2.Type == t)
					return t2;
			return null;
		}

		public int FindIndex(Type t)
		{
			int i = 0;
			foreach(object o in this)
			{
				if(((RuntimeCollectionContainer)o).Type == t)
					return i;
				++i;
			}
			return -1;
		}

		/// <summary>
		/// Removes the first container with the same Type, not necessarily rcc itself. Returning
		/// right after RemoveAt ends the enumeration before the changed list is read again.
		/// </summary>
		public bool Remove(RuntimeCollectionContainer rcc)
		{
			int i = 0;
			foreach(RuntimeCollectionContainer t in this)
			{
				if(rcc.Type == t.Type)
				{
					this.List.RemoveAt(i); 
					return true;
				}
				++i;
			}
			return false;
		}

	}
}
