/*
 * Builds the vertical framing around a wall opening (jack studs or trimmers, sill cripples and
 * king studs) and adds helpers that pick header-style materials and find the opening stacked above
 * this one. Each Fabricate method reads the opening extents and ply counts, turns plies times
 * material width into horizontal start positions, and emits members through the CreateMembers
 * family. It picks the bottom-to-top, to-top-height, from-bottom-height or full-height variant
 * according to headers, nailers and roundup settings. FabricateJackStudAssembly writes the
 * trimmerHeight field, and also writes it onto dependent openings. Sill cripple fabrication also
 * removes cripple spans, and spans overlapping an opening below, from the caller's
 * totalOpeningRegions collection.
 */
using System;
using System.Drawing.Drawing2D;

using Daldaren.Commonwall.Utilities;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ModeledWall.Interface;
using Daldaren.ModeledWall.Interface.Visitor;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Application;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.SearchAndView.Converter;
using Daldaren.ServiceInterfaces.SearchAndView.Interfaces;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.TBKVisitor.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utilities.Framing;
using Daldaren.Woodwall.Utilities.Lumber;
using Daldaren.DesignInterface;
using Daldaren.World;


namespace Daldaren.Entity
{
    public partial class OpeningAssembly
        : WoodWallComponentEntity,
        IOpeningAssembly
    {
        //////////////////////////////////////////////////////////////////////
        #region Methods

        #region Jack Stud Methods

        #region FabricateJackStudAssembly and related methods

        private void FabricateJackStudAssembly(
          OpeningAssemblyProperties mainProps, // props affecting most of assembly, not jack studs
          EntityCollection dependentOpenings, // OpeningAssemblies using this as header container
          float trimTop, // initial guess at top of trimmers, bottom of header
          bool hasHdrTopNailer, bool hasHdrBtmNailer, // is top or bottom of header nailed off?
          bool hasFillerAssembly, // do we have a filler under the header?
          bool hasWindowSill,
          bool hasNailer,
          bool extendStartTrimmersToBtmOfWall,
          bool extendEndTrimmersToBtmOfWall)
        {
            // The opening's own properties decide the sill-cripple nailer and
            // run-sill-through-jacks choices below, while mainProps supplies the header sill,
            // filler top nailer and header cripple top nailer settings that adjust trimTop.
            OpeningAssemblyProperties props = this.properties;
            float openingStart, openingEnd; // ends of opening
            float newHdrTop, newHdrBtm;
            // The four-value overload also returns newHdrTop and newHdrBtm: newHdrTop replaces
            // trimTop when there is only a header bottom nailer, and newHdrBtm is the base for the
            // sill split heights further down.
            GetOpeningExtents(out openingStart, out openingEnd, out newHdrTop, out newHdrBtm);

            // A header counts as present only when its depth reaches the distance tolerance; a
            // zero-depth header falls through to the nailer branches instead.
            bool hasHeader = HeaderTop - HeaderBottom >= Units.ToleranceDistance;

            if (hasHeader)
            {
                // A header sill that does not run over the jacks raises the trimmer top by one
                // header-sill material width; for example a guess of 80 with a 1.5 wide sill gives
                // 81.5.
                if (mainProps.IncludeHeaderSill && !mainProps.RunHeaderSillOverJacks)
                {
                    trimTop += CommonWallUtilities.GetMaterialWidth(
                      mainProps.HeaderSillMaterial.SelectedInstanceMaterial);
                }
                // when the filler top nailer runs over the jacks, the top of the
                // trimmer moves down to the bottom of the filler top nailer
                if (hasFillerAssembly
                  && mainProps.IncludeFillerTopNailer
                  && mainProps.RunFillerTopNailerOverJacks)
                {
                    trimTop -= CommonWallUtilities.GetMaterialWidth(
                      mainProps.FillerTopNailerMaterial.SelectedInstanceMaterial);
                }
            }
            else if (hasHdrBtmNailer)
            {
                // With no header but a bottom nailer, the caller's guess is discarded and trimmers
                // end at the top value returned by GetOpeningExtents.
                trimTop = newHdrTop;
            }
            else if (hasHdrTopNailer)
            {
                // With only a top nailer, one material width is subtracted, whatever
                // HeaderCrippleTopNailerPly is; a guess of 80 with a 1.5 wide nailer gives 78.5.
                trimTop -= CommonWallUtilities.GetMaterialWidth(
                   mainProps.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial);
            }

            // Branch order matters: a user-modified opening that holds the shared header wins over
            // everything else. An opening that holds the shared header itself uses trimTop and
            // copies it to its dependents. A non-sharing opening uses trimTop. A sharing opening
            // whose container is not user-modified leaves trimmerHeight at whatever value it
            // already holds.
            if (OpeningContainingSharedHeader is OpeningAssembly && ((OpeningAssembly)OpeningContainingSharedHeader).UserModified)
            {
                trimmerHeight = ((OpeningAssembly)OpeningContainingSharedHeader).CalculateUserModifiedTrimmerHeight();
            }
            else if (ContainSharedHeader)
            {
                // this one is set; it has height top.
                trimmerHeight = trimTop;

                // set the header heights of the dependent openings
                foreach (OpeningAssembly  oa in dependentOpenings)
                {
                    // Dependent openings receive the height directly in their field, so the value
                    // they build with comes from this container rather than from their own
                    // trimTop.
                    oa.trimmerHeight = trimmerHeight;
                }
            }
            else if (!ShareHeader)
            {
                trimmerHeight = trimTop;
            }

            float startTrimmerStart, endTrimmerStart; // where jack studs begin
            float startTrimmerWidth, endTrimmerWidth; // how wide they are (width)
            NonDesignMaterialSelection startTrimmerMaterial, endTrimmerMaterial;

            // Start trimmers are placed just left of the opening and end trimmers start at the
            // opening end; the two width outputs are whole-side totals and are overwritten later
            // by the member-creation calls.
            GetJackStudInfoFromProps(
              openingStart,
              openingEnd,
              out startTrimmerMaterial, out endTrimmerMaterial,
              out startTrimmerStart, out endTrimmerStart,
              out startTrimmerWidth, out endTrimmerWidth
              );

            // Roundup trimmers are built either upward from a bottom height with no top or as
            // full-height members, instead of stopping at the trimmer top height; this needs both
            // the ExtendJackStud property and CanExtendJackStud to agree.
            bool roundUpTrimmers = Properties.ExtendJackStud && CanExtendJackStud(mainProps, hasHeader, hasFillerAssembly);

            // NaN marks "no nailer-based bottom"; every later float.IsNaN test uses it to choose
            // between starting at this height or building up from the wall.
            float startMostTrimmerTopHeight = float.NaN;
            float endMostTrimmerTopHeight = float.NaN;

            if (hasNailer
              && props.RunSillCrippleNailerUnderJacks)
            {
                // The lowest Y of the available regions plus the nailer width becomes the bottom
                // height for trimmers that sit on a sill cripple nailer run under the jacks; for
                // example BottomMostY 10 and a 1.5 nailer give 11.5.
                float availableTopHeight = AvailableRegions.BottomMostY;

                float hspr = CommonWallUtilities.GetMaterialWidth(props.SillCrippleNailerMaterial.SelectedInstanceMaterial);
                // In a combination opening only the side given by IsComboWindowLocOnLeft gets the
                // raised bottom; the other side stays NaN and is built by the ordinary path.
                if (IsCombination)
                {
                    if (IsComboWindowLocOnLeft)
                    {
                        startMostTrimmerTopHeight = availableTopHeight + hspr;
                    }
                    else
                    {
                        endMostTrimmerTopHeight = availableTopHeight + hspr;
                    }
                }
                else 
                {
                    // no combo
                    startMostTrimmerTopHeight = availableTopHeight + hspr;
                    endMostTrimmerTopHeight = availableTopHeight + hspr;
                }
            }

            float startTrimmerTop, endTrimmerTop;
            // A side whose king stud this opening fabricates rises to trimmerHeight; otherwise
            // that side's trimmers stop at HeaderBottom.
            if (fabricateLeftKingStud)
            {
                startTrimmerTop = trimmerHeight;
            }
            else
            {
                startTrimmerTop = HeaderBottom;
            }

            if (fabricateRightKingStud)
            {
                endTrimmerTop = trimmerHeight;
            }
            else
            {
                endTrimmerTop = HeaderBottom;
            }

            int i1, j1, i2, j2;

            // The plies on each side are split into a count the sill runs through (i1, j1), built
            // as a lower and an upper piece, and a count of unbroken plies (i2, j2). Without a
            // window sill the None split is forced. Example with three start plies: InnerPly gives
            // i1 = 1, i2 = 2, AllPlys gives i1 = 3, i2 = 0, and None gives i1 = 0, i2 = 3.
            switch (hasWindowSill ? props.RunSillThroughJacks : RunSillThroughJacksEnum.None)
            {
                case RunSillThroughJacksEnum.InnerPly:
                    // Math.Min(1, ...) keeps i1 at zero when a side has no trimmer plies, so i2 is
                    // never negative.
                    i1 = Math.Min(1, StartmostTrimmerPly);
                    i2 = StartmostTrimmerPly - i1;
                    j1 = Math.Min(1, EndmostTrimmerPly);
                    j2 = EndmostTrimmerPly - j1;
                    break;
                case RunSillThroughJacksEnum.AllPlys:
                    i1 = StartmostTrimmerPly;
                    i2 = 0;
                    j1 = EndmostTrimmerPly;
                    j2 = 0;
                    break;
                case RunSillThroughJacksEnum.None:
                default:
                    i1 = 0;
                    i2 = StartmostTrimmerPly;
                    j1 = 0;
                    j2 = EndmostTrimmerPly;
                    break;
            }

            // jack studs the sill runs through, split below and above the sill
            if (i1 > 0 || j1 > 0)
            {
                // Lower pieces end at sillTopPos and upper pieces start at newHdrBtm, leaving the
                // sill adjustment as a gap between them; for example newHdrBtm 40 and an
                // adjustment of 3 give lower pieces ending at 37.
                float sillTopPos = newHdrBtm - GetSillVerticalAdjustment;
                float jackAngle = 0;

                // A slope angle is used only when SlopeSill is set and the angle exceeds the angle
                // tolerance; otherwise jackAngle stays 0.
                if (this.Properties.SlopeSill && this.Properties.SillAngle > Units.ToleranceAngle)
                    jackAngle = this.Properties.SillAngle;
                float trimHdrHgt = newHdrBtm;

                // Split plies start after the i2 unbroken plies, so on the start side they are the
                // plies next to the opening; for example start 10, width 1.5 and i2 = 2 give 13.
                float startStart = startTrimmerStart + i2 * CommonWallUtilities.GetMaterialWidth(startTrimmerMaterial.SelectedInstanceMaterial);
                float startWidth;

                // With a nailer-based bottom the lower piece runs from that height to the sill;
                // otherwise it is built up to the sill, reaching the wall bottom when the start
                // extend flag is set.
                if (!float.IsNaN(startMostTrimmerTopHeight))
                {
                    CreateMembersBtmToTop(startTrimmerMaterial, MemberType.Trim, startStart, i1, startMostTrimmerTopHeight, sillTopPos, jackAngle, 0, out startWidth, 0);
                }
                else
                {
                    CreateMembersToTopHeight(startTrimmerMaterial, MemberType.Trim, startStart, i1, sillTopPos, extendStartTrimmersToBtmOfWall, jackAngle, out startWidth);
                }
                // Roundup upper pieces start at the header-bottom height with no fixed top;
                // non-roundup pieces stop at startTrimmerTop chosen above.
                if (roundUpTrimmers)
                {
                    CreateMembersFromBtmHeight(startTrimmerMaterial, MemberType.Trim, startStart, i1, trimHdrHgt, out startWidth, 0);
                }
                else
                {
                    CreateMembersBtmToTop(startTrimmerMaterial, MemberType.Trim, startStart, i1, trimHdrHgt, startTrimmerTop, 0, jackAngle, out startWidth, 0);
                }
                float endWidth;
                // The end side repeats the start-side logic, but its split plies begin right at
                // endTrimmerStart, which is the opening end.
                if (!float.IsNaN(endMostTrimmerTopHeight))
                {
                    CreateMembersBtmToTop(endTrimmerMaterial, MemberType.Trim, endTrimmerStart, j1, endMostTrimmerTopHeight, sillTopPos, 0, 0, out endWidth, 0);
                }
                else
                {
                    CreateMembersToTopHeight(endTrimmerMaterial, MemberType.Trim, endTrimmerStart, j1, sillTopPos, extendEndTrimmersToBtmOfWall, jackAngle, out endWidth);
                }
                if (roundUpTrimmers)
                {
                    CreateMembersFromBtmHeight(endTrimmerMaterial, MemberType.Trim, endTrimmerStart, j1, trimHdrHgt, out endWidth, 0);
                }
                else
                {
                    CreateMembersBtmToTop(endTrimmerMaterial, MemberType.Trim, endTrimmerStart, j1, trimHdrHgt, endTrimmerTop, 0, jackAngle, out endWidth, 0);
                }
            }

            // the remaining trimmer plys
            if (i2 > 0 || j2 > 0)
            {
                // Create trimmers
                if (!float.IsNaN(startMostTrimmerTopHeight))
                {
                    // For unbroken plies on a side with a nailer-based bottom, that height is the
                    // bottom, and roundup decides whether a top is imposed.
                    if (roundUpTrimmers)
                    {
                        // Create roundup trimmers
                        CreateMembersFromBtmHeight(startTrimmerMaterial, MemberType.Trim, startTrimmerStart, i2, startMostTrimmerTopHeight, out startTrimmerWidth, 0);
                    }
                    else
                    {
                        // Create normal trimmers
                        CreateMembersBtmToTop(startTrimmerMaterial, MemberType.Trim, startTrimmerStart, i2, startMostTrimmerTopHeight, startTrimmerTop, 0, 0, out startTrimmerWidth, 0);
                    }
                }
                else if (roundUpTrimmers)
                {
                    // Roundup without a nailer height uses the full-height creator, which takes
                    // only the extend-to-bottom flag.
                    CreateMembers(startTrimmerMaterial, MemberType.Trim, startTrimmerStart, i2, extendStartTrimmersToBtmOfWall, out startTrimmerWidth);
                }
                else
                {
                    // Create trimmer below header
                    CreateMembersToTopHeight(startTrimmerMaterial, MemberType.Trim, startTrimmerStart, i2, startTrimmerTop, extendStartTrimmersToBtmOfWall, 0, out startTrimmerWidth);
                }

                // On the end side the unbroken plies start j1 widths past the opening end so that
                // the split plies stay against the opening; for example endTrimmerStart 50, j1 = 1
                // and width 1.5 give 51.5.
                float endOuterStart = endTrimmerStart + j1 * CommonWallUtilities.GetMaterialWidth(endTrimmerMaterial.SelectedInstanceMaterial);
                if (!float.IsNaN(endMostTrimmerTopHeight))
                {
                    if (roundUpTrimmers)
                    {
                        // Create roundup trimmers
                        CreateMembersFromBtmHeight(endTrimmerMaterial, MemberType.Trim, endOuterStart, j2, endMostTrimmerTopHeight, out endTrimmerWidth, 0);
                    }
                    else
                    {
                        // Create normal trimmers
                        CreateMembersBtmToTop(endTrimmerMaterial, MemberType.Trim, endOuterStart, j2, endMostTrimmerTopHeight, endTrimmerTop, 0, 0, out endTrimmerWidth, 0);
                    }
                }
                else if (roundUpTrimmers)
                {
                    CreateMembers(endTrimmerMaterial, MemberType.Trim, endOuterStart, j2, extendEndTrimmersToBtmOfWall, out endTrimmerWidth);
                }
                else
                {
                    // Create trimmer below header
                    CreateMembersToTopHeight(endTrimmerMaterial, MemberType.Trim, endOuterStart, j2, endTrimmerTop, extendEndTrimmersToBtmOfWall, 0, out endTrimmerWidth);
                }
            }
        }

        /// <summary>
        /// Returns the trimmer materials, their left x positions and their total widths. The start
        /// side sits wholly left of the opening and the end side begins at its end; for example
        /// openingStart 20 with two 1.5 plies gives startTrim 17.
        /// </summary>
        private void GetJackStudInfoFromProps(float openingStart, float openingEnd,
          out NonDesignMaterialSelection startTrimmerMat, out NonDesignMaterialSelection endTrimmerMat,
          out float startTrim, out float endTrim, out float startTrimmerWidth, out float endTrimmerWidth)
        {
            startTrimmerMat = Properties.TrimmerMat.Startmost;
            endTrimmerMat = Properties.TrimmerMat.Endmost;

            // Widths are ply count times one material width, so a side with zero plies has zero
            // width.
            startTrimmerWidth = CommonWallUtilities.GetMaterialWidth(startTrimmerMat.SelectedInstanceMaterial) * StartmostTrimmerPly;
            endTrimmerWidth = CommonWallUtilities.GetMaterialWidth(endTrimmerMat.SelectedInstanceMaterial) * EndmostTrimmerPly;

            startTrim = openingStart - startTrimmerWidth;
            endTrim = openingEnd;
        }

        #endregion  // FabricateJackStudAssembly

        #region FabricateSillCripples and related methods

        /// <summary>
        /// Places flush cripples at the left and right edges of the cripple regions first,
        /// narrowing the span in between, then places intermediate cripples in that span by layout,
        /// and finally removes used spans from totalOpeningRegions. All cripples share one top
        /// height, and on level tops each bottom follows the region at its own x.
        /// </summary>
        private void FabricateSillCripples(
          OpeningAssemblyProperties props, // props from opening
          Region2DCollection regionsToFabricate, // list of cripple regions to fabricate
          bool isRake, // is the top of the regions rake or level?
          Region2DCollection totalOpeningRegions,
          float sillSlopeAngle)
        {
            NonDesignMaterialSelection sillCrippleMat = props.SillCrippleMaterial;
            float sillCrippleWidth = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial);
            // brokenLength is the step between cripple start positions; the center-out and
            // left-and-right layouts may replace it with an adjusted spacing.
            float brokenLength = GetCrippleSpacing(MemberType.SillCripple);
            float crippleMemberStart;
            float memberWidth;

            float intCrippleLeftMost = regionsToFabricate.StartMostX, intCrippleRightMost = regionsToFabricate.EndMostX;
            float intCrippleStart = intCrippleLeftMost;
            float intCrippleEnd = intCrippleRightMost;
            float heightDif; // for sill cripple math later (if present)
            float intCrippleTop;
            // The lowest top across every region becomes the shared top, so no cripple rises above
            // any region's top.
            intCrippleTop = regionsToFabricate.FindLowestTopOfRegions(); // needs all regions to compare

            int lfscpp = props.LeftFlushSillCripplePly;
            int rfscpp = props.RightFlushSillCripplePly;

            float lfscpw, rfscpw;
            lfscpw = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial) * lfscpp;
            rfscpw = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial) * rfscpp;

            // Left flush plies are placed only if both flush sets fit between the region edges;
            // for example edges 0 and 30 with 3 wide flush sets on each side pass because 3 <= 27.
            if (lfscpp > 0 && intCrippleLeftMost + lfscpw <= intCrippleRightMost - rfscpw)
            // if we are greater than zero and there will be width left after LF cripple
            {
                if (props.LeftFlushSillCrippleType == FlushSillCrippleType.LongFlush
                    && props.LeftFlushSillCrippleLength > Units.ToleranceDistance)
                {

                    // impose length restriction
                    heightDif = regionsToFabricate.GetBtmMostPoint(intCrippleLeftMost).Y;
                    // LongFlush with a positive length raises the bottom so the cripple is no
                    // longer than that length; for example top 30, length 12 and region bottom 10
                    // give a bottom of 18, while a region bottom of 20 is kept.
                    if (intCrippleTop - props.LeftFlushSillCrippleLength > heightDif)
                    {
                        heightDif = intCrippleTop - props.LeftFlushSillCrippleLength;
                    }
                    CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                        intCrippleLeftMost, lfscpp,
                        heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);
                }
                else if (isRake)
                {
                    // On a rake top the member is built up to the shared top without taking a
                    // bottom from the region.
                    CreateMembersToTopHeight(sillCrippleMat, MemberType.SillCripple,
                        intCrippleLeftMost, lfscpp,
                        intCrippleTop, false, sillSlopeAngle, out memberWidth);
                }
                else
                {
                    heightDif = regionsToFabricate.GetBtmMostPoint(intCrippleLeftMost).Y;
                    CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                        intCrippleLeftMost, lfscpp,
                        heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);
                }
                // Moving intCrippleStart past the flush plies keeps intermediate cripples from
                // overlapping them.
                intCrippleStart += lfscpw;
            }

            // This is the same inequality as the left test, so when both ply counts are positive,
            // either both flush sets are placed or neither is.
            if (rfscpp > 0 && intCrippleRightMost - rfscpw >= intCrippleLeftMost + lfscpw)
            // if we are greater than zero and there will be width left after RF cripple
            {
                if (props.RightFlushSillCrippleType == FlushSillCrippleType.LongFlush
                    && props.RightFlushSillCrippleLength > Units.ToleranceDistance)
                {

                    heightDif = regionsToFabricate.GetBtmMostPoint(intCrippleRightMost).Y;
                    if (intCrippleTop - props.RightFlushSillCrippleLength > heightDif)
                    {
                        heightDif = intCrippleTop - props.RightFlushSillCrippleLength;
                    }
                    // Right flush plies start one flush width before the right edge so that they
                    // end flush with it.
                    CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                        intCrippleRightMost - rfscpw, rfscpp,
                        heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);
                }
                else if (isRake)
                {
                    CreateMembersToTopHeight(sillCrippleMat, MemberType.SillCripple,
                        intCrippleRightMost - rfscpw, rfscpp, intCrippleTop, false, sillSlopeAngle, out memberWidth);
                }
                else
                {
                    heightDif = regionsToFabricate.GetBtmMostPoint(intCrippleRightMost).Y;
                    CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                        intCrippleRightMost - rfscpw, rfscpp,
                        heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);
                }
                // After both flush sets, intCrippleStart and intCrippleEnd bound the span left for
                // intermediate cripples.
                intCrippleEnd -= rfscpw;
            }


            // Intermediate cripples are placed only when a positive width remains between the
            // flush sets.
            float intCrippleAfterCornerX = intCrippleEnd - intCrippleStart;
            // This width uses SillCripplePly from the properties field, not from the props
            // argument, and spans all plies of one intermediate cripple.
            float sillCripplePlyWidth = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial) * properties.SillCripplePly;
            // Put new cripples in place only if there are (1) at least one cripple
            // set in the regions, and (2) there are plys to put
            if (regionsToFabricate.Count > 0 && properties.SillCripplePly > 0
                && intCrippleAfterCornerX > 0)
            {
                switch (props.SillCrippleLayout)
                {
                    case CrippleLayoutEnum.EqualSpaced:
                    case CrippleLayoutEnum.CentralCrosses:
                        {
                            // Start positions here are computed from the unnarrowed region edges.
                            // Positions left of intCrippleStart are skipped, and the loop ends
                            // when a cripple would pass intCrippleEnd. Example with start 2,
                            // spacing 16, span 3 to 40 and width 1.5: 2 is skipped, 18 and 34 are
                            // placed, and 50 stops the loop.
                            crippleMemberStart = FindIntermediateCrippleStartLocation(intCrippleLeftMost, intCrippleRightMost, brokenLength, sillCrippleWidth, props.SillCrippleLayout, false);
                            while (crippleMemberStart + sillCrippleWidth <= intCrippleEnd)
                            {
                                if (crippleMemberStart >= intCrippleStart)
                                {
                                    if (isRake)
                                    {
                                        CreateMembersToTopHeight(sillCrippleMat, MemberType.SillCripple,
                                            crippleMemberStart,
                                            properties.SillCripplePly,
                                            intCrippleTop, false, sillSlopeAngle, out memberWidth);
                                    }
                                    else
                                    {
                                        heightDif = regionsToFabricate.GetBtmMostPoint(crippleMemberStart).Y;
                                        CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                                            crippleMemberStart,
                                            properties.SillCripplePly,
                                            heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);

                                    }
                                }
                                crippleMemberStart += brokenLength;
                            }

                            break;
                        }



                    case CrippleLayoutEnum.EqualCenterOut:
                    case CrippleLayoutEnum.EqualLeftAndRight:
                        {
                            float intCrippleAdjustedSpacing = brokenLength;
                            // The loop below places a cripple only if it starts before the end of
                            // the span minus one full ply set.
                            float crippleMemberEnd = intCrippleEnd - sillCripplePlyWidth;
                            if (props.SillCrippleLayout == CrippleLayoutEnum.EqualCenterOut)
                            {
                                // Both helpers work inside the narrowed span and return through
                                // the out argument the spacing the loop steps by.
                                crippleMemberStart = FindCenterOutCrippleStartLocation(intCrippleStart,
                                    intCrippleEnd, sillCripplePlyWidth, brokenLength, out intCrippleAdjustedSpacing);
                            }
                            else
                            {
                                crippleMemberStart = FindEquallySpacedCrippleStartLocation(intCrippleStart,
                                    intCrippleEnd, sillCripplePlyWidth, brokenLength, out intCrippleAdjustedSpacing);
                            }

                            while (crippleMemberStart < crippleMemberEnd)
                            {

                                if (isRake)
                                {
                                    CreateMembersToTopHeight(sillCrippleMat, MemberType.SillCripple,
                                    crippleMemberStart,
                                    properties.SillCripplePly,
                                    intCrippleTop, false, sillSlopeAngle, out memberWidth);
                                }
                                else
                                {

                                    // On a level top each cripple's bottom comes from the lowest
                                    // region point at its own start x, so cripples over uneven
                                    // region bottoms differ in length.
                                    heightDif = regionsToFabricate.GetBtmMostPoint(crippleMemberStart).Y;
                                    CreateMembersBtmToTop(sillCrippleMat, MemberType.SillCripple,
                                        crippleMemberStart,
                                        properties.SillCripplePly,
                                        heightDif, intCrippleTop, sillSlopeAngle, 0, out memberWidth, 0);

                                }


                                crippleMemberStart += intCrippleAdjustedSpacing;


                            }
                            break;
                        }

                    default:
                        // Any other layout places no intermediate cripples; the span between the
                        // flush sets is cut out of the regions and removed from
                        // totalOpeningRegions directly.
                        regionsToFabricate = regionsToFabricate.GetEverythingBetween(intCrippleStart, intCrippleEnd);
                        totalOpeningRegions.Remove(regionsToFabricate);
                        break;
                }

                // This call is reached only inside the guard, so with no regions, no plies or no
                // span left this method leaves totalOpeningRegions untouched.
                UpdateTotalRegionsFromSillCrippleRegions(props, regionsToFabricate, ref totalOpeningRegions, intCrippleStart, intCrippleEnd);
            }
        }

        /// <summary>
        /// Edits the caller's collection in place through Remove. With the None layout it first
        /// removes the cripple span. Then, if there is an opening below, it removes every total
        /// region that lies under that opening's rough-opening top and inside its horizontal
        /// extents.
        /// </summary>
        private void UpdateTotalRegionsFromSillCrippleRegions(OpeningAssemblyProperties props, Region2DCollection regionsToFabricate, ref Region2DCollection totalOpeningRegions, float intCrippleLeftMost, float intCrippleRightMost)
        {
            if (props.SillCrippleLayout == CrippleLayoutEnum.None)
            {
                regionsToFabricate = regionsToFabricate.GetEverythingBetween(intCrippleLeftMost, intCrippleRightMost);
                totalOpeningRegions.Remove(regionsToFabricate);
            }
            OpeningAssembly containingAssembly = FindOpeningBelow();
            if (containingAssembly != null)
            {
                float bottomHeight;
                // With no parent wall or wall properties the wall bottom is taken as 0, so the
                // rough-opening top of the opening below is used as it is.
                if (parentWall == null || parentWall.Properties == null)
                {
                    bottomHeight = 0;
                }
                else
                {
                    bottomHeight = ((CommonWallProperties)parentWall.Properties).BottomHeight;
                }
                float containingAssemblyStart, containingAssemblyEnd;
                containingAssembly.GetOpeningExtents(out containingAssemblyStart, out containingAssemblyEnd);
                // Example: a wall bottom of 1.5 and a rough-opening top height of 30 give 31.5 as
                // the cut-off for regions under the opening below.
                float belowTopHeight = bottomHeight + containingAssembly.ContainedRoughOpening.Properties.RoughOpeningTopHeight;
                Region2DCollection overlappingWithBelowOpening = totalOpeningRegions.GetEverythingBelow(belowTopHeight).GetEverythingBetween(containingAssemblyStart, containingAssemblyEnd);
                totalOpeningRegions.Remove(overlappingWithBelowOpening);
            }
        }

        /// <summary>
        /// Changes the content of totalOpeningsRegions to remove sillCrippleRegions
        /// </summary>
        private void UpdateTotalRegionsFromSillCrippleRegions(OpeningAssemblyProperties props, Region2DCollection regionsToFabricate, ref Region2DCollection totalOpeningRegions)
        {
            // Recomputes the same flush-narrowed span as FabricateSillCripples without creating
            // members, so region updates stay consistent with fabrication. Unlike
            // FabricateSillCripples, its guard does not require any width to remain between the
            // flush sets.
            NonDesignMaterialSelection sillCrippleMat = props.SillCrippleMaterial;
            float intCrippleLeftMost = regionsToFabricate.StartMostX, intCrippleRightMost = regionsToFabricate.EndMostX;
            float intCrippleStart = intCrippleLeftMost;
            float intCrippleEnd = intCrippleRightMost;
            int lfscpp = props.LeftFlushSillCripplePly;
            int rfscpp = props.RightFlushSillCripplePly;

            float lfscpw, rfscpw;
            lfscpw = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial) * lfscpp;
            rfscpw = CommonWallUtilities.GetMaterialWidth(sillCrippleMat.SelectedInstanceMaterial) * rfscpp;

            if (lfscpp > 0 && intCrippleLeftMost + lfscpw <= intCrippleRightMost - rfscpw)
            // if we are greater than zero and there will be width left after LF cripple
            {
                intCrippleStart += lfscpw;
            }

            if (rfscpp > 0 && intCrippleRightMost - rfscpw >= intCrippleLeftMost + lfscpw)
            // if we are greater than zero and there will be width left after RF cripple
            {
                intCrippleEnd -= rfscpw;
            }

            // Put new cripples in place only if there are (1) at least one cripple
            // set in the regions, and (2) there are plys to put
            if (regionsToFabricate.Count > 0 && properties.SillCripplePly > 0)
            {
                UpdateTotalRegionsFromSillCrippleRegions(props, regionsToFabricate, ref totalOpeningRegions, intCrippleStart, intCrippleEnd);
            }

        }

        #endregion  // FabricateSillCripples

        /// <summary>
        /// Builds king stud plies on each side of the trimmers. A side this opening fabricates, or
        /// any side when there is no header, is shaped by the header, the top nailer and extra
        /// header cripple regions. The other side stops at HeaderBottom. The out flags report
        /// whether each side was extended to the bottom of the wall.
        /// </summary>
        private void FabricateKingStudAssembly(
          OpeningAssemblyProperties mainHdrProps,
          bool hasHdrTopNailer,
          float kingStudTop,
          Region2DCollection hdrCrippleRegionsExtra,
          out bool extendedStartKingStudsToBtmOfWall,
          out bool extendedEndKingStudsToBtmOfWall)
        {
            // create kingstuds
            bool isHeaderConceived = HeaderTop - HeaderBottom > Units.ToleranceDistance;

            float openingStart, openingEnd;
            GetOpeningExtents(out openingStart, out openingEnd);

            // A null material selection falls back to a new wall-members selection for this
            // facility, so the width lookups below always have a material.
            NonDesignMaterialSelection startKingStudMaterial = (Properties.KingStudMat.Startmost != null) ? Properties.KingStudMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
            NonDesignMaterialSelection endKingStudMaterial = (Properties.KingStudMat.Endmost != null) ? Properties.KingStudMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
            NonDesignMaterialSelection startTrimmerMaterial = (Properties.TrimmerMat.Startmost != null) ? Properties.TrimmerMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
            NonDesignMaterialSelection endTrimmerMaterial = (Properties.TrimmerMat.Endmost != null) ? Properties.TrimmerMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);

            // Unlike the jack-stud code, this nailer width is the full ply total; for example two
            // 1.5 plies give 3.
            float hdrTopNailerWidth
              = CommonWallUtilities.GetMaterialWidth(mainHdrProps.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial)
                * mainHdrProps.HeaderCrippleTopNailerPly;

            // King studs sit outside the trimmers: on the start side both trimmer and king widths
            // are subtracted, for example 20 - 2*1.5 - 1*1.5 = 15.5, while on the end side only
            // the trimmer width is added to openingEnd.
            float start2 = openingStart
              - StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(startTrimmerMaterial.SelectedInstanceMaterial)
              - StartmostKingStudPly * CommonWallUtilities.GetMaterialWidth(startKingStudMaterial.SelectedInstanceMaterial);
            float end2 = openingEnd
              + EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(endTrimmerMaterial.SelectedInstanceMaterial);

            float startKingStudEnhancedExtension, endKingStudEnhancedExtension;
            // The start extension is negated when passed to CanExtendKingStud below, while the end
            // extension is passed as it is.
            GetHeaderExtensionLength(out startKingStudEnhancedExtension, out endKingStudEnhancedExtension);


            extendedStartKingStudsToBtmOfWall = ExtendStartKingStudsToBtmOfWall;
            extendedEndKingStudsToBtmOfWall = ExtendEndKingStudsToBtmOfWall;

            float memberWidth;

            if (fabricateLeftKingStud || !isHeaderConceived) // if this opening doesn't contain shared header
            {
                // maybe extend king stud
                bool roundUpLeftKingStud
                  = Properties.ExtendKingStud
                  && CanExtendKingStud(Properties,
                          isHeaderConceived, -startKingStudEnhancedExtension);
                // With a header and no roundup, the king plies are built to HeaderBottom, raised
                // by one header-sill width when a header sill is included.
                if (isHeaderConceived && !roundUpLeftKingStud)
                {
                    float yStart = HeaderBottom;
                    if (Properties.IncludeHeaderSill)
                    {
                        yStart += CommonWallUtilities.GetMaterialWidth(Properties.HeaderSillMaterial.SelectedInstanceMaterial);
                    }
                    CreateMembersToTopHeight(startKingStudMaterial, MemberType.King, start2, StartmostKingStudPly,
                      yStart, extendedStartKingStudsToBtmOfWall, 0, out memberWidth);
                }
                else if (hasHdrTopNailer && mainHdrProps.RunHeaderCrippleTopNailerOverKingStuds)
                {

                    // When the top nailer runs over the king studs, the kings stop below it; for
                    // example a kingStudTop of 96 with two 1.5 nailer plies gives 93.
                    CreateMembersToTopHeight(startKingStudMaterial, MemberType.King, start2, StartmostKingStudPly,
                      kingStudTop - hdrTopNailerWidth, extendedStartKingStudsToBtmOfWall, 0, out memberWidth);
                    if (hdrCrippleRegionsExtra != null && !hdrCrippleRegionsExtra.IsEmpty())
                    {
                        // Extra header cripple regions add a HeaderCripple member with the same
                        // plies and x position, built upward from the lowest Y of those regions.
                        CreateMembersFromBtmHeight(startKingStudMaterial,
                          MemberType.HeaderCripple,
                          start2, StartmostKingStudPly,
                          hdrCrippleRegionsExtra.BottomMostY, out memberWidth, 0);
                    }
                }
                else
                {
                    if (hdrCrippleRegionsExtra != null && !hdrCrippleRegionsExtra.IsEmpty())
                    {
                        CreateMembersToTopHeight(startKingStudMaterial, MemberType.King, start2, StartmostKingStudPly,
                          kingStudTop, extendedStartKingStudsToBtmOfWall, 0, out memberWidth);

                        CreateMembersFromBtmHeight(startKingStudMaterial,
                          MemberType.HeaderCripple,
                          start2, StartmostKingStudPly,
                          hdrCrippleRegionsExtra.BottomMostY, out memberWidth, 0);
                    }
                    else
                    {
                        // With no header sill, nailer or extra regions in play, the king plies
                        // become full-height members.
                        CreateMembers(startKingStudMaterial, MemberType.King, start2, StartmostKingStudPly,
                          extendedStartKingStudsToBtmOfWall, out memberWidth);
                    }
                }
            }
            else
            {
                // A side whose king stud this opening does not fabricate, on an opening with a
                // header, only reaches HeaderBottom.
                CreateMembersToTopHeight(startKingStudMaterial, MemberType.King, start2, StartmostKingStudPly,
                  HeaderBottom, extendedStartKingStudsToBtmOfWall, 0, out memberWidth);
            }

            if (fabricateRightKingStud || !isHeaderConceived)
            {
                bool roundUpRightKingStud
                  = Properties.ExtendKingStud
                  && CanExtendKingStud(Properties,
                          isHeaderConceived, endKingStudEnhancedExtension);
                if (isHeaderConceived && !roundUpRightKingStud)
                {
                    float yStart = HeaderBottom;
                    if (Properties.IncludeHeaderSill)
                    {
                        yStart += CommonWallUtilities.GetMaterialWidth(Properties.HeaderSillMaterial.SelectedInstanceMaterial);
                    }

                    CreateMembersToTopHeight(endKingStudMaterial, MemberType.King, end2, EndmostKingStudPly,
                      yStart, extendedEndKingStudsToBtmOfWall, 0, out memberWidth);
                }
                else if (hasHdrTopNailer && mainHdrProps.RunHeaderCrippleTopNailerOverKingStuds)
                {
                    CreateMembersToTopHeight(endKingStudMaterial, MemberType.King, end2, EndmostKingStudPly,
                      kingStudTop - hdrTopNailerWidth, extendedEndKingStudsToBtmOfWall, 0, out memberWidth);

                    if (hdrCrippleRegionsExtra != null && !hdrCrippleRegionsExtra.IsEmpty())
                    {
                        CreateMembersFromBtmHeight(endKingStudMaterial,
                          MemberType.HeaderCripple,
                          end2, EndmostKingStudPly,
                          hdrCrippleRegionsExtra.BottomMostY, out memberWidth, 0);
                    }

                }

                else
                {
                    if (hdrCrippleRegionsExtra != null && !hdrCrippleRegionsExtra.IsEmpty())
                    {
                        CreateMembersToTopHeight(endKingStudMaterial, MemberType.King, end2, EndmostKingStudPly,
                          kingStudTop, extendedEndKingStudsToBtmOfWall, 0, out memberWidth);

                        CreateMembersFromBtmHeight(endKingStudMaterial,
                          MemberType.HeaderCripple, end2, EndmostKingStudPly,
                          hdrCrippleRegionsExtra.BottomMostY, out memberWidth, 0);
                    }
                    else
                    {
                        CreateMembers(endKingStudMaterial, MemberType.King, end2, EndmostKingStudPly,
                          extendedEndKingStudsToBtmOfWall, out memberWidth);
                    }
                }
            }
            else
            {
                CreateMembersToTopHeight(endKingStudMaterial, MemberType.King, end2, EndmostKingStudPly,
                  HeaderBottom, extendedEndKingStudsToBtmOfWall, 0, out memberWidth);
            }

        }

        #endregion  // Jack Stud Methods
        /// <summary>
        /// Finds the appropriate material for a HeaderStyle member
        /// </summary>
        /// <param name="type">The member to find the material for.</param>
        private MaterialSelectionBase DynamicMaterialOfType(HeaderStyleMemberType type)
        {
            // The header backer comes from the parent wall's materials, and the other header-style
            // types come from this opening's properties. MultiPlySillLocation1 and any unlisted
            // type fall back to ply 1 of the sill multi-ply map.
            switch (type)
            {
                case HeaderStyleMemberType.HeaderBacker:
                    {
                        return parentWall.Materials.HeaderBackerMaterialPicker;
                    }
                case HeaderStyleMemberType.HeaderCap:
                    {
                        return Properties.HeaderCapMaterial;
                    }
                case HeaderStyleMemberType.HeaderFiller:
                    {
                        return Properties.FillerMaterial;
                    }
                case HeaderStyleMemberType.HeaderMaterial:
                    {
                        return Properties.HeaderMaterial;
                    }
                case HeaderStyleMemberType.MultiPlySillLocation1:
                default:
                    {
                        return Properties.SillMultiPlyMaterialMap.GetPlyMaterial(1);
                    }
            }
        }

        /// <summary>
        /// Finds the height of the lowest sill above this opening's rough opening,
        /// </summary>
        /// <returns>
        /// true if a sill is found, and populates sillHeight with the height, from
        /// the top of the plate, of the bottom of the lowest sill above this
        /// opening.
        /// </returns>
        private bool FindSillAboveHeight(out float sillHeight)
        {

            // sillHeight stays 0 when there is no opening above, and the false return signals
            // that.
            sillHeight = 0;

            OpeningAssembly openingAbove = FindOpeningAbove();

            if (openingAbove != null)
            {
                // The bottom of the rough opening above is its top minus its height; for example
                // 90 - 40 gives 50.
                sillHeight = openingAbove.ContainedRoughOpening.Properties.RoughOpeningTopHeight -
                             openingAbove.ContainedRoughOpening.Properties.RoughOpeningHeight;

                // Subtracting every sill ply width gives the underside of that opening's sill; for
                // example two 1.5 plies lower 50 to 47.
                sillHeight = sillHeight -
                             CommonWallUtilities.GetMaterialWidth(
                                 openingAbove.Properties.SillMultiPlyMaterialMap.GetPlyMaterial(1)
                                     .SelectedInstanceMaterial) * openingAbove.Properties.SillPly;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the lowest opening above this one that overlaps it horizontally.
        /// </summary>
        /// <returns>The opening found, or null.</returns>
        private OpeningAssembly FindOpeningAbove()
        {
            // Only rough-opening heights are compared here, so this opening's top is checked
            // against each candidate's rough-opening bottom.
            float myTop = roughOpening.Properties.RoughOpeningTopHeight;

            float lx, rx;
            GetOpeningExtents(out lx, out rx);
            // Both extents are placed on y = 0 so that the overlap test compares horizontal spans
            // only.
            LineSeg myExtents = new LineSeg(
              new FPoint(lx, 0), new FPoint(rx, 0));

            // all opening assemblies except this
            EntityCollection rois = EntityEnumerableUtilities.GetAllEntitiesOfType(this.parentWall, typeof(IOpeningAssembly), false);
            rois.Remove(this);

            // sort by rough opening height
            rois.Sort(new OpeningComparerAscendingHeight());

            for (int i = 0; i < rois.Count; ++i)
            {
                OpeningAssembly currentOpening = (OpeningAssembly)rois[i];

                // A candidate qualifies only if its rough-opening bottom is strictly above this
                // top; for example this top of 40 against a candidate with top 90 and height 40,
                // giving a bottom of 50, qualifies.
                if (myTop < currentOpening.ContainedRoughOpening.Properties.RoughOpeningTopHeight - currentOpening.ContainedRoughOpening.Properties.RoughOpeningHeight)
                {
                    float lxp, rxp;
                    currentOpening.GetOpeningExtents(out lxp, out rxp);
                    LineSeg othersExtents = new LineSeg(
                      new FPoint(lxp, 0), new FPoint(rxp, 0));
                    LineSeg overlapLineSeg;
                    // Horizontal overlap is checked with the distance tolerance; an opening that
                    // only touches within the tolerance may not count as overlapping.
                    if (myExtents.Overlap(othersExtents,
                      Units.ToleranceDistance,
                      out overlapLineSeg, 0.0025f))
                    {
                        return currentOpening;
                    }
                }
            }

            return null;
        }
        #endregion  // Methods
    }

}
