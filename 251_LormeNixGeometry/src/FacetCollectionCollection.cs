/*
 * A List of FacetCollection that adds no members; its three constructors pass straight to the
 * matching List constructors for an empty, copied or presized list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Geometry
{
	/// <summary>
	/// A collection of facet collections.
	/// </summary>
	[Serializable]
	public sealed class FacetCollectionCollection : List<FacetCollection>
	{
		#region Constructors (3)

		public FacetCollectionCollection() : base()
		{
		}

		public FacetCollectionCollection(IEnumerable<FacetCollection> enumerable) : base(enumerable)
		{
		}

		public FacetCollectionCollection(int capacity) : base(capacity)
		{
		}

		#endregion Constructors
	}
}
