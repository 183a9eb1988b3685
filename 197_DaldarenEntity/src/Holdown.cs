using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Gui.FamilyManagement;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ProUtility;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.MemberClassifications;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// Holdown
    /// </summary>
    [Serializable]
    class Holdown : EntityBase, IHoldownEntity, IOptionModify
    {
        /// <summary>
        /// Saved-file version markers. Values must only grow, and Current must name the newest
        /// step, because upgrade code compares the stored number with "&lt;" against each step.
        /// </summary>
        private enum SerializedVersion
        {
            CleanUpLocationDirectionFields = 1,
            CleanupElevationLabel = 2,
            Current = CleanupElevationLabel,
        }

        /// <summary>
        /// <see metacref="ILabel"/> used for this <see metacref="Holdown"/> in Plan view and Perspective view.
        /// <remarks>
        /// In Elevation view, <see cref="ElevationLabel"/> is used.
        /// </remarks>
        /// </summary>
        private ILabel _label;

        /// <summary>
        /// Label used for this <see cref="Holdown"/> in Elevation view.
        /// <para>
        /// Plan view and Perspective view uses <see cref="Holdown.Label"/>
        /// </para>
        /// </summary>
        private ILabel _elevationLabel;

        /// <summary>
        /// Location of the <see cref="Holdown"/> entity.
        /// </summary>
        private FPoint _holdownLocation;

        /// <summary>
        /// A point 'below' the Wall. The direction of the arrow.
        /// </summary>
        private FPoint _holdownDirection;

        /// <summary>
        /// Display properties for this Holdown entity.
        /// </summary>
        private Shared.DisplayProperties.HoldownProperties _properties;

        /// <summary>
        /// Whether the program runs in the Asia Pacific configuration.
        /// </summary>
        private static bool _isAsiaPacificRegion = ProgramConfiguration.IsCurrentConfiguration(Configuration.AsiaPacific);

        /// <summary>
        /// Constructor for the Holdown entity by two points.
        /// </summary>
        /// <param name="locationPoint">
        /// Pick point location of the holdown entity.
        /// </param>
        /// <param name="directionPoint">
        /// Second pick point.
        /// </param>
        public Holdown(FPoint locationPoint, FPoint directionPoint)
        {
            this._holdownLocation = locationPoint;
            this._holdownDirection = directionPoint;
            this._properties = new HoldownProperties(false);

            // New entities start at the current version, so the load-time upgrade steps in
            // OnDeserialization and CleanUpAfterJobLoad skip them.
            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="toCopy"></param>
        public Holdown(Holdown toCopy)
        {
            this._holdownLocation = toCopy._holdownLocation;
            this._holdownDirection = toCopy._holdownDirection;
            // Properties are copied, not shared, so editing the copy's material or offsets leaves
            // the source holdown unchanged.
            this._properties = new HoldownProperties(toCopy.Properties);

            if (toCopy.Label != null)
            {
                // Labels are copied with this new holdown as their owner, so moving or deleting
                // the copy acts on its own labels. A missing source label stays null here.
                Label = toCopy.Label.CreateCopy(this);
            }

            if (toCopy.ElevationLabel != null)
            {
                this.ElevationLabel = toCopy.ElevationLabel.CreateCopy(this);
            }

            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Gets the height of the holdown entity. Either set to the bottom or top plate, depending on <see cref="HoldownProperties.Inverted"/>
        /// </summary>
        private float HoldownLocationZ
        {
            get
            {
                // An inverted holdown hangs from the top plate; otherwise it sits on the bottom
                // plate. Every Z value (Location, Direction, the drawing heights) follows this
                // switch.
                return this.Properties.Inverted ?
                    this.ContainingWall.GetTopPlateHeight() :
                    this.ContainingWall.GetBottomPlateHeight();
            }
        }

        /// <summary>
        /// Gets or sets holdown properties.
        /// </summary>
        public HoldownProperties Properties
        {
            get
            {
                return this._properties;
            }

            set
            {
                this._properties = value;
            }
        }

        /// <summary>
        /// According to remarks in <see cref="Entity.Wood.IEntityCleanUpAfterLoad"/>.
        /// </summary>
        public void CleanUpAfterJobLoad()
        {
            // Once we're doing actual versioning, it might be useful to have a dictionary of 
            // clean up functions we can use for each version.
            if (FileSerializedVersion < (int)SerializedVersion.CleanupElevationLabel)
            {
                // create elevation label
                if (this._elevationLabel == null)
                {
                    // Files older than CleanupElevationLabel have only the plan label, so the
                    // elevation label is built from it. This needs Label to be non-null here.
                    this._elevationLabel = Label.CreateCopy(this);
                    this._elevationLabel.ForceLabelToView(ViewType.Elevation);
                    // The copied label is forced to Elevation view before its location is
                    // computed, so the location comes from the elevation branch of
                    // GetDefaultLabelLocation.
                    this._elevationLabel.CreateLocation();
                    EntityAdded(this._elevationLabel);
                }
            }
            
            // Stamping the current version makes the upgrade above run only once for a loaded
            // entity.
            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Gets the name of the holdown entity.
        /// </summary>
        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.OPS_STORAGE_TOOLTIP_HOLDOWN); }
        }

        /// <summary>
        /// Gets the name of the holdown entity.
        /// </summary>
        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.OPS_STORAGE_TOOLTIP_HOLDOWN); }
        }

        /// <summary>
        /// Register enums.
        /// </summary>
        /// <returns>True if colors were set correctly, false otherwise</returns>
        public override bool RegisterLocalMaskEnums()
        {
            // Registration of the FamilyType - this needs to be done for all family types that
            // are going to be used. The family manager will also need to know about these, that
            // call is GuiFamilyInformation.RegisterAdditionalFamilies().
            Types.RegisterFamilyEnum(typeof(FamilyType));

            // Register layers under a family type.  This needs to be done for each new family
            // type if you are going to layer off anything other then entity types.
            Types.RegisterEntityEnum(
                FamilyType.WoodWallExternalComponents,
                typeof(HoldownLineIDs));

            // Register color and layer information for the given layers in the family (here
            // WoodWallTypes.Holdown).  The enum must be registered by the previous call
            // that uses it. The color and layer information should NEVER be changed once released,
            // because users may have saved off customized settings depending on the defaults.
            // We should be coloring all the different child types the same, but not necessarily
            // linetyped the same.
            Types.RegisterDefaultColorStyle(
                FamilyType.WoodWallExternalComponents,
                HoldownLineIDs.Holdown,
                Color.Black,
                Color.Gray,
                null);
            // The label style has a transparent fill, so labels draw as outline or text only.
            Types.RegisterDefaultColorStyle(
                FamilyType.WoodWallExternalComponents,
                HoldownLineIDs.HoldownLabel,
                Color.DarkGreen,
                Color.Transparent,
                null);
            // An alpha of 32 out of 255 gives the excluded framing region a faint red tint, so
            // framing behind it stays visible.
            var alpha = 32;
            Types.RegisterDefaultColorStyle(
                FamilyType.WoodWallExternalComponents,
                HoldownLineIDs.HoldownExcludedFramingRegion,
                Color.Red,
                Color.FromArgb(alpha, 255, 0, 0),
                null);

            return true;
        }
        /// <summary>
        /// Defines the mode specific selection preferences for this entity
        /// </summary>
        /// <param name="viewType">The type of object to select</param>
        /// <returns>Portal selection preferences controlling selection behavior for this entity</returns>
        public override SelectionPreferences GetSelectionPreferences(ViewType viewType)
        {
            return new SelectionPreferences
            {
                SelectParent = true, // Note: This is dangerous, since all of the wall's frames can therefore be selected !!!
                ContextSelectParent = true
            };
        }

        /// <summary>
        /// Get the viewtype this entity is not allowed to be drawn in.
        /// </summary>
        /// <returns>ViewDef.NoType</returns>
        public override ViewType ViewsNotValidForDrawing
        {
            get { return ViewType.None; }
        }

        /// <summary>
        /// Gets a drawing buffer that holds all of the drawing primitives to draw this entity. Expensive -- use wisely.
        /// </summary>
        /// <param name="viewType">View this entity is being drawn for.</param>
        /// <param name="args">Additional Arguments from the Drawing context.</param>
        /// <returns>DrawingBuffer to draw this entity</returns>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.NewEntityBaby);

            // Only plan, elevation and projection views are drawn. Any other view gets an empty
            // buffer, not an empty group.
            if (viewType != ViewType.PlanView && viewType != ViewType.Elevation && viewType != ViewType.ProjectionView)
            {
                Debug.WriteLine("ViewType not recognized");
                return buffer;
            }

            //hold down thickness when it is a plan view
            //align holdown center of thickness if the verticalOffset is 0;
            var holdownThickness = Units.TolTwelveInchToInternal;
            Mask switchMask = Types.MaskDetail(FamilyType.WoodWallExternalComponents,HoldownLineIDs.Holdown);
            Mask colorMask = Types.MaskDetail(FamilyType.WoodWallExternalComponents,HoldownLineIDs.Holdown);
            //holdown depth & width from the sizing calculator
            float holdownWidth = HoldownMaterial.SelectedInventoryMaterial.ActualWidth;
            float holdownDepth = HoldownMaterial.SelectedInventoryMaterial.ActualDepth;

            if (HoldownMaterial.SelectedInventoryMaterial is IHoldown holdownMaterial)
            {
                holdownThickness = holdownMaterial.Height;
            }

            //above or below the wall. Adjust accordingly.
            int verticalSign = 1;
            float adjustedThickness = holdownThickness;
            float verticalOffset = Properties.VerticalOffset;

            //this already determines whether is placed below the wall or above the wall.
            if (Properties.Inverted)
            {
                // When inverted, the shape is measured downward from the top plate. For example, a
                // top plate at 96, a thickness of 10 and an offset of 2 give adjustedThickness 86,
                // verticalOffset -2 and a sign of -1.
                adjustedThickness = HoldownLocationZ - adjustedThickness;
                verticalOffset *= -1;
                verticalSign *= -1;
            }

            //it will be positive for horizontal walls
            var holdownWidthOffset = holdownWidth / 2;
            var halfHoldownDepth = holdownDepth / 2;

            // Continuing that example, holdownLocation = 96 - 2 = 94 and the far edge ("bottom") =
            // 86 - 2 = 84. Not inverted, with a bottom plate at 1.5, the values are 3.5 and 13.5.
            var holdownLocation = HoldownLocationZ + verticalOffset;
            // "bottom" is the end of the holdown farther from the plate, not the lower Z value.
            // Elevation and projection rely on this meaning.
            var bottom = Properties.Inverted ? adjustedThickness + verticalOffset : holdownLocation + holdownThickness;

            switch (viewType)
            {
                case ViewType.PlanView:
                    // Plan view draws only the footprint rectangle plus the child entities. Labels
                    // are not added in this view.
                    gp = GetPlanviewPrimitives(gp, switchMask, colorMask, ReferenceLocation.X, holdownDepth, holdownWidthOffset);
                    var holdownEntities = GetHoldownEntitiesBuffer(viewType, args);
                    gp.Primitives.AddRange(holdownEntities);
                    break;
                case ViewType.Elevation:
                    gp = GetElevationPrimitives(gp, switchMask, colorMask, holdownLocation, holdownThickness, bottom,
                        holdownDepth, halfHoldownDepth, verticalSign);
                    // Only the elevation view adds label primitives from this method.
                    this.AddLabelPrimitives(gp, viewType, args);
                    break;
                case ViewType.ProjectionView:
                    gp = GetProjectionPrimitives(gp, switchMask, holdownLocation, holdownThickness, bottom, holdownDepth,
                        halfHoldownDepth, holdownWidthOffset, verticalSign);
                    break;
            }

            // The group mask is rebuilt from its children, so mask-based visibility and hit
            // filtering see every primitive added above.
            gp.SetMaskFromPrimitives();
            buffer.Add(gp);
            return buffer;
        }

        #region Holdown Drawing
        /// <summary>
        /// Gets the primitives to draw the holdown entity in plan view.
        /// Only shows the containing member in plan view.
        /// </summary>
        /// <param name="gp"></param>
        /// <param name="switchMask"></param>
        /// <param name="colorMask"></param>
        /// <param name="location"></param>
        /// <param name="depth"></param>
        /// <param name="widthOffset"></param>
        /// <returns></returns>
        private GroupPrimitive GetPlanviewPrimitives(GroupPrimitive gp, Mask switchMask, Mask colorMask, float location, float depth, float widthOffset)
        {
            var directionSign = DirectionSign;
            
            // On walls that start at the right end, a horizontal direction whose X disagrees with
            // the sign is reversed. This keeps the footprint on the side the direction point
            // picks.
            if (ContainingWall.StartsAtRightEnd && DirectionSegment.IsHorizontal(Units.ToleranceAngle) && DirectionSegment.LineDirection.X.IsNotEqual(directionSign, Units.ToleranceDistance))
            {
                directionSign = -directionSign;
            }

            var wallEquation = new LineEq(ContainingWall.CenterSegment);
            var perpendicularToWallEquation = wallEquation.Perpendicular(DirectionSegment.StartPoint);
            // The footprint runs from the perpendicular through the location point to a parallel
            // line "depth" away, on the side set by directionSign.
            var adjustedPerpendicular = perpendicularToWallEquation.ParallelDis(depth * directionSign);
            var widthOffsetEquation = wallEquation.ParallelDis(widthOffset);
            // The width is centred on the wall centre line, from -widthOffset to +widthOffset, so
            // the footprint straddles the wall.
            var negativeWidthEquation = wallEquation.ParallelDis(-widthOffset);

            var topLeft = negativeWidthEquation.Intersect(perpendicularToWallEquation);
            var bottomLeft = negativeWidthEquation.Intersect(adjustedPerpendicular);
            var bottomRight = widthOffsetEquation.Intersect(adjustedPerpendicular);
            var topRight = widthOffsetEquation.Intersect(perpendicularToWallEquation);

            var planPolyline = new PointF[]
            {
                topLeft,
                bottomLeft,
                bottomRight,
                topRight
            };

            var planViewPolyline = new PolyLine(switchMask, planPolyline, true);
            planViewPolyline.FillMask = colorMask;
            gp.Primitives.Add(planViewPolyline);

            return gp;
        }

        /// <summary>
        /// Gets the drawing primitives to draw the elevation.
        /// </summary>
        /// <param name="gp"></param>
        /// <param name="switchMask"></param>
        /// <param name="colorMask"></param>
        /// <param name="bottom"></param>
        /// <param name="materialHeight"></param>
        /// <param name="adjustedHeight"></param>
        /// <param name="materialDepth"></param>
        /// <param name="depthOffset"></param>
        /// <param name="verticalSign">
        /// 
        /// </param>
        /// <returns></returns>
        private GroupPrimitive GetElevationPrimitives(GroupPrimitive gp, Mask switchMask, Mask colorMask, float bottom, 
            float materialHeight, float adjustedHeight,
            float materialDepth, float depthOffset, int verticalSign)
        {
            //dtp and refloc might not be correct.
            var referenceLocation = this.ReferenceLocation.Point2D();
            var referenceDirection = this.ReferenceDirection.Point2D();

            // Walls that start at the right end are drawn mirrored in elevation. Both points are
            // mapped to elevation X, so the sign below follows the drawn direction.
            if (ContainingWall.StartsAtRightEnd)
            {
                var elevLocation = ContainingWall.GetLocalWallXElevView(referenceLocation);
                var elevDirection = ContainingWall.GetLocalWallXElevView(referenceDirection);

                referenceLocation = new FPoint(elevLocation, referenceLocation.Y);
                referenceDirection = new FPoint(elevDirection, referenceDirection.Y);
            }

            // The sign is +1 or -1 and selects which side of the location point the depth extends
            // to in elevation.
            var sign = referenceLocation.Sign(referenceDirection);

            var holdownLocation = referenceLocation.X;
            // This is a five-point profile: the plate edge, then a step at half the depth back to
            // half the material height, then a diagonal to the full depth at the far edge.
            var points = new PointF[]
            {
                new PointF(holdownLocation, bottom),
                new PointF(holdownLocation, adjustedHeight),
                new PointF(holdownLocation + (depthOffset * sign), adjustedHeight),
                new PointF(holdownLocation + (depthOffset * sign), adjustedHeight - (materialHeight / 2) * verticalSign),
                new PointF(holdownLocation + (materialDepth * sign), bottom)
            };

            var pl = new PolyLine(switchMask, points, true);
            pl.FillMask = colorMask;
            gp.Primitives.Add(pl);

            // The excluded region is drawn after the outline and shares its location, sign and
            // heights, so the two shapes meet exactly.
            GetExcludedFramingRegionPrimitives(gp, holdownLocation, sign, bottom, materialHeight, adjustedHeight, materialDepth, verticalSign);

            return gp;
        }

        private void GetExcludedFramingRegionPrimitives(GroupPrimitive gp, 
            float locationX,
            int horizontalSign, float bottom, float materialHeight, float adjustedHeight, 
            float materialDepth, int verticalSign)
        {
            // The region fills the space between the holdown profile and MinimumClearance along
            // the same side. If MinimumClearance is smaller than the depth, the polygon folds back
            // over the profile.
            var points = new FPoint[]
            {
                new FPoint(locationX + (materialDepth * horizontalSign), bottom),
                new FPoint(locationX + (materialDepth/2 * horizontalSign), adjustedHeight - (materialHeight / 2) * verticalSign),
                new FPoint(locationX + (materialDepth/2 * horizontalSign), adjustedHeight),
                new FPoint(locationX + (MinimumClearance * horizontalSign), adjustedHeight),
                new FPoint(locationX + (MinimumClearance * horizontalSign), bottom)
            };

            var maskRectangle = new PolyLine(HoldownExcludedFramingRegionMask, points, true);
            maskRectangle.Fill = true;
            gp.Primitives.Add(maskRectangle);
        }

        /// <summary>
        /// Gets the drawing primitives for perspective/projection view.
        /// </summary>
        /// <param name="gp"></param>
        /// <param name="switchMask"></param>
        /// <param name="bottom"></param>
        /// <param name="materialHeight"></param>
        /// <param name="adjustedHeight"></param>
        /// <param name="materialDepth"></param>
        /// <param name="depthOffset"></param>
        /// <param name="widthOffset"></param>
        /// <param name="verticalSign">can be only 1 or -1</param>
        /// <returns></returns>
        private GroupPrimitive GetProjectionPrimitives(GroupPrimitive gp, Mask switchMask, float bottom, 
            float materialHeight, float adjustedHeight, float materialDepth,
            float depthOffset, float widthOffset, int verticalSign)
        {
            Transform3D t = new Transform3D();
            t.LoadIdentity();

            var directionRelationToWallOrientation = DirectionSign;
            var isNotHorizontal = !DirectionSegment.IsHorizontal(Units.ToleranceAngle);
            
            // Elevation heights are level-relative, so the level's base elevation is added to
            // place the 3D shape at its true height.
            bottom += this.ContainingLevel.EntityBottomElevation;
            adjustedHeight += this.ContainingLevel.EntityBottomElevation;

            // Non-horizontal directions are drawn as if horizontal and then rotated about the
            // location point. Horizontal ones need no transform.
            if (isNotHorizontal)
            {
                float desiredAngleRelativeToHor = (float)Math.PI * (-0.5f);
                // The modulo by π folds the angle into (-π, π). Only its size is used, because the
                // sign is set below.
                float actualAngleWithHor = (float)(this.DirectionSegment.FindAngleToHorizontal(desiredAngleRelativeToHor) % Math.PI);

                t.Translate(-this.Location.X, -this.Location.Y, -this.HoldownLocationZ);

                var dt = t.Transform(this.Direction);
                // The angle is first made zero or negative. It is then flipped back when the
                // direction lies in the second or fourth quadrant relative to the location.
                if (actualAngleWithHor.IsGreaterThan(0f, Units.ToleranceAngle))
                {
                    actualAngleWithHor = -actualAngleWithHor;
                }
                if ((dt.X.IsLessThan(0, Units.ToleranceAngle) && dt.Y.IsGreaterThan(0, Units.ToleranceAngle))
                    || (dt.X.IsGreaterThan(0, Units.ToleranceAngle) && dt.Y.IsLessThan(0, Units.ToleranceAngle)))
                {
                    actualAngleWithHor = -actualAngleWithHor;
                    // That same quadrant case reverses the depth direction, so the rotated shape
                    // still points toward the direction point.
                    directionRelationToWallOrientation = -directionRelationToWallOrientation;
                }
                // Translate to the origin, rotate, then translate back. Changing this order would
                // rotate about the world origin instead of the holdown.
                t.RotateZ(actualAngleWithHor);
                t.Translate(this.Location.X, this.Location.Y, this.HoldownLocationZ);
            }
            else if(ContainingWall.StartsAtRightEnd && DirectionSegment.LineDirection.X.IsNotEqual(directionRelationToWallOrientation, Units.ToleranceDistance))
            {
                directionRelationToWallOrientation = -directionRelationToWallOrientation;
            }

            // The two side faces sit at +widthOffset and -widthOffset, and each has the same
            // five-point profile as the elevation.
            var points2D = new Point3D[]
            {
                new Point3D(this.Location.X, this.Location.Y + widthOffset, bottom),
                new Point3D(this.Location.X, this.Location.Y + widthOffset, adjustedHeight),
                new Point3D(this.Location.X + (depthOffset * directionRelationToWallOrientation), this.Location.Y + widthOffset, adjustedHeight),
                new Point3D(this.Location.X + (depthOffset * directionRelationToWallOrientation), this.Location.Y + widthOffset, adjustedHeight - (materialHeight / 2) * verticalSign),
                new Point3D(this.Location.X + (materialDepth * directionRelationToWallOrientation), this.Location.Y + widthOffset, bottom)
            };

            var planeA = new Polygon3D(5, switchMask);
            planeA.AddPoint(points2D[0]);
            planeA.AddPoint(points2D[1]);
            planeA.AddPoint(points2D[2]);
            planeA.AddPoint(points2D[3]);
            planeA.AddPoint(points2D[4]);

            var points2D2 = new Point3D[]
            {
                new Point3D(this.Location.X, this.Location.Y - widthOffset, bottom),
                new Point3D(this.Location.X, this.Location.Y - widthOffset, adjustedHeight),
                new Point3D(this.Location.X + (depthOffset * directionRelationToWallOrientation), this.Location.Y - widthOffset, adjustedHeight),
                new Point3D(this.Location.X + (depthOffset * directionRelationToWallOrientation), this.Location.Y - widthOffset, adjustedHeight - (materialHeight / 2) * verticalSign),
                new Point3D(this.Location.X + (materialDepth * directionRelationToWallOrientation), this.Location.Y - widthOffset, bottom)
            };

            var planeB = new Polygon3D(5, switchMask);
            planeB.AddPoint(points2D2[0]);
            planeB.AddPoint(points2D2[1]);
            planeB.AddPoint(points2D2[2]);
            planeB.AddPoint(points2D2[3]);
            planeB.AddPoint(points2D2[4]);

            // The face at the location point closes the plate side of the box.
            var points3D = new Point3D[]
            {
                new Point3D(this.Location.X, this.Location.Y - widthOffset, bottom),
                new Point3D(this.Location.X, this.Location.Y - widthOffset, adjustedHeight),
                new Point3D(this.Location.X, this.Location.Y + widthOffset, adjustedHeight),
                new Point3D(this.Location.X, this.Location.Y + widthOffset, bottom)
            };

            var linePlane = new Polygon3D(4, switchMask);
            linePlane.AddPoint(points3D[0]);
            linePlane.AddPoint(points3D[1]);
            linePlane.AddPoint(points3D[2]);
            linePlane.AddPoint(points3D[3]);

            // The face at "bottom" closes the far end across the full depth.
            var points3DW = new Point3D[]
            {
                new Point3D(this.Location.X, this.Location.Y + widthOffset, bottom),
                new Point3D(this.Location.X, this.Location.Y - widthOffset, bottom),
                new Point3D(this.Location.X + (materialDepth * directionRelationToWallOrientation), this.Location.Y - widthOffset, bottom),
                new Point3D(this.Location.X + (materialDepth * directionRelationToWallOrientation), this.Location.Y + widthOffset, bottom)
            };

            var planeC = new Polygon3D(4, switchMask);
            planeC.AddPoint(points3DW[0]);
            planeC.AddPoint(points3DW[1]);
            planeC.AddPoint(points3DW[2]);
            planeC.AddPoint(points3DW[3]);

            // The same transform is applied to all four faces, so they stay joined after rotation.
            if (isNotHorizontal)
            {
                planeA.GeometricTransform(t);
                planeB.GeometricTransform(t);
                linePlane.GeometricTransform(t);
                planeC.GeometricTransform(t);
            }

            gp.Primitives.Add(planeA);
            gp.Primitives.Add(planeB);
            gp.Primitives.Add(linePlane);
            gp.Primitives.Add(planeC);

            return gp;
        }

        private PrimitiveBuffer GetHoldownEntitiesBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            var buffer = new PrimitiveBuffer();

            if (viewType == ViewType.PlanView)
            {
                var holdownMaterials = Entities;
                foreach (var holdownMaterial in holdownMaterials)
                {
                    if (holdownMaterial != null)
                    {
                        var holdownMaterialBuffer = ((IDraw)holdownMaterial).GetDrawingBuffer(viewType, args);
                        // Each child's buffer is stored in its last-drawn primitives so that child
                        // can be hit-tested later without redrawing.
                        ((IDraw)holdownMaterial).LastDrawnPrimitives.SetBuffer(viewType, holdownMaterialBuffer);

                        foreach (GroupPrimitive gp in holdownMaterialBuffer)
                        {
                            foreach (var primitive in gp.Primitives)
                            {
                                // Each child group's mask becomes the union of its primitives'
                                // masks before the group is merged into this holdown's buffer.
                                gp.Mask |= primitive.Mask;
                            }
                            buffer.Add(gp);
                        }
                    }
                }
            }
            return buffer;
        }
        #endregion

        /// <summary>
        /// Gets Location converted to the appropriate local coordinate space
        /// </summary>
        private Point3D ReferenceLocation
        {
            get { return TransformToLocal(this.Location); }
        }

        /// <summary>
        /// Gets the dtp converted to the appropriate local coordinate space
        /// </summary>
        private Point3D ReferenceDirection
        {
            get { return TransformToLocal(this.Direction); }
        }

        /// <summary>
        /// Gets the local direction as a line segment
        /// </summary>
        private LineSeg DirectionSegment
        {
            get { return new LineSeg(_holdownLocation, _holdownDirection); }
        }
        
        /// <summary>
        /// Gets -1 if the end point is to the left of the start point, or 1 if right of the
        /// start point. If they are in-line this will also return 1. This value is in the
        /// local (no rotation applied) coordinate space.
        /// </summary>
        private int DirectionSign
        {
            // The sign is taken within the distance tolerance, so nearly vertical segments count
            // as in-line and give 1.
            get { return this.DirectionSegment.StartPoint.Sign(this.DirectionSegment.EndPoint, Units.ToleranceDistance); }
        }

        /// <summary>
        /// Transforms the given point into the local coordinate system.
        /// </summary>
        /// <param name="point">
        /// Point to be transformed. Input point is not changed.
        /// </param>
        /// <returns>
        /// A new point which represents the transformed input point in the local coordinate system.
        /// </returns>
        private Point3D TransformToLocal(Point3D point)
        {
            return this.ContainingWall.PlanViewTransformer.Reverse(point);
        }

        /// <summary>
        /// Constructor/deserialization for the holdown entity.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> from which this entity is created.
        /// </param>
        /// <param name="context">
        /// Streaming context associated with this entity.
        /// </param>
        private Holdown(SerializationInfo info, StreamingContext context)
        {
            this._serializationInfo = info;

            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// From the Serializable interface, get object data method. Std serialization.
        /// </summary>
        /// <param name="info">
        ///  Serialize object where members are added how we would like them to be stored.
        /// </param>
        /// <param name="context">
        /// Context of the current serialization.
        /// </param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Holdown entity's serialization info.
        /// </summary>
        [NonSerialized]
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// INTERNAL USE ONLY - DO NOT ALTER - This is for handling serialization upgrading.
        /// NOTE: Uses include de-serialization (where this value is read) and serialization
        /// (where this value is written).
        /// </summary>
        private int FileSerializedVersion;

        /// <summary>
        /// From the Deserialization callback interface. Called after sets are done.
        /// </summary>
        /// <param name="sender">
        /// Object that deserialized us. Not used.
        /// </param>
        public void OnDeserialization(Object sender)
        {
            // The stored SerializationInfo is kept only for this step. Files before
            // CleanUpLocationDirectionFields stored 3D points under the old field names, and only
            // X and Y are kept; Z now comes from the wall plates.
            if (this._serializationInfo != null && FileSerializedVersion < (int)SerializedVersion.CleanUpLocationDirectionFields)
            {
                // Version 0 and earlier used point3d's for location and direction
                // fields. Copy the x and y members of those fields to the new
                // FPoint fields.
                if (this._serializationInfo.Contains("_location"))
                {
                    this._holdownLocation = ((Point3D)this._serializationInfo.GetValue("_location", typeof(Point3D))).Point2D();
                }
                if (this._serializationInfo.Contains("_directionPoint"))
                {
                    this._holdownDirection = ((Point3D)this._serializationInfo.GetValue("_directionPoint", typeof(Point3D))).Point2D();
                }
                // The SerializationInfo is released once read, so this conversion cannot run
                // again.
                this._serializationInfo = null;
            }

            // For files at or past CleanupElevationLabel, the version is set to current here.
            // Older files keep their number until CleanUpAfterJobLoad has added the elevation
            // label.
            if (FileSerializedVersion >= (int)SerializedVersion.CleanupElevationLabel)
            {
                FileSerializedVersion = (int)SerializedVersion.Current;
            }
        }

        /// <summary>
        /// From IHitTest. Generally the constraint for hit testing this entity.
        /// </summary>
        public HitTestConstraintType HitTestConstraint { get { return HitTestConstraintType.None; } }


        /// <summary>
        /// From IHitTest. Called when hit testing this entity. Generally want this to be fast
        /// so the default implementation is based on the draw buffer primitives.  The default
        /// also handles drawmask filtering.
        /// </summary>
        /// <param name="detail">
        /// See HitTestDetail class definition for more info.
        /// </param>
        /// <returns>
        /// See HitTestDetail.ClosestDistance definition for more info.
        /// </returns>
        public float HitTest(ref HitTestDetail detail)
        {
            float rv = detail.ClosestDistance;
            // The result comes only from the last drawn primitives, so an entity that has not been
            // drawn in a view cannot be hit there.
            rv = HitTestLastDrawnPrimitiveBuffer(ref detail);
            return rv;
        }

        /// <summary>
        /// From IHitTest. Only meaningful if FlexHitTestConstraintType is HitTestDesignated or HitTestEntityPart.  Return
        /// null otherwise. For HitTestEntityPart you should ALWAYS return the same 3d segment for any point on said segment.
        /// This is particularly for object snapping. Expensive method, use wisely, or not at all.
        /// </summary>
        /// <param name="detail">The type of segment wanted</param>
        /// <returns>The wanted line segment if found (given the passed in type) null otherwise</returns>
        public LineSeg3D LineSegment(EntitySegment detail)
        {
            return null;
        }

        /// <summary>
        /// Given a lineSeg and its sweep box, determine weather or not
        /// this entity considers itself hit by the LineSeg.
        /// The company of this method is a bit confusing, for a quick
        /// explanation:   This method should be fairly quick, if it
        /// returns false assume that this entity is not hit.   If it returns
        /// true, the entity MUST set detail.ConstraintPoint.  If the entity
        /// is closer to the input lineseg that what is currently in detail.ConstraintPoint
        /// This method will return true, allowing for the closest point to be figured
        /// out on complex entities with multiple lines being hit.
        /// If HitTestLine/Rectangle are implemented, then the LocationConstraintType
        /// should be CustomLine/Rectangle as well.
        /// </summary>
        /// <param name="detail">HitTestDetail (wants you to set ConstraintPoint, if hit
        /// via this method)</param>
        /// <param name="lineSegment">line segment to hit test against</param>
        /// <returns>if lineSegment hits this entity</returns>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return false;
        }

        /// <summary>
        /// Given a Rectangle, determine weather or not
        /// this entity considers itself hit by the Rectangle.
        /// The company of this method is a bit confusing, for a quick
        /// explanation:   This method should be fairly quick, if it
        /// returns false assume that this entity is not hit.   If it returns
        /// true, the entity MUST set detail.ConstraintPoint.  If the entity
        /// is closer to the input Rectangle that what is currently in detail.ConstraintPoint
        /// This method will return true, allowing for the closest point to be figured
        /// out on complex entities with multiple lines being hit.
        /// If HitTestLine/Rectangle are implemented, then the LocationConstraintType
        /// should be CustomLine/Rectangle as well.
        /// </summary>
        /// <param name="detail">HitTestDetail (wants you to set ConstraintPoint, if hit
        /// via this method)</param>
        /// <param name="rectangle">Rectangle to hit test against</param>
        /// <param name="onlyInside">Area or just edges?</param>
        /// <returns></returns>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }

        /// <summary>
        /// Returning null means no grips, and is what most entities do currently.
        /// This method should consider selection preferences as well via the HitTestDetail
        /// object passed in.
        /// _holdownPoint and _dtp are LOCAL coordinates we need to convert them to the external coordinate space
        /// </summary>
        /// <param name="detail">Same as HitTest</param>
        /// <returns>This method should consider selection preferences as well via the
        /// HitTestDetail object passed in, if this isn't very important to what you are
        /// doing null will often suffice.</returns>
        public FPoint EndPoint(HitTestDetail detail)
        {
            // if we want trim endpoint functionality we need to think carefully about how holdown locations are updated
            return null;
        }

        #region EntityBase Overrides
        /// <summary>
        /// Should this entity (used for fixture, floor, holdowns currently) select its parent instead of itself?
        /// Fixtures are not guaranteed to be in only the outer wall child region (choked "hiding silos")
        /// </summary>
        /// <returns>whether to select parent</returns>
        public override bool ShouldSelectParentInstead()
        {
            return true;
        }
        #endregion

        #region <<<IHoldownEntity>>>
        #region IEntityLabel Implementation
        /// <summary>
        /// For each entity implementing this interface, they should return a real label here.
        /// This will be used to determine movement constraints and rotation, so it's important.
        /// </summary>
        /// <returns>A valid <see metacref="Shared.DisplayProperties.ILabel"/>.</returns>
        public ILabel Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Gets or sets the label used in Elevation view.
        /// </summary>
        public virtual ILabel ElevationLabel
        {
            get { return _elevationLabel; }
            set { _elevationLabel = value; }
        }

        /// <summary>
        /// Gets the entity label category of this object.
        /// </summary>
        public EntityLabelAppCat LabelApplicationCategory
        {
            get { return EntityLabelAppCat.WoodwallHoldown; }
        }

        /// <summary>
        /// The LabelSetting type attached to this entity for settings.
        /// </summary>
        public override Type LabelSettingsType
        {
            get { return typeof(DisplayHoldownLabelSettings); }
        }

        /// <summary>
        /// Label Consolidation - Assigned a value of this enum for consolidation list
        /// </summary>
        public override ConsolidationGroupEnum LabelConsolidationGroup
        {
            get { return ConsolidationGroupEnum.HoldownsLabel; }
        }


        /// <summary>
        /// Consolidation code of the given entity.
        /// </summary>
        /// <param name="settings">
        /// The contextual LabelSetting returned from LabelSettingsType
        /// </param>
        /// <returns>
        /// The string of the code produced.
        /// </returns>
        public override string LabelConsolidationCode(IConsolidationCodeSettings settings)
        {
            // not in exchange
            return null;
        }

        /// <summary>
        /// Get the positional constraint line segment.
        /// </summary>
        /// <param name="label">
        /// What area do I want?
        /// </param>
        /// <param name="vt">
        /// In what view?
        /// </param>
        /// <returns>
        /// The LineSegment that defines the wanted labeled area.
        /// </returns>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>
        /// Gets the label instance type for use with the font label table.
        /// </summary>
        public override string EntityLabelType
        {
            get { return Strings.Text(Strings.ID.LMBR_HOLDOWN_LABEL_INSTANCE_TYPE); }
        }

        /// <summary>
        /// Should be implemented in each entity if it wants to control label locations.
        /// </summary>
        /// <param name="labelArg">
        /// the label arg.
        /// </param>
        /// <returns>
        /// A suggested default label location.
        /// </returns>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            var lin = HoldownMaterial.SelectedInventoryMaterial;

            // Labels are matched by reference. Any label other than the two owned ones falls
            // through to the failure path at the end.
            if (Label == labelArg)
            {
                var lineDepth = lin.ActualDepth;
                var lineWidth = lin.ActualWidth;
                const float textHeightOffset = 1.5f;

                var textOffset = lineWidth * textHeightOffset;
                // The text sits on the opposite side from the non-inverted case, so it moves with
                // the holdown.
                var lineOffset = Properties.Inverted ? (lineWidth / 2.0f) : (lineWidth / 2.0f) * -1;
                var wallEquation = new LineEq(DirectionSegment);
                var perpendicularToWallEquation = wallEquation.Perpendicular(DirectionSegment.StartPoint);
                // Like the plan footprint, the label box spans from the location perpendicular to
                // one depth along DirectionSign.
                var adjustedPerpendicular = perpendicularToWallEquation.ParallelDis(lineDepth * DirectionSign);
                var offsetWidthEquation = wallEquation.ParallelDis(lineOffset);
                var negativeOffsetWidthEquation = wallEquation.ParallelDis(-lineOffset);

                return LocationLabel.ComputeLocationAndAngle(
                    new LineEq(DirectionSegment),
                    offsetWidthEquation, negativeOffsetWidthEquation,
                    perpendicularToWallEquation, adjustedPerpendicular, textOffset);
            }
            else if (ElevationLabel == labelArg)
            {
                var thickness = Units.TolTwelveInchToInternal;
                if (HoldownMaterial.SelectedInventoryMaterial is IHoldown holdownMaterial)
                {
                    // The thickness and bottom here repeat the math in GetDrawingBuffer, so the
                    // elevation label lines up with the drawn shape. Change both together.
                    thickness = Properties.Inverted ? HoldownLocationZ - holdownMaterial.Height : holdownMaterial.Height;
                }
                var verticalOffset = Properties.Inverted ? -1.0f * Properties.VerticalOffset : Properties.VerticalOffset;

                var height = HoldownLocationZ + verticalOffset;
                var bottom = Properties.Inverted ? thickness + verticalOffset : height + thickness;
                var location = ReferenceLocation.Point2D();
                var secondLocation = ReferenceDirection.Point2D();
                if (ContainingWall.StartsAtRightEnd)
                {
                    var elevLocation = ContainingWall.GetLocalWallXElevView(location);
                    var elevDirection = ContainingWall.GetLocalWallXElevView(secondLocation);
                    location = new FPoint(elevLocation, location.Y);
                    secondLocation = new FPoint(elevDirection, secondLocation.Y);
                }

                var sign = location.Sign(secondLocation);

                var lineX = location.X;
                var lineX2 = lineX + (MinimumClearance * sign);

                // The two X values are sorted so the left edge is never right of the right edge,
                // whichever way the sign points.
                var lineX3 = lineX < lineX2 ? lineX : lineX2;
                var lineX4 = lineX < lineX2 ? lineX2 : lineX;

                var bl = new LineEq(new FPoint(lineX3, bottom), new FPoint(lineX4, bottom));
                var tl = new LineEq(new FPoint(lineX3, height), new FPoint(lineX4, height));
                var le = new LineEq(new FPoint(lineX3, height), new FPoint(lineX3, bottom));
                var re = new LineEq(new FPoint(lineX4, height), new FPoint(lineX4, bottom));

                return LocationLabel.ComputeLocationAndAngle(
                    new LineEq(DirectionSegment),
                    bl, tl,
                    le, re, 1.0f);
            }

            Debug.Fail("LabelArg was an undefined label!");
            return new LocationLabel();
        }

        /// <summary>
        /// Determines if a label is owned by this entity.
        /// </summary>
        /// <param name="label">
        /// Given label being tested
        /// </param>
        /// <returns>
        /// True/false - Is this label ours?
        /// </returns>
        public bool IsMyLabel(ILabel label)
        {
            // A label belongs to this holdown only if it is the same instance as one of its two
            // labels.
            return Label == label || ElevationLabel == label;
        }

        /// <summary>
        /// Returns label(s) unique to the current view or empty collection if this entity does not support labels.
        /// </summary>
        /// <param name="view">
        /// Desired ViewType.
        /// </param>
        /// <returns>
        /// Returns the appropriate IList based on the views interest in specific labels.
        /// </returns>
        public IList<ILabel> GetLabelsForView(ViewType view)
        {
            var labels = new List<ILabel>();
            // Plan view gets the plan label and elevation view the elevation label. Every other
            // view gets an empty list, and an entry may be null if that label was never created.
            if (view == ViewType.PlanView)
            {
                labels.Add(Label);
            }
            else if (view == ViewType.Elevation)
            {
                labels.Add(this.ElevationLabel);
            }

            return labels;
        }

        /// <summary>
        /// Sends back a label template, applicable to given view, with each label surrounded by carats.
        /// IE ^T^ = Text, ^O^=Old Text, ^L^=Location, ^C^=Code, etc...
        /// </summary>
        /// <param name="view">
        /// The ViewType of label you are looking for.
        /// </param>
        /// <returns>
        /// A String of the associated label template for the given view.
        /// </returns>
        public string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            // no templates yet
            return String.Empty;
        }

        /// <summary>
        /// LabelSettings have changed notification.
        /// </summary>
        /// <param name="oldLabel">
        /// The label sending notification.  Send AS IS, this is how we determine label that was changed.
        /// </param>
        /// <param name="newLabelProperties">
        /// The new label settings for that label.
        /// </param>
        public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            // Labels that share the changed label's settings are found so their text stays in
            // step.
            var labels = GetLabelsForView(ViewType.AllViews).ToList().FindAll(l => l.LabelSettings.Equals(oldLabel.LabelSettings));

            //we want to make sure the text is always the same
            foreach (ILabel label in labels)
            {
                // The label that raised the change is skipped, because it already holds the new
                // text.
                if (oldLabel != label)
                {
                    label.Text = newLabelProperties.Text;
                    label.Parent.EntityChanged(label, EntityChangeType.LabelMessage);
                }
            }
        }

        /// <summary>
        /// A particular view has requested "reset all locations".
        /// </summary>
        /// <param name="view">
        /// view for which to reset label locations.
        /// </param>
        public void ResetLabelPositions(ViewType view)
        {
            foreach (var label in GetLabelsForView(view))
            {
                // Each label is re-placed at its default position and the change is announced, so
                // views redraw it.
                label.MoveLocation();
                this.EntityChanged(label, EntityChangeType.LabelMessage);
            }
        }

        /// <summary>
        /// This should be sent before the label is rendered.
        /// </summary>
        /// <param name="view">
        /// View that the label is going to be rendered in.
        /// </param>
        public void PrepareLabelsForView(ViewType view)
        {
        }

        /// <summary>
        /// Can the labels text differ between instanced entities?
        /// </summary>
        public bool LabelsTextCanDiffer { get { return false; } }

        /// <summary>
        /// Gets the label settings type for this label.  Does how would enclosure handle more than one door?
        /// </summary>
        /// <returns></returns>
        public Type LabelSettingsTypeForLabel(ILabel label) { return this.LabelSettingsType; }
        /// <summary>
        /// Used to decide if a specific label settings applies to this entity.
        /// </summary>
        /// <param name="t">Settings to alter</param>
        /// <returns>true/false</returns>
        public bool IsDynamicallyLabelled(Type t)
        {
            // regular label settings are fine.
            return false;
        }
        #endregion
        #region IModify Implementation
        /// <summary>
        /// Elevate Method. Moving Z value from _refpoint and _holdownPoint by distance amount.
        /// </summary>
        /// <param name="distance">Distance (Z) to elevate</param>
        /// <returns></returns>
        public bool Elevate(float distance) { return false; } // Not needed for this entity

        /// <summary>
        /// Need this to implement IModify
        /// </summary>
        /// <returns>IModify - this new holdown</returns>
        public IModify Copy() { return new Holdown(this); }

        /// <summary>
        /// Apply a rotation/translation to the holdown.
        /// </summary>
        /// <param name="transform">
        /// ITransform, the rotation/traslation to apply.
        /// </param>
        /// <returns>
        /// True
        /// </returns>
        public bool GeometricTransform(ITransform transform)
        {
            _holdownLocation = transform.TransformPoint(_holdownLocation);
            _holdownDirection = transform.TransformPoint(_holdownDirection);

            if (this.Label != null)
            {
                // Only the plan label is moved with the transform. The elevation label is
                // positioned from wall-local coordinates.
                this.Label.TransformLocation(transform);
            }

            return true;
        }

        /// <summary>
        /// Not sure what this should do for holdowns.
        /// </summary>
        /// <returns>we don't need to do anything special to cut to the clipboard - default true</returns>
        public bool Cut()
        {
            return true;
        }

        /// <summary>
        /// The concepts of a level is not applicable here.
        /// </summary>
        public bool AssignToLevel(BribeLio level)
        {
            return false;
        }

        /// <summary>
        /// Deletes the holdown from the containing entities collection.
        /// </summary>
        public bool Delete()
        {
            if (this._label != null)
            {
                // The elevation label is removed only when a plan label exists.
                EntityRemoved(this._label);
                EntityRemoved(this._elevationLabel);
            }
            // when the holdown is deleted, contents of hiding silo change
            this.Parent.EntityChanged(this.ContainingWall, EntityChangeType.LabelMessage);

            return this.RemoveFromParentContainer();
        }
        #endregion
        #region IWoodWallMember Members
        /// <summary>
        /// Gets the parent Wood Wall that contains this framing member.
        /// </summary>
        public IInteractiveWoodWall ContainingWall
        {
            // This assumes Parent implements IExternalWoodWallComponent. Any other parent makes
            // the cast null, and the member access then throws.
            get { return ((this.Parent as IExternalWoodWallComponent).ContainingWall); }
        }
        #endregion

        #region IExternalWoodWallPart Members

        /// <summary>
        /// Creates a copy of the external enclosure member and returns a new instance of it.
        /// </summary>
        /// <returns>
        /// A copy of the <see cref="IExternalWoodWallMember"/>.
        /// </returns>
        public IExternalWoodWallMember CreateCopy()
        {
            return new Holdown(this);
        }

        /// <summary>
        /// Gets a clone of the properties that belong to this holdown, not the real ones as SetDisplayableProperties is used for that.
        /// </summary>
        /// <returns>The properties that belong to this member, internal for use in undo, DO NOT MODIFY.</returns>
        public LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties()
        {
            return new DisplayHoldownProperties(this.Properties);
        }

        /// <summary>
        /// Replaces this members properties with the properties given
        /// </summary>
        /// <param name="propertiesToApply">The properties that this member should get, internal for use in undo, DO NOT MODIFY.</param>
        public void SetDisplayProperties(LormeNix.DisplayProperties.DisplayPropertiesBase propertiesToApply)
        {
            if (propertiesToApply is DisplayHoldownProperties displayHoldownProperties)
            {
                this.Properties = displayHoldownProperties.ContainedProperties;
                // Both labels must exist here. Their text follows the newly selected material
                // name.
                Label.Text = this.Properties.HoldownMaterialList.SelectedMaterialName;
                EntityChanged(Label, EntityChangeType.LabelMessage);

                ElevationLabel.Text = this.Properties.HoldownMaterialList.SelectedMaterialName;
                EntityChanged(ElevationLabel, EntityChangeType.LabelMessage);

                // The material sets the elevation height and thickness, so the elevation label is
                // re-placed after the properties change.
                var locationLabel = this.GetDefaultLabelLocation(this.ElevationLabel);
                this.ElevationLabel.SetLocation(locationLabel.Location);

                this.Parent.EntityChanged(this, EntityChangeType.Material);
                // Both this holdown and its parent report a material change, so both redraw and
                // re-cost.
                this.Parent.EntityChanged(this.Parent as IEntity, EntityChangeType.Material);
            }
        }

        /// <summary>
        /// Mirroring the point when wall changes orientation.
        /// Never saw a case on where the hold down is perpendicular horizontally, it's always vertical
        /// since inside and outside.
        /// </summary>
        private void MirrorDirectionPoint()
        {
            LineSeg wallRef = this.DirectionSegment;
            //get the perpendicular line
            LineEq eq = new LineEq(wallRef);
            // Mirroring across the perpendicular through the location point moves the direction
            // point to the opposite side. The location itself does not move.
            LineEq perpendicularEq = eq.Perpendicular(wallRef[0]);

            Transform trans = new Transform();
            trans.Mirror(perpendicularEq);

            _holdownDirection = trans.TransformPoint(wallRef[1]);
        }
        #endregion

        #region IExternalWoodWallMember Members
        /// <summary>
        /// Gets a 2D collision polygon that defines the area occupied by this member.
        /// </summary>
        public PolygonN RegionPolygon
        {
            get
            {
                var location = ContainingWall.PlanViewTransformer.Reverse(this.Location);
                var direction = ContainingWall.PlanViewTransformer.Reverse(this.Direction);

                var wallReference = location.Point2D();
                var wallDirection = direction.Point2D();
                var sign = wallReference.Sign(wallDirection);

                var material = HoldownMaterial;

                var x = wallReference.X;
                // The clearance polygon spans the full wall height, from the bottom plate to the
                // top plate, in wall-local X.
                var width = MinimumClearance;
                var wallTop = this.ContainingWall.GetTopPlateHeight() ;
                var wallBottom = this.ContainingWall.GetBottomPlateHeight();

                return new PolygonN(new[]
                                          {
                                              new FPoint(x, wallBottom),
                                              new FPoint(x, wallTop),
                                              new FPoint(x + (width*sign), wallTop),
                                              new FPoint(x + (width*sign), wallBottom)
                                          });
            }
        }

        #endregion

        /// <summary>
        /// Gets the first location of the holdown entity.
        /// </summary>
        public Point3D Location
        {
            get { return new Point3D(_holdownLocation, HoldownLocationZ); }
        }

        /// <summary>
        /// Gets the second location of the holdown entity.
        /// </summary>
        public Point3D Direction
        {
            get { return new Point3D(_holdownDirection, HoldownLocationZ); }
        }

        /// <summary>
        /// Gets a 2D collision polygon that defines the holdown area of this member.
        /// </summary>
        public PolygonN HoldownRegionPolygon
        {
            get
            {
                var location = this.ContainingWall.PlanViewTransformer.Reverse(this.Location);
                var direction = this.ContainingWall.PlanViewTransformer.Reverse(this.Direction);

                var wallReference = location.Point2D();
                var wallDirection = direction.Point2D();
                var sign = wallReference.Sign(wallDirection);

                var x = wallReference.X;
                var width = MinimumClearance;
                var materialHeight = Units.TolTwelveInchToInternal;

                if (HoldownMaterial.SelectedInventoryMaterial is IHoldown holdownMaterial)
                {
                    materialHeight = holdownMaterial.Height;
                }

                float y = 0F;
                float h = 0F;

                if (Properties.Inverted)
                {
                    // This gives the area the holdown itself occupies. For example, inverted with
                    // the top plate at 96, an offset of 2 and a height of 10 gives y = 84 and h =
                    // 94. Not inverted, with the bottom plate at 1.5, it gives y = 3.5 and h =
                    // 13.5.
                    h = HoldownLocationZ - Properties.VerticalOffset;
                    y = h - materialHeight;
                }
                else
                {
                    y = HoldownLocationZ + Properties.VerticalOffset;
                    h = y + materialHeight;
                }

                return new PolygonN(new[]
                                          {
                                              new FPoint(x, y),
                                              new FPoint(x, h),
                                              new FPoint(x + (width*sign), h),
                                              new FPoint(x + (width*sign), y)
                                          });
            }
        }

        /// <summary>
        /// Gets a reference to the <see cref="NonDesignMaterialSelection"/> object that stores and manages the selected holdown material.
        /// </summary>
        public NonDesignMaterialSelection HoldownMaterial { get { return this.Properties.HoldownMaterialList; } }

        /// <summary>
        /// Gets a reference to the <see cref="VerticalOffset"/> value.
        /// </summary>
        public float VerticalOffset { get { return this.Properties.VerticalOffset; } }

        /// <summary>
        /// Gets a reference to the <see cref="MinimumClearance"/> value.
        /// </summary>
        public float MinimumClearance { get { return (this.Parent as IHoldownExternalComponent).HoldownExternalComponentProperties.MinimumClearance; } }

        /// <summary>
        /// Gets the <see cref="Mask"/> that is turned on to draw this member.
        /// </summary>
        public Mask SwitchMask { get { return Types.MaskDetail(FamilyType.WoodWallExternalComponents,HoldownLineIDs.Holdown); } }

        /// <summary>
        /// Shifts the end points of the holdown in the horizontal direction parallel to the containing wall by the given distance.
        /// </summary>
        /// <param name="distance">The distance to shift in the parallel direction.</param>
        public void ShiftHorizontally(float distance)
        {
            var centerSeg = this.ContainingWall.CenterSegment;

            // Both points are re-placed along the wall centre segment at their distance from its
            // start plus "distance". The points then lie on the centre line.
            var locationShift = centerSeg.StartPoint.Distance(_holdownLocation);
            _holdownLocation = centerSeg.FindPointDistFromEnd(locationShift + distance, 0);

            var directionShift = centerSeg.StartPoint.Distance(this._holdownDirection);
            _holdownDirection = centerSeg.FindPointDistFromEnd(directionShift + distance, 0);

            // The holdown and its parent both report a move before the labels are re-placed, so
            // the labels see the new geometry.
            Parent.EntityChanged(this, EntityChangeType.MoveResize);
            Parent.EntityChanged(Parent as IEntity, EntityChangeType.MoveResize);

            if (this.Label != null)
            {
                this.Label.MoveLocation();
            }

            if (ElevationLabel != null)
            {
                ElevationLabel.MoveLocation();
            }
        }

        /// <summary>
        /// Gets a value indicating if the hold down is inverted.
        /// </summary>
        public bool Inverted { get { return Properties.Inverted; } }

        /// <summary>
        /// Mirrors the wall location, mainly used to when wall is mirrored
        /// </summary>
        public void MirrorHoldown()
        {
            this.MirrorDirectionPoint();
        }
        #endregion

        #region [ITransferableHoldownCandidate Implementation]

        /// <summary>
        /// Gets a value indicating whether the entity should freely position on wall center line.
        /// </summary>
        public bool IsAttached { get { return Properties.Attached; } }

        /// <summary>
        /// Gets a value indicating whether the entity is nailed.
        /// </summary>
        public bool IsNailed { get { return false; } }

        /// <summary>
        /// Gets the containing member, level, job, or file ID of the entity.
        /// </summary>
        public Guid ParentID
        {
            // A parent that is not an IEntity gives Guid.Empty.
            get { return (this.Parent as IEntity)?.ID ?? Guid.Empty; }
        }

        /// <summary>
        /// Gets the selected instance material ID of the entity.
        /// </summary>
        public Guid MaterialID { get { return this.Properties.HoldownMaterialList.SelectedInstanceMaterial.ID; }}
        #endregion

        #region [IEntityMaterial Implementation]
        /// <summary>
        /// Gets the material application category of the entity
        /// </summary>
        public MaterialApplicationCategory MaterialApplicationCategory { get { return MaterialApplicationCategory.FramingConnectors_Holdown; } }

        /// <summary>
        /// Gets the entity material list type for lormenix material list purposes
        /// that is usd to create the consolidated string
        /// </summary>
        public LormeNix.EntityTypes.EntityTypeMember EntityTypeMember { get { return LormeNix.EntityTypes.EntityTypeMember.Holdowns; } }

        /// <summary>
        /// Gets a value indicating whether the entity is fastener only
        /// </summary>
        public bool IsFastenerOnly { get { return false; } }

        /// <summary>
        /// Gets the material data for the entity to use in a Lormenix Material List
        /// </summary>
        /// <returns>Returns the material data for the entity to use in a Lormenix Material List</returns>
        public MemberMaterialData GetMaterialData(Shared.IPropertiesContainer<ICommonJobSettings> propertiesAccessor)       
        {
            ActualQuantityMemberMaterialData md = new ActualQuantityMemberMaterialData
            {
                Quantity = 1,
                fabricationType = this.ContainingWall.WallFabricationType,
                memberCategory = MaterialMemberCategory.Connector,
                materialListType = MaterialEntityType.HoldDown,
                materialSelection = this.Properties.HoldownMaterialList,
                labelText = Label.Text,
            };

            return md;
        }

        #endregion

        #region [ISearchAndViewModelDataProvider Entity Implementation]

        /// <summary>
        /// Gets a list of the supported groups that this entity contributes to.
        /// </summary>
        /// <param name="viewType">The view type for which groups should be returned.</param>
        /// <param name="viewedEntityID">The ID of the entity being viewed.</param>
        /// <returns>An enumerable list of the <see cref="ModelDataGroup"/>s that this entity supports.</returns>
        IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            // The region flag is read once, when the type loads. The Asia Pacific configuration
            // reports an assembly group in place of a connector group, and the material group is
            // always reported.
            if(_isAsiaPacificRegion)
                yield return ModelDataGroup.CONNECTOR_ASSEMBLY;
            else
                yield return ModelDataGroup.CONNECTOR;
                
            yield return ModelDataGroup.Material;
        }
        /// <summary>
        /// Updates the modelData associated with the <see cref="entity"/>.
        /// </summary>
        /// <param name="groupType">The <see cref="ModelDataGroup"/> that owns the model data.</param>
        /// <param name="data">The <see cref="ModelData"/> belonging to the given <see cref="ModelDataGroup"/>.</param>
        void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            if (groupType == ModelDataGroup.Material)
            {
                // Single() throws unless exactly one item of that type is passed in.
                ModelDataMaterial mat = data.Cast<ModelDataMaterial>().Single();
                mat.MbrClassification = new ConnectorClassification(ConnectorMemberTypes.Holddowns, ConnectorCharacteristics.Other);
                return;
            }
            if(groupType == ModelDataGroup.CONNECTOR_ASSEMBLY)
            {
                var d = data.Cast<ModelDataAssembly>().Single();
                d.Type = Shared.DisplayProperties.ConnectorProductType.Holdown;
                d.Manufacturer = Properties.HoldownMaterialList.SelectedInstanceMaterial.Manufacturer.Name; 
                d.Product = Properties.HoldownMaterialList.SelectedInstanceMaterial.ProductName;
                d.DisplayModelState = ModelData.ModelState.None;
                d.ProductFlangeType = ModelData.FlangeType.None;
                d.ProductAttachment = this.Properties.Attached ? ModelData.Attachment.Attached : ModelData.Attachment.Detached;
                // Costing needs ContainingJob to be set. Both the assembly and connector groups
                // fill in cost and price the same way.
                Materials.IProductCosting costing = Properties.GetHoldownCosting(this.ContainingJob.FacilityAccessor);
                d.Cost = costing.Cost;
                d.Price = costing.Price;
            }
            else if (groupType == ModelDataGroup.CONNECTOR)
            {
                var d = data.Cast<ModelDataConnector>().Single();
                d.Type = Shared.DisplayProperties.ConnectorProductType.Holdown.ToString();
                d.Manufacturer = Properties.HoldownMaterialList.SelectedInstanceMaterial.Manufacturer.Name;
                d.Product = Properties.HoldownMaterialList.SelectedInstanceMaterial.ProductName;
                d.DisplayModelState = ModelData.ModelState.None;
                d.ConnectorFlangeType = ModelData.FlangeType.None;
                d.ConnectorAttachment = this.Properties.Attached ? ModelData.Attachment.Attached : ModelData.Attachment.Detached;
                Materials.IProductCosting costing = Properties.GetHoldownCosting(this.ContainingJob.FacilityAccessor);
                d.Cost = costing.Cost;
                d.Price = costing.Price;
            }
        }

        #endregion
     
        #region
        public Materials.MaterialSelectionBase HoldownMaterialSelection => this.Properties.HoldownMaterialList;
        #endregion

        #region
        /// <summary>
        /// gets the masks for the snap target 
        /// </summary>
        public Mask HoldownExcludedFramingRegionMask { get { return Types.MaskDetail(FamilyType.WoodWallExternalComponents, HoldownLineIDs.HoldownExcludedFramingRegion); } }

        /// <summary>
        /// gets the right side location of the holdown.
        /// </summary>
        public float RightSideLocation { get { return this.WallLocalCenterSegY + this.HoldownWidthOffset; } }

        /// <summary>
        /// gets the Left side location of the holdown.
        /// </summary>
        public float LeftSideLocation { get { return this.WallLocalCenterSegY - this.HoldownWidthOffset; } }

        /// <summary>
        /// gets the Containing Local Y location of the containing wall. The plan view of the containing
        /// wall should be the direction segment.
        /// </summary>
        private float WallLocalCenterSegY
        {
            get
            {
                var localPoint = this.ContainingWall.PlanViewTransformer.Reverse(this.ContainingWall.CenterSegment.StartPoint);
                return localPoint.Y;
            }
        }

        /// <summary>
        /// gets the holdowns width offset from the containing wall direction segment or <see cref="WallLocalCenterSegY"/>
        /// </summary>
        private float HoldownWidthOffset
        {
            get
            {
                // This is half the selected inventory material's actual width. It is the same
                // half-width the plan footprint uses.
                return this.Properties.HoldownMaterialList.SelectedInventoryMaterial.ActualWidth / 2;
            }
        }

        /// <summary>
        /// Gets the IWoodWallInterferenceMember.Poly property that describes the interference polygon used when the member
        /// is added and when it is moved within a containing wall and per the  IWoodWallInterferenceMember interface requirement
        /// </summary>
        public PolygonN Poly => HoldownRegionPolygon;
        #endregion

        /// <summary>
        /// True/false - Is this entity Optionable?
        /// </summary>
        public override bool Optionable => true;

        /// <summary>
        /// The string which describes the current change to this entity.
        /// </summary>
        public string ChangedInOption
        {
            get { return this._changedInOption; }
            set { this._changedInOption = value; }
        }

        /// <summary>
        /// The type of change made to this entity.
        /// </summary>
        public OptionChangeType ChangeTypeInOption
        {
            get { return this._changeTypeInOption; }
            set { this._changeTypeInOption = value; }
        }

        private string _changedInOption;
        private OptionChangeType _changeTypeInOption;

        /// <summary>
        /// Gets a new instance of an object that contains the current state of the entity, for use with building Versioned Options.
        /// </summary>
        /// <returns></returns>
        public IOptionModifyState GetEntityState()
        {
            HoldownOptionState optionState = new HoldownOptionState(this);
            // The properties are copied, so later edits to the entity do not change the saved
            // state.
            optionState.Add(new OptionModifyPropertyData(HoldownOptionState.Index.Properties,
                new HoldownProperties(this.Properties)));
            optionState.Add(new OptionModifyData<FPoint>(HoldownOptionState.Index.Location, this._holdownLocation));
            optionState.Add(new OptionModifyData<FPoint>(HoldownOptionState.Index.Direction, this._holdownDirection));

            return optionState;
        }

        /// <summary>
        /// Updates this entity's state with the modifications specified in the new state.  The new state is assumed to be of the correct
        /// type for this entity.  If it is not, the operation will fail.
        /// </summary>
        /// <param name="newState">The new state that the entity should transform to.</param>
        public void ApplyStateModifications(IOptionModifyState newState)
        {
            if (newState is HoldownOptionState)
            {
                OptionModifyPropertyData propertiesState = 
                    newState[HoldownOptionState.Index.Properties] as OptionModifyPropertyData;
                OptionModifyData<FPoint> locationState = 
                    newState[HoldownOptionState.Index.Location] as OptionModifyData<FPoint>;
                OptionModifyData <FPoint> directionState = 
                    newState[HoldownOptionState.Index.Direction] as OptionModifyData<FPoint>;

                // Any entries missing from the state leave those fields as they are. A change is
                // announced only when at least one entry was applied.
                bool fireChanged = propertiesState != null || locationState != null || directionState != null;
                
                if (propertiesState != null)
                {
                    this.Properties = propertiesState.UpdateProperties(this.Properties) as HoldownProperties;
                }
                
                if (locationState != null)
                {
                    this._holdownLocation = locationState.Value;
                }
                
                if (directionState != null)
                {
                    this._holdownDirection = directionState.Value;
                }
                
                if (fireChanged)
                {
                    this.Parent.EntityChanged(this, EntityChangeType.MoveResize);
                }
            }
        }
    }
}
