namespace Daldaren.Entity
{
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Persistence.Utilities;
    using LormeNix.Settings;
    using LormeNix.Truss.Helper.Interfaces;
    using Daldaren.BuildingCode;
    using Daldaren.Commonwall.Entity;
    using Daldaren.Commonwall.Utilities;
    using Daldaren.DesignInterface;
    using Daldaren.Entity.Utilities;
    using Daldaren.FabricatedItems.Interfaces;
    using Daldaren.Geometry;
    using Daldaren.Interfaces;
    using Daldaren.Materials;
    using Daldaren.MaterialsManagement.BusinessInterfaces;
    using Daldaren.ModeledTruss.Interfaces;
    using Daldaren.ServiceInterfaces;
    using Daldaren.ServiceInterfaces.FCExporter;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.GeometricModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a complete door/window assembly as used in framing.
    /// </summary>
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region IOpeningAssembly Members

        /// <summary>
        /// Gets the complete header assembly extents.
        /// </summary>
        /// <param name="openingHeader">Opening header.</param>
        /// <param name="minimum">Lower start.</param>
        /// <param name="maximum">Lower end.</param>
        private void GetHeaderAssemblyThickness( WoodWallHeader openingHeader, out float minimum, out float maximum)
        {
            // Start inverted so the first point always replaces both; with no members or no points
            // the bounds stay at float.MaxValue and float.MinValue.
            minimum = float.MaxValue;
            maximum = float.MinValue;
            foreach (IWoodWallMember innerComponent in openingHeader.InternalEntities)
            {
                // Only the Y values of each member's bottom-plate view polygon count, so this
                // gives the vertical span of the header assembly, not a horizontal extent.
                FPoint[] pBothertomPlate = innerComponent.BottomPlateViewPolygon.Points;
                for (int i = 0; i < pBothertomPlate.Count(); i++)
                {

                    if (pBothertomPlate[i].Y < minimum)
                    {
                        minimum = pBothertomPlate[i].Y;
                    }

                    if (pBothertomPlate[i].Y > maximum)
                    {
                        maximum = pBothertomPlate[i].Y;
                    }

                }
            }
            
        }

        /// <summary>
        /// Gets the complete extents of the assembly including the king studs.
        /// </summary>
        /// <param name="start">Lower start.</param>
        /// <param name="end">Lower end.</param>
        public void GetCompleteKingStudExtents(out float start, out float end)
        {
            this.GetCompleteExtents(out start, out end, true);
        }

        /// <summary>
        /// Both measurements span every opening that shares the header; the flag only picks how far
        /// out the bounds are taken.
        /// </summary>
        private void GetCompleteExtents(out float start, out float end, bool includeKingStuds)
        {
            // default bounding parameter
            var spec = OpeningStartEndMeasurement.HeaderExtents;

            if (includeKingStuds)
            {
                spec = OpeningStartEndMeasurement.OutsideKing;
            }

            this.GetAllOpeningsStartEnd(spec, out start, out end);
        }

        /// <summary>
        /// Gets the extents of the rough opening hole.
        /// </summary>
        /// <param name="start">Lower start.</param>
        /// <param name="end">Lower end.</param>
        /// <param name="top">Top of the opening.</param>
        /// <param name="bottom">Bottom of the opening.</param>
        public void GetOpeningExtents(out float start, out float end, out float top, out float bottom)
        {
            // The hole polygon is measured in wall coordinates, so all four values are absolute
            // positions in the parent wall.
            PolygonN holePolygon = roughOpening.CalcAbsoluteOpeningHolePolygon(parentWall as CommonWall, false);
            start = holePolygon.Left();
            end = holePolygon.Right();
            top = holePolygon.Top();
            bottom = holePolygon.Bottom();
        }

        /// <summary>
        /// Gets the top of rough opening.
        /// </summary>
        /// <param name="parentWall">Parent wall parameter.</param>
        /// <returns>Returns the top of rough opening</returns>
        public float GetTopOfRoughOpening(CommonWall parentWall)
        {
            return this.roughOpening.CalcAbsoluteOpeningHolePolygon(parentWall, false).Top();
        }

