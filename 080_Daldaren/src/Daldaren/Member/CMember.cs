/*
 * Represents a structural member as a list of polyhedra, one per ply, whose points are held in a
 * local frame. Each polyhedron is built relative to the axis origin and turned by the negated
 * stored rotation angles. Query methods such as ExtractAllPoints, View and GetBoundingPlanPolygon
 * pass the same origin and angles to map results back to global space. The constructors either
 * size rectangular boxes from explicit dimensions or a material and place them with growth
 * offsets, or they extrude a given profile; both paths set Axis before building, so the lazily
 * computed angles match the geometry. The axis is persisted as float arrays and the cached views
 * of it are rebuilt on demand; loading accepts older file versions with different entry names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Materials;
using Daldaren.Serialization;
using Shared = Daldaren.Shared;
using Service = Daldaren.ServiceInterfaces;
using Units = Daldaren.Shared.Units;
using Daldaren.Interfaces;
using System.Runtime.Serialization;

namespace Daldaren.Member
{
    [Serializable]
    partial class CMember
        : IMember
        , ISimpleMember
        , IPersist
        , ISerializable
    {
        /// <summary>
        /// A rotation step is skipped when its cosine is at or above this value, which means an
        /// angle under about 0.081 degrees (1 - θ²/2 = 0.999999 gives θ ≈ 0.0014 rad). Cosines
        /// below it, including negative ones for turns past 90 degrees, trigger the rotation in
        /// both IntCreate overloads.
        /// </summary>
        const float cosRotationTol = 0.999999f;
        const float TOLERANCE = 0.001f;
        const int NumberOfSidesForCircular = 16;

        /// <summary>
        /// Can be null. The copy constructor, ApplyPlaneCutsFromAnotherMember and IsEndClipped all
        /// check it before reading, and deserialization assigns whatever was stored.
        /// </summary>
        ModificationCollection mods;

        /// <summary>
        /// Width and height are used as given. The private float Create overload applies the growth
        /// settings, plies and axis placement.
        /// </summary>
        public CMember(Point3D startPoint,
                           Point3D endPoint,
                           float materialWidth,
                           float materialHeight,
                           Point3D originAxis,
                           Point3D xAxis,
                           Point3D zAxis,
                           InPlaneRefAxis verticalGrowth,
                           OoPlaneRefAxis horizontalGrowth,
                           int numberOfPly,
                           ShapeGrowth shapeGrowth)
        {
            Create(
                startPoint,
                endPoint,
                materialWidth,
                materialHeight,
                originAxis,
                xAxis,
                zAxis,
                verticalGrowth,
                horizontalGrowth,
                numberOfPly,
                shapeGrowth
            );
        }

        /// <summary>
        /// The section size comes from the material: the matching Create overload picks width and
        /// height from it, then delegates to the float overload.
        /// </summary>
        public CMember(Point3D startPoint,
                           Point3D endPoint,
                           Point3D originAxis,
                           Point3D xAxis,
                           Point3D zAxis,
                           InPlaneRefAxis verticalGrowth,
                           OoPlaneRefAxis horizontalGrowth,
                           IMaterial material,
                           bool bOnEdge,
                           int numberOfPly,
                           ShapeGrowth shapeGrowth)
        {
            Create(
                startPoint,
                endPoint,
                originAxis,
                xAxis,
                zAxis,
                verticalGrowth,
                horizontalGrowth,
                material,
                bOnEdge,
                numberOfPly,
                shapeGrowth
            );
        }

        /// <summary>
        /// Only ClipToPlane modifications are taken, and only when the source is a CMember whose
        /// modification collection exists. Any other source leaves this member unchanged.
        /// </summary>
        public void ApplyPlaneCutsFromAnotherMember(IMember origMember)
        {
            List<ModificationObject> cutModifications = null;
            ModType[] patterns = { ModType.ClipToPlane };
            if ((patterns.Length) != 0
                && origMember is CMember
                && ((CMember)origMember).mods != null)
                cutModifications = ((CMember)origMember).mods.GetExistingModifications(patterns);

            // Null covers both a source that is not a CMember and a source without modifications.
            if (cutModifications == null) return;
            foreach (ModificationObject mod in cutModifications)
            {
                // IsClipped is read again on every pass, so once a clip has been applied, each
                // later one first calls RemoveClipToPlane for its own end face type before being
                // added and run.
                if (this.IsClipped)
                    this.RemoveClipToPlane(mod.EndFaceType);
                this.AddModification(mod);
                this.RunModification(mod);
            }
        }

        /// <summary>
        /// Builds the member from a supplied profile and face list extruded by depth, rather than
        /// from a start and end line. CreateMember stacks the extra plies.
        /// </summary>
        public CMember(Point3DArray thePoints,
                       ArrayList theFaces,
                       float depth,
                       Point3D originAxis,
                       Point3D xAxis,
                       Point3D zAxis,
                       int numberOfPly)
        {
            CreateMember(
                thePoints,
                theFaces,
                depth,
                originAxis,
                xAxis,
                zAxis,
                numberOfPly
            );
        }

        /// <summary>
        /// Copies the creation settings and axis values. The vertex collection, the modification
        /// collection and each polyhedron are rebuilt through their own copy constructors rather
        /// than shared with the source.
        /// </summary>
        protected CMember(CMember memberToCopy)
        {
            this.myPly = memberToCopy.myPly;
            this.createInPlane = memberToCopy.createInPlane;
            this.createOoPlane = memberToCopy.createOoPlane;
            this.createdShapeGrowth = memberToCopy.createdShapeGrowth;

            // createAxis
            this.CreateAxis = memberToCopy.CreateAxis;

            this.createVertices = new PointCollection(memberToCopy.createVertices);

            // memberAxis
            this.Axis = memberToCopy.Axis;

            // Modification List
            if(memberToCopy.mods != null)
                this.mods = new ModificationCollection(memberToCopy.mods);

            // Members is created lazily by its getter, so these adds go into a new list belonging
            // to this copy.
            foreach(Polyhedron poly in memberToCopy.Members)
                this.Members.Add(new Polyhedron(poly));

            // The trig cache is not copied; the next angle read recomputes it.
            this.anglesNeedUpdate  = true;

            // Drops the cached Point3DArray, so Axis rebuilds it from memberAxis on first read.
            this.axis = null;
        }

        CMember()
        { }

        #region Serialization
        /// <summary>
        /// This is the version written with new data. The reading constructor accepts 0 up to this
        /// value and sets ver to it once loading ends.
        /// </summary>
        [NonSerialized] const byte currentFileVersion = 3;
        byte ver = currentFileVersion;

        /// <summary>
        /// A missing "ver" entry means version 0. Versions 0 and 1 keep the polyhedra under
        /// "members" and later versions under "_members". Version 0 stores the axis and creation
        /// points as Point3DArray objects; later versions store them as raw float arrays.
        /// </summary>
        private CMember(SerializationInfo info, StreamingContext context)
        {
            if (info.Contains("ver"))
                ver = (byte)info.GetValue("ver", typeof(byte));
            else
                ver = 0;

            // older files stored the polyhedrons as "members"
            if (ver <= 1)
                Members = (ArrayList)info.GetValue("members", typeof(ArrayList));
            // Exactly one of the two reads runs, because ver is either at most 1 or above it.
            if (ver > 1)
                Members = (ArrayList)info.GetValue("_members", typeof(ArrayList));

            myPly = (int)info.GetValue("myPly", typeof(int));
            createInPlane = (InPlaneRefAxis)info.GetValue("createInPlane", typeof(InPlaneRefAxis));
            createOoPlane = (OoPlaneRefAxis)info.GetValue("createOoPlane", typeof(OoPlaneRefAxis));

            // Data saved before shape growth was recorded is given FromBack.
            if (info.Contains("createdShapeGrowth"))
                createdShapeGrowth = (ShapeGrowth)info.GetValue("createdShapeGrowth", typeof(ShapeGrowth));
            else
                createdShapeGrowth = ShapeGrowth.FromBack;

            mods = (ModificationCollection)info.GetValue("mods", typeof(ModificationCollection));

            // The Point3DArray values are converted through the Axis and CreateAxis setters, which
            // fill memberAxis and initialAxis row by row. A null entry leaves the field
            // initialiser in place.
            if (ver == 0)
            {
                Point3DArray oldAxis = (Point3DArray)info.GetValue("axis", typeof(Point3DArray));
                if ((object)oldAxis != null)
                    Axis = oldAxis;

                Point3DArray oldCreatePoints = (Point3DArray)info.GetValue("createPoints", typeof(Point3DArray));
                if ((object)oldCreatePoints != null)
                    createVertices = new PointCollection(oldCreatePoints);

                Point3DArray oldCreateAxis = (Point3DArray)info.GetValue("createAxis", typeof(Point3DArray));
                if ((object)oldCreateAxis != null)
                    CreateAxis = oldCreateAxis;
            }
            else
            {
                // Later versions store the arrays directly. initialAxis may come back null, in
                // which case CreateAxis returns an empty array.
                memberAxis = (float[,])info.GetValue("memberAxis", typeof(float[,]));
                createVertices = (PointCollection)info.GetValue("createVertices", typeof(PointCollection));
                initialAxis = (float[,])info.GetValue("initialAxis", typeof(float[,]));
            }

            // Set after reading, so the loaded object carries the current version rather than the
            // version it was read from.
            ver = currentFileVersion;
        }

        /// <summary>
        /// Writing is handed to SerializeHelper.DataOut. The entry names and types it writes must
        /// match what the reading constructor above expects for the current version.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        #region Properties
        ArrayList _members;
        /// <summary>
        /// Created empty on first read when unset, so iterating Members never meets null. The
        /// setter can replace the whole list.
        /// </summary>
        ArrayList Members
        {
            get
            {
                if (_members == null)
                    _members = new ArrayList();
                return _members;
            }
            set
            {
                _members = value;
            }
        }
        #endregion
        #region position and direction

        /// <summary>
        /// Three rows of X, Y, Z: the member origin, a point on its x axis and a point on its z
        /// axis, after Create has moved them by the vertical growth offset. This array is what gets
        /// deserialized; axis is only a cached view of it.
        /// </summary>
        float[,] memberAxis = new float[3,3];
        [NonSerialized] Point3DArray axis;
        /// <summary>
        /// The getter builds axis from memberAxis once and returns that same instance until the
        /// setter clears it. Changes made to the returned points are not written back to
        /// memberAxis. The setter copies value.Count rows, so more than three points raise an index
        /// exception and fewer leave the remaining rows unchanged. Setting the axis does not touch
        /// anglesNeedUpdate; Create raises that flag itself before setting the axis.
        /// </summary>
        Point3DArray Axis
        {
            get
            {
                if(axis == null)
                {
                    axis = new Point3DArray();
                    axis.Add(   new Point3D(    memberAxis[0, 0], 
                                                memberAxis[0, 1], 
                                                memberAxis[0, 2]));
                    axis.Add(   new Point3D(    memberAxis[1, 0],
                                                memberAxis[1, 1],
                                                memberAxis[1, 2]));
                    axis.Add(   new Point3D(    memberAxis[2, 0],
                                                memberAxis[2, 1],
                                                memberAxis[2, 2]));
                }
                return axis;
            }
            set 
            {
                axis = null;
                for(int i=0; i < value.Count; i++)
                {
                    memberAxis[i,0] = value[i].X;
                    memberAxis[i,1] = value[i].Y;
                    memberAxis[i,2] = value[i].Z;
                }
            }
        }

        /// <summary>
        /// Must not be 0. For values of 1 or more, creation adds this many polyhedra to Members.
        /// </summary>
        int myPly;

        // add in case we need to Create a member from a stock quant
        // if so, and we need to know if we should rotate the dims [width,height]... 
        InPlaneRefAxis createInPlane;
        OoPlaneRefAxis createOoPlane;
        PointCollection createVertices = new PointCollection();
        ShapeGrowth createdShapeGrowth;
        /// <summary>
        /// Stays null until the CreateAxis setter runs. Its rows follow the same origin, x, z order
        /// as memberAxis.
        /// </summary>
        float[,] initialAxis;

        // used to track how a member was actually created
        Point3DArray CreateAxis
        {
            get
            {
                Point3DArray result = new Point3DArray();
                if(initialAxis != null)
                {
                    result.Add(new Point3D(initialAxis[0,0], initialAxis[0,1], initialAxis[0,2]));
                    result.Add(new Point3D(initialAxis[1,0], initialAxis[1,1], initialAxis[1,2]));
                    result.Add(new Point3D(initialAxis[2,0], initialAxis[2,1], initialAxis[2,2]));
                }
                return result; 
            }
            set
            {
                if(initialAxis == null)
                    initialAxis = new float[3,3];
                for(int i=0; i < value.Count; i++)
                {
                    initialAxis[i,0] = value[i].X;
                    initialAxis[i,1] = value[i].Y;
                    initialAxis[i,2] = value[i].Z;
                }
            }
        }
        #endregion
        #region rotation angles
        /// <summary>
        /// Raised whenever the polyhedra are rebuilt or copied. While it is set, each of the six
        /// angle properties below calls CalculateRotationAngles before returning its cached field.
        /// </summary>
        [NonSerialized] bool anglesNeedUpdate = true;

        /// <summary>
        /// Cosine of the rotation about Z. IntCreate applies this rotation first, and View and
        /// GetBoundingPlanPolygon use it to map between local and global plan positions.
        /// </summary>
        [NonSerialized] float cosPhiZ;

        float CosPhiZ
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return cosPhiZ;
            }
        }

        [NonSerialized] float sinPhiZ;

        float SinPhiZ
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return sinPhiZ;
            }
        }
        /// <summary>
        /// Cosine of the rotation about Y. IntCreate applies it after the Z rotation and before the
        /// roll.
        /// </summary>
        [NonSerialized] float cosThetaY;

        float CosThetaY
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return cosThetaY;
            }
        }

        [NonSerialized] float sinThetaY;

        float SinThetaY
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return sinThetaY;
            }
        }

        [NonSerialized] float cosRoll;                 // ccw rotation angle about x axis

        float CosRoll
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return cosRoll;
            }
        }

        [NonSerialized] float sinRoll;                 // ccw rotation angle about x axis

        float SinRoll
        {
            get
            {
                if(anglesNeedUpdate)
                {
                    CalculateRotationAngles();
                }
                return sinRoll;
            }
        }
        #endregion
        #region ctor helpers
        /// <summary>
        /// Chooses the section size from the material before delegating. A hollow steel shape with
        /// both diameters nonzero uses the outside diameter for both sides, giving a square box
        /// around the tube. Otherwise onEdge keeps ActualDepth as the height and ActualWidth as the
        /// width, and flat placement swaps them. With ActualWidth 1.5 and ActualDepth 3.5, the box
        /// is 1.5 wide and 3.5 high on edge, and 3.5 wide and 1.5 high flat.
        /// </summary>
        private void Create(Point3D startPoint,
                           Point3D endPoint,
                           Point3D originAxis,
                           Point3D xAxis,
                           Point3D zAxis,
                           InPlaneRefAxis verticalGrowth,
                           OoPlaneRefAxis horizontalGrowth,
                           IMaterial material,
                           bool onEdge,
                           int numberOfPly,
                           ShapeGrowth shapeGrowth)
		{
			float width;
			float depth;
            if((material.InventoryMaterial as IInventorySteelMaterial) != null  && 
                (material.InventoryMaterial as IInventorySteelMaterial).Shape.IsHollow() && 
                 (material.InventoryMaterial as IInventorySteelMaterial).InsideDiameter != 0 && 
                  (material.InventoryMaterial as IInventorySteelMaterial).OutsideDiameter != 0)
            {
                depth = (material.InventoryMaterial as IInventorySteelMaterial).OutsideDiameter;
                width = (material.InventoryMaterial as IInventorySteelMaterial).OutsideDiameter;
            }
            else if(onEdge)
            {
                depth = material.ActualDepth;
                width = material.ActualWidth;
            }
			else
			{
                width = material.ActualDepth;
                depth = material.ActualWidth;
			}


            Create(
                startPoint,
                endPoint,
                width,
                depth,
                originAxis,
                xAxis,
                zAxis,
                verticalGrowth,
                horizontalGrowth,
                numberOfPly,
                shapeGrowth
            );
        }

        /// <summary>
        /// Resets the polyhedron list, the modifications and the trig cache, and records the raw
        /// inputs through RememberSettings. It then shifts the axis and the end points by the
        /// growth offsets and builds one box per ply with IntCreate. Axis must be set before the
        /// first IntCreate, because IntCreate translates by Axis[0] and reads the rotation angles.
        /// </summary>
        private void Create(Point3D startPoint,
                               Point3D endPoint,
                               float materialWidth,
                               float materialHeight,
                               Point3D originAxis,
                               Point3D xAxis,
                               Point3D zAxis,
                               InPlaneRefAxis verticalGrowth,
                               OoPlaneRefAxis horizontalGrowth,
                               int numberOfPly,
                               ShapeGrowth shapeGrowth)
        {
            _members = new ArrayList();
            this.anglesNeedUpdate = true;

            this.myPly = numberOfPly;
            this.ClearModifications();

            // Only zero is rejected. By this point the list and the modifications have already
            // been cleared.
            if (this.myPly == 0)
            {
                throw new ArgumentNullException("Ply", "Ply can not be Null or 0. If you are using a single ply member, pass 1 (one).");
            }

            // Create a point for each end of the member.
            Point3DArray memberEnds = new Point3DArray();
            memberEnds.Add(startPoint);
            memberEnds.Add(endPoint);

            Point3DArray extremeAxis = new Point3DArray();
            extremeAxis.Add(originAxis);
            extremeAxis.Add(xAxis);
            extremeAxis.Add(zAxis);

            // Receives the raw ends and axis points before any growth offset is applied.
            RememberSettings(
                memberEnds, 
                verticalGrowth, 
                horizontalGrowth,
                extremeAxis, 
                shapeGrowth
            );

            #region Line Stuff
            float memberWidth = materialWidth;
            float memberHeight = materialHeight;

            float length = (float)endPoint.Distance(startPoint);

            // The directions are taken from the two axis points relative to the origin point.
            // yAxisV is their cross product, computed before normalising, so only its direction
            // matters.
            Vector3D xAxisV = new Vector3D(xAxis - originAxis);
            Vector3D zAxisV = new Vector3D(zAxis - originAxis);
            Vector3D yAxisV = xAxisV.CrossProduct(zAxisV);

            xAxisV.Normalise();
            zAxisV.Normalise();
            yAxisV.Normalise();


            Vector3D verticalGrowthOffset = new Vector3D(0f, 0f, 0f);
            switch (verticalGrowth)
            {
                case InPlaneRefAxis.Top:
                    verticalGrowthOffset = verticalGrowthOffset + zAxisV * -memberHeight;
                    break;
                case InPlaneRefAxis.Center:
                    verticalGrowthOffset = verticalGrowthOffset + zAxisV * (-memberHeight * 0.5f);
                    break;
                case InPlaneRefAxis.Bottom:
                    break;
            }

            // First lets adjust for the fact that where we draw the bottom line of the RectangedPolygon
            // is not where the member sits.
            Point3DArray points = new Point3DArray();
            // The stored axis gets only the vertical offset. The horizontal ply offset below is
            // applied to the start and end points alone.
            points.Add(originAxis + verticalGrowthOffset);
            points.Add(xAxis + verticalGrowthOffset);
            points.Add(zAxis + verticalGrowthOffset);
            this.Axis = new Point3DArray(points);

            // Now lets see if we need to adjust for our horizonal growth (ie: kluged stacking).
            switch (horizontalGrowth)
            {
                case OoPlaneRefAxis.Back:
                    verticalGrowthOffset = verticalGrowthOffset + yAxisV * (((float)(this.GetPly() - 1) * memberWidth));
                    break;
                case OoPlaneRefAxis.Center:
                    verticalGrowthOffset = verticalGrowthOffset + yAxisV * (((float)(this.GetPly() - 1) * memberWidth * 0.5f) - memberWidth * 0.5f);
                    break;
                case OoPlaneRefAxis.Front:
                    verticalGrowthOffset = verticalGrowthOffset + yAxisV * -memberWidth;
                    break;
            }

            // The start and end carry both offsets. IntCreate then measures them relative to
            // Axis[0], which holds only the vertical one.
            Point3D tempStart = startPoint + verticalGrowthOffset;
            Point3D tempEnd = endPoint + verticalGrowthOffset;

            // First ply. IntCreate appends each box to Members, so the order of plies in Members
            // follows this loop.
            this.IntCreate(memberWidth, memberHeight, tempStart, tempEnd);

            if (this.myPly != 1)
            {
                // Each further ply starts one width further along -yAxisV than the previous one,
                // so the plies sit side by side with no gap. With width 1.5, the second and third
                // plies start 1.5 and 3.0 from the first.
                for (int ply = 1; ply < this.myPly; ply++)
                {
                    tempStart = tempStart + yAxisV * -memberWidth;
                    tempEnd = tempEnd + yAxisV * -memberWidth;

                    this.IntCreate(memberWidth, memberHeight, tempStart, tempEnd);
                }
            }
            #endregion
        }

        /// <summary>
        /// Profile-based counterpart of Create. The axis points are stored unchanged, with no
        /// growth offsets and no RememberSettings call. The first ply is extruded from thePoints,
        /// and each further ply is built from the previous ply's Back face points with the same
        /// faces and depth vector.
        /// </summary>
        private void CreateMember(Point3DArray thePoints,
                                    ArrayList theFaces,
                                      float depth,
                                      Point3D originAxis,
                                      Point3D xAxis,
                                      Point3D zAxis,
                                      int numberOfPly)
        {
            Members = new ArrayList();
            this.anglesNeedUpdate = true;

            // reloading a current member
            this.myPly = numberOfPly;
            this.ClearModifications();

            if (this.myPly == 0)
            {
                throw new ArgumentNullException("Ply", "Ply can not be Null or 0. If you are using a single ply member, pass 1 (one).");
            }

            Point3DArray extremeAxis = new Point3DArray();
            extremeAxis.Add(originAxis);
            extremeAxis.Add(xAxis);
            extremeAxis.Add(zAxis);
            this.Axis = extremeAxis;

            this.IntCreate(thePoints, theFaces, depth);

            if (this.myPly != 1)
            {
                for (int ply = 1; ply < this.myPly; ply++)
                {
                    // Indexing ply - 1 reads the polyhedron added in the previous pass, so the
                    // plies chain one after another.
                    Point3DArray tempPoints = ((Polyhedron)Members[(ply - 1)]).ExtractFacePoints(FaceType.Back);

                    Polyhedron plyPoly = new Polyhedron(tempPoints, theFaces, new Point3D(0, depth, 0));
                    Members.Add(plyPoly);
                    // OriginalPoints and the original facets are recorded right after creation,
                    // before any modification, as in both IntCreate overloads.
                    plyPoly.MemberCutDetails.OriginalPoints = new PointCollection(plyPoly.Points);
                    plyPoly.MemberCutDetails.SetOriginalFacets(plyPoly.Facets);
                }
            }
        }

        /// <summary>
        /// Builds one rectangular box in the member's local frame. Start and end are moved so that
        /// Axis[0] becomes the origin, then turned using the negated sine of each stored angle that
        /// exceeds the tolerance: Z first, then Y, then X. Width extends along local -Y and height
        /// along local +Z from the line. For example, start (0,0,0), end (10,0,0), width 1.5 and
        /// height 3.5 give corners 0-3 at Y 0 and corners 4-7 at Y -1.5, each with Z of 0 or 3.5.
        /// </summary>
        bool IntCreate(float Width,
                       float height,
                       Point3D start,
                       Point3D ender)
        {
            Polyhedron poly = new Polyhedron();
                
            Point3D normalOrigin = Axis[0];
            Point3D normOffsetStart = start.Translation(-normalOrigin.X, -normalOrigin.Y, -normalOrigin.Z);
            Point3D normOffsetEnd = ender.Translation(-normalOrigin.X, -normalOrigin.Y, -normalOrigin.Z);

            // Each step is skipped when its angle is within cosRotationTol, so members already
            // aligned with the global axes are not rotated at all.
            if(this.CosPhiZ < cosRotationTol)
            {
                normOffsetStart = normOffsetStart.RotationZ(CosPhiZ, -SinPhiZ);
                normOffsetEnd = normOffsetEnd.RotationZ(CosPhiZ, -SinPhiZ);
            }

            if(this.CosThetaY < cosRotationTol)
            {
                normOffsetStart =normOffsetStart.RotationY(CosThetaY, -SinThetaY);
                normOffsetEnd =normOffsetEnd.RotationY(CosThetaY, -SinThetaY);
            }

            if(this.CosRoll < cosRotationTol)
            {
                normOffsetStart = normOffsetStart.RotationX(CosRoll, -SinRoll);
                normOffsetEnd = normOffsetEnd.RotationX(CosRoll, -SinRoll);
            }

            float h = height;
            float w = Width;

            // points
            poly.Points = new PointCollection();
            poly.Facets = new ArrayList();
            poly.Points.Add(normOffsetStart.X, normOffsetStart.Y, normOffsetStart.Z);
            poly.Points.Add(normOffsetStart.X, normOffsetStart.Y, normOffsetStart.Z + h);
            poly.Points.Add(normOffsetEnd.X, normOffsetEnd.Y, normOffsetEnd.Z + h);
            poly.Points.Add(normOffsetEnd.X, normOffsetEnd.Y, normOffsetEnd.Z);

            poly.Points.Add(normOffsetStart.X, normOffsetStart.Y - w, normOffsetStart.Z);
            poly.Points.Add(normOffsetStart.X, normOffsetStart.Y - w, normOffsetStart.Z + h);
            poly.Points.Add(normOffsetEnd.X, normOffsetEnd.Y - w, normOffsetEnd.Z + h);
            poly.Points.Add(normOffsetEnd.X, normOffsetEnd.Y - w, normOffsetEnd.Z);

            //faces                                                                             
            CFacet face = new CFacet(new int[] { 0, 1, 2, 3}, FaceType.Back);
            poly.Facets.Add(face);
            face = new CFacet(new int[] {7, 6, 5, 4}, FaceType.Front);
            poly.Facets.Add(face);
            face = new CFacet(new int[] {0, 4, 5, 1 }, FaceType.EndStart );
            poly.Facets.Add(face);
            face = new CFacet(new int[] {3, 2, 6, 7}, FaceType.EndEnd);
            poly.Facets.Add(face);
            face = new CFacet(new int[] {0, 3, 7, 4}, FaceType.Bottom);
            poly.Facets.Add(face);
            face = new CFacet(new int[] {1, 5, 6, 2}, FaceType.Top );
            poly.Facets.Add(face);


            // OriginalPoints receives its own copy of the untouched corner list, kept alongside
            // Points.
            Members.Add(poly);
            poly.MemberCutDetails.OriginalPoints = new PointCollection(poly.Points);
            poly.MemberCutDetails.SetOriginalFacets(poly.Facets);
            return true;
        }

        /// <summary>
        /// Applies the same local-frame transform as the box overload to the whole profile, with
        /// the rotation flags worked out up front. The Polyhedron constructor is then given the
        /// transformed profile, the face list and a (0, depth, 0) offset.
        /// </summary>
        bool IntCreate(Point3DArray points,
                        ArrayList faceTypes,
                      float depth)
        {
            Point3D normalOrigin = Axis[0];

            bool needsRollRotation = this.CosRoll < cosRotationTol;
            bool needsPitchRotation  = this.CosThetaY < cosRotationTol;
            bool needsYawRotation = this.CosPhiZ < cosRotationTol;

            // Moves the profile so Axis[0] becomes the origin before any rotation, because the
            // rotations turn about the origin.
            points.Translate(-normalOrigin.X, -normalOrigin.Y, -normalOrigin.Z);

            if(needsYawRotation)
                points.RotateZ(this.CosPhiZ, -this.SinPhiZ);
         
            if(needsPitchRotation)
                points.RotateY(this.CosThetaY, -this.SinThetaY);
        
            if(needsRollRotation )
                points.RotateX(this.CosRoll, -this.SinRoll);

            // points
            Polyhedron poly = new Polyhedron(points, faceTypes, new Point3D(0, depth, 0));

            Members.Add(poly);
            poly.MemberCutDetails.OriginalPoints = new PointCollection(poly.Points);
            poly.MemberCutDetails.SetOriginalFacets(poly.Facets);
            return true;
        }

        /// <summary>
        /// Adds the same six facets, with the same corner indices and face types, as the box
        /// overload of IntCreate, so it only fits a polyhedron whose eight points follow that
        /// corner order. It appends to the existing Facets list rather than replacing it.
        /// </summary>
        private void CreateFacets(Polyhedron thePoly)
        {
            CFacet face = new CFacet(new int[] { 0, 1, 2, 3}, FaceType.Back);
            thePoly.Facets.Add(face);
            face = new CFacet(new int[] {7, 6, 5, 4}, FaceType.Front);
            thePoly.Facets.Add(face);
            face = new CFacet(new int[] {0, 4, 5, 1 }, FaceType.EndStart );
            thePoly.Facets.Add(face);
            face = new CFacet(new int[] {3, 2, 6, 7}, FaceType.EndEnd);
            thePoly.Facets.Add(face);
            face = new CFacet(new int[] {0, 3, 7, 4}, FaceType.Bottom);
            thePoly.Facets.Add(face);
            face = new CFacet(new int[] {1, 5, 6, 2}, FaceType.Top );
            thePoly.Facets.Add(face);
        }
        #endregion ctor helpers

        #region ISimpleMember Members

        /// <summary>
        /// Returns one PointCollection per start facet, in Members order and then facet order, each
        /// holding that facet's corners in the facet's index order. A box from IntCreate has one
        /// EndStart facet, so an unclipped three-ply box member yields three collections.
        /// </summary>
        List<PointCollection> ISimpleMember.StartCutPoints
        {
            get
            {
                List<PointCollection> startPoints = new List<PointCollection>();

                foreach (Polyhedron poly in Members)
                {
                    foreach (CFacet facet in poly.Facets)
                    {
                        // EndStart facets are reported with the start cuts, matching EndCutPoints,
                        // which includes EndEnd.
                        if (facet.FType == FaceType.CutStart || facet.FType == FaceType.EndStart)
                        {
                            PointCollection pts = new PointCollection();

                            foreach (int ii in facet.Indices)
                            {
                                pts.Add(poly.Points.GetX(ii), poly.Points.GetY(ii), poly.Points.GetZ(ii));
                            }

                            startPoints.Add(pts);
                        }
                    }
                }
                return startPoints;
            }
        }

        /// <summary>
        /// Mirrors StartCutPoints for CutEnd and EndEnd facets.
        /// </summary>
        List<PointCollection> ISimpleMember.EndCutPoints
        {
            get
            {
                List<PointCollection> endPoints = new List<PointCollection>();
                foreach (Polyhedron poly in Members)
                {
                    foreach (CFacet facet in poly.Facets)
                    {
                        if (facet.FType == FaceType.CutEnd || facet.FType == FaceType.EndEnd)
                        {
                            PointCollection pts = new PointCollection();

                            foreach (int ii in facet.Indices)
                            {
                                pts.Add(poly.Points.GetX(ii), poly.Points.GetY(ii), poly.Points.GetZ(ii));
                            }

                            endPoints.Add(pts);
                        }
                    }
                }
                return endPoints;
            }
        }

        #endregion
        #region IMember Members

        public ArrayList ExtractBackPoints()
        {
            return ExtractFacePoints(FaceType.Back);
        }

        public ArrayList ExtractFrontPoints()
        {
            return ExtractFacePoints(FaceType.Front);
        }

        /// <summary>
        /// Sums the widths of all polyhedra, so the plies add up: three plies that each report 1.5
        /// give 4.5. An empty member gives 0.
        /// </summary>
        public float GetWidth()
        {
            float accume = 0;

            foreach (Polyhedron poly in Members)
            {
                accume += poly.Width;
            }

            return accume;
        }

        public float GetTopHeight()
        {
            return Vertices.MaxZ;
        }

        public float GetBottomHeight()
        {
            return Vertices.MinZ;
        }

        public int GetPly()
        {
            return this.myPly;
        }

        public float SmallestX
        {
            get
            {
                return Vertices.MinX;
            }
        }

        public float GreatestX
        {
            get
            {
                return Vertices.MaxX;
            }
        }

        /// <summary>
        /// Shorthand for the overload that takes SurfaceTypes.All.
        /// </summary>
        public Service.ContactSurfaceCollection ContactSurfaces()
        {
            return ContactSurfaces(SurfaceTypes.All);
        }
        #endregion

        #region IMember Members

        /// <summary>
        /// Tests every polyhedron, even after one hits; the points each test returns through out
        /// are discarded. A member with no polyhedra gives false.
        /// </summary>
        public bool IntersectsPlane(Plane3D thePlane)
        {
            bool intersects = false;
            Point3DArray points = new Point3DArray();
            foreach (Polyhedron poly in Members)
            {
                if(poly.IntersectsPlane(thePlane, out points))
                    intersects = true;
            }

            return intersects;
        }

        #region View member/polyhedron
        /// <summary>
        /// Polyhedron points are held in the local frame set up by IntCreate, so the gathered list
        /// goes through RotateTranslate before being returned.
        /// </summary>
        public ArrayList ExtractAllPoints()
        {
            ArrayList result = new ArrayList();
            foreach (Polyhedron poly in Members)
            {
                result.AddRange(poly.ExtractAllPoints());
            }
            return RotateTranslate(result, true);
        }

        /// <summary>
        /// Returns one CMemberViewCollection per polyhedron, in Members order. Directions whose
        /// enum value is below GlobalX are handed to the polyhedron alone. The rest also pass
        /// Axis[0] and all six cosines and sines.
        /// </summary>
        public ArrayList View(ViewDirection vDirection, int Sign)
        // sign > 0, positive axis identified by vDirection
        // sign < 0, negative axis identified by vDirection
        {
            // for each polyhedron that makes up this member collect the faces or points of the 
            // polyhedron that are seen when viewing from the vDirection. Note the face or points
            // collected are oriented to represent the place where they were in the global 
            // environment.

            ArrayList ret = new ArrayList();
            if ((int)vDirection < (int)ViewDirection.GlobalX)
            {
                foreach (Polyhedron poly in Members)
                {
                    CMemberViewCollection view = poly.View(vDirection, Sign);
                    ret.Add(view);
                }
            }
            else
            {
                foreach (Polyhedron poly in Members)
                {
                    CMemberViewCollection view = poly.View(vDirection, Sign, Axis[0], CosPhiZ, SinPhiZ, CosThetaY, SinThetaY, CosRoll, SinRoll);
                    ret.Add(view);
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills gp through GetProjectionPrimitives, passing the same mask for both mask arguments,
        /// then returns a buffer holding only gp.
        /// </summary>
        public PrimitiveBuffer GetProjectionDrawingBuffer(GroupPrimitive gp, Shared.Mask mask)
        {
            GetProjectionPrimitives(gp, mask, mask);

            PrimitiveBuffer ret = new PrimitiveBuffer();
            ret.Add(gp);
            return ret;
        }

        /// <summary>
        /// Projects every global point onto the direction of refLine and returns the spread of
        /// those projections. For a direction along X and points with X from 2 to 14, the result is
        /// 12 whatever their Y and Z. With no points, the bounds stay at float.MinValue and
        /// float.MaxValue and their difference is negative infinity.
        /// </summary>
        public float Length(LineSeg3D refLine)
        {
            ArrayList allPoints = ExtractAllPoints();
            Vector3D refVect = new Vector3D(refLine[0], refLine[1]);
            refVect.Normalise();
            Point3D pt;
            float distance;
            float maxDist = float.MinValue;
            float minDist = float.MaxValue;

            for (int ii = 0; ii < allPoints.Count; ii++)
            {
                pt = (Point3D)allPoints[ii];
                // The dot product with the unit vector is the signed distance along the line's
                // direction from the global origin. Only differences between these values are
                // used, so the position of refLine does not matter.
                distance = Vector3D.DotProduct(refVect.A, refVect.B, refVect.C, pt.X, pt.Y, pt.Z);
                if (distance < minDist)
                {
                    minDist = distance;
                }
                if (distance > maxDist)
                {
                    maxDist = distance;
                }

            }
            return maxDist - minDist;
        }
        
        /// <summary>
        /// Takes the LocalY and Elevation views and returns the larger extent found. For each face,
        /// the longest edge gives the measuring direction. A line perpendicular to that edge is
        /// built through the point FindPointDistFromEnd(1000, 0, ...) writes into fp, and every
        /// face point's distance to that line is measured. A view's extent is the spread of those
        /// distances over all its faces.
        /// </summary>
        [Obsolete("Method returns inaccurate results [returns Max(width, length)].  Please use Length(LineSeg3D refLine)")]
        public float LongestLength()
        {
            // Return the largest extent in the elevation or the position view.
            // Width or length. Not in any particular order.
            float largestExtent = 0;

            for (int i = 0; i < 2; i++)
            {
                ArrayList view;
                if (i == 0)
                    view = View(ViewDirection.LocalY, 1);
                else
                    view = View(ViewDirection.Elevation, 1);

                // Get the min and max first.

                float min = Single.MaxValue;
                float max = 0;
                FPoint a = new FPoint(0, 0);
                FPoint b = new FPoint(0, 0);

                foreach (CMemberViewCollection faces in view)
                {
                    foreach (CFaceView face in faces)
                    {
                        // This will be ok as long as any polyhedrons are not rotated 
                        // across the elevation view.
                        float maxD = 0;
                        int maxCnt = 0;
                        // Edge pCnt runs from the previous point to point pCnt, and point 0 is
                        // paired with the last point so the closing edge is checked too.
                        for (int pCnt = 0; pCnt < face.Count; pCnt++)
                        {
                            FPoint thisPt = (FPoint)face[pCnt];
                            FPoint lastPt;
                            if (pCnt == 0)
                            {
                                lastPt = (FPoint)face[face.Count - 1];
                            }
                            else
                            {
                                lastPt = (FPoint)face[pCnt - 1];
                            }
                            float tD = thisPt.Distance(lastPt);
                            if (tD > maxD)
                            {
                                maxD = tD;
                                maxCnt = pCnt;
                            }
                        }
                        LineEq le;
                        LineSeg ls;
                        // A maxCnt of 0 means the closing edge is the longest, so its other end is
                        // the last point, matching the pairing in the loop above.
                        if (maxCnt == 0)
                        {
                            le = new LineEq((FPoint)face[maxCnt], (FPoint)face[face.Count - 1]);
                            ls = new LineSeg((FPoint)face[maxCnt], (FPoint)face[face.Count - 1]);
                        }
                        else
                        {
                            le = new LineEq((FPoint)face[maxCnt], (FPoint)face[maxCnt - 1]);
                            ls = new LineSeg((FPoint)face[maxCnt], (FPoint)face[maxCnt - 1]);
                        }


                        FPoint fp = new FPoint(0, 0);
                        ls.FindPointDistFromEnd(1000, 0, fp);
                        LineEq plane = le.Perpendicular(fp);

                        for (int pCnt = 0; pCnt < face.Count; pCnt++)
                        {
                            FPoint thisPt = (FPoint)face[pCnt];
                            float distance = plane.Distance(thisPt);
                            if (distance > max)
                            {
                                max = distance;
                            }
                            if (distance < min)
                            {
                                min = distance;
                            }
                        }
                    }
                }
                //now calc difference
                float calc = max - min;
                if (calc > largestExtent)
                    largestExtent = calc;
            }
            return largestExtent;
        }
        #endregion

        /// <summary>
        /// Reads Vertices once and takes both bounds from that one collection.
        /// </summary>
        public void XExtents(out float xMin, out float xMax)
        {
            PointCollection points = Vertices;
            xMin = points.MinX;
            xMax = points.MaxX;
        }

        /// <summary>
        /// Takes the normal of the first polyhedron's Front facet and passes it to RotateVector
        /// with true before returning it. Returns null when there are no polyhedra.
        /// </summary>
        public Vector3D GetElevationViewDirection()
        {
            //first poly should be the front
            if (Members.Count > 0)
            {
                Polyhedron leftPoly = Members[0] as Polyhedron;
                Vector3D ret = leftPoly.FaceNormal(leftPoly.GetFacetByType(FaceType.Front));
                this.RotateVector(ret, true);
                return ret;
            }
            return null;
        }

        /// <summary>
        /// True only when no polyhedron is clipped and none has a CutStart or CutEnd facet, so
        /// unmodified boxes from IntCreate qualify. An empty member also returns true.
        /// </summary>
        public bool IsPoly4()
        {
            foreach (Polyhedron poly in Members)
            {
                if (poly.IsClipped)
                {
                    return false;
                }
                foreach (CFacet facet in poly.Facets)
                {
                    if (facet.FType == FaceType.CutEnd || facet.FType == FaceType.CutStart)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Looks only at the recorded ClipToPlane modifications, not at the polyhedron geometry.
        /// Returns true when one of them targets faceType, and false when mods is null or none
        /// match.
        /// </summary>
        public bool IsEndClipped(FaceType faceType)
        {
            ModType[] patterns = { ModType.ClipToPlane };

            if (mods != null)
            {
                List<ModificationObject> cutMods = mods.GetExistingModifications(patterns);

                foreach (ModificationObject mod in cutMods)
                {
                    if (mod.EndFaceType == faceType)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any polyhedron reports a clip; false for an empty member.
        /// </summary>
        public bool IsClipped
        {
            get
            {
                foreach (Polyhedron poly in this.Members)
                {
                    if (poly.IsClipped)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True as soon as any polyhedron reports skewed ends; false for an empty member.
        /// </summary>
        public bool HasSkewedEnds
        {
            get
            {
                bool hasSkewedEnds = false;
                foreach (Polyhedron poly in this.Members)
                {
                    if (poly.HasSkewedEnds)
                    {
                        hasSkewedEnds = true;
                        break;
                    }
                }
                return hasSkewedEnds;
            }
        }

        /// <summary>
        /// Returns the largest polyhedron height rather than a sum, because Create places the plies
        /// side by side. An empty member gives 0.
        /// </summary>
        public float GetHeight()
        {
            float maxHeight = 0;

            foreach (Polyhedron poly in this.Members)
            {
                if (poly.Height > maxHeight)
                    maxHeight = poly.Height;
            }
            return maxHeight;
        }

        /// <summary>
        /// The loop leaves the Depth of the last polyhedron in Members; an empty member gives 0.
        /// </summary>
        public float GetDepth()
        {
            float accume = 0;

            foreach (Polyhedron poly in this.Members)
            {
                accume = poly.Depth;
            }

            return accume;
        }

        /// <summary>
        /// Returns the cached Axis array itself, not a copy.
        /// </summary>
        public Point3DArray GetAxis()
        {
            return this.Axis;
        }

        #endregion
        public float GreatestZ
        {
            get
            {
                return this.GetTopHeight();
            }
        }



        /// <summary>
        /// Builds a plan rectangle aligned with the member. Each point of the view from below along
        /// global Z is moved so Axis[0] is the origin and turned back by the plan angle. The
        /// minimum and maximum X and Y of those points give a box, whose corners are turned by the
        /// plan angle and moved back. Before being turned back, the corners run (minX,minY),
        /// (maxX,minY), (maxX,maxY), (minX,maxY) in the member-aligned frame.
        /// </summary>
        public Polygon4 GetBoundingPlanPolygon()
        {
            ArrayList view = View(ViewDirection.GlobalZ, -1);
            ArrayList points = new ArrayList();

            foreach (CMemberViewCollection faceArray in view)
            {
                foreach (CFaceView face in faceArray)
                {
                    foreach (FPoint fp in face)
                    {
                        // Translating, then rotating with -SinPhiZ, removes the member's plan
                        // angle, so the minimum and maximum below are taken along the member's own
                        // directions.
                        points.Add(fp.Translation(-this.Axis[0].X, -this.Axis[0].Y).Rotation(CosPhiZ, -SinPhiZ));
                    }
                }
            }

            float minX, maxX, minY, maxY;

            minX = this.MinX(points);
            maxX = this.ExtremeX(points);
            minY = this.MinY(points);
            maxY = this.ExtremeY(points);

            FPoint[] fps = new FPoint[4];

            fps[0] = new FPoint(minX, minY);
            fps[1] = new FPoint(maxX, minY);
            fps[2] = new FPoint(maxX, maxY);
            fps[3] = new FPoint(minX, maxY);

            for (int i = 0; i < 4; i++)
            {
                // Rotating with +SinPhiZ and translating back reverses the step above, returning
                // the corners to global plan coordinates.
                fps[i] = fps[i].Rotation(this.CosPhiZ, this.SinPhiZ).Translation(this.Axis[0].X, this.Axis[0].Y);
            }

            return new Polygon4(fps);
        }

        /// <summary>
        /// Keeps only the Point3D entries of the face points, drops points lying on straight runs,
        /// and builds the plane from the first three that remain. Returns null when the removal
        /// returns null or fewer than three points remain.
        /// </summary>
        public Plane3D GetFacePlane(FaceType ft)
        {
            System.Collections.ArrayList pts = this.ExtractFacePoints(ft);

            Point3DArray ptArray = new Point3DArray();

            foreach(Object pt in pts)
            {
                if(pt is Point3D)
                {
                    ptArray.Add(pt as Point3D);
                }
            }

            // Remove any colinear points that may show up from clipping.
            ptArray = ptArray.RemoveCollinearPoints(Units.ToleranceDistance, 0);

            if (ptArray != null && ptArray.Count > 2)
            {
                return new Plane3D(ptArray[0], ptArray[1], ptArray[2]);
            }
            return null;
        }

        /// <summary>
        /// Applies the same test as the guard in GetFacePlane, but with the
        /// Geometry.Tolerances.Tol3D tolerance. The points form a surface only if at least three
        /// remain after collinear ones are removed.
        /// </summary>
        public bool IsValidContactSurface(params Point3D[] pts)
        {
            Point3DArray array = new Point3DArray(pts);

            // Remove any colinear points that may show up from clipping.
            array = array.RemoveCollinearPoints(Geometry.Tolerances.Tol3D, 0);
            return array != null && array.Count > 2;
        }
    }
}
