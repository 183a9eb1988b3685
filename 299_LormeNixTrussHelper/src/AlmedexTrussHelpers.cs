namespace LormeNix.TrussHelper
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Diagnostics;
    using System;

    using LormeNix.Analogs;
    using LormeNix.Analogs.Analysis;
    using LormeNix.Bearings;
    using LormeNix.Defaults;
    using LormeNix.DisplayProperties;
    using LormeNix.EntityTypes;
    using LormeNix.FabricatedItems;
    using LormeNix.Geometry;
    using LormeNix.Geometry.Utilities;
    using LormeNix.Loading;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.ModeledTruss;
    using LormeNix.Persistence.Utilities;
    using LormeNix.Pieces;
    using LormeNix.Pieces.Members;
    using LormeNix.Settings;
    using LormeNix.TrussBase;
    using LormeNix.TrussBase.Core;
    using LormeNix.TrussBase.Interface;

    /// <summary>
    /// This class provides an empty implementation of the ITrussHelper. 
    /// It will be provided to provide load directions of user requested loads.
    /// </summary>
    public abstract class AlmedexTrussHelpers : ITrussHelper
    {
        #region Public Methods

        #region Methods Needing Implementation

        public abstract void GetCommonMaterials(ITruss truss, out IMaterial topChordMaterial, out IMaterial bottomChordMaterial, out IMaterial webMaterial, out IMaterial otherMaterial);

        public abstract List<int> GetMemberPlies(ITruss truss, IMember member);

        public abstract List<int> GetPlatePlies(ITruss truss, IPlatedConnection plate);

        public abstract IList<int> CalculateSetupJoints(IList<ITruss> trussList);

        public abstract bool DoMembersOverlap(IMember member1, IMember member2, out Polygon2D overlapPoly);

        public abstract float GetOverallTrussHeight(ITruss truss);

        public abstract float GetTrussHeight(ITruss truss);

        public abstract float GetTrussWeight(ITruss truss);

        public abstract List<DeflectionCase> GetAvailableLoadCombinationTemplates(int buildingClass, int buildingCode, int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType);

        public abstract void ReconcileDeflectionLimitsWithBuildingCodes(List<DeflectionLimits> deflectionLimits, int buildingCode, int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType);

        /// <summary>
        /// Gets a Count of Truss Members.
        /// </summary>
        /// <param name="truss">The truss to get the Member Count from.</param>
        /// <param name="whichMembers">Choose to count top chord members, bottom chord members, web members or all.</param>
        /// <returns> Count of Truss Members.</returns>
        public abstract int GetMemberQuantity(ITruss truss, TrussHelperMemberCountOption whichMembers);

        public abstract byte CalculateEndVerticalQty(ITrussPieces pieces);

        public abstract byte GetSplices(ITruss truss, TrussHelperMemberCountOption trussOption);

        public abstract Polygon2D CalculateMitredPolygon(ITruss truss, Member member, bool includeMitre);

        public abstract IProductionInformation GetTrussProductionInformation(ITruss truss, int selectedQuantity = -1);

        /// <summary>
        /// Gets a Truss Information on the given truss.
        /// </summary>
        /// <param name="truss">The truss to get the Information from.</param>
        /// <returns> Count of Truss Information.</returns>
        public abstract IInformation GetTrussInformation(ITruss truss, int selectedQuantity = -1);
        #endregion Methods Needing Implementation

        #region Methods Not Needing Implementation

        public virtual EntityTypeMember GetCostingMemberType(ITruss truss, ITrussMember member)
        {
            return member.EntityMemberType;
        }

        /// <summary>
        /// The member is never changed. A null member gives an empty polygon, and notches of type
        /// None are skipped. Each notch is applied to the result of the one before, so the order of
        /// the notches matters.
        /// </summary>
        public virtual Polygon2D GetNotchedMemberPolygon(IMember member)
        {
            // We want a just a simple copy of the member polygon or an empty one if no member was specified
            Polygon2D notchedMemberPolygon = new Polygon2D();
            if (member != null)
            {
                List<INotch> notchesToProcess = null;
                Polygon2D currentPolygon = new Polygon2D(member.Polygon);
                if (member.Notches != null)
                {
                    Line memberCentreLine = AlmedexTrussHelpers.GetMemberCentreLine(member);
                    notchesToProcess = new List<INotch>(member.Notches);

                    if (notchesToProcess != null && notchesToProcess.Count > 0)
                    {
                        foreach (INotch notch in notchesToProcess)
                        {
                            if (notch.Type != NotchType.None)
                            {
                                currentPolygon = AlmedexTrussHelpers.GetNotchedMemberPolygon(currentPolygon, memberCentreLine, notch);
                            }
                        }
                    }
                }

                notchedMemberPolygon = new Polygon2D(currentPolygon);
            }

            return notchedMemberPolygon;
        }

        /// <summary>
        /// Gets the length (in mm) between the optical centres for the piece.
        /// </summary>
        /// <param name="truss">The truss the piece belongs to</param>
        /// <param name="member">The truss member.</param>
        /// <returns> Length of Member at center.</returns>
        public virtual float GetMemberCenterLength(ITruss truss, ITrussMember member)
        {
            // Two points or fewer have no area, so the length is zero.
            if (member.Polygon.Count <= 2)
            {
                return 0.0f;
            }

            float length = 0.0f;
            Member mp = member as Member;

            if (mp != null)
            {
                if (mp.IsTurbowebCut)
                {
                    length = GetTurbowebLength(mp);
                }
                else
                {
                    Polygon2D mitredPolygon = CalculateMitredPolygon(truss, mp, true);

                    // The length is measured between the midpoints of the two end faces of the
                    // mitred outline.
                    Point2D midpoint0 = Point2DUtils.CalcMidpoint(mitredPolygon[0], mitredPolygon[mp.PointsOnEnd0 - 1]);
                    Point2D midpoint1 = Point2DUtils.CalcMidpoint(mitredPolygon[mp.PointsOnEnd0], mitredPolygon[mp.Polygon.Count - 1]);

                    // Create a line through the intersections above and find if they intersect each end.
                    // Where they do, find the center coordinates.
                    Line centerLine = Lines.CalcLinePointPoint2(midpoint0, midpoint1);

                    if (centerLine == null)
                    {
                        return 0.0f;
                    }

                    bool jointedAtEnd0 = false;
                    bool jointedAtEnd1 = false;

                    // The length is returned only when the centre line crosses an edge on each
                    // end, within a sixteenth of an inch. Otherwise it is zero, and a mitred
                    // polygon with fewer than four points always gives zero.
                    if (mp.Polygon.Count >= 4)
                    {
                        // Check intersections with end 0
                        int end0Limit = mp.PointsOnEnd0;
                        for (int i = 0; i <= end0Limit - 2 && !jointedAtEnd0; ++i)
                        {
                            float d1 = Lines.GetLineDistAbovePoint(centerLine, mitredPolygon[i + 0]);
                            float d2 = Lines.GetLineDistAbovePoint(centerLine, mitredPolygon[i + 1]);

                            // If two points in this polygon seit on opposite sides of the line (or
                            // one is on the line), try a two way intersect on the polygon segment
                            // to see if it intersects in the segment's range
                            if ((d1 * d2 < 0.0f) || (d1 == 0.0f) || (d2 == 0.0f))
                            {
                                // Find the intersection
                                int numRoots = LineSeg2DUtils.iIntersectLineLseg2(
                                            out midpoint0,
                                            mitredPolygon[i + 0],
                                            mitredPolygon[i + 1],
                                            centerLine,
                                            Tolerance.SixteenthInch);

                                if (numRoots != 0)
                                {
                                    jointedAtEnd0 = true;
                                }
                            }
                        }

                        // Check intersections with end1
                        for (int i = end0Limit; i <= mp.Polygon.Count - 2 && !jointedAtEnd1; ++i)
                        {
                            float d1 = Lines.GetLineDistAbovePoint(centerLine, mitredPolygon[i + 0]);
                            float d2 = Lines.GetLineDistAbovePoint(centerLine, mitredPolygon[i + 1]);
                            // If two points in this polygon seit on opposite sides of the line (or
                            // one is on the line), try a two way intersect on the polygon segment
                            // to see if it intersects in the segment's range
                            if ((d1 * d2 < 0.0f) || (d1 == 0.0f) || (d2 == 0.0f))
                            {
                                // Find the intersection
                                int numRoots = LineSeg2DUtils.iIntersectLineLseg2(
                                            out midpoint1,
                                            mitredPolygon[i + 0],
                                            mitredPolygon[i + 1],
                                            centerLine,
                                            Tolerance.SixteenthInch);

                                if (numRoots != 0)
                                {
                                    jointedAtEnd1 = true;
                                }
                            }
                        }
                    }

                    // If the centre line misses either end, the length is zero rather than a
                    // partial value.
                    length = (jointedAtEnd0 && jointedAtEnd1) ? Point2DUtils.GetDistPointPoint(midpoint0, midpoint1) : 0.0f;
                }
            }

            return length;
        }

        public virtual bool IsValidPanelPoint(IJoint2 joint)
        {
            bool returnValue = true;

            bool hasChord = false;
            bool hasWeb = false;
            bool hasVertWeb = false;

            foreach (IMember mem in joint.Members)
            {
                if (mem.MemberType == MemberType.TopChord || mem.MemberType == MemberType.BottomChord)
                {
                    hasChord = true;
                }
                else if (mem.MemberType == MemberType.Web)
                {
                    hasWeb = true;
                }
                else
                {
                    // A member other than a chord or web counts as a vertical only when it is
                    // typed Vertical and its first and last points share the same x.
                    if (Tolerance.IsNearEqual(mem.Polygon[0].x, mem.Polygon[mem.Polygon.Count() - 1].x)
                        && mem.MemberType == MemberType.VERT)
                    {
                        hasVertWeb = true;
                    }
                }
            }

            // A vertical web makes the point invalid when it meets webs but no chords,
            // or chords but no webs.
            if ((hasVertWeb && hasWeb && !hasChord)||(hasVertWeb && !hasWeb && hasChord))
            {
                returnValue = false;
            }

            return returnValue;
        }

        public virtual float GetMemberOverallLength(ITrussMember member)
        {
            if (member.Polygon.Count <= 2)
            {
                return 0.0f;
            }

            bool minSet = false;
            bool maxSet = false;

            float min = float.MaxValue;
            float max = float.MinValue;

            float length = 0.0f;

            Member mp = member as Member;

            // Only members with no infinite end are measured. Others give zero.
            if ((mp != null) && (mp.Polygon.Count > 2) && (mp.InfiniteEnd == 0))
            {
                // Check for turboweb cuts
                if (mp.IsTurbowebCut)
                {
                    length = GetTurbowebLength(mp);
                }
                else
                {
                    // Calculate the High and Low Lines
                    Line lowLine = null;
                    // The reference line runs from the first point to the last. If that fails, it
                    // falls back to the inner segment of end 0. If both fail, i is not positive,
                    // the loop is skipped and the length is zero.
                    int i = Lines.iCalcLinePointPoint(out lowLine, mp.Polygon[0], mp.Polygon[mp.Polygon.Count - 1], 0.0f);
                    if (i != 1)
                    {
                        i = Lines.iCalcLinePointPoint(out lowLine, mp.Polygon[mp.PointsOnEnd0 - 1], mp.Polygon[mp.PointsOnEnd0], 0.0f);
                    }

                    Line testLine = null;
                    int j;
                    for (j = 0; j < mp.Polygon.Count && i > 0; ++j)
                    {
                        // The offsets of perpendicular lines through every vertex are taken, and
                        // their spread is the overall length along the reference line.
                        Lines.CalcLinePerpPoint(out testLine, lowLine, mp.Polygon[j], 0.0f);

                        if ((!minSet) || (minSet && testLine.C < min))
                        {
                            min = testLine.C;
                            minSet = true;
                        }

                        if ((!maxSet) || (maxSet && testLine.C > max))
                        {
                            max = testLine.C;
                            maxSet = true;
                        }
                    }

                    length = (min > max) ? 0.0f : (max - min);
                }
            }

            return length;
        }

        public virtual IList<IEntityItemAttribute> GetRegionalTrussAttributes(ITruss truss)
        {
            return new List<IEntityItemAttribute>();
        }

        public virtual IList<IEndDetailAttribute> GetRegionalTrussEndDetails(ITruss truss)
        {
            return new List<IEndDetailAttribute>();
        }

        public virtual Point2D? GetEngineeringToStructureAdjustments(ITruss truss)
        {
            return null;
        }

        public virtual float GetSheathingArea(ITruss truss, bool onFront)
        {
            return 0.0f;
        }

        public virtual int GetSheathingPlies(ITruss truss, bool onFront)
        {
            return 0;
        }

        public virtual float GetSheathingQuantity(ITruss truss, bool onFront)
        {
            return 0.0f;
        }

        public virtual Polygon2D GetSheathingPoints(ITruss truss, bool onFront)
        {
            return null;
            
        }

        public virtual IMaterial GetSheathingMaterial(ITruss truss, bool onFront)
        {
            return null;
        }

        public virtual Polygon2D GetSheathingPointsWithTrussProfileOffset(ITruss truss, Polygon2D polygon)
        {
            return polygon;
        }

        public virtual List<ISheathingZone> GetSheathingZones(ITruss truss)
        {
            List<ISheathingZone> sheathZones = new List<ISheathingZone>();

            // Store the number of the zone as we create them for label placement etc.
            List<IInfill> infillAreas = GetInfillAreas(truss);
            if (infillAreas != null && infillAreas.Count > 0)
            {
                // Each zone id is shared by its front and back entries. It only advances for areas
                // that actually have sheathing, so the numbering stays contiguous for labels.
                int zoneId = 0;
                foreach (IInfill info in infillAreas)
                {
                    Polygon2D zonePoints = GetSheathingPointsWithTrussProfileOffset(truss, info.Boundary);
                    if (info.SheathArea == SheathArea.FrontFace || info.SheathArea == SheathArea.Both)
                    {
                        sheathZones.Add(new SheathingZone(zoneId, true, zonePoints, info.SheathPlys, info.SheathingMaterial));
                    }

                    if (info.SheathArea == SheathArea.BackFace || info.SheathArea == SheathArea.Both)
                    {
                        sheathZones.Add(new SheathingZone(zoneId, false, zonePoints, info.SheathPlys, info.SheathingMaterial));
                    }

                    if (info.SheathArea != SheathArea.None)
                    {
                        ++zoneId;
                    }
                }
            }
            else
            {
                // With no infill areas, the front side is added first and then the back. A side is
                // skipped if it has no material or if its outline has fewer than three points.
                // Both fallback zones use id 0.
                for (int i = 1; i >= 0; --i)
                {
                    bool onFront = i > 0;
                    IMaterial material = GetSheathingMaterial(truss, onFront);
                    if (material == null)
                    {
                        continue;
                    }

                    Polygon2D zonePoints = GetSheathingPoints(truss, onFront);
                    if (zonePoints == null || zonePoints.Count <= 2)
                    {
                        continue;
                    }

                    int plies = GetSheathingPlies(truss, onFront);
                    sheathZones.Add(new SheathingZone(0, onFront, zonePoints, plies, material));
                }
            }

            return sheathZones;
        }

        public virtual int GetPitchBreaks(ITruss truss, bool top)
        {
            return 0;
        }

        /// <summary>
        /// Gathers a string containing the material and label of all Fabircated Members for a truss object.
        /// </summary>
        /// <param name="truss">The truss to gather the member labels and materials from.</param>
        /// <returns> String containing the material and label of all Fabircated Members for a truss object.</returns>
        public virtual string GetTrussMaterialText(ITruss truss)
        {
            string materialText = string.Empty;
            // The members are sorted by member type, padded to three digits, and then by label, so
            // all types group together before the labels are compared.
            var trussParts = from member in truss.Pieces.Members.AllPieces().Where(member => member.Material != null && member.Polygon != null && member.Polygon.Count > 0)
                             orderby Convert.ToInt32(member.MemberType).ToString("000") + member.Label
                             select member;
            foreach (var trussPart in trussParts)
            {
                materialText += trussPart.Label + ": " + trussPart.Material.Name + Environment.NewLine;
            }

            return materialText;
        }

        /// <summary>
        /// Gets the data related to all the camber applied to the truss.
        /// </summary>
        /// <param name="truss">The truss from which Camber data is gathered.</param>
        /// <returns>
        /// The available camber information for the truss.
        /// </returns>
        public virtual IEnumerable<ICamberInfo> GetCamberInfo(ITruss truss)
        {
            return Enumerable.Empty<ICamberInfo>();
        }

        public virtual ICostInformation GetCostInformation(ITruss truss)
        {
            return new CostInformation();
        }

        /// <summary>
        /// Gets the maximum rise or fall camber applied to the top chord or bottom chord.
        /// </summary>
        /// <param name="truss">The truss to gather Camber data from.</param>
        /// <param name="onBottomChord">
        /// If <c>true</c>, return the maximum camber for the bottom chord; 
        /// otherwise, return the maximum camber for the top chord.
        /// </param>
        /// <returns>
        /// The maximum camber applied to the top or bottom chord.
        /// </returns>
        public virtual float GetMaximumAppliedCamber(ITruss truss, bool onBottomChord)
        {
            return 0;
        }

        /// <summary>
        /// Gets the loading description from the first ply.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <returns>The first ply loading description.</returns>
        public virtual string GetLoadingDescription(ITruss truss)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the most important errors for the given truss.
        /// </summary>
        /// <param name="truss">The truss to get errors for.</param>
        /// <returns>The most important errors as strings</returns>
        public virtual IEnumerable<string> GetMostImportantErrors(ITruss truss)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Gets the most important warnings for the given truss.
        /// </summary>
        /// <param name="truss">The truss to get warnings for.</param>
        /// <returns>The most important warnings as strings</returns>
        public virtual IEnumerable<string> GetMostImportantWarnings(ITruss truss)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Gets the total volume for all timber products used to build the truss.
        /// </summary>
        /// <param name="truss">The truss to total timber volume for.</param>
        /// <returns>
        /// The total timber volume for the truss.
        /// </returns>
        public virtual float GetTotalTrussTimberVolume(ITruss truss)
        {
            return 0;
        }

        /// <summary>
        /// Gets all available load cases applicable to the truss.
        /// </summary>
        /// <param name="truss">Truss to get load cases for.</param>
        /// <returns>All available load cases.</returns>
        public virtual IEnumerable<string> GetAllAvailableLoadCases(ITruss truss)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Return user inputted load orientations which the design engine does not support
        /// that should be disabled in the Truss Designer.
        /// </summary>
        /// <param name="buildingCodes">buildingCodes associated with the trusses</param>
        /// <returns>new list of load orientations that an engineering region doesn't support.</returns>
        public virtual IEnumerable<LoadApplicationDirection> GetAdditionalInvalidUserLoadOrientations(IEnumerable<BuildingCode> buildingCodes)
        {
            return new List<LoadApplicationDirection>();
        }

        /// <summary>
        /// This function defaults to supporting all load case types.
        /// </summary>
        /// <param name="truss">The truss to size user loads for.</param>
        /// <returns>
        /// all supported load case types.
        /// </returns>
        public virtual IEnumerable<LoadCaseType> GetEngSupportedLoadCaseTypesForUserLoads(ITruss truss)
        {
            return Enum.GetValues(typeof(LoadCaseType)).OfType<LoadCaseType>();
        }

        public virtual bool ImplementsDesignEngineUserLoading
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value, that is true, when similar plate labels are to be suppressed. If true, the maximum 
        /// number of labels to actually display.
        /// </summary>
        /// <param name="truss">The truss to get the similar plate label suppression information.</param>
        /// <param name="jobSettings">The jobSettings being used.</param>
        /// <param name="maximum">The maximum.</param>
        /// <returns></returns>
        public virtual bool AreSimilarPlateLabelsSuppressed(ITruss truss, ISettingsContainer<ICommonJobSettings> jobSettings, out int maximum)
        {
            maximum = 0;
            return false;
        }

        /// <summary>
        /// Called to get the polygon and optionally the PosiStyle for a member.
        /// </summary>
        /// <param name="member">The member to retreive the information about.</param>
        /// <param name="polygon">The polygon of the member.</param>
        /// <param name="posiStyle">The way the web will be drawn for libretto.</param>
        public virtual void GetMemberPolygonAndPosiStrutInfo(ITrussMember member, out Polygon2D polygon, out PosiStyle posiStyle)
        {
            if (member == null)
            {
                posiStyle = PosiStyle.Undefined;
                polygon = null;
                return;
            }

            IPosiMember posiMember = member as IPosiMember;

            if (posiMember == null)
            {
                posiStyle = PosiStyle.Undefined;
                polygon = member.Polygon;
                return;
            }

            posiStyle = posiMember.PosiStyle;
            polygon = posiMember.PosiInfo.poly;
        }

        public virtual bool IsNonStandardBearingCondition(ITruss truss)
        {
            return false;
        }

        /// <summary>
        /// Returns whether or not slider length edits are allowed on the current truss.
        /// If slider lengths are allowed to be editted the current truss's
        /// minimum slider length is also returned.
        /// </summary>
        public virtual bool AllowSliderLengthEdits(ITruss truss, out float minSliderLength)
        {
            minSliderLength = 0;
            return true;
        }

        /// <summary>
        /// Get the information about the braced member drawing.
        /// </summary>
        /// <param name="truss">The truss to get the information from.</param>
        /// <param name="memberType">The member type the information should be pulled from.</param>
        /// <returns>The center line points.</returns>
        public virtual IEnumerable<IBraceDrawingInfo> GetBraceDrawingInfo(ITruss truss, TrussBracedMemberType memberType)
        {
            return Enumerable.Empty<IBraceDrawingInfo>();
        }

        public virtual bool RemoveDesignConnection(string fileName)
        {
            return false;
        }

        public virtual void GetMemberSimpleBevelInformation(ITruss truss, IMember member, out double end1Angle1, out double end1Angle2, out double end1Offset1, out double end1Offset2, out BevelType end1Type, out double end2Angle1, out double end2Angle2, out double end2Offset1, out double end2Offset2, out BevelType end2Type)
        {
            end1Angle1 = 0.0;
            end1Angle2 = 0.0;
            end1Offset1 = 0.0;
            end1Offset2 = 0.0;
            end1Type = BevelType.None;

            end2Angle1 = 0.0;
            end2Angle2 = 0.0;
            end2Offset1 = 0.0;
            end2Offset2 = 0.0;
            end2Type = BevelType.None;

            int nIndex = 0;
            if (member != null && member.Bevels != null)
            {
                foreach (IBevel bevel in member.Bevels)
                {
                    // The first bevel fills end 1 and every later bevel overwrites end 2, so only
                    // the first and last bevels are reported.
                    if (nIndex++ == 0)
                    {
                        end1Type = FindFabricatedBevelProperties(bevel, ref end1Angle1, ref end1Offset1, ref end1Angle2, ref end1Offset2);
                    }
                    else
                    {
                        end2Type = FindFabricatedBevelProperties(bevel, ref end2Angle1, ref end2Offset1, ref end2Angle2, ref end2Offset2);
                    }
                }
            }
        }

        private BevelType FindFabricatedBevelProperties(IBevel bevel, ref double angle1, ref double offset1, ref double angle2, ref double offset2)
        {
            if (bevel.BevelType != BevelType.None)
            {
                angle1 = bevel.EndAngle1;
                offset1 = bevel.EndOffset1;

                // The second angle and offset are copied only for Triple bevels. Other types leave
                // the values the caller passed in.
                if (bevel.BevelType == BevelType.Triple)
                {
                    angle2 = bevel.EndAngle2;
                    offset2 = bevel.EndOffset2;
                }
            }

            return bevel.BevelType;
        }

        public virtual IUserEngineeringSettings GetUserEngineeringSettings(Guid facilityId)
        {
            return null; // default to always use system settings as per the Managment Structure
        }

        public virtual void SetUserEngineeringSettings(Guid facilityId, IUserEngineeringSettings userEngineeringSettings)
        {
        }

        /// <summary>
        /// For repair trusses only return true on plies which have an overhang. 
        /// By default we return true since an overhang can be applied almost 
        /// anywhere.
        /// </summary>
        public virtual bool PlyWithOverhang(ITruss truss, int ply)
        {
            return true;
        }

        public virtual bool IsLeftMostTopChord(ITruss truss, IMember member)
        {
            return false;
        }

        public virtual bool IsRightMostTopChord(ITruss truss, IMember member)
        {
            return false;
        }

        public virtual IEnumerable<ITrussMember> GetActualTrussMembers(ITruss truss)
        {
            return null;
        }

        public virtual IEnumerable<ITrussMember> GetTruncatedTopChordMembers(ITruss truss)
        {
            return null;
        }

        public virtual IMember GetLeftMostTopChordMember(ITruss truss)
        {
            return null;
        }

        public virtual IMember GetRightMostTopChordMember(ITruss truss)
        {
            return null;
        }

        public virtual bool GetScabFastening(ITruss truss, IMember member, out IScabFastening scabFastening)
        {
            scabFastening = null;
            return false;
        }

        public virtual float GetEndDistanceTension(IFastener fastener)
        {
            return 0.0f;
        }

        public virtual bool GetRepairMemberDimensions(ITruss truss, IMember member, out float depth, out float width)
        {
            depth = 0.0f;
            width = 0.0f;
            return false;
        }

        public virtual bool IsRepairTruss(ITruss truss)
        {
            return false;
        }

        public virtual bool IsRepairTrussPassing(ITruss truss)
        {
            return false;
        }

        public virtual bool IsGussetDamagedSectionRepair(ITruss truss, IGusset member)
        {
            return false;
        }

        public virtual bool IsScabDamagedSectionRepair(ITruss truss, IMember member)
        {
            return false;
        }

        /// <summary>
        /// Method for non engineering systems that need to know the actual truss span removing any stubs cut into the truss. 
        /// </summary>
        /// <param name="truss">The truss to find the actual span of.</param>
        /// <returns>
        /// The span of the truss excluding the stubs.
        /// </returns>
        public virtual float GetActualSpan(ITruss truss)
        {
            // Both stubs are taken off the span.
            return truss.Span - truss.CuttingInformation.StubData.StubLeft - truss.CuttingInformation.StubData.StubRight;
        }

        /// <summary>
        /// Method for non engineering systems that need to know if auto stubbing is possible. 
        /// Out is set to true if used.
        /// </summary>
        public virtual bool IsAutoStubPossible(ITruss truss, out bool usedAutoStub)
        {
            usedAutoStub = false;
            return false;
        }

        /// <summary>
        /// Method for non engineering systems that need to reflect if a truss is foldable hinge plate truss that needs to be factored into calculations. 
        /// </summary>
        /// <param name="truss">The truss to find the actual span of.</param>
        /// <returns>
        /// Bool if truss is a Foldable Hinge Plate Truss.
        /// </returns>
        public virtual bool IsFoldableHingePlateTruss(ITruss truss)
        {
            return false;
        }

        /// <summary>
        /// Method to calculate the height of a truss in its folded state. Foldable Hinge Plate Trusses.
        /// </summary>
        /// <param name="truss">The truss to find the actual span of.</param>
        /// <returns>
        /// Returns float value representing truss datum height.
        /// </returns>
        public virtual float GetFoldedShippingHeight(ITruss truss)
        {
            return this.GetOverallTrussHeight(truss);
        }

        /// <summary>
        /// Calculates the carbon store value for members in a truss.
        /// </summary>
        /// <param name="truss">The truss to calculate carbon value of.</param>
        /// <returns>Carbon store weight value</returns>
        public virtual float GetTrussCarbonStoreWeight(ITruss truss)
        {
            Trace.TraceWarning("This has returned carbon value to zero, override method required to be implemented for the relevant engineering region.");
            return 0.0f;
        }

        /// <summary>
        /// Indicates that the truss has members with inconsistent thicknesses
        /// </summary>
        public virtual bool HasInconsistentMemberThickness(ITruss truss, out List<ITrussMember> mismatchedMembers)
        {
            mismatchedMembers = null;
            return false;
        }

        /// <summary>
        /// Checks for uniqueness of members and/or plates
        /// </summary>
        public virtual bool TrussContainsUniqueProperties(ITruss truss)
        {
            return false;
        }

        /// <summary>
        /// Takes a modeled truss frame guid, truss and bearing, then checks whether the top or bottom chord
        /// is the closest for a give bearing. If they are equidistant the final fallback will be the bottom chord
        /// and this will be indicated by passing <c>true</c> for the onBottomChord parameter.
        /// </summary>
        /// <param name="modeledTrussId">
        /// The modeled truss frame to get the information from.
        /// </param>
        /// <param name="truss">
        /// The truss for the frame.
        /// </param>
        /// <param name="bearing">
        /// The bearing to determine chord type using.
        /// </param>
        /// <returns>
        /// whether the top or bottom chord is connected.  The result will fallback to bottom chord
        /// connection if the chord type cannot be determined (e.g. 50-50 connection).
        /// </returns>
        public virtual TrussConnectionChordType GetConnectedChordType(Guid modeledTrussId, ITruss truss, IBearing bearing)
        {
            // The Bottom Chord value is being returned here to fallback onto for non - engineering regions
            return TrussConnectionChordType.BottomChord;
        }

        /// <summary>
        /// Returns true/false if this member has a max webcut length. It'll output the value if true.
        /// </summary>
        public virtual bool HasMaxWebCutLength(IMember member, out float maxLength, IModeledTrussFrame modeledTrussFrame)
        {
            maxLength = float.MaxValue;
            return false;
        }

        /// <summary>
        /// Is this truss allowed double webcuts?
        /// </summary>
        public virtual bool IsWebEndCutDouble(Guid facilityID)
        {
            return false;
        }

        public virtual void GetMaxHeightSettings(out float maxTrussHeight, out float maxShippingHeight, IModeledTrussFrame modeledTrussFrame)
        {
            maxTrussHeight = 0.0f;
            maxShippingHeight = 0.0f;
        }

        /// <summary>
        /// Gets a value indicating whether the truss helper supports the automated creation 
        /// and management of engineering strongbacks.  If this is true then the ISqueezableTrussHelper
        /// interface will be implemented as well.
        /// </summary>
        public virtual bool SupportsAutoStrongbacks
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the plate must be highlighted based on JSI result.
        /// </summary>
        /// <param name="designResult">The JSI information of a plate.</param>
        /// <returns>The highlight state of a plate</returns>
        public virtual bool ShouldHighlightPlateBasedOnJSI(IPlateDesignResultItem designResult)
        {
            return false;
        }

        /// <summary>
        /// Gets joint quantity information.
        /// </summary>
        /// <param name="truss">The truss to get joint quantity information of.</param>
        /// <param name="jointTypes">Add those types for which to get the quantity.</param>
        /// <returns>Sum of joint quantities of all jointTypes.</returns>
        public virtual int GetJointQuantityOfTypes(ITruss truss, IEnumerable<string> jointTypes)
        { 
            return -1;
        }

        /// <summary>
        /// Gets a value indicating whether the member is a core reference line member.
        /// </summary>
        /// <param name="member">The member to check.</param>
        /// <returns>Whether the member is a core reference line member.</returns>
        public virtual bool IsCoreRefLineMember(IMember member)
        {
            return false;
        }

        /// <summary>
        /// Gets a collection of truss labels of trusses where the label does not match the reference name.
        /// </summary>
        /// <param name="managementStructureID">The ID of the management structure to check.</param>
        /// <returns>A collection of truss names where the label does not matc hthe reference name</returns>
        [Obsolete("GetMislabelledTrusses is deprecated, please use GetMislabelledTrussesFromJob instead.")]
        public virtual IEnumerable<string> GetMislabelledTrusses(Guid managementStructureID)
        {
            return null;
        }

        /// <summary>
        /// Gets a collection of truss labels of trusses where the label does not match the reference name.
        /// </summary>
        /// <param name="jobID">The ID of the job to check.</param>
        /// <returns>A collection of truss names where the label does not matc hthe reference name</returns>
        public virtual IEnumerable<string> GetMislabelledTrussesFromJob(Guid jobID)
        {
            return null;
        }

        /// <summary>
        /// Synchronized information on the given Modeled Truss and ITruss.
        /// </summary>
        /// <param name="modeledTruss">The truss to Synchronized.</param>
        /// <returns>True for Success in Syncing, False otherwise.</returns>
        public virtual bool SyncModeledTrussWithTrussObject(IModeledTruss modeledTruss)
        {
            return false;
        }

        /// <summary>
        /// Initializes TrussDesignResults for a truss after a full plate update because of a change
        /// that should invalidate the results. This should be called by all processes that need to
        /// initialize the results after the user has already added a load. This method should not be
        /// called directly from the designer UI.
        /// </summary>
        /// <param name="truss">The truss to reset the design results for.</param>
        /// <returns>Status of the program to Save the results or some Error/Warning Occured.</returns>
        /// <remarks>
        /// A value of FAILED_SAVED_NO_DESIGN_WARNINGS is not expected to be returned at this time
        /// since PassThroughTrussHelper does not support results.
        /// </remarks>
        public virtual SaveTrussDesignResultMode TrussDesignResultsStatus(ITruss truss)
        {
            return SaveTrussDesignResultMode.FAILED_SAVED_NO_DESIGN_ERRORS;
        }

        public virtual void ChangeTrussObjectNameFromTrussLibraryApplication(ITruss truss, string updatedLabel)
        {
            //Do Nothing for Base class
            return;
        }

        public virtual bool GetDragLoads(ITruss truss, out List<DragLoadData> dragLoads)
        {
            dragLoads = null;
            return false;
        }

        /// <summary> Gets whether the member is a bearing block or not </summary>
        /// <param name="member"> The member to check. </param>
        /// <returns> Whether or not the member is bearing block. </returns>
        /// <remarks> Must be overriden in the child class to be used. </remarks>
        public virtual bool IsBearingBlock(ITrussMember member)
        {
            return false;
        }

        public virtual bool LookupJointIDFromLabel(string jointLabel, out int jointID)
        {
            if (!string.IsNullOrWhiteSpace(jointLabel))
            {
                int tempJointLabel;
                // Only a label that parses to a positive integer is accepted as the joint id. Any
                // other label gives 0 and false.
                if (int.TryParse(jointLabel, out tempJointLabel) && tempJointLabel > 0)
                {
                    jointID = tempJointLabel;
                    return true;
                }
            }
            jointID = 0;
            return false;
        }

        /// <summary>
        /// Gets the computed JSIs of a truss.
        /// </summary>		
        /// <param name="truss"> THe truss to get the JSIs from. </param>
        /// <returns> The dictionary of the JSIs and their corresponding plate IDs</returns>
        public virtual Dictionary<int, float> GetTrussJSIs(ITruss truss)
        {
            return new Dictionary<int, float>();
        }

        /// <summary>
        /// Determines if the user is a professional user
        /// </summary>
        public virtual bool IsProfessionalUser()
        {
            return false;
        }

        /// <summary>
        /// Attempts to apply the specified design condition ID to the truss.
        /// </summary>
        /// <param name="truss">
        /// The truss to apply the condition to.
        /// </param>
        /// <param name="idToApply">
        /// The design condition ID to apply.
        /// </param>
        /// <param name="previouslyAppliedID">
        /// The previously applied design condition ID.
        /// </param>
        /// <param name="currentDesignTag">
        /// The current design tag, which indicates if the design is outdated.
        /// </param>
        /// <returns>
        /// True if the design condition was successfully applied, otherwise false.
        /// </returns>
        public virtual bool ApplyNewDesignCondition(IDesignTruss truss, Guid idToApply, out Guid previouslyAppliedID, out string currentDesignTag)
        {
            previouslyAppliedID = Guid.Empty;
            currentDesignTag = string.Empty;
            return false;
        }

        public virtual bool SetLastLibraryDateAndUser(ITruss iTruss, DateTime lastEditDate, string lastEditUser)
        {
            return false;
        }

        public virtual bool GetLastLibraryDateAndUser(ITruss iTruss, out DateTime lastEditDate, out string lastEditUser)
        {
            lastEditDate = DateTime.MinValue;
            lastEditUser = string.Empty;
            return false;
        }

        public virtual Point2D GetDimensionMeasuringPoint(ITruss iTruss)
        {
            return new Point2D();
        }

        public virtual bool HasFlatCutEndTopChord(ITruss iTruss, bool isLeftEnd, out Point2D spanMeasuringPoint)
        {
            spanMeasuringPoint = new Point2D();
            return false;
        }

        public virtual bool GetTrussSpanEnds(ITruss iTruss, out float leftMostX, out float rightMostX)
        {
            leftMostX = 0.0f;
            rightMostX = 0.0f;
            return false;
        }

        public virtual bool SetProductionQuantity(IDesignTruss truss, int quantity)
        {
            return false;
        }

        public virtual bool IsTrimmableEndBlockTruss(ITruss truss, out bool bLeftEndBlock, out bool bRightEndBlock)
        {
            bLeftEndBlock = false;
            bRightEndBlock = false;
            // Base truss helper will not have this flag set
            return false;
        }
        #endregion Methods Not Needing Implementation
        #endregion Public Methods

        #region Public Static Methods

        public IMLine GetMLine(ITrussMember member, LineLocn lineLocn)
        {
            IMLine mLine = null;
            if (member != null)
            {
                foreach (IMLine theMLine in member.MLine)
                {
                    if (theMLine.Where == lineLocn)
                    {
                        mLine = theMLine;
                        break;
                    }
                }
            }

            return mLine;
        }

        public static string ConvertFlatMaterialString(string materialName, string flatSuffix, bool swapFlatLumberDimensions)
        {
            if (!swapFlatLumberDimensions)
            {
                return materialName + flatSuffix;
            }

            return SwapMaterialDepthAndWidth(materialName);
        }

        public static string SwapMaterialDepthAndWidth(string materialName)
        {
            // Every "NxM" dimension in the name is swapped to "MxN". For example "2x4 SPF" becomes
            // "4x2 SPF".
            return Regex.Replace(materialName, @"(\d+)x(\d+)", @"$2x$1");
        }

        /// <summary>
        /// Find the central axis line of a member.
        /// </summary>
        /// <param name="member">The member we want to get the line for.</param>
        /// <returns>The member's central axis line.</returns>
        public static Line GetMemberCentreLine(IMember member)
        {
            Line centreLine = null;

            if (member != null)
            {
                // Four or more points use the midpoints of the two end faces. PointsOnEnd0 splits
                // the polygon into end 0, which is indices 0 to PointsOnEnd0−1, and end 1. A
                // two-point member uses its own segment. Any other count returns null.
                if (member.Polygon.Count > 3)
                {
                    // Find the line joining the center points of the end 1 and end 2 points
                    Point2D end1Point0 = member.Polygon[0];
                    Point2D end1Point1 = member.Polygon[member.PointsOnEnd0 - 1];
                    Point2D end1CenterPoint = new Point2D((end1Point0.X + end1Point1.X) / 2.0f, (end1Point0.Y + end1Point1.Y) / 2.0f);

                    Point2D end2Point0 = member.Polygon[member.Polygon.Count - 1];
                    Point2D end2Point1 = member.Polygon[member.PointsOnEnd0];
                    Point2D end2CenterPoint = new Point2D((end2Point0.X + end2Point1.X) / 2.0f, (end2Point0.Y + end2Point1.Y) / 2.0f);

                    centreLine = Lines.CalcLinePointPoint(end1CenterPoint, end2CenterPoint, 0.0f);
                }
                else if (member.Polygon.Count == 2)
                {
                    centreLine = Lines.CalcLinePointPoint(member.Polygon[0], member.Polygon[1], 0.0f);
                }
            }

            return centreLine;
        }

        /// <summary>
        /// Calculates a member connection to the notched member.
        /// </summary>
        /// <param name="memberPolygon"> The polygon.</param>
        /// <param name="memberCentreLine"> The center line.</param>
        /// <param name="notch"> The notch</param>
        /// <returns> The member polygon with notch included.</returns>
        public static Polygon2D GetNotchedMemberPolygon(Polygon2D memberPolygon, Line memberCentreLine, INotch notch)
        {
            // The input polygon is copied, so the caller's polygon is never changed. If no notch
            // can be fitted, the plain copy is returned.
            Polygon2D notchedPolygon = new Polygon2D(memberPolygon);

            if (notch != null && notch.Polygon != null)
            {
                bool driftedPointFound = false;
                int thisIntersect = -1;
                int nextIntersect = thisIntersect;

                int notchPointCount = notch.Polygon.Count;
                int memPointCount = memberPolygon.Count;
                float delta = Tolerance.Point5mm / 2.0f;
                float notchDeltaX = Tolerance.Point5mm;

                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;

                float minNotchX = float.MaxValue;
                float maxNotchX = float.MinValue;
                float minNotchY = float.MaxValue;
                float maxNotchY = float.MinValue;

                // Copies of the polygons so as not to disturb the originals...
                Polygon2D driftedMemberPolygon = new Polygon2D(memberPolygon);
                Polygon2D driftedPolygon = new Polygon2D(driftedMemberPolygon);
                Polygon2D driftedNotchPolygon = new Polygon2D(notch.Polygon.Count);

                bool offLineNotch = true;
                // A notch whose points all lie within 0.5 mm of its first point has no extent and
                // is not applied.
                for (int i = 1; i < notchPointCount && offLineNotch; i++)
                {
                    if (Point2DUtils.AreSame(notch.Polygon[0], notch.Polygon[i], Tolerance.Point5mm) == false)
                    {
                        offLineNotch = false;
                    }
                }

                // ...and then we only change the notch to point away
                if (offLineNotch == false)
                {
                    for (int i = 0; i < notchPointCount; i++)
                    {
                        driftedNotchPolygon[i] = notch.Polygon[i];
                    }

                    for (int i = 0; i < driftedMemberPolygon.Count; i++)
                    {
                        minX = Math.Min(driftedMemberPolygon[i].x, minX);
                        maxX = Math.Max(driftedMemberPolygon[i].x, maxX);
                        minY = Math.Min(driftedMemberPolygon[i].y, minY);
                        maxY = Math.Max(driftedMemberPolygon[i].y, maxY);
                    }

                    int vertIntersect;
                    // For scab notches, the notch's extents are compared with the member's within
                    // 1 mm to find whether the notch touches the left or right edge of the member.
                    if (notch.Type == NotchType.BackScabTruss || notch.Type == NotchType.FrontScabTruss)
                    {
                        Location loc = Location.None;
                        for (int i = 0; i < notch.Polygon.Count; i++)
                        {
                            minNotchX = Math.Min(notch.Polygon[i].x, minNotchX);
                            maxNotchX = Math.Max(notch.Polygon[i].x, maxNotchX);
                            minNotchY = Math.Min(notch.Polygon[i].y, minNotchY);
                            maxNotchY = Math.Max(notch.Polygon[i].y, maxNotchY);
                        }

                        if (Tolerance.IsNearEqual(minNotchX, minX, Tolerance.Onemm))
                        {
                            loc = Location.Left;
                        }
                        else if (Tolerance.IsNearEqual(maxNotchX, maxX, Tolerance.Onemm))
                        {
                            loc = Location.Right;
                        }

                        // When notch points 2 and 3 share an x value on that edge, both are moved
                        // onto the edge's vertical line, where it meets the lines through points
                        // 1–2 and 0–3.
                        if (notchPointCount > 3)
                        {
                            if (Tolerance.IsNearEqual(driftedNotchPolygon[2].x, driftedNotchPolygon[3].x, 0.001f))
                            {
                                if (loc == Location.Left || loc == Location.Right)
                                {
                                    Line notchOppLine;
                                    Line notchVert = Lines.CalcLineVert(loc == Location.Left ? minX : maxX);
                                    if (Tolerance.IsNearEqual(driftedNotchPolygon[2].x, notchVert.C, 0.1f))
                                    {
                                        if (Tolerance.IsNearEqual(driftedNotchPolygon[3].x, notchVert.C, 0.001f))
                                        {
                                            if (Tolerance.IsNearEqual(Math.Abs(driftedNotchPolygon[2].x - notchVert.C), Math.Abs(driftedNotchPolygon[3].x - notchVert.C), 0.01f))
                                            {
                                                notchOppLine = Lines.CalcLinePointPoint(notch.Polygon[1], notch.Polygon[2], 0.0f);
                                                Point2D intersectionPoint = new Point2D();
                                                if (notchOppLine != null && Point2DUtils.IntersectLines(out intersectionPoint, notchOppLine, notchVert))
                                                {
                                                    driftedNotchPolygon[2] = intersectionPoint;
                                                }

                                                notchOppLine = Lines.CalcLinePointPoint(notch.Polygon[0], notch.Polygon[3], 0.0f);
                                                if (notchOppLine != null && Point2DUtils.IntersectLines(out intersectionPoint, notchOppLine, notchVert))
                                                {
                                                    driftedNotchPolygon[3] = intersectionPoint;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // First drift the notch to snap the cut to the edge of the member
                    for (int i = 0; i < driftedNotchPolygon.Count; i++)
                    {
                        driftedNotchPolygon[i] = new Point2D(
                        Math.Min(maxX, Math.Max(minX, driftedNotchPolygon[i].x)),
                        Math.Min(maxY, Math.Max(minY, driftedNotchPolygon[i].y)));
                    }

                    // Then find the member intersections and snap in the drifted notch
                    thisIntersect = -1;
                    nextIntersect = -1;
                    for (int i = 0; i < memPointCount; i++)
                    {
                        vertIntersect = i == (memPointCount - 1) ? 0 : i + 1;

                        // if the NotchInfo start point is near a polygon segment then, to avoid a case where the notch
                        // joins exactly to a polygon valley we check the angle between this segment and the notch centre
                        // line - if they are perpendicular then we continue looking for a parallel segment
                        if (LineSeg2DUtils.IsPointOnLseg(notch.Polygon[0], driftedMemberPolygon[i], driftedMemberPolygon[vertIntersect], delta))
                        {
                            if (Lines.AreLinesPerpendicular(
                                memberCentreLine,
                                new Line(driftedMemberPolygon[i], driftedMemberPolygon[vertIntersect]),
                                Tolerance.Point5mm))
                            {
                                thisIntersect = i;
                            }
                            else
                            {
                                nextIntersect = i;
                                break;
                            }
                        }
                    }

                    if (nextIntersect == -1 && thisIntersect != -1)
                    {
                        nextIntersect = thisIntersect;
                    }

                    if (nextIntersect != -1)
                    {
                        driftedPolygon.Clear();
                        for (int i = 0; i <= nextIntersect; i++)
                        {
                            driftedPolygon.Add(driftedMemberPolygon[i]);
                        }

                        float d1 = Point2DUtils.GetDistPointPoint(driftedMemberPolygon[nextIntersect], notch.Polygon[0]);
                        float d2 = Point2DUtils.GetDistPointPoint(driftedMemberPolygon[nextIntersect], notch.Polygon[notchPointCount - 1]);
                        // The notch points are inserted after the chosen vertex, in whichever
                        // direction starts from the notch end nearer to that vertex. This keeps
                        // the outline from crossing itself.
                        if (d1 < d2)
                        {
                            for (int i = 0; i < notchPointCount; i++)
                            {
                                driftedPolygon.Add(driftedNotchPolygon[i]);
                            }
                        }
                        else
                        {
                            for (int i = notchPointCount - 1; i >= 0; i--)
                            {
                                driftedPolygon.Add(driftedNotchPolygon[i]);
                            }
                        }

                        for (int i = nextIntersect + 1; i < memPointCount; i++)
                        {
                            driftedPolygon.Add(driftedMemberPolygon[i]);
                        }

                        driftedNotchPolygon.Copy(driftedPolygon);
                        // Points along the merged outline that lie closer than 0.5 mm are removed.
                        Polygon2DUtils.RemoveExcessPolygonPoints(driftedNotchPolygon, notchDeltaX);
                        driftedMemberPolygon.Copy(driftedNotchPolygon);
                        driftedPointFound = true;
                    }

                    // The result is used only if it has at least as many points as the original
                    // polygon. A merge that lost vertices falls back to the unnotched copy.
                    if (driftedMemberPolygon != null && driftedMemberPolygon.Count >= memberPolygon.Count && driftedPointFound)
                    {
                        notchedPolygon = new Polygon2D(driftedMemberPolygon);
                    }
                }
            }

            return notchedPolygon;
        }

        #endregion Public Static Methods

        /// <summary>
        /// Calculate the turbocut web length based on the distance between the Cut Strategies
        /// and the members depth.
        /// </summary>
        /// <param name="mp"> The member to calculate the turbocut web length for.</param>
        /// <returns> The Turbocut Web Length for the member.</returns>
        public virtual float GetTurbowebLength(Member mp)
        {
            // If the members is a turbocut web the member length must also include the
            //  half depth distance added to each end
            // Mitres are taken into account by precluding values of the CutStrategies
            // that are zero (mitres)
            float memberLength = mp.MemberDepth;
            float turbowebAdd;
            // Both ends turbo-cut and neither square adds the full depth. Both ends square adds
            // nothing. Any other mix adds half the depth. With a depth of 90 and optical centres
            // 1000 apart, a mixed member gives 1045.
            if (mp.TurboWeb[0] != null && mp.TurboWeb[0].IsTurboWebCut && !mp.TurboWeb[0].IsSquare && mp.TurboWeb[1] != null && mp.TurboWeb[1].IsTurboWebCut && !mp.TurboWeb[1].IsSquare)
            {
                turbowebAdd = memberLength;
            }
            else if (mp.TurboWeb[0] != null && mp.TurboWeb[0].IsSquare && mp.TurboWeb[1] != null && mp.TurboWeb[1].IsSquare)
            {
                turbowebAdd = 0.0f;
            }
            else
            {
                turbowebAdd = memberLength / 2.0f;
            }

            // Both TurboWeb entries are read here without a null check, unlike the branch
            // conditions above.
            return turbowebAdd + Point2DUtils.GetDistPointPoint(mp.TurboWeb[0].FptOptiCentre, mp.TurboWeb[1].FptOptiCentre);
        }

        /// <summary>
        /// Returns the alternate truss height and length in that order based on a best fit geometry
        /// </summary>
        public virtual Tuple<float, float, float> GetAlternateShippingInformation(ITruss truss)
        {
            LineSeg2D baseLine;
            Point2D vertex;
            Point2D start;
            Point2D end;
            float height;
            float length;

            GetAlternateShippingInformation(truss, out baseLine, out vertex, out start, out end, out height, out length);
            // The angle is the absolute angle of the base line. It is zero when no hull edge was
            // found.
            float angle = baseLine != null ? Math.Abs(baseLine.Angle()) : 0.0f;
            return new Tuple<float, float, float>(height, length, angle);
        }

        public virtual bool GetAlternateShippingInformation(ITruss truss, out LineSeg2D baseLineSeg, out Point2D vertex, out Point2D startPoint, out Point2D endPoint, out float alternateHeight, out float alternateLength)
        {
            Polygon2D hullPoints;
            alternateHeight = GetAlternateTrussHeight(truss, out baseLineSeg, out vertex, out hullPoints);
            alternateLength = GetAlternateTrussLength(hullPoints, baseLineSeg, out startPoint, out endPoint);

            // False is returned when there is no base line or when either dimension is not
            // positive.
            if (baseLineSeg == null || alternateHeight <= 0 || alternateLength <= 0)
            {
                return false;
            }

            return true;
        }

        private float GetAlternateTrussLength(Polygon2D points, LineSeg2D baseLineSeg, out Point2D startPoint, out Point2D endPoint)
        {
            startPoint = new Point2D(0.0f, 0.0f);
            endPoint = new Point2D(0.0f, 0.0f);
            if (points == null || baseLineSeg == null)
            {
                return 0.0f;
            }

            // The hull points are rotated so the base edge lies along x. The length is the spread
            // of the rotated x values. startPoint and endPoint are swapped so start lies left of
            // end in the original coordinates.
            float theta = -Point2DUtils.GetAngle(baseLineSeg.Start, baseLineSeg.End, AngleUnit.Radians);
            float cosTheta = (float)Math.Cos(theta);
            float sinTheta = (float)Math.Sin(theta);

            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (Point2D point in points)
            {
                // Transform x point.
                float X = (point.X * cosTheta) - (point.Y * sinTheta);

                // If new transformed point is less than curr min then update.
                if (min > X)
                {
                    min = X;
                    startPoint = point;
                }

                // If new transformed point is more than curr max then update.
                if (max < X)
                {
                    max = X;
                    endPoint = point;
                }
            }

            if (endPoint.X < startPoint.X)
            {
                Point2D swap = endPoint;
                endPoint = startPoint;
                startPoint = swap;
            }

            return max - min;
        }

        private float GetAlternateTrussHeight(ITruss truss, out LineSeg2D baseLineSeg, out Point2D vertex, out Polygon2D points)
        {
            bool HasInvalidPoints(ITrussMember member)
            {
                return member.Polygon.Where(pt => { return float.IsNaN(pt.X) || float.IsNaN(pt.Y); }).Any();
            }

            bool FindOverlappingSegments(Polygon2D poly)
            {
                for (int i = 0; i < poly.Count; ++i)
                {
                    int j = (i < (poly.Count - 1)) ? (i + 1) : 0;
                    int k = (i + 2) % poly.Count;

                    LineSeg2D segment1 = new LineSeg2D(poly[i], poly[j]);
                    LineSeg2D segment2 = new LineSeg2D(poly[j], poly[k]);
                    if (LineSeg2DUtils.AreLsegsColinear(segment1, segment2, Tolerance.Angle, Tolerance.Distance) && LineSeg2DUtils.IsPointOnLseg(poly[i], segment2, Tolerance.Distance))
                    {
                        return true;
                    }
                }

                return false;
            }

            // Start off with no line or vertex or points.
            baseLineSeg = null;
            vertex = new Point2D(0.0f, 0.0f);
            points = new Polygon2D();

            // Gather all points of the members to get the convex hull.
            foreach (ITrussMember member in truss.Pieces.Members.AllPieces())
            {
                // Members with an infinite end, NaN points, or fewer than four points are left out
                // of the hull.
                if (member.HasInfiniteEnd || HasInvalidPoints(member))
                {
                    continue;
                }

                if (member.Polygon.Count > 3)
                {
                    points.AddRange(member.Polygon);
                }
            }

            // Find the convex hull points.
            points = Polygon2DUtils.ConvexHull(points, Tolerance.Distance);

            // If three hull points in a row lie on one line and double back on themselves, the
            // hull is built a second time to clean them up.
            if (FindOverlappingSegments(points))
            {
                points = Polygon2DUtils.ConvexHull(points, Tolerance.Distance);
            }

            float minHeight = float.MaxValue;
            Point2D maxPoint = new Point2D();

            // Using "rotating calipers"
            for (int i = 0; i < points.Count; i++)
            {
                int thisPoint = i;
                int nextPoint = ((i) < (points.Count - 1)) ? (i + 1) : 0;

                LineSeg2D base1 = new LineSeg2D(points[thisPoint], points[nextPoint]);

                Point2D curMaxPoint = new Point2D(points[i]);
                float curMaxDistance = 0;
                for (int j = 0; j < points.Count; ++j)
                {
                    if (j == thisPoint || j == nextPoint)
                    {
                        continue;
                    }

                    float distance = base1.GetDistance(points[j], out maxPoint);

                    if (distance > curMaxDistance)
                    {
                        curMaxDistance = distance;
                        curMaxPoint = new Point2D(points[j]);
                    }
                }

                if (curMaxDistance < minHeight)
                {
                    baseLineSeg = base1;
                    vertex = new Point2D(curMaxPoint);
                    minHeight = curMaxDistance;
                }
            }

            return minHeight;
        }

        public virtual bool TrussDisplayPropertiesEqual(IDisplayProperties displayProperties, IDisplayProperties displayPropertiesToCompare)
        {
            return true;
        }

        public virtual bool BuildingCodeDisplayPropertiesEqual(IModeledTrussFrame truss, IModeledTrussFrame trussToCompare)
        {
            return true;
        }

        /// <summary>
        /// Gets the infill areas without converting TrussSheatheArea information. 
        /// </summary> 
        public virtual List<IInfill> GetInfillAreas(ITruss pTruss)
        {
            return null; // To be implemented in engineering region specific truss helper
        }

        /// <summary>
        /// Calculates the ply to ply connector estimate.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <param name="memberFastenings">The member fastenings.</param>
        /// <param name="isBoltIdentifier">if set to <c>true</c> [is bolt identifier].</param>
        /// <param name="outputNailScrewCount">if set to <c>true</c> [output nail screw count].</param>
        /// <param name="outputBoltCount">if set to <c>true</c> [output bolt count].</param>
        /// <param name="isImperialOutput">if set to <c>true</c> [is imperial output].</param>
        /// <param name="isImperialInternalUnits">if set to <c>true</c> [is imperial internal units].</param>
        /// <returns>The ply to ply connector string.</returns>
        public virtual string PlyToPlyConnectorEstimate(ITruss truss, List<IMemberFastening> memberFastenings, bool isBoltIdentifier, bool outputNailScrewCount, bool outputBoltCount, bool isImperialOutput, bool isImperialInternalUnits, ref int fastenerQuantity)
        {
            int boltCount = 0;

            // Bolts are only counted for multi-ply trusses that have an analysis model whose first
            // chord's first panel holds members, that have member loads, and that are not in flat
            // use. Otherwise boltCount stays at zero and no bolt text is added.
            if (truss.Defaults.Basics.Plies > 1 && truss.AnalysisModel != null && truss.AnalysisModel.Chords != null
                && truss.AnalysisModel.Chords.Count() > 0 && truss.AnalysisModel.Chords.First().Panels != null
                && truss.AnalysisModel.Chords.First().Panels.Count() > 0 && truss.AnalysisModel.Chords.First().Panels.First().Members != null
                && truss.AnalysisModel.Chords.First().Panels.First().Members.Count() > 0 && this.AreMemberLoadsNull(truss) == false
                && this.IsFlatUse(truss) == false)
            {
                boltCount = GetNumberOfBolts(truss);
                // A bolt count of 999999 from GetNumberOfBolts makes the whole estimate return
                // "NULL", with no nail text at all.
                if (boltCount == 999999)
                {
                    return "NULL"; // don't return bolt fasteners later on
                }
            }

            string fastenerString = "";
            if (memberFastenings.Any())
            {
                // The count starts from the caller's fastenerQuantity, so repeated calls keep
                // adding to a running total. That total is written back through the ref parameter.
                int nailCount = fastenerQuantity;
                int boltCountFromMembers = 0;
                string plyToPlyNailName = "";

                for (int i = 0; i < memberFastenings.Count; i++)
                {
                    MemberFastening memberFastening = memberFastenings[i] as MemberFastening;
                    if (memberFastening == null)
                    {
                        return "NULL";
                    }

                    // Six units are taken off the full-depth length before spacing is applied, so
                    // the end fasteners sit inside the member ends. The result is in the same
                    // units as the polygon coordinates.
                    float memberLength = GetFullDepthMemberLength(memberFastening.Member) - 6.0f;
                    int nailSides = 1;
                    if (memberFastening.NailedFromBothSides == true)
                    {
                        nailSides = 2;
                    }

                    int rows = memberFastening.Rows;
                    // A Rows value of 9999 means the stored row count is replaced by CorrectRows.
                    if (memberFastening.Rows == 9999)
                    {
                        rows = memberFastening.CorrectRows;
                    }

                    // A zero row count, or a fastening that is not a MemberFastening, stops the
                    // estimate and returns "NULL" instead of a partial string.
                    if (rows == 0)
                    {
                        return "NULL";
                    }

                    // The label is taken only from the first fastening, so later fastenings with a
                    // different fastener are still counted under that first name.
                    if (i == 0 && outputNailScrewCount == true)
                    {
                        if (memberFastening.Fastener != null)
                        {
                            plyToPlyNailName = "Total Number of " + memberFastening.Fastener.Name;
                        }

                        if (isImperialOutput == false)
                        {
                            GetMetricNailEquivalent(ref plyToPlyNailName);
                        }
                    }

                    float spacing = memberFastening.Spacing;
                    if (memberFastening is MemberBolting)
                    {
                        // Bolts per member are (floor(length / spacing + 0.5) + 1) × rows × sides.
                        // For a length of 94 and a spacing of 24 this gives (int)(3.92 + 0.5 + 1)
                        // = 5 along each row.
                        boltCountFromMembers += ((int)((((memberLength / spacing) + 0.5f) + 1)) * rows * nailSides);
                    }
                    else
                    {
                        int verticalConnectorCount = 1;
                        float plyThickness = memberFastening.Member.MemberThickness;
                        float trussPlyThickness = truss.Defaults.Basics.Plies * plyThickness;

                        float nailLength = 0.0f;
                        if (memberFastening.Fastener != null)
                        {
                            nailLength = memberFastening.Fastener.Length;
                        }

                        // This is the tolerance by which a nail may fall short of the full ply
                        // pack and still count as reaching through it. The internal units decide
                        // whether the small or the large allowance applies.
                        float metricImperialLimits = isImperialInternalUnits == true ? 0.03f : 0.49f;
                        if (nailLength + metricImperialLimits < trussPlyThickness)
                        {
                            // When nails cannot cross the whole pack, extra vertical connector
                            // rows are added. With plies of 1.5, a 4.5 pack and a 3.0 nail:
                            // (int)((4.5 − 3.0) / 1.5 + 0.9) + 1 = 2.
                            verticalConnectorCount = (int)((trussPlyThickness - nailLength) / plyThickness + 0.9f) + 1;
                        }

                        float spacingCalculation = (memberLength / spacing);
                        // If the part-space left over is 4 units or less, the count is floor(n) +
                        // 1. Otherwise it rounds n to the nearest whole number first. Lengths 100
                        // and 110 at a spacing of 12 give 9 and 10 nails per row.
                        if ((spacingCalculation - (int)spacingCalculation) * spacing <= 4.0f)
                        {
                            nailCount = nailCount + ((int)(spacingCalculation + 1) * rows * verticalConnectorCount);
                        }
                        else
                        {
                            nailCount = nailCount + ((int)(spacingCalculation + 0.5f + 1) * rows * verticalConnectorCount);
                        }
                    }
                } // End For Each Member Fastening

                fastenerQuantity = nailCount;

                // Only return nail, or nail and bolt quantities, no member vertical connector calculations...
                if (isBoltIdentifier == false && nailCount != 0 && outputNailScrewCount == true)
                {
                    string nailNumber = nailCount.ToString();
                    fastenerString = "  " + plyToPlyNailName + ": " + nailNumber;
                    if (boltCount > 0 && outputBoltCount == true)
                    {
                        string boltNumber = boltCount.ToString();
                        fastenerString = fastenerString + "  Total number of 1/2 inch diameter bolts (ASTM A-307): " + boltNumber;
                    }
                }

                // Only return bolt quantities...
                if (isBoltIdentifier == true && boltCountFromMembers != 0)
                {
                    string nailNumber = boltCountFromMembers.ToString();
                    fastenerString = "  " + plyToPlyNailName + ": " + nailNumber;
                }
            } ////End if count > 0

            return fastenerString;
        }

        protected virtual bool AreMemberLoadsNull(ITruss iTruss)
        {
            return true;
        }

        protected virtual int GetNumberOfBolts(ITruss iTruss)
        {
            return 0;
        }

        protected virtual bool IsFlatUse(ITruss iTruss)
        {
            return false;
        }

        public virtual void ChangeLibraryTrussID(ITruss truss, Guid libraryTrussId)
        {
            //Do Nothing for Base class
            return;
        }

        /// <summary>
        /// The length is taken from the member polygon rotated to lie along the x axis. xCoord
        /// holds one entry per vertex.
        /// </summary>
        private float GetFullDepthMemberLength(Member mp)
        {
            float length = 0.0f;

            float theta = mp.Angle;
            float[] xCoord = new float[mp.Polygon.Count];

            // Members with two or fewer points, or with an infinite end, give a length of zero.
            if (mp != null && mp.Polygon.Count() > 2 && mp.InfiniteEnd == MemberEnds.None)
            {
                if (mp.IsTurbowebCut)
                {
                    length = Point2DUtils.GetDistPointPoint(mp.TurboWeb[0].FptOptiCentre, mp.TurboWeb[1].FptOptiCentre);
                }
                else
                {
                    Polygon2D rotatedPoly = (Polygon2D)mp.Polygon.Clone();

                    // rotate the polygon about one of its points so it lines up with the
                    // x axis...
                    Polygon2DUtils.RotatePolygonAboutPoint(rotatedPoly, rotatedPoly[0], -theta);

                    for (int i = 0; i < rotatedPoly.Count; i++)
                    {
                        xCoord[i] = rotatedPoly[i].x;
                    }

                    // This is the midpoint between the first and last vertices after rotation.
                    // Points at or below it set the left end, and points at or above it set the
                    // right end.
                    float midXCoord = (xCoord[0] + xCoord[mp.Polygon.Count() - 1]) / 2.0f;
                    float leftMostXCoord = -9999.0f;
                    float rightMostXCoord = 9999.0f;

                    for (int i = 0; i < mp.Polygon.Count; ++i)
                    {
                        if (xCoord[i] <= midXCoord && xCoord[i] >= leftMostXCoord)
                        {
                            leftMostXCoord = xCoord[i];
                        }

                        if (xCoord[i] >= midXCoord && xCoord[i] <= rightMostXCoord)
                        {
                            rightMostXCoord = xCoord[i];
                        }
                    }

                    length = rightMostXCoord - leftMostXCoord;
                }
            }

            return length;
        }

        /// <summary>
        /// If the method string has the term ply in it and is not already in millimeters.
        /// </summary>
        /// <param name="plyToPlyNailName">The name to check for ply in string.</param>
        private void GetMetricNailEquivalent(ref string plyToPlyNailName)
        {
            // Names that contain "SIMPSON" are left as they are.
            if (plyToPlyNailName.Contains("SIMPSON") == false)
            {
                string nailName = plyToPlyNailName;
                nailName.ToUpper();
                if (nailName.Contains("2.25\""))
                {
                    nailName = nailName.Replace("2.25\"", "57.15mm");
                }
                else if (nailName.Contains("2.5\""))
                {
                    nailName = nailName.Replace("2.5\"", "63.5mm");
                }
                else if (nailName.Contains("3\""))
                {
                    nailName = nailName.Replace("3\"", "76.2mm");
                }
                else if (nailName.Contains("3.25\""))
                {
                    nailName = nailName.Replace("3.25\"", "82.55mm");
                }
                else if (nailName.Contains("3.5\""))
                {
                    nailName = nailName.Replace("3.5\"", "88.9mm ");
                }

                if (nailName.Contains("0.109\""))
                {
                    nailName = nailName.Replace("0.109\"", "2.77mm");
                }
                else if (nailName.Contains("0.116\""))
                {
                    nailName = nailName.Replace("0.116\"", "2.95mm");
                }
                else if (nailName.Contains("0.120\""))
                {
                    nailName = nailName.Replace("0.120\"", "3.05mm");
                }
                else if (nailName.Contains("0.122\""))
                {
                    nailName = nailName.Replace("0.122\"", "3.1mm");
                }
                else if (nailName.Contains("0.128\""))
                {
                    nailName = nailName.Replace("0.128\"", "3.25mm");
                }
                else if (nailName.Contains("0.131\""))
                {
                    nailName = nailName.Replace("0.131\"", "3.33mm");
                }
                else if (nailName.Contains("0.138\""))
                {
                    nailName = nailName.Replace("0.138\"", "3.51mm");
                }
                else if (nailName.Contains("0.144\""))
                {
                    nailName = nailName.Replace("0.144\"", "3.66mm");
                }
                else if (nailName.Contains("0.152\""))
                {
                    nailName = nailName.Replace("0.152\"", "3.86mm");
                }
                else if (nailName.Contains("0.160\""))
                {
                    nailName = nailName.Replace("0.160\"", "4.06mm");
                }
                else if (nailName.Contains("0.164\""))
                {
                    nailName = nailName.Replace("0.164\"", "4.17mm");
                }
                else if (nailName.Contains("0.190\""))
                {
                    nailName = nailName.Replace("0.190\"", "4.83mm");
                }
                else if (nailName.Contains("0.216\""))
                {
                    nailName = nailName.Replace("0.216\"", "5.49mm");
                }

                plyToPlyNailName = nailName;
            }
        }

        #region CostInformation
        public class CostInformation : ICostInformation
        {
            public float MaterialCost
            {
                get { return 0f; }
            }

            public float LaborCost
            {
                get { return 0; }
            }

            public float LaborWorkUnit
            {
                get { return 0; }
            }

            public float SellPrice
            {
                get { return 0; }
            }

            public bool IsCurrent
            {
                get { return true; }
            }
        }
        #endregion
    }
}
