/*
 * Holds a steel section's dimensions, fixed at construction and exposed as read-only properties,
 * and turns them into 2D outline shapes. The Shapes property builds its list once, on first read,
 * through ConstructShapes. ConstructShapes picks a builder from the SteelShape value. Each builder
 * lays out PolygonShape or EllipticalShape outlines from the origin (0,0), with x running along
 * Width and y along Depth. InsideDiameter and IsCircularSteel feed the circular builder and also
 * decide which builder the sharpened unequal angle gets, while shapes not listed in the switch
 * yield an empty list.
 */
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;

namespace LormeNix.MaterialManagement.BusinessEntities
{
   #region Steel

   /// <summary>
   /// The properties marked ExcludeFromOutput below are the ones derived from other members or from
   /// enum display text; the stored dimensions carry no such mark.
   /// </summary>
   [IncludeInOutputGroup("material")]
   [Serializable]
   public sealed class Steel : Material, ISteel
   {
      #region Variable declarations

      /// <summary>
      /// Chooses which outline builder ConstructShapes uses and, together with OutsideDiameter,
      /// whether the section counts as circular.
      /// </summary>
      private readonly SteelShapeEnum _steelShape;
      /// <summary>
      /// Filled from the constructor's weight argument and exposed as MassPerUnitLength.
      /// </summary>
      private readonly float _massPerUnitLength;
      private readonly string _grade;
      private readonly float _depth;
      private readonly float _width;
      /// <summary>
      /// Flange thickness measured along Depth; the I, C and T builders subtract it from Depth to
      /// place the inner flange edges.
      /// </summary>
      private readonly float _flangeDepth;
      private readonly float _webThickness;
      /// <summary>
      /// Sets the size and centre of the circular outline and is the starting value for
      /// InsideDiameter.
      /// </summary>
      private readonly float _outsideDiameter;
      private readonly string _series;
      /// <summary>
      /// Wall or leg thickness for the L, double-L and rectangular hollow builders, and subtracted
      /// twice from OutsideDiameter to get InsideDiameter.
      /// </summary>
      private readonly float _steelThickness;
      private readonly float _crossSectionArea;
      /// <summary>
      /// Cache behind Shapes, null until the first read. It is not readonly because the getter
      /// fills it, and since every dimension is readonly the cached outlines stay in step with
      /// them.
      /// </summary>
      private IEnumerable<IBaseShape> _shapes;

      #endregion 
      #region Constructors

      public Steel()
      {
         // Only _grade is set here; the other fields stay at 0, null or the enum's default value,
         // and Shapes for such an instance follows whatever that default SteelShape selects.
         _grade = string.Empty;
      }

      ///<summary>
      ///Constructs a User Defined Steel material.
      ///</summary>
      internal Steel(Guid materialsID, Guid materialCategoriesID, string name, string description, string alias, Guid? imagesID, object image, SteelShapeEnum steelShape, float weight,
                       string grade, float width, float depth, float flangeDepth, float webThickness, string series, float outsideDiameter, float steelThickess, float crossSectionArea, bool isObsolete, SqlBinary timeStamp)
         : base(materialsID, materialCategoriesID, name, description, alias, string.Empty, imagesID, image,
                false, false, isObsolete, timeStamp)
      {
         // Arguments map one-to-one onto fields, except that weight goes into _massPerUnitLength
         // and steelThickess into _steelThickness.
         _steelShape = steelShape;
         _massPerUnitLength = weight;
         _grade = grade;
         _width = width;
         _depth = depth;
         _flangeDepth = flangeDepth;
         _webThickness = webThickness;
         _outsideDiameter = outsideDiameter;
         _series = series;
         _steelThickness = steelThickess;
         _crossSectionArea = crossSectionArea;
      }

      #endregion //End of Constructors

      #region Public Properties

      /// <summary>
      /// Represents the type of material class.
      /// </summary>
      [ExcludeFromOutput]
      public override MaterialClassType MaterialClassType
      {
         get { return MaterialClassType.Steel; }
      }

      /// <summary>
      /// Gets the <see cref="SteelShapeEnum"/> of Steel.
      /// </summary>
      public SteelShapeEnum SteelShape
      {
         get { return _steelShape; }
      }

      /// <summary>
      /// Gets the name of the <see cref="SteelShape"/> of the Steel.
      /// </summary>
      [ExcludeFromOutput]
      public string SteelShapeName
      {
         // The display text comes from EnumToDisplayConverter rather than from the enum member's
         // own name, and it is excluded from output because it is derived from _steelShape.
         get { return EnumToDisplayConverter.ToDisplayString(_steelShape); }
      }

      /// <summary>
      /// Gets the mass per unit length of the Steel material.
      /// </summary>
      public float MassPerUnitLength
      {
         get { return _massPerUnitLength; }
      }

