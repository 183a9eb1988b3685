/*
 * Holds one facet: its FacetType, a Polygon3D of vertices, and StartPointOfLongSide, an index that
 * stays -1 until it is set.
 */
using System;

namespace LormeNix.Geometry
{
	#region Facet

	/// <summary>
	/// A facet with a type and a polygon of vertices.
	/// </summary>
	[Serializable]
	public sealed class Facet
	{
		private FacetType _FacetType;
		private Polygon3D _Vertices = new Polygon3D();
		private int _StartPointOfLongSide = -1;

		public Facet()
		{
		}

		/// <summary>
		/// The copy gets its own new Polygon3D, filled through Copy, so replacing or editing the
		/// copy's Vertices object does not touch the source's polygon.
		/// </summary>
		public Facet(Facet facetCopy)
		{
			if(facetCopy == null) { throw new ArgumentNullException("facetCopy"); }
			_FacetType = facetCopy._FacetType;
			_StartPointOfLongSide = facetCopy._StartPointOfLongSide;
			_Vertices = new Polygon3D();
			_Vertices.Copy(facetCopy._Vertices);
		}

		public FacetType FacetType
		{
			get{ return _FacetType; }
			set{ _FacetType = value; }
		}
		public int StartPointOfLongSide
		{
			get { return _StartPointOfLongSide; }
			set { _StartPointOfLongSide = value; }
		}
		public Polygon3D Vertices
		{
			get{ return _Vertices; }
			set
			{
				// Null is ignored, so Vertices is never null.
				if(value != null && value != _Vertices)
				{
					_Vertices = value;
				}
			}
		}

		public override string ToString()
		{
			return String.Format("({0}, {1})", _FacetType.ToString(), _StartPointOfLongSide.ToString());
		}
	}
#endregion

}
