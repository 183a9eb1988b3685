namespace Daldaren.Entity
{
   using System;
   using System.Collections.Generic;
   using System.Drawing;
   using System.Collections;
   using System.Drawing.Drawing2D;
   using System.Linq;
   using System.Runtime.Serialization;
   using System.Security.Permissions;

   using LormeNix.Persistence.Utilities;
   using LormeNix.Settings;

   using Daldaren;
   using Daldaren.Entity.AutoDimension;
   using Daldaren.Geometry;
   using Daldaren.Interfaces;
   using Daldaren.LocalizedStrings;
   using Daldaren.Serialization;
   using Daldaren.ServiceInterfaces;
   using Daldaren.ServiceInterfaces.AutoDimension;
   using Daldaren.Shared;
   using Daldaren.Shared.DisplayProperties;
   using Daldaren.Shared.DrawingPrimitives;

   [Serializable]
   [TransferableMarkupAttribute]
   public class DimensionEntity : EntityBase, IModify, IGeometricModifyBase, IEntity, ICloneable, ISupportedModes, IEntityID,
                                  ISimpleModify, IDimensionEntity, IDimension, IEntityLabel, IEntityParent, IPersist, ISerializable,
                                  IDraw, ISelectable, IDragDropMove, IDimensionInfo, ICanBeCreatedInSubassemblyTemplate, IComparable,
                                  ISmartMove, IDimensionType, IAttachToLayer, IDragDropMovePoint, IDoubleClickDrag, ILinearEntityLabelEx,
                                  ILinearEntityLabel, IUsedInFindVacantMaterialLabelLocation, IMMDLFormatterPersist, IAllowedInObjectBlock,
                                  IExtraTrussDataEntity, ILabelScalableTextInformation, ISelectableWithOthers, IContainsMultipleLabels
   {
      #region Constants

      // Arrow size, based on a ratio to the text size. 
      private const float offsetArrowRatio             = 0.8f;
      private const float offsetEndRatio               = 1.5f;
      private const float narrowArrowRatio             = 0.8f;
      private const float crossBarRatio                = 0.5f;
      private const float offsetTextSlideRatio         = 0.25f;

      #endregion

      #region Data Members

      private DimensionPropertiesBase      properties;
      private ChalkLineDimensionsContainer parentChalkLineForOptions;
      private LabelSettingCategory?        labelSettingCategory;

      private DimensionType                dimensionType;
      private DimensionFormat              format;
      private DimensionPurpose             purpose = DimensionPurpose.Unknown;

      // Values stored in (internal) inches
      // coordinates - relative to entity ref point
      private Point3D                      startPoint;
      private Point3D                      endPoint;
      private Point3D                      lineLocation;
      private Point3D                      originLocation;
      private Point3D                      labelStartPt;         // where the label was picked.
      private float                        offset;               // distance from wall etc.

      // For automanaging
      private bool                         autoManage;
      private bool                         isInternal;
      private int                          nestLevel;
      private bool                         labelAtEnd;
      private bool                         isHalfDimension;
      private LineSeg                      halfDimSeg;


      private SnapOrientation              orientationSnap;

      private Plane3D                      layoutPlane;

      [NonSerialized]
      private LineSeg                      dimenSeg;              // the dimension line

      [NonSerialized]
      private LineSeg                      leadStartSeg;          // segment from point on entity
      [NonSerialized]
      private LineSeg                      leadEndSeg;            // extension line for other end
      [NonSerialized]
      private LineSeg                      leadStartTail;         // line through end of other ext. line
      [NonSerialized]
      private LineSeg                      leadEndTail;           // tail for other end
      [NonSerialized]
      private LineSeg                      ticStartSeg;           // End point tic segment
      [NonSerialized]
      private LineSeg                      ticEndSeg;             // End point tic segment
      [NonSerialized]
      private float                        angle;
      [NonSerialized]
      private LineSeg                      startArrowSeg1;        // arrow segment
      [NonSerialized]
      private LineSeg                      startArrowSeg2;        // arrow segment
      [NonSerialized]
      private LineSeg                      endArrowSeg1;          // arrow segment
      [NonSerialized]
      private LineSeg                      endArrowSeg2;          // arrow segment
      [NonSerialized]
      private float                        textHeight;            // height of label in world coords
      [NonSerialized]
      private float                        circleRadius;          // Size of circle marking ends
      [NonSerialized]
      private float                        angularDimensionRadius;// The radius of the angular dimension arc
      [NonSerialized]
      private float                        startAng;              // start angle of angular dimension
      [NonSerialized]
      private float                        sweepAng;              // sweep angle of angular dimension
      [NonSerialized]
      private FPoint                       centerArcPoint;        // center arc point for angular dimensions
      private ILabel                       _descriptionLabel;
      private LineSeg                      constrainLabelSeg;     // LineSeg to add to dimension line when calculation label ext up to the dimension.

      [NonSerialized]
      private PointF                       originalLabelLocation; // location of the label at original drawing as found by transform before it adjusted by the dimension.

      private IEnumerable<ILabel>          additionalLabels;
      private ILabel                       label;
      private Guid                         createdFromID;

      [NonSerialized]
      private bool                         wasRotated;

      [NonSerialized]
      private Mask                         dimLineMask = (Mask)0;
      [NonSerialized]
      private Mask                         dimTextMask = (Mask)0;

      private const float labelRatio = 0.95f; //This is use to check if the regular label will fit in the length

      byte IMMDLFormatterPersist.CurrentClassVersion
      {
         // Files written by this class carry version 7; the readers below use the stored version
         // to skip fields that older files do not contain.
         get { return 7; }
      }
      public virtual void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
      {
         // The read order must match PrimitivesOut exactly, field for field, or every value after
         // a mismatch is misread.
         StreamInPrimitives(primitiveTypeReader);
         // Version 0 files have no label setting category in the stream.
         if (fileVersion > 0)
         {
            int tempLabelSettingsCategory = primitiveTypeReader.ReadInt32();
            // A negative value means "no category"; PrimitivesOut writes -1 when the category is
            // unset.
            if (tempLabelSettingsCategory >= 0)
            {
               labelSettingCategory = (LabelSettingCategory)tempLabelSettingsCategory;
            }
            else
            {
               labelSettingCategory = null;
            }
         }

         // Enums are stored as their integer values, so reordering or renumbering these enums
         // changes the meaning of saved files.
         dimensionType         = (DimensionType)             primitiveTypeReader.ReadInt32();
         format                = (DimensionFormat)           primitiveTypeReader.ReadInt32();
         orientationSnap       = (SnapOrientation)           primitiveTypeReader.ReadInt32();
         purpose               = (DimensionPurpose)          primitiveTypeReader.ReadInt32();
         startPoint            = Point3DFromStream(primitiveTypeReader);
         endPoint              = Point3DFromStream(primitiveTypeReader);
         lineLocation          = Point3DFromStream(primitiveTypeReader);
         originLocation        = Point3DFromStream(primitiveTypeReader);
         labelStartPt          = Point3DFromStream(primitiveTypeReader);
         offset                = primitiveTypeReader.ReadSingle();
         autoManage            = primitiveTypeReader.ReadBoolean();
         isInternal            = primitiveTypeReader.ReadBoolean();
         nestLevel             = primitiveTypeReader.ReadInt32();
         labelAtEnd            = primitiveTypeReader.ReadBoolean();
         // The label constraint segment exists only from version 3 on; older files leave it null.
         if (fileVersion >= 3)
         {
            constrainLabelSeg     = LineSegFromStream(primitiveTypeReader);
         }
         createdFromID               = primitiveTypeReader.ReadGuid();
         // The half-dimension flag and its segment exist only from version 4 on.
         if (fileVersion >= 4)
         {
            isHalfDimension       = primitiveTypeReader.ReadBoolean();
            halfDimSeg            = LineSegFromStream(primitiveTypeReader);
         }
      }

      /// <summary>
      /// The indexes here must match the array order returned by FieldsOut, and each later index is
      /// read only when the file version is new enough to contain it.
      /// </summary>
      public virtual void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
      {
         properties              = (DimensionPropertiesBase)savedObjectData[0];
         layoutPlane             = (Plane3D)savedObjectData[1];
         label                   = (ILabel)savedObjectData[2];
         if (fileVersion >= 5)
         {
            DescriptionLabel     = (ILabel)savedObjectData[3];
         }
         if (fileVersion >= 6)
         {
            ParentChalkLineForOptions = (ChalkLineDimensionsContainer)savedObjectData[4];
         }
         if (fileVersion >= 7)
         {
            AdditionalLabels     = (List<ILabel>)savedObjectData[5];
         }
      }

      public virtual IList FieldsOut()
      {
         // This order is the contract with FieldsIn; a new field has to go at the end together
         // with a class version increase.
         return new object[] { properties, layoutPlane, label, DescriptionLabel, ParentChalkLineForOptions, AdditionalLabels };
      }

      public virtual void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
      {
         StreamOutPrimitives(primitiveTypeWriter);

         // -1 marks an unset category, which PrimitivesIn turns back into null.
         int tempLabelSettingsCategory = labelSettingCategory.HasValue ? (int)labelSettingCategory.Value : -1;
         primitiveTypeWriter.Write(tempLabelSettingsCategory);

         primitiveTypeWriter.Write((int)dimensionType);
         primitiveTypeWriter.Write((int)format);
         primitiveTypeWriter.Write((int)orientationSnap);
         primitiveTypeWriter.Write((int)purpose);

         Point3DToStream(startPoint, primitiveTypeWriter);
         Point3DToStream(endPoint, primitiveTypeWriter);
         Point3DToStream(lineLocation, primitiveTypeWriter);
         Point3DToStream(originLocation, primitiveTypeWriter);
         Point3DToStream(labelStartPt, primitiveTypeWriter);

         primitiveTypeWriter.Write(offset);
         primitiveTypeWriter.Write(autoManage);
         primitiveTypeWriter.Write(isInternal);
         primitiveTypeWriter.Write(nestLevel);
         primitiveTypeWriter.Write(labelAtEnd);
         // The current version always writes every field, including those PrimitivesIn reads only
         // for versions 3 and 4 and later.
         LineSegToStream(constrainLabelSeg, primitiveTypeWriter);
         primitiveTypeWriter.Write(createdFromID);
         primitiveTypeWriter.Write(isHalfDimension);
         LineSegToStream(halfDimSeg, primitiveTypeWriter);
      }
      private void Point3DToStream(Point3D pt, MMDLPrimitiveWriter primitiveTypeWriter)
      {
         // A presence flag precedes the coordinates so a null point round-trips as null.
         bool notNull = pt != null;
         primitiveTypeWriter.Write(notNull);
         if (notNull)
         {
            // Four floats are written: X, Y, Z and then the tolerance, in the order
            // Point3DFromStream reads them.
            primitiveTypeWriter.Write(pt.X);
            primitiveTypeWriter.Write(pt.Y);
            primitiveTypeWriter.Write(pt.Z);
            primitiveTypeWriter.Write(pt.Tolerance);
         }
      }

      private Point3D Point3DFromStream(MMDLPrimitiveReader primitiveTypeReader)
      {
         Point3D pt = null;
         bool notNull = primitiveTypeReader.ReadBoolean();
         if (notNull)
         {
            // The constructor arguments are read in the same X, Y, Z, tolerance order that
            // Point3DToStream writes.
            pt = new Point3D(primitiveTypeReader.ReadSingle()
                           , primitiveTypeReader.ReadSingle()
                           , primitiveTypeReader.ReadSingle()
                           , primitiveTypeReader.ReadSingle());
         }
         return pt;
      }

      private static void LineSegToStream(LineSeg seg, MMDLPrimitiveWriter primitiveTypeWriter)
      {
         bool notNull = seg != null;
         primitiveTypeWriter.Write(notNull);
         if (notNull)
         {
            // Only the 2D coordinates are stored; a segment read back has no other data.
            primitiveTypeWriter.Write(seg.StartPoint.X);
            primitiveTypeWriter.Write(seg.StartPoint.Y);
            primitiveTypeWriter.Write(seg.EndPoint.X);
            primitiveTypeWriter.Write(seg.EndPoint.Y);
         }
      }

      private LineSeg LineSegFromStream(MMDLPrimitiveReader primitiveTypeReader)
      {
         LineSeg seg = null;
         bool notNull= primitiveTypeReader.ReadBoolean();
         if (notNull)
         {
            var x0 = primitiveTypeReader.ReadSingle();
            var y0 = primitiveTypeReader.ReadSingle();
            var x1 = primitiveTypeReader.ReadSingle();
            var y1 = primitiveTypeReader.ReadSingle();
            seg = new LineSeg(new FPoint(x0, y0), new FPoint(x1, y1));
         }
         return seg;
      }

      #endregion

      #region Properties

      public DimensionPropertiesBase Properties
      {
         get
         {
            return properties;
         }
         set
         {
            properties = value;
         }
      }

      public ChalkLineDimensionsContainer ParentChalkLineForOptions
      {
         get
         {
            return parentChalkLineForOptions;
         }
         set
         {
            parentChalkLineForOptions = value;
         }
      }

      public bool CalculatedButNeverDrawn
      {
         get { return false; }
      }
      public SnapOrientation OrientationSnap
      {
         get { return orientationSnap; }
         set { orientationSnap = value; }
      }

      public Plane3D LayoutPlane
      {
         get
         {
            // In 3D views the plane is built from the start point, end point and line location and
            // then cached.
            if ((this.ViewTypeCreatedIn & ViewType.Visible3d) != 0)
            {
               if (layoutPlane == null)
               {
                  LineSeg3D dimSeg3D = new LineSeg3D(startPoint, endPoint);
                  // If the line location lies on the start-end line the three points give no
                  // plane; nothing is cached and the XY plane is used, so the next call tries
                  // again.
                  if (!dimSeg3D.IsPointOnEdge(LineLocation, Units.ToleranceDistance))
                  {
                     layoutPlane = new Plane3D(dimSeg3D[0], dimSeg3D[1], LineLocation);
                     return layoutPlane;
                  }
               }
               else
               {
                  return layoutPlane;
               }
            }
            // Fallback plane: normal +Z through the origin, which is the plan plane used by 2D
            // dimensions.
            return new Plane3D(new Vector3D(0.0f, 0.0f, 1.0f), new Point3D());
         }
         set { layoutPlane = value; }
      }

      #endregion

      #region Constructor and Destructor

      /// <summary>
      /// Constructor.
      /// </summary>
      public DimensionEntity()
      {
         startPoint      = new Point3D();
         endPoint        = new Point3D();
         lineLocation    = new Point3D();
         originLocation  = new Point3D();
         labelStartPt    = new Point3D();

         centerArcPoint  = null;

         labelSettingCategory = default(LabelSettingCategory?);
         dimensionType   = DimensionType.Temporary;
         format          = DimensionFormat.Decimal;
         additionalLabels = null;
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      internal DimensionEntity(DimensionEntity that)
         : base(that)
      {
         // Properties are copied before the label is assigned, because the Label setter reads
         // Properties.Angle and Properties.TextAngle.
         this.ViewTypeCreatedIn        = that.ViewTypeCreatedIn;
         this.StartPt                  = that.StartPt;
         this.EndPt                    = that.EndPt;
         this.LineLocation             = that.LineLocation;
         this.LabelStartPt             = that.LabelStartPt;
         this.DimensionType            = that.DimensionType;
         this.DimensionFormat          = that.DimensionFormat;
         this.AutoManage               = that.AutoManage;
         this.IsInternal               = that.IsInternal;
         this.NestLevel                = that.NestLevel;
         this.LabelAtEnd               = that.LabelAtEnd;
         this.Properties               = that.Properties.CopyProperties();
         this.Parent                   = that.Parent;
         this.Purpose                  = that.Purpose;
         this.OrientationSnap          = that.OrientationSnap;
         this.layoutPlane              = that.layoutPlane;
         this.originLocation           = that.originLocation;
         this.dimLineMask              = that.dimLineMask;
         this.dimTextMask              = that.dimTextMask;
         this.labelSettingCategory     = that.labelSettingCategory;
         this.originalLabelLocation    = that.OriginalLabelLocation;
         this.isHalfDimension          = that.IsHalfDimension;
         this.parentChalkLineForOptions = that.parentChalkLineForOptions;
         // The half segment is copied into a new instance so that moving the copy does not move
         // the source.
         if (this.isHalfDimension && that.halfDimSeg != null)
         {
            this.halfDimSeg = new LineSeg(that.halfDimSeg);
         }

         if (that.Label != null)
         {
            this.Label                = that.Label.CreateCopy(this);
            // The text angle is recomputed from the copied label's angle relative to the dimension
            // angle.
            this.Properties.TextAngle = label.TextAngle - this.Properties.Angle;
         }
         else
         {
            this.Label                = null;
         }
         this.constrainLabelSeg       = that.constrainLabelSeg;

         if (that.DescriptionLabel != null)
         {
            this.DescriptionLabel     = that.DescriptionLabel.CreateCopy(this);
         }
         if (that.additionalLabels != null)
         {
            // Each additional label is copied with this entity as its owner, and the copies go
            // into a new list.
            this.AdditionalLabels     = new List<ILabel>(that.AdditionalLabels.Select(x => x.CreateCopy(this)));
         }
         // The segments, arrows and ticks are not serialized or copied, so the layout has to be
         // rebuilt here.
         CalculateLayout(true);
      }
      public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
      {
         if (Properties.DimensionStyle == DimensionStyles.Angle)
         {
            // Angular dimensions constrain the label to a 0.001 x 0.001 segment at its anchor,
            // which keeps the label at that point.
            return new LineSeg(Label.Anchor.X, Label.Anchor.Y, Label.Anchor.X + 0.001f, Label.Anchor.Y + 0.001f, Units.ToleranceDistance);
         }
         else
         {
            return this.DimensionSegment;
         }
      }

      public override string LabelConsolidationCode(IConsolidationCodeSettings settings)
      {
         return String.Empty;
      }

      public override Daldaren.Materials.IMaterial LabelProduct
      {
         get
         {
            return null;
         }
      }

      public override string LabelProductName
      {
         get { return String.Empty; }
      }

      public override MidfixGroupEnum LabelMidfixGroup
      {
         get { return MidfixGroupEnum.DimensionLine; }
      }

      public override float LabelLength(IConsolidationCodeSettings settings)
      {
         // Before the first layout there is no dimension segment, and the length reads as zero.
         if (dimenSeg == null)
         {
            return 0.0f;
         }
         return dimenSeg.Length();
      }

      public override ConsolidationGroupEnum LabelConsolidationGroup
      {
         get { return ConsolidationGroupEnum.Dimension; }
      }

      public override Type LabelSettingsType
      {
         get { return DimensionUtilities.GetDimensionLabelSettingsType(this.DimensionFormat, this.ViewTypeCreatedIn, this.LabelSettingCategory); }
      }

      public virtual bool IsMyLabel( ILabel labelArg)
      {
         return (labelArg == this.label || labelArg == this.DescriptionLabel || (AdditionalLabels != null && (additionalLabels as List<ILabel>).Contains(labelArg)));
      }

      public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
      {
         // Before the first layout there is no segment, and the label defaults to the origin.
         if (this.dimenSeg == null)
         {
            return new LocationLabel(new FPoint(0, 0));
         }
         else if (this.IsOffsetFormat)
         {
            // Offset formats place the label at the segment end; all other formats place it at the
            // midpoint.
            return new LocationLabel(this.dimenSeg.EndPoint);
         }
         else
         {
            return new LocationLabel(this.dimenSeg.MidPoint);
         }
      }

      /// <summary>
      /// Get the application category for this entity
      /// </summary>
      public EntityLabelAppCat LabelApplicationCategory
      {
         get { return EntityLabelAppCat.Dimension; }
      }

      /// <summary>
      /// Gets or sets the point to rotate the arc dimension line about
      /// for horizontal and vertical shifts.
      /// </summary>
      public FPoint CenterArcPoint
      {
         get
         {
            return centerArcPoint;
         }
         set
         {
            centerArcPoint = value;
         }
      }


      /// <summary>
      /// Converts the given 3D point to a 2D point in our local layout plane
      /// </summary>
      /// <param name="pt3D">The 3D point to convert.</param>
      /// <returns>The 2D point in our local plane.</returns>
      private FPoint ConvertTo2D(Point3D pt3D)
      {
         FPoint pt2D = Geometry.GlobalGeometry.TransformTo2D(pt3D, this.LayoutPlane);

         return pt2D;
      }


      /// <summary>
      /// Converts the given 2D point to a 3D point in our local layout plane
      /// </summary>
      /// <param name="pt3D">The 2D point to convert.</param>
      /// <returns>The 3D point in our local plane.</returns>
      private Point3D ConvertTo3D(FPoint pt2D)
      {
         Point3D pt3D = Geometry.GlobalGeometry.TransformTo3D(pt2D, this.LayoutPlane);

         return pt3D;
      }


      /// <summary>
      /// Validates that the current points being used in the layout are
      /// all on the local plane.
      /// </summary>
      [System.Diagnostics.Conditional("DEBUG")]
      private void ValidateLayoutPoints()
      {
         bool isPlanar = true;
         if (!LayoutPlane.IsPointOnPlane(startPoint, Units.ToleranceDistance))
         {
            isPlanar = false;
         }
         if (!LayoutPlane.IsPointOnPlane(endPoint, Units.ToleranceDistance))
         {
            isPlanar = false;
         }
         if (lineLocation != null && !LayoutPlane.IsPointOnPlane(lineLocation, Units.ToleranceDistance))
         {
            isPlanar = false;
         }
         if (labelStartPt != null && !LayoutPlane.IsPointOnPlane(labelStartPt, Units.ToleranceDistance))
         {
            isPlanar = false;
         }
      }


      /// <summary>
      /// Calculate the points used to define the various line segments and positions
      /// used to draw the dimension
      /// </summary>
      /// <param name="updateLabel">Whether to update the label after making sure all our line segs are updated.</param>
      protected virtual void CalculateLineSegments(bool updateLabel)
      {
         // Without properties no layout is made and every segment keeps its previous value, which
         // is null on a new entity.
         if (properties == null)
         {
            return;
         }

         FPoint start2D = ConvertTo2D(startPoint);
         FPoint end2D = ConvertTo2D(endPoint);
         FPoint offset2D = lineLocation != null ? ConvertTo2D(lineLocation) : null;

         FPoint dimStart = start2D;
         FPoint dimEnd = end2D;
         LineEq dimLine = null;
         // Only the Decimal format normalizes the picked points before the style-specific work;
         // the Shifted, Scan and Constant styles normalize again after projecting.
         if (format == DimensionFormat.Decimal)
         {
            //Normalize points for reasons of sort order. (base segment points from the side with "Top" rule)
            this.NormalizePoints(ref dimStart, ref dimEnd);
         }
         
         float sign;
         switch (properties.DimensionStyle)
         {
            case DimensionStyles.Angle:
               dimenSeg                = new LineSeg(dimStart,dimEnd);

               // The arc radius is the 3D distance from the origin to the start point.
               angularDimensionRadius  = (float)Math.Sqrt(originLocation.SqDistance(startPoint));

               LineSeg tempSeg1        = new LineSeg(originLocation.Point2D(), startPoint.Point2D());
               LineSeg tempSeg2        = new LineSeg(originLocation.Point2D(), endPoint.Point2D());
               float startStartEndAng  = tempSeg1.FindAngleToHorizontal();
               float endStartEndAng    = tempSeg2.FindAngleToHorizontal();
               FPoint leadStartStart   = tempSeg1.FindPointDistFromEnd(Properties.ExtOffset, 0);
               FPoint leadEndStart     = tempSeg2.FindPointDistFromEnd(Properties.ExtOffset, 0);

               // calculate the angle of the angular dimension
               LineSeg3D originStart = new LineSeg3D(originLocation, startPoint);
               LineSeg3D originEnd = new LineSeg3D(originLocation, endPoint);
               this.Properties.Angle = originStart.Angle(originEnd);

               // calculate the arc radius, which is the median between the end points
               FPoint arcCenterLocation   = new FPoint(originLocation.X, originLocation.Y);
               // The midpoint of the chord between start and end lies on the bisector through the
               // origin; of the two points where the bisector meets the arc circle, the one nearer
               // this midpoint is the middle of the arc.
               FPoint intersectionPoint   = new FPoint((startPoint.X + endPoint.X) / 2.0f, (startPoint.Y + endPoint.Y) / 2.0f);
               LineEq yLineEq             = new LineEq(originLocation.Point2D(), intersectionPoint);
               float arcRadius            = startPoint.Point2D().Distance(arcCenterLocation);

               // find the points along the line intersecting the circle defined by the center point and the radius of the arc
               FPoint[] yLineCirclePoints;
               yLineEq.IntersectsCircle(arcCenterLocation, arcRadius, out yLineCirclePoints);
               // With fewer than two intersections the method returns after setting dimenSeg and
               // the leads but before the angles, label and markers are computed.
               if (yLineCirclePoints.Length < 2)
               {
                  // should never happen if we've got this far.
                  return;
               }

               // find the center point by getting the closest point to the intersection point.
               centerArcPoint    = (intersectionPoint.DistanceSq(yLineCirclePoints[0]) < intersectionPoint.DistanceSq(yLineCirclePoints[1])) ? yLineCirclePoints[0] : yLineCirclePoints[1];

               this.CalculateSegment(leadStartStart, angularDimensionRadius, startStartEndAng, out leadStartSeg);
               this.CalculateSegment(leadEndStart, angularDimensionRadius, endStartEndAng, out leadEndSeg);

               // The Arc primitive takes degrees, so the radian angles are converted here.
               this.startAng = startStartEndAng * 180.0f / (float)Math.PI;
               this.sweepAng = endStartEndAng * 180.0f / (float)Math.PI - this.startAng;

               // The sweep is wrapped into 0..360: a start of 350 degrees and an end of 10 degrees
               // give -340, which becomes 20.
               if (this.sweepAng < 0)
               {
                  this.sweepAng = 360.0f + this.sweepAng;
               }

               if (label != null)
               {
                  this.UpdateLabel();
                  SizeF txtSize           = this.Label.CalculateWorldTextSize();
                  this.textHeight         = txtSize.Height;
                  this.CreateEndMarkers(this.textHeight, dimStart, dimEnd);
               }
               return;
            case DimensionStyles.Shifted:
            case DimensionStyles.Scan:
            case DimensionStyles.Constant:
               switch (properties.DimensionStyle)
               {
                  case DimensionStyles.Scan:
                     angle = properties.Angle;
                     // Scan angles above 90 degrees and up to 270 degrees inclusive are turned by
                     // 180 degrees so the line reads from the left; 200 degrees becomes 20.
                     if (angle - Math.PI / 2 > 0.001)
                     {
                        if (angle < 3 * Math.PI / 2 || Math.Abs(angle - 3 * Math.PI / 2) < 0.001f)
                        {
                           angle -= (float)Math.PI;
                        }
                     }
                     break;

                  case DimensionStyles.Constant:
                     angle = properties.Angle;
                     // Constant angles strictly between 90 and 270 degrees are turned back by 180
                     // degrees, and those strictly between -90 and -270 degrees forward by 180,
                     // which keeps the angle within -90..90.
                     if (angle > Math.PI / 2 && angle < 3 * Math.PI / 2)
                     {
                        angle -= (float)Math.PI;
                     }
                     else if (angle < -Math.PI / 2 && angle > -3 * Math.PI / 2)
                     {
                        angle += (float)Math.PI;
                     }
                     break;

                  case DimensionStyles.Shifted:
                     // The Shifted style takes its angle from the picked points, in the range
                     // -pi..pi.
                     angle = CalculateAngle(dimStart, dimEnd);
                     break;
               }
               
               dimLine = new LineEq(offset2D, angle);

               // The sign of the start point's side of the line sets the direction in which the
               // line is shifted parallel by the offset.
               sign    = dimLine.Fsign(start2D);
               if (this.offset > 0.0f)
               {
                  float offsetAmt   = sign * -this.offset;
                  dimLine           = dimLine.ParallelDis(offsetAmt);
               }
               
               // Both ends are projected onto the shifted line, so the measured length is the
               // distance along that direction and not the straight distance between the points.
               dimStart = dimLine.Project(dimStart);
               dimEnd = dimLine.Project(dimEnd);

               //Normalize points for reasons of sort order.
               this.NormalizePoints(ref dimStart, ref dimEnd);
               break;
            case DimensionStyles.Basic:
               float tolerance      = Units.ToleranceDistance;

               // These are the minimum and maximum X and Y of the two picked points.
               float start2DX       = (end2D.X < start2D.X) ? end2D.X : start2D.X;
               float end2DX         = (end2D.X < start2D.X) ? start2D.X : end2D.X;
               float start2DY       = (end2D.Y < start2D.Y) ? end2D.Y : start2D.Y;
               float end2DY         = (end2D.Y < start2D.Y) ? start2D.Y : end2D.Y;
               float topOffset      = 0.0f;

               bool verticalLine = false;

               if (this.OrientationSnap == SnapOrientation.Vertical)
               {
                  verticalLine = true;
               }
               else if (this.OrientationSnap == SnapOrientation.Horizontal)
               {
                  verticalLine = false;
               }
               else
               {
                  // With no snap, the dimension is vertical when the points differ in Y and either
                  // the line location lies outside their X span (beyond tolerance) or both points
                  // share one X.
                  verticalLine = (Math.Abs(start2D.Y - end2D.Y) > tolerance && (offset2D.X < start2DX - tolerance || offset2D.X > end2DX + tolerance || Math.Abs(start2D.X - end2D.X) < tolerance));
               }



               if (verticalLine)
               {
                  // Vertical dimensions are pushed by the offset away from the start point in X;
                  // horizontal ones are pushed the same way in Y.
                  sign = offset2D.X < start2D.X ? -1 : 1;
                  topOffset    = this.offset * sign;
                  dimStart     = new FPoint(offset2D.X + topOffset, start2DY);
                  dimEnd       = new FPoint(offset2D.X + topOffset, end2DY);
                  angle        = (float)(Math.PI * 0.5f);
               }
               else
               {
                  sign         = offset2D.Y < start2D.Y ? -1 : 1;
                  topOffset    = this.offset * sign;

                  // IF the dimension is Automanaged and the format is Offset,
                  // then we always want it to be from the start point and the endpoint.

                  if (this.IsOffsetFormat)
                  {
                     // Offset formats keep the picked order of the ends instead of sorting them by
                     // X.
                     dimStart = new FPoint(start2D.X, offset2D.Y + topOffset);
                     dimEnd = new FPoint(end2D.X, offset2D.Y + topOffset);
                  }
                  else
                  {
                     dimStart     = new FPoint(start2DX, offset2D.Y + topOffset);
                     dimEnd       = new FPoint(end2DX, offset2D.Y + topOffset);
                  }

                  angle        = 0.0f;
               }

               dimLine = new LineEq(dimStart, dimEnd);
               break;
         }

         //Change where we rest our offset so it does not build up
         if (this.Offset > 0.0f)
         {
            FPoint projectedPoint = dimLine.Project(offset2D);
            this.LineLocation = this.ConvertTo3D(projectedPoint);
            this.Offset = 0f;
         }

         // The Scan style keeps the user's angle in the properties; the other styles store the
         // computed angle.
         if (properties.DimensionStyle != DimensionStyles.Scan)
         {
            properties.Angle = angle;
         }

         


         dimenSeg = new LineSeg(dimStart, dimEnd);
         if (this.format == DimensionFormat.Decimal)
         {
            //Set enfPoints
            dimenSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
         }
         // SetDirection can swap the ends, so the local ends are read back from the segment.
         dimStart = dimenSeg[0];
         dimEnd = dimenSeg[1];

         LineEq perpendLine = dimLine.Perpendicular(dimStart);
         float dtail = properties.ExtTail;
         // The extension lengths are measured from the picked points to the dimension line, not to
         // its ends.
         float startIntExtLineLen = this.CalculateExtLineLength(dimLine, start2D);
         float endIntExtLineLen = this.CalculateExtLineLength(dimLine, end2D);

         // Whichever picked point lies on the perpendicular through dimStart decides which end
         // each extension line is drawn from.
         if (perpendLine.IsPointOn(start2D, Units.ToleranceDistance))
         {
            LineSeg startExtLineSeg = new LineSeg(dimStart, start2D);
            float startExtAngle = startExtLineSeg.FindAngleToHorizontal();
            LineSeg endExtLineSeg = new LineSeg(dimEnd, end2D);
            float endExtAngle = endExtLineSeg.FindAngleToHorizontal();
            this.CreateExtensionLinesAndTails(dimStart, dimEnd, startExtAngle, endExtAngle, 
               startIntExtLineLen, endIntExtLineLen, dtail);
         }
         else
         {
            LineSeg startExtLineSeg = new LineSeg(dimStart, end2D);
            float startExtAngle = startExtLineSeg.FindAngleToHorizontal();
            LineSeg endExtLineSeg = new LineSeg(dimEnd, start2D);
            float endExtAngle = endExtLineSeg.FindAngleToHorizontal();
            this.CreateExtensionLinesAndTails(dimEnd, dimStart, endExtAngle, startExtAngle, 
               startIntExtLineLen, endIntExtLineLen, dtail);
         }

         // A half dimension is trimmed to the half segment's length from the end farther from it.
         // Example: a segment of 10 and a half segment of 6 give dist 4, so 4 is removed.
         if (this.isHalfDimension && this.halfDimSeg != null && !global::FloatingPointExtensions.IsEqual(this.dimenSeg.Length(), this.halfDimSeg.Length(), Units.ToleranceDistance))
         {
            float dist = this.dimenSeg.Length() - this.halfDimSeg.Length();
            bool halfFromStart = this.dimenSeg.StartPoint.Distance(this.halfDimSeg.StartPoint) < this.dimenSeg.EndPoint.Distance(this.halfDimSeg.EndPoint);
            this.dimenSeg = halfFromStart ? this.dimenSeg.ExtendEndByLength(-dist) : this.dimenSeg.ExtendStartByLength(-dist);
         }

         // The text height is known only once the label exists, so the end markers are rebuilt
         // only when the label is updated.
         if (label != null & updateLabel)
         {
            this.UpdateLabel();
            SizeF txtSize = this.Label.CalculateWorldTextSize();
            this.textHeight = txtSize.Height;
            this.CreateEndMarkers(txtSize.Height, dimStart, dimEnd);
         }
      }


      /// <summary>
      /// Create the extension lines and tails for the given information
      /// </summary>
      /// <param name="startEnd">The 2D start of the segment with entity information</param>
      /// <param name="endEnd">The 2D end of the segment with the entity information</param>
      /// <param name="extLineStartAngle">The 2D angle to draw the start extension line</param>
      /// <param name="extLineEndAngle">The 2D angle to draw the end extension line</param>
      /// <param name="extLineStartLength">The 2D length to draw the start extension line</param>
      /// <param name="extLineEndLength">The 2D length to draw the end extension line</param>
      /// <param name="extTailLength">The 2D length to draw both extension tails</param>
      private void CreateExtensionLinesAndTails(FPoint clickStartEnd, FPoint clickEndEnd,
            float startExtAngle, float endExtAngle, 
            float extLineStartLength, float extLineEndLength, float extTailLength)
      {
         // Each extension line runs from the dimension end along its angle, and its tail runs the
         // other way (angle minus pi).
         this.CalculateSegment(clickStartEnd, extLineStartLength, startExtAngle, out this.leadStartSeg);
         this.CalculateSegment(clickStartEnd, extTailLength, startExtAngle - (float)Math.PI, out this.leadStartTail);

         this.CalculateSegment(clickEndEnd, extLineEndLength, endExtAngle, out this.leadEndSeg);
         this.CalculateSegment(clickEndEnd, extTailLength, endExtAngle - (float)Math.PI, out this.leadEndTail);
      }


      /// <summary>
      /// Calculate a line segment from the given angle and length from a point
      /// </summary>
      /// <param name="pt">The center point of the line segment to calc.</param>
      /// <param name="length">The length of the total line segment</param>
      /// <param name="angle">The angle the line segment is going at.</param>
      /// <param name="segment">the line segment to update</param>
      private void CalculateSegment(FPoint pt, float length, float angle, out LineSeg segment)
      {
         // The segment starts at pt and runs its full length along the angle; pt is one end of the
         // segment, not its centre.
         float xDiff = length * (float)Math.Cos(angle);
         float yDiff = length * (float)Math.Sin(angle);

         segment = new LineSeg(pt, new FPoint(pt.X + xDiff, pt.Y + yDiff));
      }


      /// <summary>
      /// Calculates the the point away from the 'pt' by the length at the given angle.
      /// </summary>
      /// <param name="pt"></param>
      /// <param name="length"></param>
      /// <param name="angle"></param>
      /// <returns></returns>
      private FPoint CalculatePoint(FPoint pt, float length, float angle)
      {
         float xDiff = length * (float)Math.Cos(angle);
         float yDiff = length * (float)Math.Sin(angle);

         return new FPoint( pt.X + xDiff, pt.Y + yDiff);
      }


      /// <summary>
      /// Find the signage for this point to figure out if we are on top
      /// or at the bottom of the given line
      /// </summary>
      /// <param name="line">The line to check.</param>
      /// <param name="pt">The point to check.</param>
      /// <returns>positive if on top, negative if on bottom.</returns>
      private float FindSign(LineEq line, FPoint pt)
      {
         float sign = 0.0f;
         if (line != null && pt != null)
         {
            sign = line.Fsign(pt);
         }
         return sign;
      }


      /// <summary>
      /// Calculate the length the extension line should have for the given parameters
      /// </summary>
      /// <param name="dimLine">The line describing the dimension.</param>
      /// <param name="clickPt">The location clicked.</param>
      /// <returns>the length of the extension line</returns>
      private float CalculateExtLineLength(LineEq dimLine, FPoint clickPt)
      {
         // For Internal offsets the extension line stops ExtOffset short of the picked point,
         // never below zero; a point 12 away with a 0.5 offset gives 11.5. For other offset types
         // the length is just ExtOffset.
         float intLineLength = dimLine.Distance(clickPt);
         float extLength = properties.ExtOffset;

         if (properties.ExtensionOffsetType == ExtensionLineOffsetType.Internal)
         {
            extLength = Math.Max(intLineLength - properties.ExtOffset, 0.0f);
         }

         return extLength;
      }


      /// <summary>
      /// Normalizes the points in their clockwise order.
      /// </summary>
      /// <param name="startPt"></param>
      /// <param name="endPt"></param>
      private void NormalizePoints(ref FPoint startPt, ref FPoint endPt)
      {
         // The points are swapped in place when SetDirection reverses the segment.
         LineSeg tempLine = new LineSeg(startPt, endPt);
         if (tempLine != null)
         {
            tempLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            startPt = tempLine[0];
            endPt = tempLine[1];
         }
      }

      /// <summary>
      /// Create the end markers for the given conditions.
      /// </summary>
      /// <param name="textHeight">The height of the text.</param>
      /// <param name="dimStart">The dimension start point in 2D.</param>
      /// <param name="dimEnd">The dimension end point in 2D.</param>
      private void CreateEndMarkers(float textHeight,
                                    FPoint leadStartPt, FPoint leadEndPt)
      {
         // The arrows are cleared first so that ends with a non-arrow style stay null;
         // DrawEndMarkers draws an end whose arrow is null.
         this.startArrowSeg1     = null;
         this.startArrowSeg2     = null;
         this.endArrowSeg1       = null;
         this.endArrowSeg2       = null;

         this.CreateEndMarkers(textHeight, leadStartPt, leadEndPt, properties.StartEndStyle, true);
         this.CreateEndMarkers(textHeight, leadStartPt, leadEndPt, properties.EndEndStyle, false);
      }


      /// <summary>
      /// Creates the end marker for the line.
      /// </summary>
      /// <param name="textHeight"></param>
      /// <param name="leadStartPt"></param>
      /// <param name="leadEndPt"></param>
      /// <param name="endStyle"></param>
      private void CreateEndMarkers(float textHeight, FPoint leadStartPt, FPoint leadEndPt,
                                 EndStyles endStyle, bool isStart)
      {
         float xSpaceOffset   = 0.0f;
         float ySpaceOffset   = 0.0f;

         switch (endStyle)
         {

            case EndStyles.Tick:
               // create the X along the angle
               float markerPercentage = textHeight * crossBarRatio * properties.MarkerPercentage;

               if (this.Properties.DimensionStyle == DimensionStyles.Angle)
               {
                  // Angular ticks are placed at the picked points on the arc and tilted 45 degrees
                  // from the radial perpendicular, not from the straight dimension angle.
                  LineSeg startRadialSeg = new LineSeg(new FPoint(originLocation.X, originLocation.Y), new FPoint(startPoint.X, startPoint.Y));
                  float startPerpAngle   = startRadialSeg.FindPerpAngleToHorizontal() - (float)(Math.PI / 4.0);
                  xSpaceOffset           = markerPercentage * (float)Math.Sin(startPerpAngle);
                  ySpaceOffset           = markerPercentage * (float)Math.Cos(startPerpAngle);
                  ticStartSeg            = new LineSeg( new FPoint(startPoint.X + xSpaceOffset, startPoint.Y + -ySpaceOffset ),
                                                        new FPoint(startPoint.X + -xSpaceOffset, startPoint.Y + ySpaceOffset));

                  LineSeg endRadialSeg   = new LineSeg(new FPoint(originLocation.X, originLocation.Y), new FPoint(endPoint.X, endPoint.Y));
                  float endPerpAngle     = endRadialSeg.FindPerpAngleToHorizontal()  - (float)(Math.PI / 4.0);
                  xSpaceOffset           = markerPercentage * (float)Math.Sin(endPerpAngle);
                  ySpaceOffset           = markerPercentage * (float)Math.Cos(endPerpAngle);
                  ticEndSeg              = new LineSeg( new FPoint(endPoint.X + xSpaceOffset, endPoint.Y + -ySpaceOffset ),
                                                        new FPoint(endPoint.X + -xSpaceOffset, endPoint.Y + ySpaceOffset));
               }
               else
               {
                  xSpaceOffset = markerPercentage * (float)Math.Sin(this.angle - (float)(Math.PI / 4.0));
                  ySpaceOffset = markerPercentage * (float)Math.Cos(this.angle - (float)(Math.PI / 4.0));

                  if (isStart)
                  {
                     this.ticStartSeg = new LineSeg( new FPoint(leadStartPt.X + xSpaceOffset, leadStartPt.Y + -ySpaceOffset ),
                                                     new FPoint(leadStartPt.X + -xSpaceOffset, leadStartPt.Y + ySpaceOffset));
                  }
                  else
                  {
                     this.ticEndSeg  = new LineSeg( new FPoint(leadEndPt.X + xSpaceOffset, leadEndPt.Y + -ySpaceOffset ),
                                                    new FPoint(leadEndPt.X + -xSpaceOffset, leadEndPt.Y + ySpaceOffset));
                  }
               }
               break;
            case EndStyles.Solid:
            case EndStyles.Open:
            case EndStyles.ClosedSolid:
            case EndStyles.ClosedNotSolid:
               {

                  float startAng = this.angle;
                  float endAng = this.angle + (float)Math.PI;

                  if (this.Properties.DimensionStyle == DimensionStyles.Angle)
                  {
                     LineSeg startRadialSeg = new LineSeg(new FPoint(originLocation.X, originLocation.Y), new FPoint(startPoint.X, startPoint.Y));
                     endAng = startRadialSeg.FindPerpAngleToHorizontal();

                     LineSeg endRadialSeg = new LineSeg(new FPoint(originLocation.X, originLocation.Y), new FPoint(endPoint.X, endPoint.Y));
                     startAng = endRadialSeg.FindPerpAngleToHorizontal();

                     // For angular dimensions the perpendicular angles are swapped when the start
                     // one exceeds 90 degrees.
                     if (endAng > Math.PI / 2)
                     {
                        float temp = startAng;
                        startAng = endAng;
                        endAng = temp;
                     }
                  }

                  if (isStart)
                  {
                     this.CalculateArrowSegments(leadStartPt, leadEndPt, startAng, endStyle,
                                                    out this.startArrowSeg1, out this.startArrowSeg2);
                  }
                  else
                  {
                     this.CalculateArrowSegments(leadEndPt, leadStartPt, endAng, endStyle,
                                                    out this.endArrowSeg1, out this.endArrowSeg2);
                  }
               }
               break;
            case EndStyles.Circle:
               // The radius scales with the text: with a text height of 1 and a marker percentage
               // of 1, a circle has radius 0.15 and a dot 0.05.
               this.circleRadius = 0.15f * properties.MarkerPercentage * textHeight;
               break;
            case EndStyles.Dot:
               this.circleRadius = 0.05f * properties.MarkerPercentage * textHeight;
               break;
         }
      }


      /// <summary>
      /// Find the angle between 2 points
      /// </summary>
      /// <param name="start">The starting point</param>
      /// <param name="end">The ending point</param>
      /// <returns>The angle for the given line.</returns>
      private float CalculateAngle(FPoint start, FPoint end)
      {
         float angle = 0.0f;
         if (end.X == start.X)
         {
            // Vertical lines give +pi/2 or -pi/2; two identical points fall to -pi/2.
            angle = (float)(Math.PI / 2.0) * ((end.Y - start.Y) > 0.0f ? 1 : -1);
         }
         else
         {
            // The atan result is moved into the right half-plane's quadrant, so the result lies in
            // -pi..pi. Example: (0,0) to (-1,1) gives atan(-1) = -pi/4, and since dy > 0 this
            // becomes 3pi/4.
            angle = (float)Math.Atan((end.Y - start.Y) / (end.X - start.X));

            if (angle < 0)
            {
               //We are 3rd or 4th quadrant, so reverse angle
               if (end.Y - start.Y > 0.0f)
               {
                  angle = angle + (float)Math.PI;
               }
            }
            else
            {
               //We are 1st or 2nd quadrant, so reverse angle
               if (end.X - start.X < 0.0f)
               {
                  angle = angle - (float)Math.PI;
               }
            }
         }
         return angle;
      }


      /// <summary>
      /// create the arrow according to the points and the angle given
      /// </summary>
      /// <param name="pt">The location end to draw from.</param>
      /// <param name="angle">The angle to see the arrow at.</param>
      /// <param name="arrowHead1">The first segment in the arrow</param>
      /// <param name="arrowHead2">The second segment in the arrow</param>
      private void CalculateArrowSegments(FPoint pt, FPoint endPt, float angle, EndStyles endStyle,
                                           out LineSeg arrowHeadSeg1, out LineSeg arrowHeadSeg2)
      {
         // Offset formats and the closed styles use the narrow angle and a bar shortened to 0.8
         // times its length; Open keeps the wide angle.
         float arrowSegAngle = properties.ArrowSegmentAngleWide;
         float barHeight = textHeight * properties.MarkerPercentage;
         if (this.IsOffsetFormat)
         {
            arrowSegAngle = properties.ArrowSegmentAngleNarrow;
            barHeight = barHeight * narrowArrowRatio;
         }
         else
         {
            switch (endStyle)
            {
               case EndStyles.Solid:
               case EndStyles.ClosedNotSolid:
               case EndStyles.ClosedSolid:
                  arrowSegAngle = properties.ArrowSegmentAngleNarrow;
                  barHeight = barHeight * narrowArrowRatio;
                  break;
            }
         }
         
         float angle1 = angle - arrowSegAngle;
         float angle2 = angle + arrowSegAngle;

         // Each arrow leg is tried in both directions, and the one nearer endPt is kept, so the
         // head opens back along the dimension line.
         FPoint firstArrowPoint = CalculatePoint(pt, barHeight, angle1);
         FPoint firstSecondArrowPoint = CalculatePoint(pt, -barHeight, angle1);

         if (endPt.DistanceSq(firstArrowPoint) < endPt.DistanceSq(firstSecondArrowPoint))
         {
            arrowHeadSeg1 = new LineSeg(pt, firstArrowPoint);
         }
         else
         {
            arrowHeadSeg1 = new LineSeg(pt, firstSecondArrowPoint);
         }
         
         FPoint secondArrowPoint = CalculatePoint(pt, barHeight, angle2);
         FPoint secondSecondArrowPoint = CalculatePoint(pt, -barHeight, angle2);

         if (endPt.DistanceSq(secondArrowPoint) < endPt.DistanceSq(secondSecondArrowPoint))
         {
            arrowHeadSeg2 = new LineSeg(pt, secondArrowPoint);
         }
         else
         {
            arrowHeadSeg2 = new LineSeg(pt, secondSecondArrowPoint);
         }
      }


      /// <summary>
      /// Determines if this dimension is a dimension chain formatted dimension.
      /// </summary>
      /// <returns>true if it is part of a dimension chain.</returns>
      private bool IsPartOfDimensionChain()
      {
         if (Purpose == DimensionPurpose.DimensionChain || Purpose == DimensionPurpose.DimensionChainSingle ||
             Purpose == DimensionPurpose.DimensionChainSpaceToSpace)
         {
            return true;
         }

         return false;
      }
      #endregion

      #region IDimensionEntity Members

      public DimensionPurpose Purpose
      {
         get
         {
	         return purpose;
         }
         set
         {
	         purpose = value;
         }
      }

      public IDimensionProperties DimensionProps
      {
         get { return this.Properties; }
      }

      /// <summary>
      /// Gets or sets the start point in world coords
      /// </summary>
      public Point3D StartPt
      {
         get
         {
            return startPoint; 
         }
         set
         {
            startPoint = value; 
         }
      }

      /// <summary>
      /// Gets or sets the end point in world coords.
      /// </summary>
      public Point3D EndPt
      {
         get 
         { 
            return endPoint; 
         }
         set
         { 
            endPoint = value; 
         }

      }

      /// <summary>
      /// Gets or sets the origin point of the angular dimension
      /// </summary>
      public Point3D OriginLocation
      {
         get { return originLocation; }
         set { originLocation = value; }
      }

      /// <summary>
      /// Gets or sets the point on the dimension line
      /// </summary>
      public Point3D LineLocation
      {
         get 
         { 
            return lineLocation; 
         }
         set 
         { 
            lineLocation = value; 
         }     
      }

      public float LineLength
      {
         get
         {
            if (dimenSeg == null)
            {
               return 0.0f;
            }
            return dimenSeg.Length();
         }
      }

      public float Angle
      {
         get
         {
            return angle;
         }
         set
         {
            angle = value;
         }
      }

      public LineSeg DimensionSegment
      {
         get
         {
            if (dimenSeg == null)
            {
               CalculateLayout(true);
            }
            return dimenSeg;
         }
      }

      /// <summary>
      /// Gets or sets the label start position in world coords.
      /// </summary>
      public Point3D LabelStartPt
      {
         get 
         {
            // A missing label start falls back to the start point, and that same instance is
            // stored.
            if (labelStartPt == null)
            {
               labelStartPt = StartPt;
            }
            return labelStartPt; 
         }
         set 
         { 
            labelStartPt = value;   
         }
      }


      /// <summary>
      /// Gets or sets the offset from the layout agent.
      /// </summary>
      public float Offset
      {
         get
         {
            return offset;
         }
         set 
         { 
            offset = value; 
         }
      }

      /// <summary>
      /// Gets or sets the value for dimension type.
      /// </summary>
      public DimensionType DimensionType
      {
         get { return dimensionType; }
         set { dimensionType = value; }
      }

      /// <summary>
      /// Determines if the dimension is temporary or not.
      /// </summary>
      /// <returns>true if the dimension is temporary.</returns>
      public bool IsTemporaryDimension
      {
         get { return this.Properties.DimensionType == DimensionType.Temporary; }
      }

      /// <summary>
      /// Determines if the dimension was created from deck beam usage.
      /// </summary>
      /// <returns>true if the dimension is a deck dimension</returns>
      public bool IsDeckingDimension
      {
         get { return this.Purpose == DimensionPurpose.Decking || this.Properties.DimensionType == DimensionType.Deck; }
      }

      public bool IsAngluarDimension
      {
         get { return this.Properties.DimensionStyle == DimensionStyles.Angle; }
      }

      /// <summary>
      /// Gets or sets the dimension format.
      /// </summary>
      public DimensionFormat DimensionFormat
      {
         get { return this.format; }
         set { this.format = value; }
      }
      DimensionFormat IDimensionInfo.Format
      {
         get { return this.format; }
      }
      /// <summary>
      /// Gets or sets the flag for the DimensionEntity to be auto managed by the engine or not.
      /// </summary>
      public bool AutoManage
      {
         get { return this.autoManage; }
         set { this.autoManage = value; }
      }

      public Mask DimLineMask
      {
         get { return dimLineMask; }
         set { dimLineMask = value; }
      }

      public Mask DimTextMask
      {
         get { return dimTextMask; }
         set { dimTextMask = value; }
      }

      /// <summary>
      /// Gets or sets the flag for the DimensionEntity being an internal dimensioning or not.
      /// </summary>
      public bool IsInternal
      {
         get { return this.isInternal; }
         set { this.isInternal = value; }
      }

      /// <summary>
      /// Gets or sets the nesting level for the cross-bars when applicable.
      /// </summary>
      public int NestLevel
      {
         get { return this.nestLevel; }
         set { this.nestLevel = value; }
      }

      /// <summary>
      /// Gets or sets the flag for the DimensionEntity label at the end or not.
      /// </summary>
      public bool LabelAtEnd
      {
         get { return this.labelAtEnd; }
         set { this.labelAtEnd = value; }
      }

      /// <summary>
      /// Gets or sets the half dimension flag.  This flag determines if the dimension is half
      /// of a flip from one side to the other.
      /// </summary>
      public bool IsHalfDimension
      {
         get { return this.isHalfDimension; }
         set { this.isHalfDimension = value; }
      }

      public OptiFont Font
      {
         get { return this.Label == null ? null : this.Label.Font; }
      }

      public bool IsNested
      {
         get { return this.autoManage && this.nestLevel != 0; }
      }

      public ILabel DescriptionLabel
      {
         get
         {
            return this._descriptionLabel;
         }
         set
         {
            this._descriptionLabel = value;
         }
      }
      #endregion

      #region IDimensionEntity Methods

      public virtual void UpdateProperties(DimensionPropertiesBase newProperties)
      {
         if (newProperties == null)
            throw new ArgumentNullException("newProperties");

         // save the old value before assignment
         DimensionStyles oldStyle = this.Properties.DimensionStyle;
         float oldAngle = this.Properties.Angle;
         float oldTextAngle = this.Properties.TextAngle;

         this.Properties = newProperties.CopyProperties();
         CalculateLayout(true);

         // A changed text angle is pushed to the label before the placement is recomputed.
         if (oldTextAngle != this.Properties.TextAngle)
         {
            this.Label.TextAngle = this.Properties.TextAngle;
            UpdateLabelPlacement();
            ResetDescriptionLabelPosition();
         }

         if (oldStyle != this.Properties.DimensionStyle && this.Properties.TextAlignment == DimensionTextAlignment.UserSelected)
         {
            // need to force an update on the label anchor.
            this.Label.UpdateAnchor();
         }

         if (oldAngle != this.Properties.Angle)
         {
            // Rotating the dimension carries the text with it: the new dimension angle is added to
            // the stored text angle.
            this.Properties.TextAngle = GlobalGeometry.NormalizeAngle( this.Properties.TextAngle + this.Properties.Angle);
            this.Label.TextAngle = this.Properties.TextAngle;
            UpdateLabelPlacement();
            ResetDescriptionLabelPosition();
         }
      }

      public virtual bool AutoRotateLabel()
      {
         if (!this.ShouldAutoRotateLabel())
         {
            // When the label is not to be rotated, it is reset to the dimension angle if it was
            // unrotated during a drag or if the style is Shifted.
            if (this.wasRotated || this.Properties.DimensionStyle == DimensionStyles.Shifted)
            {
               // Because we may have unrotated it , set it back to as it was.

               this.Label.TextAngle= GlobalGeometry.NormalizeAngle(this.Properties.Angle);
               this.UpdateLabelPlacement();
            }
            return false;
         }

         // Auto-rotation stands the text at 90 degrees relative to the line.
         this.Properties.TextAngle = Daldaren.Shared.Units.TolNinetyDegreesToInternal;

         CleanupLabelOrientation();
         return true;
      }

      /// <summary>
      /// Makes sure the label text angle orientation is rational
      /// and then Fixes up the image of the label at the new orientation
      /// Defaults to horizontal if too small and not background.
      /// or other rules.
      /// </summary>
      public void CleanupLabelOrientation()
      {
         float fixedupAngle = this.Properties.TextAngle + this.Properties.Angle;
         // A combined angle between 90 and 270 degrees (with tolerance) is turned 180 degrees so
         // the text is not upside down.
         if (fixedupAngle > Daldaren.Shared.Units.TolNinetyDegreesToInternal + Daldaren.Shared.Units.ToleranceAngle &&
            fixedupAngle < Daldaren.Shared.Units.TolTwoHundredSeventyDegreesToInternal + Daldaren.Shared.Units.ToleranceAngle)
         {
            this.Properties.TextAngle += Daldaren.Shared.Units.TolOneHundredEightyDegreesToInternal;
         }

         // Angular labels keep their own angle; only linear labels are set to the combined angle.
         if (this.Properties.DimensionStyle != DimensionStyles.Angle)
         {
            this.Label.TextAngle = GlobalGeometry.NormalizeAngle(this.Properties.TextAngle + this.Properties.Angle);
         }
         UpdateLabelPlacement();

      }

      public LabelSettingCategory? LabelSettingCategory
      {
         get
         {
            return labelSettingCategory;
         }
         set
         {
            labelSettingCategory = value;
         }
      }

      /// <summary>
      /// Determines if the label should be dynamically rotated or not
      /// based on rules for formatting and situation.
      /// </summary>
      /// <returns>true if it should autorotate, false otherwise</returns>
      private bool ShouldAutoRotateLabel()
      {
         if (this.Properties == null || this.Label == null || !this.Properties.TextAutoRotate || !ShouldAutoRotateLabelForFormat(this.DimensionFormat))
         {
            return false;
         }

         if (this.Properties.TextAlignment != DimensionTextAlignment.Centered && this.Properties.TextAlignment != DimensionTextAlignment.Start
          && this.Properties.TextAlignment != DimensionTextAlignment.End)
         {
            // don't autorotate if the normal way is not chosen
            return false;
         }

         if (!Geometry.GlobalGeometry.AreAnglesParallel(this.Properties.TextAngle, 0.0f))
         {
            // don't autorotate if text angle was explicitly set.  This also applies to dimensions that have been
            // overridden through the text override option since they have implied angles.
            return false;
         }

         // Constant-style scan lines always rotate.
         if (this.Properties.IsScanLine && this.Properties.DimensionStyle == DimensionStyles.Constant)
            return true;

         // The label rotates when 95% of the constraint length is shorter than the text: a length
         // of 10 with text 9.6 wide gives 9.5 < 9.6, so it rotates.
         return (LineLengthForRotation * DimensionEntity.labelRatio < label.CalculateWorldTextSize().Width);


      }

      private float LineLengthForRotation
      {
         get
         {
            if (dimenSeg == null)
               return 0.0f;
            return this.ConstrainLabelLine.Length();
         }
      }
      public LineSeg ConstrainLabelLine
      {
         get
         {

            // The getter clips the stored constraint to the dimension segment, stores the clipped
            // copy and notifies the parent when it changed; the parent must be set at that point.
            if (constrainLabelSeg == null) return DimensionSegment;
            FPoint edge0 = DimensionSegment.ConstrainPoint(constrainLabelSeg.StartPoint, true);
            FPoint edge1 = DimensionSegment.ConstrainPoint(constrainLabelSeg.EndPoint, true);
            LineSeg newLineForDimensionLine = new LineSeg(edge0, edge1);
            newLineForDimensionLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            if (newLineForDimensionLine != constrainLabelSeg)
            {
               constrainLabelSeg = newLineForDimensionLine;
               this.Parent.EntityChanged(this, EntityChangeType.LabelMoved);
            }
            return newLineForDimensionLine;
         }
         set
         {
            constrainLabelSeg = value;
         }
      }

      /// <summary>
      /// Determines if a label should be autorotated based on the given formatting.
      /// </summary>
      /// <param name="format">The format to check.</param>
      /// <returns>true if the label should be autorotated</returns>
      private static bool ShouldAutoRotateLabelForFormat(DimensionFormat format)
      {
         switch (format)
         {
            case DimensionFormat.Decimal:
            case DimensionFormat.BarsOutside:
            case DimensionFormat.EndFractionWithBar:
            case DimensionFormat.EndFractionInBoxCenterline:
            case DimensionFormat.EndFractionWithOutBar:
               return true;
            case DimensionFormat.OffsetOutside:
            case DimensionFormat.Arch:
            case DimensionFormat.OffsetInside:
            case DimensionFormat.ArchCenterline:
            case DimensionFormat.DecimalBarsOutside:
            case DimensionFormat.DecimalBarsInside:
            case DimensionFormat.CitySpecific:
            case DimensionFormat.Hundredths:
            case DimensionFormat.EndFractionWithOutBarWithPrefix:
            return false;
         }
         return false;
      }

      #endregion

      /// <summary>
      /// States whether this entity is a bar annotation or not.
      /// </summary>
      public bool IsBarAnnotation
      {
         get
         {
            return DimensionFormat == DimensionFormat.DecimalBarsOutside ||
                   DimensionFormat == DimensionFormat.DecimalBarsInside;
         }
      }

      /// <summary>
      /// Gets or sets the original label location This location is important when showing the label's position in the pick/drag options
      /// when the label is rotated.  When the label is rotated, the method to determine rotation depending if the label drew to a specific 
      /// font contrained space or outside of the constraint.  Since this compairison happens over several rotations (0-360) and angles,
      /// the only way to hold the location at the time of the transform is to imprint it upon the location before the engine can manipulate it.
      /// 
      /// REMEMBER To CLEAR this DATA once the operation is complete.  Setting to PointF() will clear the data.
      /// </summary>
      public PointF OriginalLabelLocation
      {
         get { return originalLabelLocation; }
         set 
         {
               originalLabelLocation = value; 
         }
      }

      /// <summary>
      /// Additional Labels for the DimensionEntity.  Usually used for auto-manage entities and their descriptions.
      /// </summary>
      public IEnumerable<ILabel> AdditionalLabels
      {
         get { return additionalLabels; }
         set { additionalLabels = value; }
      }

      /// <summary>
      /// Adds an additional label to the list.
      /// </summary>
      /// <param name="labelToAdd">The new label to add</param>
      public void AddAddtionalLabel(ILabel labelToAdd)
      {
         if (this.additionalLabels == null)
         {
            this.additionalLabels = new List<ILabel>();
         }
         (this.AdditionalLabels as List<ILabel>).Add(labelToAdd);
      }

      /// <summary>
      /// Removes an additional label from the list
      /// </summary>
      /// <param name="labelToRemove">The label to remove.</param>
      public void RemoveAdditionalLabel(ILabel labelToRemove)
      {
         (this.AdditionalLabels as List<ILabel>).Remove(labelToRemove);
      }

      public IList<ILabel> GetLabelsForView(ViewType view)
      {
         List<ILabel> labels = new List<ILabel>();

         if (this.Label != null)
         {
            labels.Add(this.Label);
         }
         if (this.DescriptionLabel != null)
         {
            labels.Add(this.DescriptionLabel);
         }
         if (additionalLabels != null)
         {
             labels.AddRange(additionalLabels);
         }

         return labels;
      }

      /// <summary>
      /// Gets the labeling template string for the given view.
      /// </summary>
      /// <param name="view">The view to get the template for.</param>
      /// <param name="labelTemplate">The specific template could be blank.</param>
      /// <returns></returns>
      public string GetLabelTemplateForView(ViewType view, string labelTemplate)
      {
         return string.Empty;
      }

      /// <summary>
      /// A property in one of our labels has changed and we may need to update something in response.
      /// </summary>
      /// <param name="oldLabel">The label that was changed.</param>
      /// <param name="newLabelProperties">The changed label properties.</param>
      public void LabelPropertyChanged(ILabel oldLabel, Daldaren.Shared.DisplayProperties.ILabelProperties newLabelProperties)
      {
         List<ILabel> labels = this.GetLabelsForView(ViewType.TwoDimension).ToList();
         foreach (ILabel label in labels)
         {
            if (oldLabel != label)
            {
               this.ResetDescriptionLabelPosition();
            }
         }
      }

      /// <summary>
      /// Resets the position of the label for the given view to a default for this entity.
      /// </summary>
      /// <param name="view">The view to reset the label for.</param>
      public void ResetLabelPositions( ViewType view)
      {
         IList<ILabel> labels = this.GetLabelsForView(view);
         foreach (ILabel label in labels)
         {
            label.MoveLocation();
            this.EntityChanged(label, EntityChangeType.LabelMoved);
         }
         this.ResetDescriptionLabelPosition();
      }

      /// <summary>
      /// Gets the type of the label settings to use for the given label type.
      /// </summary>
      /// <param name="label">The label to use.</param>
      /// <returns>the Type to use for the label</returns>
      public Type LabelSettingsTypeForLabel(ILabel label)
      {
         return this.LabelSettingsType;
      }

      /// <summary>
      /// Prepares the drawn objects for the given view. Primarily meant for
      /// labels to check if they have changed and need to alert their owners
      /// that they will need to redraw in the case the label was not changed/moved..
      /// </summary>
      /// <param name="view">The view to validate and update all cached drawings.</param>
      public void PrepareLabelsForView(ViewType view)
      {

      }

      /// <summary>
      /// Gets if this takes into account the possibility that the labels could have different text
      /// for the same material for the same LabelSettingsType.
      /// </summary>
      public bool LabelsTextCanDiffer
      {
         get { return true; }
      }

      /// <summary>
      /// Checks to see if the entity uses a label settings type of a certain type.
      /// This function is used when settings are changed and we need to rebuild
      /// or recalculate labels.
      /// </summary>
      /// <param name="labelSettingsType"></param>
      /// <returns></returns>
      public bool IsDynamicallyLabelled(Type labelSettingsType)
      {
         return false;
      }


      #region Constructor for deserialization and Serialization Methods

      /// <summary>
      /// Constructor used by the .NET Framework at deserialization time.
      /// </summary>
      /// <param name="info">
      /// The object that holds the serialized object data.
      /// </param>
      /// <param name="context">
      /// The context in which the object was serialized.
      /// </param>
      private DimensionEntity(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataIn(this, info, context);

         // Streams that lack originLocation have style values above Shifted raised by one to match
         // the current numbering.
         if (!info.Contains("originLocation") && this.properties.DimensionStyle > DimensionStyles.Shifted)
         {
            this.properties.DimensionStyle++;
         }

         if (info.Contains("constainLabelSeg"))
         {
            // The key is read under the exact spelling used when it was stored.
            constrainLabelSeg = info.GetValue("constainLabelSeg", typeof(LineSeg)) as LineSeg;
         }
      }


      /// <summary>
      /// Used when serializing (.NET Framework) ... notice the attribute and that we only 
      /// store the library type name and its version number. We  don't store the class name 
      /// at all.
      /// For XML we store the library type name as an attribute because we don't need to
      /// instantiate a single class that is part of the inheritance chain. 
      /// We do not interpret any of this data at this class level for serialization.
      /// </summary>
      /// <param name="info">
      /// The object into which data is stored at serialization time.
      /// </param>
      /// <param name="context">
      /// The context for this serialization event.
      /// </param>
      [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataOut(this, info, context);
      }

      #endregion

      #region Calculate Dimension Segments and Label stuff

      /// <summary>
      /// Calculates the layouts.
      /// </summary>
      public void CalculateLayout(bool resetLabel = true)
      {
         this.CalculateLineSegments(resetLabel);
      }


      /// <summary>
      /// Gets or sets whether the format of the dimension should use parallel extension 
      /// lines or angled outwards.
      /// </summary>
      public bool IsOffsetFormat
      {
         get
         {
            switch (format)
            {
               case DimensionFormat.OffsetOutside:
               case DimensionFormat.OffsetInside:
                  return true;
            }
            return false;
         }
      }

      private bool IsBarFormat
      {
         get
         {
            switch (format)
            {
               case DimensionFormat.BarsOutside:
               case DimensionFormat.EndFractionWithBar:
               case DimensionFormat.EndFractionInBoxCenterline:
               case DimensionFormat.EndFractionWithOutBar:
               case DimensionFormat.DecimalBarsOutside:
               case DimensionFormat.DecimalBarsInside:
               case DimensionFormat.EndFractionWithOutBarWithPrefix:
                  return true;
                  
            }
            return false;
         }
      }

      public void UpdateDimensionSegment(LineSeg updatedSegment)
      {
         // The first call stores the given segment; later calls keep the stored half segment.
         if (this.halfDimSeg == null)
         {
            this.halfDimSeg = updatedSegment;
         }
         // The label is redone only when its anchor is not already at the half segment's midpoint.
         // Label must not be null.
         this.CalculateLineSegments(!this.Label.Anchor.Equal(this.halfDimSeg.MidPoint, Units.ToleranceDistance));
      }
      #endregion

      #region Drawing

      /// <summary>
      /// Returns a drawing buffer containing primitives that are used to draw this entity.
      /// </summary>
      /// <param name="viewType">The view to query for. 2D or 3D</param>
      /// <param name="args">Arguments that are either needed for drawing, table layout for items that do not know
      /// about the view or other needed data.</param>
      /// <returns></returns>
       public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
       {
        return GetDrawingBuffer(viewType, args, false);

      }

      public DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args, bool drawChalkLineDimensions)
      {
         DrawingBuffer dbuff = new DrawingBuffer();

         // Half dimensions draw only when chalk-line dimensions are requested.
         if (CalculatedButNeverDrawn || (isHalfDimension && !drawChalkLineDimensions))
         {
            return dbuff;
         }
         if (viewType == this.ViewTypeCreatedIn)
         {
            GroupPrimitive gp = new GroupPrimitive(ID, Primitive.VisibilityCheckType.Mask);
            // Picked dimensions inside a dimension container take that container's mask for both
            // line and text.
            if (this.properties.DimensionType == DimensionType.Picked && this.Parent != null && !(this.Parent is IScratchPad))
            {
               IDimensionContainer container = base.FindParent(typeof(IDimensionContainer)) as IDimensionContainer;
               if (container != null)
               {
                  this.DimTextMask = this.DimLineMask = container.GetDimensionContainerMask(this.Parent as IEntity);
               }
            }
            if (this.dimenSeg == null)
            {
                  CalculateLayout(true);
            }
            

            if ((viewType & ViewType.Visible3d) != 0)
            {
               this.Draw3D(gp);
            }
            else
            {
               AddDimensionLinePrimitives(viewType, gp);
               this.AddLabelPrimitives(gp, viewType, args);

               // This is a long sort of kludgy way of finding the text string associated
               // with the label. This text string is the only string that needs special
               // attention. Otherwise the label drawer will ruin our rotation.
               GroupPrimitive gp2 = gp.Primitives.Last() as GroupPrimitive;
               if (gp2 != null)
               {
                  foreach (Primitive prim in gp2.Primitives)
                  {
                     TextString text = prim as TextString;
                     if (text != null)
                     {
                        if (this.Properties.DimensionColor != null)
                        {
                           text.ColorLineStyle = this.Properties.DimensionColor.GetColorLineStyleInfo();
                        }
                        text.UnitsType = TextString.OutputUnits.Model;
                     }
                  }
               }

               if (this.Properties.DimensionColor != null)
               {
                  foreach (var p in gp.Primitives)
                  {
                     p.ColorLineStyle = this.Properties.DimensionColor.GetColorLineStyleInfo();
                  }
               }
            }
            


            // The group mask is rebuilt after all children are added, so it covers their masks.
            gp.SetMaskFromPrimitives();
            gp.DrawOrderHint = Primitive.DrawingOrderHint.Last;


            // mark all primitives as non-reportable if we are in the Seals application and this dimension is not auto managed. 
            if (LormeNix.Settings.ApplicationSettings.IsRunningSeals && !this.AutoManage)
            {
               foreach (Primitive prim in gp.Primitives)
               {
                  prim.IsNonReportable = true;
               }
            }

            dbuff.Add(gp);
         }

         return dbuff;
      }
       protected void AddDimensionLinePrimitives(ViewType viewType, GroupPrimitive gp)
       {
          if (IsOffsetFormat)
          {
             this.GetOffsetPrimitives(viewType, gp);
          }
          else if (this.IsBarFormat)
          {
             this.GetBarPrimitives(viewType, gp);
          }
          else
          {
             this.GetDimensionPrimitives(viewType, gp);
          }
       }
      /// <summary>
      /// Gets the primitives for a normal dimension lineseg.
      /// </summary>
      /// <param name="viewType">Type of View</param>
      /// <param name="gp">The group primitive to add the line to.</param>
      private void GetDimensionPrimitives(ViewType viewType,  GroupPrimitive gp)
      {
         Mask lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultDimensionInches);  // line and end markers will be drawn with this
         Mask dimMask = this.DimLineMask;
         // Half dimensions always use the chalk-line mask; otherwise an explicit line mask wins,
         // and the type and purpose only pick a mask when none is set.
         if (this.isHalfDimension)
         {
            dimMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultChalkLine);
            lineMask = dimMask;
         }
         else if (dimMask.IsZero)
         {
            dimMask = lineMask;
            if (this.properties.DimensionType == DimensionType.Temporary)
            {
               dimMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.TempDimensionInches);  // line and end markers will be drawn with this
               lineMask = dimMask;
            }
            else if (this.properties.DimensionType == DimensionType.Deck || this.Purpose == DimensionPurpose.Decking)
            {
               dimMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DeckDimensionInches);  // line and end markers will be drawn with this
               lineMask = dimMask;
            }
            else if (this.Purpose == DimensionPurpose.AutoManaged)
            {
               dimMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedInner);  // line and end markers will be drawn with this
               lineMask = dimMask;
            }
            else if (this.Purpose == DimensionPurpose.DimensionChainSpaceToSpace)
            {
               dimMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterCenterLine);  // line and end markers will be drawn with this
               lineMask = dimMask;
            }
         }
         // Half dimensions never draw extension lines.
         if (properties.ExtsOn && !this.isHalfDimension)
         {
            if (leadStartSeg != null)
            {
               Line prim = new Line(dimMask, leadStartSeg[0], leadStartSeg[1]);
               prim.ColorMask = lineMask;
               prim.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(prim);
            }
            if (leadEndSeg != null)
            {
               Line prim = new Line(dimMask, leadEndSeg[0], leadEndSeg[1]);
               prim.ColorMask = lineMask;
               prim.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(prim);
            }
            if (leadStartTail != null)
            {
               Line prim = new Line(dimMask, leadStartTail[0], leadStartTail[1]);
               prim.ColorMask = lineMask;
               prim.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(prim);
            }
            if (leadEndTail != null)
            {
               Line prim = new Line(dimMask, leadEndTail[0], leadEndTail[1]);
               prim.ColorMask = lineMask;
               prim.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(prim);
            }
         }

         if (properties.DimensionStyle == DimensionStyles.Angle)
         {
            Arc arcDimensionLine = new Arc(dimMask, this.originLocation.Point2D(), this.angularDimensionRadius, this.startAng, this.sweepAng);
            arcDimensionLine.ColorMask = lineMask;
            arcDimensionLine.SnapTypes = Primitive.SnapType.None;
            gp.Primitives.Add(arcDimensionLine);
         }
         else if (DimensionSegment != null)
         {
            Line prim = new Line(dimMask, DimensionSegment[0], DimensionSegment[1]);
            prim.ColorMask = lineMask;
            gp.Primitives.Add(prim);
         }
         
         this.DrawEndMarkers(gp, dimMask, lineMask);
        
      }

      private void DrawEndMarkers(GroupPrimitive gp, Mask lineMask, Mask colorMask)
      {
         // An end is drawn when it has no arrow or its arrow still starts at the current dimension
         // end, so arrows left from an older layout are skipped.
         if (startArrowSeg1 == null || this.StartPoint.Equal(this.startArrowSeg1.StartPoint, Units.ToleranceDistance))
         {
            this.DrawEndMarker(gp, lineMask, colorMask, properties.StartEndStyle, true);
         }
         if (endArrowSeg1 == null || this.EndPoint.Equal(this.endArrowSeg1.StartPoint, Units.ToleranceDistance))
         {
            this.DrawEndMarker(gp, lineMask, colorMask, properties.EndEndStyle, false);
         }
      }

      private void DrawEndMarker(GroupPrimitive gp, Mask lineMask, Mask colorMask, EndStyles endStyle, bool startMarker)
      {
         float startAng = this.angle;
         switch (endStyle)
         {

            case EndStyles.Tick:
               if (startMarker)
               {
                  if (this.ticStartSeg != null)
                  {
                     Line prim = new Line(lineMask, ticStartSeg[0], ticStartSeg[1]);
                     prim.ColorMask = colorMask;
                     prim.SnapTypes = Primitive.SnapType.None;
                     gp.Primitives.Add(prim);
                  }
               }
               else if (this.ticEndSeg != null)
               {
                  Line prim = new Line(lineMask, ticEndSeg[0], ticEndSeg[1]);
                  prim.ColorMask = colorMask;
                  prim.SnapTypes = Primitive.SnapType.None;
                  gp.Primitives.Add(prim);
               }
               break;
            case EndStyles.Solid:
            case EndStyles.Open:
            case EndStyles.ClosedSolid:
            case EndStyles.ClosedNotSolid:
               // NOTE: assumes 2D plan view
               bool drawLeader       = true;
               if (this.Properties.DimensionStyle != DimensionStyles.Angle)
               {
                  // For vertical dimensions the ends are ordered by Y, for all others by X; ends
                  // in reverse order do not draw the leader arrow.
                  if (Math.Abs(startAng - (Math.PI / 2.0f)) < 0.001f || Math.Abs(startAng - (-Math.PI / 2.0f)) < 0.001f)
                  {
                     if (this.startPoint.Y >= this.endPoint.Y)
                     {
                        drawLeader = false;
                     }
                  }
                  else if (this.startPoint.X >= this.endPoint.X)
                  {
                     drawLeader = false;
                  }
               }
               else
               {
                  // Angular dimensions never draw the start arrow through this test and always
                  // draw the end arrow.
                  drawLeader     = startMarker ? false : true;
               }


               if (startMarker)
               {
                  if (drawLeader == false  ||
                      (this.LabelStartPt.X == this.startPoint.X && this.LabelStartPt.Y == this.startPoint.Y) ||
                      this.offset > 0.0f || this.IsBarFormat)
                  {
                     if (endStyle == EndStyles.Open)
                     {
                        if (this.startArrowSeg1 != null)
                        {
                           Line prim = new Line(lineMask, this.startArrowSeg1[0], this.startArrowSeg1[1]);
                           prim.ColorMask = colorMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           gp.Primitives.Add(prim);
                        }
                        if (this.startArrowSeg2 != null)
                        {
                           Line prim = new Line(lineMask, this.startArrowSeg2[0], this.startArrowSeg2[1]);
                           prim.ColorMask = colorMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           gp.Primitives.Add(prim);
                        }
                     }
                     else
                     {
                        // Closed arrows are the two legs joined as a closed quad: the tip, leg
                        // one's end, leg two's end, and the tip again.
                        PointF[] points = new PointF[4];
                        if (points != null && this.startArrowSeg1 != null && this.startArrowSeg2 != null)
                        {
                           points[0] = new PointF(this.startArrowSeg1[0].X, this.startArrowSeg1[0].Y);
                           points[1] = new PointF(this.startArrowSeg1[1].X, this.startArrowSeg1[1].Y);
                           points[2] = new PointF(this.startArrowSeg2[1].X, this.startArrowSeg2[1].Y);
                           points[3] = new PointF(this.startArrowSeg2[0].X, this.startArrowSeg2[0].Y);

                           PolyLine prim = new PolyLine(lineMask, points, true);
                           prim.ColorMask = colorMask;
                           prim.FillMask = lineMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           if (endStyle == EndStyles.ClosedSolid)
                           {
                              prim.DrawSolid = true;
                           }
                           else if (endStyle == EndStyles.ClosedNotSolid)
                           {
                              prim.FillMask = SystemColorMasks.TransparentFill;
                           }
                           gp.Primitives.Add(prim);
                        }
                     }
                  }
               }
               else
               {
                  if (drawLeader == true  ||
                      (this.LabelStartPt.X == this.startPoint.X && this.LabelStartPt.Y == this.startPoint.Y) ||
                      this.offset > 0.0f || this.IsBarFormat)
                  {
                     if (endStyle == EndStyles.Open)
                     {
                        if (this.endArrowSeg1 != null)
                        {
                           Line prim = new Line(lineMask, this.endArrowSeg1[0], this.endArrowSeg1[1]);
                           prim.ColorMask = colorMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           gp.Primitives.Add(prim);
                        }
                        if (this.endArrowSeg2 != null)
                        {
                           Line prim = new Line(lineMask, this.endArrowSeg2[0], this.endArrowSeg2[1]);
                           prim.ColorMask = colorMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           gp.Primitives.Add(prim);
                        }
                     }
                     else
                     {
                        PointF[] points = new PointF[4];
                        if (points != null && this.endArrowSeg1 != null && this.endArrowSeg2 != null)
                        {
                           points[0] = new PointF(this.endArrowSeg1[0].X, this.endArrowSeg1[0].Y);
                           points[1] = new PointF(this.endArrowSeg1[1].X, this.endArrowSeg1[1].Y);
                           points[2] = new PointF(this.endArrowSeg2[1].X, this.endArrowSeg2[1].Y);
                           points[3] = new PointF(this.endArrowSeg2[0].X, this.endArrowSeg2[0].Y);

                           PolyLine prim = new PolyLine(lineMask, points, true);
                           prim.ColorMask = colorMask;
                           prim.FillMask = lineMask;
                           prim.SnapTypes = Primitive.SnapType.None;
                           if (endStyle == EndStyles.ClosedSolid)
                           {
                              prim.DrawSolid = true;
                           }
                           else if (endStyle == EndStyles.ClosedNotSolid)
                           {
                              prim.FillMask = SystemColorMasks.TransparentFill;
                           }
                           gp.Primitives.Add(prim);
                        }
                     }
                  }
               }
               break;
            case EndStyles.Dot:
            case EndStyles.Circle:
               // Circles and dots are drawn only once the marker setup has given them a radius
               // above zero.
               if (circleRadius > 0.0f)
               {
                  if (startMarker)
                  {
                     // FEATURE: perhaps do tube diameter with option to use font diameter if tube not null.  
                     // This way the visibility of the marker grows or shrinks with the text size, but falls 
                     // back to tube diameter for really small settings.
                     Circle prim = new Circle(lineMask, DimensionSegment[0], circleRadius);
                     if (endStyle == EndStyles.Dot)
                     {
                        prim.FillMask = lineMask;
                     }
                     prim.ColorMask = colorMask;
                     prim.SnapTypes = Primitive.SnapType.None;
                     gp.Primitives.Add(prim);
                  }
                  else
                  {
                     Circle prim = new Circle(lineMask, DimensionSegment[1], circleRadius);
                     if (endStyle == EndStyles.Dot)
                     {
                        prim.FillMask = lineMask;
                     }
                     prim.ColorMask = colorMask;
                     prim.SnapTypes = Primitive.SnapType.None;
                     gp.Primitives.Add(prim);
                  }
               }

             break;
         }
      }


      /// <summary>
      /// Gets the primitives for an offset formatted dimension lineseg.
      /// </summary>
      /// <param name="viewType">Type of View</param>
      /// <param name="gp">The group primitive to add the to.</param>
      private void GetOffsetPrimitives(ViewType viewType,  GroupPrimitive gp)
      {
         Mask lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultDimensionInches);  // line and end markers will be drawn with this
         Mask dimMask = DimLineMask;
         if (dimMask.IsZero)
         {
            dimMask = lineMask;
         }

         // Offset formats need the label for sizing, so Label must not be null here.
         SizeF sizeVec   = Label.CalculateWorldTextSize();
         textHeight      = sizeVec.Height;
         float width     = sizeVec.Width;

         LineEq dimEq = new LineEq(this.DimensionSegment);

         float endMarkLength;
         float arrowHeight;
         if (this.format == DimensionFormat.OffsetInside)
         {
            // OffsetInside marks the end with the text width and a short 0.2 crossbar, and draws a
            // line from the picked end point to the dimension end.
            endMarkLength = width;
            arrowHeight = textHeight * 0.2f;

            // Find the end of the inner segment to draw the entity point from
            FPoint adjustPt = ConvertTo2D(endPoint);

            Line line2 = new Line(dimMask, adjustPt, DimensionSegment[1]);
            line2.ColorMask = lineMask;
            gp.Primitives.Add(line2);
         }
         else
         {
            endMarkLength = textHeight * offsetEndRatio;
            arrowHeight = textHeight * crossBarRatio;
         }

         // The end mark never runs past the dimension segment.
         endMarkLength = Math.Min(endMarkLength, this.DimensionSegment.Length());

         // (B, -A) and (A, B) from the line coefficients give the two directions used for the end
         // mark and the crossbar at the far end.
         LineSeg dimMarkSeg = new LineSeg(DimensionSegment[1].Translation(endMarkLength * dimEq.B, -endMarkLength * dimEq.A), DimensionSegment[1]);
         Line line3 = new Line(dimMask, dimMarkSeg[0], dimMarkSeg[1]);
         line3.ColorMask = lineMask;
         gp.Primitives.Add(line3);

         LineSeg arrowHeadSeg = new LineSeg(DimensionSegment[1].Translation(arrowHeight * dimEq.A, arrowHeight * dimEq.B),
                                            DimensionSegment[1].Translation(-arrowHeight * dimEq.A,-arrowHeight * dimEq.B));
         Line line4 = new Line(dimMask, arrowHeadSeg[0], arrowHeadSeg[1]);
         line4.ColorMask = lineMask;
         gp.Primitives.Add(line4);

         // The arrow at the far end points back along the line, at the dimension angle plus pi.
         this.CalculateArrowSegments(DimensionSegment[1], this.DimensionSegment[0], angle + (float)Math.PI, properties.EndEndStyle,
                                     out this.endArrowSeg1, out this.endArrowSeg2);

         if (this.endArrowSeg2 != null)
         {
            PointF[] points = new PointF[] { new PointF(this.endArrowSeg1[0].X, this.endArrowSeg1[0].Y), 
                                             new PointF(this.endArrowSeg1[1].X, this.endArrowSeg1[1].Y), 
                                             new PointF(this.endArrowSeg2[1].X, this.endArrowSeg2[1].Y), 
                                             new PointF(this.endArrowSeg2[0].X, this.endArrowSeg2[0].Y) };

            PolyLine prim = new PolyLine(dimMask, points, true);
            prim.FillMask = dimMask;
            prim.SnapTypes = Primitive.SnapType.None;
            prim.ColorMask = lineMask;
            gp.Primitives.Add(prim);
         }
      }


      /// <summary>
      /// Gets the primitives for a normal dimension lineseg.
      /// </summary>
      /// <param name="viewType">Type of View</param>
      /// <param name="gp">The group primitive to add the line to.</param>
      private void GetBarPrimitives(ViewType viewType,  GroupPrimitive gp)
      {
         // Bar annotations draw no line or bars here.
         if (label != null && !IsBarAnnotation)
         {
            SizeF txtSize = Label.CalculateWorldTextSize();
            textHeight = txtSize.Height;
            LineEq dimEq = new LineEq(this.DimensionSegment);

            Mask lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultDimensionInches);
            if (this.properties.DimensionType == DimensionType.Deck || this.Purpose == DimensionPurpose.Decking)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DeckDimensionInches);  // line and end markers will be drawn with this
            }
            else if (this.Purpose == DimensionPurpose.AutoManaged)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedInner);  // line and end markers will be drawn with this
            }
            else if (this.Purpose == DimensionPurpose.DimensionChainSpaceToSpace)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterCenterLine);  // line and end markers will be drawn with this
            }

            Mask dimMask = DimLineMask;
            if (dimMask.IsZero)
            {
               dimMask = lineMask;
            }

            // Finally we are ready to add it into the drawing primitives.
            Line prim = new Line(dimMask, DimensionSegment[0], DimensionSegment[1]);
            prim.ColorMask = lineMask;
            gp.Primitives.Add(prim);

            // EndFractionWithBar drops the start bar, EndFractionInBoxCenterline drops the end
            // bar, and EndFractionWithOutBar drops both.
            bool topBarOnly       = (this.DimensionFormat == DimensionFormat.EndFractionWithBar || this.DimensionFormat == DimensionFormat.EndFractionWithOutBar);
            bool bottomBarOnly    = (this.DimensionFormat == DimensionFormat.EndFractionInBoxCenterline || this.DimensionFormat == DimensionFormat.EndFractionWithOutBar);
            float barHeight       = textHeight * crossBarRatio;

            if (topBarOnly == false)
            {
               LineSeg arrowHeadSeg1 = new LineSeg(DimensionSegment[0].Translation(barHeight * dimEq.A, barHeight * dimEq.B),
                                                   DimensionSegment[0].Translation(-barHeight * dimEq.A, -barHeight * dimEq.B));
               Line line1 = new Line(dimMask, arrowHeadSeg1[0], arrowHeadSeg1[1]);
               line1.ColorMask = lineMask;
               line1.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(line1);
            }
      
            if (bottomBarOnly == false)
            {
               LineSeg arrowHeadSeg2 = new LineSeg(DimensionSegment[1].Translation(barHeight * dimEq.A, barHeight * dimEq.B),
                                                   DimensionSegment[1].Translation(-barHeight * dimEq.A, -barHeight * dimEq.B));
               Line line2 = new Line(dimMask, arrowHeadSeg2[0], arrowHeadSeg2[1]);
               line2.ColorMask = lineMask;
               line2.SnapTypes = Primitive.SnapType.None;
               gp.Primitives.Add(line2);
            }

            // End Markers for larger letter heights
            this.DrawEndMarkers(gp, dimMask, lineMask);

         }
      }

      #endregion Drawing

      #region Drawing

       private void Draw3D(GroupPrimitive gp)
       {
          DimensionLineID dimLineID = (this.Properties.DimensionType == DimensionType.Temporary) ? DimensionLineID.TempDimensionInches : DimensionLineID.DefaultDimensionInches;
          var maskEnum = Types.MaskDetail(FamilyType.Dimension, dimLineID);

          // convert to 3D coordinates.
          LineSeg3D dimenSeg3D, leadStartSeg3D, leadEndSeg3D, leadStartTail3D, leadEndTail3D, ticStartSeg3D, ticEndSeg3D,
                    startArrowSeg13D, startArrowSeg23D, endArrowSeg13D, endArrowSeg23D;
          GetLineSegments3D(out dimenSeg3D, out leadStartSeg3D, out leadEndSeg3D, out leadStartTail3D, out leadEndTail3D,
                            out ticStartSeg3D, out ticEndSeg3D, out startArrowSeg13D, out startArrowSeg23D, out endArrowSeg13D,
                            out endArrowSeg23D);

          // allow for Seals-transfer to work, and also avoid err due to degenerate plane determined from the this.LayoutPlane, above
          // which sometimes occurs with border title block lines.
          if (dimenSeg3D == null || dimenSeg3D.Length() < Units.ToleranceDistance)
             return;

          // we need to calculate the tube diameter from the font size or at least a bounding polygon around the
          // view geometry, so we draw the label text first.
          Polygon3DImmutable labelPoly;
          this.Label.Draw3D(gp, dimenSeg3D, this.LayoutPlane, out labelPoly);
          // tube diameter is 1/2" text spacing so to speak
          float cylDiam      = Units.TolInchToInternal * 0.5f;
          uint  cylNumSides  = 6;
          bool  drawCapped   = false;
          
          Polygon3DFactoryFlags flags = Polygon3DFactoryFlags.CreateLeftSide | Polygon3DFactoryFlags.CreateRightSide |
                                        Polygon3DFactoryFlags.CreateEnds;
          if (this.Properties.ExtsOn)
          {
             if (leadStartSeg3D != null && leadStartSeg3D.Length() > Units.ToleranceDistance)
             {
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(leadStartSeg3D[0], leadStartSeg3D[1],
                                                                           cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
                }
             }
             if (leadEndSeg3D != null && leadEndSeg3D.Length() > Units.ToleranceDistance)
            {
               foreach (var p in Polygon3DFactory.CreateCylinderPolygons(leadEndSeg3D[0], leadEndSeg3D[1],
                                                                         cylDiam, cylDiam, cylNumSides, 0.0f, flags))
               {
                  gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
               }
             }
             if (leadStartTail3D != null && leadStartTail3D.Length() > Units.ToleranceDistance)
             {
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(leadStartTail3D[0], leadStartTail3D[1],
                                                                          cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
                }
             }
             if (leadEndTail3D != null && leadEndTail3D.Length() > Units.ToleranceDistance)
             {
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(leadEndTail3D[0], leadEndTail3D[1],
                                                                          cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
                }
             }
          }

         LineSeg3D startExtLeadSeg3D = new LineSeg3D(dimenSeg3D[0], dimenSeg3D.MidPoint);
         LineSeg3D endExtLeadSeg3D   = new LineSeg3D(dimenSeg3D[1], dimenSeg3D.MidPoint);

         PolygonN polyLabel   = GlobalGeometry.TransformTo2D(labelPoly);
         // The dimension tubes stop short of the middle to leave a gap for the label: half of the
         // label extent plus 4 inches on each side.
         float labelDiff      = Daldaren.Shared.Units.TolInchToInternal * 4.0f;
         if (dimenSeg3D.IsVertical())
         {
            // Vertical dimensions use the smaller label extent; all others use the larger.
            float temp         = (Math.Min((polyLabel.Top()-polyLabel.Bottom()),(polyLabel.Right()-polyLabel.Left())) + labelDiff)*0.5f;
            // shorten the leads upto center of label
            startExtLeadSeg3D.Extend(-temp);
            endExtLeadSeg3D.Extend(-temp);
         }
         else
         {
             float temp = (Math.Max((polyLabel.Top() - polyLabel.Bottom()), (polyLabel.Right() - polyLabel.Left())) + labelDiff)*0.5f;
             // shorten the leads upto center of label
             startExtLeadSeg3D.Extend(-temp);
             endExtLeadSeg3D.Extend(-temp);
         }

         foreach (var p in Polygon3DFactory.CreateCylinderPolygons(startExtLeadSeg3D[0], startExtLeadSeg3D[1],
                                                                   cylDiam, cylDiam, cylNumSides, 0.0f, flags))
         {
            gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
         }
         foreach (var p in Polygon3DFactory.CreateCylinderPolygons(endExtLeadSeg3D[0], endExtLeadSeg3D[1],
                                                                   cylDiam, cylDiam, cylNumSides, 0.0f, flags))
         {
            gp.Primitives.Add(new Polygon3D(p, maskEnum, maskEnum, drawCapped));
         }

          // start end
          this.DrawEndMarker3D(gp, maskEnum, this.Properties.StartEndStyle, dimenSeg3D[0], dimenSeg3D, ticStartSeg3D,
                               startArrowSeg13D, startArrowSeg23D, drawCapped, cylDiam, cylNumSides);

          // end end
          this.DrawEndMarker3D(gp, maskEnum, this.Properties.EndEndStyle, dimenSeg3D[1], dimenSeg3D, ticEndSeg3D,
                               endArrowSeg13D, endArrowSeg23D, drawCapped, cylDiam, cylNumSides);
       }

       private void DrawEndMarker3D(GroupPrimitive gp, Mask mask, EndStyles style, Point3D loc, LineSeg3D dimenSeg3D, LineSeg3D ticSeg, 
                                    LineSeg3D arrowSeg1, LineSeg3D arrowSeg2, bool drawOutlines, float cylDiam, uint cylNumSides)
       {
          Polygon3DFactoryFlags flags = Polygon3DFactoryFlags.CreateLeftSide | Polygon3DFactoryFlags.CreateRightSide | Polygon3DFactoryFlags.CreateEnds;
          switch (style)
          {
             case EndStyles.Tick:
                // A Tick end needs its tick segment and an arrow end needs both arrow segments;
                // the layout creates them only for the style in use.
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(ticSeg[0], ticSeg[1], cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, mask, mask, drawOutlines));
                }
                break;
             case EndStyles.Solid:
             case EndStyles.ClosedSolid:
             case EndStyles.ClosedNotSolid:
                // The 3D arrow is a triangle made of leg one's end, the tip and leg two's end; if
                // the points are collinear the polygon may not be created, and nothing is drawn.
                Point3DArray pointArray = new Point3DArray(new Point3D[] { arrowSeg1[1], arrowSeg1[0], arrowSeg2[1] });
                pointArray.RemoveCollinearPoints(Units.ToleranceDistance, 0.0f);
                Polygon3DImmutable poly = Polygon3DImmutable.Create(pointArray, true);
                if (poly != null)
                {
                   Polygon3D arrowPoly = new Polygon3D(poly, mask, mask, drawOutlines);
                   gp.Primitives.Add(arrowPoly);
                }
                break;
             case EndStyles.Open:
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(arrowSeg1[0], arrowSeg1[1], cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, mask, mask, drawOutlines));
                }
                foreach (var p in Polygon3DFactory.CreateCylinderPolygons(arrowSeg2[0], arrowSeg2[1], cylDiam, cylDiam, cylNumSides, 0.0f, flags))
                {
                   gp.Primitives.Add(new Polygon3D(p, mask, mask, drawOutlines));
                }
                break;
             case EndStyles.Dot:
             case EndStyles.Circle:
                if (this.circleRadius > Units.ToleranceDistance)
                {
                    // draw a sphere or flat disc depending on value of circleRadius (too small to see a sphere at 1.5" tube size
                   int numEdges = 36; // default
                   // The disc lies in the layout plane for vertical dimensions and in the vertical
                   // plane through the segment otherwise.
                   Plane3D plane = (dimenSeg3D.IsVertical()) ? this.LayoutPlane : dimenSeg3D.VerticalPlane();
                   Color drawColor = RuntimeDrawingDataManager.GetMaskColor(mask);
                   Color fillColor = (style == EndStyles.Dot) ? drawColor : Color.Transparent;
                   Polygon3DImmutable ticPoly = Polygon3DFactory.CreateEllipsePolygon(loc, plane, circleRadius * 2.0f , circleRadius * 2.0f, (uint)numEdges);
                   if (ticPoly != null)
                   {
                      Polygon3D cp = new Polygon3D(ticPoly, mask, mask, (style == EndStyles.Circle));
                      cp.ColorLineStyle = new ColorLineStyleInfo(fillColor, drawColor, 1.0f, 2.0f, null);
                      cp.SnapTypes = Primitive.SnapType.None;
                      gp.Primitives.Add(cp);
                   }
                }
                break;
          }
       }

       private void GetLineSegments3D(out LineSeg3D dimenSeg3D, out LineSeg3D leadStartSeg3D, out LineSeg3D leadEndSeg3D,
                                      out LineSeg3D leadStartTail3D, out LineSeg3D leadEndTail3D,
                                      out LineSeg3D ticStartSeg3D, out LineSeg3D ticEndSeg3D,
                                      out LineSeg3D startArrowSeg13D, out LineSeg3D startArrowSeg23D,
                                      out LineSeg3D endArrowSeg13D, out LineSeg3D endArrowSeg23D)
       {
          // convert to 3D coordinates.
          Plane3D plane = this.LayoutPlane;
          dimenSeg3D       = GlobalGeometry.TransformTo3D(this.DimensionSegment, plane);
          leadStartSeg3D   = (this.leadStartSeg != null) ? GlobalGeometry.TransformTo3D(this.leadStartSeg, plane) : null;
          leadEndSeg3D     = (this.leadEndSeg != null) ? GlobalGeometry.TransformTo3D(this.leadEndSeg, plane) : null;
          leadStartTail3D  = (this.leadStartTail != null) ? GlobalGeometry.TransformTo3D(this.leadStartTail, plane) : null;
          leadEndTail3D    = (this.leadEndTail != null) ? GlobalGeometry.TransformTo3D(this.leadEndTail, plane) : null;
          ticStartSeg3D    = (this.ticStartSeg != null) ? GlobalGeometry.TransformTo3D(this.ticStartSeg, plane) : null;
          ticEndSeg3D      = (this.ticEndSeg != null) ? GlobalGeometry.TransformTo3D(this.ticEndSeg, plane) : null;
          startArrowSeg13D = (this.startArrowSeg1 != null) ? GlobalGeometry.TransformTo3D(this.startArrowSeg1, plane) : null;
          startArrowSeg23D = (this.startArrowSeg2 != null) ? GlobalGeometry.TransformTo3D(this.startArrowSeg2, plane) : null;
          endArrowSeg13D   = (this.endArrowSeg1 != null) ? GlobalGeometry.TransformTo3D(this.endArrowSeg1, plane) : null;
          endArrowSeg23D   = (this.endArrowSeg2 != null) ? GlobalGeometry.TransformTo3D(this.endArrowSeg2, plane) : null;

         // in the case where the source segment (dimenSeg3D) was not vertical we only want to assume that
         // the segment is on the ground plane (planar dims are a best-fit job), but we want them drawn 
         // perpendicularly to the starting dimension segment and at least a little bit elevated above
         // the layout plane, otherwise z-fighting occurs with the pickeye.  To do this, we have to
         // choose a perpendicular plane and transform the ends of all the leads into the vertical
         // plane.
         if (!dimenSeg3D.IsVertical())
         {
            Plane3D verticalDimensionPlane = dimenSeg3D.VerticalPlane();

            Matrix3D mat = new Matrix3D();
            mat.CreateTransformation(plane, verticalDimensionPlane);

            if (ticStartSeg3D  != null)
            {
               ticStartSeg3D  = new LineSeg3D((mat * ticStartSeg3D[0]),(mat* ticStartSeg3D[1]));
            }
            if (ticEndSeg3D != null)
            {
               ticEndSeg3D    = new LineSeg3D((mat * ticEndSeg3D[0]), (mat * ticEndSeg3D[1]));
            }
            if (startArrowSeg13D != null)
            {
               startArrowSeg13D = new LineSeg3D((mat * startArrowSeg13D[0]), (mat * startArrowSeg13D[1]));
            }
            if (startArrowSeg23D != null)
            {
               startArrowSeg23D = new LineSeg3D((mat * startArrowSeg23D[0]), (mat * startArrowSeg23D[1]));
            }
            if (endArrowSeg13D != null)
            {
               endArrowSeg13D = new LineSeg3D((mat * endArrowSeg13D[0]), (mat * endArrowSeg13D[1]));
            }
            if (endArrowSeg23D != null)
            {
               endArrowSeg23D = new LineSeg3D((mat * endArrowSeg23D[0]), (mat * endArrowSeg23D[1]));
            }
         }
       }
      #endregion

      #region IEntity Members

       public override string EntityName
       {
          get
          {
             // In the olden days dimensions did not always have labels. In fact they still
             // sometimes don't because the label is created at a certain distance from the
             // owning wall/panel. This doesn't mean the dimension didn't get created, so we
             // need to gracefully do something here. Actually, it's is easiest to refer to
             // the base class where the string part of the ID is stored. That is supposed
             // to be an origin entity name or something more significant than a Guid/ID.
             // There is a subtle issue here with localization. There should be a different
             // string id for each type of dimension so that we can display a better 
             // localized description of what kind of dimension it is.

             return this.Label == null ? Strings.Text(Strings.ID.DIM_ENTITY_NAME) : label.Text;
          }
       }

       public override string EntityTypeName
       {
          get { return Strings.Text(Strings.ID.DIM_ENTITY_NAME); }
       }

       public override void UpdateEntityInfo( Interfaces.EntityInfo entityInfo)
       {
          entityInfo.Name = this.EntityName;
          entityInfo.ShortInfo = "Type: Dimension";
          if (this.DimensionSegment != null)
          {
             string String =  UnitsFactory.DefaultInstance.InternalToDisplayString(this.DimensionSegment.Length() , Units.Type.Distance, true);
             entityInfo.Properties = "Length: " + String;

             String =  UnitsFactory.DefaultInstance.InternalToDisplayString(this.angle, Units.Type.Angle, true);
             entityInfo.Properties = entityInfo.Properties + " Angle: " + String;
          }
       }
       #endregion

      #region IEntity Members
       public override bool RegisterLocalMaskEnums()
       {
          Types.RegisterEntityEnum(FamilyType.Dimension, typeof(DimensionLineID));
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DefaultDimensionInches, Color.Black, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DefaultDimensionMetric, Color.Black);//Entire label
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.TempDimensionInches, Color.Green, Color.Green);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.TempDimensionMetric, Color.Green);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterMetric, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DeckDimensionInches, Color.Black, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DeckDimensionMetric, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DimensionChainedInner, Color.Black, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DimensionChainedInnerMetric, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterCenterLine, Color.Black, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterCenterLineMetric, Color.Black);
          Types.RegisterDefaultColorStyle(FamilyType.Dimension, DimensionLineID.DefaultChalkLine, Color.Black, Color.Black);
          return true;
       }

       /// <summary>
       /// Creates an identical copy of the current IModify object.
       /// </summary>
       /// <returns>the copied object</returns>
       //
       // RUNTIME CODER:  we don't use the GetMemberwiseClone() code because the language bindings and interfaces
       // we expose rely on things being interfaced and not classes, causing us to lose data.  This approach uses
       // the copy constructors to ensure that the correct data is copied.
       //
       public override object Clone()
       {
          return this.Copy();
       }
      #endregion

      
      #region IEntity Members

      public override IEnumerable<Primitive> GetHighlightPrimitives(Mask mask, ViewType view)
      {
        List<Primitive> primitives = new List<Primitive>();
        Line line = new Line(mask, this.DimensionSegment.StartPoint, this.DimensionSegment.EndPoint);
        primitives.Add(line);
        if (this.leadStartSeg != null)
        {
            line = new Line(mask, this.leadStartSeg.StartPoint, this.leadStartSeg.EndPoint);
            primitives.Add(line);
        }
        if (this.leadEndSeg != null)
        {
           line = new Line(mask, this.leadEndSeg.StartPoint, this.leadEndSeg.EndPoint);
           primitives.Add(line);
        }

        return primitives;
      }

      public override bool Optionable
      {
         get
         {
            return this.ViewTypeCreatedIn == ViewType.TwoDimension && this.Properties.DimensionType != DimensionType.Temporary;
         }
      }
      #endregion


      /// <summary>
      /// Gets or sets the Label attached to this Dimension.  Only one label can be attached at
      /// this time.
      /// </summary>
      /// <remarks>if null the dimension has no label attached to it.</remarks>
      public ILabel Label
      {
         get
         {
            return label;
         }
         set
         {
            label = value;

            if (label != null )
            {
               label.TextAngle = GlobalGeometry.NormalizeAngle( this.Properties.Angle + this.Properties.TextAngle);
               UpdateLabel();
            }
         }
      }

      /// <summary>
      /// Recalculate the text of the label and reset the position of the label to whatever the text now requires.
      /// </summary>
      public void UpdateLabel()
      {
          if (label != null && dimenSeg != null)
          {
             Mask lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultDimensionMetric);
             if (this.properties.DimensionType == DimensionType.Temporary)
             {
                lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.TempDimensionMetric);
             }
            else if (this.properties.DimensionType == DimensionType.Deck || this.Purpose == DimensionPurpose.Decking)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DeckDimensionMetric);
            }
            else if (this.Purpose == DimensionPurpose.AutoManaged)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedInnerMetric);
            }
            else if (this.Purpose == DimensionPurpose.DimensionChainSpaceToSpace)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterCenterLineMetric);
            }
            if (this.IsBarAnnotation)
            {
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedOuterMetric);
            }
            if (this.DimensionFormat == DimensionFormat.CitySpecific)
            {
               // because we don't actually print the dimension line, but rather the string
               // in the dimension line color, the city label uses its own color.
               lineMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DimensionChainedOuter);
            }
            label.ColorMask = lineMask;
            if (this.isHalfDimension)
            {
               this.label.Mask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.DefaultChalkLine);
            }
            else if (this.DimTextMask.IsZero)
            {
               this.label.Mask = lineMask;
            }
            else
            {
               this.label.Mask = this.DimTextMask;
            }
             bool useImperial = UnitsFactory.DefaultInstance.IsCurrentDisplayInImperial;
             string txt = "";
             if (properties.DimensionStyle == DimensionStyles.Angle)
             {
                txt = UnitsFactory.DefaultInstance.InternalToDisplayString(this.Properties.Angle, Units.Type.Angle, useImperial);
             }
             else
             {
                float length = this.isHalfDimension ? this.startPoint.Distance(this.endPoint) : this.dimenSeg.Length();
                txt = properties.TextOverride ?? UnitsFactory.DefaultInstance.InternalToDisplayString(length, Units.Type.Distance, useImperial);
                float rotateAngle = (float)Math.Abs(this.label.TextAngle);
                if (Math.Abs(rotateAngle - Math.PI/2) < Units.ToleranceDistance || Math.Abs(rotateAngle - 3*Math.PI/2) < Units.ToleranceDistance)
                {
                   // make sure it text is sideways
                   this.label.TextAngle = (float)(Math.PI/2);
                }
                
                if (Math.Abs(rotateAngle - Math.PI) < Units.ToleranceDistance)
                {
                   // make sure it text is not upside down
                   this.label.TextAngle = 0.0f;
                }
             }

             if (txt != label.Text)
             {
                label.Text = txt;
             }

             UpdateLabelPlacement();
          }
      }


      /// <summary>
      /// Sets the position of the label to the given spot.  This is needed for the
      /// dynamic manipulation of the dimension through the graphical pick eyes.
      /// </summary>
       private void UpdateLabelPlacement()
      {
         if (Properties.DimensionStyle == DimensionStyles.Angle)
         {
            SizeF labelSize      = Label.CalculateWorldTextSize();
            float letterSize     = Label.CalculateWorldTextSize().Width / Label.Text.Length;

            FPoint origin        = new FPoint(originLocation.X, originLocation.Y);
            FPoint intersectionPoint = new FPoint((startPoint.X + endPoint.X) / 2.0f, (startPoint.Y + endPoint.Y) / 2.0f);
            LineEq yLineEq = new LineEq(originLocation.Point2D(), intersectionPoint);
            float halfRadius  = startPoint.Point2D().Distance(origin);

            // find the points of the line closer to the adjustment line to determine how
            // short to make the initial leader, .5 letter size away from the radius line.
            float locRadius   = halfRadius + 2.0f*letterSize;

            // We're bulding three circles to calculate how far out of the arc the label is going
            // to be, then calculating how far in from the tip to place the arc so that the label
            // doesn't have to leave the arc at the beginning.  This keeps it nice and tight.
            FPoint[] yLineCircle2Points;
            yLineEq.IntersectsCircle(origin, halfRadius, out yLineCircle2Points);
            if (yLineCircle2Points.Length < 2)
            {
               // should never happen if we've got this far.
               return;
            }

            intersectionPoint = (intersectionPoint.DistanceSq(yLineCircle2Points[0]) < intersectionPoint.DistanceSq(yLineCircle2Points[1])) ? yLineCircle2Points[0] : yLineCircle2Points[1];
            Label.CreateLeader(intersectionPoint, intersectionPoint);

            yLineEq.IntersectsCircle(origin, locRadius, out yLineCircle2Points);
            if (yLineCircle2Points.Length >= 2)
            {
               intersectionPoint = (intersectionPoint.DistanceSq(yLineCircle2Points[0]) < intersectionPoint.DistanceSq(yLineCircle2Points[1])) ? yLineCircle2Points[0] : yLineCircle2Points[1];
            }

            if (intersectionPoint.X < originLocation.X)
            {
               intersectionPoint = new FPoint(intersectionPoint.X - labelSize.Width, intersectionPoint.Y);
            }
            else if (intersectionPoint.X > originLocation.X && intersectionPoint.Y < originLocation.Y)
            {
               intersectionPoint = new FPoint(intersectionPoint.X - letterSize, intersectionPoint.Y);
            }
            else
            {
               intersectionPoint = new FPoint(intersectionPoint.X, intersectionPoint.Y + 2.0f* letterSize);
            }

            Label.SetLocation(intersectionPoint);

            if (this.DescriptionLabel != null)
            {
               FPoint pt = Label.TextPoly.GetSideSegment(Polygon4.SideType.Left).MidPoint;
               DescriptionLabel.SetLocation(pt);
            }
         }
         else if (this.Properties.TextAlignment != DimensionTextAlignment.UserSelected)
         {
            PointF labelPt                = this.label.Location;
            LabelProperties.VJustification verJustification = this.CalculateLabelVerticalJustification();

            if (this.LabelAtEnd)
            {
               SizeF labelSize      = Label.CalculateWorldTextSize();
               labelPt              = this.DimensionSegment.FindPointDistFromEnd(labelSize.Height * offsetTextSlideRatio, 1);
               if (IsOffsetFormat && Math.Abs(this.label.TextAngle) < Units.ToleranceAngle && this.DimensionSegment.EndPoint.X < this.DimensionSegment.StartPoint.X)
               {
                  Label.UpdateOrientation(LabelProperties.HJustification.Left, verJustification);
               }
               else
               {
                  Label.UpdateOrientation(LabelProperties.HJustification.Right, verJustification);
               }
            }
            else
            {
               float tail = this.properties.ExtTail;
               
               switch (this.Properties.TextAlignment)
               {
                  case DimensionTextAlignment.End:
                     labelPt = this.ConstrainLabelLine.FindPointDistFromEnd(tail, 1);
                     Label.UpdateOrientation(LabelProperties.HJustification.Right, verJustification);
                     break;
                  case DimensionTextAlignment.Centered:
                     labelPt = this.ConstrainLabelLine.MidPoint;
                     Label.UpdateOrientation(LabelProperties.HJustification.Center, verJustification);
                     break;
                  case DimensionTextAlignment.Start:
                     labelPt = this.ConstrainLabelLine.FindPointDistFromEnd(tail, 0);
                     Label.UpdateOrientation(LabelProperties.HJustification.Left, verJustification);
                     break;
                  case DimensionTextAlignment.CenteredOutsideStart:
                     labelPt = this.ConstrainLabelLine.FindPointDistFromEnd(-tail, 0);
                     Label.UpdateOrientation(LabelProperties.HJustification.Right, verJustification);
                     break;
                  case DimensionTextAlignment.CenteredOutsideEnd:
                     labelPt = this.ConstrainLabelLine.FindPointDistFromEnd(-tail, 1);
                     Label.UpdateOrientation(LabelProperties.HJustification.Left, verJustification);
                     break;
               }

            }

            Label.SetLocation(labelPt);

            // reset the labels description label 
            if (this.DescriptionLabel != null)
            {

               FPoint pt = Label.TextPoly.GetSideSegment(Polygon4.SideType.Left).MidPoint;
               DescriptionLabel.SetLocation(pt);
            }
            Label.CreateLeader(labelPt, labelPt);
         }
         this.ResetDescriptionLabelPosition();
      }

      private LabelProperties.VJustification CalculateLabelVerticalJustification()
      {
         if (this.DimensionFormat == DimensionFormat.EndFractionWithOutBarWithPrefix && this.purpose == DimensionPurpose.CityBuildOrder)
         {
            int buildOrder;
            if (int.TryParse(Label.Text, out buildOrder))
            {
               return LabelProperties.VJustification.Bottom;
            }
            return LabelProperties.VJustification.Top;
         }
         if (this.DimensionFormat == DimensionFormat.OffsetInside)
         {
            return LabelProperties.VJustification.Top;
         }

         if (this.LabelAtEnd || this.DimensionFormat == DimensionFormat.DecimalBarsInside)
         {
            return LabelProperties.VJustification.Bottom;
         }
         if (this.DimensionFormat == DimensionFormat.Hundredths)
         {
            return (GlobalGeometry.AreAnglesParallel(this.Label.TextAngle, this.Properties.Angle)) ? LabelProperties.VJustification.Bottom : LabelProperties.VJustification.None;

         }
         else
         {
            return (GlobalGeometry.AreAnglesParallel(this.Label.TextAngle, this.Properties.Angle)) ? LabelProperties.VJustification.Top : LabelProperties.VJustification.None;
         }
      }

      #region IEntity Members
      public HitTestConstraintType HitTestConstraint
      {
         get { return Daldaren.ServiceInterfaces.HitTestConstraintType.None; }
      }
      /// <summary>
      /// Perform a hit test against the last drawn version of the entity using
      /// the point  as the reference point.
      /// </summary>
      /// <param name="ht">The hit test details requesting information and some hints
      /// upon return.</param>
      /// <returns>The best score for the hit using hints from the view type, and plane.
      /// as well as the actual location. -1.0 if nothing was hit.</returns>
      public float HitTest(ref HitTestDetail detail)
      {
         float f = detail.ClosestDistance;
         float g = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
         if (g < f)
         {
            detail.ClosestEnd = ClosestEndToPoint(detail.RequestedSelectionPoint);
         }

         return g;
      }

      private HitTestDetail.End ClosestEndToPoint(FPoint pt)
      {
         FPoint tPt = ConvertTo2D(this.StartPt);
         // Whichever segment end is nearer the picked start point counts as the start, because the
         // layout may have swapped the ends.
         int s = tPt.DistanceSq(this.DimensionSegment[0]) < tPt.DistanceSq(this.DimensionSegment[1]) ? 0 : 1;
         int t = (s == 0) ? 1 : 0; 
         return this.DimensionSegment[s].DistanceSq(pt) < this.DimensionSegment[t].DistanceSq(pt) ? HitTestDetail.End.Start : HitTestDetail.End.End;
      }

      public LineSeg3D LineSegment(EntitySegment detail)
      {
         if (DimensionSegment == null)
            return null;
         // Z is dropped; the segment is the 2D dimension line set at zero elevation.
         return new LineSeg3D(new Point3D(DimensionSegment[0].X, DimensionSegment[0].Y, 0), new Point3D(DimensionSegment[1].X, DimensionSegment[1].Y, 0));
      }

      /// <summary>
      /// Perform a hit test against the last drawn version of the lines of the entity
      /// using the line as the basis for the hit test.
      /// </summary>
      /// <param name="pickPoint">A point used as a possible return value.</param>
      /// <param name="lineSegment">Line segment describes the line to test against.</param>
      /// <param name="getClosestPointOnLine">Flag to determine if the point returned should
      /// be the actual, algorithmically interesting point, or the actual element that WAS
      /// found.</param>
      /// <returns>True if a hit is found, false otherwise.</returns>
      public bool HitTestLine(ref HitTestDetail detail, Daldaren.Geometry.LineSeg lineSegment)
      {
         bool found = false;
         if (base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment) == true)
         {
            detail.ClosestEnd = HitTestDetail.End.Start;
            found = true;
         }
         return found;
      }

      /// <summary>
      /// Perform a hit test against the last drawn version of the entity
      /// using a rectangle. If onlyInside is true then treat the rectangle
      /// like a selection box. If false then treat it as searching for any
      /// part of the object that intersects the rectangle.
      /// </summary>
      /// <param name="detail">The hit test detail structure used to hold the
      /// return point.</param>
      /// <param name="rectangle">The rectangle to search for an intersection
      /// with.</param>
      /// <param name="onlyInside">Flag to hint if the rectangle-based hit testing should be
      /// done as a selection box or not.</param>
      /// <returns>True if a hit is found, false otherwise.</returns>
       public bool HitTestRectangle(ref HitTestDetail detail, Daldaren.Geometry.FRect rectangle, bool onlyInside)
       {
         bool found = false;

         // hit test
         if (base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside)==true)
          {
              found = true;
              //these are stretched from user entry point
              detail.ClosestEnd = HitTestDetail.End.Start;
          }

          return found;
       }

       public EntityCollection GetRelatedSelectables()
       {
          var chain = this.Parent as IAutoDimensionContainer;
          EntityCollection additional = new EntityCollection();
          if (chain != null && this.IsPartOfDimensionChain())
          {
             foreach (DimensionEntity dim in chain.Entities.GetAllEntitiesOfType(typeof(DimensionEntity), false))
             {
                  LineEq lineEq  = new LineEq(dim.DimensionSegment);
                  if (lineEq.EquivalentLine(new LineEq(this.DimensionSegment), Units.ToleranceDistance))
                  {
                     additional.Add(dim);
                  }
             }
          }
         return additional;
       }

       public override ViewType ViewsNotValidForDrawing
       {
          // Half dimensions are not valid in any view; other dimensions only in the view they were
          // created in.
          get { return isHalfDimension ? ViewType.AllViews : ViewType.AllViews & ~this.ViewTypeCreatedIn; }
       }
      #endregion

      #region IModify Members

       /// <summary>
       /// Elevate the object by the distance parameter, or set
       /// it to the ground plane 0.0f.
       /// </summary>
       /// <param name="distance"></param>
       /// <returns>the object that was trimmed in place or a new object.</returns>
       public bool Elevate(float distance)
       {
          return false;
       }

       /// <summary>
       /// Assigns the entity to the given level.
       /// </summary>
       /// <param name="level"></param>
       /// <returns>false if unsuccessful.</returns>
       public bool AssignToLevel(BribeLio level)
       {
          return false;
       }

       /// <summary>
       /// Creates an identical copy of the current IModify object.
       /// </summary>
       /// <returns>the copied object</returns>
       public virtual IModify Copy()
       {
         // Half dimensions cannot be copied, so Copy and Clone return null for them.
         if (this.IsHalfDimension)
         {
            return null;
         }
          return new DimensionEntity(this);
       }

       /// <summary>
       /// Performs spatial (geometric) transformations as supplied by the transform
       /// parameter
       /// </summary>
       /// <param name="transform">The transformation to apply to this class.</param>
       /// <returns></returns>
       public virtual bool GeometricTransform(ITransform transform)
       { 
          return this.GeometricTransformConsiderLabel(transform, true);
       }

      /// <summary>
      /// when you rotate a formatted dimension the result should be an unformatted dimension,
      /// otherwise the snap points of the other dimensions get distorted
      /// </summary>
      /// <param name="transform"></param>
      private void FixupRotatedDimension(ITransform transform)
      {
         if (this.Properties.DimensionStyle == DimensionStyles.Basic && this.dimenSeg != null)
         {
            // Only Basic dimensions that the transform actually turned are changed here.
            LineSeg rotatedDimensionSeg = transform.TransformLineSeg(this.dimenSeg);
            if(!rotatedDimensionSeg.IsParallel(this.dimenSeg, Daldaren.Shared.Units.ToleranceAngle))
            {
               LineEq eq = new LineEq(rotatedDimensionSeg);
               LineEq parallelEq;
               
               // The new line passes through whichever picked point is nearer the rotated line;
               // both ends are re-projected onto it, and the style becomes Shifted so the rotated
               // angle is kept.
               if ( eq.DistanceSq(startPoint.Point2D()) < eq.DistanceSq(endPoint.Point2D()))
               {
                  parallelEq = eq.ParallelPoint(startPoint.Point2D());
               }
               else
               {
                  parallelEq = eq.ParallelPoint(endPoint.Point2D());
               }
               FPoint start = eq.Perpendicular(rotatedDimensionSeg[0]).Intersect(parallelEq);
               FPoint end = eq.Perpendicular(rotatedDimensionSeg[1]).Intersect(parallelEq);

               this.startPoint = new Point3D(start, this.startPoint.Z);
               this.endPoint = new Point3D(end, this.endPoint.Z);
               this.Properties.DimensionStyle = DimensionStyles.Shifted;
            }
         }
      }
       /// <summary>
       /// Cuts a IModify object out in one process and returns 
       /// a new IModify that is the exclusive OR of the 
       ///entire object
       /// </summary>
       /// <returns>the clipped object that was cut out</returns>
       public bool Cut()
       {
          return true;
       }

       /// <summary>
       /// Deletes the object from it's parent container and returns
       /// a valid IModify entity so that an undo operation can restore it.
       /// </summary>
       /// <returns>a valid IModify entity so that an undo operation can restore it.</returns>
       public bool Delete()
       {
          // remove the label that belongs to the line.
          if (this.Label != null && this.Parent != null)
          {
             // The label is removed from the parent first, because it is held as a separate
             // entity.
             this.Parent.EntityRemoved(this.Label);
          }
          
          return RemoveFromParentContainer();
       }

       public virtual bool DragDropMoveTransform(ITransform transform)
       {
          if (Properties.DimensionStyle == DimensionStyles.Angle)
             return false;

          FPoint start2D = transform.TransformPoint(ConvertTo2D(this.LineLocation));
          LineSeg dimensionSeg = this.DimensionMovementConstraintSegment;
          LineEq dimLine = new LineEq(dimensionSeg);
          // The moved line location is projected onto the perpendicular at the start, so a drag
          // only changes the distance from the measured points.
          FPoint proj = dimLine.Project(start2D);
          this.LineLocation = this.ConvertTo3D(proj);

          // A Basic dimension locks its snap to the current orientation before relayout; otherwise
          // the snap is cleared.
          if (properties.DimensionStyle == DimensionStyles.Basic && this.DimensionSegment.IsVertical(Daldaren.Shared.Units.ToleranceDistance))
          {
             this.OrientationSnap = SnapOrientation.Vertical;
          }
          else if (properties.DimensionStyle == DimensionStyles.Basic && this.DimensionSegment.IsHorizontal(Daldaren.Shared.Units.ToleranceDistance))
          {
             this.OrientationSnap = SnapOrientation.Horizontal;
          }
          else
          {
             this.OrientationSnap = SnapOrientation.None;
          }

          // Recalculate!
          CalculateLayout(true);
          // A user-placed label moves with the dimension; other alignments are placed by the
          // layout.
          if (Properties.TextAlignment == DimensionTextAlignment.UserSelected)
          {
             ((IModify)Label).GeometricTransform(transform);
             if( Label.Parent != null)
             {
                Label.Parent.EntityChanged(Label , EntityChangeType.LabelMoved);
             }
          }

          if (this.Parent != null)
          {
             Parent.EntityChanged(this, EntityChangeType.LabelMoved);
          }

          this.ResetDescriptionLabelPosition();
          return true;
       }

      private void ResetDescriptionLabelPosition()
      {
         if (this.DescriptionLabel != null && this.Label != null)
         {
            FPoint pt = Label.TextPoly.GetSideSegment(Polygon4.SideType.Left).MidPoint;
            DescriptionLabel.HJust = LabelProperties.HJustification.Center;
            DescriptionLabel.VJust = LabelProperties.VJustification.Bottom;
            DescriptionLabel.TextAngle = Label.TextAngle;
            DescriptionLabel.ShouldRespectLeaderDistanceCheck = true;
            DescriptionLabel.LeaderStartPt = pt;
            DescriptionLabel.LeaderEndPt = pt;
            DescriptionLabel.UpdateLocation(pt);
            DescriptionLabel.ResetCache();
            if (this.Parent != null )
            {
               Parent.EntityChanged(this, EntityChangeType.LabelMoved);
            }
         }
      }

       /// <summary>
       /// Gets the line segment that describes the constraining line to move the dimension
       /// end along.
       /// </summary>
       public LineSeg DimensionMovementConstraintSegment
       {
          get
          {
             FPoint startPt = this.DimensionSegment[0];
             FPoint endPt = this.DimensionSegment[1];
             LineEq dimEq = new LineEq(startPt, endPt);
             LineEq perpLine = dimEq.Perpendicular(startPt);
             // The segment runs from the start along the perpendicular to its meeting with a
             // parallel 20 units away.
             LineEq perpLine2 = dimEq.ParallelDis(20.0f);
             FPoint adjustLineEndEndPt;
             perpLine.Intersect(perpLine2, out adjustLineEndEndPt);
             return new LineSeg(startPt, adjustLineEndEndPt);
          }
       }


       /// <summary>
       /// Creates a copy of the current dimension instance for the elevation view. The parent
       /// property is not filled in, so the caller must set the parent of the copy. The view
       /// type created in also needs to be set to the correct value.
       /// </summary>
       /// <param name="shiftX">The amount to shift the copy in the X axis.</param>
       /// <returns>a new instance of the dimension</returns>
       public ICanBeCreatedInSubassemblyTemplate CreateCopyInstanceForElevationView( float shiftX)
       {
          // The copy takes the created-in view Elevation, and its parent is left unset.
          DimensionEntity newDimension = (DimensionEntity) DimensionFactory.NewInstance(this.properties, this.format);
          newDimension.ViewTypeCreatedIn = ViewType.Elevation;
          newDimension.StartPt = new Point3D(StartPt.X + shiftX, StartPt.Y, StartPt.Z);
          newDimension.EndPt = new Point3D(EndPt.X + shiftX, EndPt.Y, EndPt.Z);
          newDimension.LineLocation = new Point3D(lineLocation.X + shiftX, lineLocation.Y, lineLocation.Z);
          newDimension.LabelStartPt = new Point3D(labelStartPt.X + shiftX, labelStartPt.Y, labelStartPt.Z);

          newDimension.DimensionType = dimensionType;
          newDimension.NestLevel = nestLevel;
          newDimension.AutoManage = autoManage;
          newDimension.IsInternal = isInternal;
          newDimension.LabelAtEnd = labelAtEnd;
          newDimension.OrientationSnap = this.OrientationSnap;
          newDimension.DimLineMask = this.DimLineMask;
          newDimension.DimTextMask = this.DimTextMask;
          newDimension.Properties = properties.CopyProperties();

          // The label is first copied with the new dimension as owner, then replaced by its
          // elevation copy shifted by the same amount.
          newDimension.Label = (Label as ILabel).CreateCopy(newDimension);
          newDimension.Label = ((ICanBeCreatedInSubassemblyTemplate)newDimension.Label).CreateCopyInstanceForElevationView(shiftX) as ILabel;

          ((ICanBeCreatedInSubassemblyTemplate)newDimension).CreatedFromID = this.ID;

          newDimension.CalculateLayout();
          return newDimension;
       }

       /// <summary>
       /// Shifts the dimension after it has been placed on the wall or in the subassembly
       /// view. This function is here for dimensions and other objects that do not have
       /// a point/line/polygon member prior to building the structure. Objects that have
       /// those members do not need special shift functions.
       /// </summary>
       /// <param name="wallEndX">The end point of the wall in element/sheathing view.</param>
       /// <param name="templateStart">The relative position of the template start.</param>
       /// <param name="templateEnd">The relative position of the template end.</param>
       void ICanBeCreatedInSubassemblyTemplate.Shift(float wallEndX, float templateStart, float templateEnd)
       {
          // Positions are mirrored within the template and measured back from the wall end: wall
          // end 100, template 0..20 and X 5 give 100 - (20 - 5) = 85.
          this.StartPt = new Point3D(wallEndX - (templateEnd - (StartPt.X - templateStart)), StartPt.Y, StartPt.Z);
          this.EndPt = new Point3D(wallEndX - (templateEnd - (EndPt.X - templateStart)), EndPt.Y, EndPt.Z);
          this.LineLocation = new Point3D(wallEndX - (templateEnd - (lineLocation.X - templateStart)), lineLocation.Y, lineLocation.Z);
          this.LabelStartPt = new Point3D(wallEndX - (templateEnd - (labelStartPt.X - templateStart)), labelStartPt.Y, labelStartPt.Z);
          this.CalculateLayout();
       }

       /// <summary>
       /// Gets whether the contained item (e.g. dimension) should be used in the extra data file or not.
       /// </summary>
       public bool IsPermanent
       {
          get
          {
             LormeNix.DisplayProperties.SaveProperties saveProperties = LormeNix.DisplayProperties.ProgramSettings.SaveProperties;
             // Temporary dimensions count as permanent only when the save settings keep them; with
             // no settings every dimension counts.
             return (saveProperties == null || saveProperties.Save_TempDimensions || this.properties.DimensionType != DimensionType.Temporary);
          }

       }

       /// <summary>
       /// Determines whether the specified ICanBeCreatedInSubassemblyTemplate object was
       /// created from this instance of the implementing object.
       /// </summary>
       /// <param name="firstEntity">The entity to check.</param>
       /// <returns>true if it was created from the object</returns>
       public bool WasCreatedFrom(ICanBeCreatedInSubassemblyTemplate firstEntity)
       {
          if (firstEntity is DimensionEntity && this.CreatedFromID == ((DimensionEntity)firstEntity).ID)
          {
             return true;
          }

          return false;
       }

       public Guid CreatedFromID
       {
          get
          {
             return createdFromID;
          }
          set
          {
             createdFromID = value;
          }
       }

       PolygonN IUsedInFindVacantMaterialLabelLocation.InterferencePolygon
       {
          get 
          { 
             PolygonN polygonN = new PolygonN();

             if (this.dimenSeg != null)
             {
                //Use these points because they are the detailed points, because this is only for label purposes, I don't care
                // about dimension chain logic where the entire chain may be on a line.
                polygonN.AddPoint(new FPoint(this.dimenSeg.StartPoint.X, this.dimenSeg.StartPoint.Y));
                polygonN.AddPoint(new FPoint(this.dimenSeg.EndPoint.X, this.dimenSeg.EndPoint.Y));
             }
             return polygonN;
          }
       }
      #endregion

      #region IComparable Members

      /// <summary>
      /// Default comparison. 0 if they are literally the same dimension, -1 if not.
      /// </summary>
      /// <param name="obj">the dimension to check for inequity.</param>
      /// <returns>0 or -1</returns>
      public int CompareTo(object obj)
      {
         // This is an equality test, not an ordering: 0 when the ID, properties and segment all
         // match, -1 otherwise, including for null or other types.
         int retVal = 0;
         int checkVal = -1;

         DimensionEntity dim = obj as DimensionEntity;
         if (dim != null)
         {
            if (this.ID != dim.ID)
               return checkVal;

            if (!this.properties.Equals(dim.properties))
               return checkVal;

            if (!this.dimenSeg.Equals(dim.dimenSeg))
               return checkVal;

            return retVal;
         }
         return checkVal;
      }
      #endregion

      #region ISmartMove Members

      public SmartMoveStructureType SmartMoveType
      {
         get
         {
            return SmartMoveStructureType.Dimension;
         }
      }

      public LineSeg SmartMoveReferenceSeg
      {
         get
         {
            return this.DimensionSegment;
         }
      }

      public ExtendableEdge GetClosestEdgeForSmartMove(ViewType view, FPoint point)
      {
         // An all-ones mask lets the hit test consider every primitive.
         Mask mask = (Mask)(~0);
         HitTestDetail detail = new HitTestDetail(view, point, new Mask[] { mask });

         this.HitTest(ref detail);

         if (detail.ClosestEnd == HitTestDetail.End.Start)
         {
            return ExtendableEdge.EdgeStart;
         }
         else
         {
            return ExtendableEdge.EdgeEnd;
         }
      }

      public bool SmartMoveEdit(SmartMoveEditInfo info)
      {
         bool modified = false;
         if (info.Action == SmartMoveActionType.Move)
         {
            modified = this.MoveDimension(info.CalcMoveTransform());
         }
         else if (info.Action == SmartMoveActionType.Extend)
         {
            HitTestDetail.End end;
            FPoint startPtClip, endPtClip;
            if (info.Edge == ExtendableEdge.EdgeStart)
            {
               end = HitTestDetail.End.Start;
               startPtClip = this.ConvertTo2D(this.StartPt);
               endPtClip = this.ConvertTo2D(this.EndPt);
            }
            else
            {
               end = HitTestDetail.End.End;
               startPtClip = this.ConvertTo2D(this.EndPt);
               endPtClip = this.ConvertTo2D(this.StartPt);
            }
            
            modified = this.ExtendByLength(end, info.GetExtendLength(startPtClip, endPtClip));
         }
         if (modified)
         {
            this.CalculateLayout();
         }
         return modified;
      }

      private bool MoveDimension(ITransform transform)
      {
         // Null locations stay null.
         this.LineLocation = this.LineLocation == null ? null : transform.TransformPoint(this.LineLocation);
         this.StartPt = transform.TransformPoint(this.StartPt);

         this.EndPt = transform.TransformPoint(this.EndPt);
         this.LabelStartPt = transform.TransformPoint(this.LabelStartPt);

         this.OriginLocation = this.OriginLocation == null ? null : transform.TransformPoint(this.OriginLocation);

         if (this.constrainLabelSeg != null)
         {
            // The getter may notify the parent before the transformed segment is stored.
            this.ConstrainLabelLine = transform.TransformLineSeg(this.ConstrainLabelLine);
         }
         if (this.halfDimSeg != null)
         {
            this.halfDimSeg = transform.TransformLineSeg(this.halfDimSeg);
         }

         return true;
      }

      private bool ExtendByLength(HitTestDetail.End end, float distance)
      {
         this.CalculateLayout();

         Point3D endPoint3d;
         if (end == HitTestDetail.End.Start)
         {
            endPoint3d = this.StartPt;
         }
         else
         {
            endPoint3d = this.EndPt;
         }
         FPoint endPoint2d = endPoint3d.Point2D();

         // determin which dimension endpoint was chosen
         int endIndex = endPoint2d.DistanceSq(DimensionSegment[0]) < endPoint2d.DistanceSq(DimensionSegment[1]) ? 0 : 1;
         int nonEndIndex = (endIndex == 0) ? 1 : 0;

         // extend dim point by distance
         FPoint endDirectionVect = this.DimensionSegment[nonEndIndex] - this.DimensionSegment[endIndex];
         LineSeg ls = new LineSeg(endPoint2d, endPoint2d + endDirectionVect);
         // A negative distance extends the dimension outward, past the end, away from the other
         // end.
         FPoint extendPoint = ls.FindPointDistFromEnd(-distance, 0);

         // check if line location need extension as well (could be unextended quotaseg)
         // NOTE: calling DimEntity->CalculateLayout() that is called after this calling function modifies the LineLocation if it is not on the line being
         // manipulated so we need to make sure here that it is actually on the segment
         FPoint lineLocation2d = this.ConvertTo2D(this.LineLocation);
         int lineLocEndIndex = lineLocation2d.DistanceSq(DimensionSegment[0]) < lineLocation2d.DistanceSq(DimensionSegment[1]) ? 0 : 1;
         if (endIndex == lineLocEndIndex)
         {
            LineSeg llss = new LineSeg(lineLocation2d, lineLocation2d + endDirectionVect);
            FPoint llsExtendPoint = llss.FindPointDistFromEnd(-distance, 0);
            this.LineLocation = ConvertTo3D(llsExtendPoint);
         }

         // If the extension brings the end onto the other end, the dimension is removed from its
         // container and the call returns false.
         if (!extendPoint.Equal(ls[1], Daldaren.Shared.Units.ToleranceDistance))
         {
            if (end == HitTestDetail.End.Start)
            {
               this.StartPt = new Point3D(extendPoint.X, extendPoint.Y, this.StartPt.Z);
            }
            else
            {
               this.EndPt = new Point3D(extendPoint.X, extendPoint.Y, this.EndPt.Z);
            }
            // The label start is reset to the start point after every extension.
            this.LabelStartPt = this.StartPt;
            return true;
         }
         else
         {
            this.RemoveFromParentContainer();
            return false;
         }
      }
      #endregion

      #region ISmartMove Members

      public BuildOrderType GetSmartMoveOrderHint(SmartMoveEditInfo moveInfo)
      {
         return BuildOrderType.BuildOrderUndefined;
      }

      public bool CanTriggerSmartMove
      {
         get { return false; }
      }

      #endregion

      #region IDragDropMovePoint Members

      public virtual bool DragDropMovePointTransform(int pointIndex, ITransform transform)
      {
         Point3D oldStart;
         if (pointIndex == 0)
         {
            oldStart = this.StartPt;
         }
         else
         {
            oldStart = this.EndPt;
         }
         Point3D newStart = transform.TransformPoint(oldStart);

         // Half dimensions and moves within tolerance are ignored.
         if (newStart.Distance(oldStart) > Units.ToleranceDistance && !this.isHalfDimension)
         {
            if (Properties.DimensionStyle != DimensionStyles.Angle)
            {
               if (properties.DimensionStyle == DimensionStyles.Basic && this.DimensionSegment.IsVertical(Daldaren.Shared.Units.ToleranceDistance))
               {
                  this.OrientationSnap = SnapOrientation.Vertical;
               }
               else if (properties.DimensionStyle == DimensionStyles.Basic && this.DimensionSegment.IsHorizontal(Daldaren.Shared.Units.ToleranceDistance))
               {
                  this.OrientationSnap = SnapOrientation.Horizontal;
               }
               else
               {
                  this.OrientationSnap = SnapOrientation.None;
               }

               // A dimension shorter than 95% of its text width is unrotated during the drag, and
               // AutoRotateLabel sets it back afterwards.
               if ((this.LineLength * labelRatio) <= Label.CalculateWorldTextSize().Width)
               {
                  // ok to unrotate it because we are making it real small.
                  wasRotated = true;
                  Properties.TextAngle = 0.0f;
               }
               if (pointIndex == 0)
               {
                  this.startPoint = newStart;
                  this.LabelStartPt = this.startPoint;
               }
               else
               {
                  this.endPoint = newStart;
               }
               LineEq dimLine = new LineEq(DimensionSegment);
               FPoint newPt1 = dimLine.Project(startPoint.Point2D());
               FPoint newPt2 = dimLine.Project(endPoint.Point2D());

               if (lineLocation != null)
               {
                  // The line location moves to the midpoint of the two ends projected onto the
                  // current line, and keeps its Z.
                  lineLocation = new Point3D((newPt1.X + newPt2.X) / 2.0f, (newPt1.Y + newPt2.Y) / 2.0f, lineLocation.Z);
               }
            }
            else
            {
               LineSeg startline = new LineSeg(originLocation.Point2D(), this.startPoint.Point2D());
               LineSeg endline = new LineSeg(originLocation.Point2D(), this.endPoint.Point2D());
               FPoint intPt = new FPoint(0.0f, 0.0f);
               FPoint startclip = new FPoint(0.0f, 0.0f);
               FPoint endclip = new FPoint(0.0f, 0.0f);
               bool isClosed = false;
               // For angular dimensions the dragged point re-clips both arms, and the new ends are
               // put at Z = 0.
               startline.FindArcIntersectionPoints(newStart.Point2D(), endline, ref intPt, ref startclip, ref endclip, ref isClosed);
               this.startPoint = new Point3D(startclip, 0.0f);
               this.endPoint = new Point3D(endclip, 0.0f);
            }
            this.CalculateLayout();
            this.AutoRotateLabel();
            this.UpdateLabelPlacement();
            this.wasRotated = false;
            // A user-placed label that falls off the line is moved to the line's midpoint.
            if (this.Properties.TextAlignment == DimensionTextAlignment.UserSelected &&
               this.Properties.DimensionStyle != DimensionStyles.Angle &&
               !this.DimensionSegment.PointOn(this.Label.LeaderStartPt, true) )
            {
               // keep the label on the dimension line, puts it back on after dimension is dragged off.
               Transform t = new Transform();
               FPoint translation = this.DimensionSegment.MidPoint - this.Label.LeaderStartPt;
               t.Translate(translation);
               ((IModify)this.Label).GeometricTransform(t);
               this.ResetDescriptionLabelPosition();
            }
            return true;
         }
         return false;
      }

      #endregion

      #region ISimpleModify and IGeometricModifyBase Members

      public override InputMode SupportedInputModes
      {
         get
         {
            return InputMode.AllInputModesSupported;
         }
      }

      public FPoint StartPoint
      {
         get
         {
            return this.DimensionSegment[0];
         }
      }
      public FPoint EndPoint
      {
         get
         {
            return this.DimensionSegment[1];
         }
      }


      /// <summary>
      /// Sees if the line is vertical or horizontal
      /// </summary>
      public bool IsHorizontal
      {
         get
         {
            if (this.OrientationSnap == SnapOrientation.Horizontal)
            {
               return true;
            }
            else if (this.OrientationSnap == SnapOrientation.Vertical)
            {
               return false;
            }

            return this.DimensionSegment.IsHorizontal(Units.ToleranceDistance);
         }
      }
      /// <summary>
      /// Sees if the line is vertical or horizontal
      /// </summary>
      public bool IsVertical
      {
         get
         {
            if (this.OrientationSnap == SnapOrientation.Vertical)
            {
               return true;
            }
            else if (this.OrientationSnap == SnapOrientation.Horizontal)
            {
               return false;
            }
            return this.DimensionSegment.IsVertical(Units.ToleranceDistance);
         }
      }
      #endregion

      public InteractiveCursorPrimitive.ConstraintType GetLabelConstraintType(ILabel label, ViewType viewType)
      {
         if (this.IsBarAnnotation && viewType == ViewType.Elevation)
         {
            return InteractiveCursorPrimitive.ConstraintType.Horizontal;
         }
         return InteractiveCursorPrimitive.ConstraintType.None;
      }

      public void AssociatedLabelWasDragged(ILabel label, ITransform transform)
      {
         this.Properties.DimensionPlacement = DimensionPlacement.ManualPlacement;
         if (this.IsBarAnnotation)
         {
            this.DragDropMoveTransform(transform);
         }
         else
         {
            this.Properties.TextAlignment = DimensionTextAlignment.UserSelected;
            this.Parent.EntityChanged(this, EntityChangeType.LabelMoved);
         }
      }

      public void OffsetDimensionLocation(FPoint twoDimensionalVectorDirection, float distance)
      {
         this.LineLocation = new Point3D(this.LineLocation.X + distance * twoDimensionalVectorDirection.X,
                                         this.LineLocation.Y + distance * twoDimensionalVectorDirection.Y,
                                         this.LineLocation.Z);
         this.CalculateLayout();
      }

      public bool GeometricTransform(ITransform transform, bool resetLabel)
      {
         bool changed = this.GeometricTransformConsiderLabel(transform, resetLabel);
         if (!resetLabel)
         {
            foreach (ILabel label in this.Entities)
            {
               // transform the remaining labels,
               // like the label in the auto managed dimensions with descriptions.
               ((IModify)label).GeometricTransform(transform);

               // keep the original location for the transform to use in when drag down the transformation
               // direction of the label set to angled labels.
               if (label == this.Label)
               {
                  // Label locations are transformed here when resetLabel is false; the stored
                  // original location is transformed with the main label.
                  this.originalLabelLocation = transform.TransformPoint(this.OriginalLabelLocation);
               }
            }
         }

         return changed;
      }

       private bool GeometricTransformConsiderLabel(ITransform transform, bool resetLabel)
       {
          float angleChange = transform.Angle();
          // Rotations below the angle tolerance are treated as none.
          bool rotatedLayout = Math.Abs(angleChange) >= Units.ToleranceAngle;
          bool mirrorTransform = transform.IsInherentlyMirrored();

          //If this is this a mirror transform and our dimension is an angular with an angle of pi, the angle would not change.
          // in this case we relevate a point on the angle and mirror that before calculating the new angle.

          FPoint leverage = null;
          if (mirrorTransform && this.Properties.DimensionStyle == DimensionStyles.Scan)
          {
             // Create a leverage point on the line of the dimension and mirror it around the reflection axis.
             leverage = this.CalculatePoint(this.lineLocation.Point2D(), 10.0f, this.Properties.Angle); 
             leverage = transform.TransformPoint(leverage);

          }
          this.MoveDimension(transform);
          if (leverage != null)
          {
             this.Properties.Angle = (float)this.lineLocation.Point2D().Angle(leverage);
          }
          else if (mirrorTransform)
          {
             // For other mirrors the unit direction vector is mirrored and its angle recomputed.
             LineSeg ang = new LineSeg(new FPoint(), new FPoint((float)Math.Cos(this.properties.Angle), (float)Math.Sin(this.properties.Angle)));
             ang = transform.TransformLineSeg(ang);
             this.Properties.Angle = this.CalculateAngle(ang.StartPoint, ang.EndPoint);
          }
          else
          {
             this.properties.Angle += angleChange;
          }
          if (resetLabel)
          {
             ((IModify)this.Label).GeometricTransform(transform);
          }
          if (rotatedLayout)
          {
             FixupRotatedDimension(transform);
          }

          // The layout is rebuilt after the points are moved and the orientation fixed up, so the
          // segments follow the new geometry.
          CalculateLayout(resetLabel);
          if (resetLabel)
          {
             UpdateLabel();
          }
          return true;
       }
       #region IDimensionEntity Members

       public DimensionPlacement DimensionPlacement
       {
          get
          {
             return this.Properties.DimensionPlacement;
          }
          set
          {
             this.Properties.DimensionPlacement = value;
          }
       }

       #endregion

       #region IContainAutoDimensionsProfileEntity Members

       public bool IncludeInExtraData
       {
          get { return !this.AutoManage; }
       }

       #endregion

       /// <summary>
       /// Get the information as to whether this object should scale text
       /// when its parent container is scaled and how it should be scaled
       /// when asked.
       /// </summary>
       public ScaleTextTypes ScaleType
       {
          get
          {
             // Only dimensions inside an auto-dimension profile scale along one axis; all others
             // scale uniformly.
             if ( this.FindParent( typeof(IContainAutoDimensionProfile)) != null)
             {
                if (this.IsHorizontal)
                {
                   return ScaleTextTypes.HorizontalOnly;
                }
                else if (this.IsVertical)
                {
                   return ScaleTextTypes.VerticalOnly;
                }
             }
             return ScaleTextTypes.Uniform;
          }
       }

       public TextVerticalJustificationStyles GetVerticalAnchorJustification(PointF labelPoint)
       {
          if (this.IsHorizontal && this.DimensionSegment.MidPoint.Y > labelPoint.Y)
          {
             return Daldaren.Shared.DisplayProperties.TextVerticalJustificationStyles.Top;
          }
          return Daldaren.Shared.DisplayProperties.TextVerticalJustificationStyles.Bottom;
       }
    }
}