      /// <summary>
      /// Gets the grade of the Steel material.
      /// </summary>
      public string Grade
      {
         get { return _grade; }
      }

      /// <summary>
      /// Gets the width of the Steel material.
      /// </summary>
      public float Width
      {
         get { return _width; }
      }

      /// <summary>
      /// Gets the depth of the Steel material.
      /// </summary>
      public float Depth
      {
         get { return _depth; }
      }

      /// <summary>
      /// Gets the flange depth of the Steel material.
      /// </summary>
      public float FlangeDepth
      {
         get { return _flangeDepth; }
      }

      /// <summary>
      /// Gets the web thickness of the Steel material.
      /// </summary>
      public float WebThickness
      {
         get { return _webThickness; }
      }

      /// <summary>
      /// Gets the outside diameter of the Steel material.
      /// </summary>
      public float OutsideDiameter
      {
         get { return _outsideDiameter; }
      }

      /// <summary>
      /// Gets the series of the Steel material.
      /// </summary>
      public string Series
      {
         get { return _series; }
      }

      /// <summary>
      /// Gets the steel thickness of the Steel material.
      /// </summary>
      public float SteelThickness
      {
         get { return _steelThickness; }
      }

      /// <summary>
      /// Gets the calculated inside diameter of the Steel material.
      /// </summary>
      [ExcludeFromOutput]
      public float InsideDiameter
      {
         // For circular sections the wall comes off both sides: OutsideDiameter 60 and
         // SteelThickness 5 give 60 - 2 * 5 = 50. Non-circular sections report 0.
         get { return IsCircularSteel? OutsideDiameter - (2 * (SteelThickness)) : 0; }
      }

      /// <summary>
      /// Gets the cross-sectional area of the Steel material.
      /// </summary>
      public float CrossSectionArea
      {
         get { return _crossSectionArea; }
      }

      /// <summary>
      /// Gets a value indicating whether the steel has a circular cross-section.
      /// </summary>
      [ExcludeFromOutput]
      public bool IsCircularSteel
      {
         // Pipe and circular bar always count as circular. The sharpened unequal angle counts as
         // circular only when OutsideDiameter is positive, so a value of 0 sends it to the
         // rectangular builder.
         get { return SteelShape == SteelShapeEnum.PipeHollowSection || 
                        SteelShape == SteelShapeEnum.CircularBarRod || 
                        (SteelShape == SteelShapeEnum.AngleLShapeUnequalTipSharpened && OutsideDiameter > 0); }
      }

      /// <summary>
      /// Gets the shapes of the <see cref="Steel"/> element.
      /// </summary>
      [ExcludeFromOutput]
      public IEnumerable<IBaseShape> Shapes
      {
         get
         {
            // The first read builds the outlines; later reads return the same cached sequence
            // without rebuilding it.
            if (_shapes == null)
            {
               _shapes = ConstructShapes();
            }

            return _shapes;
         }
      }

