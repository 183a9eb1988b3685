/*
 * Clips, trims and extends a member's plies against planes, moves or transforms the member in
 * plan, and rebuilds it from its stored creation settings. Each edit is recorded in the `mods`
 * collection. `ReBuild` and `ReMember` copy that collection, recreate the geometry and replay
 * every record through `RunModification`, so trims survive a rebuild. The member has a local
 * frame: its origin is `Axis[0]`, and Z, Y and roll angles come from the three axis points in
 * `CalculateRotationAngles`. `RotateTranslate` and its helpers map points between world and local
 * coordinates with those cached cosines and sines. The drawing entry points choose the web and
 * flange output when the material is a shape material, and a plain per-facet solid otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Member
{
    internal partial class CMember : IMember, ISimpleMember, IPersist, ISerializable
    {
        /// <summary>
        /// Clips or trims every ply to a plane. It checks the plane and both end faces, then
        /// offsets the plane by `materialDepth` where the end test asks for it. If the plane
        /// crosses both the top and bottom right-surface lines (and no member cut is forced), it
        /// records and runs a trim-extend. Otherwise it records and runs a full clip. When any step
        /// fails, all plane-based records and all clipping are removed.
        /// </summary>
        public bool ClipToPlane(Plane3D thePlane, Guid planeID, float materialDepth, FaceType theFace, bool plumbStart, bool plumbEnd, ref Strings.ID errorMessageID, bool forceMemberCut)
        {
            bool value = false;
            // A vertical plane is turned away with the best-fit error before any geometry or
            // record is touched.
            if (thePlane.IsVertical(TOLERANCE))
            {
                errorMessageID = Strings.ID.E_BestFitFailed;
                return false;
            }

            Point3D intersectionPt;
            LineSeg3D topLine = RightTopSurfaceLine;
            // The surface lines are compared with the member axis in plan. A line running the
            // other way is reversed, so index 0 is at the axis start and index 1 at the axis end;
            // the end tests below depend on that order.
            LineEq memberAxisEq = new LineEq(axis[0].Point2D(), axis[1].Point2D());
            LineEq lineEq = new LineEq(topLine[0].Point2D(), topLine[1].Point2D());
            if (memberAxisEq.LineDirection != lineEq.LineDirection)
                topLine.SwapEnds();

            LineSeg3D bottomLine = RightBottomSurfaceLine;
            lineEq = new LineEq(bottomLine[0].Point2D(), bottomLine[1].Point2D());
            if (memberAxisEq.LineDirection != lineEq.LineDirection)
                bottomLine.SwapEnds();

            // The face points are only checked for presence: a member lacking either end face
            // cannot be clipped.
            ArrayList endPoints = ExtractFacePoints(FaceType.EndEnd);
            ArrayList startPoints = ExtractFacePoints(FaceType.EndStart);
            if (endPoints == null || endPoints.Count == 0 || startPoints == null || startPoints.Count == 0)
            {
                errorMessageID = Strings.ID.E_BestFitFailed;
                return false;
            }
            // For a start face the far end of the top line (`topLine[1]`) is tested, and for any
            // other face the near end. If that point is above the plane, the plane is replaced by
            // a parallel one at `-materialDepth`, for example `ParallelPlane(-1.5)` for a depth of
            // 1.5. The shifted plane is what gets recorded below.
            if (materialDepth > 0.0)
            {
                switch (theFace)
                {
                    case FaceType.EndStart:
                    case FaceType.CutStart:
                        if (thePlane.IsPointAbove(topLine[1], Units.ToleranceDistance))
                        {
                            thePlane = thePlane.ParallelPlane(-materialDepth);
                        }
                        break;
                    case FaceType.EndEnd:
                    // `default` shares this branch, so `CutEnd` and any other face type test
                    // `topLine[0]`.
                    default:
                        if (thePlane.IsPointAbove(topLine[0], Units.ToleranceDistance))
                        {
                            thePlane = thePlane.ParallelPlane(-materialDepth);
                        }
                        break;
                }
            }
            // `intersectionPt` is overwritten and never read; only whether the plane crosses each
            // line matters.
            bool bTopHeightPreserved = thePlane.Intersect(topLine, out intersectionPt);
            bool bBottomHeightPreserved = thePlane.Intersect(bottomLine, out intersectionPt);
            if (!bTopHeightPreserved && !bBottomHeightPreserved)
            {
                errorMessageID = Strings.ID.E_BestFitFailed;
                return false;
            }

            try
            {
                List<ModificationObject> existingMods = new List<ModificationObject>();
                // On a member that is already clipped, the earlier plane-based records are
                // collected for the ply clip and each ply's clipping is removed first. The new cut
                // therefore starts from unclipped plies, while the old records stay in `mods`.
                if (mods != null && IsClipped)
                {
                    ModType[] modType = new ModType[] 
                    {
                        ModType.ClipToPlane,
                        ModType.TrimExtendToPlane,
                        ModType.TrimMemberToPlane,
                        ModType.DeepTrimExtendToPlane
                    };
                    existingMods = mods.GetExistingModifications(modType);
                    foreach (Polyhedron phed in Members)
                    {
                        phed.RemoveClipping();
                    }
                }

                // `RunModification` passes `forceMemberCut` as true, so replaying a stored
                // `ClipToPlane` record always takes the clip path and is never turned into a
                // trim-extend.
                if (bTopHeightPreserved && bBottomHeightPreserved && !forceMemberCut)
                {
                    // The trim record carries ply 0, an empty Guid, zero depth and no plumb flags,
                    // because the trim path uses only the plane and face.
                    AddModification(new ModificationObject(ModType.TrimExtendToPlane, 0, theFace, thePlane, new System.Guid(), 0f, false, false));
                    foreach (Polyhedron poly in Members)
                    {
                        // The unclipped points and facets are saved only the first time a ply is
                        // clipped, so repeated trims keep the original shape rather than an
                        // already trimmed one.
                        if (!poly.IsClipped)
                        {
                            poly.MemberCutDetails.OriginalPoints = new PointCollection(poly.Points);
                            poly.MemberCutDetails.SetOriginalFacets(poly.Facets);
                            poly.IsClipped = true;
                        }
                        // One failing ply rolls back every plane-based record, including the one
                        // just added, and all clipping on all plies. `errorMessageID` is left as
                        // the caller passed it.
                        if (!poly.TrimExtendToPlane(thePlane, theFace, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll))
                        {
                            RemoveClipToPlane();
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    // The clip record keeps the plane ID, material depth and plumb flags so the
                    // cut can be replayed in full.
                    AddModification(new ModificationObject(ModType.ClipToPlane, 0, theFace, thePlane, planeID, materialDepth, plumbStart, plumbEnd));
                    foreach (Polyhedron poly in Members)
                    {
                        value = poly.ClipToPlane(thePlane, planeID, Axis, CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll, theFace, plumbStart, plumbEnd, ref errorMessageID, existingMods);
                    }
                    // The result is checked only after every ply has been clipped.
                    if (!value)
                    {
                        RemoveClipToPlane();
                    }
                }
            }
            catch
            {
                // Any exception rolls back all plane-based records and clipping and reports
                // `E_UnknownError`.
                RemoveClipToPlane();
                errorMessageID = Strings.ID.E_UnknownError;
                return false;
            }
            return value;
        }

        /// <summary>
        /// Removes the plane-based cuts of one end face. It keeps a snapshot of every record whose
        /// face differs, of any type, and deletes all plane-based records. It then clears each
        /// ply's clipping and re-adds and replays the snapshot. The snapshot is taken before the
        /// deletion, so the records to restore are not lost.
        /// </summary>
        public void RemoveClipToPlane(FaceType theFace)
        {
            ModificationCollection modsForRun = new ModificationCollection();
            if (this.mods != null)
            {
                foreach (ModificationObject mod in this.mods)
                {
                    if (mod.EndFaceType != theFace)
                    {
                        modsForRun.Add(mod);
                    }
                }
            }
            if (this.mods != null)
            {
                ModType[] modType = new ModType[]
                {
                    ModType.ClipToPlane,
                    ModType.TrimExtendToPlane,
                    ModType.TrimMemberToPlane,
                    ModType.DeepTrimExtendToPlane
                };
                this.mods.DeleteExistingModifications(modType);
            }
            foreach (object obj in this.Members)
            {
                Polyhedron poly = obj as Polyhedron;
                if (poly != null)
                {
                    poly.RemoveClipping();
                }
            }
            // Each kept record is added back before it runs, so it is in `mods` again when later
            // rebuilds replay the list.
            foreach (ModificationObject mod in modsForRun)
            {
                AddModification(mod);
                RunModification(mod);
            }
        }

        /// <summary>
        /// Drops the four plane-based record types and clears clipping on each ply. Entries of
        /// `Members` that are not `Polyhedron` are skipped by the `as` cast.
        /// </summary>
        public void RemoveClipToPlane()
        {
            if (mods != null)
            {
                ModType[] modType = new ModType[] 
                {
                    ModType.ClipToPlane,
                    ModType.TrimExtendToPlane,
                    ModType.TrimMemberToPlane,
                    ModType.DeepTrimExtendToPlane
                };
                this.mods.DeleteExistingModifications(modType);
            }

            foreach (object obj in this.Members)
            {
                Polyhedron poly = obj as Polyhedron;
                if (poly != null)
                {
                    poly.RemoveClipping();
                }
            }
        }

        /// <summary>
        /// Recreates the member with a new material, reference axes, edge setting, ply count and
        /// growth, from the stored creation vertices and axis. It then replays the earlier records
        /// on the new plies.
        /// </summary>
        public void ReMember(IMaterial theMaterial, InPlaneRefAxis inPlane, OoPlaneRefAxis ooPlane, bool onEdge, int numPly, ShapeGrowth shapeGrowth)
        {
            myPly = numPly;
            // The records are copied before `Create`, and the replay walks the copy. Replayed
            // steps such as `ClipToPlane` add records to `mods` themselves, so that collection is
            // not enumerated while it grows.
            ModificationCollection oldMods = (mods == null) ? null : new ModificationCollection(mods);
            Point3DArray axis = CreateAxis;
            this.Create(createVertices.ExtractPoint(0), createVertices.ExtractPoint(1), axis[0], axis[1], axis[2], inPlane, ooPlane, theMaterial, onEdge, myPly, shapeGrowth);
            if (oldMods != null)
            {
                foreach (ModificationObject modificationObject in oldMods)
                {
                    this.RunModification(modificationObject);
                }
            }
        }

        /// <summary>
        /// Uses the standard colour mask for the web and flange masks as well.
        /// </summary>
        public void GetProjectionPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask standardColorMask)
        {
            GetProjectionPrimitives(gp, material, switchMask, standardColorMask, standardColorMask, standardColorMask);
        }

        public void GetProjectionPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask,  Mask standardColorMask, Mask webMask, Mask flangeMask)
        {
            // Shape materials are drawn with separate web and flange masks; any other material
            // goes to the private per-facet overload with `standardColorMask`.
            if (material is IShapeMaterial thisShapeMaterial)
                this.GetProjectionPrimitivesForShapeMaterialMember(gp, thisShapeMaterial, switchMask, webMask, flangeMask);
            else
                this.GetProjectionPrimitives(gp, switchMask, standardColorMask);
        }

        /// <summary>
        /// As with the projection, shape materials get their own elevation view; other materials
        /// use the visible-face and backside masks.
        /// </summary>
        public void GetElevationPrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask visibleFaceMask, Mask backsideMask, Mask webMask, Mask flangeMask,  Point3D reflectPt)
        {
            if (material is IShapeMaterial thisShapeMaterial)
                this.GetShapeMaterialElevationView(gp, thisShapeMaterial, switchMask, webMask, flangeMask, reflectPt);
            else
                this.GetElevationPrimitives(gp, switchMask, visibleFaceMask, backsideMask, reflectPt);
        }

        /// <summary>
        /// Uses one colour mask for the switch, visible-face, backside, web and flange roles.
        /// </summary>
        public void GetElevationPrimitives(GroupPrimitive gp, IMaterial material, Mask colorMask, Point3D reflectPt)
        {
            GetElevationPrimitives(gp, material, colorMask, colorMask, colorMask, colorMask, colorMask, reflectPt);
        }

        /// <summary>
        /// Applies a plan transformation: only X and Y go through `TransformPoint`, and Z is copied
        /// unchanged. With creation data present, it transforms the creation axis, the creation
        /// vertices and the stored records, then rebuilds. Without it, only the current axis and
        /// ply points are changed and nothing is rebuilt. It returns true in both cases.
        /// </summary>
        public bool GeometricTransform(ITransform theTransformation)
        {
            Point3DArray myAxis = CreateAxis;
            if (myAxis.Count > 0 && createVertices.Count > 0)
            {
                
                IMatrix theMatrix = theTransformation as IMatrix;
                // A mirroring matrix reverses handedness, so the Front and Back reference and
                // growth settings are swapped. Any other value is left as it is.
                if (theMatrix != null && theMatrix.IsMirrored())
                {
                    if (createOoPlane == OoPlaneRefAxis.Back)
                    {
                        createOoPlane = OoPlaneRefAxis.Front;
                    }
                    else if (createOoPlane == OoPlaneRefAxis.Front)
                    {
                        createOoPlane = OoPlaneRefAxis.Back;
                    }
                    if (createdShapeGrowth == ShapeGrowth.FromBack)
                    {
                        createdShapeGrowth = ShapeGrowth.FromFront;
                    }
                    else if (createdShapeGrowth == ShapeGrowth.FromFront)
                    {
                        createdShapeGrowth = ShapeGrowth.FromBack;
                    }
                }
                for (int i = 0; i < myAxis.Count; i++)
                {
                    FPoint thePoint = theTransformation.TransformPoint(myAxis[i].Point2D());
                    myAxis[i] = new Point3D(thePoint.X, thePoint.Y, myAxis[i].Z);
                }
                this.CreateAxis = myAxis;
                PointCollection newVertices = new PointCollection();
                for (int i = 0; i < createVertices.Count; i++)
                {
                    Point3D thePoint = createVertices.ExtractPoint(i);
                    FPoint newFPt = theTransformation.TransformPoint(thePoint.Point2D());
                    newVertices.Add(newFPt.X, newFPt.Y, thePoint.Z);
                }
                this.createVertices = newVertices;
                // The records are transformed before `ReBuild` replays them, so their stored
                // planes lie in the same frame as the rebuilt geometry.
                if (mods != null)
                {
                    mods.TransformModifications(theTransformation);
                }
                ReBuild();
            }
            else
            {
                // This branch is used when there are no creation axis or creation vertices to
                // rebuild from.
                myAxis = new Point3DArray(this.Axis);
                for (int i = 0; i < Axis.Count; i++)
                {
                    FPoint thePoint = theTransformation.TransformPoint(myAxis[i].Point2D());
                    myAxis[i] = new Point3D(thePoint.X, thePoint.Y, myAxis[i].Z);
                }
                Axis = myAxis;
                foreach (Polyhedron o in Members)
                {
                    Point3DArray p3DArray = o.ExtractAllPoints();
                    Point3DArray newPA = o.ExtractAllPoints();

                    foreach (Point3D thePoint in p3DArray)
                    {
                        FPoint newFPt = theTransformation.TransformPoint(thePoint.Point2D());
                        newPA.Add(new Point3D(newFPt.X, newFPt.Y, thePoint.Z));
                    }
                    o.Points = new PointCollection(newPA);
                }
            }
            return true;

        }

        public void Move(float x, float y, float z)
        {
            Move(new Vector3D(x, y, z));
        }

        /// <summary>
        /// Follows the same two-branch pattern as `GeometricTransform`, but shifts all three
        /// coordinates. With creation data, the axis, vertices and records are moved and the member
        /// is rebuilt. Otherwise the current axis and each ply are moved directly.
        /// </summary>
        private void Move(Vector3D translationVector)
        {
            Point3DArray myAxis = this.CreateAxis;
            if (myAxis.Count > 0 && createVertices.Count > 0)
            {
                for (int i = 0; i < myAxis.Count; i++)
                {
                    myAxis[i] += translationVector;
                }
                CreateAxis = myAxis;
                PointCollection newVertices = new PointCollection();
                for (int i = 0; i < createVertices.Count; i++)
                {
                    Point3D thePoint = createVertices.ExtractPoint(i) + translationVector;
                    newVertices.Add(thePoint.X, thePoint.Y, thePoint.Z);
                }
                createVertices = newVertices;
                if (mods != null)
                {
                    mods.Move(translationVector);
                }
                ReBuild();

            }
            else
            {
                myAxis = new Point3DArray(Axis);
                for (int i = 0; i < Axis.Count; i++)
                {
                    myAxis[i] += translationVector;
                }
                Axis = myAxis;
                foreach (Object o in Members)
                {
                    Polyhedron p = o as Polyhedron;
                    p.Move(translationVector.A, translationVector.B, translationVector.C);
                }
            }
        }

        public IMember CreateCopy()
        {
            return new CMember(this);
        }

        #region Helper Functions
        /// <summary>
        /// A null `mods` means "no records"; `AddModification` creates the collection again when
        /// needed.
        /// </summary>
        private void ClearModifications()
        {
            mods = null;
        }

        private void AddModification(ModificationObject mod)
        {
            if (mods == null)
            {
                mods = new ModificationCollection();
            }
            mods.Add(mod);
        }

        /// <summary>
        /// Replays one stored record. Types not listed, such as `TrimMemberToPlane`, and
        /// `FingerCut` do nothing.
        /// </summary>
        private void RunModification(ModificationObject mod)
        {
            switch (mod.Type)
            {
                case ModType.ClipToPlane:
                    // The stored plane already includes any depth offset applied when it was
                    // recorded. It is therefore replayed with zero depth so it is not shifted
                    // twice, and the resulting error ID is discarded.
                    Strings.ID errorMessageID = Strings.ID.E_BadClipToPlane;
                    ClipToPlane(mod.Plane, mod.PlaneID, 0f, mod.EndFaceType, mod.PlumbStart, mod.PlumbEnd, ref errorMessageID, true);
                    break;

                case ModType.DeepTrimExtendByDistance:
                    DeepTrimExtendByDistance(mod.PlyNumber, mod.Distance, mod.EndFaceType);
                    break;

                case ModType.DeepTrimExtendToPlane:
                    DeepTrimExtendToPlane(mod.PlyNumber, mod.Plane, mod.EndFaceType);
                    break;

                case ModType.TrimExtendByDistance:
                    TrimExtendByDistance(mod.Distance, mod.EndFaceType);
                    break;

                case ModType.TrimExtendToPlane:
                    TrimExtendToPlane(mod.Plane, mod.EndFaceType);
                    break;

                case ModType.FingerCut:
                    break;
            }
            return;
        }

        /// <summary>
        /// Recreates the plies from the first two creation vertices, the current height, the
        /// per-ply width, the three creation-axis points and the stored reference settings. It then
        /// replays a copy of the records. For example, a total width of 4.5 with `myPly` 3 gives
        /// plies 1.5 wide.
        /// </summary>
        private void ReBuild()
        {
            ModificationCollection oldMods = (mods == null) ? null : new ModificationCollection(mods);
            Point3DArray cAxis = CreateAxis;
            float height = this.GetHeight();
            float width = this.GetWidth()/this.myPly;
            this.Create(this.createVertices.ExtractPoint(0), this.createVertices.ExtractPoint(1), width, height, cAxis[0], cAxis[1], cAxis[2], createInPlane, createOoPlane, myPly, createdShapeGrowth);
            if (oldMods != null)
            {
                foreach (ModificationObject mod in oldMods)
                {
                    RunModification(mod);
                }
            }
        }

        /// <summary>
        /// Stores the creation vertices as coordinates in a new collection, and the axis in a new
        /// array, along with the reference and growth settings. `ReBuild`, `Move` and
        /// `GeometricTransform` work from these.
        /// </summary>
        private void RememberSettings(Point3DArray points, InPlaneRefAxis inPlane, OoPlaneRefAxis ooPlane, Point3DArray cAxis, ShapeGrowth shapeGrowth)
        {
            createVertices = new PointCollection(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                createVertices.Add(points[i].X, points[i].Y, points[i].Z);
            }
            createInPlane = inPlane;
            createOoPlane = ooPlane;
            createdShapeGrowth = shapeGrowth;
            CreateAxis = new Point3DArray(cAxis);
        }

        /// <summary>
        /// Deep trim extend may be used to clip correctly when trimming down dominant ply
        /// </summary>
        /// <param name="plyNumber">Ply to extend, assumes ply 1 is at the front</param>
        /// <param name="thePlane">Plane to intersect</param>
        /// <param name="theFace">The face to modify</param>
        private bool DeepTrimExtendToPlane(int plyNumber, Plane3D thePlane, FaceType theFace)
        {
            // Every plane-based record and all clipping are removed first, so a deep trim replaces
            // earlier plane cuts. The ply number becomes zero-based for indexing, while the record
            // keeps the one-based value so replay passes it in the same form. For example, ply 2
            // trims `Members[1]`; valid input is 1 to `Members.Count`.
            this.RemoveClipToPlane();
            plyNumber--;
            ModificationObject modificationObject = new ModificationObject(ModType.DeepTrimExtendToPlane, plyNumber + 1, theFace, thePlane, new System.Guid(), 0f, false, false);
            this.AddModification(modificationObject);
            if (plyNumber >= this.Members.Count || plyNumber < 0)
            {
                throw new ApplicationException("You are trying to TrimExtend a ply number greater than the number of ply, or less than 1");
            }
            ((Polyhedron) this.Members[plyNumber]).TrimExtendToPlane(thePlane, theFace, this.Axis, this.CosPhiZ, this.SinPhiZ, this.CosThetaY, this.SinThetaY, this.CosRoll, this.SinRoll);
            return true;
        }

        /// <summary>
        /// Takes a one-based ply number and extends or trims that ply by a distance. The prior
        /// plane-based cuts are removed, but earlier distance records stay, since that type is not
        /// in the removal list.
        /// </summary>
        private bool DeepTrimExtendByDistance(int plyNumber, float extendBy, FaceType theFace)
        {
            this.RemoveClipToPlane();
            ModificationObject modificationObject = new ModificationObject(ModType.DeepTrimExtendByDistance, plyNumber, theFace, extendBy);
            this.AddModification(modificationObject);
            if (plyNumber > this.Members.Count)
            {
                throw new ApplicationException("You are trying to TrimExtend a ply number greater than the number of ply");
            }
            ((Polyhedron) Members[plyNumber - 1]).TrimExtendByDistance(theFace, extendBy);
            return true;
        }

        /// <summary>
        /// Cuts back the first `numberOfPlyToCut` plies by amounts that grow by `plyDepth` per ply,
        /// passing them as negative distances. With `plyDepth` 1.5 and three plies from the front,
        /// the cuts are 1.5, 3.0 and 4.5. When dominant, the first ply is left uncut, giving 0, 1.5
        /// and 3.0. When starting at the back, the highest-index ply gets the smallest cut. No
        /// record is added, so rebuilds do not repeat it.
        /// </summary>
        private bool FingerCut(float plyDepth, int numberOfPlyToCut, bool bDominant, bool startAtFront, FaceType faceType)
        {
            this.RemoveClipToPlane();
            if (numberOfPlyToCut > this.GetPly())
            {
                throw new ApplicationException("You have elected to cut more ply pieces than this member contains");
            }
            float cutAmt = plyDepth;
            Polyhedron dummyPolyhedron = new Polyhedron(); // never used

            if (bDominant)
                cutAmt = 0;

            if (startAtFront)
            {
                for (int i = 0; i < numberOfPlyToCut; i++)
                {
                    ((Polyhedron) Members[i]).TrimExtendByDistance(faceType, -cutAmt);
                    cutAmt += plyDepth;
                }
            }
            else
            {
                for (int i = numberOfPlyToCut - 1; i > -1; i--)
                {
                    ((Polyhedron) Members[i]).TrimExtendByDistance(faceType, -cutAmt);
                    cutAmt += plyDepth;
                }
            }
            return true;
        }

        /// <summary>
        /// Derives the member frame from the three axis points. The direction from p0 to p1 gives
        /// `phiZ` (plan angle, from `Atan2(y, x)`) and `thetaY` (minus the arcsine of the Z share
        /// of its length). Angles under 1e-6 are snapped to cosine 1 and sine 0. For example, p01 =
        /// (3,4,0) gives cos 0.6, sin 0.8 about Z and no Y rotation.
        /// </summary>
        private void CalculateRotationAngles()
        {
            Point3D p0 = Axis[0];
            Point3D p1 = Axis[1];
            Point3D p2 = Axis[2];

            Point3D p01 = p1 - p0;

            // The ratio is clamped to [-1, 1] so rounding just past 1 cannot make `Asin` return
            // NaN.
            double thetaY = -Math.Asin(Math.Min(1, Math.Max(-1, p01.Z / (float)Math.Sqrt(p01.X * p01.X + p01.Y * p01.Y + p01.Z * p01.Z))));
            double phiZ = Math.Atan2((double)(p01.Y), (double)(p01.X));

            bool runY = !(Math.Abs((float)thetaY) < 0.000001f);
            bool runZ = !(Math.Abs((float)phiZ) < 0.000001f);
            this.cosPhiZ = runZ ? (float)Math.Cos(phiZ) : 1;
            this.sinPhiZ = runZ ? (float)Math.Sin(phiZ) : 0;
            this.cosThetaY = runY ? (float)Math.Cos(thetaY) : 1;
            this.sinThetaY = runY ? (float)Math.Sin(thetaY) : 0;

            //now rotate p2 by the other two angles and calculate the spin

            double roll = 0;

            // When p2 lies on p0 there is no direction for the roll, so it stays 0. After undoing
            // Z and Y, roll is `-Atan2(y, z)`: p2 on local +Z gives 0, and p2 on local +Y gives
            // -π/2.
            if (p0.SqDistance(p2) > 0.000001f)
            {
                Point3D thisPoint = p2.Translation(-p0.X, -p0.Y, -p0.Z);

                if (runZ)
                {
                    thisPoint = thisPoint.RotationZ(this.cosPhiZ, -this.sinPhiZ);
                }
                if (runY)
                {
                    thisPoint = thisPoint.RotationY(this.cosThetaY, -this.sinThetaY);
                }
                roll = -Math.Atan2(thisPoint.Y, thisPoint.Z);
            }
            bool runRoll = !(Math.Abs((float)roll) < 0.000001f);

            this.cosRoll = runRoll ? (float)Math.Cos(roll) : 1;
            this.sinRoll = runRoll ? (float)Math.Sin(roll) : 0;

            // Marks the cached cosines and sines as matching the current axis.
            anglesNeedUpdate = false;
        }

        /// <summary>
        /// Keeps only points that occur exactly once within `TOLERANCE`, comparing each point with
        /// all others, so cost grows with the square of the count. A point found twice is dropped
        /// entirely: [A, B, A, C] gives [B, C].
        /// </summary>
        private ArrayList XorPoints(ArrayList thePoints)
        {
            ArrayList newPoints = new ArrayList();
            int count = 0;
            foreach (Point3D point in thePoints)
            {
                count = 0;
                foreach (Point3D pt in thePoints)
                {
                    if (point.Equal(pt, TOLERANCE))
                    {
                        count++;
                    }
                }
                if (count == 1)
                {
                    newPoints.Add(point);
                }
            }
            return newPoints;
        }

        /// <summary>
        /// Starts from 1e9, so an empty list returns 1e9. Entries must be `FPoint`, or the
        /// `foreach` cast throws.
        /// </summary>
        private float MinX(ArrayList fPoints)
        {
            float minX = 1e+009f;
            foreach (FPoint point in fPoints)
            {
                if (point.X < minX)
                {
                    minX = point.X;
                }
            }
            return minX;
        }

        /// <summary>
        /// Same as `MinX` for Y; an empty list returns 1e9.
        /// </summary>
        private float MinY(ArrayList fPoints)
        {
            float minY = 1e+009f;
            foreach (FPoint point in fPoints)
            {
                if (point.Y < minY)
                {
                    minY = point.Y;
                }
            }
            return minY;
        }

        /// <summary>
        /// Largest X. It starts from -1e9, so an empty list returns -1e9.
        /// </summary>
        private float ExtremeX(ArrayList fPoints)
        {
            float val = -1e+009f;
            foreach (FPoint point in fPoints)
            {
                if (point.X > val)
                {
                    val = point.X;
                }
            }
            return val;
        }

        /// <summary>
        /// Largest Y; an empty list returns -1e9.
        /// </summary>
        private float ExtremeY(ArrayList fPoints)
        {
            float val = -1e+009f;
            foreach (FPoint point in fPoints)
            {
                if (point.Y > val)
                {
                    val = point.Y;
                }
            }
            return val;
        }

        /// <summary>
        /// A direction is only rotated, never translated. The rotated components are written back
        /// into `theVector`, which is then normalised.
        /// </summary>
        private void RotateVector(Vector3D theVector, bool bUndo)
        {
            Point3D thePoint = new Point3D(theVector.A, theVector.B, theVector.C);
            RotatePoint(ref thePoint, bUndo);
            theVector.A = thePoint.X;
            theVector.B = thePoint.Y;
            theVector.C = thePoint.Z;
            theVector.Normalise();
        }

        /// <summary>
        /// The forward mapping translates to the `Axis[0]` origin and then rotates. Undo rotates
        /// back first and then translates back, so each mapping reverses the other.
        /// </summary>
        private Point3D RotateTranslatePoint(Point3D thePoint, bool bUndo)
        {
            Point3D newPoint = thePoint;

            if (bUndo)
            {
                RotatePoint(ref newPoint, bUndo);
                TranslatePoint(ref newPoint, bUndo);
            }
            else
            {
                TranslatePoint(ref newPoint, bUndo);
                RotatePoint(ref newPoint, bUndo);
            }
            return newPoint;
        }

        /// <summary>
        /// Each rotation is skipped when its cosine is not below `cosRotationTol`, meaning its
        /// angle is close to zero. Forward applies Z, Y and then X with negated sines, taking world
        /// axes into the member frame. Undo applies X, Y and then Z with positive sines, so the two
        /// cancel.
        /// </summary>
        private void RotatePoint(ref Point3D thePoint, bool bUndo)
        {
            bool runRoll = CosRoll < cosRotationTol;
            bool runThetaY = CosThetaY < cosRotationTol;
            bool runPhiZ = CosPhiZ < cosRotationTol;
            if (bUndo)
            {
                if (runRoll)
                {
                    thePoint = thePoint.RotationX(CosRoll, SinRoll);
                }
                if (runThetaY)
                {
                    thePoint = thePoint.RotationY(CosThetaY, SinThetaY);
                }
                if (runPhiZ)
                {
                    thePoint = thePoint.RotationZ(CosPhiZ, SinPhiZ);
                }
            }
            else
            {
                if (runPhiZ)
                {
                    thePoint = thePoint.RotationZ(CosPhiZ, -SinPhiZ);
                }
                if (runThetaY)
                {
                    thePoint = thePoint.RotationY(CosThetaY, -SinThetaY);
                }
                if (runRoll)
                {
                    thePoint = thePoint.RotationX(CosRoll, -SinRoll);
                }
            }
        }

        /// <summary>
        /// The local origin is `Axis[0]`: forward subtracts it and undo adds it back.
        /// </summary>
        private void TranslatePoint(ref Point3D thePoint, bool bUndo)
        {
            Point3D translatePt = Axis[0];

            if (bUndo)
            {
                thePoint = thePoint.Translation(translatePt.X, translatePt.Y, translatePt.Z);
            }
            else
            {
                thePoint = thePoint.Translation(-translatePt.X, -translatePt.Y, -translatePt.Z);
            }
        }

        private PointCollection Vertices
        {
            get
            {
                // Builds a new collection from the extracted points on every get.
                return new PointCollection(this.ExtractAllPoints());
            }
        }

        /// <summary>
        /// For each ply, gathers the points of all the given face types. One ply's set is kept: it
        /// is replaced when there is only one member, when the kept set is empty, when no comparer
        /// is given (so the last ply wins), or when `comparePoints` reports that the new first
        /// point exceeds the kept one. The result is mapped back to world coordinates.
        /// </summary>
        private ArrayList ExtractFacePoints(FaceType[] types, SecondPointExceedsBounds comparePoints)
        {

            ArrayList thePoints = new ArrayList();
            foreach (Polyhedron poly in this.Members)
            {
                ArrayList newPoints = new ArrayList();
                foreach (FaceType type in types)
                {
                    newPoints.AddRange(poly.ExtractFacePoints(type));
                }
                if (this.Members.Count == 1 || thePoints.Count == 0 || comparePoints == null || comparePoints((Point3D)thePoints[0], (Point3D)newPoints[0]))
                {
                    thePoints = newPoints;
                }
            }
            return RotateTranslate(thePoints, true);
        }

        /// <summary>
        /// Builds one outline from the facets' points. Points that `XorPoints` finds only once seed
        /// the walk. Points from `NonUniquePoints` are taken out of the `OnEdgePoints` set. The
        /// walk starts at the first seed point not on an edge, and an empty seed list returns an
        /// empty list.
        /// </summary>
        private ArrayList Merge(Hashtable facetList, ArrayList pointList)
        {
            CFacet oldFace;
            Point3D point, point2, point3, nextPoint;

            ArrayList firstPoints = XorPoints(pointList);
            if (firstPoints.Count == 0)
            {
                return new ArrayList();
            }

            ArrayList insetPoints = NonUniquePoints(pointList);
            ArrayList facetPoints = new ArrayList();
            ArrayList onEdgePoints = OnEdgePoints(facetList);

            onEdgePoints = AminusB(onEdgePoints, insetPoints);


            int outerLoopCount = 0;
            point = (Point3D)firstPoints[outerLoopCount];
            while (IsElementOf(onEdgePoints, point) == true)
            {
                point = (Point3D)firstPoints[++outerLoopCount];
            }
            CFacet facet = FindFace(facetList, point, null);
            bool firstTime = true;
            point2 = point3 = point;
            // The loop ends when the walk returns to the start point (point3). firstTime lets the
            // first pass run, since point equals point3 at the start.
            while (point.Equal(point3, TOLERANCE) == false | firstTime)  //this condition determines if we have completed the loop or not
            {
                firstTime = false;
                // A seed point not on an edge is kept, and the walk moves to the next point of the
                // current facet. If that segment passes through an edge point, the walk switches
                // to the facet found by `FindFaceWithPointOnEdge`.
                if (IsElementOf(firstPoints, point) == true && !IsElementOf(onEdgePoints, point))
                {
                    facetPoints.Add(point);
                    point2 = point;
                    point = FindNextFacePoint(facetList, facet, point);
                    if (LineContainsPt(point2, point, onEdgePoints))
                        facet = FindFaceWithPointOnEdge(facetList, facet, point2, ref point, false);
                }
                else
                {
                    // An edge point is always kept. The walk changes facet only when the following
                    // point is also an edge point.
                    if (IsElementOf(onEdgePoints, point))
                    {
                        facetPoints.Add(point);
                        point2 = point;
                        nextPoint = FindNextFacePoint(facetList, facet, point2);
                        if (IsElementOf(onEdgePoints, nextPoint))
                        {
                            oldFace = FindFaceWithPointOnEdge(facetList, facet, point, ref nextPoint, true);
                        }
                        else
                        {
                            oldFace = facet;
                        }
                    }
                    else
                    {
                        // At a shared point the walk moves to another facet holding it. The point
                        // is kept only when the next point is not on the line through the last
                        // kept point, so points along a straight run are dropped.
                        oldFace = FindFace(facetList, point, facet);
                        nextPoint = FindNextFacePoint(facetList, oldFace, point);
                        if (!Daldaren.Geometry.LineEq3D.IsPointOnLine(nextPoint, point2, point, TOLERANCE))
                        {
                            facetPoints.Add(point);
                            point2 = point;
                        }
                    }
                    facet = oldFace;
                    point = nextPoint;
                }

            }
            return facetPoints;
        }

        private LineEq3D MemberAxisReferenceLine
        {
            get
            {
                // The line runs from `Axis[1]` to `Axis[0]`, opposite to the axis order used
                // elsewhere.
                return new LineEq3D(Axis[1], Axis[0]);
            }
        }

        /// <summary>
        /// Makes one `Solid3D` per ply, with each facet's vertices mapped to world coordinates.
        /// Plies without facets add nothing. Afterwards `gp.Mask` takes in the masks of every
        /// primitive in `gp`, including any added before this call.
        /// </summary>
        private void GetProjectionPrimitives(GroupPrimitive gp, Mask switchMask, Mask colorMask)
        {
            ArrayList arrayList = new ArrayList();
            foreach (Polyhedron polyhedron in Members)
            {
                Solid3D s3d = new Solid3D(switchMask, colorMask);
                foreach (CFacet facet in polyhedron.Facets)
                {
                    arrayList.Clear();
                    // Vertices are added from the last to the first, so each face is passed with
                    // its winding reversed.
                    for (int i = facet.nVertices() - 1; i >= 0; i--)
                    {
                        arrayList.Add(facet.Vertex(i, polyhedron.Points));
                    }
                    ArrayList unTransformedPoint3DList = RotateTranslate(arrayList, true);
                    List<Point3D> list = new List<Point3D>();
                    foreach (Point3D point3D in unTransformedPoint3DList)
                    {
                        list.Add(new Point3D(point3D.X, point3D.Y, point3D.Z));
                    }
                    s3d.AddFace(list);
                }
                if (polyhedron.Facets.Count > 0)
                {
                    gp.Primitives.Add(s3d);
                }
            }
            foreach (Primitive primitive in gp.Primitives)
            {
                gp.Mask |= primitive.Mask;
            }
        }

        #endregion

        /// <summary>
        /// True when any record is a `GeometricTransform` or `Translation` type. Neither
        /// `GeometricTransform` nor `Move` here adds such records; they change the existing records
        /// in place.
        /// </summary>
        public bool Fixup_HasGeometricTransform
        {
            get
            {
                bool result = false;
                if (mods != null)
                {
                    foreach (ModificationObject mod in mods)
                    {
                        if (mod.Type == ModType.GeometricTransform || mod.Type == ModType.Translation)
                        {
                            result = true;
                            break;
                        }
                    }
                } return result;
            }
        }

        /// <summary>
        /// Maps each point between world and member frames into a new list and leaves the input
        /// unchanged: undo goes from local to world, forward from world to local. With every
        /// rotation skipped and `Axis[0]` = (10,0,0), forward takes (12,3,0) to (2,3,0), and undo
        /// brings it back.
        /// </summary>
        public System.Collections.ArrayList RotateTranslate(System.Collections.ArrayList points, bool bUndo) 
        { 
            ArrayList newPoints = new ArrayList();

            // The rotation flags are worked out once per call, using the same tolerance test as
            // `RotatePoint`.
            bool runRoll = CosRoll < cosRotationTol;
            bool runThetaY = CosThetaY < cosRotationTol;
            bool runPhiZ = CosPhiZ < cosRotationTol;
            foreach (Point3D sourcePoint in points)
            {
                Point3D point = sourcePoint;
                if (bUndo)
                {
                    if (runRoll)
                        point = point.RotationX(CosRoll, SinRoll);
                    if (runThetaY)
                        point = point.RotationY(CosThetaY, SinThetaY);
                    if (runPhiZ)
                        point = point.RotationZ(CosPhiZ, SinPhiZ);
                    Point3D translatePt = Axis[0];
                    point = point.Translation(translatePt.X, translatePt.Y, translatePt.Z);
                }
                else
                {
                    Point3D translatePt = Axis[0];
                    point = point.Translation(-translatePt.X, -translatePt.Y, -translatePt.Z);
                    if (runPhiZ)
                        point = point.RotationZ(CosPhiZ, -SinPhiZ);
                    if (runThetaY)
                        point = point.RotationY(CosThetaY, -SinThetaY);
                    if (runRoll)
                        point = point.RotationX(CosRoll, -SinRoll);
                }
                newPoints.Add(point);
            } 
            return newPoints; 
        }
    }
}
