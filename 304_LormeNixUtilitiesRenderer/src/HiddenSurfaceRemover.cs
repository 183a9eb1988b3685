using System;
using System.Collections.Generic;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Turns the stored 3D polygons into visible 2D polygons through culling, clipping, depth
    /// sorting, split sorting and hidden-surface clipping. Results are cached until the view
    /// projection or the polygon list changes.
    /// </summary>
    internal class HiddenSurfaceRemover
    {
        /// <summary>
        /// A value of 0 or less turns the limit off, as checked in IsMaxOutputPolyCountReached.
        /// </summary>
        int maxPolyCount = 100000;          // set arbitrarily high by default
        float tol = 0.001f;                 // default acceptable error tolerance

        /// <summary>
        /// Changes to camera, world or backfaceCulling do not set this flag. They force
        /// reprocessing only through a change in the combined matrix, so changing only culling,
        /// clipping or sorting options keeps the previous result.
        /// </summary>
        bool polygonsChanged = false;
        LinkedList<ProjectedPolyInfo> srcPolygons;

        Camera camera;
        Matrix world;

        WindingOrder backfaceCulling;
        bool clipToViewVolume;
        bool splitSortPolygons;
        bool removeHiddenSurfaces;

        Matrix lastViewProj;
        int outputPolyCount = 0;

        bool enableLighting;
        float lightingDiffuse;
        float lightingAmbient;
        Vector3 lightingDirection;

        public Camera Camera
        {
            get { return camera; }
            set { camera = value; }
        }
        public Matrix World
        {
            get { return world; }
            set { world = value; }
        }
        public WindingOrder BackfaceCulling
        {
            get { return backfaceCulling; }
            set { backfaceCulling = value; }
        }
        public bool ClipToViewVolume
        {
            get { return clipToViewVolume; }
            set { clipToViewVolume = value; }
        }
        public bool SplitSortPolygons
        {
            get { return splitSortPolygons; }
            set { splitSortPolygons = value; }
        }
        public bool RemoveHiddenSurfaces
        {
            get { return removeHiddenSurfaces; }
            set { removeHiddenSurfaces = value; }
        }
        public int MaxPolygonCount
        {
            get { return maxPolyCount; }
            set
            {
                maxPolyCount = value;
                // The limit affects processing, so the next Get2DPolygons call has to rebuild
                // everything.
                polygonsChanged = true;
            }
        }
        public float Tolerance
        {
            get { return tol; }
            set
            {
                tol = value;
                polygonsChanged = true;
            }
        }
        public bool EnableLighting
        {
            get { return enableLighting; }
            set { enableLighting = value; }
        }
        public float LightingDiffuse
        {
            get { return lightingDiffuse; }
            set { lightingDiffuse = value; }
        }
        public float LightingAmbient
        {
            get { return lightingAmbient; }
            set { lightingAmbient = value; }
        }
        public Vector3 LightingDirection
        {
            get { return lightingDirection; }
            set { lightingDirection = value; }
        }

        public HiddenSurfaceRemover()
        {
            camera = new Camera();
            world = Matrix.Identity;
            srcPolygons = new LinkedList<ProjectedPolyInfo>();
            clipToViewVolume = true;
            splitSortPolygons = true;
            removeHiddenSurfaces = true;
            enableLighting = true;
            lightingAmbient = 0.6f;
            lightingDiffuse = 1f;
            // The default light comes diagonally from +Y/+Z. It is normalized here because
            // SetPolyShading is given this vector as it is.
            lightingDirection = Vector3.Normalize(new Vector3(0f,1f,1f));
        }

        public void ClearPolygons()
        {
            srcPolygons.Clear();
            polygonsChanged = true;
        }
        public void ClearPolygons(int typeId)
        {
            // The next node is read before any removal, because a node that has been removed has
            // no valid Next.
            LinkedListNode<ProjectedPolyInfo> currLink = srcPolygons.First;
            while (currLink != null)
            {
                LinkedListNode<ProjectedPolyInfo> nextLink = currLink.Next;
                if (currLink.Value.TypeId == typeId)
                {
                    srcPolygons.Remove(currLink);
                }
                currLink = nextLink;
            }
            polygonsChanged = true;
        }
        public void AddPolygon(PolygonData polygon)
        {
            srcPolygons.AddLast(new ProjectedPolyInfo(polygon));
            polygonsChanged = true;
        }
        public void AddPolygon(PolygonData polygon, int typeId )
        {
            ProjectedPolyInfo newPoly = new ProjectedPolyInfo(polygon);
            newPoly.TypeId = typeId;
            srcPolygons.AddLast(newPoly);
            polygonsChanged = true;    
        }

        bool IsMaxOutputPolyCountReached(int currOutputTotal)
        {
            return (maxPolyCount > 0 && currOutputTotal >= maxPolyCount);
        }

        public PolygonDataCollection Get2DPolygons()
        {
            // build the world view projection matrix
            Matrix wvMat = camera.GetViewMatrix();
            // The identity check only avoids a multiply. The world matrix is the right operand, so
            // it is applied first for row-vector points.
            if (!world.IsIdentity) wvMat = Matrix.Multiply(wvMat, world);
            Matrix wvpMat = Matrix.Multiply(camera.GetProjectionMatrix(), wvMat);

            // determine whether or not the view projection has changed since the last 
            // time we were asked to return some 2D polygons. re-process only if the
            // view projection changed, or if our 3D data changed
            bool viewProjChanged = (wvpMat.Equals(lastViewProj) == false);
            lastViewProj = wvpMat;

            // set our view direction constant for backface culling
            Vector3 viewDir = Vector3.UnitZ;
            // Front faces have a projected normal pointing toward +Z. Counter-clockwise culling
            // flips the test direction so that the other winding is culled.
            if ( this.backfaceCulling == WindingOrder.CounterClockwise )
                viewDir = -viewDir;

            outputPolyCount = 0;
            LinkedListNode<ProjectedPolyInfo> currLink, nextLink;
            if (viewProjChanged || polygonsChanged)
            {   // the source polygon list, or the view porjection, changed, so process all source polygons
                polygonsChanged = false;

                // remove all generated polygons from any previous call
                currLink = srcPolygons.First;
                while (currLink != null)
                {
                    nextLink = currLink.Next;
                    if (currLink.Value.IsGenerated) srcPolygons.Remove(currLink);
                    currLink = nextLink;   
                }
                
                currLink = srcPolygons.First;
                while (currLink != null)
                {   // process each polygon in the list given its position

                    // store some pertinent info in a projected poly info structure
                    ProjectedPolyInfo currPoly = currLink.Value;
                    // The next node is read before clipping. Clip fragments are inserted straight
                    // after the current node, so this loop skips them and does not clip them a
                    // second time.
                    nextLink = currLink.Next;

                    // This must run before the culling test, because it computes the projected
                    // normal that the test reads.
                    currPoly.UpdateProjectionState(wvpMat);

                    // ********* BACKFACE CULLING ********* 
                    if (backfaceCulling != WindingOrder.None )
                    {
                        if (Vector3.Dot(viewDir, currPoly.ProjectedNormal) < 0f)
                        {   // this polygon is facing away from the camera
                            currPoly.IsCulled = true;
                        }
                    }

                    // ********* VIEW VOLUME CLIPPING ********* 
                    if (!currPoly.IsCulled && currPoly.ClipToCVV() && clipToViewVolume && currPoly.IsClipped )
                    {   // the polygon is (or could be) outside of the view volume
                        ProjectedPolyInfo generated;
                        do 
                        {
                            generated = currPoly.GetNextClippedPoly();
                            if (generated == null)
                                break;
                            srcPolygons.AddAfter(currLink, generated);
                        } while (generated != null);
                    }
                    if (currPoly.IsVisible)
                        outputPolyCount++;
                        
                    // Once the limit is reached, the remaining polygons are left unprocessed with
                    // their earlier projection state. The sort and the output pass still include
                    // them.
                    if (IsMaxOutputPolyCountReached(outputPolyCount))
                        break;

                    currLink = nextLink;
                    continue;
                }

                // ********* DEPTH SORTING ********* 
                MergeSortPolygonsByDepth(srcPolygons);

                // ********* SPLIT-PLANE SORTING ********* 
                if (splitSortPolygons)
                {
                    int generatedCount = PolygonList_SplitSort();
                    outputPolyCount += generatedCount;
                }

                // ********* REMOVE HIDDEN POLYGONS ********* 
                if (removeHiddenSurfaces)
                {
                    PolygonList_RemoveHiddenSurfaces();
                }
            }

            // ********* BUILD OUTPUT LIST ********* 
            PolygonDataCollection outPolys = new PolygonDataCollection();
            // These are the half-extents of the view. Y is inverted by passing negative
            // half-height as maxY and positive half-height as minY, so screen Y grows downward.
            // For an 800x600 view: -400..400 and 300..-300.
            float minX = camera.ViewSize.Width / 2f;
            float maxY = -camera.ViewSize.Height / 2f;
            float maxX = camera.ViewSize.Width / 2f;
            float minY = camera.ViewSize.Height / 2f;
            Vector3 nCamDir = camera.Direction;     // already normalized
            for (currLink = srcPolygons.First; currLink != null; currLink = currLink.Next)
            {
                ProjectedPolyInfo currPoly = currLink.Value;
                if (currPoly.IsCulled) continue;
                // Clipped originals are kept in the list as the source of their fragments but are
                // not drawn. With clipping off, only culled polygons are skipped.
                if (clipToViewVolume && currPoly.IsClipped) continue;

                // pass off to caller
                PolygonData outPoly = currPoly.CreatePolygonData();
                

                if (enableLighting)
                {
                    // The source polygon's normal is used for shading, not the projected one, so
                    // lighting is worked out in model space.
                    outPoly.Normal = currPoly.SourcePolygon.Normal;
                    outPoly.SetPolyShading(nCamDir, 
                                           lightingDirection,
                                           lightingAmbient,
                                           lightingDiffuse);
                }

                // NOTE: this will scale up to the size of the camera viewport, relative to (0,0)
                outPoly.ScaleToView(minX, maxY, maxX, minY);
                outPolys.Add(outPoly);
            }

            return outPolys;
        }

        private void MergeSortPolygonsByDepth(LinkedList<ProjectedPolyInfo> polygonList)
        {
            LinkedListUtility.MergeSort(polygonList, new Comparison<ProjectedPolyInfo>(ComparePolygonDepth));
        }

        int ComparePolygonDepth(ProjectedPolyInfo poly1, ProjectedPolyInfo poly2)
        {
            // Ascending DepthSort order. Split sorting walks the list from the end, so it relies
            // on this order.
            return poly1.DepthSort.CompareTo(poly2.DepthSort);    
        }

        /// <summary>
        /// Starting at currentLink, the search walks in one direction until the comparison changes
        /// sign or hits 0, then inserts after the node where it stopped. It assumes the list is
        /// already sorted by depth.
        /// </summary>
        void InsertPolySortedByDepth( LinkedListNode<ProjectedPolyInfo> currentLink, ProjectedPolyInfo newPoly )
        {
            // position a newly generated polygon into the sorted polygon list based on
            // its depth.
            int result = ComparePolygonDepth(newPoly, currentLink.Value);
            int originalResult = result;
            while (currentLink != null && result == originalResult)
            {
                result = ComparePolygonDepth(newPoly, currentLink.Value);
                if( result == 0 )
                {   // stop if we found the value we are looking for
                    break;
                }
                else if( result > 0 )
                {   // search forward for the position
                    currentLink = currentLink.Next; 
                }
                else
                {   // search backward for the position
                    currentLink = currentLink.Previous; 
                }
            }

            // insert on the appropriate side of our result
            if( currentLink != null )
                srcPolygons.AddAfter(currentLink, newPoly);
            else if (result < 0 )
                srcPolygons.AddFirst(newPoly);
            else
                srcPolygons.AddLast(newPoly);
        }

        /// <summary>
        /// Starting from the end of the depth-sorted list, each visible polygon is compared with
        /// every earlier visible polygon. When the two overlap on screen and their planes do not
        /// settle the order, the earlier one is reordered or split so that the list paints from
        /// back to front. The number of new fragments is returned.
        /// </summary>
        int PolygonList_SplitSort()
        {
            int generatedCount = 0;

            LinkedListNode<ProjectedPolyInfo> baseLink, compareLink;
            ProjectedPolyInfo baseInfo, compareInfo;
            Vector3 viewVector;

            viewVector = -Vector3.UnitZ;
            baseLink = srcPolygons.Last;
            while (baseLink != null)
            {   // for each polygon in the source list, compare it to every other poly in the list
                // that is located before it
                baseInfo = baseLink.Value;
                if (baseInfo.IsVisible == false)
                {
                    baseLink = baseLink.Previous;
                    continue;
                }

                compareLink = baseLink.Previous;
                while (compareLink != null)
                {
                    ProjectedPolyInfo newPoly1, newPoly2;
                    compareInfo = compareLink.Value;

                    if (compareInfo.IsVisible == false)
                    {
                        compareLink = compareLink.Previous;
                        continue;
                    }
                    
                    if (baseInfo.ProjectedBounds.Intersects(compareInfo.ProjectedBounds, tol))
                    {   // the projected bounding boxes intersect, which is required to continue

                        // get their projected planes, which we will use as our split plane in the next step
                        Plane basePlane = baseInfo.GetProjectedPlane(viewVector);
                        Plane comparePlane = compareInfo.GetProjectedPlane(viewVector);

                        // we can skip splitting both ways if this is the case
                        if ( baseInfo.IsInBackOrOnPlane(comparePlane, tol) ||
                             compareInfo.IsInFrontOrOnPlane(basePlane, tol) )
                        {
                            compareLink = compareLink.Previous;
                            continue;
                        }

                        bool trySplit = false;
                        // A polygon that was already moved is split rather than moved again.
                        // Moving it again could swap the same pair back and forth forever.
                        if( compareInfo.IsMoved )
                        {
                            trySplit = true;
                        }
                        else if( compareInfo.IsInBackOrOnPlane(basePlane, tol) ||
                                 baseInfo.IsInFrontOrOnPlane(comparePlane, tol) )
                        {   // 'move' the compare polygon to after the base polygon, which will cause
                            // us to re-process the base using its plane in the second stage.
                            // NOTE: IsMoved indicates polygon was moved, but not yet been used to split another polygon
                            compareInfo.IsMoved = true;
                            // The node itself is moved, so its Previous now points back toward the
                            // base. The shared Previous at the end of the loop then steps past the
                            // base to the node before it.
                            srcPolygons.Remove(compareLink);
                            srcPolygons.AddAfter(baseLink, compareLink);
                            compareLink = compareLink.Previous;
                        }
                        else if ( compareInfo.IntersectsProjectedPoly(baseInfo, true)
                                || compareInfo.ContainsAnyPoints(baseInfo, tol)
                                || baseInfo.ContainsAnyPoints(compareInfo, tol)
                              )
                        {   // neither polygon is entirely on any plane, split as necessary 
                            trySplit = true;
                        }
                        
                        if (trySplit && compareInfo.SplitAlongPlane(basePlane, out newPoly1, out newPoly2))
                        {   // because we sort the polygons by depth, we know that the compare polygon will be split into two
                            // segments on opposite sides of the base polygon. the polygon on the back side will be behind the 
                            // base polygon, so we can leave it alone in its current place. the polygon on the front size will
                            // be in front of the base polygon, so we can move this segment before the base polygon in the list

                            // track these new polygons being added
                            generatedCount++;
                            // The limit is checked after the split has been counted but before its
                            // fragments are inserted, so the last split's pieces are dropped. This
                            // matters in case the original compare polygon is hidden elsewhere.
                            if (IsMaxOutputPolyCountReached(outputPolyCount + generatedCount))
                                return generatedCount;

                            // Both fragments are marked IsMoved so that later comparisons split
                            // them rather than reorder them, which keeps the loop finite.
                            srcPolygons.AddAfter(baseLink, newPoly2);               // FRONT - after base
                            srcPolygons.AddBefore(compareLink, newPoly1);           // BACK - before compare (original location)

                            newPoly1.IsMoved = true;
                            newPoly2.IsMoved = true;
                        }
                    }
                    compareLink = compareLink.Previous; 
                }
                baseLink = baseLink.Previous;
            }
            
            return generatedCount;
        }

        /// <summary>
        /// Going from the front of the list, each opaque visible polygon is cut out of every later
        /// visible polygon it overlaps on screen. Fully covered polygons are hidden, and the
        /// remaining pieces are inserted in their place. The number of pieces is returned.
        /// </summary>
        int PolygonList_RemoveHiddenSurfaces()
        {   
            int generatedCount = 0;

            // for each polygon in the list, compare it against every polygon after it in the list to 
            // see if it should be clipped 
            PolygonClipper clipper = new PolygonClipper(tol);

            LinkedListNode<ProjectedPolyInfo> clipLink = srcPolygons.First;
            while (clipLink != null)
            {
                LinkedListNode<ProjectedPolyInfo> subjLink;
                ProjectedPolyInfo clipPoly = clipLink.Value;

                // Alpha-blended polygons let what is behind them show through, so they never hide
                // anything. They can still be clipped by polygons before them.
                if (clipPoly.IsVisible == false || clipPoly.SourcePolygon.IsAlphaBlended == true )
                {
                    clipLink = clipLink.Next;
                    continue;
                }

                // initialize the clipper for this polygon
                clipper.ClipPoly = clipPoly;

                subjLink = clipLink.Next;
                while ( subjLink != null )
                {
                    ProjectedPolyInfo subjPoly = subjLink.Value;
                    if ( !subjPoly.IsVisible )
                    {    // not visible? skip it
                        subjLink = subjLink.Next;
                        continue;
                    }


                    if (clipPoly.ProjectedBounds.Intersects2D(subjPoly.ProjectedBounds))
                    {   // projected bounding boxes must at least intersect to continue
                        // When the subject is fully covered, its points are hidden and no
                        // difference pass is needed.
                        if (clipPoly.ContainsAllPoints(subjPoly, tol ))
                        {   // subject polygon is completely hidden by this polygon, hide it
                            subjPoly.IsClipped = true;
                        }
                        else if (clipPoly.IntersectsProjectedPoly(subjPoly, false))
                        {   // actual edges overlap, time to clip

                            // initialize the clipper and apply it
                            clipper.SubjectPoly = subjPoly;
                            if (clipper.ClipDifference())
                            {   // we clipped something, get all the output polygons and add them to the list

                                subjPoly.IsClipped = true;

                                ProjectedPolyInfo outPoly;
                                do
                                {
                                    outPoly = clipper.GetNextPoly();
                                    if (outPoly == null) break;

                                    // CalcPolyArea2 is compared with 2 x tol². With the default
                                    // tol of 0.001 the cut-off is 2e-6, which drops pieces that
                                    // are only rounding slivers.
                                    if (outPoly.CalcPolyArea2() < tol * tol * 2)
                                        continue;   // skip this super tiny polygon

                                    // insert the new polygon just before the subj poly in our list 
                                    srcPolygons.AddBefore(subjLink, outPoly);
                                    generatedCount++;

                                    if ( IsMaxOutputPolyCountReached( outputPolyCount + generatedCount ) )
                                        return generatedCount;
                                } while (outPoly != null);
                            }
                        }
                    }

                    subjLink = subjLink.Next;
                }


                clipLink = clipLink.Next;
            }

            return generatedCount;
        }

        public PolygonDataCollection Get2DPolygons_Async()
        {
            return null;
        }
        
    }
}
