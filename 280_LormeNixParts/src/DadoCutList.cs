using System;
using LormeNix.Geometry;
using LormeNix.Defaults;

namespace LormeNix.Parts
{
	/// <summary>
	/// DadoCut
	/// </summary>
	[Serializable]
	public class DadoCut : ICloneable
	{
		
		#region Properties
		/// <summary>
		/// Gets or sets the dado cut center.
		/// 
		/// </summary>
		/// <value>The dado cut center.</value>
		public Point2D DadoCutCenter
		{
			get { return dadoCutCenter; }
			set { dadoCutCenter = value; }
		}
		
		/// <summary>
		/// Gets or sets the dado cut depth.
		/// 
		/// </summary>
		/// <value>The dado cut depth.</value>
		public float DadoCutDepth
		{
			get { return dadoCutDepth; }
			set { dadoCutDepth = value; }
		}
		
		/// <summary>
		/// Gets or sets the dado cut length.
		/// 
		/// </summary>
		/// <value>The dado cut length.</value>
		public float DadoCutLength
		{
			get { return dadoCutLength; }
			set { dadoCutLength = value; }
		}
		
		/// <summary>
		/// Gets or sets the distance from side to start of dado cut.
		/// 
		/// </summary>
		/// <value>The distance from side to start of dado cut.</value>
		public float DistanceFromSideToStartOfDadoCut
		{
			get { return distanceFromSideToStartOfDadoCut; }
			set { distanceFromSideToStartOfDadoCut = value; }
		}
		
		/// <summary>
		/// an integer 0=top, 1=bottom
		/// </summary>
		/// <value>The edge of chord.</value>
		public int EdgeOfChord
		{
			get { return edgeOfChord; }
			set { edgeOfChord = value; }
		}

		/// <summary>
		/// Gets or sets the left or right.
		/// 
		/// an integer 0=left, 1=right
		/// </summary>
		/// <value>The left or right.</value>
		public int FromLeftOrRight
		{
			get { return fromLeftOrRight; }
			set { fromLeftOrRight = value; }
		}
		
		/// <summary>
		/// Gets or sets the polygon.
		/// </summary>
		/// <value>The polygon.</value>
		public Point2D[] Polygon
		{
			get{return polygon;}
			set{polygon = value;}
		}
		
		/// <summary>
		/// Gets or sets the num of pts in polygon.
		/// </summary>
		/// <value>The num of pts in polygon.</value>
		public int NumOfPtsInPolygon
		{
			get{return numOfPtsInPolygon;}
			set{numOfPtsInPolygon = value;}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DadoCut"/> is selected.
		/// </summary>
		/// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether removed.
		/// </summary>
		/// <value><c>true</c> if removed; otherwise, <c>false</c>.</value>
		public bool Removed
		{
			get { return removed; }
			set { removed = value; }
		}
		
		/// <summary>
		/// Gets or sets the type of the dado cut.
		/// </summary>
		/// <value>The type of the dado cut.</value>
		public int DadoCutType
		{
			get{return dadoCutType;}
			set{dadoCutType = value;}
		}
		
		/// <summary>
		/// Gets or sets the points combined method.
		/// </summary>
		/// <value>The points combined method.</value>
		public int PointsCombinedMethod
		{
			get{return pointsCombinedMethod;}
			set{pointsCombinedMethod = value;}
		}

		#endregion

		#region Variables
		private Point2D dadoCutCenter;		// The point about which the dado cut is generated.
											// This is measured from the corner of the truss where
											// the truss ends.
		private float dadoCutDepth;			// Distance from where truss ends down into the truss at the
											// selected member.
		private float dadoCutLength;			// How wide the dado cut is at the chord.
		private float distanceFromSideToStartOfDadoCut;	// Measured from the corner of the truss where
														// the truss ends to where along the side of the
														// truss the dado cut will be cut.
		private int edgeOfChord;			// an integer 0=top, 1=bottom

		private int fromLeftOrRight;		// an integer 0=left, 1=right
		private Point2D[] polygon;
		private int numOfPtsInPolygon;
		private bool selected;
		private bool removed;
		private int dadoCutType;		// 0=simple dado cut; 1=one sided bevel; 2=two sided bevel
		private int pointsCombinedMethod;      // 0=No Combined Points; 1=Combined Points

		#endregion
		#region Initialize
		public DadoCut()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public virtual void Initialize()
		{
			DadoCutCenter = new Point2D(0.0f, 0.0f);
			DadoCutDepth = 0.0f;
			DadoCutLength = 0.0f;
			DistanceFromSideToStartOfDadoCut = 0.0f;
			EdgeOfChord = 0;
			FromLeftOrRight = 0;

			Polygon = new Point2D[12];
			NumOfPtsInPolygon = 0;
			Selected = false;
			Removed = false;
			DadoCutType = 0;
			PointsCombinedMethod = 0;
		}
		#endregion
		
		#region ICloneable Members
		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			DadoCut clone = (DadoCut)this.MemberwiseClone();

			// Only the point array is copied; DadoCutCenter and the points inside the array are
			// still shared with the source.
			clone.polygon = (Point2D[])polygon.Clone();

			return clone;
		}
		#endregion
		
		#region Copy
		/// <summary>
		/// Copies the specified from.
		/// </summary>
		/// <param name="from">From.</param>
		public virtual void  Copy(DadoCut from)
		{
			if (from == null) return;
			if (this == from) return;
			// The centre point is assigned, not copied, so both cuts share the same Point2D
			// afterwards.
			DadoCutCenter = from.DadoCutCenter;
			DadoCutDepth = from.DadoCutDepth;
			DadoCutLength = from.DadoCutLength;
			DistanceFromSideToStartOfDadoCut = from.DistanceFromSideToStartOfDadoCut;
			EdgeOfChord = from.EdgeOfChord;
			FromLeftOrRight = from.FromLeftOrRight;
			NumOfPtsInPolygon = from.NumOfPtsInPolygon;
			Selected = from.Selected;
			Removed = from.Removed;
			DadoCutType = from.DadoCutType;
			PointsCombinedMethod = from.PointsCombinedMethod;
			// Polygon is a new array but its points are shared with the source, as in Clone.
			Polygon = (Point2D [])from.Polygon.Clone();
		}
		#endregion
	}
	
	/// <summary> 
	/// CLASS:       DadoCutList : a list of DadoCuts
	/// </summary> 
	[Serializable]
	public class DadoCutList : ExtendedList<DadoCut>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DadoCutList"/> class.
		/// </summary>
		public DadoCutList()
		{
		}
	}
}