      private IEnumerable<IBaseShape> ConstructShapes()
      {
         IEnumerable<IBaseShape> shapes;
         // Several enum values share one builder, so this grouping decides which outline is drawn
         // for each shape.
         switch (SteelShape)
         {
            case SteelShapeEnum.BeamHotRolledIShape:
            case SteelShapeEnum.WTeeShape:
            case SteelShapeEnum.BeamIShape:
            case SteelShapeEnum.BeamColdRolledIShape:
            case SteelShapeEnum.StudIShape:
            case SteelShapeEnum.PurlinsPurlarsIShape:
               shapes = ConstructIShapeSteelShapes();
               break;
            case SteelShapeEnum.ChannelSection:
            case SteelShapeEnum.ChannelBracingMember:
            case SteelShapeEnum.CShape:
               shapes = ConstructCShapeSteelShapes();
               break;
            case SteelShapeEnum.AngleLShape:
            case SteelShapeEnum.CFStudLShape:
            case SteelShapeEnum.UAngleLShape:
               shapes = ConstructLShapeSteelShapes();
               break;
            case SteelShapeEnum.DoubleAngleShapeOpposite:
               shapes = ConstructDoubleLShapeSteelShapes();
               break;
            case SteelShapeEnum.StructuralTeeShapeTShape:
            case SteelShapeEnum.RaftersTShape:
            case SteelShapeEnum.RaftSpandrelTShape:
               shapes = ConstructTShapeSteelShapes();
               break;
            case SteelShapeEnum.CircularBarRod:
            case SteelShapeEnum.PipeHollowSection:
               shapes = ConstructCircularHollowSteelShapes();
               break;
            case SteelShapeEnum.SquareBarRod:
            case SteelShapeEnum.RectangularTubeHollowSectionOrBox:
               shapes = ConstructRectangularHollowSteelShapes();
               break;
            case SteelShapeEnum.AngleLShapeUnequalTipSharpened:
               // Same test as IsCircularSteel, which for this case reduces to OutsideDiameter > 0.
               if (IsCircularSteel)
               {
                  shapes = ConstructCircularHollowSteelShapes();
               }
               else
               {
                  shapes = ConstructRectangularHollowSteelShapes();
               }

               break;
            default:
               // Unlisted shapes get an empty list rather than null, so Shapes always returns
               // something that can be enumerated.
               shapes = new List<IBaseShape>();
               break;
         }     
             
         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructIShapeSteelShapes()
      {
         List<IBaseShape> voids = new List<IBaseShape>();
         List<PointF> points = new List<PointF>();
         // Each flange overhang is half of what is left after the web. With Width 100 and
         // WebThickness 10 the overhang is 45, so the web runs from x 45 to 55.
         float width = (Width - WebThickness) / 2;
         float x1 = 0;
         float x2 = width;
         float x3 = Width - width;
         float x4 = Width;
         float y1 = 0;
         // The flanges occupy y 0 to FlangeDepth and Depth - FlangeDepth to Depth; with Depth 200
         // and FlangeDepth 15 the web spans y 15 to 185.
         float y2 = FlangeDepth;
         float y3 = Depth - FlangeDepth;
         float y4 = Depth;

         points.Add(new PointF(x1, y1));
         points.Add(new PointF(x1, y2));
         points.Add(new PointF(x2, y2));
         points.Add(new PointF(x2, y3));
         points.Add(new PointF(x1, y3));
         points.Add(new PointF(x1, y4));
         points.Add(new PointF(x4, y4));
         points.Add(new PointF(x4, y3));
         points.Add(new PointF(x3, y3));
         points.Add(new PointF(x3, y2));
         points.Add(new PointF(x4, y2));
         points.Add(new PointF(x4, y1));
         points.Add(new PointF(x1, y1));

         IBaseShape polygon = new PolygonShape(points, voids);
         List<IBaseShape> shapes = new List<IBaseShape>
            {
               polygon
            };

         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructCShapeSteelShapes()
      {
         List<IBaseShape> voids = new List<IBaseShape>();
         List<PointF> points = new List<PointF>();
         float x1 = 0;
         // The web sits against x = 0, WebThickness wide, and both flanges reach out to Width, so
         // the open side faces positive x.
         float x2 = WebThickness;
         float x3 = Width;
         float y1 = 0;
         float y2 = FlangeDepth;
         float y3 = Depth - FlangeDepth;
         float y4 = Depth;

         // The ring goes up the back of the web, across the top flange, into the opening, out
         // along the bottom flange, and closes at the origin.
         points.Add(new PointF(x1, y1));
         points.Add(new PointF(x1, y4));
         points.Add(new PointF(x3, y4));
         points.Add(new PointF(x3, y3));
         points.Add(new PointF(x2, y3));
         points.Add(new PointF(x2, y2));
         points.Add(new PointF(x3, y2));
         points.Add(new PointF(x3, y1));
         points.Add(new PointF(x1, y1));

         IBaseShape polygon = new PolygonShape(points, voids);
         List<IBaseShape> shapes = new List<IBaseShape>
            {
               polygon
            };

         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructLShapeSteelShapes()
      {
         List<IBaseShape> voids = new List<IBaseShape>();
         List<PointF> points = new List<PointF>();
         float x1 = 0;
         // Both legs use SteelThickness: the vertical leg spans x 0 to SteelThickness up to Depth,
         // and the horizontal leg spans y 0 to SteelThickness out to Width.
         float x2 = SteelThickness;
         float x3 = Width;
         float y1 = 0;
         float y2 = Depth;
         float y3 = SteelThickness;

         points.Add(new PointF(x1, y1));
         points.Add(new PointF(x1, y2));
         points.Add(new PointF(x2, y2));
         points.Add(new PointF(x2, y3));
         points.Add(new PointF(x3, y3));
         points.Add(new PointF(x3, y1));
         points.Add(new PointF(x1, y1));

         IBaseShape polygon = new PolygonShape(points, voids);
         List<IBaseShape> shapes = new List<IBaseShape>
            {
               polygon
            };

         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructDoubleLShapeSteelShapes()
      {
         List<IBaseShape> polygons = new List<IBaseShape>();
         List<IBaseShape> voids;
         List<PointF> points;
         float x1 = 0;
         // Two angles sit back to back, each Width wide, so the pair spans twice Width. Width 50
         // and SteelThickness 5 give x2 45, x3 50, x4 55 and x5 100.
         float x2 = Width - SteelThickness;
         float x3 = Width;
         float x4 = Width + SteelThickness;
         float x5 = Width + Width;
         float y1 = 0;
         float y2 = Depth;
         float y3 = SteelThickness;

         points = new List<PointF>();
         voids = new List<IBaseShape>();
         // First angle: the horizontal leg starts at x 0, and the vertical leg runs from x2 to x3
         // against the centre line x3.
         points.Add(new PointF(x1, y1));
         points.Add(new PointF(x1, y3));
         points.Add(new PointF(x2, y3));
         points.Add(new PointF(x2, y2));
         points.Add(new PointF(x3, y2));
         points.Add(new PointF(x3, y1));
         points.Add(new PointF(x1, y1));

         IBaseShape polygon = new PolygonShape(points, voids);
         polygons.Add(polygon);

         // Fresh lists are made for the second polygon so the two shapes do not share point or
         // void collections.
         points = new List<PointF>();
         voids = new List<IBaseShape>();
         // The second angle mirrors the first across x3, with its vertical leg from x3 to x4 and
         // its horizontal leg out to x5.
         points.Add(new PointF(x3, y1));
         points.Add(new PointF(x3, y2));
         points.Add(new PointF(x4, y2));
         points.Add(new PointF(x4, y3));
         points.Add(new PointF(x5, y3));
         points.Add(new PointF(x5, y1));
         points.Add(new PointF(x3, y1));

         polygon = new PolygonShape(points, voids);
         polygons.Add(polygon);

         return polygons;
      }

      private IEnumerable<IBaseShape> ConstructTShapeSteelShapes()
      {
         List<IBaseShape> voids = new List<IBaseShape>();
         List<PointF> points = new List<PointF>();
         float width = (Width - WebThickness) / 2;
         float x1 = 0;
         float x2 = width;
         float x3 = Width - width;
         float x4 = Width;
         float y1 = 0;
         float y2 = Depth - FlangeDepth;
         float y3 = Depth;

         points.Add(new PointF(x2, y1));
         points.Add(new PointF(x2, y2));
         points.Add(new PointF(x1, y2));
         points.Add(new PointF(x1, y3));
         points.Add(new PointF(x4, y3));
         points.Add(new PointF(x4, y2));
         points.Add(new PointF(x3, y2));
         points.Add(new PointF(x3, y1));
         points.Add(new PointF(x2, y1));

         IBaseShape polygon = new PolygonShape(points, voids);
         List<IBaseShape> shapes = new List<IBaseShape>
            {
               polygon
            };

         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructCircularHollowSteelShapes()
      {
         List<IBaseShape> shapes = new List<IBaseShape>();
         List<IBaseShape> voids = new List<IBaseShape>();
         List<IBaseShape> polygons = new List<IBaseShape>();
         // Both ellipses share the centre (OutsideDiameter / 2, OutsideDiameter / 2), so the
         // outline's bounding box starts at the origin. The inner ellipse is sized by
         // InsideDiameter and is passed in as a void of the outer one, and its own void list is
         // empty.
         IBaseShape voidEllipitcal = new EllipticalShape(0, new PointF(OutsideDiameter / 2, OutsideDiameter / 2), InsideDiameter, InsideDiameter, polygons);

         voids.Add(voidEllipitcal);
         IBaseShape ellipitcal = new EllipticalShape(0, new PointF(OutsideDiameter / 2, OutsideDiameter / 2), OutsideDiameter, OutsideDiameter, voids);
         shapes.Add(ellipitcal);

         return shapes;
      }

      private IEnumerable<IBaseShape> ConstructRectangularHollowSteelShapes()
      {
         List<IBaseShape> shapes = new List<IBaseShape>();
         List<IBaseShape> voids = new List<IBaseShape>();
         List<IBaseShape> polygons = new List<IBaseShape>();
         List<PointF> points;
         float x1 = 0;
         float x2 = Width;
         // The void is the outer rectangle inset by SteelThickness on every side. Width 80, Depth
         // 40 and SteelThickness 4 give an inner box from (4,4) to (76,36).
         float x3 = SteelThickness;
         float x4 = Width - SteelThickness;
         float y1 = 0;
         float y2 = Depth;
         float y3 = SteelThickness;
         float y4 = Depth - SteelThickness;

         points = new List<PointF>
            {
               new PointF(x3, y3),
               new PointF(x3, y4),
               new PointF(x4, y4),
               new PointF(x4, y3),
               new PointF(x3, y3)
            };

         // The inner rectangle is built first because it has to be in the voids list handed to the
         // outer PolygonShape.
         voids.Add(new PolygonShape(points, polygons));

         points = new List<PointF>
            {
               new PointF(x1, y1),
               new PointF(x1, y2),
               new PointF(x2, y2),
               new PointF(x2, y1),
               new PointF(x1, y1)
            };

         shapes.Add(new PolygonShape(points, voids));

         return shapes;
      }
      #endregion //End of Public Properties
   }
   #endregion 
}