        /// <summary>
        /// Get the opening height where it intersects the specified x value.
        /// </summary>
        /// <param name="x">The x at which to define the line we are testing for intersection.</param>
        /// <returns>The height of the opening at the specified x, if there are no intersections (e.g. because the value was outside of the opening) just the overall bottom of the opening is returned.</returns>
        private float GetOpeningBtmHeightAtX(float x)
        {
            // Get an equation defining the opening hole
            var openingHole = roughOpening.CalcAbsoluteOpeningHolePolygon(parentWall as CommonWall, false);

            // Define our line of intersection at the specified x
            var lineOfIntersection = new LineEq(
                new FPoint(x, 0),
                new FPoint(x, 10));

            // Get the points of intersection
            var intersections = openingHole.GetIntersectPoints(lineOfIntersection);
            // An x outside the opening gives no intersections, and the overall bottom is used
            // instead.
            if (intersections != null && intersections.Any())
            {
                // Return the point of intersection that is closest to the bottom of the opening
                return intersections.Min(pt => pt.Y);
            }
            else
            {
                // No intersections, just return the overall bottom
                return openingHole.Bottom();
            }
        }

        /// <summary>
        /// Gets the complete shared header and rough opening extents.
        /// </summary>
        /// <param name="start">Lower start.</param>
        /// <param name="end">Lower end.</param>
        /// <param name="headerStart">Lower middle middle.</param>
        /// <param name="headerEnd">Lower middle end.</param>
        public void GetSharedOpeningAndHeaderExtents(out float start, out float end, out float headerStart, out float headerEnd)
        {
            // The opening part spans all openings sharing the header, while the header part comes
            // from the complete header and then takes the extension options as absolute positions.
            this.GetAllOpeningsStartEnd(OpeningStartEndMeasurement.RoughOpening, out start, out end);
            this.GetCompleteHeaderExtents(out headerStart, out headerEnd);
            this.ExtendHeaderByExtensionOptions(ref headerStart, ref headerEnd, true);
        }

        /// <summary>
        /// Gets the opening extents and the header extents including extension properties.
        /// </summary>
        /// <param name="start">Lower start.</param>
        /// <param name="end">Lower end.</param>
        /// <param name="headerStart">Header start.</param>
        /// <param name="headerEnd">Header end.</param>
        public void GetOpeningAndHeaderExtents(out float start, out float end, out float headerStart, out float headerEnd)
        {
            this.GetOpeningExtents(out start, out end);
            OpeningAssemblyProperties props = this.Properties;
            // When no trimmer material is chosen for an end, a new non-design trimmer selection
            // stands in so the width can still be read.
            var startMostTrimPly = props.TrimmerMat.Startmost != null ? props.TrimmerMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
            var endMostTrimPly = props.TrimmerMat.Endmost != null ? props.TrimmerMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
            // The header reaches past the hole by the trimmer plies on each side, for example a
            // start of 10 with 2 plies of 1.5 gives a header start of 7.
            headerStart = start - (this.StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(startMostTrimPly.SelectedInstanceMaterial));
            headerEnd = end + (this.EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(endMostTrimPly.SelectedInstanceMaterial));
            // Passing true makes the extension options return absolute positions, which overwrite
            // or shift the values just computed.
            this.ExtendHeaderByExtensionOptions(ref headerStart, ref headerEnd, true);
        }

        /// <summary>
        /// Gets the extents of the top cripple region including the trimmers.
        /// </summary>
        /// <param name="crippleStart">Cripple region start.</param>
        /// <param name="crippleEnd">Cripple region end.</param>
        public void GetTopCrippleRegionExtents(out float crippleStart, out float crippleEnd)
        {
            OpeningAssembly start, end;
            // The outermost openings are returned as well, because each side must use the trimmer
            // plies and material of the opening at that side, not of this one.
            GetAllOpeningsStartEnd(OpeningStartEndMeasurement.RoughOpening, out crippleStart, out crippleEnd, out start, out end);
            OpeningAssemblyProperties props = start.Properties;
            var startMostTrimPly = props.TrimmerMat.Startmost != null ? props.TrimmerMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
            props = end.Properties;
            var endMostTrimPly = props.TrimmerMat.Endmost != null ? props.TrimmerMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
            crippleStart = crippleStart - (start.StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(startMostTrimPly.SelectedInstanceMaterial));
            crippleEnd = crippleEnd + (end.EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(endMostTrimPly.SelectedInstanceMaterial));
        }

