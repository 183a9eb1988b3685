/*
 * Models the face-view background of a material layer template. It derives the wall outline from
 * the wall height and length in its properties, caches the segments by link type, and turns them
 * on demand into drawing primitives plus a small selection-handle square. Both caches are lazy:
 * the segment map rebuilds when null or empty, and the primitive buffer rebuilds when null. The
 * DisplayProperties setter resets both caches so the next draw reflects the new dimensions.
 * Display properties and highlights go through the parent, cast to MaterialLayerTemplate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Collections;

using Daldaren.Geometry;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Collections;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity {
	[Serializable]
	public class MaterialLayerTemplateBackground : EntityBase, ISelectable, IDraw, IPersist, ISerializable {
		/// <summary>
		/// Source of WallHeight and WallLength for the outline; replaced by the DisplayProperties
		/// setter.
		/// </summary>
		MaterialLayerBackgroundProperties _properties;
		/// <summary>
		/// Not serialized; BackgroundPrimitives rebuilds it on first access whenever it is null.
		/// </summary>
		[NonSerialized]
		private PrimitiveBuffer backgroundBuffer;
		/// <summary>
		/// Not serialized; CachedLines recreates and refills it when it is null or empty.
		/// </summary>
		[NonSerialized]
		MultiMap<MaterialLayerCoreLinks, LineSeg> _cachedLines = new MultiMap<MaterialLayerCoreLinks, LineSeg>();
		public MaterialLayerTemplateBackground(MaterialLayerBackgroundProperties props) {
			_properties = props;
		}
		#region Properties
		public MaterialLayerBackgroundProperties Properties {
			get { return _properties; }
		}
		/// <summary>
		/// Treating an empty map as stale lets callers force a rebuild just by clearing it.
		/// </summary>
		public MultiMap<MaterialLayerCoreLinks, LineSeg> CachedLines {
			get {
				if(_cachedLines == null || _cachedLines.Count == 0) {
					_cachedLines = new MultiMap<MaterialLayerCoreLinks, LineSeg>();
					PopulateWallOutlineSegs();
				}
				return _cachedLines;
			}
		}
		#endregion Properties

		#region Internal Properties
		MaterialLayerTemplate ParentTemplate {
			get { return (Parent as MaterialLayerTemplate); }
		}
		/// <summary>
		/// Vertical sides become plain Line primitives and every other key becomes a LineEquation;
		/// the buffer is built once and kept until the setter nulls it.
		/// </summary>
		PrimitiveBuffer BackgroundPrimitives {
			get {
				if(backgroundBuffer == null) {
					backgroundBuffer = new PrimitiveBuffer();
					foreach(MaterialLayerCoreLinks  currKey in CachedLines.Keys) {
						foreach(LineSeg currSeg in CachedLines.GetValues(currKey)) {
							backgroundBuffer.Add(CreateLinePrimitive(currSeg,GetLineID(currKey),currKey != MaterialLayerCoreLinks.VerticalSide));
						}
					}
				}
				return backgroundBuffer;
			}
		}
		#region Highlight Segments (for interactive editing)
		/// <summary>
		/// Only the top and bottom edges are offered for interactive editing; a new list is built
		/// on each read.
		/// </summary>
		internal List<HighlightInSimulator> HighlightSegments {
			get {
				List<HighlightInSimulator> returnList = new List<HighlightInSimulator>();
				returnList.AddRange(GetHighlightSegment(MaterialLayerCoreLinks.AbsoluteBottom));
				returnList.AddRange(GetHighlightSegment(MaterialLayerCoreLinks.AbsoluteTop));
				return returnList;
			}
		}
		#endregion Highlight Segments (for interactive editing)
		#endregion Internal Properties

		#region IDisplay 
		public DisplayPropertiesBase DisplayProperties {
			get {
				DisplayMaterialLayerBackgroundProperties retProperties = new DisplayMaterialLayerBackgroundProperties(Properties);
				// The parent template's properties travel with this entity's own properties as a
				// composite, so one edit can change both.
				retProperties.CompositeProperties.Add(new DisplayMaterialLayerTemplateProperties(ParentTemplate.Properties,true));
				return retProperties;
			}
			set {
				// A value of any other type is ignored, leaving properties and caches untouched.
				DisplayMaterialLayerBackgroundProperties dispProps = value as DisplayMaterialLayerBackgroundProperties;
				if(dispProps != null) {
					_properties = dispProps.GetBaseProperties() as MaterialLayerBackgroundProperties;
					// Clearing is enough because CachedLines repopulates an empty map, and nulling
					// the buffer makes the primitives follow the new segments.
					_cachedLines.Clear();
					this.backgroundBuffer = null;
					// Each template entry in the composite is written to the parent, so with
					// several the last one wins.
					foreach(DisplayPropertiesBase currBaseProps in dispProps.CompositeProperties) {
						if(currBaseProps is DisplayMaterialLayerTemplateProperties) {
							ParentTemplate.Properties = (currBaseProps as DisplayMaterialLayerTemplateProperties).Properties;
						}
					}
				}
			}
		}
		#endregion IDisplay 
		/// <summary>
		/// The three outline links map to WallExtents; any other link falls to ButtingWallLines.
		/// </summary>
		BuilderLineID GetLineID(MaterialLayerCoreLinks linkToUse) {
			switch(linkToUse) {
				case MaterialLayerCoreLinks.AbsoluteBottom:
				case MaterialLayerCoreLinks.AbsoluteTop:
				case MaterialLayerCoreLinks.VerticalSide:
					return BuilderLineID.WallExtents;
				default:
					return BuilderLineID.ButtingWallLines;
			}
		}
		/// <summary>
		/// Example: height 96 and length 120 give top (0,96)-(120,96), bottom (0,0)-(120,0), and
		/// two VerticalSide segments at x=0 and x=120 under the same key.
		/// </summary>
		void PopulateWallOutlineSegs() {
			float height = Properties.WallHeight;
			float length = Properties.WallLength;
			LineSeg topEdge = new LineSeg(new FPoint(0,height),new FPoint(length,height));
			_cachedLines.Add(MaterialLayerCoreLinks.AbsoluteTop,topEdge);
			LineSeg bottomEdge = new LineSeg(new FPoint(0,0),new FPoint(length,0));
			_cachedLines.Add(MaterialLayerCoreLinks.AbsoluteBottom,bottomEdge);
			_cachedLines.Add(MaterialLayerCoreLinks.VerticalSide,new LineSeg(new FPoint(0,0),new FPoint(0,height)));
			_cachedLines.Add(MaterialLayerCoreLinks.VerticalSide,new LineSeg(new FPoint(length,0),new FPoint(length,height)));
		}
		PolyLine GetSelectionHandlePolyLine() {
			// Compute extreme points...
			FPoint highPoint = new FPoint(float.MinValue,float.MinValue);
			foreach(LineSeg currSeg in CachedLines.GetValues(MaterialLayerCoreLinks.AbsoluteBottom)) {
				FPoint endPoint = ((currSeg.StartPoint.X > currSeg.EndPoint.X) ? currSeg.StartPoint : currSeg.EndPoint);
				highPoint = ((endPoint.X > highPoint.X)? endPoint: highPoint);
			}
			// Example: with bottom (0,0)-(120,0) the square runs from (120,0) to (120+B,-B), B
			// being this size, so it sits right of and below the bottom-right corner.
			float BOX_SIZE = Daldaren.Shared.Units.TolInchToInternal * 2f;
			float sX = highPoint.X,eX = sX + BOX_SIZE,sY = highPoint.Y,eY = sY - BOX_SIZE;
			// The hit tests compare against this same BackgroundLine mask.
			PolyLine polyLine = new PolyLine(Types.MaskDetail(WallLineExtID.BackgroundLine),true);
			polyLine.Points = new PointF[4] {new PointF(sX,sY),new PointF(eX,sY),new PointF(eX,eY),new PointF(sX,eY)};
			polyLine.ColorMask = polyLine.FillMask = Types.MaskDetail(WallLineExtID.BackgroundLine);
			// No snapping, so the handle's corners are not offered as snap points.
			polyLine.SnapTypes = Primitive.SnapType.None;
			return polyLine;
		}

		/// <summary>
		/// asEquation chooses LineEquation over Line; either way the primitive is never drawn in
		/// the selected style.
		/// </summary>
		Primitive CreateLinePrimitive(LineSeg segToDisplay, Enum displayEnum, bool asEquation) {
			Primitive returnPrim;
			if(asEquation)
				returnPrim = new LineEquation(Types.MaskDetail(FamilyType.EntityMaterialLayerBackground,displayEnum),segToDisplay.StartPoint,segToDisplay.EndPoint);
			else
				returnPrim = new Line(Types.MaskDetail(FamilyType.EntityMaterialLayerBackground,displayEnum),segToDisplay.StartPoint,segToDisplay.EndPoint);
			returnPrim.NeverDrawnSelected = true;
			return returnPrim;
		}
		IEnumerable<HighlightInSimulator> GetHighlightSegment(MaterialLayerCoreLinks currentLink) {
			List<HighlightInSimulator> hilightCollection = new List<HighlightInSimulator>();
			// Each segment gets a highlight tied to the parent template and link; its connected
			// list holds the other segments under that key, so a lone top edge has none.
			foreach(LineSeg currSeg in CachedLines.GetValues(currentLink)) {
				HighlightInSimulator newHilight = new HighlightInSimulator(currSeg,new SimulatorLink(ParentTemplate,currentLink)
				                                                          ,true);
				foreach(LineSeg otherSeg in CachedLines.GetValues(currentLink)) {
					if(currSeg != otherSeg) {
						newHilight.ConnectedLineSegs.Add(otherSeg);
					}
				}
				hilightCollection.Add(newHilight);
			}
			return hilightCollection;
		}
		#region EntityBase Members
		public override string EntityName {
			get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.MaterialLayerTemplateBackgroundName); }
		}

		public override string EntityTypeName {
			get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.MaterialLayerTemplateBackgroundName); }
		}
		public override bool RegisterLocalMaskEnums() {
			Types.RegisterEntityEnum(FamilyType.EntityMaterialLayerBackground,typeof(BuilderLineID));
			// Gives WallExtents a default colour and a dash pattern under this entity's family.
			Types.RegisterDefaultColorStyle(FamilyType.EntityMaterialLayerBackground,BuilderLineID.WallExtents,Color.DarkGoldenrod,new float[] {0.05f,0.05f});
			return true;
		}
		#endregion EntityBase Members
		#region ISelectable Members
		/// <summary>
		/// float.MaxValue means a miss; a hit counts only in face view, on the BackgroundLine mask,
		/// and closer than the distance already in detail on entry.
		/// </summary>
		public float HitTest(ref HitTestDetail detail) {
			float retVal = detail.ClosestDistance;
			float hitValue = float.MaxValue;
			if(detail.ViewType == ViewType.FaceView) {
				float localHitValue = HitTestLastDrawnPrimitiveBuffer(ref detail);
				if(detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.BackgroundLine) && localHitValue < retVal)
					hitValue = localHitValue;
			}
			return hitValue;
		}
		public HitTestConstraintType HitTestConstraint {
			get { return HitTestConstraintType.XY; }
		}
		public bool HitTestLine(ref HitTestDetail detail,LineSeg lineSegment) {
			bool retVal = false;
			// Needs a parent and face view; otherwise it reports no hit.
			if(Parent != null && detail.ViewType == ViewType.FaceView) {
				if(LineTestLastDrawnPrimitiveBuffer(ref detail,lineSegment) && detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.BackgroundLine))
					retVal = true;
			}
			return retVal;
		}
		public bool HitTestRectangle(ref HitTestDetail detail,FRect rectangle,bool onlyInside) {
			bool retVal = false;
			// Same parent and face-view conditions as HitTestLine, with the rectangle test on the
			// last drawn buffer.
			if(Parent != null && detail.ViewType == ViewType.FaceView) {
				if(RectangleHitTestLastDrawn(ref detail,rectangle,onlyInside) && detail.ClosestTypeMask == Types.MaskDetail(WallLineExtID.BackgroundLine))
					retVal = true;
			}
			return retVal;
		}
		/// <summary>
		/// entitySegment is not used; the result is the handle square's top edge, its first two
		/// points, at z=0.
		/// </summary>
		public LineSeg3D LineSegment(EntitySegment entitySegment) {
			PointF[] points = GetSelectionHandlePolyLine().Points;
			return new LineSeg3D(new Point3D((FPoint)points[0],0),new Point3D((FPoint)points[1],0));
		}
		#endregion ISelectable Members
		#region IDraw Members
		public override Daldaren.Shared.DrawingPrimitives.DrawingBuffer GetDrawingBuffer(ViewType viewType,DrawingBufferArgs args) {
			Daldaren.Shared.DrawingPrimitives.DrawingBuffer drawingBuffer = new Daldaren.Shared.DrawingPrimitives.DrawingBuffer();
			// Other views get an empty buffer; the handle is added before the outline primitives,
			// and visibility is not checked.
			if(viewType == ViewType.FaceView) {
				GroupPrimitive rawPrims = new GroupPrimitive(this.EntityName,ID,Primitive.VisibilityCheckType.DoNotCheckVisibility);
				rawPrims.Primitives.Add(GetSelectionHandlePolyLine());
				rawPrims.Primitives.AddRange(BackgroundPrimitives);
				drawingBuffer.Add(rawPrims);
			}
			return drawingBuffer;
		}
		#endregion IDraw Members

		#region  ISerializable Members
		public void GetObjectData(SerializationInfo info,StreamingContext context) {
			// Execute logic according to Daldaren serialization.
			Daldaren.Serialization.SerializeHelper.DataOut(this,info,context);
		}

		private MaterialLayerTemplateBackground(SerializationInfo info,StreamingContext context) {
			// Execute logic according to Daldaren serialization.
			Daldaren.Serialization.SerializeHelper.DataIn(this,info,context);
		}
		#endregion ISerializable Members
	}
}
