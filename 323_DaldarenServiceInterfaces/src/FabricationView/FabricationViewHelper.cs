using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

using LormeNix.Geometry.Objects;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics;
using Daldaren.Shared.Graphics2D;
using Daldaren.Shared.Graphics3D;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.OrthogonalConnection;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   /// <summary>
   /// Optimizes fabrication view shape calculations.
   /// </summary>
   public static class FabricationViewHelper
   {
      #region Private Fields

      private static IEnumerable<HoleDiameterRanges> _holeDiameterRanges;

      #endregion

      #region Private Properties

      private static FabricationDesignCacheData FabricationDesignCache { get; set; }

      #endregion

      #region Private Classes

      /// <summary>
      /// Contains Data used for optimizing fabrication views
      /// </summary>
      private class FabricationDesignCacheData
      {
         #region Public Properties

         public Dictionary<IJob, IEnumerable<ICreateOrthogonalConnections>> JobInterferencesMap { get; } =
            new Dictionary<IJob, IEnumerable<ICreateOrthogonalConnections>>();

         public Dictionary<IDrawFabricationView, IEnumerable<IFabricationViewConnection>>
            FabricationConnectionsMap { get; } =
            new Dictionary<IDrawFabricationView, IEnumerable<IFabricationViewConnection>>();

         #endregion
      }

      /// <summary>
      /// Represents a range for defining holes.
      /// </summary>
      private class HoleDiameterRanges
      {
         #region Public Properties

         public float Low { get; set; }
         public float High { get; set; }
         public float Value { get; set; }

         #endregion

         #region Public Methods

         /// <summary>
         /// Half-open range: a size equal to Low belongs to the range below, a size equal to High
         /// belongs to this one, each within tol.
         /// </summary>
         public bool IsBetween(float f, float tol)
         {
            return f.IsGreaterThan(Low, tol) && f.IsLessThanOrEqual(High, tol);
         }

         #endregion
      }

      #endregion

      #region Internal Methods

      /// <summary>
      /// Initializes the fabrication view entities for design.
      /// </summary>
      /// <param name="entities">The entities to traverse.</param>
      internal static void InitializeFabricationViewEntitiesForDesign(IEnumerable<IDrawFabricationView> entities)
      {
         // Replaces any previous cache. Each job is scanned once for its orthogonal connections,
         // however many views it holds.
         FabricationDesignCache = new FabricationDesignCacheData();

         // GroupBy keys on ContainingJob, so every job appears once and Add cannot meet a
         // duplicate job key. Passing the same view twice would make Add throw.
         foreach (var jobGroup in entities.GroupBy(e => e.ContainingJob))
         {
            var orthogonalConnectionsArray = jobGroup.Key.Entities.Filter<ICreateOrthogonalConnections>(true).ToArray();

            FabricationDesignCache.JobInterferencesMap.Add(jobGroup.Key, orthogonalConnectionsArray);

            foreach (var drawFabricationView in jobGroup)
            {
               var fabricationViewEntity = jobGroup.Key.FabricationViewContainer.GetFabricationView(drawFabricationView);
               // Views with no stored connection data, or flagged for update, are recalculated
               // now; others reuse the stored connections.
               if (fabricationViewEntity == null || fabricationViewEntity.NeedsConnectionUpdate)
               {
                  // not connected or needs connection update, need to recalc
                  FabricationDesignCache.FabricationConnectionsMap.Add(drawFabricationView,
                     CalculateConnectionData(drawFabricationView));
               }
               else
               {
                  // data is already up to date, just wrap up IFabricationViewConnections
                  var connectionArray = fabricationViewEntity.Entities.OfType<IFabricationViewConnection>().ToArray();
                  FabricationDesignCache.FabricationConnectionsMap.Add(drawFabricationView, connectionArray);
               }
            }
         }
      }

      /// <summary>
      /// Cleans up the fabrication view entities after design.
      /// </summary>
      internal static void CleanupFabricationViewEntitiesAfterDesign()
      {
         // After this, the lookups fall back to reading or recalculating per call.
         FabricationDesignCache = null;
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Gets the Orthogonal Connecting Entities that may intersect a target entity
      /// </summary>
      /// <param name="entity">The entity</param>
      /// <returns>An enumerable, never null.</returns>
      public static IEnumerable<ICreateOrthogonalConnections> GetInterferingConnections(
         IEntity entity)
      {
         var job = entity.ContainingJob;
         // During a design run the job's connection list comes from the cache; outside one, or for
         // a job not cached, it is gathered from the job again. Either way only entities whose
         // bounds roughly overlap are returned.
         if (FabricationDesignCache == null ||
             !FabricationDesignCache.JobInterferencesMap.TryGetValue(job, out var orthogonalConnections))
            orthogonalConnections = job.Entities.Filter<ICreateOrthogonalConnections>(true);

         // Materialised so the rough intersection test runs once rather than on every enumeration.
         orthogonalConnections = orthogonalConnections.Where(s => RoughlyIntersects(entity, s)).ToArray();
         return orthogonalConnections;
      }

      /// <summary>
      /// Get3Ds the primitives of the specified entity
      /// </summary>
      /// <param name="entity">The entity</param>
      /// <param name="useCache">if set to <c>true</c> then the cached result will be used.</param>
      /// <returns>The primitives</returns>
      public static PrimitiveBuffer Get3DPrimitives(IEntity entity, bool useCache = true)
      {
         var buffer = ((EntityBase)entity).LastDrawnPrimitives.GetBuffer(ViewType.Graphics3D);
         // Projection entities are always rebuilt because their buffer depends on other entities;
         // other entities reuse the last drawn 3D buffer unless useCache is false. A rebuilt
         // buffer is stored back on the entity.
         if (buffer == null || entity is IDrawFabricationViewProjection || !useCache)
         {
            if (entity is IDrawFabricationViewProjection projectionEntity)
               buffer = projectionEntity.GetFabricationViewProjectionBuffer();
            else
               buffer = ((IDraw)entity).GetDrawingBuffer(ViewType.Graphics3D, DrawingBufferArgs.Default);

            ((EntityBase)entity).LastDrawnPrimitives.SetBuffer(ViewType.Graphics3D, buffer);
         }

         return buffer;
      }

      /// <summary>
      /// Clips the specified primitives to the specified 3d bounds.
      /// </summary>
      /// <param name="memberBounds">The member bounds.</param>
      /// <param name="gp">The specified <see cref="GroupPrimitive"/> primitives.</param>
      /// <param name="inflate">The inflate.</param>
      /// <param name="addSlice">When true, addes extra faces to any polygons that intesect an edge. Downside is the extra time required to clip.</param>
      /// <param name="clippedGP">The clipped result of the global 3d orientated specified primitives.</param>
      /// <returns><b>true</b> if there are any remaining primitives. <b>false</b> if there are no remaining primitives.</returns>
      public static bool Clip(CubeF memberBounds, GroupPrimitive gp, float inflate, bool addSlice,
         out GroupPrimitive clippedGP)
      {
         // CubeF is a value passed by copy here only if it is a struct; the inflation affects just
         // the bounds used for this clip.
         memberBounds.Inflate(inflate);

         // Tilted members need to be clipped to member boundaries
         var poly = new PolygonN(new FPoint(memberBounds.Left, memberBounds.Top),
            new FPoint(memberBounds.Right, memberBounds.Top),
            new FPoint(memberBounds.Right, memberBounds.Bottom),
            new FPoint(memberBounds.Left, memberBounds.Bottom));
         var clipper = new Primitives3DClipper();

         // only slice when geometry is not huge
         if (addSlice)
         {
            // Slicing is dropped when any solid has more than 20 faces, to limit clipping time on
            // heavy geometry.
            addSlice = gp.Primitives.Flatten().OfType<Solid3D>().All(s => s.Faces.Count <= 20);
         }

         clippedGP = clipper.Clip(gp, poly, memberBounds.Front, memberBounds.Back, addSlice);
         if (addSlice)
         {
            // Sliced faces are new surfaces, so textures are cleared rather than stretched over
            // them.
            clippedGP.Primitives.Flatten().OfType<Primitive3D>().ToList().ForEach(p => p.TextureName = string.Empty);
         }

         return clippedGP.Primitives.Any();
      }

      /// <summary>
      /// Returns an identity transform when none of the entities is a fabrication view.
      /// </summary>
      public static Transform GetLocalizationTransform(params IEntity[] entities)
      {
         var drawFabricationViewEntities = entities?.Filter<IDrawFabricationView>(true)?.ToArray();
         if (!(drawFabricationViewEntities?.Any() ?? false))
            return new Transform();

         var useBothOrientations = drawFabricationViewEntities.Length > 1;
         ViewOrientation orientation;
         // When the first entity is a connection, its own orientation is used and a single
         // orientation applies even if several views are given.
         if (entities[0] is IDrawFabricationView)
            orientation = drawFabricationViewEntities[0].GetOrthogonalViewOrientation();
         else if (entities[0] is IDrawOrthogonalConnections firstConnection)
         {
            orientation = firstConnection.GetOrthogonalViewOrientation();
            useBothOrientations = false;
         }
         else
            orientation = drawFabricationViewEntities[0].GetOrthogonalViewOrientation();

         var transform = new Matrix3D();
         if (useBothOrientations)
            transform.CreateTransformation(
               new Plane3D(-orientation.ViewAxisY, orientation.ViewOrigin),
               -orientation.ViewAxisZ,
               new Plane3D(Vector3D.UnitY),
               Vector3D.UnitZ);
         else
            transform.CreateTransformation(
               new Plane3D(-orientation.ViewAxisZ, orientation.ViewOrigin),
               orientation.ViewAxisY,
               new Plane3D(Vector3D.UnitY),
               Vector3D.UnitZ);
         return new Transform();
      }

      #endregion

      #region Internal Methods

      /// <summary>
      /// Calculates the needed data for fabrication views
      /// </summary>
      /// <param name="entity">The <see cref="IDrawFabricationView"/>.</param>
      /// <returns>An enumerable.</returns>
      /// <remarks>
      /// Initializes and updates both datasets for storage on <see cref="IFabricationViewContainer"/> and to be access from in <see cref="IDrawFabricationView"/>.
      /// </remarks>
      internal static IEnumerable<IFabricationViewConnection> CalculateConnectionData(IDrawFabricationView entity)
      {
         var data = new List<IFabricationViewConnection>();

         // get list of possible connected entities
         var touchingEntities = GetTouchingEntities(entity);
         // Nothing to classify, so an empty list is returned and no geometry is built.
         if (!touchingEntities.Any())
            return data; //nothing connected, return empty data

         // Get and modify 3D geometric primitives of current member based on its global orientation.
         var member3dBuffer = Get3DPrimitives(entity).CreateCopy();
         var transform = GetLocalizationTransform(entity);
         member3dBuffer.GeometricTransform(transform);


         // setup orientations
         SetupMemberProjectionViews(member3dBuffer, out var frontOrient, out var topOrient, out var memberFaceBounds, out var memberEdgeBounds);
         CubeF memberBounds3d = member3dBuffer.WorldBounds3D;

         // Process members intersecting with current member
         foreach (var connection in touchingEntities)
         {
            // Same copy rule as for the member buffer.
            var connectionBuffer3d = Get3DPrimitives(connection).CreateCopy();
            if (!connectionBuffer3d.Any()) //has no 3D geometry
               continue;

            // transform to model orientation
            connectionBuffer3d.GeometricTransform(transform);

            if (!TryClipConnectionGeometry(memberBounds3d, connectionBuffer3d, out GroupPrimitive intersectGP, out float clippingTolerance))
               continue;

            // extract points
            var points3d = ExtractIntersectionPoints(intersectGP);
            if (!points3d.Any())
               continue;

            // go 2D for classification
            var intersectFaceBounds = GetPointBounds(points3d.Select(p => frontOrient.Project(p)));
            var intersectEdgeBounds = GetPointBounds(points3d.Select(p => topOrient.Project(p)));

            // Member geometry might become vertical, or zero length, after it's been set in its parent local orientation?
            var validDetails = Units.TolQuarterInchToInternal;
            // A quarter-inch threshold keeps slivers from numerical noise from being treated as
            // real contact. The connection is skipped only when neither view has a real extent.
            bool IsFaceBoundsValid = intersectFaceBounds.Width.IsNotZero(validDetails) &&
               intersectFaceBounds.Height.IsNotZero(validDetails);
            bool IsEdgeBoundsValid = intersectEdgeBounds.Width.IsNotZero(validDetails) &&
               intersectEdgeBounds.Height.IsNotZero(validDetails);
            if (!(IsFaceBoundsValid || IsEdgeBoundsValid))
               continue;

            // classify - output a connection or not.
            var outputType =
               ClassifyConnectionOutputType(intersectFaceBounds, intersectEdgeBounds,
                  memberFaceBounds, memberEdgeBounds,
                  IsFaceBoundsValid, IsEdgeBoundsValid,
                  clippingTolerance,
                  connection, intersectGP, frontOrient,
                  out float diameter, out float width, out float height);

            if (outputType == FabricationConnectionOutputType.None)
               continue;

            var centerFaceInt = GetRectCenter(intersectFaceBounds);
            var centerEdgeInt = GetRectCenter(intersectEdgeBounds);

            // find attached face
            var attachedFaceType = DetermineAttachedFace(IsFaceBoundsValid, IsEdgeBoundsValid, centerFaceInt, centerEdgeInt,
               memberFaceBounds, memberEdgeBounds);

            // Centre of all extracted intersection points in 3D.
            var centerPoint = (Point3D)CubeF.FromPoints(points3d).Center;

            // calc data
            var a = Math.Abs(memberFaceBounds.X - centerFaceInt.X);
            var b = Math.Max(memberFaceBounds.Bottom, memberFaceBounds.Top) -
               centerFaceInt.Y;
            var pos = new FPoint(a, b);
            var fabSize = new SizeF(width, height);
         }

         // update connection display names
         var drawnStructuralParent = entity.FindParent<IOrthogonalConnectionsProvider>();
         // Connections owned by another structural parent are renamed after that parent; those
         // under the member's own parent keep their names.
         foreach (IFabricationViewConnection fabricationViewConnectionData in data)
         {
            IOrthogonalConnectionsProvider connectionEntityParent = fabricationViewConnectionData.GetConnectionEntity().FindParent<IOrthogonalConnectionsProvider>();
            if (connectionEntityParent != null && !ReferenceEquals(connectionEntityParent, drawnStructuralParent))
            {
               fabricationViewConnectionData.Name = GetIFabricationViewEntityName(connectionEntityParent);
            }
         }


         return data;
      }

      /// <summary>
      /// Get current saved fabrication view data (if entity data not changed).
      /// </summary>
      /// <param name="entity">The <see cref="IDrawFabricationView"/>.</param>
      /// <returns>An enumerable.</returns>
      public static IEnumerable<IFabricationViewConnection> GetConnectionDatas_NoChanges(IDrawFabricationView entity)
      {
         // Inside a design run the cached result is returned; otherwise stored data is used when
         // current, else it is recalculated on every call.
         if (FabricationDesignCache != null && FabricationDesignCache.FabricationConnectionsMap.TryGetValue(entity, out var connections))
         {
            return connections;
         }

         var fabricationViewEntity = entity.ContainingJob.FabricationViewContainer.GetFabricationView(entity);
         if (fabricationViewEntity == null || fabricationViewEntity.NeedsConnectionUpdate)
         {
            // not connected or needs connection update, need to recalc
            return CalculateConnectionData(entity);
         }

         // data is already up to date
         return fabricationViewEntity.Entities.OfType<IFabricationViewConnection>();
      }

      /// <summary>
      /// Get the number of penetrations, if any
      /// </summary>
      /// <param name="entity">The <see cref="IDrawFabricationView"/>.</param>
      /// <returns>The number of penetrations.</returns>
      public static int? GetNumberOfPenetrations(IDrawFabricationView entity)
      {
         // Null means no stored fabrication view and no cached data, which is distinct from zero
         // penetrations.
         if (FabricationDesignCache != null && FabricationDesignCache.FabricationConnectionsMap.TryGetValue(entity, out var connections1))
         {
            return connections1.Count(c => c.OutputType == FabricationConnectionOutputType.Penetration);
         }

         var fabricationViewEntity = entity.ContainingJob.FabricationViewContainer.GetFabricationView(entity);
         if (fabricationViewEntity != null)
         {
            return fabricationViewEntity.Entities.OfType<IFabricationViewConnection>().Count(c => c.OutputType == FabricationConnectionOutputType.Penetration);
         }

         return null;
      }

      /// <summary>
      /// Gets entity name
      /// </summary>
      /// <param name="obj">The object</param>
      /// <returns>The name</returns>
      /// <remarks>
      /// This method should not be used elsewhere, it is here due to project structure.
      ///
      /// Gets Name value, but doesn't include reference to IAbstractModelWall since that project references ServiceInterfaces.
      /// </remarks>
      internal static string GetIFabricationViewEntityName(object obj)
      {
         if (obj is IEntityLabel entityLabel)
         {
            return entityLabel.Label.Text;
         }

         if (obj is IEntity entity)
         {
            return entity.EntityName;
         }

         // Fallback text when the object has neither a label nor an entity name.
         return "N/A";
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Gets the touching entities for calculating fabication view connection data.
      /// </summary>
      /// <param name="entity">The entity</param>
      /// <returns>An enumerable, never null.</returns>
      private static IEnumerable<IEntity> GetTouchingEntities(IDrawFabricationView entity)
      {
         var results =
            GetInterferingConnections(entity)
               .OfType<IEntity>();

         // Other connections of the same structural parent are added, excluding the entity itself.
         var drawnStructuralParent = entity.FindParent<IOrthogonalConnectionsProvider>();
         if (drawnStructuralParent != null)
         {
            var otherStructufraConnections = drawnStructuralParent.GetOrthogonalConnections()
               .Where(c => !ReferenceEquals(c, entity))
               .Where(s => RoughlyIntersects(entity, s));

            results = results.Concat(otherStructufraConnections)
               .ToArray();
         }

         // Surface contacts of the member, or of its nearest structural parent, are added. For
         // each contact the other party is taken; providers contribute their own connections
         // instead of themselves. Distinct removes entities found by more than one route.
         if (entity is IStructural structural ||
             (structural = entity.FindParent<IStructural>()) != null)
         {
            var structuralArray = entity.ContainingJob.ConnectionManager.GetAllConnectionInvolvingIStructural(structural).Where(c => c.Geometry == ContactGeometry.Surface)
                                      .Select(c => c.Supported == structural ? c.Supporter : c.Supported)
                                      .ToArray();
            results = results.Concat(structuralArray.Where(s => !(s is IOrthogonalConnectionsProvider))
                                          .Where(s => RoughlyIntersects(entity, s)))
                                  .Concat(structuralArray.OfType<IOrthogonalConnectionsProvider>()
                                          .SelectMany(p => p.GetOrthogonalConnections())
                                          .Where(s => RoughlyIntersects(entity, s))).Distinct().ToArray();
         }

         return results;
      }

      private static bool RoughlyIntersects(IEntity e1, IEntity e2)
      {
         var bounds1 = Get3DPrimitives(e1).WorldBounds3D;
         var bounds2 = Get3DPrimitives(e2).WorldBounds3D;
         // Only the second box is grown by the tolerance so that touching faces still count as
         // intersecting.
         bounds2.Inflate(Units.ToleranceDistance);
         return bounds1.Intersects(bounds2);
      }

      /// <summary>
      /// Sets up the member projection views for obtaining its face bounds and if needed edge bounds.
      /// </summary>
      /// <param name="member3dBuffer">The primitive buffer of the member being projected.</param>
      /// <param name="frontOrient">The front projection view orientation.</param>
      /// <param name="topOrient">The top projection view orientation.</param>
      /// <param name="memberFaceBounds">The member face bounds.</param>
      /// <param name="memberEdgeBounds">The member edge bounds, which may be empty.</param>
      private static void SetupMemberProjectionViews(
         PrimitiveBuffer member3dBuffer,
         out ViewOrientation frontOrient, out ViewOrientation topOrient,
         out RectangleF memberFaceBounds, out RectangleF memberEdgeBounds)
      {
         // setup orientations (hard-coded to definition kept in model space from ServiceManager)
         frontOrient = new ViewOrientation(Vector3DStruct.UnitX, Vector3D.UnitZ)
         {
            ViewOrigin = default(Vector3DStruct)
         };

         var fp2ds = DrawingPrimitiveUtility.Project3DPrimitives(member3dBuffer,
            new Project3DPrimitiveArgs(frontOrient));
         memberFaceBounds = fp2ds.WorldBounds;


         // The top view looks down the front view's vertical axis, so its Y runs across the
         // member's thickness; that gives the edge bounds.
         topOrient = new ViewOrientation(frontOrient.ViewAxisX, -frontOrient.ViewAxisZ)
         {
            ViewOrigin = frontOrient.ViewOrigin
         };

         var ep2ds = DrawingPrimitiveUtility.Project3DPrimitives(member3dBuffer,
            new Project3DPrimitiveArgs(topOrient));
         memberEdgeBounds = ep2ds.WorldBounds;
      }

      /// <summary>
      /// Tries to clip the connection geometry to the member bounds.
      /// </summary>
      /// <param name="memberBounds3d">The member 3D bounds.</param>
      /// <param name="connectionBuffer3d">The connection 3D buffer.</param>
      /// <param name="intersectGP">The intersect group.</param>
      /// <param name="clippingTolerance">The clipping tollernace.</param>
      /// <returns>True if the connection geometry was able to be clipped to the member bounds, false otherwise.</returns>
      private static bool TryClipConnectionGeometry(
         CubeF memberBounds3d, PrimitiveBuffer connectionBuffer3d,
         out GroupPrimitive intersectGP, out float clippingTolerance)
      {
         // Tilted members need to be clipped to member boundaries (to fix possible rounding errors)
         clippingTolerance = 0;
         // First try a clip to the exact member bounds; only if nothing survives is the box grown
         // by a sixteenth of an inch, to catch geometry lost to rounding on tilted members. The
         // tolerance used is returned so the size calculation can take it back out.
         if (Clip(memberBounds3d, connectionBuffer3d.FirstGroup, clippingTolerance,
            false, out intersectGP))
            return true;

         clippingTolerance = Units.TolSixteenthInchToInternal;
         if (Clip(memberBounds3d, connectionBuffer3d.FirstGroup, clippingTolerance,
            false, out intersectGP))
            return true;

         return false;
      }

      private static IEnumerable<Point3D> ExtractIntersectionPoints(GroupPrimitive intersectGP)
      {
         var result = intersectGP.Primitives.Flatten()
            .OfType<Primitive3D>()
            .SelectMany(p => p.ExtractPolygons())
            .SelectMany(p => p.GetPoints3D()).ToArray();
         return result;
      }

      static FabricationConnectionOutputType ClassifyConnectionOutputType(
         RectangleF intersectFaceBounds, RectangleF intersectEdgeBounds,
         RectangleF memberFaceBounds, RectangleF memberEdgeBounds,
         bool touchesFace, bool touchesEdge,
         float clippingTolerance,
         IEntity connection, GroupPrimitive intersectGP, ViewOrientation frontOrient,
         out float diameter, out float width, out float height)
      {
         // Default when none of the tests below apply, including when the connection only touches
         // the edge view.
         var result = FabricationConnectionOutputType.Mark;
         if (touchesFace)
         {
            diameter = GetMaxDimension(intersectFaceBounds, clippingTolerance, out width,
               out height);
            // A connection that covers the whole face (or edge) of the member in both directions
            // is not a hole or notch in the member, so nothing is output for it.
            if (width.IsGreaterThanOrEqual(memberFaceBounds.Width, Units.ToleranceDistance) &&
                height.IsGreaterThanOrEqual(memberFaceBounds.Height, Units.ToleranceDistance))
               result = FabricationConnectionOutputType.None;
         }
         else
         {
            diameter = GetMaxDimension(intersectEdgeBounds, clippingTolerance, out width,
               out height);
            if (width.IsGreaterThanOrEqual(memberEdgeBounds.Width, Units.ToleranceDistance) &&
                height.IsGreaterThanOrEqual(memberEdgeBounds.Height, Units.ToleranceDistance))
               result = FabricationConnectionOutputType.None;
         }

         var centerEdgeInt = GetRectCenter(intersectEdgeBounds);
         var centerEdgeMem = memberEdgeBounds.Y + memberEdgeBounds.Height /
            2f; // Get center Y
         // The meeting passes through the profile only when its centre lies on the member's edge
         // centre line within a sixteenth of an inch; anything off that line stays a mark.
         bool isProjectionThroughProfile =
            centerEdgeInt.Y.IsEqual(centerEdgeMem, Units.TolSixteenthInchToInternal);
         if (result != FabricationConnectionOutputType.None &&
             touchesFace && touchesEdge && isProjectionThroughProfile)
         {
            // Spanning the member's full depth on both views means the connection cuts the member
            // right through, so no detail is output.
            if (intersectFaceBounds.Top.IsEqual(memberFaceBounds.Top, Units.ToleranceDistance) &&
                intersectFaceBounds.Bottom.IsEqual(memberFaceBounds.Bottom,
                   Units.ToleranceDistance) &&
                intersectEdgeBounds.Top.IsEqual(memberEdgeBounds.Top, Units.ToleranceDistance) &&
                intersectEdgeBounds.Bottom.IsEqual(memberEdgeBounds.Bottom, Units.ToleranceDistance))
               result = FabricationConnectionOutputType.None;
            else
            {
               // Non modelled walls don't create a penetration
               // WB-6400: The if statement below is a hack to prevent a modelled connection from attaching to a Non-modelled wall
               if (connection is IStructural structural &&
                   structural.StructureType == StructuralType.Obstruction &&
                   structural.StructureSubTypeFlags.HasFlag(
                      StructuralSubTypeFlag.NonModelled))
               {
                  result = FabricationConnectionOutputType.Mark;
               }
               else if ((intersectFaceBounds.Top.IsGreaterThan(memberFaceBounds.Top,
                            Units.TolSixteenthInchToInternal) &&
                         intersectFaceBounds.Bottom.IsLessThan(memberFaceBounds.Bottom,
                            Units.TolSixteenthInchToInternal)) ||
                        (intersectEdgeBounds.Top.IsGreaterThan(memberEdgeBounds.Top,
                            Units.TolSixteenthInchToInternal) &&
                         intersectEdgeBounds.Bottom.IsLessThan(memberEdgeBounds.Bottom,
                            Units.TolSixteenthInchToInternal)))
               {
                  result = FabricationConnectionOutputType.Penetration;
                  // Circular connections are measured from the clipped geometry projected onto the
                  // front view, using the larger of width and height as the hole size, then
                  // snapped to a standard diameter.
                  if (connection is ICreateCircularOrthogonalConnections circlePenetrationConn &&
                      circlePenetrationConn.IsCircularConnection)
                  {
                     // project out using only x,y coordinates
                     var circlePrimitiveProj = intersectGP.Primitives
                        .Project3DPrimitives(new Project3DPrimitiveArgs(frontOrient)).WorldBounds;
                     var holeSize = (float)Math.Max(circlePrimitiveProj.Width,
                        circlePrimitiveProj
                           .Height);
                     diameter = GetHoleDiameter(holeSize);
                     if (diameter == 0)
                     {
                        result = FabricationConnectionOutputType.Mark;
                        diameter = holeSize;
                     }
                  }
               }
               else
                  result = FabricationConnectionOutputType.Notch;
            }
         }
         return result;
      }
      private static FabricationAttachedFaceType DetermineAttachedFace(bool touchesFace, bool touchesEdge, 
         PointF intersectFaceCenter2d, PointF intersectEdgeCenter2d, RectangleF memberFaceBounds,
         RectangleF memberEdgeBounds)
      {
         // When the face is touched, the edge view decides front or back; with edge contact only,
         // the face view decides top or bottom. Ties go to Back or Top.
         if (touchesFace && touchesEdge || touchesFace)
         {
            // See which edge is closest to connection center
            float distFromBot = Math.Abs(intersectEdgeCenter2d.Y - memberEdgeBounds.Top);
            float distFromTop = Math.Abs(intersectEdgeCenter2d.Y - memberEdgeBounds.Bottom);
            if (distFromTop <= distFromBot)
               return FabricationAttachedFaceType.Back;
            
            return FabricationAttachedFaceType.Front;
         }
         else
         {
            // See which face (top or bottom) is closest to connection center
            float distFromBot = Math.Abs(intersectFaceCenter2d.Y - memberFaceBounds.Top);
            float distFromTop = Math.Abs(intersectFaceCenter2d.Y - memberFaceBounds.Bottom);
            if (distFromTop <= distFromBot)
               return FabricationAttachedFaceType.Top;

            return FabricationAttachedFaceType.Bottom;
         }
      }

      private static RectangleF GetPointBounds(IEnumerable<PointF> points)
      {
             // More robust than a for loop that may not evaluate initial or final value correctly.
             return points.Aggregate(
                 (left: float.PositiveInfinity, top: float.PositiveInfinity,
                  right: float.NegativeInfinity, bottom: float.NegativeInfinity),
                 (acc, p) => (Math.Min(acc.left, p.X), Math.Min(acc.top, p.Y),
                              Math.Max(acc.right, p.X), Math.Max(acc.bottom, p.Y)),
                 acc => new RectangleF(acc.left, acc.top,
                                acc.right - acc.left, acc.bottom - acc.top));
      }

      private static PointF GetRectCenter(RectangleF rect)
      {
         return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
      }

      private static float GetMaxDimension(RectangleF bounds, float clippingTolerance, out float width,
         out float height)
      {
         width = bounds.Width;
         // Only the height is reduced by the clipping tolerance, since the inflated box can add
         // that much to the measured height. With a tolerance of 0 the bounds are used unchanged;
         // e.g. a height of 10 with a tolerance of 0.0625 gives 9.9375.
         height = bounds.Height - clippingTolerance;
         return Math.Max(width, height);
      }

      private static float GetHoleDiameter(float actualHoleDiameter)
      {
         // The range table is read once, on first use, and kept for the life of the process; it is
         // not cleared by CleanupFabricationViewEntitiesAfterDesign, so edits to the file need a
         // restart to be seen.
         if (_holeDiameterRanges == null)
            _holeDiameterRanges = ReadHoleDiameterRangesCsv();

         // Returns the Value of the first range, ordered by Low, whose Low is exceeded and whose
         // High is not, both within ToleranceDistance. A size that falls in no range gives 0, and
         // the caller then treats the meeting as a mark with its measured size instead of a hole.
         return _holeDiameterRanges.FirstOrDefault(r => r.IsBetween(actualHoleDiameter, Units.ToleranceDistance))?.Value ??
                0.0f;
      }

      private static IEnumerable<HoleDiameterRanges> ReadHoleDiameterRangesCsv()
      {
         var results = new List<HoleDiameterRanges>();
         var fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
            "Hole_Diameter_Ranges.csv");
         // A file next to the assembly takes precedence over the embedded copy, so the table can
         // be changed on site without a rebuild.
         if (File.Exists(fileName))
         {
            // The first line is a header and is skipped; lines that fail to parse are dropped
            // without error.
            foreach (string line in File.ReadLines(fileName).Skip(1))
            {
               if (TryParseHoleDiameterRangeLine(line, out HoleDiameterRanges item))
               {
                  results.Add(item);
               }
            }
         }
         else
         {
            // Fallback when no file sits beside the assembly; the embedded resource name has to
            // match the build's resource path exactly or the stream cannot be read.
            using (Stream stream = typeof(FabricationViewHelper).Assembly.GetManifestResourceStream("Daldaren.ServiceManager.CommonCommands.Entities.Hole_Diameter_Ranges.csv"))
            using (StreamReader reader = new StreamReader(stream))
            {
               // Skip headers
               bool isHeader = true;
               string line;
               while ((line = reader.ReadLine()) != null)
               {
                  if (isHeader)
                  {
                     isHeader = false;
                     continue;
                  }
                  if (TryParseHoleDiameterRangeLine(line, out HoleDiameterRanges item))
                  {
                     results.Add(item);
                  }
               }
            }
         }
         // Sorted by Low so that where ranges overlap, the one with the lowest Low wins in
         // GetHoleDiameter.
         return results.OrderBy(r => r.Low).ToArray();
      }

      private static bool TryParseHoleDiameterRangeLine(string line, out HoleDiameterRanges range)
      {
         range = null;
         string[] values = line.Split(',');
         // Only lines of exactly three fields are accepted; a trailing comma or a fourth column
         // makes Split return more values and the line is skipped. Invariant culture keeps "1.5"
         // parsing the same under every regional setting.
         if (values.Length == 3 &&
             float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float low) &&
             float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float high) &&
             float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
         {
            // The table is written in the system length unit and converted to internal units here,
            // so all comparisons against measured sizes happen in internal units.
            range = new HoleDiameterRanges()
            {
               Low = UnitsFactory.DefaultInstance.DistanceToInternal(low, Units.LengthUnits.System),
               High = UnitsFactory.DefaultInstance.DistanceToInternal(high, Units.LengthUnits.System),
               Value = UnitsFactory.DefaultInstance.DistanceToInternal(value, Units.LengthUnits.System)
            };
            return true;
         }
         return false;
      }

      #endregion
   }
}
