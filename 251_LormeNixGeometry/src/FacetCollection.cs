using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Geometry
{
	#region EdgeCollection

	/// <summary>
	/// A collection of facets.
	/// </summary>
	[Serializable]
	public sealed class FacetCollection : ICollection
	{
		#region Fields (2)

		private FacetCollectionType _Type;
		private List<Facet> _Facets = new List<Facet>();

		#endregion Fields

		#region Constructors (3)

		public FacetCollection()
		{
		}

		/// <summary>
		/// Only a FacetCollection is accepted; any other ICollection throws even if it holds
		/// facets.
		/// </summary>
		public FacetCollection(ICollection collection)
		{
			if (collection == null) 
				throw new ArgumentNullException("collection");

			FacetCollection ec = collection as FacetCollection;

			if (ec == null) 
				throw new ArgumentException("collection");

			// Facets are shared by reference with the source; only the list itself is new.
			foreach (Facet facet in ec)
			{
				Facets.Add(facet);
			}

			Type = ec.Type;
		}

		/// <summary>
		/// Replaces the field's initial empty list with one of the requested capacity.
		/// </summary>
		public FacetCollection(int capacity)
		{
			Facets = new List<Facet>(capacity);
		}

		#endregion Constructors

		#region Properties (7)

		public List<Facet> Facets
		{
			get{ return _Facets; }
			set{ _Facets = value; }
		}

		/// <summary>
		/// Gets or sets the type of collection.
		/// </summary>
		public FacetCollectionType Type
		{
			get{ return _Type; }
			set{ _Type = value; }
		}

		/// <summary>
		/// The number of facets in the collection.
		/// </summary>
		public int Count
		{
			get{ return Facets.Count; }
		}

		/// <summary>
		/// Gets the number of elements that the internal data structure
		/// can hold without resizing.
		/// </summary>
		public int Capacity
		{
			get{ return Facets.Capacity; }
		}

		/// <summary>
		/// An object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			// Returns this instance, so callers that lock on SyncRoot share one stable lock.
			get{ return this; }
		}

		/// <summary>
		/// True if the collection is synchronized (thread-safe).
		/// </summary>
		public bool IsSynchronized
		{
			// False, as no locking is done anywhere in this class.
			get{ return false; }
		}

		#endregion Properties

		#region Methods (12)
		
		/// <summary>
		/// Add facets to the collection.
		/// </summary>
		/// <param name="values">The facets to add.</param>
		public void Add(params Facet[] values)
		{
			foreach(Facet edge in values)
			{
				Facets.Add(edge);
			}
		}

		/// <summary>
		/// Add the contents of another collection to this oneinstance.
		/// </summary>
		/// <param name="values">The contents of this collection are added to 
		/// this one.</param>
		public void AddRange(FacetCollection values)
		{
			Facets.AddRange(values.Facets);
		}



		/// <summary>
		/// Remove the facets from the collection
		/// </summary>
		/// <param name="facets">The facets to remove from the collection</param>
		public void Remove(params Facet[] facets)
		{
			foreach(Facet facet in facets)
			{
				while(Facets.Remove(facet));
			}
		}

		
		/// <summary>
		/// Transform the vertices of each facet in the collection.
		/// </summary>
		/// <param name="transform">The transformation that is applied to each facet.</param>
		public void TransformBy(TransformationMatrix transform)
		{
			if(transform == null)
			{
				throw new ArgumentNullException("transform");
			}

			// Each facet's polygon is changed in place, so a facet held by two collections is
			// moved once for each.
			for(int i=0;i<Count;i++)
			{
				Facets[i].Vertices.TransformBy(transform);
			}
		}

		/// <summary>
		/// Translate the vertices of each facet in the collection.
		/// </summary>
		/// <param name="translate">The vector traslation.</param>
		public void TranslateBy(Vector3D translate)
		{
			for(int i=0;i<Count;i++)
			{
				Facets[i].Vertices.TranslateBy(translate);
			}
		}

		/// <summary>
		/// Access to each facet.
		/// </summary>
		public Facet this[int index]
		{
			get{ return Facets[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			// Indexes the list directly, so facets added during enumeration are also visited
			// instead of throwing.
			for(int i=0;i<_Facets.Count;i++)
			{
				yield return _Facets[i];
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			// A null target array is ignored silently instead of throwing.
			if (array == null) return;
			((ICollection)_Facets).CopyTo(array, index);
		}
		public void CopyTo(Facet[] array, int index)
		{
			Facets.CopyTo(array, index);
		}

		#endregion Methods
	}
#endregion

}