        /// <summary>
        /// Gets the dependent openings.
        /// </summary>
        public ServiceInterfaces.EntityCollection DependentOpenings
        {
            get
            {
                // Only relevant for the master header opening and only if the wall exists
                if (!this.ContainSharedHeader || this.parentWall == null)
                {
                    // A new collection is built on every read, so callers may add to the result
                    // without changing any stored list.
                    return new ServiceInterfaces.EntityCollection();
                }

                // Get all other opening assemblies in the wall
                ServiceInterfaces.EntityCollection all = ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType((this.parentWall as ServiceInterfaces.IEntityParent).Entities, typeof(OpeningAssembly), false);

                // Weed out the ones not dependent on me
                ServiceInterfaces.EntityCollection answer = new ServiceInterfaces.EntityCollection();
                foreach (OpeningAssembly opening in all)
                {
                    // Find share header
                    if (opening.OpeningContainingSharedHeader == this)
                    {
                        // BEGIN: Hack fix shared header that references to itself
                        if (opening == this)
                        {
                            continue;
                        }

                        // END: Hack fix
                        answer.Add(opening);
                    }
                }

                return answer;
            }
        }

        /// <summary>
        /// Gets outermost opening partitioned using startEnd boolean flag..
        /// </summary>
        /// <param name="openingCollection">Opening collection.</param>
        /// <param name="startEnd">checks for head start or end point for each opening.</param>
        /// <returns>Return outermost opening.</returns>
        private OpeningAssembly OuterMostOpening(ServiceInterfaces.EntityCollection openingCollection, bool startEnd)
        {
            // An empty or null collection returns null, and callers that read Properties from the
            // result then need at least one opening.
            OpeningAssembly returnValue = null;
            if (openingCollection != null)
            {
                // Despite their names, max tracks the smallest header start seen and min the
                // largest header end seen.
                float max = float.MaxValue;
                float min = float.MinValue;

                foreach (OpeningAssembly openingAssembly in openingCollection)
                {
                    float start, end;
                    openingAssembly.GetHeaderExtents(out start, out end);
                    // True selects the opening whose header starts furthest toward the wall start;
                    // false selects the one whose header ends furthest toward the wall end. On
                    // ties the first one found is kept.
                    if (startEnd)
                    {
                        if (start < max)
                        {
                            max = start;
                            returnValue = openingAssembly;
                        }
                    }
                    else
                    {
                        if (end > min)
                        {
                            min = end;
                            returnValue = openingAssembly;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the start most opening of assembly.
        /// </summary>
        /// <param name="openingCollection">Opening collection.</param>
        /// <returns>Return outermost opening.</returns>
        private OpeningAssembly StartMostOpening(ServiceInterfaces.EntityCollection openingCollection)
        {
            return this.OuterMostOpening(openingCollection, true);
        }

        /// <summary>
        /// Gets the end most opening of assembly.
        /// </summary>
        /// <param name="openingCollection">Opening Collection.</param>
        /// <returns>Returns outermost opening.</returns>
        private OpeningAssembly EndMostOpening(ServiceInterfaces.EntityCollection openingCollection)
        {
            return this.OuterMostOpening(openingCollection, false);
        }

        /// <summary>
        /// Checks whether jack studs can be extended or not depending upon configuration
        /// of header properties of an Opening.
        /// </summary>
        /// <param name="mainProps">Opening assembly properties.</param>
        /// <param name="hasHeader">True if header exist false otherwise.</param>
        /// <param name="hasFillerAssembly">True if filler assembly exist false otherwise.</param>
        /// <returns>Returns true if jack studs can be extended false otherwise.</returns>
        private bool CanExtendJackStud(OpeningAssemblyProperties mainProps, bool hasHeader, bool hasFillerAssembly)
        {
            // Can't extend jack stud where filler top nailer exist on top of jacks
            // Can't extend jack stud where header and sill of header is going over jacks
            if ((hasFillerAssembly && mainProps.IncludeFillerTopNailer && mainProps.RunFillerTopNailerOverJacks) ||
                (hasHeader && (mainProps.IncludeHeaderCap || (mainProps.IncludeHeaderSill && mainProps.RunHeaderSillOverJacks))))
            {
                return false;
            }

            // Can be extended
            return true;
        }

        /// <summary>
        /// Checks whether king studs can be extended or not depending upon configuration
        /// of header properties of an Opening.
        /// </summary>
        /// <param name="mainProps">Opening assembly properties.</param>
        /// <param name="hasHeader">True if header exist false otherwise.</param>
        /// <param name="headerExt">Extension value of king stud.</param>
        /// <returns>Returns true if king stud can be extended false otherwise.</returns>
        private bool CanExtendKingStud(OpeningAssemblyProperties mainProps, bool hasHeader, float headerExt)
        {
            // It is 2x12 and if the header is 3.5 it can still be extended
            if (!hasHeader || headerExt.IsLessThanOrEqual(0))
            {
                return true;
            }

            // Header styles other than HeaderStyleProperties give no cross sections to check, so
            // extension is refused.
            if (!(properties.HeaderStyleProps is HeaderStyleProperties))
            {
                return false;
            }

            // CHeck if header is 2x12...
            float wallThickness = (ParentWall as IWall).Thickness;
            Hashtable crossSectionLookup = (properties.HeaderStyleProps as HeaderStyleProperties).GetMemberCrossSections(
                wallThickness,
                mainProps.HeaderMaterial,
                mainProps.FillerMaterial,
                parentWall.Materials.BlockMaterialPicker,
                mainProps.HeaderCapMaterial,
                mainProps.HeaderSillMaterial,
                this.FacilityAccessor.FacilityID);

            // Only a header made of exactly one member can qualify; built-up headers always fall
            // through to false.
            if (crossSectionLookup.Keys.Count == 1)
            {
                IEnumerator hskeys = crossSectionLookup.Keys.GetEnumerator();
                hskeys.MoveNext();
                HeaderStyleMemberProperties hsMemberProps = hskeys.Current as HeaderStyleMemberProperties;
                if (hsMemberProps != null && hsMemberProps.HeaderMemberType == Member.MemberType.RegularWallHeader)
                {
                    // Its withd is the old member's
                    FRect headerRect = crossSectionLookup[hsMemberProps] as FRect;

                    // The king stud can pass only when the single regular wall header is narrower
                    // than the wall, leaving room beside it.
                    if ((wallThickness).IsGreaterThan(Math.Abs(headerRect.Right - headerRect.Left)))
                    {
                        return true;
                    }
                }
            }

            // Can't extend king . Need an arhitectural decision
            return false;
        }

        /// <summary>
        /// Checks if the header is to extended or not.
        /// </summary>
        /// <param name="leftExt">Header's left extension.</param>
        /// <param name="rightExt">Header's right extension.</param>
        /// <returns>Returns true if header is to be extended false otherwise.</returns>
        private bool GetHeaderExtensionLength(out float leftExt, out float rightExt)
        {
            bool extended = false;
            leftExt = rightExt = 0;
            OpeningAssemblyProperties mainProperties = this.Properties;

            if (this.ShareHeader)
            {
                IOpeningAssembly oa = this.OpeningContainingSharedHeader;
                // DependentOpenings returns a fresh collection, so adding the holder here gives
                // the full group of openings sharing the header.
                var allOpenAssembly = oa.DependentOpenings;
                allOpenAssembly.Add(oa);

                // A lone opening in a shared group gets no trenching extension here and goes
                // straight to the extension options.
                if (allOpenAssembly.Count > 1) // if more than 1 openings available then check for header extension
                {
                    // add left extension
                    OpeningAssemblyProperties startMostOpeningProp = this.StartMostOpening(allOpenAssembly).Properties;
                    OpeningAssemblyProperties endMostOpeningProp = this.EndMostOpening(allOpenAssembly).Properties;
                    // Each side extends by the trench depth only when that outermost opening has
                    // king studs on that side and trenching of header and sill is on with a depth
                    // above tolerance.
                    if (startMostOpeningProp.KingStudPly.StartPly > 0 &&
                        startMostOpeningProp.TrenchingProps.EnableTrenching &&
                        startMostOpeningProp.TrenchingProps.TrenchHeaderAndHeaderSill &&
                        startMostOpeningProp.TrenchingProps.TrenchDepth > Daldaren.Shared.Units.ToleranceDistance)
                    {
                        leftExt = startMostOpeningProp.TrenchingProps.TrenchDepth;
                        extended = true;
                    }

                    // add right Extension
                    if (endMostOpeningProp.KingStudPly.EndPly > 0 &&
                        endMostOpeningProp.TrenchingProps.EnableTrenching &&
                        endMostOpeningProp.TrenchingProps.TrenchHeaderAndHeaderSill &&
                        endMostOpeningProp.TrenchingProps.TrenchDepth > Daldaren.Shared.Units.ToleranceDistance)
                    {
                        rightExt = endMostOpeningProp.TrenchingProps.TrenchDepth;
                        extended = true;
                    }
                }
            }
            else if (mainProperties.IncludeHeader)
            {
                // Trench Props for the opening
                if (mainProperties.TrenchingProps.EnableTrenching && mainProperties.TrenchingProps.TrenchHeaderAndHeaderSill &&
                     mainProperties.TrenchingProps.TrenchDepth > Daldaren.Shared.Units.ToleranceDistance ? true : false)
                {
                    if (mainProperties.KingStudPly.StartPly > 0)
                    {
                        leftExt = mainProperties.TrenchingProps.TrenchDepth;
                        extended = true;
                    }

                    if (mainProperties.KingStudPly.EndPly > 0)
                    {
                        rightExt = mainProperties.TrenchingProps.TrenchDepth;
                        extended = true;
                    }
                }
            }

            // The extension options run only when trenching added nothing; they receive offsets,
            // not absolute positions, since actualLocations is false.
            return extended || this.ExtendHeaderByExtensionOptions(ref leftExt, ref rightExt, false);
        }

        /// <summary>
        /// Updates the header location based on some scenarios.
        /// </summary>
        /// <param name="leftExt">Left extension value.</param>
        /// <param name="rightExt">Right extension value.</param>
        /// <param name="actualLocations">flag for getting header locations based on both premodified and postmodified openings.</param>
        /// <returns>Return true if headers are updated, false otherwise.</returns>
        public bool ExtendHeaderByExtensionOptions(ref float leftExt, ref float rightExt, bool actualLocations)
        {
            bool returnValue = false;
            float headerStart, headerEnd;

            OpeningAssembly startOpening, endOpening;

            // Get the wood wall opening
            if (this.ShareHeader)
            {
                IOpeningAssembly wwo = this.ContainSharedHeader ? this : this.OpeningContainingSharedHeader;

                if (wwo is OpeningAssembly)
                {
                    (wwo as OpeningAssembly).GetAllOpeningsStartEnd(out startOpening, out endOpening);
                    (wwo as OpeningAssembly).GetCompleteHeaderExtents(out headerStart, out headerEnd);
                }
                else
                {
                    // during building
                    float headStart, headEnd;
                    // The holder is not yet an OpeningAssembly while the wall is being built, so
                    // extents come from its properties and this opening serves as both ends.
                    wwo.GetCompleteHeaderAssemblyExtentsFromProperties(out headerStart, out headerEnd, out headStart, out headEnd);
                    startOpening = this;
                    endOpening = this;
                }
            }
            else
            {
                startOpening = this;
                endOpening = this;
                this.GetHeaderExtents(out headerStart, out headerEnd);
            }

            // Right
            switch (this.Properties.ExtendHeaderRightEndMethod)
            {
                case ExtendHeaderEnum.DoNotExtend:
                    // Each case sets the handled flag; a side left unhandled keeps the late
                    // fabrication sort value low so the header is revisited.
                    this._headerRightHandled = true;
                    break;
                case ExtendHeaderEnum.ExactLength:
                    rightExt += endOpening.Properties.HeaderEndExtension;
                    this._headerRightHandled = true;
                    returnValue = true;
                    break;
                case ExtendHeaderEnum.KingStud:
                    OpeningAssemblyProperties endOpeningProperties = endOpening.Properties;
                    var endMostKingStudPly = endOpeningProperties.KingStudMat.Endmost != null ? endOpeningProperties.KingStudMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
                    rightExt += endMostKingStudPly.SelectedInstanceMaterial.ActualWidth * endOpeningProperties.KingStudPly.EndPly;
                    this._headerRightHandled = true;
                    returnValue = true;
                    break;
                case ExtendHeaderEnum.KingStudIfOneStudAway:

                    // On the first pass the neighbouring common studs do not exist yet, so the
                    // header takes the king stud width and the side stays unhandled for a later
                    // pass.
                    if (!this._commonStudsFabricated)
                    {
                        // Fabricate immediately without checking the distance (common studs are fabricated on the second go)
                        var endMostKingStudPly1 = endOpening.Properties.KingStudMat.Endmost != null ? endOpening.Properties.KingStudMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
                        rightExt += endMostKingStudPly1.SelectedInstanceMaterial.ActualWidth * endOpening.Properties.KingStudPly.EndPly;
                        this._headerRightHandled = false;
                        returnValue = true;
                    }
                    else
                    {
                        // check the distance
                        float minDistance = float.MaxValue;
                        float locationOffset = 0;
                        // As offsets, distances are measured from the header end; as absolute
                        // positions the running value already includes it.
                        if (actualLocations == false)
                        {
                            locationOffset = headerEnd; // Positive 
                        }

                        foreach (IWoodWallMember innerComponent in this.Parent.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                        {
                            if (innerComponent.ParentComponent != this)
                            {
                                if (innerComponent.Type == Member.MemberType.Cripple || innerComponent.Type == Member.MemberType.Jack || innerComponent.Type == Member.MemberType.CrippleSillStud || innerComponent.Type == Member.MemberType.TopPlateBlock)
                                {
                                    // member is an cripple it may be to the left or the right
                                    float distance = innerComponent.LeftSegment.EndPoint.X - rightExt - locationOffset;

                                    // Members that touch or overlap the header end give zero or
                                    // less and are ignored, so the nearest member strictly beyond
                                    // wins.
                                    if ((distance > 0) && (distance < minDistance))
                                    {
                                        minDistance = distance;
                                    }
                                }
                            }
                        }

                        // If no such member is found the right side is left unextended and
                        // unhandled.
                        if (minDistance < float.MaxValue)
                        {
                            rightExt += minDistance;
                            this._headerRightHandled = true;
                            returnValue = true;
                        }
                    }

                    break;
                case ExtendHeaderEnum.ExtendToWallOuter:
                    var parentWoodWall = this.ParentWall as IWoodWall;

                    // Neighbouring components are only known once late fabrication starts or the
                    // side is already handled, so only then does the header stop at the nearest
                    // end component.
                    if (this._lateFabricating || this._headerRightHandled)
                    {
                        // End components are ordered by their start, and the first one is taken as
                        // the stop.
                        var rightComponents = (from iwwc in this.ParentWall.Entities.GetAllEntitiesOfType(typeof(IStartEndComponent), false).Select(entity => entity as IStartEndComponent)
                                               where iwwc.EndComponent && !(this == iwwc)
                                               orderby iwwc.Regions.StartMostX ascending
                                               select iwwc);

                        // Without end components the wall's end studs are used; when there are
                        // none, the null check below falls back to the wall end.
                        IWoodWallComponent componentToTheRight = !rightComponents.IsEmpty() ? rightComponents.First() : (ServiceInterfaces.EntityEnumerableUtilities.Filter<EndStuds>(this.ParentWall.Entities, false).Cast<IWoodWallComponent>()).FirstOrDefault();

                        if (componentToTheRight != null)
                        {
                            // This assigns rather than adds, so any trenching extension on this
                            // side is replaced.
                            rightExt = actualLocations ? componentToTheRight.Regions.StartMostX : componentToTheRight.Regions.StartMostX - headerEnd;
                        }
                        else
                        {
                            rightExt = actualLocations ? this.parentWall.LocalEndX : this.parentWall.LocalEndX - headerEnd;
                        }

                        this._headerRightHandled = true;
                    }
                    else
                    {
                        // The first pass reaches to the wall end and marks this opening for late
                        // fabrication, so it is redone once its neighbours exist.
                        rightExt = actualLocations ? this.ParentWall.LocalEndX : parentWoodWall.LocalEndX - headerEnd;
                        this.lateFabricationFlag = true;
                        this._headerRightHandled = false;
                    }

                    returnValue = true;
                    break;
            }

            // Left
            switch (this.Properties.ExtendHeaderLeftEndMethod)
            {
                case ExtendHeaderEnum.DoNotExtend:
                    this._headerLeftHandled = true;
                    break;
                case ExtendHeaderEnum.ExactLength:
                    // Left extensions move toward the wall start, so they are subtracted.
                    leftExt -= startOpening.Properties.HeaderStartExtension;
                    this._headerLeftHandled = true;
                    returnValue = true;
                    break;
                case ExtendHeaderEnum.KingStud:
                    OpeningAssemblyProperties startOpeningProperties = startOpening.Properties;
                    var startMostKingStudPly = startOpeningProperties.KingStudMat.Startmost != null ? startOpeningProperties.KingStudMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
                    leftExt -= startMostKingStudPly.SelectedInstanceMaterial.ActualWidth * startOpeningProperties.KingStudPly.StartPly;
                    this._headerLeftHandled = true;
                    returnValue = true;
                    break;
                case ExtendHeaderEnum.KingStudIfOneStudAway:
                    // Same two-pass rule as the right side: the king stud width now, the gap to
                    // the nearest member once common studs exist.
                    if (!this._commonStudsFabricated)
                    {
                        // Fabricate immediately without checking the distance (common studs are fabricated on the second go)
                        var startMostKingStudPly1 = startOpening.Properties.KingStudMat.Startmost != null ? startOpening.Properties.KingStudMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
                        leftExt -= startMostKingStudPly1.SelectedInstanceMaterial.ActualWidth * startOpening.Properties.KingStudPly.StartPly;
                        this._headerLeftHandled = false;
                        returnValue = true;
                    }
                    else
                    {
                        // check the distance
                        float minDistance = float.MaxValue;
                        float locationOffset = 0;
                        if (actualLocations == false)
                        {
                            locationOffset = headerStart;
                        }

                        foreach (IWoodWallMember innerComponent in this.Parent.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                        {
                            if (innerComponent.ParentComponent != this)
                            {
                                if (innerComponent.Type == Member.MemberType.Cripple || innerComponent.Type == Member.MemberType.Jack || innerComponent.Type == Member.MemberType.CrippleSillStud || innerComponent.Type == Member.MemberType.TopPlateBlock)
                                {
                                    // member is an cripple it may be to the left or the right
                                    float distance = locationOffset + leftExt - innerComponent.RightSegment.EndPoint.X;

                                    if ((distance > 0) && (distance < minDistance))
                                    {
                                        minDistance = distance;
                                    }
                                }
                            }
                        }

                        // If no member lies to the left the left side is left unextended and
                        // unhandled.
                        if (minDistance < float.MaxValue)
                        {
                            leftExt -= minDistance;
                            this._headerLeftHandled = true;
                            returnValue = true;
                        }
                    }

                    break;
                case ExtendHeaderEnum.ExtendToWallOuter:
                    IWoodWall parentWoodWall = this.ParentWall as IWoodWall;

                    if (this._lateFabricating || this._headerLeftHandled)
                    {
                        // Start components are ordered by their end, and the last one, the
                        // furthest right, is taken as the stop.
                        var leftComponents = (from iwwc in this.ParentWall.Entities.GetAllEntitiesOfType(typeof(IStartEndComponent), false).Select(entity => entity as IStartEndComponent)
                                               where iwwc.StartComponent & !(this == iwwc)
                                               orderby iwwc.Regions.EndMostX ascending
                                               select iwwc);

                        // Without start components the wall's start studs are used; when there
                        // are none, the wall start is used.
                        IWoodWallComponent componentToTheLeft = !leftComponents.IsEmpty() ? leftComponents.Last() : (ServiceInterfaces.EntityEnumerableUtilities.Filter<StartStuds>(this.ParentWall.Entities, false).Cast<IWoodWallComponent>()).LastOrDefault();
                        if (componentToTheLeft != null)
                        {
                            leftExt = actualLocations ? componentToTheLeft.Regions.EndMostX : componentToTheLeft.Regions.EndMostX - headerStart;
                        }
                        else
                        {
                            leftExt = actualLocations ? this.parentWall.LocalStartX : this.parentWall.LocalStartX - headerStart;
                        }

                        this._headerLeftHandled = true;
                    }
                    else
                    {
                        // The first pass reaches to the wall start and sets the late fabrication
                        // flag, to be narrowed on the later pass.
                        leftExt = actualLocations ? parentWoodWall.LocalStartX : parentWoodWall.LocalStartX - headerStart;
                        this.lateFabricationFlag = true;
                        this._headerLeftHandled = false;
                    }

                    returnValue = true;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Checks whether a valid cripple is created or not.
        /// </summary>
        /// <param name="start">Start edge.</param>
        /// <param name="end">End edge.</param>
        /// <param name="bottom">Bottom edge.</param>
        /// <param name="top">Top edge.</param>
        /// <param name="minCrippleLength">Cripple min length.</param>
        /// <param name="createPad">To create a pad or not out parameter.</param>
        /// <returns>Return true if cripple is created.</returns>
        public bool IsCrippleRegionValidForCripplePlacement(float start, float end, float bottom, float top, float minCrippleLength, out bool createPad)
        {
            // The pad flag is only cleared when cripples are eliminated for a small region; every
            // other outcome leaves it true.
            createPad = true;
            float height = top - bottom;

            if (this.parentWall.Properties.WoodWallOpeningProperties.EliminateCripples)
            {
                // Get Opening values to make sure we need to check EliminateCripples
                float openingWidth = this.parentWall.Properties.WoodWallOpeningProperties.CrippleOpeningWidth;
                float openingheight = this.parentWall.Properties.WoodWallOpeningProperties.CrippleLength;

                // Cripples are dropped only when the region is both narrower than the set width
                // and shorter than the set length; then neither a cripple nor a pad is made.
                if ((end - start).IsLessThan(openingWidth) && height.IsLessThan(openingheight))
                {
                    return createPad = false;
                }
            }

            // Otherwise the region fits a cripple only if its height reaches the minimum length; a
            // shorter region still asks for a pad.
            return (height).IsGreaterThanOrEqual(minCrippleLength);
        }

        /// <summary>
        /// Adjusts the header horizontal members by updating their lengths as well as updates the ends of lengths using headerDiff.
        /// </summary>
        /// <param name="fabricateHeader">True if header fabrication is to be done false otherwise.</param>
        /// <param name="headerStart">Header's start grid value.</param>
        /// <param name="headerEnd">Header's end grid value.</param>
        /// <param name="openingStart">Header's start opening value.</param>
        /// <param name="openingEnd">Header's start opening value.</param>
        private void AdjustHeaderHorizontalMembers(bool fabricateHeader, float headerStart, float headerEnd, float openingStart, float openingEnd)
        {
            // Openings without a header have nothing to adjust.
            if (this.Header == null)
            {
                return;
            }

            bool exists;
            OpeningFabrication.HeaderAssemblyFabricationInfo header;
            OpeningFabrication.HeaderCrippleAssemblyFabricationInfo headerCripple;
            OpeningFabrication.FillerAssemblyFabricationInfo filler;
            OpeningFabrication.SillCrippleAssemblyFabricationInfo sillCripple;
            OpeningFabrication.JackStudAssemblyFabricationInfo jack;
            OpeningFabrication.KingStudAssemblyFabricationInfo kingStud;
            OpeningFabrication.ArchedOpeningPadFabricationInfo markability;
            // Only the header info is used here; the other fabrication details are computed but
            // not applied.
            this.UpdateFabricationDetails(fabricateHeader, headerStart, headerEnd, out exists, out header, out headerCripple, out filler, out sillCripple, out jack, out kingStud, out markability);

            // Adjust the horizontal header components
            this.AdjustHeaderHorizontalMembersLengths(header.mainHdrProps, header.headerStart, header.headerEnd, header.assemblyMembersOffset);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether fabrication of this will be delayed until later in the sequence.
        /// </summary>
        public override bool LateFabricationFlag
        {
            get { return this.lateFabricationFlag; }
        }

        /// <summary>
        /// Gets a value indicating whether this header is handled or not.
        /// </summary>
        private bool HeaderHandled
        {
            get
            {
                // A header counts as handled only when both ends are.
                return this._headerRightHandled && this._headerLeftHandled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance of opening assembly
        /// has the common studs been fabricated or not.
        /// </summary>
        public bool CommonStudsFabricated
        {
            get
            {
                return this._commonStudsFabricated;
            }

            set
            {
                this._commonStudsFabricated = value;
            }
        }

        /// <summary>
        /// Gets a value indicating the order in which to fabricate this component
        /// with respect to other late fabricated components in the same wall.
        /// </summary>
        public override int LateFabricationSortValue
        {
            get
            {
                // Incomplete headers require that they be fabricated after any of their
                // neighbors or else the header will not be extended to the wall's edges.
                if (!this.HeaderHandled)
                {
                    return 1500; // Sort header ends before any others can be done
                }

                return 2060; // Sort complete headers after any others can be done
            }
        }
    }
}
