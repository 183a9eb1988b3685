/*
 * Builds the members at the right end of a wood wall: the end studs, a corner post with an
 * optional mitered stud, a shared stud, and the angled, ripped and 45-degree filler pieces of an
 * angled end. Each creation method works out an x span, asks WoodWallMemberFactory for a member,
 * and when one comes back adds it with AddEntity and records the span with AddRegion or _regions.
 * Wall geometry comes from the parent wall's segments, mapped back through its PlanViewTransformer
 * with Reverse. A change at either wall end only shifts the whole assembly.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using Daldaren.Common;
using Daldaren.LocalizedStrings;
using Daldaren.LicenseSecurityManager;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.TrussBase.Interfaces;
using Daldaren.Materials;
using Daldaren.WallMemberPersistence.Database;
using Daldaren.WallMemberPersistence.DataHandlers;
using Daldaren.Woodwall.Utilities;
using Daldaren.Commonwall.Utilities;
using Daldaren.Common.WoodtrussDesignOptions;

namespace Daldaren.Entity
{
    /// <summary>
    /// The Serializable attribute works with the private SerializationInfo constructor at the end
    /// of the class, which passes all restored state to the base class.
    /// </summary>
    [Serializable]
	public class EndStuds : OuterStudAssembly
	{
		public EndStuds()
		{
		}

		public EndStuds(OuterStudProperties osp) : base(osp)
		{
		}

		/// <summary>
		/// Copy constructor used by CreateCopy, so a copy has the same runtime type and base-class
		/// state as the original.
		/// </summary>
		protected EndStuds(EndStuds studsToCopy) : base(studsToCopy)
		{
		}

		#region Properties

		public override WoodWallComponent ComponentTypeName
		{
			get { return WoodWallComponent.EndStud; }
		}

		/// <summary>
		/// Constant sort key for this assembly type, overriding the base value.
		/// </summary>
		public override int SortValue
		{
			get { return 900; }
		}

		#endregion

		#region Update Overrides

		/// <summary>
		/// Both wall-end changes move the assembly by the same amount with Shift, whichever end
		/// moved.
		/// </summary>
		public override void UpdateForWallStartChange(float extendLength)
		{
			Shift(extendLength);
		}

		public override void UpdateForWallEndChange(float extendLength)
		{
			Shift(extendLength);
		}

		#endregion

		/// <summary>
		/// The copy constructor is protected, so this is the public way to duplicate the assembly.
		/// </summary>
		public override IEntity CreateCopy()
		{
			return new EndStuds(this);
		}

		// FB 31852 - vaulted gable
		protected override void GetFabricationPosition(out float position, out Region2D region)
		{
			// Uses the last available region, the one nearest the right end, and expects
			// AvailableRegions to hold at least one entry.
			region = AvailableRegions[AvailableRegions.Count - 1];
			position = region.XEnd;

			// Moves the position left by the butting-junction setback and trims the region's end
			// by the same amount, so both agree. For example, XEnd 120 with setback 1.5 gives
			// position 118.5.
			float inset = parentWall.Properties.EndButtingJunctionSetback;
			position -= inset;
			region.Extend(-1 * inset, false, Region2D.TrimType.End);
		}

		public override WallInputEnd WallEnd
		{
			get { return WallInputEnd.eRightEnd; }
		}

		protected override JunctionType CornerJunctionType
		{
			get { return JunctionType.EndCorner; }
		}

		protected override void CreateCornerPostAssembly(Region2D region, WallPrimarySide wallSide, LineSeg wallSeg, Guid facilityId)
		{
			PlanViewTransformer planViewTransformer = parentWall.PlanViewTransformer;
			LineSeg fLeft = planViewTransformer.Reverse(parentWall.LeftFabricatedSegment);
			LineSeg fRight = planViewTransformer.Reverse(parentWall.RightFabricatedSegment);

			// Takes the larger end X of the two fabricated faces, so the post is measured from the
			// rightmost face.
			float wallRight = Math.Max(fLeft[1].X, fRight[1].X);

			// The post spans from its long side left of that face to its short side plus
			// three-sixteenths right of it. The reference line sits at the midpoint: with
			// wallRight 100, long side 3.5 and short side 1.5, left is 96.5, right is about 101.69
			// and middle is about 99.09.
			float left = wallRight - cornerPostLongSide;
			float right = wallRight + cornerPostShortSide + threeSixteenths;
			float middle = Math.Abs(right - left) * 0.5f + left;

			// The coefficients (1, 0, -middle) give the vertical line x = middle.
			LineEq refVertEq = new LineEq(1.0f, 0.0f, -1 * middle);
			NonDesignMaterialSelection materialSelection = NonDesignMaterialSelection.NewInstance(Props.CornerPostMaterialSelection(facilityId));
			// True when wallSide matches the wall's primary side and BuildOnPrimary is set, or
			// when they differ and it is not set.
			bool buildOnPrimary = ((parentWall.PrimarySide == wallSide && BuildOnPrimary) || (parentWall.PrimarySide != wallSide && !BuildOnPrimary));
			WallMemberProperties memProps = WallMemberProperties.NewInstance(materialSelection, MemberType.EndCornerRipAngle,
				MemberReduction.None, buildOnPrimary, OrientationModification.NoChange, WallMemberProductionStyle.Default);

            PlanViewTransformer planViewTransfrom = parentWall.PlanViewTransformer;
            FPoint wallPrimaryStart = (FPoint)planViewTransfrom.Reverse((PointF)wallSeg[0]);
            FPoint wallPrimaryEnd = (FPoint)planViewTransfrom.Reverse((PointF)wallSeg[1]);
            // Maps the given wall segment back and uses its vertical plane as the reference
            // surface for the post.
            Plane3D pVertWall = new LineSeg(wallPrimaryStart, wallPrimaryEnd).VerticalPlane();

            Plane3DArray refSurfPlanes = new Plane3DArray();
            LineEqArray refBtmSegs = new LineEqArray();
            LineEqArray refTopSegs = new LineEqArray();
            refSurfPlanes.Add(pVertWall);
            refBtmSegs.Add(new LineEq(region.BtmSeg));
            refTopSegs.Add(new LineEq(region.TopSeg));

			IWoodWallMember endWallCornerPost = WoodWallMemberFactory.NewIMemberInstance(this, refVertEq, refBtmSegs, refTopSegs,
				new Plane3DArray(), refSurfPlanes, memProps);

            // The factory can return null, and then no region is recorded.
            if (endWallCornerPost != null)
            {
                float length = (endWallCornerPost as WoodWallMember).EstimatedLength;
                AddEntity(endWallCornerPost);
                // Records the span from the post's left edge to the region end, not to right.
                AddRegion(left, region.XEnd, region);
            }
			// if there is an angled end make room for a mitered stud reinforced by the outer corner post
			if (Props.MiteredEnd == OuterStudProperties.MiteredEndStud.Present)
			{
				// Places the mitered stud one stud width directly left of the corner post, so its
				// right face meets the post's left edge.
				right = left;
				left -= studWidth;

				if (CreateOuterStudMember(region, left, right, false))
				{
					// it is out of order, but this can help CreateRegionMap
					AddRegion(left, right, region);
				}
			}
		}

        /// <summary>       
		/// FB 18377 Endwalls 
		/// </summary>
        protected override void Create45DegreeFillerAssembly(Region2D region, bool rotated, bool addMember)
        {

            PlanViewTransformer transformer = parentWall.PlanViewTransformer;
            LineSeg endFabSeg = transformer.Reverse(parentWall.EndFabricatedSegment);

            // Nothing is built when both ends of the mapped-back end segment have the same Y.
            if (endFabSeg[0].Y == endFabSeg[1].Y)
                return;

            // Find the outer start of 45 degree wall
            FPoint p1 = (FPoint)transformer.Reverse(parentWall.LeftSegment[1]);
            // Picks PrimaryLeft when the right segment ends further right than the left segment,
            // otherwise PrimaryRight. The same test appears in CreateRippedStudAssembly.
            WallPrimarySide wallSide = ((FPoint)transformer.Reverse(parentWall.RightSegment[1])).X > p1.X ?
                    WallPrimarySide.PrimaryLeft : WallPrimarySide.PrimaryRight;

            // Hands off to the overload that takes the already mapped end segment and side.
            Create45DegreeFillerAssembly(endFabSeg, wallSide, region, rotated, addMember);
        }

        /// <summary>
        /// Creates the angled stud assembly at the end of a 45 degree wall.  Does not place a member if it would top
        /// or bottom tip a region
        /// </summary>
        /// <param name="region">The region we are working in.</param>
        protected override void CreateAngledStudAssembly(Region2D region)
        {
            // the angled studs are created on the opposite side starting 
            PlanViewTransformer transform = parentWall.PlanViewTransformer;
            LineSeg endFabSeg = transform.Reverse(parentWall.EndFabricatedSegment);
            if (endFabSeg[0].Y == endFabSeg[1].Y)
                return;

            WallPrimarySide primarySide = parentWall.PrimarySide;
            // Coefficients (0, -1, value) give the horizontal line y = value, one through the
            // primary end and one through the opposite end of the end segment.
            float primary = (primarySide == WallPrimarySide.PrimaryLeft) ? endFabSeg[0].Y : endFabSeg[1].Y;
            LineEq refVertEq = new LineEq(0.0f, -1.0f, primary);

            float opp = (primarySide == WallPrimarySide.PrimaryLeft) ? endFabSeg[1].Y : endFabSeg[0].Y;
            LineEq oppVertEq = new LineEq(0.0f, -1.0f, opp);

            // Orders the segment so that its first point has the lower Y before the line along the
            // end is built from it.
            if (endFabSeg[0].Y > endFabSeg[1].Y)
                endFabSeg.SwapEnds();

            LineEq refHorzEq = new LineEq(endFabSeg);

            NonDesignMaterialSelection matSelection = NonDesignMaterialSelection.NewInstance(Props.AngledStudMaterialSelector);
            // A second line parallel to the end, offset inward by the material width. The stud
            // polygon is the quadrilateral bounded by the two parallel lines and the two
            // horizontal lines.
            LineEq offsetHorzEq = refHorzEq.ParallelVectorDis(-1.0f * CommonWallUtilities.GetMaterialWidth(matSelection.SelectedInstanceMaterial));

            PolygonN studPoly = new PolygonN(offsetHorzEq.Intersect(refVertEq), offsetHorzEq.Intersect(oppVertEq), refHorzEq.Intersect(oppVertEq), refHorzEq.Intersect(refVertEq));

            float min = float.MaxValue;
            float max = float.MinValue;

            for (int i = 0; i < studPoly.NumPoints; i++)
            {
                FPoint point = studPoly[i];
                // For a line Ax + By + C = 0, (-B, A) runs along the line, so this projection
                // gives each corner's position along the angled end. Min and max bound the
                // polygon's extent in that direction.
                float distance = (-refHorzEq.B * point.X) + (refHorzEq.A * point.Y);

                if (distance < min)
                    min = distance;

                if (distance > max)
                    max = distance;
            }

            float materialDepth = CommonWallUtilities.GetMaterialDepth(matSelection.SelectedInstanceMaterial);
            // When that extent is larger than the material depth, the polygon is clipped across
            // the end at min + depth or max - depth, so the stud is at most one material depth
            // long along the end.
            if ((max - min) > materialDepth)
            {
                LineEq depthLine;
                // Comparing the two Y values scaled by A chooses from which end, the min end or
                // the max end, the depth is measured.
                if ((primary * refHorzEq.A) < (opp * refHorzEq.A))
                {
                    depthLine = new LineEq(refHorzEq.B, -1.0f * refHorzEq.A, min + materialDepth);
                }
                else
                {
                    depthLine = new LineEq(-1.0f * refHorzEq.B, refHorzEq.A, -1 * (max - materialDepth));
                }
                studPoly = studPoly.ClipTo(depthLine);
            }

            float right = studPoly.Right();
            float left = studPoly.Left();
            // The member is referenced to the vertical line through the middle of the clipped
            // polygon's x range.
            LineEq stretchEquation = new LineEq(1.0f, 0.0f, -0.5f * (left + right));

            // Height and width of the member are the bounding-box sizes of the clipped polygon.
            WallMemberProperties memProps = WallMemberProperties.NewInstance(matSelection, MemberType.AngledEndStud, MemberReduction.None, true, 0.0f,
                OrientationModification.NoChange, studPoly.Top() - studPoly.Bottom(), right - left, WallMemberProductionStyle.Default);
            IWoodWallMember studAssem = WoodWallMemberFactory.NewIMemberInstance(this, stretchEquation, new LineEq(region.BtmSeg),
                                new LineEq(region.TopSeg), studPoly, memProps);

            if (studAssem != null)
            {
                AddEntity(studAssem);
                AddRegion(left, right, region);
            }
        }

        /// <summary>
      /// Creates the ripped stud assembly at the end of a 45 degree wall.  Does not place a member if it would top
      /// or bottom tip a region
      /// </summary>
      /// <param name="region">The region we are working in.</param>
        protected override void CreateRippedStudAssembly(Region2D region)
        {
            // the ripped studs are created starting at the corner
            PlanViewTransformer transform = parentWall.PlanViewTransformer;
            LineSeg endFabSeg = transform.Reverse(parentWall.EndFabricatedSegment);

            if (endFabSeg[0].Y == endFabSeg[1].Y)
                return;

            // Find the outer start of 45 degree wall
            FPoint p1 = (FPoint)transform.Reverse(parentWall.LeftSegment[1]);
            // buildOnPrimary is true only when the wall's primary side equals the side found by
            // this test.
            WallPrimarySide wallSide = ((FPoint)transform.Reverse(parentWall.RightSegment[1])).X > p1.X ?
                    WallPrimarySide.PrimaryLeft : WallPrimarySide.PrimaryRight;
            bool buildOnPrimary = (parentWall.PrimarySide == wallSide);
            // oppSide and primarySide are indices, 0 or 1, into the end segment's two points, and
            // they always differ.
            int oppSide = (wallSide == WallPrimarySide.PrimaryRight) ? 1 : 0;
            int primarySide = 1 - oppSide;
            NonDesignMaterialSelection matSelection = NonDesignMaterialSelection.NewInstance(Props.RippedStudMaterialSelector);
            float materialWidth = CommonWallUtilities.GetMaterialWidth(matSelection.SelectedInstanceMaterial);
            float materialDepth = CommonWallUtilities.GetMaterialDepth(matSelection.SelectedInstanceMaterial);
            // Length is the smaller of the material width and the end's x run. For example, width
            // 3.5 and run 2.0 give 2.0.
            float length = Math.Min(materialWidth, endFabSeg[oppSide].X - endFabSeg[primarySide].X);  // ripped studs shrink to match 45 degree end wall
            // Thickness is capped at the wall thickness.
            float thickness = Math.Min(this.parentWall.Thickness, materialDepth);  // ripped studs shrink to match 2x4

            float xLeft = endFabSeg[primarySide].X;
            float xRight = xLeft + length;

            float yBottom, yTop;
            LineEq refVertEq;
            // The rectangle hangs down from the opposite point's Y, or up from it when that point
            // is lower. The clip line runs between the two end points, with its direction reversed
            // between the two cases.
            if (endFabSeg[oppSide].Y > endFabSeg[primarySide].Y)
            {
                yTop = endFabSeg[oppSide].Y;
                yBottom = yTop - thickness;
                refVertEq = new LineEq(endFabSeg[oppSide], endFabSeg[primarySide]);
            }
            else
            {
                yBottom = endFabSeg[oppSide].Y;
                yTop = yBottom + thickness;
                refVertEq = new LineEq(endFabSeg[primarySide], endFabSeg[oppSide]);
            }

            PolygonN ripPoly = (new PolygonN(new FPoint(xLeft, yBottom),
                        new FPoint(xLeft, yTop), new FPoint(xRight, yTop),
                        new FPoint(xRight, yBottom))).ClipTo(refVertEq);
            // Nothing is built when clipping leaves no polygon.
            if (ripPoly == null)
            {
                return;             // Diag 541
            }
            // Despite its name, this is the vertical line x = midpoint of xLeft and xRight.
            LineEq refHorzEq = new LineEq(1.0f, 0.0f, -0.5f * (xLeft + xRight));

            WallMemberProperties memProps = WallMemberProperties.NewInstance(matSelection, MemberType.RippedEndStud, MemberReduction.None,
                buildOnPrimary, 0.0f, OrientationModification.NoChange, thickness, length, WallMemberProductionStyle.Default);
            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, refHorzEq, new LineEq(region.BtmSeg),
                                new LineEq(region.TopSeg), ripPoly, memProps);

            if (member != null)
            {
                AddEntity(member);
                AddRegion(xLeft, xRight, region);
            }
        }

        protected override void CreateEndStudAssembly(Region2D region, float position, int ply)
        {
            // The room check uses the position before the pad offset is taken off: position 118.5,
            // two plies and stud width 1.5 need XStart at most 115.5.
            if (position - ply * studWidth >= region.XStart)  // no member if no room
            {
                StudAssembly aEnd = new StudAssembly();

                // The cast requires parentWall to be a WoodWall, otherwise InvalidCastException is
                // thrown.
                position -= ((WoodWall)parentWall).PadOffsetAtEnd(WallInputEnd.eRightEnd);
                aEnd.LeftFace = position;
                // Each ply is placed one stud width left of the previous one. From 118.5 with
                // width 1.5, the plies span 117 to 118.5 and then 115.5 to 117.
                for (int i = 1; i <= ply; i++)
                {
                    aEnd.RightFace = aEnd.LeftFace;
                    aEnd.LeftFace = aEnd.RightFace - studWidth;

                    if (CreateOuterStudMember(region, aEnd.LeftFace, aEnd.RightFace, false))
                    {
                        // it is out of order, but this can help CreateRegionMap
                        AddRegion(aEnd.LeftFace, aEnd.RightFace, region);
                    }
                }
            }
        }
        
        /// <summary>
        /// Creates a shared stud if appropriate.  If the end stud assembly is not to touch
        /// a shared stud and adjusts the region to accommodate the space the shared stud
        /// will fit in.
        /// </summary>
        /// <param name="holdsSharedStud">Whether the right end walls hold the shared stud.</param>
        /// <param name="region">The wood wall region.</param>
        /// <param name="position">The starting x position of the stud to generate</param>
        protected override void CreateSharedStud(bool holdsSharedStud, Region2D region, float position)
        {
            if (holdsSharedStud)
            {
                // The shared stud is centred on position. For example, position 100 and width 1.5
                // give 99.25 to 100.75.
                float left = position - 0.5f * studWidth;
                float right = position + 0.5f * studWidth;
                if (left >= region.XStart)  // no member if no room
                {
                    if (CreateOuterStudMember(region, left, right, true))
                    {
                        // it is out of order, but this can help CreateRegionMap
                        _regions.Add(new Region2D(left, region.GetBtmPointAtX(left).Y, region.GetTopPointAtX(left).Y, right,
                            region.BtmEndPt.Y, region.TopEndPt.Y));
                    }
                }
            }
            else
            {
                // Without the shared stud, every member is cleared and only the left half of the
                // stud's space, from left up to position, is reserved as a region.
                bool allStudMembers = true;  // clear all members, other stud still not defined
                ClearMembers(allStudMembers);
                float left = position - 0.5f * studWidth;

                _regions.Add(new Region2D(left, region.GetBtmPointAtX(left).Y, region.GetTopPointAtX(left).Y, position,
                    region.BtmEndPt.Y, region.TopEndPt.Y));
            }
        }

        public override Mask UseEntityMask
        {
            get { return Types.MaskDetail(FamilyType.EndWallStud, WoodWallLineID.WoodWallMemberPlan); }
        }

        /// <summary>
        ///	Return the reference segment (if any) for Plan Checker highlight purposes
        /// </summary>
        public override LineSeg RefSegForPlanCheckerHighlight
        {
            get
            {
                // Without a parent wall, an empty LineSeg is returned.
                IWall wall = this.ParentWall;
                if (wall != null)
                    return wall.RefSegment;
                else
                    return new LineSeg();
            }
        }

        #region Material Drop Down

        /// <summary>
        /// Replaces the material of the selected end stud member
        /// </summary>
        /// <param name="memberType">the type of the specific member to update it's material</param>
        /// <param name="replacementMaterial">the material to replace it with</param>
        // FB 31852 - vaulted gable
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            // Only delegates to the base implementation.
            base.ReplaceMaterial(memberType, replacementMaterial);
        }
        #endregion

        /// <summary>
        /// The display name comes from the localized string table.
        /// </summary>
        public override string EntityTypeName { get { return Strings.Text(Strings.ID.NTEndWallStudAssembly); } }
        #region Serialization

        /// <summary>
        /// Deserialization constructor, used when a serialized EndStuds is restored.
        /// </summary>
        private EndStuds(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
