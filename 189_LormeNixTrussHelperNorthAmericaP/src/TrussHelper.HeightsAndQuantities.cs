#region using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.Analog.Interfaces;
using LormeNix.Analogs;
using LormeNix.Analog.Objects;
using LormeNix.Bearings.Interfaces;
using LormeNix.Bearings.Objects;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Common;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.Defaults.Objects;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Loading;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Pieces.Objects;
using LormeNix.Pieces.Interfaces;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Settings;
using LormeNix.Truss;
using LormeNix.Truss.Helpers;
using LormeNix.Truss.Helpers.Interfaces;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FabricatedItems.Objects;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Utilities.DeserializeMaterials;
using LormeNix.Utilities.Units;
using LormeNix.Utilities.Configuration;

using ITruss = LormeNix.TrussBase.ITruss;
using Mat = LormeNix.MaterialManagement.BusinessInterfaces;

using LormeNix.Bearings;
using LormeNix.Infrastructure.Entity;
using LormeNix.Persistence.Utilities;
using LormeNix.JobManSettings;
using TrussMember = LormeNix.Parts.TrussMember;
#endregion

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using TrussParts = LormeNix.Truss.TrussParts;
    using Truss = LormeNix.Truss.Truss;
    using BuildingCode = LormeNix.Defaults.BuildingCode;

    public partial class TrussHelper : AlmedexTrussHelpers
    {
        #region private methods

        /// <summary>
        /// Turns a self-intersecting polygon into one with no crossing sides by reversing point
        /// runs between crossing sides. The result is always true unless the four-point case finds
        /// a crossing pattern it cannot reorder.
        /// </summary>
        private bool ConvertIntoSimplePolygon(Polygon2D poly, int recursionCount, out Polygon2D simplePoly)
        {
            int simplePolyCount = poly.Count;

            // Fewer than four points cannot cross themselves, so the polygon is returned as it is.
            if (simplePolyCount < 4)
            {
                simplePoly = poly;
                return true;
            }

            // Four points are handled by a fixed reorder rather than the general reversal.
            if (simplePolyCount == 4)
            {
                return ConvertIntoSimpleQuad(poly, out simplePoly);
            }

            int index1;
            int index2;
            bool hasInteresection = FoundCrossingPolygonSides(poly, out index1, out index2);
            if (!hasInteresection)
            {
                simplePoly = poly;
                return true;
            }

            Polygon2D poly1 = new Polygon2D();
            // Untangling reverses the run of points between the two crossing sides: points
            // 0..index1 keep their order, index1+1..index2 are added backwards, and the rest
            // follow unchanged. For sides 1 and 4 of a 7-point polygon the order becomes
            // 0,1,4,3,2,5,6.
            for (int i = 0; i <= index1; i++)
            {
                poly1.Add(poly[i]);
            }

            for (int i = index2; i >= index1 + 1; i--)
            {
                poly1.Add(poly[i]);
            }

            if (index2 + 1 < simplePolyCount)
            {
                for (int i = index2 + 1; i <= simplePolyCount - 1; i++)
                {
                    poly1.Add(poly[i]);
                }
            }

            // recursionCount is incremented but never tested here, so there is no limit on how
            // deep the recursion can go.
            recursionCount++;

            // Each pass removes one crossing, and the result is tested again until no crossing is
            // left or the polygon drops to four points or fewer.
            return ConvertIntoSimplePolygon(poly1, recursionCount, out simplePoly);
        }


        /// <summary>
        /// This method creates a simple polygon from a polygon with four sides.
        /// </summary>
        /// <param name="poly">A Polygon2D object with maximum of four sides.</param>
        /// <param name="simplePoly">A Polygon2D with no self intersections.</param>
        /// <returns>true if the method is successful.</returns>
        private bool ConvertIntoSimpleQuad(Polygon2D poly, out Polygon2D simplePoly)
        {
            // simplePoly starts as an empty polygon so it is never null, even when the method
            // returns false.
            simplePoly = new Polygon2D();
            if (poly.Count != 4)
            {
                return false;
            }

            int index1;
            int index2;
            bool hasInteresection = FoundCrossingPolygonSides(poly, out index1, out index2);
            if (!hasInteresection)
            {
                simplePoly = poly;
                return true;
            }

            // Sides 0 and 2 cross, giving the order 0,1,2,3 drawn as a bow tie; swapping in point
            // 3 after point 0 gives 0,3,1,2.
            if (index1 == 0 && index2 == 2)
            {
                simplePoly.Add(poly[0]);
                simplePoly.Add(poly[3]);
                simplePoly.Add(poly[1]);
                simplePoly.Add(poly[2]);

                return true;
            }

            // Sides 1 and 3 cross, so points 2 and 3 trade places, giving 0,1,3,2.
            if (index1 == 1 && index2 == 3)
            {
                simplePoly.Add(poly[0]);
                simplePoly.Add(poly[1]);
                simplePoly.Add(poly[3]);
                simplePoly.Add(poly[2]);
                return true;
            }
            // Any other crossing pair leaves simplePoly empty and reports failure.
            return false;
        }


        /// <summary>
        ///This method returns first crossing sides with index1 and index2.
        /// </summary>
        /// <param name="poly">Polygon2D</param>
        /// <param name="index1">Out', index1 of first crossing line.</param>
        /// <param name="index2">Out', index2 of first crossing line.</param>
        /// <returns>True if method successful.</returns>
        private bool FoundCrossingPolygonSides(Polygon2D poly, out int index1, out int index2)
        {
            index1 = -1;
            index2 = -1;

            Polygon2D newPoly = new Polygon2D(poly);
            int count = poly.Count;
            // The ring is closed by repeating the first point, so the side from the last point
            // back to the first is tested as well.
            if ((newPoly[0].x != newPoly[count - 1].x || newPoly[0].y != newPoly[count - 1].y))
            {
                newPoly.Add(poly[0]);
            }

            List<LineSeg2D> modifiedPolySegments = newPoly.Segments;
            LineSeg2D line1;
            LineSeg2D line0;
            Point2D intersection = new Point2D();
            for (int i = 0; i < modifiedPolySegments.Count; i++)
            {
                line0 = modifiedPolySegments[i];
                // Starting at i + 2 skips the next side, which always meets line0 at a shared
                // point and would be read as a crossing.
                for (int j = i + 2; j < modifiedPolySegments.Count; j++)
                {
                    line1 = modifiedPolySegments[j];
                    // A side that ends where line0 starts is the neighbour across the closing
                    // point, so a touch at that shared point is not counted as a crossing.
                    if (!line0.Start.Equals(line1.End))
                    {
                        if (line0.IntersectWith(line1, ref intersection))
                        {
                            index1 = i;
                            index2 = j;
                            // Only the first crossing found is reported; callers remove one
                            // crossing at a time and test again.
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region public methods
        /// <summary>
        /// get the truss height above supports
        /// </summary>
        /// <param name="iTruss">subject truss</param>
        /// <returns>truss height above supports</returns>
        public override float GetOverallTrussHeight(ITruss iTruss)
        {
            // Bottom chords and fasteners are both included, so this is the full vertical extent
            // of the truss.
            TrussHelperMemberUtils.GetMinMax((Truss)iTruss, true/*include bottom chords*/, true/*include fasteners*/, out Point2D min, out Point2D max);
            return max.y - min.y;
        } // GetOverallTrussHeight

        /// <summary>
        /// get the truss height above the lowest point of the bottom chord
        /// </summary>
        /// <param name="iTruss">subject truss</param>
        /// <returns>truss height above the lowest point of the bottom chord</returns>
        public override float GetTrussHeight(ITruss iTruss)
        {
            Truss truss = (Truss)iTruss;

            float height = 0f;
            TrussHelperMemberUtils.GetMinMax(truss,
                true, /*include bottom chords*/
                true, /*include fasteners*/
                out Point2D min,
                out Point2D max);

            // When the truss has no bottom chord point, the height falls back to the full extent
            // used by GetOverallTrussHeight.
            Point2D? point = TrussHelperMemberUtils.GetLowestBottomChordPoint(truss);
            if (point == null)
            {
                height = max.y - min.y;
            }
            else
            {
                // Measured from the lowest bottom chord point rather than the overall minimum, so
                // fasteners or other parts hanging below the chord do not add to the height.
                height = max.y - point.Value.y;
            }
            return height;
        } // GetTrussHeight

        /// <summary>
        /// Foldable (or hinged) plate trusses can be flattened and unjoined. This information is needed
        /// before a joiner can be placed between 2 trusses or in the truss list for shipping. Arrgh!
        /// Identifies if the truss has any fold members, and will be shipped in a flat condition.
        /// </summary>
        /// <returns>True if truss is a foldable plate truss (or plate truss that has been
        /// flattened and/or unjoined) </returns>
        public override bool IsFoldableHingePlateTruss(ITruss truss)
        {
            // A member counts only when it is flagged foldable and also implements
            // IFoldableMember; either one alone is not enough.
            return truss.Pieces.Members.AllPieces().OfType<IWoodMember>()
                .Any(wm => wm.IsFoldableMember && wm is IFoldableMember);
        } // IsFoldableHingePlateTruss

        /// <summary>
        /// Method get camber information when a truss has camber. If a truss has no camber then
        /// a zero length list is returned
        /// </summary>
        /// <returns>The camber information enumerable instance</returns>
        public override IEnumerable<ICamberInfo> GetCamberInfo(ITruss truss)
        {
            List<ICamberInfo> camberInformation = new List<ICamberInfo>();

            Truss northAmericaTruss = truss as Truss;
            if (northAmericaTruss != null)
            {
                // A missing design data builder or camber object is treated as not cambered.
                if (northAmericaTruss.DesignDataBuilder?.Camber?.IsCambered ?? false)
                {
                    CamberInfo info = new CamberInfo();
                    {
                        info.Camber = northAmericaTruss.DesignDataBuilder.Camber.MxAbsolute;
                    };
                    camberInformation.Add(info);
                }
            }

            // Returns an array copy, which is empty when the truss is not a Truss or has no
            // camber.
            return camberInformation.ToArray();
        } // method GetCamberInfo

        /// <summary>
        /// get the truss height without the bottom chords, as shipped flattened
        /// </summary>
        /// <param name="truss">subject truss</param>
        /// <returns>truss height without the bottom chords</returns>
        public override float GetFoldedShippingHeight(ITruss truss)
        {
            // flattened height
            TrussHelperMemberUtils.GetMinMax((Truss)truss,
                false, /*include bottom chords*/
                true, /*include fasteners*/
                out Point2D min,
                out Point2D max);

            return max.y - min.y;
        } // GetFoldedShippingHeight

        public override float GetTrussWeight(ITruss truss)
        {
            // today's call to retrieve truss weight without material discounting
            int nbrRepairPlates;
            // Passing false keeps material discounting off; the repair plate count is discarded.
            return GetTrussWeight(truss, false, out nbrRepairPlates);
        } // GetTrussWeight

        /// <summary>
        /// Get Drag Lood Conditions from Defaults
        /// </summary>
        public override bool GetDragLoads(ITruss truss, out List<DragLoadData> dragLoads)
        {
            // If the truss is not a Truss, the whole chain gives null and the method reports that
            // there are no drag loads.
            DragLoadCondArray dragLoadCondArray = (truss as Truss)?.Defaults.BuildingCodeSettings.LoadingOptions?.DragLoadConditionArray;
            // dragLoads stays null, not empty, whenever the method returns false.
            dragLoads = null;
            bool dragLoadExists = false;

            if (null != dragLoadCondArray)
            {
                //Check that Drag Load Condition exists
                if (dragLoadCondArray.Any())
                {
                    dragLoadExists = true;
                    dragLoads = new List<DragLoadData>();

                    foreach (DragLoadCondition condition in dragLoadCondArray)
                    {
                        DragLoadType dragLoadType = DragLoadType.Pressure;
                        float loadValue;

                        if (condition.LoadType == LoadTypeEnum.Pressure)
                        {
                            // Pressure loads are passed on as stored without unit conversion.
                            loadValue = (float)condition.DragLoad;
                        }
                        else
                        {
                            loadValue = (float)condition.DragLoad;
                            // Other load types are converted to external units, with the unit
                            // chosen by whether internal units are customary or metric, and are
                            // reported as UDL.
                            loadValue = UnitsAPI.ConvertToExternal(loadValue, UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial ? LineLoadMeasurementUnit.PoundsPerSquareFoot : LineLoadMeasurementUnit.KilonewtonsPerSquareMetre);
                            dragLoadType = DragLoadType.Uniform;
                        }

                        var dragLoad = new DragLoadData(loadValue, dragLoadType);
                        dragLoads.Add(dragLoad);
                    }
                } // dragloads exist from background process
            }


            return dragLoadExists;
        } // GetDragLoads

        /// <summary>
        /// Gets the combination templates that are overrides available to a building code.
        /// </summary>
        public override List<DeflectionCase> GetAvailableLoadCombinationTemplates(int buildingClass, int buildingCode, int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType)
        {
            // This building code offers no override templates, so the list is always empty.
            return new List<DeflectionCase>();
        }

        /// <summary>
        /// Some jurisdictions are setting LL deflection limits by floor/deck/roof. They also have LL deflection rules that
        /// cannot be overriden.DC engineering ands ACCA data has conflicting limits that will result if multiple loadings applying
        /// the less restrivtive limit.
        /// </summary>
        public override void ReconcileDeflectionLimitsWithBuildingCodes(
            List<DeflectionLimits> deflectionLimits,
            int buildingCode,
            int structuralApplication,
            bool trusses,
            DeflectionCriteria deflectionCriteria,
            int buildingCodeType)
        {
        }

        /// <summary>
        /// Setup material usage, exceptions, and add crap to the simple material estimate report
        /// </summary>
        public override string GetTrussMaterialText(ITruss truss)
        {
            // The sections are added in a fixed order (top chord, bottom chord, web, other, posi,
            // scab, wedge, slider, plies), and empty sections are left out.
            string strMatTxt = String.Empty;
            WoodStatus lumberStatus = new WoodStatus();

            // get the common materials
            Mat.IMaterial tCommonChordMat;
            Mat.IMaterial bCommonChordMat;
            Mat.IMaterial commonWebMat;
            Mat.IMaterial commonOtherMat;
            // The common material for each member group is stored before exceptions are collected,
            // because GetMemberMatExceptions reads lumberStatus.
            this.GetCommonMaterials(truss, out tCommonChordMat, out bCommonChordMat, out commonWebMat, out commonOtherMat);
            lumberStatus.LlTop.PCommonMat = tCommonChordMat;
            lumberStatus.LlBot.PCommonMat = bCommonChordMat;
            lumberStatus.LlWeb.PCommonMat = commonWebMat;
            lumberStatus.LlOther.PCommonMat = commonOtherMat;

            // get the common materials' flags to see if they were manually selected
            bool tCommonChordMatFlat;
            bool bCommonChordMatFlat;
            bool commonWebMatFlat;
            bool commonOtherMatFlat;
            this.GetCommonMaterialsFlag(truss, out tCommonChordMatFlat, out bCommonChordMatFlat, out commonWebMatFlat, out commonOtherMatFlat);
            lumberStatus.LlTop.BFlat = tCommonChordMatFlat;
            lumberStatus.LlBot.BFlat = bCommonChordMatFlat;
            lumberStatus.LlWeb.BFlat = commonWebMatFlat;
            lumberStatus.LlOther.BFlat = commonOtherMatFlat;

            this.GetMemberMatExceptions(truss, lumberStatus);

            // now add it to the string in a slightly pretty format
            strMatTxt = "LUMBER" + Environment.NewLine;
            string matChordTxtTop = this.get_lumber_text_subsection(truss, lumberStatus, LumberListTypeEnum.TopChord);
            if (matChordTxtTop.Length > 0)
            {
                strMatTxt += matChordTxtTop + Environment.NewLine;
            }

            string matChordTxtBot = this.get_lumber_text_subsection(truss, lumberStatus, LumberListTypeEnum.BottomChord);
            if (matChordTxtBot.Length > 0)
            {
                strMatTxt += matChordTxtBot + Environment.NewLine;
            }

            string matWebTxt = this.get_lumber_text_subsection(truss, lumberStatus, LumberListTypeEnum.Web);
            if (matWebTxt.Length > 0)
            {
                strMatTxt += matWebTxt + Environment.NewLine;
            }

            string matOtherTxt = this.get_lumber_text_subsection(truss, lumberStatus, LumberListTypeEnum.Other);
            if (matOtherTxt.Length > 0)
            {
                strMatTxt += matOtherTxt + Environment.NewLine;
            }

            string posiTxt = this.get_posi_information(truss);
            if (posiTxt.Length > 0)
            {
                strMatTxt += posiTxt + Environment.NewLine;
            }

            string scabTxt = GetScabInformationText(truss);
            if (scabTxt.Length > 0)
            {
                // Unlike the other sections, scab text gets its own heading line and no trailing
                // new line is added after it.
                strMatTxt += "LBR SCAB" + Environment.NewLine;
                strMatTxt += scabTxt;
            }

            string wedgeTxt = this.get_wedge_information(truss);
            if (wedgeTxt.Length > 0)
            {
                strMatTxt += wedgeTxt + Environment.NewLine;
            }

            string sliderTxt = this.get_slider_information(truss);
            if (sliderTxt.Length > 0)
            {
                strMatTxt += sliderTxt + Environment.NewLine;
            }

            string plyTxt = this.get_plies_information(truss);

            if (plyTxt.Length > 0)
            {
                strMatTxt += plyTxt + Environment.NewLine;
            }

            return strMatTxt;
        }

        public override ICostInformation GetCostInformation(ITruss truss)
        {
            return ((Truss)truss).Information.TrussCost;
        }

        /// <summary>
        /// Gets the number of members in the specified truss.
        /// </summary>
        /// <param name="truss">ITruss</param>
        /// <param name="whichMembers">TrussOption</param>
        /// <returns>The number of members requested by the truss option.</returns>
        public override int GetMemberQuantity(ITruss truss, TrussHelperMemberCountOption whichMembers)
        {
            // A null truss or one of another type counts as zero members.
            if ((truss == null) || (!(truss is Truss))) { return 0; }

            Truss northAmericaTruss = (Truss)truss;
            int numMembers = 0;

            for (LormeNix.Pieces.Member member = northAmericaTruss.Pieces.FirstTrussMember; member != null; member = member.NextMember)
            {
                // Members with fewer than four polygon points, members that do not exist, and posi
                // members are never counted.
                if (((member.Polygon.Count >= 4) && (member.Exist)) && !member.IsPosiMember)
                {
                    // lets skip a bunch of member types that should not be counted!
                    if ((member.MemberType != MemberType.ServiceRepair) &&
                        (member.MemberType != MemberType.ClusterReducingMember) &&
                        (member.MemberType != MemberType.ClusterRobMember) &&
                        (member.MemberType != MemberType.ClusterSplitMember) &&
                        (member.MemberType != MemberType.ClusterSplitUnionMember) &&
                        (member.MemberType != MemberType.HalfHipMember) &&
                        (member.MemberType != MemberType.HipRafterMember) &&
                        (member.MemberType != MemberType.SeparatorMember))
                    {
                        WoodMember wm = member as WoodMember;
                        // Scab repair members are left out of every count.
                        if (wm == null || !wm.IsScabRepair)
                        {
                            if ((member.MemberType == MemberType.TopChordMember) ||
                              (member.MemberType == MemberType.BottomExtensionMember))
                            {
                                bool isVertical = false;
                                if (member.AreLinesSolved)
                                {
                                    // Once the member lines are solved, the solved geometry is
                                    // used; otherwise a near-zero B coefficient on the centre line
                                    // is taken to mean vertical.
                                    isVertical = IsMemberVertical(member);
                                }
                                else
                                {
                                    isVertical = LormeNix.Geometry.Utilities.Tolerance.IsNearZero(AlmedexTrussHelpers.GetMemberCentreLine(member).B);
                                }

                                // Vertical top chord and bottom extension members count only
                                // toward AllMembers, not toward TopChordOnly.
                                if (!isVertical)
                                {
                                    if ((whichMembers == TrussHelperMemberCountOption.TopChordOnly) || (whichMembers == TrussHelperMemberCountOption.AllMembers))
                                    {
                                        numMembers++;
                                    }
                                }
                                else
                                {
                                    // this is used to form the '...S numbers child labels and it is also used to determine IXPad assignment options
                                    // its vertical so is it a top or bottom chord member - we use TC Vert only!!
                                    if (whichMembers == TrussHelperMemberCountOption.AllMembers)
                                    {
                                        numMembers++;
                                    }
                                }
                            }
                            else if (member.MemberType == MemberType.BottomChordMember)
                            {
                                if (whichMembers == TrussHelperMemberCountOption.BottomChordOnly || whichMembers == TrussHelperMemberCountOption.AllMembers)
                                {
                                    numMembers++;
                                }
                            }
                            else if (member.MemberType == MemberType.Left || member.MemberType == MemberType.Right)
                            {
                                // only left or right heels (EL/ER) are counted, other left or right members are skipped
                                if (((String.Compare(member.InternalLabel, 0, "EL", 0, 2) == 0) ||
                                     (String.Compare(member.InternalLabel, 0, "ER", 0, 2) == 0)))
                                {
                                    if (whichMembers == TrussHelperMemberCountOption.AllMembers)
                                    {
                                        numMembers++;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            else if ((member.MemberType == MemberType.WebMember && !member.IsPosiMember) ||
                                    (member.MemberType == MemberType.BearingBlock) ||
                                    (member.MemberType == MemberType.GroupMember) ||
                                    (member.MemberType == MemberType.AttachmentMember) ||
                                    (member.MemberType == MemberType.BatterBlock) ||
                                    (member.MemberType == MemberType.Bearer) ||
                                    (member.MemberType == MemberType.LateralBracing) ||
                                    (member.MemberType == MemberType.EndStudMember) ||
                                    (member.MemberType == MemberType.GableStudMember
                                    && (IsMemberVertical(member) || IsMemberHorizontal(member))
                                    && (wm != null && wm.GableStud))
                                    )
                            {
                                if (whichMembers == TrussHelperMemberCountOption.AllMembers)
                                {
                                    numMembers++;
                                }
                            }
                        }
                    }
                }
            }
            return numMembers;
        }

        /// <summary>
        /// Calculates the quantity of end verticals.
        /// </summary>
        /// <param name="pieces">An ITrussPieces.</param>
        /// <returns>The number of end verticals.</returns>
        public override byte CalculateEndVerticalQty(ITrussPieces pieces)
        {
            // The count is a byte, so more than 255 end verticals would wrap around without
            // warning.
            byte endVerticalQty = 0;

            TrussParts trussParts = pieces as TrussParts;
            if (trussParts != null)
            {
                for (LormeNix.Pieces.Member member = trussParts.FirstTrussMember; member != null; member = member.NextMember)
                {
                    if (IsMemberAnEndVertical(member))
                    {
                        endVerticalQty++;
                    }
                }
            }
            return endVerticalQty;
        }

        /// <summary>
        /// Calculates the quantity of member splices.
        /// </summary>
        /// <param name="truss">An ITruss.</param>
        /// <param name="trussOption">A TrussOption.</param>
        /// <returns>The quantity of splices on the truss.</returns>
        public override byte GetSplices(ITruss truss, TrussHelperMemberCountOption trussOption)
        {
            // The count is a byte and wraps past 255. AllMembers matches neither branch below, so
            // it always returns zero.
            byte nOutSplices = 0;

            TrussParts trussParts = truss.Pieces as TrussParts;
            if (trussParts != null)
            {
                List<SpliceInfo> trussSplices = trussParts.Splices;
                foreach (SpliceInfo spliceInformation in trussSplices)
                {
                    // A label matches when it contains T or B anywhere; a label with both letters
                    // counts for both options.
                    if ((trussOption == TrussHelperMemberCountOption.TopChordOnly) && spliceInformation.OrigLabel.Contains("T"))
                    {
                        ++nOutSplices;
                    }
                    else if ((trussOption == TrussHelperMemberCountOption.BottomChordOnly) && spliceInformation.OrigLabel.Contains("B"))
                    {
                        ++nOutSplices;
                    }
                }
            }
            return nOutSplices;
        } // GetSplices

        public override bool AreSimilarPlateLabelsSuppressed(ITruss truss, ISettingsContainer<ICommonJobSettings> jobSettings, out int maximum)
        {
            if (truss.Defaults is TrussDefaults)
            {
                TrussDefaults northAmericaDefaults = (TrussDefaults)truss.Defaults;
                maximum = northAmericaDefaults.PlatingOptions.NumDefaultPlateLabel;
                // A maximum of zero means suppression is off.
                return maximum != 0;
            }
            else
            {
                return base.AreSimilarPlateLabelsSuppressed(truss, jobSettings, out maximum);
            }
        }

        public override void GetMemberPolygonAndPosiStrutInfo(ITrussMember member, out Polygon2D polygon, out PosiStyle posiStyle)
        {
            if (member == null)
            {
                posiStyle = PosiStyle.Undefined;
                polygon = null;
                return;
            }

            MetalWebMember metalWebMember = member as MetalWebMember;
            if (metalWebMember != null)
            {
                posiStyle = metalWebMember.PosiStyle;
                // Metal web members give their posi polygon and style; other truss members use the
                // base behaviour, and any other type gives null and Unknown.
                polygon = metalWebMember.PosiInfo.poly;
                return;
            }

            //specifically test for trussmember.
            if (member is TrussMember)
            {
                base.GetMemberPolygonAndPosiStrutInfo(member, out polygon, out posiStyle);
                return;
            }

            posiStyle = PosiStyle.Undefined;
            polygon = null;
            return;
        }

        public override IEnumerable<string> GetAllAvailableLoadCases(ITruss truss)
        {
            List<string> loadCaseNames = new List<string>();
            // The cast throws if a non-null truss is not a Truss.
            if (truss == null || ((Truss)truss).LoadCases == null)
            {
                return loadCaseNames;
            }

            foreach (LoadCase loadCase in ((Truss)truss).LoadCases)
            {
                loadCaseNames.Add(loadCase.LoadCaseName);
            }

            return loadCaseNames;
        }

        public override IEnumerable<LoadApplicationDirection> GetAdditionalInvalidUserLoadOrientations(IEnumerable<BuildingCode> buildingCodes)
        {
            // The Downward direction is invalid only when every building code given is Canadian;
            // mixed or empty lists add nothing.
            if (buildingCodes == null || buildingCodes.Count() == 0)
            {
                return new List<LoadApplicationDirection>();
            }
            else if (buildingCodes.All(bcode => BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(bcode)))
            {
                return new List<LoadApplicationDirection> { LoadApplicationDirection.Downward };
            }

            return new List<LoadApplicationDirection>();
        }

        /// <summary>
        /// Determines if the truss has a non-standard bearing condition.
        /// Considered a non-standard bearing condition unless there is exactly one fixed bearing and at least one roller bearing.
        /// Exception: a truss on a continuous floor bearing is never non-standard.
        /// </summary>
        public override bool IsNonStandardBearingCondition(ITruss truss)
        {
            bool nonstandard = false;
            IEnumerable<IBearing> bearings = truss.Bearings;

            // With no bearings at all, or on a continuous bearing, the truss is never
            // non-standard.
            if (bearings.Any() && !IsContinuousBearingTruss(truss))
            {
                int numberOfFixedBearings = 0;
                int numberOfOtherBearings = 0;
                int numberOfRollBearings = 0;
                foreach (IBearing bearing in bearings)
                {
                    // Roll bearings go into numberOfOtherBearings and PinnedRoll into
                    // numberOfRollBearings; bearings of other fixity types are not counted.
                    if (bearing.FixityType == BearingFixity.Roll)
                    {
                        numberOfOtherBearings++;
                    }
                    else if (bearing.FixityType == BearingFixity.Fixed)
                    {
                        numberOfFixedBearings++;
                    }
                    else if (bearing.FixityType == BearingFixity.PinnedRoll)
                    {
                        numberOfRollBearings++;
                    }
                }
                // Exactly one fixed bearing is needed with at least one roll or pinned-roll
                // bearing; otherwise the result is nonstandard. Roll bearings make it standard,
                // and pinned-roll bearings alone go to the distance check.
                if (numberOfFixedBearings != 1 || (numberOfOtherBearings == 0 && numberOfRollBearings == 0))
                {
                    nonstandard = true;
                }
                else if (numberOfOtherBearings > 0)
                {
                    nonstandard = false;
                }
                else if (numberOfRollBearings > 0)
                {
                    float pinnedRollDistance = bearings.Max(b => b.Point.X) - bearings.Min(b => b.Point.X);
                    if ((bearings.Max(b => b.Point.Y) - bearings.Min(b => b.Point.Y)) > pinnedRollDistance)
                    {
                        nonstandard = false;
                    }
                    else
                    {
                        nonstandard = true;
                    }
                }
            }

            return nonstandard;
        }

        /// <summary>
        /// Determines if the trusses bearings are associated with a continuous floor truss.
        /// </summary>
        public bool IsContinuousBearingTruss(ITruss truss)
        {
            IEnumerable<IBearing> bearings = truss.Bearings;

            if (bearings.Count() == 1)
            {
                // One bearing whose size, plus tolerance, covers the span or the full bottom chord
                // width makes the truss a continuous bearing truss.
                if (bearings.First().Size + Tolerance.Distance >= truss.Span)
                {
                    return true;
                }

                float maxX = float.MinValue;
                float minX = float.MaxValue;

                foreach (ITrussMember member in truss.Pieces.Members.AllPieces())
                {
                    if (member.MemberType == MemberType.BottomChordMember)
                    {
                        for (int i = 0; i < member.Polygon.Count(); i++)
                        {
                            maxX = Math.Max(member.Polygon[i].X, maxX);
                            minX = Math.Min(member.Polygon[i].X, minX);
                        }
                    }
                }

                // With no bottom chord members, maxX and minX stay at their starting values and
                // the length comes out hugely negative, so the size test passes.
                float bottomChordLen = maxX - minX;
                if (bearings.First().Size + Tolerance.Distance >= bottomChordLen)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsInfillAreaLouveredGable(Truss truss)
        {
            if (truss.StructureInformation != null && truss.StructureInformation.StructureInfillAreas != null && truss.StructureInformation.StructureInfillAreas.InfillAreas != null)
            {
                foreach (var infillArea in truss.StructureInformation.StructureInfillAreas.InfillAreas)
                {
                    if (infillArea.LouverType != LormeNix.ModeledTruss.LouverType.None)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool AllowSliderLengthEdits(ITruss truss, out float minSliderLength)
        {
            Truss northAmericaTruss = (Truss)truss;
            // Slider length can be edited only when the analog method is on; when it is off, the
            // minimum is zero.
            switch (northAmericaTruss.Defaults.DesignInfo.GeneralPreferences.AnalogMethod)
            {
                case LormeNix.Defaults.AnalogMethod.OFF:
                    minSliderLength = 0;
                    return false;
                default:
                    minSliderLength = northAmericaTruss.Defaults.DesignInfo.MinSliderLength;
                    return true;
            }
        }

        #endregion

        #region IAlmedexEngineeringSettingsProvider

        /// <summary>
        /// Indicates that this provider implements SEALS user settings
        /// </summary>
        public override bool ImplementsDesignEngineUserLoading
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns no user engineering settings; their values are held in the truss defaults.
        /// </summary>
        /// <param name="facilityId">This parameter is not used in this implementation</param>
        /// <returns>Always null</returns>
        public override IUserEngineeringSettings GetUserEngineeringSettings(Guid facilityId)
        {
            // No SEALS settings are being saved anymore, their values exist in TrussDefaults. GetTrussDefaults does load them from database.
            return null;
        }

        /// <summary>
        /// Stores the user engineering settings.
        /// </summary>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="userEngineeringSettings">The user engineering settings.</param>
        public override void SetUserEngineeringSettings(Guid facilityId, IUserEngineeringSettings userEngineeringSettings)
        {
            if (userEngineeringSettings != null && userEngineeringSettings is UserEngineeringSettings)
            {
                UserEngineeringSettings settings = (UserEngineeringSettings)userEngineeringSettings;

                // Store Application Settings
                if (ApplicationSettings.IsRunningSeals || ApplicationSettings.IsReviewingEngineer)
                {
                    // Only the joint label option is copied into the program settings; they are
                    // saved with the last argument set to false.
                    EngineeringOutputCollectionSettings programOutputSettings = (EngineeringOutputCollectionSettings)DisplayProperties.ProgramSettings.GetProgramSetting(typeof(EngineeringOutputCollectionSettings));

                    MemberJointLabelingSettings memberJointLabelSettings = programOutputSettings.MemberJointLabelingSettings;
                    memberJointLabelSettings.JointLabelOption = settings.JointLabelOption;
                    programOutputSettings.SetMemberJointLabelingSettings(memberJointLabelSettings);
                    DisplayProperties.ProgramSettings.AddProgramSetting(typeof(EngineeringOutputCollectionSettings), programOutputSettings, false);
                }

                // Fill up the FacilitySettingsFactory with the Settings that we read in the from the store; 
                // The settings will automatically be shared in all the trusses on a job
                if (!ApplicationSettings.IsRunningSeals && ApplicationSettings.IsReviewingEngineer)
                {
                    IEnumerable<IOrganization> facilities = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetFacilities();

                    //Find the facility with the specified facility id
                    IOrganization organization = facilities.FirstOrDefault(f => f.Id == facilityId);
                    if (organization == null)
                    {
                        // If no facility matches the id, the first facility is used instead. This
                        // is null when there are no facilities at all.
                        organization = facilities.FirstOrDefault();
                    }
                    FacilitySettingsFactory facilitySettings = new FacilitySettingsFactory(organization, null);
                    foreach (var setting in settings.FacilitySettings)
                    {
                        facilitySettings.SetFacilitySetting(setting.Id, setting.Properties);
                    }
                }

                // Remaining settings are also being read by SEALS here, but are now being saved within TrussDefaults.
            }
        } // SetUserEngineeringSettings



        #endregion // IAlmedexEngineeringSettingsProvider
    }
}
