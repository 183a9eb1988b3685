/*
 * Represents one opening assembly formed from several others, and records each source rough
 * opening together with its assembly properties. The constructor passes the merged regions,
 * properties and rough opening to the base class, then folds every source in. A source that is
 * itself merged contributes its recorded entries rather than itself, so the record stays flat. In
 * elevation view the record drives drawing: each source rough opening's polygons are computed
 * against the parent wall, mirrored when the wall starts at its right end, and added as outlines
 * after the base primitives.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Geometry;
using Daldaren.Shared;
using DrawingPrimitives = Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;
using  Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Woodwall.Utilities;
using ServiceInterfaces = Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	using Defaults = Daldaren.ServiceInterfaces.Types;

	[Serializable]
	public class MergedOpeningAssembly : OpeningAssembly, IMergedOpeningAssembly
	{
		/// <summary>
		/// The record must exist before the merge loop runs, since MergeWithOpening writes into it
		/// for each source in list order.
		/// </summary>
		public MergedOpeningAssembly(List<IOpeningAssembly> openingsToMerge, Region2DCollection regions, OpeningAssemblyProperties mergedOpeningProperties, RoughOpening mergedRoughOpening)
			: base(regions, mergedOpeningProperties, mergedRoughOpening)
		{
			SourceOpeningAssemblyData = new Dictionary<RoughOpening, PropertiesBase>();

			openingsToMerge.ForEach(MergeWithOpening);
		}

		/// <summary>
		/// Sources that are neither a MergedOpeningAssembly nor an OpeningAssembly add nothing. For
		/// a merged source, entries whose value is not OpeningAssemblyProperties are dropped.
		/// </summary>
		private void MergeWithOpening(IOpeningAssembly sourceOpeningAssembly)
		{
			MergedOpeningAssembly sourceMergedOpeningAssembly = sourceOpeningAssembly as MergedOpeningAssembly;
			if (sourceMergedOpeningAssembly != null)
			{
				foreach (KeyValuePair<RoughOpening, PropertiesBase> pair in sourceMergedOpeningAssembly.SourceOpeningAssemblyData)
				{
					OpeningAssemblyProperties props = pair.Value as OpeningAssemblyProperties;
					if (props != null)
					{
						AddSourceOpeningAssemblyData(pair.Key, props);
					}
				}
			}
			else
			{
				OpeningAssembly sourceOpeningAssemblyEntity = sourceOpeningAssembly as OpeningAssembly;
				if (sourceOpeningAssemblyEntity != null)
				{
					AddSourceOpeningAssemblyData(sourceOpeningAssemblyEntity.ContainedRoughOpening, sourceOpeningAssemblyEntity.Properties);
				}
			}
		}

		/// <summary>
		/// Skips an entry when either part is null or the rough opening is already a key, so the
		/// first source to bring a rough opening wins. The stored key and value are new instances
		/// built by the copy constructors, not the source objects themselves.
		/// </summary>
		private void AddSourceOpeningAssemblyData(RoughOpening sourceRoughOpening, OpeningAssemblyProperties sourceOpeningAssemblyProps)
		{
			if (sourceRoughOpening == null || sourceOpeningAssemblyProps == null)
			{
				return;
			}

			if (SourceOpeningAssemblyData.ContainsKey(sourceRoughOpening))
			{
				// Do not allow a mergedOpening to hold a duplicate rough opening id.
				return;
			}

			SourceOpeningAssemblyData.Add(new RoughOpening(sourceRoughOpening), new OpeningAssemblyProperties(sourceOpeningAssemblyProps));
		}

		/// <summary>
		/// Query to get the opening assembly display name. 
		/// </summary>
		public override string EntityTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.MergedEntityName);
			}
		}

		/// <summary>
		/// Query to get the opening assembly display name. 
		/// </summary>
		public override string EntityName
		{
			// A merged assembly has no name of its own, so its entity name is the localized type
			// name.
			get
			{
				return EntityTypeName;
			}
		}

		/// <summary>
		/// Maps each source rough opening to the properties of the assembly it came from; only this
		/// class assigns the dictionary.
		/// </summary>
		public Dictionary<RoughOpening, PropertiesBase> SourceOpeningAssemblyData
		{
			get;
			private set;
		}

		/// <summary>
		/// Query to get the collection of rough openings.
		/// </summary>
		public IList<IRoughOpening> ContainedRoughOpenings
		{
			get
			{
				// A new list is built on every read, so adding to or removing from it leaves the
				// record unchanged; entries follow the dictionary's enumeration order.
				List<IRoughOpening> containedRoughOpenings = new List<IRoughOpening>();

				foreach (KeyValuePair<RoughOpening, PropertiesBase> roughOpeningAndProps in this.SourceOpeningAssemblyData)
				{
					IRoughOpening roughOpening = roughOpeningAndProps.Key as IRoughOpening;
					if (roughOpening != null)
					{
						containedRoughOpenings.Add(roughOpening);
					}
				}

				return containedRoughOpenings;
			}
		}

		/// <summary>
		/// Get all primitives to be drawn for a rough opening assembly
		/// </summary>
		/// <param name="gp">The group primitive for the rough opening assembly</param>
		/// <param name="viewType">The current view type</param>
		/// <param name="args">Arguments for the drawing buffer</param>
		protected override void GetComponentDrawingPrimitives(ref DrawingPrimitives.GroupPrimitive gp, Daldaren.Shared.ViewType viewType, ServiceInterfaces.DrawingBufferArgs args)
		{
			// Base primitives are added first; only elevation view adds the source opening
			// outlines on top of them.
			base.GetComponentDrawingPrimitives(ref gp, viewType, args);

			switch (viewType)
			{
				case Daldaren.Shared.ViewType.ElevationView:
					AddElevationPrimitives(ref gp);
					break;

				default:
					break;
			}
		}

		public override Mask GetSwitchMask(Daldaren.Shared.ViewType viewType)
		{
			Mask switchMask = base.GetSwitchMask(viewType);

			switch (viewType)
			{
				case Daldaren.Shared.ViewType.PlanView:
				case Daldaren.Shared.ViewType.WireframeView:
					break;

				case Daldaren.Shared.ViewType.StickRenderView:
					break;

				case Daldaren.Shared.ViewType.ElevationView:
					break;

				default:
					break;
			}

			return switchMask;
		}

		/// <summary>
		/// One outline is added per polygon of each source rough opening, so merging two openings
		/// with one polygon each gives two polylines.
		/// </summary>
		private DrawingPrimitives.GroupPrimitive AddElevationPrimitives(ref DrawingPrimitives.GroupPrimitive gp)
		{
			foreach (KeyValuePair<RoughOpening, PropertiesBase> roughOpeningAndProps in this.SourceOpeningAssemblyData)
			{
				// calculate polygon based on rough opening instead of (virtual) opening insterior
				// this should allow to calculate based on negative distances...
				foreach (PolygonN elevPolygon in roughOpeningAndProps.Key.CalcTrueOpeningElevationPolygons(this.ParentWall))
				{
					PolygonN nestedOpeningPolygon = AdjustElevationPolygonIfWallMirrored(elevPolygon);

					AddNestedOpeningPrimitives(ref gp, nestedOpeningPolygon);
				}
			}

			return gp;
		}

		private PolygonN AdjustElevationPolygonIfWallMirrored(PolygonN nestedOpeningPolygon)
		{
			// When the wall starts at its right end the polygon goes through the wall's
			// MirrorElevation; otherwise it is returned unchanged.
			if (ParentWall.StartsAtRightEnd)
			{
				nestedOpeningPolygon = parentWall.MirrorElevation(nestedOpeningPolygon);
			}

			return nestedOpeningPolygon;
		}

		private void AddNestedOpeningPrimitives(ref DrawingPrimitives.GroupPrimitive gp, PolygonN elevationPolygon)
		{
			// Fewer than three points cannot form a closed outline, so such polygons draw nothing.
			if (elevationPolygon.NumPoints < 3)
			{
				return;
			}

			// The outline uses the detail elevation family with the rough opening elevation line
			// ID.
			Mask openingMask = Defaults.MaskDetail(Daldaren.ServiceInterfaces.FamilyType.DetailElevation, WallOpeningMembersLineID.RoughOpeningElevationView);
			DrawingPrimitives.PolyLine prim = new DrawingPrimitives.PolyLine(openingMask, elevationPolygon);
			prim.DrawOrderHint = DrawingPrimitives.Primitive.DrawingOrderHint.Points;

			gp.Primitives.Add(prim);
		}

		#region Serialization
		private MergedOpeningAssembly(
			SerializationInfo info,
			StreamingContext context
		)
		{
			// Called by the serialization formatter; SerializeHelper fills the fields from info.
			SerializeHelper.DataIn(this, info, context);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
