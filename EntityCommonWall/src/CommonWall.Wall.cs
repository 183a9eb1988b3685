using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the common wall does for each kind of wall, which part 204's wood wall extends (calling
    /// these first or last): its primary side, its faces and their lines, its connections at the
    /// corners, its label, its fabrication after a change or a job load, and its exports.
    /// </summary>
    public abstract partial class CommonWall : ITogglePrimarySecondarySide
    {
        private ConnectionObjectList connectionObjects = new ConnectionObjectList();

        /// <summary>The wall's label, or null before one is made.</summary>
        protected ILabel label;

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>The wall's connections to the walls it meets at its corners.</summary>
        public ConnectionObjectList ConnectionObjects
        {
            get { return connectionObjects; }
        }

        /// <summary>The face the wall is framed and sheathed from (its settings keep it).</summary>
        public WallPrimarySide PrimarySide
        {
            get { return WallProperties.PrimarySide; }
        }

        public WallPrimarySide SecondarySide
        {
            get { return PrimarySide == WallPrimarySide.Left ? WallPrimarySide.Right : WallPrimarySide.Left; }
        }

        /// <summary>Makes the secondary face the primary one.</summary>
        public virtual void TogglePrimarySecondarySide()
        {
            WallProperties.PrimarySide = SecondarySide;
            EntityChanged(this, EntityChangeType.Geometry);
        }

        private LineSeg PrimarySegment
        {
            get { return PrimarySide == WallPrimarySide.Left ? LeftSegment : RightSegment; }
        }

        private LineSeg SecondarySegment
        {
            get { return PrimarySide == WallPrimarySide.Left ? RightSegment : LeftSegment; }
        }

        /// <summary>The line of the primary face, and of the secondary one.</summary>
        public LineEq PrimaryLine
        {
            get { return new LineEq(PrimarySegment); }
        }

        public LineEq SecondaryLine
        {
            get { return new LineEq(SecondarySegment); }
        }

        /// <summary>The cladding line under the name the outlooker sets (part 004) read it by.</summary>
        public LineEq GetCladdingLine => CladdingLine;

        /// <summary>The outer line of the cladding: the primary face moved out through its sheathing,
        /// the cladding gap and the cladding.</summary>
        public LineEq CladdingLine
        {
            get
            {
                CommonWallProperties props = WallProperties;
                return OutwardLine(PrimarySegment, SecondarySegment, props.SheathingThickness + props.CladdingGap + props.CladdingThickness);
            }
        }

        /// <summary>The line the face's segment lies on, moved the distance away from the other face.</summary>
        private static LineEq OutwardLine(LineSeg face, LineSeg otherFace, float distance)
        {
            LineEq line = new LineEq(face);
            FPoint onFace = face[0];
            FPoint away = onFace - new LineEq(otherFace).Project(onFace);
            float length = away.Distance(new FPoint(0f, 0f));
            if (length <= 0f)
                return line;
            return line.ParallelPoint(onFace + away * (distance / length));
        }

        /// <summary>The segment between the wall's two ends on the line.</summary>
        private LineSeg AlongWall(LineEq line)
        {
            return new LineSeg(line.Project(RefSegment[0]), line.Project(RefSegment[1]));
        }

        private static void AddLine(GroupPrimitive gp, Mask mask, LineSeg segment)
        {
            gp.Primitives.Add(new Line(mask, new PointF(segment[0].X, segment[0].Y), new PointF(segment[1].X, segment[1].Y)));
        }

        /// <summary>Draws the outer line of the cladding, when the wall has cladding.</summary>
        protected virtual void AddCladdingLinePrimitives(GroupPrimitive gp)
        {
            if (WallProperties.CladdingThickness > 0f)
                AddLine(gp, CladdingLineSwitchMask, AlongWall(CladdingLine));
        }

        /// <summary>Draws the outer line of the primary face's sheathing, when it has sheathing.</summary>
        protected virtual void AddSheathingLinePrimitives(GroupPrimitive gp)
        {
            if (WallProperties.SheathingThickness > 0f)
                AddLine(gp, SheathingLineSwitchMask, AlongWall(OutwardLine(PrimarySegment, SecondarySegment, WallProperties.SheathingThickness)));
        }

        /// <summary>Draws the outer line of the secondary face's sheathing, when it has sheathing.</summary>
        protected virtual void AddSecondarySheathingLinePrimitives(GroupPrimitive gp)
        {
            if (WallProperties.SecondarySheathingThickness > 0f)
                AddLine(gp, SheathingLineSwitchMask, AlongWall(OutwardLine(SecondarySegment, PrimarySegment, WallProperties.SecondarySheathingThickness)));
        }

        /// <summary>The wall's outline in plan, as the footprint view draws it.</summary>
        public virtual GroupPrimitive FootprintViewPrimitives
        {
            get
            {
                GroupPrimitive gp = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.SimpleTest);
                PolygonN outline = PlanPolygon;
                PointF[] points = new PointF[outline.NumPoints];
                for (int i = 0; i < points.Length; i++)
                    points[i] = new PointF(outline[i].X, outline[i].Y);
                gp.Primitives.Add(new PolyLine(ReferenceLineSwitchMask, points, true));
                return gp;
            }
        }

        /// <summary>Where a label placed at loc on the given face lines up: that face's line, and the
        /// other face's.</summary>
        protected virtual void GetLabelPositionLines(CommonWallProperties.WallSide wallSide, PointF loc, out LineEq primLine, out LineEq secLine)
        {
            bool primary = wallSide != CommonWallProperties.WallSide.Secondary;
            primLine = primary ? PrimaryLine : SecondaryLine;
            secLine = primary ? SecondaryLine : PrimaryLine;
        }

        /// <summary>The wall's label stands halfway along it, midway between its faces, turned along it
        /// (never upside down) and centred.</summary>
        public virtual LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            LineSeg reference = RefSegment;
            LineEq refLine = new LineEq(reference);
            return LocationLabel.ComputeLocationAndAngle(refLine, PrimaryLine, SecondaryLine, refLine.Perpendicular(reference.StartPoint),
                refLine.Perpendicular(reference.EndPoint), 0.5f, LabelProperties.HJustification.Center);
        }

        /// <summary>Gives the label the wall's name again; true when its text changed.</summary>
        public virtual bool UpdateLabelReset()
        {
            if (label == null || label.Text == EntityName)
                return false;
            label.Text = EntityName;
            return true;
        }

        /// <summary>How far the wall's top contact surface lies above its top (a capping plate, in
        /// the wood wall); the common wall's lies on its top.</summary>
        public virtual float AdditionalTopSegmentOffsetForContactSurfaces
        {
            get { return 0f; }
        }

        /// <summary>How far below the wall's top its brickwork stops; the common wall has none.</summary>
        public virtual float BrickworkHeightOffsetFromWallTop
        {
            get { return 0f; }
        }

        /// <summary>The wall's location changed (its level moved, its ends were edited): its plan
        /// frame and contact surfaces are worked out again.</summary>
        public virtual void UpdateLocation()
        {
            ResetPlanViewTransformer();
            knownContactSurfaces = null;
        }

        /// <summary>After the wall's end was taken to a corner with another wall: its components
        /// follow the change of its length at that end.</summary>
        protected virtual void FormCornerUpdates(WallInputEnd end, IWall otherWall, LineSeg oldLeftSeg, LineSeg oldRightSeg)
        {
            float change = LeftSegment.Length() - oldLeftSeg.Length();
            UpdateLocation();
            if (end == WallInputEnd.Start)
                UpdateWallComponentsForWallStartChange(change);
            else
                UpdateWallComponentsForWallEndChange(change);
        }

        /// <summary>Builds the wall again from its settings: its heights and contact surfaces are
        /// taken in; false when its settings put its top at or below its bottom.</summary>
        public virtual bool Refabricate()
        {
            bool error;
            UpdateTopHeight(out error);
            if (error)
                return false;
            bool heightChanged;
            ContactSurfacesChanged(out heightChanged);
            return true;
        }

        /// <summary>Finds where the wall's parts run into each other: the common wall holds no framing
        /// of its own, so it finds none; the wall kinds test their components.</summary>
        protected virtual void UpdateInterferences()
        {
        }

        /// <summary>The wall's connections: those at its corners.</summary>
        public virtual List<ConnectionObject> GetAllUsedConnections()
        {
            return new List<ConnectionObject>(connectionObjects);
        }

        /// <summary>Puts the replacement in the place of the original among the wall's connections.</summary>
        public virtual void WallConnections_Replace(ConnectionObject originalConnectionObject, ConnectionObject replacementConnectionObject)
        {
            for (int i = 0; i < connectionObjects.Count; i++)
                if (ReferenceEquals(connectionObjects[i], originalConnectionObject))
                    connectionObjects[i] = replacementConnectionObject;
        }

        /// <summary>Whether a shear panel of these settings may be built into the wall: its place must
        /// lie within the wall's elevation (from its start, between its bottom and top). message
        /// is left to the wall kinds' own checks.</summary>
        protected virtual bool CanCreateShearPanelComponent(ShearPanelProperties props, ref string message)
        {
            if (props == null)
                return false;
            float bottom = BottomHeightLocal(), top = TopHeightLocal();
            PolygonN elevation = new PolygonN(new FPoint(0f, bottom), new FPoint(Length, bottom), new FPoint(Length, top), new FPoint(0f, top));
            return props.ValidateLocation(elevation, false);
        }

        /// <summary>Draws a load cell for the wall's design when no load applicator drew one: the
        /// common wall has no cells of its own, so nothing is drawn.</summary>
        public virtual bool DrawDefaultWallDesignLoadCells(GroupPrimitive gp)
        {
            return false;
        }

        /// <summary>The materials of the wall that can't be picked on their own; none in the common wall.</summary>
        public virtual EntityCollection GetUnselectableMaterialEntities()
        {
            return new EntityCollection();
        }

        /// <summary>The side of the wall's outline the segment names (its AdditionalDetail is the
        /// index of the side's first point), at the wall's top; null for no such side.</summary>
        public virtual LineSeg3D LineSegment(EntitySegment detail)
        {
            PolygonN outline = PlanPolygon;
            int index = detail.AdditionalDetail;
            if (index < 0 || index >= outline.NumPoints)
                return null;
            FPoint start = outline[index];
            FPoint end = outline[(index + 1) % outline.NumPoints];
            float height = TopHeightLocal();
            return new LineSeg3D(new Point3D(start, height), new Point3D(end, height));
        }

        /// <summary>The line opposite the given one; the wall kinds pair their own lines.</summary>
        public virtual Enum GetOppositeDetail(Enum DefiningLineDetail)
        {
            return DefiningLineDetail;
        }

        /// <summary>After a job is loaded: a wall with no length is deleted; the common wall changes
        /// nothing else and needs no new fabrication.</summary>
        public virtual void CleanUpAfterJobLoad(out bool delete, out bool changed, out bool refabricateWall)
        {
            delete = RefSegment == null || Length <= Units.ToleranceDistance;
            changed = false;
            refabricateWall = false;
        }

        /// <summary>The changes left until the whole job is loaded: the wall's heights and contact
        /// surfaces are taken in; the common wall changes nothing and needs no new fabrication.</summary>
        public virtual void CleanUpDelayedJobLoadChanges(out bool delete, out bool changed, out bool refabricateWall)
        {
            delete = false;
            bool heightChanged;
            ContactSurfacesChanged(out heightChanged);
            changed = false;
            refabricateWall = false;
        }

        /// <summary>The wall's load checks; the common wall has none of its own.</summary>
        public virtual void RunLDSChecks(IJobPortalEx jobPortal)
        {
        }

        /// <summary>Puts the wall on the level (out of the one that held it); false when it is there already.</summary>
        public virtual bool AssignToLevel(BribeLio level)
        {
            if (!EntityBase.AssignEntityToNewLevel(this, level))
                return false;
            UpdateLocation();
            return true;
        }

        /// <summary>Makes the names the wall's elevation shows its members under; the common wall
        /// registers its drawing switches when drawing data is to be made.</summary>
        public virtual void GenerateElevationViewIdentifiers(bool initializeDrawingData = true)
        {
            if (initializeDrawingData)
                RegisterLocalMaskEnums();
        }

        /// <summary>The wall's elevation view opens: its identifiers are made; it closes: nothing is kept.</summary>
        public virtual void ElevationViewOpening()
        {
            GenerateElevationViewIdentifiers(false);
        }

        public virtual void ElevationViewClosing()
        {
            LastDrawnBuffer = null;
        }

        /// <summary>The wall's search-and-view data; the common wall gives none of its own.</summary>
        public virtual void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
        }

        /// <summary>The state the options manager keeps of the wall, so an option can be undone.</summary>
        public virtual IOptionModifyState GetEntityState()
        {
            return CreateOptionState();
        }

        protected abstract CommonWallOptionState CreateOptionState();

        /// <summary>The wall's machine export: its name; the wall kinds add their members.</summary>
        public virtual ExportArgs GetExportArgs()
        {
            return new WallExportArgs { Name = EntityName };
        }

        /// <summary>The transform from the wall's own frame (x along it from its start, y across,
        /// z up from its level) into the model.</summary>
        private Transform3D WallTransform()
        {
            return FrameAt(RefSegment[0]);
        }

        private Transform3D FrameAt(FPoint origin)
        {
            FPoint direction = RefSegment.LineDirection;
            Transform3D transform = new Transform3D();
            transform.RotationZ((float)Math.Atan2(direction.Y, direction.X));
            transform.Translation(new[] { origin.X, origin.Y, EntityBottomElevation });
            return transform;
        }

        /// <summary>The wall's IFC export: its id, name, placement and primary face; the wall kinds
        /// add their mesh and components.</summary>
        public virtual IFCExportArgs GetIFCExportArgs(IFCExportCreationArgs creationArgs)
        {
            return new WallCollectionIFCExportArgs
            {
                ID = ID,
                Name = EntityName,
                Transform = WallTransform(),
                PrimarySide = FrameAt(PrimarySegment[0])
            };
        }

        /// <summary>The wall's MCAD export: its id, name and placement; the wall kinds add the rest.</summary>
        public virtual MCADExportArgs GetMCADExportArgs()
        {
            return new WallCollectionMCADExportArgs(EntityName, ID) { Transform = WallTransform() };
        }
    }
}
