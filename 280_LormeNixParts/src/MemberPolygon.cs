using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts
{
	/// <summary>
	/// MemberPolygon - A polygon drawn around a member during fabrication. Member Polygons are the fabricated identity
	/// of a truss. Everything is interpetted from the identity of the member polygons. This is the basis for redundancy detection and
	/// the basis of nailing
	/// 
	/// Was going to be called MemberNeighborhood, because it "knows" about the member's neighbors...it is a neighborhood.
	/// </summary>
	[Serializable]
	public class MemberPolygon : ICloneable, ISerializable
	{
		/// <summary>
		/// The polygon of points
		/// </summary>
		private LormeNix.Geometry.Point2D[] polygon;
		/// <summary>
		/// Total points in the definition
		/// </summary>
		private int points;
		/// <summary>
		/// Index of first point belonging to End0
		/// </summary>
		private int end0;
		/// <summary>
		/// The material associated with this polygon
		/// </summary>
		[NonSerialized]
		private IMaterial material;
		/// <summary>
		/// The id of the material associated with this polygon
		/// </summary>
		private Guid materialID;
		/// <summary>
		/// The chord type of this polygon
		/// </summary>
		private ChordType chordType;

		/// <summary>
		/// Instantiate a MemberPolygon object and initialize its data members
		/// </summary>
		public MemberPolygon()
		{
			Initialize();
		}

		/// <summary>
		/// Instantiate a MemberPolygon object and initialize its data members
		/// </summary>
		/// <param name="mat"> - Material to associate with this polygon</param>
		/// <param name="type"> - Chord Type to associate with this polygon</param>
		public MemberPolygon(IMaterial mat, ChordType type)
		{
			Initialize();
			material = mat;
			chordType = type;
		}

		/// <summary>
		/// Initialize the data members
		/// </summary>
		public virtual void Initialize()
		{
			// The array starts with room for 12 points and Points counts how many are in use, so a
			// new polygon is empty even though Polygon.Length is 12.
			Polygon = new LormeNix.Geometry.Point2D[12];
			Points = 0;			// no points
			End0 = 0;			// first end is not end0
			// Setting Material through the property also resets materialID to Guid.Empty, so no
			// stale id survives a re-initialize.
			Material = null;			// no material
			ChordType = default(ChordType);			// no chord type
		}

		/// <summary>
		/// Initialize this object from a serialization source.
		/// </summary>
		/// <param name="info"> - SerializationInfo the data from which to get the fields</param>
		/// <param name="context"> - StreamingContext the context of the caller</param>
		public MemberPolygon(SerializationInfo info, StreamingContext context)
		{
			// Initialize runs first so fields missing from the serialized data keep their defaults
			// instead of staying null.
			Initialize();
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// The polygon of points
		/// </summary>
		public LormeNix.Geometry.Point2D[] Polygon
		{
			get { return polygon; }
			set { polygon = value; }
		}

		/// <summary>
		/// -1 if no points defined, otherwise total points in definition (counter-clockwise, first point not duplicated)
		/// </summary>
		public int Points
		{
			get { return points; }
			set { points = value; }
		}

		/// <summary>
		/// Index of first point belonging to End0, second end is always the remaining points
		/// </summary>
		public int End0
		{
			get { return end0; }
			set { end0 = value; }
		}

		/// <summary>
		/// If non-null the IMaterial associated with this polygon
		/// If null attempts to deserialize material with matching ID
		/// </summary>
		public IMaterial Material
		{
			get
			{
				if (material == null)
				{
					// Only materialID is serialized, so after deserialization the material is
					// looked up again by id on first access and cached here.
					material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID);
				}
				return material;
			}
			set
			{
				// The id is kept in step with the material so MaterialID and serialization stay
				// correct without loading the material.
				material = value;
				if (material != null)
					materialID = material.Id;
				else
					materialID = Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the material's id, works with or without deserializing material
		/// </summary>
		public Guid MaterialID { get { return materialID; } }

		/// <summary>
		/// The ChordType of this polygon
		/// </summary>
		public ChordType ChordType
		{
			get { return chordType; }
			set { chordType = value; }
		}

		/// <summary>
		/// Clone this MemberPolygon instance
		/// </summary>
		/// <returns> - Object the cloned copy</returns>
		public virtual object Clone()
		{
			// MemberwiseClone shares the point array, so a fresh array is built to keep edits to
			// the clone's polygon from reaching this one.
			MemberPolygon poly = (MemberPolygon)this.MemberwiseClone();
			// ref types
			poly.polygon = new LormeNix.Geometry.Point2D[polygon.Length];
			for (int i = 0; i < polygon.Length; i++)
				poly.polygon[i] = polygon[i];
			return poly;
		}

		/// <summary>
		/// Copy from the parameter
		/// </summary>
		/// <param name="from"> - MemberPolygon the copy source</param>
		public virtual void Copy(MemberPolygon from)
		{
			if (from == null) return;
			if (this == from) return;
			Polygon = (LormeNix.Geometry.Point2D[])from.Polygon.Clone();
			Points = from.Points;
			End0 = from.End0;
			// Going through the Material property loads the source's material if needed and also
			// copies its id.
			Material = from.Material;
			ChordType = from.ChordType;
		}

		#region ISerializable Members

		/// <summary>
		/// Serialization fields for this object
		/// </summary>
		/// <param name="info"> - SerializationInfo the data in which to store the fields</param>
		/// <param name="context"> - StreamingContext the context of the caller</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion
	}
}
