/*
 * Adapts a roof solid to the load support interfaces, reading height, plan polygon and load Z
 * values from the wrapped solid. It presents the solid as a parts support loaded at its top chord
 * and reports ID 0. It never merges and accepts only loads projected on a panel. Serialization
 * goes through SerializeHelper in both directions.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using System;
	using System.Runtime.Serialization;
	using Daldaren.Engineering;
	using Daldaren.Entity;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Serialization;

	[Serializable]
	internal class RoofSolidLoadSupport : ILoadSupport, ILineLoadSupport, IPointLoadSupport, IPersist, ISerializable
	{
		private RoofSolid roofSolid;

		internal RoofSolidLoadSupport(RoofSolid roofSolid)
		{
			this.roofSolid = roofSolid;
		}

		/// <summary>
		/// Merging is always refused, but the out value still receives the top height.
		/// </summary>
		bool ILoadSupport.CanBeMerged(out float lowerHeightResult)
		{
			lowerHeightResult = DefaultHeight;
			return false;
		}

		float ILoadSupport.GetLoadZValue(FPoint location2D, bool checkBoundary)
		{
			return roofSolid.GetLoadZValue(location2D, checkBoundary);
		}

		SupportingObjectCategories ILoadSupport.GetSupportingObjectCategory
		{
			get { return SupportingObjectCategories.Parts; }
		}

		string ILoadSupport.SupportName
		{
			get { return this.roofSolid.EntityName + "(" + this.roofSolid.DesignTag + ")"; }
		}

		/// <summary>
		/// A new polygon is built from the plan polygon on every read.
		/// </summary>
		PolygonN ILoadSupport.Polygon
		{
			get { return new PolygonN(this.roofSolid.PlanPoly); }
		}

		IAllowLoad ILoadSupport.SupportingEntity
		{
			get { return this.roofSolid; }
		}

		int ILoadSupport.ID
		{
			get { return 0; }
		}

		/// <summary>
		/// The solid's top height, which also serves as the display order value.
		/// </summary>
		public float DefaultHeight
		{
			get { return this.roofSolid.TopHeight; }
		}

		float ILoadSupport.DisplayOrderValue
		{
			get { return DefaultHeight; }
		}

		ChordTypes ILoadSupport.ApplicationLocation
		{
			get { return ChordTypes.top; }
		}

		bool ILoadSupport.SupportsLoadOrientation(LoadOrientations loadOrientation)
		{
			if (loadOrientation == LoadOrientations.ProjectedOnPanel)
			{
				return true;
			}

			return false;
		}

		#region ISerializable Members

		/// <summary>
		/// Writes state through SerializeHelper; the private constructor below reads it back with
		/// the matching DataIn call.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		private RoofSolidLoadSupport(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion
	}
}
