/*
 * Defines an abstract structural member that exists only as a design object, with no placement in
 * the building model. Its shape is a side-view outline built from a horizontal length, a pitch and
 * the selected material's depth. That outline drives elevation drawing, hit testing, automatic
 * dimensions and the 2D data handed to the member problem. A lazily created horizontal-solid
 * member problem holds supports, loads, messages and design status; user point and line loads are
 * clamped onto the member and rebuilt per load case, and supports are moved when the length
 * changes. A non-serialized container, built when the elevation view opens, holds support and
 * connector entities made from the member problem, which are drawn, removed and listed alongside
 * the solid's own children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.LoadingDefinitions;
using LormeNix.Settings;
using LormeNix.Support;

using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.MemberClassifications;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceManager;
using Lormenix.Design;
using LineSeg3D = Daldaren.Geometry.LineSeg3D;
using Point3D = Daldaren.Geometry.Point3D;

namespace Daldaren.Entity
{
	/// <summary>
	/// Concrete subclasses supply the solid type, the properties object and the design
	/// classifications. Nearly every geometric and engineering value here reads through
	/// NonModeledSolidProperties, so that property must return a usable object before any of these
	/// members are called.
	/// </summary>
	[Serializable]
	public abstract class NonModeledSolid : EntityBase, IPersist, ISerializable, IStructural,
	                                        IEntityID, IEntityContainer, IEntityParent, IDraw, ISelectable, IElevationViewDisplayer,
	                                        IAllowManualSupports, IElevationViewEntity, IAllowLoadInElevation, IAllowLoad,
	                                        IParticipateInEngineering, IOptionsEntity, INonModeledSolid,
	                                        IExposesMemberProblemSolid, IExposesMemberProblem, ILoadedStructure, IDesignTag, IEngErrorsAndWarnings,
	                                        IExposesMemberProblemHorizontalSolid, IExposeAdditionalProducts,
	                                        IModelDataProvider, IMaterialEntity, IAutoDimensionable, ISimpleModify,
	                                        IGeometricModifyBase, IMemberReportable, IEngineeringTraceOutputEntity,
	                                        ICustomMemberBracing, IDeserializationCallback, IExposePlyToPlyLaminationProperties
	{
		/// <summary>
		/// Version stamp compared in OnDeserialization to upgrade data read from older files; new
		/// instances start at Current.
		/// </summary>
		protected FileVersion _fileVersion;
		/// <summary>
		/// Backing field for Solution; the getter hands it out only when the access check passes.
		/// </summary>
		private IDesignSolution _solution;
		[NonSerialized]
		private SolidElevationEntityContainer solidElevationEntityContainer;
		/// <summary>
		/// The versions are ordered, and checks such as "less than AddedHorizontalLength" rely on
		/// that numeric order. Current only names the newest value, so a new version means moving
		/// Current as well.
		/// </summary>
		protected enum FileVersion : byte
		{
		    Original = 0,
		    AddedHorizontalLength = 1,
		    FixedFloorJoistSpacing = 2,
		    Current = FixedFloorJoistSpacing
		}

		public abstract NonModeledSolidType SolidType { get; }

		public abstract NonModeledSolidProperties NonModeledSolidProperties { get; }

		public override string EntityName
		{
		    get
		    {
		        return Label;
		    }
		}
		public override bool RegisterLocalMaskEnums()
		{
		    // Registers the framing-line and dimension-line enums under their families so that the
		    // Types.MaskDetail lookups in drawing and dimensioning resolve. The four framing line
		    // IDs then all get the same default style, black and peru.
		    Types.RegisterEntityEnum(FamilyType.SolidDesignEngine, typeof (SolidDesignEngineLinearFramingLineIDs));
		    Types.RegisterEntityEnum(FamilyType.DimensionLines, typeof (NonModeledSolidDimensionLineID));
						
		    Types.RegisterDefaultColorStyle(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineRed, System.Drawing.Color.Black,
		                                                                                                                    System.Drawing.Color.Peru, null);
		    Types.RegisterDefaultColorStyle(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineGreen, System.Drawing.Color.Black,
		                                                                                                                    System.Drawing.Color.Peru, null);
		    Types.RegisterDefaultColorStyle(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineBlue, System.Drawing.Color.Black,
		                                                                                                                    System.Drawing.Color.Peru, null); 
		    Types.RegisterDefaultColorStyle(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineYellow, System.Drawing.Color.Black,
		                                                                                                                    System.Drawing.Color.Peru, null);
		    return true;
		}

		public abstract StructuralType StructureType { get; }

		/// <summary>
		/// The IStructural members below describe a member with no model geometry: no contact
		/// surfaces, no reference edge, an empty plan polygon, zero weight and a bottom height of
		/// zero.
		/// </summary>
		Personality IStructural.GetMyPersonality
		{
		    get
		    {
		        return Personality.Null;
		    }
		}

		/// <summary>
		/// The answer does not depend on the other entity; it defers to GetMyPersonality, which is
		/// Null.
		/// </summary>
		Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
		{
		    return ((IStructural)this).GetMyPersonality;
		}

		bool IStructural.IsStructural
		{
		    get
		    {
		        return true;
		    }
		}

		/// <summary>
		/// The solid's height is the depth of the selected inventory material. GetMemberPolygon
		/// uses it as the vertical extent, and TopHeightPlanPoint and BottomHeightPlanPoint both
		/// report it.
		/// </summary>
		public float TopHeight
		{
		    get
		    {
		        return NonModeledSolidProperties.MaterialSelection.SelectedInventoryMaterial.ActualDepth;
		    }
		}

		float IStructural.BottomHeight
		{
		    get
		    {
		        return 0.0f;
		    }
		}

		bool IStructural.Earthed
		{
		    get
		    {
                return false;
            }
		}

		ContactSurfaceCollection IStructural.ContactSurfaces
		{
		    get
		    {
                return null;
            }
		}

		LineSeg3D IStructural.ReferenceEdge
		{
		    get
		    {
                return null;
            }
		}

		StructuralSubTypeFlag IStructural.StructureSubTypeFlags
		{
		    get
		    {
		        return StructuralSubTypeFlag.NonModeledSolid;
		    }
		}

		PolygonN IStructural.PlanPolygon
		{
		    get
		    {
		        return new PolygonN();
		    }
		}

		IAllowTrussInput IStructural.AutoEndTrussInputEntity
		{
		    get
		    {
                return null;
            }
		}

		// The solid has no place in the model (no contact surfaces, no plan outline), so it carries
		// no ceiling from outside the building.
		bool IStructural.CanProvideExternalCeilingSupport
		{
		    get { return false; }
		}

		/// <summary>
		/// Returns the instance material, while the heights above read the inventory material.
		/// </summary>
		IMaterial IStructural.GetMaterial()
		{
		    return NonModeledSolidProperties.MaterialSelection.SelectedInstanceMaterial;
		}

		int IStructural.Weight()
		{
		    return 0;
		}

		string IStructural.GetLabel()
		{
		    return NonModeledSolidProperties.Label;
		}

		/// <summary>
		/// Never splits a connection: islands is always null and the result is false.
		/// </summary>
		public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
		{
		    islands = null;
		    return false;
		}

		public abstract DesignEngineMemberType DesignEngineMemberType { get; }

		public abstract MemberProblemType MemberProblemType { get; }

		public abstract DesignMemberType? DesignMemberType { get; }

		/// <summary>
		/// Holds the children added through AddEntity; elevation-view supports are kept in
		/// solidElevationEntityContainer instead.
		/// </summary>
		private EntityCollection _entities = new EntityCollection();

		public EntityCollection InternalEntities
		{
		    get
		    {
		        return _entities;
		    }
		}

		/// <summary>
		/// Picks the nearer of the closest child and the solid itself, each hit-tested on its own
		/// copy of the incoming detail. A child wins only if it is selectable and strictly closer
		/// than detail's starting distance. The solid then wins only if it is strictly closer than
		/// whatever detail now holds, so on a tie the child is kept. The winner's local mask
		/// becomes detail's segment; with no winner the segment is cleared and null is returned.
		/// </summary>
		public IEntity FindClosestOfType(ref HitTestDetail detail)
		{
		    HitTestDetail subDetail = new HitTestDetail(detail);
		    ISelectable closestSelectable = null;

		    HitTestDetail entityDetail = new HitTestDetail(detail);
		    // Entities includes the elevation-container supports, so these can be picked while the
		    // elevation view is open.
		    var closestSubEntity = Entities.FindClosestOfType(ref entityDetail);
		    float closestEntityDistance = entityDetail.ClosestDistance;
		    if (closestEntityDistance < detail.ClosestDistance && closestSubEntity is ISelectable)
		    {
		        detail.CopyFrom(entityDetail);
		        closestSelectable = (ISelectable)closestSubEntity;
		    }
		    // Compared against the distance that a child may just have lowered. HitTest returns
		    // float.MaxValue outside the elevation view, so there only children can win.
		    var cableDetailClosest = HitTest(ref subDetail);
		    if (cableDetailClosest < detail.ClosestDistance)
		    {
		        detail.CopyFrom(subDetail);
		        closestSelectable = this;
		    }

		    if (closestSelectable != null)
		    {
		        detail.ClosestEntitySegment = new EntitySegment(closestSelectable,
		                                                                                            Types.LocalMask(detail.ClosestTypeMask));
		    }
		    else
		    {
		        detail.ClosestEntitySegment = null;
		    }
		    return closestSelectable as IEntity;
		}

		/// <summary>
		/// A duplicate is rejected without changing its parent or sending notifications; only a
		/// newly added entity is parented and reported upward.
		/// </summary>
		public bool AddEntity(IEntity entity)
		{
		    if (AddEntityWithoutSettingParentContainer(entity))
		    {
		        entity.Parent = this;
		        EntityAdded(entity);
		        return true;
		    }
		    return false;
		}

		public bool AddEntityWithoutSettingParentContainer(IEntity entity)
		{
		    // Membership is the only check, so adding the same entity twice is harmless and
		    // returns false the second time.
		    if (!InternalEntities.Contains(entity))
		    {
		        InternalEntities.Add(entity);
		        return true;
		    }
		    return false;
		}

		/// <summary>
		/// Tries the internal children first, then the elevation container. For an internal child
		/// that is itself a parent, each of its children is reported removed before the child, so
		/// listeners hear about the whole subtree. Either path clears the entity's parent. An
		/// entity found in neither place gives false and nothing changes.
		/// </summary>
		public bool RemoveEntity(IEntity entity)
		{
		    if (InternalEntities.Contains(entity))
		    {
		        if (entity is IEntityParent)
		        {
		            IEntityParent parent = entity as IEntityParent;
		            foreach (var item in parent.Entities)
		            {
		                EntityRemoved(item);
		            }
		        }
		        InternalEntities.Remove(entity);
		        // The removal is reported after the entity leaves the collection but before its
		        // parent link is cleared.
		        EntityRemoved(entity);
		        entity.Parent = null;
		        return true;
		    }
		    else if (solidElevationEntityContainer != null && solidElevationEntityContainer.AllEntities.Contains(entity))
		    {
		        // The container removes its own design entity; this solid then sends the same
		        // notifications as for an internal child.
		        solidElevationEntityContainer.RemoveSolidDesignEntity(entity);
		        EntityRemoved(entity);
		        entity.Parent = null;
		        return true;
		    }
		    return false;
		}

		/// <summary>
		/// Forwards the event to the parent, then reports this solid's containers as changed, so
		/// the parent sees both. With no parent the event is dropped. The next three overrides
		/// follow the same order.
		/// </summary>
		public override void EntityAdded(IEntity entity)
		{
		    if (Parent != null)
		    {
		        Parent.EntityAdded(entity);
		        Parent.EntityChanged(this, EntityChangeType.EntityContainers);
		    }
		}

		public override void EntityRemoved(IEntity entity)
		{
		    if (Parent != null)
		    {
		        Parent.EntityRemoved(entity);
		        Parent.EntityChanged(this, EntityChangeType.EntityContainers);
		    }
		}

		public override void EntityChanged(IEntity entity)
		{
		    if (Parent != null)
		    {
		        Parent.EntityChanged(entity);
		        Parent.EntityChanged(this, EntityChangeType.EntityContainers);
		    }
		}

		public override void EntityChanged(IEntity entity, EntityChangeType changeType)
		{
		    if (Parent != null)
		    {
		        Parent.EntityChanged(entity, changeType);
		        Parent.EntityChanged(this, EntityChangeType.EntityContainers);
		    }
		}

		/// <summary>
		/// Yields the base children followed by every entity in the elevation container when one
		/// exists, so support entities appear here only while the elevation view is open.
		/// </summary>
		public override IEnumerable<IEntity> Entities
		{
		    get
		    {
		        foreach (IEntity entity in base.Entities)
		        {
		            yield return entity;
		        }

		        if (solidElevationEntityContainer != null)
		        {
		            foreach (IEntity entity in solidElevationEntityContainer.AllEntities)
		            {
		                yield return entity;
		            }
		        }
		    }
		}

	    /// <summary>
	    /// Only the elevation view produces primitives; every other view gets an empty buffer. The
	    /// member outline is drawn first and the group mask is set from it. Supports and overlays
	    /// follow, then child entities, all in one group named after the label and keyed by ID.
	    /// </summary>
	    public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
		    var buffer = new DrawingBuffer();

		    if (viewType == ViewType.Elevation)
		    {
		        GroupPrimitive gp = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.CheckChildren);

		        DrawMemberElevation(gp);
		        gp.SetMaskFromPrimitives();

		        DrawMemberSupportsElevation(gp, args);

		        DrawChildPrimitives(gp, viewType, args);

		        buffer.Add(gp);
		    }

		    return buffer;
		}

		ViewType IDraw.ViewsNotValidForDrawing
		{
		    get
		    {
		        // Every view flag except Elevation is marked as not valid, which matches
		        // GetDrawingBuffer.
		        return ~ViewType.Elevation;
		    }
		}

		/// <summary>
		/// Each child's buffer is stored on the child as its last drawn primitives for this view
		/// before being merged into the group. Only entities from base.Entities are drawn here;
		/// elevation-container entities are drawn by DrawMemberSupportsElevation.
		/// </summary>
		private void DrawChildPrimitives(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
		{
		    foreach (IDraw drawEntity in base.Entities.OfType<IDraw>())
		    {
		        var buffer = drawEntity.GetDrawingBuffer(viewType, args);
		        (drawEntity as EntityBase).LastDrawnPrimitives.SetBuffer(viewType, buffer);

		        gp.Primitives.AddRange(buffer);
		    }
		}

		/// <summary>
		/// The foreach loops cast each container entity to EntityBase and each buffer item to
		/// GroupPrimitive, so container entities are expected to draw only groups. Each group's
		/// mask is recomputed before it is nested. Design overlays are added even when no container
		/// exists.
		/// </summary>
		private void DrawMemberSupportsElevation(GroupPrimitive gp, DrawingBufferArgs args)
		{
		    if (solidElevationEntityContainer != null)
		    {
		        foreach (EntityBase entity in solidElevationEntityContainer.AllEntities)
		        {
		            if (entity != null)
		            {
		                var buffer = ((IDraw) entity).GetDrawingBuffer(ViewType.Elevation, args);
                        entity.LastDrawnPrimitives.SetBuffer(ViewType.Elevation, buffer);
		                foreach (GroupPrimitive primitive in buffer)
		                {
		                    primitive.SetMaskFromPrimitives();
                            gp.Primitives.Add(primitive);
		                }
		            }
		        }
                
            }

		    SolidDesignEngineDrawingUtility.DrawElevationDesignOverlays(gp, this);	
		}

        /// <summary>
        /// In the flat case the outline is (0,0), (0,h), (L,h), (L,0), so point 0 is bottom-left, 1
        /// top-left, 2 top-right and 3 bottom-right. With a shape material the section is drawn as
        /// three filled bands. The top flange lies between edge 1-2 and a parallel line one flange
        /// depth away, the bottom flange between edge 0-3 and its parallel line, and the interior
        /// between those two lines. Band corners are where the parallel lines meet the end edges
        /// 0-1 and 2-3.
        /// </summary>
        protected void DrawMemberElevation(GroupPrimitive gp)
        {
            Mask colorMask = Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineRed);

            Mask outsideMask = Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineGreen);
            Mask insideMask = Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineBlue);
            Mask interiorMask = Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.FramingLineYellow);

            PolygonN memberPolygon = GetMemberPolygon();
            // The outer-edge polyline is kept only when there is no shape material; the shape
            // branch replaces it with the band polylines.
            PolyLine pl = new PolyLine(BirdsEyeViewMaskCache.Mask(BirdsEyeLineID.OuterEdge), memberPolygon);

            IShapeMaterial shapeMat = NonModeledSolidProperties.MaterialSelection.SelectedInstanceMaterial as IShapeMaterial;
            if (shapeMat != null)
            {
                double memberHeight = shapeMat.ActualDepth;
                double flangeHeight = shapeMat.FlangeDepth;
                LineEq topLine = new LineEq(memberPolygon[1], memberPolygon[2]);
                LineEq bottomLine = new LineEq(memberPolygon[0], memberPolygon[3]);
                LineEq leftLine = new LineEq(memberPolygon[0], memberPolygon[1]);
                LineEq rightLine = new LineEq(memberPolygon[2], memberPolygon[3]);
                // The top edge is offset by minus the flange depth and the bottom edge by plus it;
                // the band polygons below are built from these two lines.
                LineEq topInside = topLine.ParallelDis(-(float)flangeHeight);
                FPoint upperLeft = leftLine.Intersect(topInside);
                FPoint upperRight = rightLine.Intersect(topInside);
                PolygonN polygonTop = new PolygonN(upperLeft, memberPolygon[1], memberPolygon[2], upperRight);
                LineEq bottomInside = bottomLine.ParallelDis((float)flangeHeight);
                FPoint lowerLeft = leftLine.Intersect(bottomInside);
                FPoint lowerRight = rightLine.Intersect(bottomInside);
                PolygonN polygonBottom = new PolygonN(memberPolygon[0], lowerLeft, lowerRight, memberPolygon[3]);

                PolygonN polygonInterior = new PolygonN(lowerLeft, upperLeft, upperRight, lowerRight);
                // The interior band uses the yellow framing mask and both flange bands use the
                // blue one, each as both stroke and fill.
                pl = new PolyLine(interiorMask, polygonInterior){FillMask = interiorMask};
                gp.Primitives.Add(pl);
                pl = new PolyLine(insideMask, polygonTop){FillMask = insideMask};
                gp.Primitives.Add(pl);
                pl = new PolyLine(insideMask, polygonBottom){FillMask = insideMask};
                gp.Primitives.Add(pl);
            }
            else
            {
                // Without a shape material the whole outline is stroked and filled with the red
                // framing mask.
                pl.ColorMask=colorMask;
                pl.FillMask=colorMask;
                gp.Primitives.Add(pl);
            }

            // Sets the group mask again so that it covers whichever primitives were just added.
            gp.SetMaskFromPrimitives();
        }

        /// <summary>
        /// Recomputed on every read; the outline is never cached.
        /// </summary>
        internal PolygonN Polygon
        {
            get { return GetMemberPolygon(); }
        }

        /// <summary>
        /// Builds the side-view outline in member coordinates, with the lower-left corner at the
        /// origin. Below the angle tolerance the result is a rectangle: for HorizontalLength 120
        /// and TopHeight 9.25 the points are (0,0), (0,9.25), (120,9.25), (120,0). When pitched,
        /// both end cuts are square. The bottom edge follows a line through the origin at Slope;
        /// its far point extPoint is where that line meets the vertical at HorizontalLength. The
        /// top points sit TopHeight straight above the two bottom points. DrawMemberElevation and
        /// SetupMemberProblem2DInfo rely on the point order bottom-left, top-left, top-right,
        /// bottom-right.
        /// </summary>
        private PolygonN GetMemberPolygon()
        {
            PolygonN polygon;
            if (Slope > Units.ToleranceAngleOnehundreth)
            {
                FPoint topPoint, endPoint, lastPoint, extPoint;
                var beginCut = Lormenix.Design.EndCutCondition.Square;
                var endCut = Lormenix.Design.EndCutCondition.Square;
                if (beginCut == Lormenix.Design.EndCutCondition.Square)
                {
                    topPoint = new FPoint(0.0f, 0.0f);
                    endPoint = new FPoint(0.0f, TopHeight);
                }
                else
                {
                    var zStart = (float)(TopHeight * Math.Cos(Slope));
                    var yStart = (float)(TopHeight * Math.Sin(Slope));
                    topPoint = new FPoint(yStart, 0.0f);
                    endPoint = new FPoint(0.0f, zStart);
                }
                var slopeLine = new LineEq(topPoint, Slope);
                var extLine = new FPoint(HorizontalLength, 0f).VerticalLine();
                extPoint = slopeLine.Intersect(extLine);

                if (endCut == Lormenix.Design.EndCutCondition.Square)
                {
                    lastPoint = new FPoint(extPoint.X, extPoint.Y + TopHeight);
                }
                else
                {
                    lastPoint = new FPoint(extPoint.X - (float)(TopHeight * Math.Sin(Slope)), extPoint.Y + (float)(TopHeight * Math.Cos(Slope)));
                }

                polygon = new PolygonN(topPoint, endPoint, lastPoint, extPoint);
            }
            else
            {
                polygon = new PolygonN(new FPoint(0.0f, 0.0f), new FPoint(0.0f, TopHeight), new FPoint(HorizontalLength, TopHeight), new FPoint(HorizontalLength, 0));
            }
            return polygon;
        }

        /// <summary>
        /// Report tables come from the member problem, with a drawing table keyed by the problem's
        /// design tag appended last.
        /// </summary>
        ReportTableCollection IMemberReportable.GetMemberReportData(string id, IMemberReportArgs memberReportArgs)
        {
            IMemberProblem memberProblem = MemberProblem;
            ReportTableCollection reportTables = memberProblem.SetupReportTables(id, memberReportArgs);
            MemberDrawingTable drawingTable = new MemberDrawingTable(memberProblem.DesignTag, id);
            reportTables.Add(drawingTable);
            return reportTables;
        }

        string[] IMemberReportable.GetReportMessages()
        {
            return null;
        }

        /// <summary>
        /// The pitch is in radians. 0.02 rad is about 1.15 degrees, under the 1.2-degree limit, so
        /// the report is Horizontal. 0.03 rad is about 1.72 degrees, so the report is Pitched. The
        /// absolute value makes negative pitches classify the same way.
        /// </summary>
        public MemberProblemReportType MemberProblemReportType
        {
            get
            {
                bool isHorizontal = false;
                float pitchInDegrees = Math.Abs(NonModeledSolidProperties.Pitch) * 180f / (float)Math.PI;
                if (pitchInDegrees < 1.2f)
                {
                    isHorizontal = true;
                }
                if (isHorizontal)
                {
                    return MemberProblemReportType.Horizontal;
                }
                return MemberProblemReportType.Pitched;
            }
        }

        /// <summary>
        /// Reports the default enum value and a zero offset.
        /// </summary>
        AutoDimensionEntityType IAutoDimensionable.AutoDimensionEntityType
        {
            get { return default(AutoDimensionEntityType); }
        }

        float IAutoDimensionable.DimensionLineOffset
        {
            get { return 0.0f; }
        }

        AutoDimensionProfile IAutoDimensionable.GetCompleteAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            return GetAutoDimensionProfile(viewType, dimensionProperties);
        }

        /// <summary>
        /// The elevation view gets overall length and height dimensions; any other view gets an
        /// empty profile with zero values.
        /// </summary>
        public AutoDimensionProfile GetAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            if (viewType == ViewType.Elevation)
            {
                return GetElevationAutoDimensionProfile(dimensionProperties);
            }
            return new AutoDimensionProfile(dimensionProperties, 0f, 0f, 0f, 0f);
        }

        private AutoDimensionProfile GetElevationAutoDimensionProfile(IDimensionProperties dimensionProperties)
        {
            var profile = new AutoDimensionProfile(dimensionProperties, 0f, 0f, 0f, 0f);
            var polygon = GetMemberPolygon();
            if (polygon != null)
            {
                // The outline is never null here, since GetMemberPolygon always builds one;
                // location -1 is passed on to both segments.
                AddOverallDimensions(profile, polygon, -1);
            }
            return profile;
        }

        /// <summary>
        /// The horizontal dimension runs from the lowest point at the leftmost x to the lowest
        /// point at the rightmost x. The vertical one runs from the leftmost point at the lowest y
        /// to the leftmost point at the highest y. For the flat 120 by 9.25 outline that gives
        /// (0,0)-(120,0) and (0,0)-(0,9.25).
        /// </summary>
        private void AddOverallDimensions(AutoDimensionProfile autoDimensionProfile, PolygonN polygon, int location = -1)
        {
            Mask mask = Types.MaskDetail(FamilyType.DimensionLines, NonModeledSolidDimensionLineID.OverallLengthDim);
            float min = polygon.Points.Min(p => p.X);
            float max = polygon.Points.Max(p => p.X);
            // A point counts as being on an extreme when it is within ToleranceDistance of it.
            // First cannot fail, because the extreme point itself always qualifies.
            FPoint start = polygon.Points.Where(p => Math.Abs(p.X - min) < Units.ToleranceDistance).OrderBy(p => p.Y).First();
            FPoint end = polygon.Points.Where(p => Math.Abs(p.X - max) < Units.ToleranceDistance).OrderBy(p => p.Y).First();
            var segment = new AutoDimensionSegment(start, end, AutoDimensionOrientation.Horizontal, location, false, mask, mask);
            autoDimensionProfile.Add(segment);

            mask = Types.MaskDetail(FamilyType.DimensionLines, NonModeledSolidDimensionLineID.OverallHeightDim);
            min = polygon.Points.Min(p => p.Y);
            max = polygon.Points.Max(p => p.Y);
            start = polygon.Points.Where(p => Math.Abs(p.Y - min) < Units.ToleranceDistance).OrderBy(p => p.X).First();
            end = polygon.Points.Where(p => Math.Abs(p.Y - max) < Units.ToleranceDistance).OrderBy(p => p.X).First();
            segment = new AutoDimensionSegment(start, end, AutoDimensionOrientation.Vertical, location, false, mask, mask);
            autoDimensionProfile.Add(segment);
        }

        HitTestConstraintType ISelectable.HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Only elevation hits count; elsewhere float.MaxValue means "no hit" to FindClosestOfType.
        /// </summary>
        public float HitTest(ref HitTestDetail detail)
        {
            if (detail.ViewType != ViewType.Elevation)
            {
                return float.MaxValue;
            }
            bool useGroupPrimitives = true;
            // The distance is measured against the primitives stored at the last draw, so hits
            // follow the outline as it was last drawn.
            float distance = base.HitTestLastDrawnPrimitiveBuffer(ref detail, useGroupPrimitives);
            return distance;
        }

        /// <summary>
        /// Line and rectangle hit tests never select the solid.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return false;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        /// <summary>
        /// Returns a default segment whatever the detail.
        /// </summary>
        public LineSeg3D LineSegment(EntitySegment detail)
        {
            return new LineSeg3D();
        }

        /// <summary>
        /// Closing discards the container and its entities; opening creates the container if needed
        /// and rebuilds its contents.
        /// </summary>
        void IElevationViewDisplayer.ElevationViewClosing()
        {
            RemoveElevationEntityContainer();
        }

        void IElevationViewDisplayer.ElevationViewOpening()
        {
            if (solidElevationEntityContainer == null)
            {
                solidElevationEntityContainer = new SolidElevationEntityContainer();
            }
            ResetElevationViewEntities();
        }

        /// <summary>
        /// Public entry for rebuilding the elevation entities; does nothing while the view is
        /// closed.
        /// </summary>
        public void RefreshElevationView()
        {
            ResetElevationViewEntities();
        }

        /// <summary>
        /// Rebuilds the elevation container from the member problem. Nothing happens unless the
        /// container exists and the solid is in a job, because CreateSupport reads the job's
        /// building code.
        /// </summary>
        private void ResetElevationViewEntities()
        {
            if (solidElevationEntityContainer == null || !ContainedInJob)
            {
                return;
            }

            // This earlier result is kept so that a rebuild which empties the container, such as
            // after the last support is removed, still notifies the parent.
            bool hasEntities = solidElevationEntityContainer.HasNonContainerTypeEntities();
            solidElevationEntityContainer.ClearEntities(this);
            solidElevationEntityContainer.AddElevationEntities(this);

            // Support entities are numbered 1, 2, ... in GetSupports order. The number advances
            // only when an entity is actually created, so failed creations leave no gaps.
            if (MPHorizontal != null && MPHorizontal.GetSupportCount() > 0)
            {
                var polygon = GetMemberPolygon();
                // The outline is rotated so that its point nearest the origin comes first before
                // supports are placed on it.
                polygon.ShiftIndexToZero(polygon.IndexOfClosestPoint(new FPoint(0f, 0f)));
                var supportNum = 1;

                foreach (var memberConnection in MPHorizontal.GetSupports())
                {
                    if (memberConnection is IMemberConnection mc)
                    {
                        // A right-facing connection's far edge is its combined begin point; any
                        // other face uses the combined end point. AdjustSupportsOutsideMember uses
                        // the same rule.
                        var xPos = mc.ConnectingFaceType == ContactFaceType.Right
                                       ? mc.CombinedBegPoint.X
                                       : mc.CombinedEndPoint.X;

                        // Supports lying past the member's end are dropped from the member problem
                        // instead of being drawn.
                        if (xPos > HorizontalLength)
                        {
                            MPHorizontal.RemoveSupport(mc);
                        }
                        else if (CreateSupport(mc, polygon, supportNum))
                        {
                            supportNum++;
                        }
                    }
                }
            }

            hasEntities |= solidElevationEntityContainer.HasNonContainerTypeEntities();
            if (hasEntities && Parent != null)
            {
                Parent.EntityChanged(this, EntityChangeType.Geometry);
            }
        }

        /// <summary>
        /// Entities are cleared with this solid as owner before the reference is dropped.
        /// </summary>
        private void RemoveElevationEntityContainer()
        {
            if (solidElevationEntityContainer != null)
            {
                solidElevationEntityContainer.ClearEntities(this);
                solidElevationEntityContainer = null;
            }
        }

        protected NonModeledSolid()
        {
            // New instances are stamped Current so the upgrade in OnDeserialization never applies
            // to them.
            _fileVersion = FileVersion.Current;
        }

        /// <summary>
        /// Reads return null unless SecurityChecker.ApplicationSpecialOCMAccess is set; writes
        /// always store the value.
        /// </summary>
        public IDesignSolution Solution
        {
            get
            {
                if (!SecurityChecker.ApplicationSpecialOCMAccess)
                {
                    return null;
                }

                return _solution;
            }
            set
            {
                _solution = value;
            }
        }

		/// <summary>
		/// Label, length, slope and quantity all read through to NonModeledSolidProperties. Slope
		/// is the pitch in radians, as the degree conversion in MemberProblemReportType shows.
		/// </summary>
		public string Label
		{
		    get
		    {
		        return NonModeledSolidProperties.Label;
		    }
		    set
		    {
		        NonModeledSolidProperties.Label = value;
		    }
		}

		public float Length
		{
		    get
		    {
		        return NonModeledSolidProperties.MemberLength;
		    }
		}

		public float HorizontalLength
		{
		    get
		    {
		        return NonModeledSolidProperties.HorizontalLength;
		    }
		}

		public float Slope
		{
		    get
		    {
		        return NonModeledSolidProperties.Pitch;
		    }
		}

		public int Quantity
		{
		    get
		    {
		        return NonModeledSolidProperties.Quantity;
		    }
		}

        /// <summary>
        /// Created lazily on the first read of MPHorizontal; MemberProblem and every load and
        /// support method reach it through that property.
        /// </summary>
        private IMemberProblemHorizontalSolid _memberProblem;
        /// <summary>
        /// If the factory result is not a horizontal-solid problem, the cast gives null, the field
        /// stays null, and creation runs again on the next read.
        /// </summary>
        public IMemberProblemHorizontalSolid MPHorizontal
        {
            get
            {
                if (_memberProblem == null)
                {
                    _memberProblem = CreateMemberProblem();
                }
                return _memberProblem;
            }
        }
        private IMemberProblemHorizontalSolid CreateMemberProblem()
        {
            var mp = MemberProblemFactory.CreateMemberProblemInstance(this) as IMemberProblemHorizontalSolid;
            return mp;
        }

        /// <summary>
        /// Virtual hook with no base behaviour.
        /// </summary>
        public virtual void RecreateSystemLoad()
        {

        }

        protected void RecreateSelfWeight()
        {
        }

	    /// <summary>
	    /// Rebuilds one point load from its properties. Loads with this ID are cleared first, so a
	    /// rebuild replaces rather than duplicates, and the problem is marked unmodeled. The point
	    /// is clamped onto 0..HorizontalLength. Each nonzero component becomes a distributed load
	    /// whose start and end are the same point. Its intensity is the negated magnitude divided
	    /// by TolHalfInchToInternal, so a magnitude P becomes -P/TolHalfInchToInternal at both
	    /// ends.
	    /// </summary>
	    public void RecreatePointUserLoad(Guid loadID, Point3D point, IExposesUserPointLoadProperties pointLoadProperties)
        {
			MemberProblem.ClearLoadsByLoadSourceID(loadID);
		    MemberProblem.SetStatusToModeled(false);

		    float distanceFactor = Units.TolHalfInchToInternal;

            point = MovePointToMemberLocation(point, HorizontalLength);

		    if (pointLoadProperties.Dead.IsNotZero())
		    {
		        float loadOfKip = pointLoadProperties.Dead / distanceFactor;
		        DistLoad userDLLoad = new DistLoad(-loadOfKip, -loadOfKip, point, point, LoadCaseComponent.Dead, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID,
		                                           string.Empty, LoadDirection.Vertical, pointLoadProperties.LoadFace);
		        MemberProblem.AddLoad(userDLLoad);
		    }
            if (pointLoadProperties.FloorLive.IsNotZero())
			{

			    float loadOfKip = pointLoadProperties.FloorLive / distanceFactor;
			    DistLoad userFLLoad = new DistLoad(-loadOfKip, -loadOfKip, point, point, LoadCaseComponent.FloorLive, LoadOrigin.ExternalInput,
			                                       ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, pointLoadProperties.LoadFace);
			    MemberProblem.AddLoad(userFLLoad);
			}

			if (pointLoadProperties.RoofLive.IsNotZero())
			{

				float loadOfKip = pointLoadProperties.RoofLive / distanceFactor;
				DistLoad userRLLoad = new DistLoad(-loadOfKip, -loadOfKip, point, point, LoadCaseComponent.RoofLive, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, pointLoadProperties.LoadFace);
				MemberProblem.AddLoad(userRLLoad);
			}

			// Snow and wind use only the load case types active under the job's loading standard
			// filter, so ContainingJob must be set. Each active type with a nonzero amount becomes
			// its own load, mapped to the type's first load case component.
			foreach (LoadCaseType lctSnow in pointLoadProperties.SnowTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
			{
				var snowLoadAmt = pointLoadProperties.SnowTable[lctSnow];
				if (snowLoadAmt.IsNotZero())
				{
					float loadOfKip = snowLoadAmt / distanceFactor;
					LoadCaseComponent snowLCC = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctSnow);
					DistLoad userSnLoad = new DistLoad(-loadOfKip, -loadOfKip, point, point, snowLCC, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, pointLoadProperties.LoadFace);
					MemberProblem.AddLoad(userSnLoad);
				}
			}

			foreach (LoadCaseType lctWind in pointLoadProperties.WindTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
			{
				var windLoadAmt = pointLoadProperties.WindTable[lctWind];
				if (windLoadAmt.IsNotZero())
				{
					float loadOfKip = windLoadAmt / distanceFactor;
					LoadCaseComponent windLCC = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctWind);
					DistLoad userWnLoad = new DistLoad(-loadOfKip, -loadOfKip, point, point, windLCC, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, pointLoadProperties.LoadFace);
					MemberProblem.AddLoad(userWnLoad);
				}
			}
			// The elevation view is rebuilt so that support entities reflect the changed loads.
			RefreshElevationView();
        }

        /// <summary>
        /// Uses the same clearing and clamping as for point loads, applied to both ends. If
        /// clamping collapses the line, for example start.X -10 and end.X -2 both becoming 0, the
        /// method returns after the old loads were cleared. The load is then simply removed and the
        /// view is not refreshed. A component is added when either end is nonzero, with both ends
        /// negated and no division.
        /// </summary>
        public void RecreateLineUserLoad(Guid loadID, Point3D start, Point3D end, IExposesUserLineLoadProperties lineLoadProperties)
        {
            MemberProblem.ClearLoadsByLoadSourceID(loadID);
            MemberProblem.SetStatusToModeled(false);
            float distanceFactor = Units.TolHalfInchToInternal;

            start = MovePointToMemberLocation(start, HorizontalLength);
            end = MovePointToMemberLocation(end, HorizontalLength);

            if (Math.Abs(start.X - end.X) < global::Daldaren.Shared.Units.ToleranceDistance)
		    {
                return;
		    }

            if (lineLoadProperties.StartingDead.IsNotZero() || lineLoadProperties.EndingDead.IsNotZero())
		    {
                DistLoad userDLLoad = new DistLoad(-lineLoadProperties.StartingDead, -lineLoadProperties.EndingDead, start, end, LoadCaseComponent.Dead, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID,
                                                   string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
                MemberProblem.AddLoad(userDLLoad);
            }
            if (lineLoadProperties.StartingFloorLive.IsNotZero() || lineLoadProperties.EndingFloorLive.IsNotZero())
            {
                DistLoad userFLLoad = new DistLoad(-lineLoadProperties.StartingFloorLive, -lineLoadProperties.EndingFloorLive, start, end, LoadCaseComponent.FloorLive, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID,
                                                   string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
                MemberProblem.AddLoad(userFLLoad);
            }

            if (lineLoadProperties.StartingRoofLive.IsNotZero() || lineLoadProperties.EndingRoofLive.IsNotZero())
            {
                DistLoad userRLLoad = new DistLoad(-lineLoadProperties.StartingRoofLive, -lineLoadProperties.EndingRoofLive, start, end, LoadCaseComponent.RoofLive, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID,
                                                   string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
                MemberProblem.AddLoad(userRLLoad);
            }

		    // Tapered loads read start and end values from separate snow and wind tables,
		    // iterating the active types of the starting table. Uniform loads use one table value
		    // at both ends.
		    if (lineLoadProperties.Tapered)
		    {
                foreach (LoadCaseType lctSnow in lineLoadProperties.StartingSnowTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
				{
					var snowLoadAmtStart = lineLoadProperties.StartingSnowTable[lctSnow];
					var snowLoadAmtEnd = lineLoadProperties.EndingSnowTable[lctSnow];
					if (snowLoadAmtStart.IsNotZero() || snowLoadAmtEnd.IsNotZero())
					{
						LoadCaseComponent lcc = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctSnow);
						var userSnLoad = new DistLoad(-snowLoadAmtStart, -snowLoadAmtEnd, start, end, lcc, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
						MemberProblem.AddLoad(userSnLoad);
					}
				}

				foreach (LoadCaseType lctWind in lineLoadProperties.StartingWindTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
				{
					var windLoadAmtStart = lineLoadProperties.StartingWindTable[lctWind];
					var windLoadAmtEnd = lineLoadProperties.EndingWindTable[lctWind];
					if (windLoadAmtStart.IsNotZero() || windLoadAmtEnd.IsNotZero())
					{
						LoadCaseComponent lcc = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctWind);
						DistLoad userWnLoad = new DistLoad(-windLoadAmtStart, -windLoadAmtEnd, start, end, lcc, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
						MemberProblem.AddLoad(userWnLoad);
					}
				}
			}
		    else
		    {
				foreach (LoadCaseType lctSnow in lineLoadProperties.SnowTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
				{
					var snowLoadAmt = lineLoadProperties.SnowTable[lctSnow];
					if (snowLoadAmt.IsNotZero())
					{
						LoadCaseComponent lcc = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctSnow);
						DistLoad userSnLoad = new DistLoad(-snowLoadAmt, -snowLoadAmt, start, end, lcc, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
						MemberProblem.AddLoad(userSnLoad);
					}
				}

				foreach (LoadCaseType lctWind in lineLoadProperties.WindTable.GetActiveLoadCaseTypesForLoadingStandard(ContainingJob.EngineeringSetup.LoadingStandard.LoadCaseAssembler.LoadCaseFilter))
				{
					var windLoadAmt = lineLoadProperties.WindTable[lctWind];
					if (windLoadAmt.IsNotZero())
					{
						LoadCaseComponent lcc = LoadCaseTypeUtilities.GetFirstLoadCaseComponent(lctWind);
						DistLoad userWnLoad = new DistLoad(-windLoadAmt, -windLoadAmt, start, end, lcc, LoadOrigin.ExternalInput, ChordTypes.None, "User Input", loadID, string.Empty, LoadDirection.Vertical, lineLoadProperties.LoadFace);
						MemberProblem.AddLoad(userWnLoad);
					}
				}
			}
            RefreshElevationView();
        }

        /// <summary>
        /// Clamps only X into 0..length, with ToleranceDistance of slack, so an X within tolerance
        /// of either end stays as it is; Y and Z are untouched. With length 100, X -5 becomes 0 and
        /// X 103 becomes 100.
        /// </summary>
        private Point3D MovePointToMemberLocation(Point3D point, float length)
        {
            if (point.X < -Daldaren.Shared.Units.ToleranceDistance)
            {
                return new Point3D(0, point.Y, point.Z);
            }

            if (point.X > length + Daldaren.Shared.Units.ToleranceDistance)
            {
                return new Point3D(length, point.Y, point.Z);
            }

            return point;
        }

        /// <summary>
        /// Moves supports for a change from HorizontalLength to newLength, reading HorizontalLength
        /// as the length before the change. A support whose far edge sits at the old end is moved
        /// to the new end. Left-referenced supports past the new end are moved inside it.
        /// Right-referenced supports keep their distance from the right end. While the elevation
        /// container exists, each support's entity is recreated.
        /// </summary>
        public void AdjustSupportsOutsideMember(float newLength)
        {
            if (MPHorizontal != null && MPHorizontal.GetSupportCount() > 0)
            {
                var polygon = GetMemberPolygon();
                polygon.ShiftIndexToZero(polygon.IndexOfClosestPoint(new FPoint(0f, 0f)));
                var supportNum = 1;

                // Both distances start at 2 feet in internal units and grow by one bearing length
                // for each support placed with them, so stacked supports do not overlap. For
                // example, with newLength 10 ft and 3.5 in bearings, the first left-referenced
                // support ends at 8 ft and the next at 8 ft minus 3.5 in.
                var rightMinimumDist = UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Feet);
                var leftMinimumDist = UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Feet);

                foreach (var memberConnection in MPHorizontal.GetSupports())
                {
                    if (memberConnection is IMemberConnection mc)
                    {
                        var start = mc.GetBegPoint();
                        var end = mc.GetEndPoint();

                        var xPos = mc.ConnectingFaceType == ContactFaceType.Right
                                       ? mc.CombinedBegPoint.X
                                       : mc.CombinedEndPoint.X;

                        // The cast requires every connection here to be an unlinked-solid
                        // connection. Its properties may still be of another type;
                        // connectionProperties is then null and the reference-based moves are
                        // skipped.
                        var connectionProperties = ((IUnlinkedSolidMemberConnection) mc).Properties as UnlinkedSolidSupportProperties;

                        if (Math.Abs(xPos - HorizontalLength) < Daldaren.Shared.Units.ToleranceDistance)
                        {
                            // A right-facing support at the end spans newLength to newLength plus
                            // its bearing; any other face spans newLength minus the bearing to
                            // newLength.
                            if (mc.ConnectingFaceType == ContactFaceType.Right)
                            {
                                mc.SetEndPoint(new FPoint(newLength + mc.BearingLength, end.Y));
                                mc.SetBegPoint(new FPoint(newLength,                    start.Y));
                            }
                            else
                            {
                                mc.SetBegPoint(new FPoint(newLength - mc.BearingLength, start.Y));
                                mc.SetEndPoint(new FPoint(newLength,                    end.Y));
                            }
                        }
                        else if (xPos > newLength && connectionProperties != null)
                        {
                            if (connectionProperties.Reference == SupportReference.FromLeft)
                            {
                                var supportXPos = newLength - leftMinimumDist;
                                leftMinimumDist += mc.BearingLength;

                                mc.SetBegPoint(new FPoint(supportXPos - mc.BearingLength, start.Y));
                                mc.SetEndPoint(new FPoint(supportXPos,                    end.Y));
                            }
                            else
                            {
                                MoveSupportFromRightEnd(mc, connectionProperties, start, end, newLength, xPos, ref rightMinimumDist);
                            }
                        }
                        else if (connectionProperties != null)
                        {
                            MoveSupportFromRightEnd(mc, connectionProperties, start, end, newLength, xPos, ref rightMinimumDist);
                        }
                        // Rebuilt only while the elevation view is open; as in
                        // ResetElevationViewEntities, the numbering advances only on success.
                        if(solidElevationEntityContainer != null && CreateSupport(mc, polygon, supportNum))
                            supportNum++;
                    }
                }
            }
        }

	    /// <summary>
	    /// Only right-referenced supports move, keeping their distance from the right end. With an
	    /// old length of 20 ft, a support ending at 15 ft and newLength 12 ft, it now ends at 7 ft.
	    /// If that would put it before 0 (old 20, at 3, new 10 gives -7), it is placed at
	    /// rightMinimumDist from the origin, which then grows by its bearing length. The support
	    /// always spans one bearing length back from its end position.
	    /// </summary>
	    private void MoveSupportFromRightEnd(IMemberConnection mc, UnlinkedSolidSupportProperties properties, FPoint begPoint, FPoint endPoint, float newLength, float xPos, ref float rightMinimumDist)
	    {
	        if (properties.Reference == SupportReference.FromRight)
	        {
	            var supportXPos = newLength - (HorizontalLength - xPos);
                if (supportXPos < 0)
                {
                    supportXPos = rightMinimumDist;
                    rightMinimumDist += mc.BearingLength;
                }

                mc.SetBegPoint(new FPoint(supportXPos - mc.BearingLength, begPoint.Y));
                mc.SetEndPoint(new FPoint(supportXPos, endPoint.Y));
            }
	    }

	    /// <summary>
	    /// Requires solidElevationEntityContainer to be non-null and ContainingJob to be set. When
	    /// the selected design solution is a horizontal spanning solution, a support entity is
	    /// added for every load combination whose support solution matches this support's start and
	    /// end within TolSixteenthInchToInternal, so one support can produce several entities.
	    /// Otherwise one entity without a solution is added. The result is true whenever the
	    /// support itself was created, even if no solution matched.
	    /// </summary>
	    private bool CreateSupport(IMemberConnection mc, PolygonN solidPoly, int iCount)
	    {
            var memberConnectionSupport = MPHorizontal.CreateSupportWithAnalysisNodesFromMemberConnection(mc, ContainingJob.EngineeringSetup.BuildingCode, Guid.Empty, false);
	        if (memberConnectionSupport != null)
	        {
	            Dictionary<LoadCombinationIdentifier, LoadingDesignResults> loadCombSolutions = null;
                if (((IMemberProblemSolid)MPHorizontal).FindSelectedProductDesignSolution() is HorizontalSpanningSolution primarySoln)
                {
                    loadCombSolutions = primarySoln.DesignResultsPerLoadCombination;
                }
	            if (loadCombSolutions != null)
	            {
	                foreach (var pair in loadCombSolutions)
	                {
	                    foreach (var supportSolution in pair.Value.SupportSolutions)
	                    {
	                        if (supportSolution.Support.Start(LengthMeasurementUnit.Foot).IsEqual(memberConnectionSupport.Start(LengthMeasurementUnit.Foot), Units.TolSixteenthInchToInternal) &&
	                            supportSolution.Support.End(LengthMeasurementUnit.Foot).IsEqual(memberConnectionSupport.End(LengthMeasurementUnit.Foot), Units.TolSixteenthInchToInternal))
	                        {
	                            solidElevationEntityContainer.AddSolidDesignEntity(this, new UnlinkedSolidSupport(mc, memberConnectionSupport, solidPoly, iCount.ToString(), supportSolution));
	                        }
                        }
                    }
	            }
                else
                {
					solidElevationEntityContainer.AddSolidDesignEntity(this, new UnlinkedSolidSupport(mc, memberConnectionSupport, solidPoly, iCount.ToString(), null));
				}

	            // Hanger connections that carry connector geometry also get a wrapper entity so
	            // the connector is drawn in elevation.
	            if (mc.HangerCondition && ((IUnlinkedSolidMemberConnection) mc).ConnectorGeom != null)
	            {
					solidElevationEntityContainer.AddSolidDesignEntity(this, new ConnectorGeomElevationWrapper(((IUnlinkedSolidMemberConnection)mc).ConnectorGeom));
				}

				return true;
            }
	        return false;
	    }


	    /// <summary>
	    /// Finds loads that extend outside 0..length and groups them by load source ID. The problem
	    /// is marked unmodeled only if something was found. For each group, the first load's
	    /// clamped ends become the position of all of its loads.
	    /// </summary>
	    public void RecreateLoadsOutsideMember(float length)
        {
            var loadByLoadSourceIds = new Dictionary<Guid, List<IDistLoad>>();
            foreach (var distLoad in MemberProblem.GetLoads())
            {
                if (distLoad.StartLocation.X < -Daldaren.Shared.Units.ToleranceDistance || distLoad.EndLocation.X > length + Daldaren.Shared.Units.ToleranceDistance)
                {
                    if (!loadByLoadSourceIds.Keys.Contains(distLoad.LoadSourceID))
                    {
                        var loads = new List<IDistLoad>() {distLoad};
                        loadByLoadSourceIds.Add(distLoad.LoadSourceID, loads);
                    }
                    else
                    {
                        loadByLoadSourceIds[distLoad.LoadSourceID].Add(distLoad);
                    }
                }
            }

            if (loadByLoadSourceIds.Count > 0)
            {
                MemberProblem.SetStatusToModeled(false);
            }

            foreach (var pair in loadByLoadSourceIds)
            {
                var start = MovePointToMemberLocation(pair.Value[0].StartLocation, length);
                var end = MovePointToMemberLocation(pair.Value[0].EndLocation, length);
                // Every load with this source ID is cleared, and only the collected loads are
                // added back.
                MemberProblem.ClearLoadsByLoadSourceID(pair.Key);

                // A line load collapsed to a single X by clamping is dropped along with its group;
                // point loads are always re-added.
                if (Math.Abs(start.X - end.X) > Daldaren.Shared.Units.ToleranceDistance || pair.Value[0].IsPointLoad)
                {
                    foreach (var distLoad in pair.Value)
                    {
                        distLoad.ResetPosition(start, end);
                        MemberProblem.AddLoad(distLoad);
                    }
                }
            }
        }

        /// <summary>
        /// Parent must be non-null; it is told the solid changed so views update.
        /// </summary>
        public void RemoveUserLoad(Guid loadID)
        {
            MPHorizontal.ClearLoadsByLoadSourceID(loadID);
            Parent.EntityChanged(this);
        }

        public INonModeledSolidProperties Properties
        {
            get { return NonModeledSolidProperties; }
        }

        public bool UseCustomMemberBracing
        {
            get { return true; }
        }

        /// <summary>
        /// Refreshes the stored unbraced lengths on every read. Decking braces the top edge fully
        /// and gives 0; otherwise the stored top value is returned.
        /// </summary>
        public float UnbracedTopLength
        {
            get
            {
                NonModeledSolidUtils.UpdateUnbracedLengths(this);
                if (NonModeledSolidProperties.IncludeDeckingMaterial)
                {
                    return 0.0f;
                }
                return NonModeledSolidProperties.TopUnbracedLength;
            }
        }

        /// <summary>
        /// Any applied ceiling braces the bottom edge and gives 0.
        /// </summary>
        public float UnbracedBottomLength
        {
            get
            {
                NonModeledSolidUtils.UpdateUnbracedLengths(this);
                if (NonModeledSolidProperties.AppliedCeilings != AppliedCeilings.NoCeiling)
                {
                    return 0.0f;
                }
                return NonModeledSolidProperties.BottomUnbracedLength;
            }
        }

        /// <summary>
        /// Same value as TopHeight.
        /// </summary>
        public float Depth
        {
            get
            {
                return NonModeledSolidProperties.MaterialSelection.SelectedInventoryMaterial.ActualDepth;
            }
        }

		/// <summary>
		/// Builds a new wrapper on every read.
		/// </summary>
		public virtual HorizontalSolidInformation HorizontalSolidInfo
		{
		    get
		    {
		        return new NonModeledHorizontalSolidInformation(this);
		    }
		}

		public virtual EndCutCondition StartEndCutCondition
		{
			get
			{
				return EndCutCondition.None;
			}
		}

		public virtual EndCutCondition EndEndCutCondition
		{
			get
			{
				return EndCutCondition.None;
			}
		}

        /// <summary>
        /// Each end-cut detail, single or listed, is built with zero values, matching the
        /// square-cut outline.
        /// </summary>
        EndCutDetail IExposesMemberProblemHorizontalSolid.StartEndCutDetail
        {
            get { return StructureMemberDesignExtensions.New_EndCutDetail(this, 0f, 0f, 0f); }
        }

        EndCutDetail IExposesMemberProblemHorizontalSolid.EndEndCutDetail
        {
            get { return StructureMemberDesignExtensions.New_EndCutDetail(this, 0f, 0f, 0f); }
        }

        List<EndCutDetail> IExposesMemberProblemHorizontalSolid.StartEndCutDetails
        {
            get
            {
                var details = new List<EndCutDetail>();
                details.Add(StructureMemberDesignExtensions.New_EndCutDetail(this, 0f, 0f, 0f));
                return details;
            }
        }

        List<EndCutDetail> IExposesMemberProblemHorizontalSolid.EndEndCutDetails
        {
            get
            {
                var details = new List<EndCutDetail>();
                details.Add(StructureMemberDesignExtensions.New_EndCutDetail(this, 0f, 0f, 0f));
                return details;
            }
        }

        public virtual bool HasTaperedEnd
        {
            get { return false; }
        }

		/// <summary>
		/// Both methods output TopHeight whatever the point and return false.
		/// </summary>
		public bool TopHeightPlanPoint (FPoint pt, bool useAlternateContactSurface, out float z)
		{
            z = TopHeight;
		    return false;
		}

		public bool BottomHeightPlanPoint (FPoint pt, bool useAlternateContactSurface, out float z)
		{
            z = TopHeight;
			return false;
		}

		ProblemStatus IDesignTag.DesignStatus
		{
			get { return MPHorizontal.Status; }
		}

        /// <summary>
        /// No design tag is stored; the setter discards the value.
        /// </summary>
        string IDesignTag.DesignTag
        {
            get { return string.Empty; }
            set { }
        }

		/// <summary>
		/// Always passive; the setter is ignored.
		/// </summary>
		public bool Passive
		{
			get { return true; }
            set { }
		}

		/// <summary>
		/// Any status other than ENGINEER_NOT_RUN counts as having results.
		/// </summary>
		bool IParticipateInEngineering.HasEngineeringResults ()
		{
		    return MPHorizontal.Status != ProblemStatus.ENGINEER_NOT_RUN;
		}

		float IExposesMemberProblemSolid.CutLength
		{
		    get { return NonModeledSolidProperties.MemberLength; }
		}

		public DesignMaterialSelection SolidDesignMaterial
		{
		    get { return NonModeledSolidProperties.MaterialSelection; }
		    set { NonModeledSolidProperties.MaterialSelection = value; }
        }

        public bool OverrideDesign
        {
            get { return NonModeledSolidProperties.MaterialSelection.OverrideDesign; }
        }

		public PreferredFastener PreferredFastener
		{
		    get { return NonModeledSolidProperties.PreferredFastener; }
		}

		public virtual PreferredManufacturer PreferredFastenerManufacturer
		{
			get
			{
				return PreferredManufacturer.LormeNix;
			}
		}

		public ServiceLevel ServiceLevel
		{
		    get { return NonModeledSolidProperties.ServiceLevel; }
		}

		public virtual UsageCategory UsageCategory
		{
			get
			{
				return UsageCategory.DefaultCategory;
			}
		}

		/// <summary>
		/// Reorders outline points 0,1,2,3 to 0,3,2,1, reversing the direction. In the flat case
		/// this gives bottom-left, bottom-right, top-right, top-left.
		/// </summary>
		void IExposesMemberProblemSolid.SetupMemberProblem2DInfo()
		{
			var polygon = GetMemberPolygon();
            MemberProblem.Center2DPoly = new Polygon4(polygon[0], polygon[3], polygon[2], polygon[1]);
		}

        public IMemberProblem MemberProblem
        {
            get { return MPHorizontal; }
        }

        public bool IsDesignableMember
        {
            get { return true; }
        }

        public string MemberProblemLabel
        {
            get
            {
                return NonModeledSolidProperties.Label;
            }
        }

        public int Ply
        {
            get
            {
                return NonModeledSolidProperties.Plies;
            }
        }

        public void HandleMemberProblemReset()
        {
            // Only supports that are unlinked-solid connections with non-modeled connector
            // geometry are affected; other supports are left as they are.
            foreach (IMemberConnectionBase sup in MPHorizontal.GetSupports())
            {
                if (sup is IUnlinkedSolidMemberConnection connection)
                {
                    //Reset the solutions and connectors when member problem is reset.
                    if (connection.ConnectorGeom is Daldaren.ServiceManager.NonModeledConnectorGeom nonModeledConnGeom)
                    {
                        //Reset the solutions and connector geometry.
                        nonModeledConnGeom.ResetEngineeringDesign();
                        
                    }
                }
            }                                  
        }

        /// <summary>
        /// All message operations pass straight to the member problem; the check-running members
        /// below do nothing.
        /// </summary>
        MessageCollection IEngErrorsAndWarnings.GetMessages(Severity s)
        {
            return MemberProblem.GetMessages(s);
        }

        void IEngErrorsAndWarnings.AddMessage(IMessage newMessage)
        {
            MemberProblem.AddMessage(newMessage);
        }

        void IEngErrorsAndWarnings.RemoveMessage(IMessage iMsg)
        {
            MemberProblem.RemoveMessage(iMsg);
        }

        void IEngErrorsAndWarnings.ResetMessages(Severity s)
        {
            MemberProblem.ResetMessages(s);
        }

        void IEngErrorsAndWarnings.RunPASChecks(IStructureCheckSettings structureSettings)
        {
            
        }

        void IEngErrorsAndWarnings.RunPDSChecks(IStructureCheckSettings structureSettings)
        {
            
        }

        void IEngErrorsAndWarnings.RunSChecks(IStructureCheckSettings structureSettings)
        {
            
        }

        void IEngErrorsAndWarnings.RunDLSChecks(IStructureCheckSettings structureSettings)
        {
            
        }

        void IEngErrorsAndWarnings.RunHSChecks(IStructureCheckSettings structureSettings)
        {
           
        }

        void IEngErrorsAndWarnings.RunLDSChecks(IJobPortalEx jobPortal)
        {
            
        }

        /// <summary>
        /// Overall width across all plies: a 1.75 width with 3 plies gives 5.25.
        /// </summary>
        public float MemberThickness
        {
            get
            {
                return NonModeledSolidProperties.MaterialSelection.SelectedInventoryMaterial.ActualWidth * NonModeledSolidProperties.Plies;
            }
        }

        /// <summary>
        /// True when the member problem has at least one support.
        /// </summary>
        public bool ContainsManualSupports
        {
            get
            {
                return MemberProblem.GetSupports().Any();
            }
        }

        /// <summary>
        /// Starts at the highest point on the outline's left edge and ends at the outline's right x
        /// and top y. For the flat 120 by 9.25 outline this is (0,9.25) to (120,9.25).
        /// </summary>
        public LineSeg2D MemberTopExtent
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                float minY = memberPoly.Points.Where(p => p.X.IsEqual(memberPoly.Left(), Daldaren.Shared.Units.ToleranceDistance)).Max(p => p.Y);
                var start = new Point2D(memberPoly.Left(), minY);
                var end = new Point2D((memberPoly.Right()), memberPoly.Top());

                return new LineSeg2D(start, end);
            }
        }

        /// <summary>
        /// The edge between outline points 0 and 1, which is the left end in the flat case.
        /// </summary>
        public LineSeg2D MemberEdgeExtent
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                var start = new Point2D(memberPoly[0].X, memberPoly[0].Y);
                var end = new Point2D(memberPoly[1].X, memberPoly[1].Y);

                return new LineSeg2D(start, end);
            }
        }

        /// <summary>
        /// The lowest outline point, taking the first in outline order on a tie, with a default
        /// point as fallback.
        /// </summary>
        public Point2D BottomMemberPoint
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                var minPoint = memberPoly.Points.OrderBy(p => p.Y).FirstOrDefault();

                return minPoint != null ? new Point2D(minPoint.X, minPoint.Y) : new Point2D();
            }
        }
        /// <summary>
        /// Runs from the outline's bottom-left bounding corner to the lowest point at the right x;
        /// in the flat case that is (0,0) to (120,0). GetMaterialData takes its length from it, and
        /// CreateDefaultManualSupports places supports on it.
        /// </summary>
        public LineSeg2D BottomMemberExtent
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                float minY = memberPoly.Points.Where(p => p.X.IsEqual(memberPoly.Right(), Daldaren.Shared.Units.ToleranceDistance)).Min(p => p.Y);
                var start = new Point2D(memberPoly.Left(), memberPoly.Bottom());
                var end = new Point2D((memberPoly.Right()), minY);

                var lineSeg = new LineSeg2D(start, end);

                return lineSeg;
            }
        }

        /// <summary>
        /// The bounding top of the outline, which for a pitched member includes the rise.
        /// </summary>
        public float MemberHeight
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                return memberPoly.Top();
            }
        }
        /// <summary>
        /// The bounding width of the outline.
        /// </summary>
        public float MemberLength
        {
            get
            {
                var memberPoly = GetMemberPolygon();
                return memberPoly.Right() - memberPoly.Left();
            }
        }

        LineSeg IAllowLoadInElevation.PlanViewLoadingSegment
        {
            get { return null; }
        }

        /// <summary>
        /// Yields a single load-support wrapper for this solid.
        /// </summary>
        public IEnumerable<ILoadSupport> LoadSupportingObjects
        {
            get { yield return new NonModeledSolidLoadSupport(this); }
        }

        /// <summary>
        /// Runs only when there are no supports. Adds two 3.5-inch supports on the bottom extent:
        /// one starting Overhang past the left end, one ending at the right end. For an extent from
        /// 0 to 120 in with a 6 in overhang they span 6 to 9.5 and 116.5 to 120.
        /// </summary>
        public void CreateDefaultManualSupports()
        {
            if (MemberProblem.GetSupportCount() == 0)
            {
                var supportWidth = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Units.LengthUnits.Inches);
                // Support height is the support width times MemberThickness.
                var supportHeight = (supportWidth * MemberThickness);
                var memberExtent = BottomMemberExtent;

                var xMin = memberExtent.Start.X + NonModeledSolidProperties.Overhang;
                var lstPointInSupport = new FPoint(xMin, memberExtent.Start.Y);
                var rstPointInSupport = new FPoint(xMin + supportWidth, memberExtent.Start.Y);
                MemberProblem.AddSupport(MemberConnectionFactory.CreateUnlinkedSolidMemberConnection(this, null, lstPointInSupport, rstPointInSupport, supportHeight, ContactFaceType.Left, UnlinkedSolidSupportStrengthType.Bending));

                var xMax = memberExtent.End.X-supportWidth;
                var lEndPointInSupport = new FPoint(xMax, memberExtent.End.Y);
                var rEndPointInSupport = new FPoint(memberExtent.End.X, memberExtent.End.Y);
                MemberProblem.AddSupport(MemberConnectionFactory.CreateUnlinkedSolidMemberConnection(this, null, lEndPointInSupport, rEndPointInSupport, supportHeight, ContactFaceType.Left, UnlinkedSolidSupportStrengthType.Bending));

                // Supports are sorted and given bearing fixities before the parent, which must be
                // set, is told that manual supports changed.
                MemberProblem.SortAndSetSupports();

                MemberProblem.SetBearingFixities();
                Parent.EntityChanged(this, EntityChangeType.ManualSupports);
            }
        }

        /// <summary>
        /// Parent must be set.
        /// </summary>
        void IAllowManualSupports.ClearManualSupports()
        {
            MPHorizontal.ClearSupports();
            Parent.EntityChanged(this, EntityChangeType.ManualSupports);
        }

        void IAllowLoadInElevation.UpdateLoadsInView()
        {
            
        }

        /// <summary>
        /// above is true only when this solid's load support applies at the top chord; if no
        /// support matches, the load is drawn below. The segment returned is a copy of the load's
        /// own.
        /// </summary>
        LineSeg IAllowLoadInElevation.GetElevationViewLocation(ILineLoadEx lineLoad, out bool above)
		{
            var loadSupport = lineLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);

            above = loadSupport != null && loadSupport.ApplicationLocation == ChordTypes.TopChord;

            return new LineSeg(lineLoad.LineLoadLineSeg);
        }

		FPoint IAllowLoadInElevation.GetElevationViewLocation(IPointLoadEx pointLoad, out bool above, out LineEq supportLineEq)
		{
            var loadSupport = pointLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);

            above = loadSupport != null && loadSupport.ApplicationLocation == ChordTypes.TopChord;

		    // The support line passes through the origin at the member's pitch.
		    supportLineEq = new LineEq(0.0f, 0.0f, NonModeledSolidProperties.Pitch);

            return pointLoad.Location.Point2D();
		}

        /// <summary>
        /// No span is reported.
        /// </summary>
        void IAllowLoadInElevation.GetLoadingScaleInformation(out float span)
		{
		    span = 0.0f;
        }

        public ProductSpecificationCollection AdditionalProducts
        {
            get { return NonModeledSolidProperties.AdditionalProducts; }
            set { NonModeledSolidProperties.AdditionalProducts = value; }
        }

	    Mask IExposeAdditionalProducts.AdditionalProductsVisbilityMask
	    {
	        get
	        {
                return Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.AdditionalProductAlignmentPoint);
	        }
	    }

	    /// <summary>
	    /// Offers the same two groups whatever the view and viewed entity.
	    /// </summary>
	    IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
	    {
	        yield return ModelDataGroup.LinearFraming;
            yield return ModelDataGroup.Material;
	    }

	    /// <summary>
	    /// Each branch uses Single, so the data must hold exactly one item of the group's type,
	    /// otherwise it throws.
	    /// </summary>
	    void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
	    {
            if (groupType == ModelDataGroup.Material)
            {
                var materialData = data.Cast<ModelDataMaterial>().Single();
                materialData.MbrClassification = GetMemberClassification();
            }
            else if (groupType == ModelDataGroup.LinearFraming)
	        {
	            var framingData = data.Cast<ModelDataLinearFraming>().Single();

	            framingData.Length = NonModeledSolidProperties.MemberLength;
	            framingData.LinearFramingType = EntityTypeName;
	            framingData.Plies = Ply;
	            framingData.Material = NonModeledSolidProperties.MaterialSelection.BuildDisplayName();
	        }
	    }

	    /// <summary>
	    /// Subclasses decide the classification written into the material model data.
	    /// </summary>
	    protected abstract MemberClassification GetMemberClassification();

	    /// <summary>
	    /// The length is that of BottomMemberExtent.
	    /// </summary>
	    public virtual MemberMaterialData GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor)
		{
			SingleMemberMaterialData memberData = new SingleMemberMaterialData();
            memberData.memberCategory = MaterialMemberCategory.NonModeledSolid;
            memberData.materialSelection = NonModeledSolidProperties.MaterialSelection;
            memberData.labelText = Label;

			memberData.length = BottomMemberExtent.Length;
			return memberData;
		}
		/// <summary>
		/// Both directions of serialization are handed to SerializeHelper.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		    SerializeHelper.DataOut(this, info, context);
		}

        protected NonModeledSolid(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

		/// <summary>
		/// Walks the children from last to first, so removals do not shift indices not yet visited.
		/// A child the parent does not delete itself is deleted through its own Delete if it
		/// supports ISimpleModify; otherwise it is removed here. Parent must be set.
		/// </summary>
		public bool Delete()
		{
		    var deleted = true;
		    for (var i = InternalEntities.Count-1; i >= 0; i--)
		    {
		        var entity = InternalEntities[i];
		        if (!Parent.InitiateEntityDelete(entity))
		        {
		            if (entity != null)
		            {
		                if (entity is ISimpleModify)
		                {
		                    deleted &= (entity as ISimpleModify).Delete();
                        }
		                else
		                {
		                    deleted &= RemoveEntity(entity);
		                }
		            }
		        }
		    }
		    // RemoveFromParentContainer is evaluated first, so it runs even if a child failed. The
		    // result is true only if it and every child deletion succeeded.
		    return (RemoveFromParentContainer() && deleted);
        }

        /// <summary>
        /// Writes the member problem's XML document.
        /// </summary>
        public void OutputToTrace()
        {
            MemberProblem.CreateXmlDocument();
        }

        /// <summary>
        /// Files older than AddedHorizontalLength stored only the member length. That value is
        /// copied into HorizontalLength, and the member length is then recomputed from it. The
        /// version then advances to AddedHorizontalLength.
        /// </summary>
        public virtual void OnDeserialization(Object sender)
        {
            if (_fileVersion < NonModeledSolid.FileVersion.AddedHorizontalLength)
            {
                NonModeledSolidProperties.HorizontalLength = NonModeledSolidProperties.MemberLength;
                NonModeledSolidProperties.UpdateMemberLength();
                _fileVersion = NonModeledSolid.FileVersion.AddedHorizontalLength;
            }
        }

        /// <summary>
        /// Read-through properties for the ply-to-ply lamination settings in Properties;
        /// UseJobProperties reads a material flag from Properties.
        /// </summary>
        public bool UseJobProperties => Properties.IsBoiseMaterial;
        public bool ArePlyToPlyPropsUnique => Properties.NonModeledSolidPlyToPlyLaminationProperties.IsUnique;
        public bool DesignPlyToPlyConnections => Properties.NonModeledSolidPlyToPlyLaminationProperties.DesignPlyToPlyConnections;
        public int MaxUniqueSolutions => Properties.NonModeledSolidPlyToPlyLaminationProperties.MaxUniqueSolutions;
        public bool AvoidLaminationAtHangerLocation => Properties.NonModeledSolidPlyToPlyLaminationProperties.AvoidLaminationAtHangerLocation;
        public int MinLaminationLength => Properties.NonModeledSolidPlyToPlyLaminationProperties.MinimumLaminationLength;
        public float UseSameSolutionForLoadsWithin => Properties.NonModeledSolidPlyToPlyLaminationProperties.UseSameSolutionForLoadsWithin;
        public bool AutomaticallyUseScrewsForLargerLoads => Properties.NonModeledSolidPlyToPlyLaminationProperties.AutomaticallyUseScrewsForLargeLoad;
        public bool AutomaticallyUseScrewsForThreeOrMore => Properties.NonModeledSolidPlyToPlyLaminationProperties.AutomaticallyUseScrewsForThreeOrMore;
        public float ForLoadsGreaterThan => Properties.NonModeledSolidPlyToPlyLaminationProperties.ForLoadsGreaterThan;
        
		/// <summary>
		/// Stores the fastener name derived from this solid's design results back into the
		/// lamination properties.
		/// </summary>
		public void SetPlyToPlyFastenerProperty()
        {
           Properties.NonModeledSolidPlyToPlyLaminationProperties.FastenerName = SolidDesignEngineUtility.GetPlyToPlyFastenerNameFromResults(this);
        }
	}
}
