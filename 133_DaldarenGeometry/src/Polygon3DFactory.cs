/*
 * Builds faceted 3D solids and outlines as Polygon3DImmutable faces. CreateCylinderPolygons maps
 * the axis plane onto a fixed local plane and builds a ring of points for each end with a generic
 * ellipse, obround or rounded-rectangle helper. It maps the rings back with the inverse matrix and
 * joins them with quads, or with triangles when one end shrinks to a point. CreateEllipsePolygon
 * uses the same frame for a single ring, CreatePolyhedron extrudes a point loop between two
 * planes, and the Generate methods return 2D outlines. Polygons that Create rejects are dropped,
 * except in CreatePolyhedron, which then fails as a whole.
 */
using System;
using System.Collections.Generic;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
  public sealed class Polygon3DFactory
  {
    #region Constants

    /// <summary>
    /// An obround ring walks 20 angle steps of 18 degrees. After the points at indices 5 and 16 the
    /// angle holds still while the straight-part offset changes sign, repeating the 90 and 270
    /// degree positions, so the ring has 22 points.
    /// </summary>
    public const int ObroundSidesForAngles = 20;
    public const int ObroundActualSides = ObroundSidesForAngles + 2;
    public const int ObroundWidthHelperFlip1 = 5;
    public const int ObroundWidthHelperFlip2 = 16;
    /// <summary>
    /// Rounded rectangles also use 18 degree steps. The angle holds still at three flip indices and
    /// the walk ends at 360 degrees, a second point on the 0 degree direction, which gives 24
    /// points.
    /// </summary>
    public const int RoundedRectangleSidesForAngles = 20;
    public const int RoundedRectangleActualSides = RoundedRectangleSidesForAngles + 4;

    #endregion

    #region Public Methods

    /// <summary>
    /// Circular ends: each diameter serves as both the width and the height of its end.
    /// </summary>
    public static Polygon3DImmutable[] CreateCylinderPolygons(Point3D center1, Point3D center2, float diameter1, float diameter2, uint sides, float angleOffset, Polygon3DFactoryFlags createCylinderPolygonsOptions)
    {
      return CreateCylinderPolygons(center1, center2, diameter1, diameter1, diameter2, diameter2, sides, angleOffset, createCylinderPolygonsOptions);
    }

    /// <summary>
    /// Returns the faces of a prism or frustum between center1 and center2 whose ends are ellipses
    /// of the given width and height. An end whose width or height is under tolerance becomes an
    /// apex, and its sides become triangles.
    /// </summary>
    public static Polygon3DImmutable[] CreateCylinderPolygons(Point3D center1, Point3D center2, float width1, float height1, float width2, float height2, uint sides, float angleOffset, Polygon3DFactoryFlags createCylinderPolygonsOptions)
    {
      if (sides < 3)
      {
        throw new ApplicationException("Must have at least 3 sides to create a cylinder");
      }

      bool circumscribed = createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.Circumscribed);
      bool firstFlat = createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.FirstFlat);
      bool validatePolygons = createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.ValidatePolygons);
      bool isObround = createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.Obround);
      bool isRoundedRectangle = createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.RoundedRectangular);
      const Polygon3DFactoryFlags sideFlags = Polygon3DFactoryFlags.CreateLeftSide | Polygon3DFactoryFlags.CreateRightSide;
      // When none of CreateLeftSide, CreateRightSide or CreateEnds is set, everything is built.
      // Left and right are not told apart: either one turns on every side.
      bool allFaces = (createCylinderPolygonsOptions & (sideFlags | Polygon3DFactoryFlags.CreateEnds)) == 0;
      bool createEnds = allFaces || createCylinderPolygonsOptions.HasFlag(Polygon3DFactoryFlags.CreateEnds);
      bool createSides = allFaces || (createCylinderPolygonsOptions & sideFlags) != 0;

      // An end thinner than ToleranceDistance in either direction is treated as a single point,
      // the tip of a cone.
      bool coneEnd1 = width1 < Units.ToleranceDistance || height1 < Units.ToleranceDistance;
      bool coneEnd2 = width2 < Units.ToleranceDistance || height2 < Units.ToleranceDistance;
      if (coneEnd1 && coneEnd2)
      {
        throw new ApplicationException("Must be at least one valid radius to create a cylinder");
      }

      Plane3D cylinderPlane = new Plane3D(new Vector3D(center2 - center1), center1);
      Vector3D secondAxis;
      // secondAxis fixes where angle zero points in the end planes. For a horizontal plane it is
      // world Y; otherwise it is derived from world Z through two cross products with the plane.
      if (cylinderPlane.IsHorizontal())
      {
        // The axis is aligned with the Z vector
        secondAxis = new Vector3D(0, 1, 0);
        // Only offsets above ToleranceAngle are applied, so zero and negative values leave the
        // start direction unchanged; the oblique branch below never applies angleOffset.
        if (angleOffset > Units.ToleranceAngle)
        {
          secondAxis.RotateZ((float)Math.Cos(angleOffset), (float)Math.Sin(angleOffset));
        }
      }
      else if (cylinderPlane.IsVertical())
      {
        // The axix is aligned with the X and/or Y vectors
        secondAxis = cylinderPlane.CrossProduct(new Vector3D(0, 0, 1).CrossProduct(cylinderPlane));
        if (angleOffset > Units.ToleranceAngle)
        {
          secondAxis.RotateX((float)Math.Cos(angleOffset), (float)Math.Sin(angleOffset));
        }
      }
      else
      {
        // Can't rely on the cross product to be good result, so do a second calculation.
        secondAxis = cylinderPlane.CrossProduct(new Vector3D(0, 0, 1).CrossProduct(cylinderPlane));
      }

      // matrix takes world coordinates into the local frame, and matrixInv brings the generated
      // ring points back to world coordinates.
      var matrix = new Matrix3D();
      matrix.CreateTransformation(cylinderPlane, secondAxis, new Plane3D(0, 0, 1, 0), new Vector3D(0, 1, 0));
      var matrixInv = matrix.Inverse();

      // Force them into a local plane. The local plane must be perpendicular to the axis.
      Point3D localPlaneHelper = matrix * center1;
      // Only the Z of localCenter2 is used later: both rings are centered on the X and Y of
      // localCenter1, each at its own local depth.
      Point3D localCenter2 = matrix * center2;

      FPoint localCenter1 = localPlaneHelper.Point2D();
      const float sidesAsFloat = 2 * (float)Math.PI;
      // Angular step per side; 8 sides gives about 0.785 radians (45 degrees).
      float angle = sidesAsFloat / sides;
      // FirstFlat starts half a step in. With 8 sides the vertices then sit at 22.5, 67.5 degrees
      // and so on, so an edge, not a vertex, faces angle zero.
      float angleOffsetBack = firstFlat ? angle * .5f : 0;

      // Turns the given sizes into vertex radii. Circumscribed divides by 2, which puts the
      // vertices on the ellipse. Otherwise the division by 2cos(angle/2) pushes the vertices out
      // so the edge midpoints lie on it: for 4 sides and width 10, 2cos(45°) is 1.414, the radius
      // is 7.07 and the midpoints sit at 5.
      float angleForDiameter = (circumscribed ? 1 : (float)Math.Cos(angle * .5f)) * 2;
      height1 = height1 / angleForDiameter;
      width1 = width1 / angleForDiameter;
      height2 = height2 / angleForDiameter;
      width2 = width2 / angleForDiameter;

      // Corner radius for rounded rectangles: 2 inches in internal units, divided by the same
      // factor as the sizes.
      var roundedRectangleRadius = UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Inches) / angleForDiameter;

      var points1 = new Point3DArray();
      var points2 = new Point3DArray();
      // A cone end's array holds just its center. The ring helpers add no points for it, so index
      // 0 is the apex.
      if (coneEnd1)
      {
        points1.Add(center1);
      }
      if (coneEnd2)
      {
        points2.Add(center2);
      }

      // These helpers may raise sides by ref to the number of ring points they actually produced,
      // and the side loop below depends on that count.
      if (isObround)
      {
        // We only build as many sides (with angle positions) as needed for an obround. Obround cannot have firstFlat or circumscribed set.
        CreateObroundFacePolygons(width1, height1, width2, height2, localCenter1, angleOffsetBack, angle, localPlaneHelper, localCenter2, coneEnd1, coneEnd2, matrixInv, ref sides, ref points1, ref points2);
      }
      else if (isRoundedRectangle)
      {
        // We only build as many sides (with angle positions) as needed for a rounded rectangle.
        CreateRoundedRectangularFacePolygons(width1, height1, width2, height2, localCenter1, angleOffsetBack, angle, localPlaneHelper, localCenter2, coneEnd1, coneEnd2, roundedRectangleRadius, matrixInv, ref sides, ref points1, ref points2);
      }
      else
      {
        // Generic rings: sides points of an ellipse, starting at angleOffsetBack.
        CreateGenericFacePolygons(width1, height1, width2, height2, localCenter1, angleOffsetBack, angle, localPlaneHelper, localCenter2, coneEnd1, coneEnd2, matrixInv, sides, ref points1, ref points2);
      }

      var polygonsList = new List<Polygon3DImmutable>();
      // End faces are made only for ends that are not cones, and only when requested. Face1 is
      // reversed because it is built in the same rotation as face2; reversing makes it face the
      // opposite way.
      if (!coneEnd1 && createEnds)
      {
        Polygon3DImmutable face1 = Polygon3DImmutable.Create(points1, validatePolygons);
        if (face1 != null)
        {
          // Might not always be the case if the points are imprecise and produce degenerate results.
          face1 = face1.Reverse();
          polygonsList.Add(face1);
        }
      }

      if (!coneEnd2 && createEnds)
      {
        Polygon3DImmutable face2 = Polygon3DImmutable.Create(points2, validatePolygons);
        if (face2 != null)
        {
          // Might not always be the case if the points are imprecise and produce degenerate results.
          polygonsList.Add(face2);
        }
      }


      // One side polygon per ring index, with the last one wrapping to index 0; with 8 sides, i =
      // 7 joins points 7 and 0.
      for (int i = 0; i < sides && createSides; i++)
      {
        // Triangles fan from the apex at end 1 over consecutive points of ring 2.
        if (coneEnd1)
        {
          int iPlusOne = (i + 1) == points2.Count ? 0 : (i + 1);

          Polygon3DImmutable conicalPolygon = Polygon3DImmutable.Create(validatePolygons,
                                                                  points1[0],
                                                                  points2[i],
                                                                  points2[iPlusOne]);
          if (conicalPolygon != null)
          {
            // Might not always be the case if the points are imprecise and produce degenerate results.
            polygonsList.Add(conicalPolygon);
          }
        }
        else if (coneEnd2)
        {
          int iPlusOne = (i + 1) == points1.Count ? 0 : (i + 1);

          Polygon3DImmutable conicalPolygon = Polygon3DImmutable.Create(validatePolygons,
                                                                  points1[i],
                                                                  points2[0],
                                                                  points1[iPlusOne]);
          if (conicalPolygon != null)
          {
            // Might not always be the case if the points are imprecise and produce degenerate results.
            polygonsList.Add(conicalPolygon);
          }
        }
        else
        {
          // Quads run ring1[i], ring2[i], ring2[i+1], ring1[i+1], so every side has the same
          // winding.
          int iPlusOne = (i + 1) == points1.Count ? 0 : (i + 1);

          Polygon3DImmutable sidePolygon = Polygon3DImmutable.Create(validatePolygons,
                                                                  points1[i],
                                                                  points2[i],
                                                                  points2[iPlusOne],
                                                                  points1[iPlusOne]);
          if (sidePolygon != null)
          {
            // Might not always be the case if the points are imprecise and produce degenerate results.
            polygonsList.Add(sidePolygon);
          }
        }
      }

      return polygonsList.ToArray();
    }

    /// <summary>
    /// Returns one polygon of sides points on an ellipse centered at center in circlePlane. It uses
    /// the same local frame as the cylinder and always starts at angle zero. The sizes are always
    /// scaled so that edge midpoints, not vertices, lie on the width and height.
    /// </summary>
    public static Polygon3DImmutable CreateEllipsePolygon(Point3D center, Plane3D circlePlane, float width, float height, uint sides)
    {
      if (sides < 3)
      {
        throw new ApplicationException("Must have at least 3 sides to create an ellipse");
      }

      if (width < Units.ToleranceDistance || height < Units.ToleranceDistance)
      {
        throw new ApplicationException("Must have a valid width and height to create an ellipse");
      }

      Vector3D secondAxis;
      // Unlike the cylinder there is no angle offset; world Y or the cross-product direction marks
      // angle zero.
      if (circlePlane.IsHorizontal())
      {
        // The axis is aligned with the Z vector
        secondAxis = new Vector3D(0, 1, 0);
      }
      else if (circlePlane.IsVertical())
      {
        // The axix is aligned with the X and/or Y vectors
        secondAxis = circlePlane.CrossProduct(Vector3D.UnitZ.CrossProduct(circlePlane));
      }
      else
      {
        // Can't rely on the cross product to be good result, so do a second calculation.
        secondAxis = circlePlane.CrossProduct(Vector3D.UnitZ.CrossProduct(circlePlane));
      }

      var matrix = new Matrix3D();
      matrix.CreateTransformation(circlePlane, secondAxis, new Plane3D(0, 0, 1, 0), new Vector3D(0, 1, 0));
      var matrixInv = matrix.Inverse();

      // Force them into a local plane. The local plane must be perpendicular to the axis.
      const float sidesAsFloat = 2 * (float)Math.PI;
      float angle = sidesAsFloat / sides;
      float angleOffsetBack = 0;

      float angleForDiameter = (float)Math.Cos(angle * .5f) * 2;
      height = height / angleForDiameter;
      width = width / angleForDiameter;

      Point3D localPlaneHelper = matrix * center;

      FPoint localCenter1 = localPlaneHelper.Point2D();

      var points = new Point3DArray();
      for (int i = 0; i < sides; i++)
      {
        var curOffset = new FPoint(width * (float)Math.Cos(angleOffsetBack), height * (float)Math.Sin(angleOffsetBack));
        var curPoint = new Point3D(localCenter1 + curOffset, localPlaneHelper.Z);
        // Each point is built in the local plane at the center's depth and then mapped back to
        // world coordinates.
        points.Add(matrixInv * curPoint);
        angleOffsetBack += angle;
      }

      // Validation is always requested here.
      return Polygon3DImmutable.Create(points, true);
    }

    /// <summary>
    /// Returns face1, face2 and then the side quads in one array, or an empty array and false when
    /// the other overload fails.
    /// </summary>
    public static bool CreatePolyhedron(Point3DArrayReadonly points, Plane3D plane1, Plane3D plane2, out Polygon3DImmutable[] polyhedron)
    {
      Polygon3DImmutable face1;
      Polygon3DImmutable face2;

      Polygon3DImmutable[] polygons;
      if (CreatePolyhedron(points, plane1, plane2, out face1, out face2, out polygons))
      {
        var polygonsList = new List<Polygon3DImmutable>
                             {
                               face1,
                               face2
                             };
        polygonsList.AddRange(polygons);
        polyhedron = polygonsList.ToArray();
        return true;
      }

      polyhedron = new Polygon3DImmutable[0];
      return false;
    }

    /// <summary>
    /// Extrudes a point loop. Each point is projected onto both planes, which gives two matching
    /// rings; these become the end faces, joined by one quad per edge of the loop. If Create
    /// rejects any polygon, the whole call returns false with empty sides, and face1 and face2 keep
    /// whatever Create produced before that.
    /// </summary>
    public static bool CreatePolyhedron(Point3DArrayReadonly points, Plane3D plane1, Plane3D plane2, out Polygon3DImmutable face1, out Polygon3DImmutable face2, out Polygon3DImmutable[] sides)
    {
      int numPts = points.Count;

      var Pln1Pts = new Point3DArray();
      var Pln2Pts = new Point3DArray();
      foreach (Point3D curPoint in points)
      {
        Pln1Pts.Add(plane1.Project(curPoint));
        Pln2Pts.Add(plane2.Project(curPoint));
      }

      face1 = Polygon3DImmutable.Create(Pln1Pts, true);
      if (face1 == null)
      {
        face2 = null;
        sides = new Polygon3DImmutable[0];
        return false;
      }

      face2 = Polygon3DImmutable.Create(Pln2Pts, true);
      if (face2 == null)
      {
        sides = new Polygon3DImmutable[0];
        return false;
      }

      var sidesList = new List<Polygon3DImmutable>();
      // j runs one ahead of i and wraps, so with 4 points the edges are (0,1), (1,2), (2,3) and
      // (3,0).
      for (int i = 0, j = 1; i < numPts; i++, j++)
      {
        if (j == numPts)
        {
          j = 0;
        }

        // Quads run plane1[i], plane1[j], plane2[j], plane2[i].
        Point3DArray pts = new Point3DArray
                             {
                               Pln1Pts[i], 
                               Pln1Pts[j], 
                               Pln2Pts[j],
                               Pln2Pts[i]
                             };

        Polygon3DImmutable sidePoly = Polygon3DImmutable.Create(pts, true);
        if (sidePoly != null)
        {
          // Might not always be the case if the points are imprecise and produce degenerate results.
          sidesList.Add(sidePoly);
        }
        else
        {
          // If we could not construct a valid polygon, its because something went wrong.
          // We can't just delete the polygon with a bad center, since we are trying to create a polyhedron.
          sides = new Polygon3DImmutable[0];
          return false;
        }
      }

      sides = sidesList.ToArray();
      return true;
    }

    /// <summary>
    /// Returns 22 points of an obround outline around center: a half-circle of radius height at
    /// each end, with its center shifted by plus or minus (width - height) / 2 along X. With 18
    /// degree steps, points 0 to 5 cover 0 to 90 degrees on the right. The offset then flips, and
    /// points 6 to 16 cover 90 to 270 degrees on the left. It flips again, and points 17 to 21
    /// cover 270 to 342 degrees on the right.
    /// </summary>
    public static FPoint[] GenerateObroundPoly(FPoint center, float height, float width)
    {
      // We will use the same number of sides as the number of points.
      FPoint[] polys = new FPoint[ObroundActualSides];

      float widthHelper = (width / 2) - (height / 2);
      float heightHelper = height;
      float angleOffset = 0;
      float angle = 2 * (float)Math.PI / ObroundSidesForAngles;

      for (int i = 0; i < polys.Length; i++)
      {
        var curPolyPoint = new FPoint(heightHelper * (float)Math.Cos(angleOffset) + widthHelper, heightHelper * (float)Math.Sin(angleOffset));
        FPoint offsetFromCenter = center + curPolyPoint;

        polys[i] = offsetFromCenter;
        // At a flip the angle does not advance, so the next point repeats the same angle on the
        // other side and forms a straight edge.
        if (i == ObroundWidthHelperFlip1 || i == ObroundWidthHelperFlip2)
        {
          widthHelper *= -1;
        }
        else
        {
          angleOffset += angle;
        }
      }

      return polys;
    }

    /// <summary>
    /// Returns 24 points: four arcs of radius 2 × roundedRectangleRadius, centered at plus or minus
    /// (width - diameter) and (height - diameter) from center. Points 0 to 5 sweep 0 to 90 degrees
    /// at (+,+), 6 to 11 sweep 90 to 180 at (-,+), 12 to 17 sweep 180 to 270 at (-,-), and 18 to 23
    /// sweep 270 to 360 at (+,-). The flips at 5, 17 (X) and 11 (Y) hold the angle still to make
    /// the straight edges.
    /// </summary>
    public static FPoint[] GenerateRoundedRectangularPoly(FPoint center, float height, float width, float roundedRectangleRadius)
    {
      // We will use the same number of sides as the number of points.
      FPoint[] polys = new FPoint[RoundedRectangleActualSides];

      float diameter = roundedRectangleRadius * 2;
      float widthHelper = width - diameter;
      float heightHelper = height - diameter;
      float angleOffset = 0;
      float angle = 2 * (float)Math.PI / RoundedRectangleSidesForAngles;

      for (int i = 0; i < polys.Length; i++)
      {
        var curPolyPoint = new FPoint(diameter * (float)Math.Cos(angleOffset) + widthHelper, diameter * (float)Math.Sin(angleOffset) + heightHelper);
        FPoint offsetFromCenter = center + curPolyPoint;

        polys[i] = offsetFromCenter;
        if (i == 5 || i == 17)
        {
          widthHelper *= -1;
        }
        else if (i == 11)
        {
          heightHelper *= -1;
        }
        else
        {
          angleOffset += angle;
        }
      }

      return polys;
    }

    #endregion

    #region Private helpers

    /// <summary>
    /// Builds obround rings with a straight offset of width1 - height1 and arcs of radius height1
    /// at both ends, so width2 and height2 matter only in the generic fallback. It follows the same
    /// 22-point walk as GenerateObroundPoly, starting at the passed angle, and sets sides to 22.
    /// </summary>
    private static void CreateObroundFacePolygons(float width1, float height1, float width2, float height2, FPoint cylinderLocal, float angle, float angleInc, Point3D transformed1, Point3D transformed2, bool coneEnd1, bool coneEnd2, Matrix3D matrixInv, ref uint sides, ref Point3DArray pts1, ref Point3DArray pts2)
    {
      // When width1 equals height1 exactly there is no straight part, and sides is left as given.
      float xHelper = width1 - height1;

      // If there is no straight line portion (non-rounded portion), the polygons should be generated by the generic face algorithm.
      if (xHelper == 0)
      {
        CreateGenericFacePolygons(width1, height1, width2, height2, cylinderLocal, angle, angleInc, transformed1, transformed2, coneEnd1, coneEnd2, matrixInv, sides, ref pts1, ref pts2);
      }
      else
      {
        // Generate the points, flipping the width at the flip positions.
        for (int i = 0; i < ObroundActualSides; i++)
        {
          FindAndAddPoint(height1, height1, height2, height2, xHelper, 0, cylinderLocal, angle, transformed1, transformed2, coneEnd1, coneEnd2, matrixInv, ref pts1, ref pts2);

          if (i == ObroundWidthHelperFlip1 || i == ObroundWidthHelperFlip2)
          {
            xHelper *= -1;
          }
          else
          {
            angle += angleInc;
          }
        }

        sides = (uint)ObroundActualSides;
      }
    }

    /// <summary>
    /// Builds rounded-rectangle rings with arcs of radius diameter (twice roundedRectangleRadius)
    /// at offsets width1 - diameter and height1 - diameter. Both ends get this shape, because the
    /// end 2 sizes are not passed on. sides is raised by ref to the number of points made.
    /// </summary>
    private static void CreateRoundedRectangularFacePolygons(float width1, float height1, float width2, float height2, FPoint cylinderLocal, float angle, float angleInc, Point3D transformed1, Point3D transformed2, bool coneEnd1, bool coneEnd2, float roundedRectangleRadius, Matrix3D matrixInv, ref uint sides, ref Point3DArray pts1, ref Point3DArray pts2)
    {
      float diameter = roundedRectangleRadius * 2f;
      float xHelper = width1 - diameter;
      float yHelper = height1 - diameter;

      // If the rectangle is actually a square, we should calculate using the generic method.
      if (xHelper == 0 && yHelper == 0)
      {
        CreateGenericFacePolygons(width1, height1, width2, height2, cylinderLocal, angle, angleInc, transformed1, transformed2, coneEnd1, coneEnd2, matrixInv, sides, ref pts1, ref pts2);
      }
      else
      {
        var widthFlip1 = 5;
        var specialFlip2 = 17;
        var heightFlip = 11;

        // With one offset zero the shape is an obround, so two flips instead of four and two extra
        // points. For 20 sides: with xHelper zero, Y flips once at index 10, giving arcs over 0 to
        // 180 and 180 to 360 degrees joined by vertical edges. With yHelper zero, X flips at 5 and
        // 16 as in the obround walk. Index -1 never matches, which disables that flip. Either way
        // there are 22 points.
        if (xHelper == 0 || yHelper == 0)
        {
          sides = sides + 2;
          if (xHelper == 0)
          {
            widthFlip1 = -1;
            specialFlip2 = -1;
            heightFlip = RoundedRectangleSidesForAngles / 2;
          }
          else
          {
            widthFlip1 = RoundedRectangleSidesForAngles / 4;
            specialFlip2 = ObroundWidthHelperFlip2;
            heightFlip = -1;
          }
        }
        else
        {
          // With both offsets nonzero, the flips fall at 5, 11 and 17 as in
          // GenerateRoundedRectangularPoly, and 20 sides become 24 points.
          sides = sides + 4;
        }

        // Generate the points, flipping the width and height at the flip positions.
        for (int i = 0; i < sides; i++)
        {
          FindAndAddPoint(diameter, diameter, diameter, diameter, xHelper, yHelper, cylinderLocal, angle, transformed1, transformed2, coneEnd1, coneEnd2, matrixInv, ref pts1, ref pts2);

          if (i == widthFlip1 || i == specialFlip2)
          {
            xHelper *= -1;
          }
          else if (i == heightFlip)
          {
            yHelper *= -1;
          }
          else
          {
            angle += angleInc;
          }
        }
      }
    }

    /// <summary>
    /// Adds sides points for each end that is not a cone, starting at angle and stepping by
    /// angleInc, with no straight offsets.
    /// </summary>
    private static void CreateGenericFacePolygons(float width1, float height1, float width2, float height2, FPoint cylinderLocal, float angle, float angleInc, Point3D transformed1, Point3D transformed2, bool coneEnd1, bool coneEnd2, Matrix3D matrixInv, uint sides, ref Point3DArray pts1, ref Point3DArray pts2)
    {
      for (int i = 0; i < sides; i++)
      {
        FindAndAddPoint(width1, height1, width2, height2, 0, 0, cylinderLocal, angle, transformed1, transformed2, coneEnd1, coneEnd2, matrixInv, ref pts1, ref pts2);
        angle += angleInc;
      }
    }

    /// <summary>
    /// Adds one point to each ring whose end is not a cone: the ellipse position at angle plus the
    /// straight-part offsets, placed on the shared local center at that end's local Z and mapped to
    /// world by matrixInv. With width1 5, height1 3 and angle 90 degrees, the offset is about
    /// (widthHelper, 3 + heightHelper).
    /// </summary>
    private static void FindAndAddPoint(float width1, float height1, float width2, float height2, float widthHelper, float heightHelper, FPoint cylinderLocal, float angle, Point3D transformed1, Point3D transformed2, bool coneEnd1, bool coneEnd2, Matrix3D matrixInv, ref Point3DArray pts1, ref Point3DArray pts2)
    {
      if (!coneEnd1)
      {
        var offset1 = new FPoint(width1 * (float)Math.Cos(angle) + widthHelper, height1 * (float)Math.Sin(angle) + heightHelper);
        var localPoint1 = new Point3D(cylinderLocal + offset1, transformed1.Z);
        pts1.Add(matrixInv * localPoint1);
      }

      if (!coneEnd2)
      {
        var offset2 = new FPoint(width2 * (float)Math.Cos(angle) + widthHelper, height2 * (float)Math.Sin(angle) + heightHelper);
        var localPoint2 = new Point3D(cylinderLocal + offset2, transformed2.Z);
        pts2.Add(matrixInv * localPoint2);
      }
    }

    #endregion
  }
}
