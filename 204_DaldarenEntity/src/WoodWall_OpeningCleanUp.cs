using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Pricing;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.Diagnostics;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.PanelLifting;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.UsageTracking;
using Daldaren.ServiceInterfaces.WallNotching;
using LormeNix.Settings.DisplayProperties;
using Daldaren.StateInterfaces;
using Daldaren.Woodwall.Utilities;
using EntityWoodWall.APOC;
using EntityWoodWall.Framing;
using EntityWoodWall.Sheathing;
using EntityWoodWall.Sheathing.RebatedMemberSubstituter;
using EntityWoodWall.Sheathing.ShearFastenerPropertyGenerators;
using EntityWoodWallUtilities;
using EntityWoodWallUtilities.Cladding.Fastening;
using EntityWoodWallUtilities.Framing.Interference;
using EntityWoodWallUtilities.Framing.Interference.Opening;
using EntityWoodWallUtilities.Framing.Interference.RoundOff;
using EntityWoodWallUtilities.Framing.Interference.Settings;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Settings;
using LormeNix.TrussBase.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, IWoodWall
    {
		#region Properties

		override public LineSegArray RightContactSegments
		{
			get
			{
				LineSegArray segs = base.RightContactSegments;

				// When the left side is primary, the right face is the secondary side. In that
				// case the secondary sheathing only counts as contact when its thickness is above
				// the tolerance.
				if (PrimarySide != WallPrimarySide.Left)
				{
					if (!IsPrimaryMaterialsIsNone)
					{
						segs.Add((ICollection)this.PrimarySheetZoneSegments);
					}
				}
				else
				{
					if (((CommonWallProperties)Properties).SecondarySheathingThickness > Units.ToleranceDistance)
					{
						segs.Add(SecondarySheathingSeg);
					}
				}

				return segs;
			}
		}

		#endregion Properties

		#region Public Method

        /// <summary>
        /// Determines if the given interferencePts are contained in the framing of this wall, i.e. not inside a beam pocket that has no framing above the beam.
        /// </summary>
        /// <param name="interferencePts"></param>
        /// <returns>trues if the the interference is contained by the framing, otherwise false.</returns>
        public override bool ConfirmInterferenceOverlapsFraming(Point3D[] interferencePts)
        {
			var beamPockets = this.GetAllEntitiesOfType(typeof(BeamPocket), false);

			//Remove all beam pockets that are above the header frame;
			for (int i = beamPockets.Count - 1; i >= 0; i--)
			{
				// Pockets with framing above the beam are dropped, because framing still surrounds
				// the interference there.
				if ((beamPockets[i] as BeamPocket).Properties.FrameAboveBeam)
				{
					beamPockets.RemoveAt(i);
				}
			}

			if (beamPockets.Count > 0)
			{
				Region2D interference = GetXZLocalIntersection(new Point3DArray(interferencePts));

				foreach (BeamPocket pocket in beamPockets)
				{
					Region2D bBox = pocket.BeamRegion;
					// The interference is only outside the framing when its bottom is at or above
					// the beam bottom and it lies within the pocket's X range, with tolerance on
					// each side.
					if (interference.YBtm >= bBox.YBtm && 
						interference.XStart > (bBox.XStart - Units.ToleranceDistance) &&
						interference.XEnd <= (bBox.XEnd + Units.ToleranceDistance))
					{
						return false;
					}
				}
			}

			return true;
		}


		#region Opening Assembly Clean Up

		/// <summary>
		/// Ensures that a second opening is not intersecting with an opening which is above it.
		/// </summary>
		private void CleanUpStackOpenings()
		{
			List<IOpeningAssembly> candidateOpenings = new List<IOpeningAssembly>();

			var openings = this.GetAllEntitiesOfType(typeof(IOpeningAssembly), false);
			foreach (IOpeningAssembly opening in openings)
			{
				candidateOpenings.Add(opening);
			}

			// A single opening has nothing stacked to clash with.
			if (candidateOpenings.Count > 1)
			{
				// Sort candidateOpenings in descending order based on top heights.
				// Trimming vertical members needs to be calculated from the openings at the top to openings at the bottom.
				candidateOpenings.Sort(new OpeningComparerDescendingHeight());

				TrimVerticalMembers(candidateOpenings);

				RemoveInterferingMembers(candidateOpenings);
			}
		}



		/// <summary>
		/// Returns a collection of candidateOpenings that interfere with this opening.
		/// </summary>
		/// <param name="candidateOpenings"></param>
		/// <returns></returns>
		private EntityCollection FindInterferingOpenings(OpeningAssembly opening, List<IOpeningAssembly> candidateOpenings)
		{
			EntityCollection interferingOpenings = new EntityCollection();
			foreach (OpeningAssembly candidateOpening in candidateOpenings)
			{
				if (candidateOpening != opening && ConfirmOpeningInterference(candidateOpening, opening))
				{
					interferingOpenings.Add(candidateOpening);
				}
			}

			return interferingOpenings;
		}

		/// <summary>
		/// Trims vertical members with a top height above the opening.
		/// </summary>
		/// <param name="openings"></param>
		private void TrimVerticalMembers(List<IOpeningAssembly> openings)
		{
			float bottomHeight = this.BottomHeightLocal();

			EntityCollection horizontalMembers = GetHorizontalOpeningMembers();

			foreach (OpeningAssembly opening in openings)
			{
				EntityCollection interferingOpenings = FindInterferingOpenings(opening, openings);
				EntityCollection verticalMembers = GetVerticalMembers(opening);

				if (verticalMembers.Count > 0)
				{
					// The height above the opening is calculated from the top of the rough opening height.
					float roughOpeningTopHeight = opening.ContainedRoughOpening.Properties.RoughOpeningTopHeight + bottomHeight;
					float roughOpeningHeight = opening.ContainedRoughOpening.Properties.RoughOpeningHeight;

					EntityCollection aboveOpeningMembers = new EntityCollection();
					EntityCollection belowOpeningMembers = new EntityCollection();

					// Divide horizontal members into members above the top height or below (not directly below) the top height.
					foreach (WoodWallMember member in horizontalMembers)
					{
						IWoodWallComponent parentComponent = member.ParentComponent;
                        bool parentIsOpening = parentComponent is OpeningAssembly;
						OpeningAssembly parentOpening = parentComponent as OpeningAssembly;
						// Members of another opening that is not vertically stacked with this one
						// are ignored. So are members of this opening and of openings that
						// interfere with it.
						bool determinedNotToIntersect = parentIsOpening && (opening.IsVerticallyStacked(parentOpening) == false);

						if ((parentComponent != opening) && 
							(interferingOpenings.Contains(parentComponent) == false) && 
							determinedNotToIntersect == false)
						{
							if (member.Poly.Bottom() >= roughOpeningTopHeight)
							{
								aboveOpeningMembers.Add(member);
							}
							else if (member.Poly.Top() <= roughOpeningTopHeight - roughOpeningHeight)
							{
								belowOpeningMembers.Add(member);
							}
							else 
							{
								if (IsMemberAboveOpening(opening, member))
								{
									aboveOpeningMembers.Add(member);
								}
								else
								{
									belowOpeningMembers.Add(member);
								}
							}
						}
					}

					// Sort based on ascending height.
					aboveOpeningMembers.Sort(new WallMemberComparerAscendingTopHeight());
					//Sort members based on descending top height.
					belowOpeningMembers.Sort(new WallMemberComparerDescendingTopHeight());

					EntityCollection entitiesToDelete = new EntityCollection();

					// Trim vertical members.
					foreach (WoodWallMember vertical in verticalMembers)
					{
						// First trim above the lowest member
						foreach (WoodWallMember aboveMember in aboveOpeningMembers)
						{
							if (InterferenceDetector.Interferes(vertical, aboveMember))
							{
								// Trimming stops at the first above-member that interferes.
								// Because the list is in ascending order, that is the lowest one,
								// so the stud ends under the nearest header above.
								LineEq maxHeight = new LineEq(0, -1, aboveMember.Regions.BottomMostY);
								vertical.TrimToLine(maxHeight, false);
								break;
							}
						}
						// Second trim below the highest member
						foreach (WoodWallMember belowMember in belowOpeningMembers)
						{
							if (InterferenceDetector.Interferes(vertical, belowMember))
							{
								// The list is in descending top order, so the first interfering
								// member is the highest one below, and the stud bottom is raised
								// onto it.
								LineEq maxHeight = new LineEq(0, -1, belowMember.Regions.TopMostY);
								vertical.TrimToLine(maxHeight, true);
								break;
							}
						}
						// A stud trimmed from both sides down to less than the tolerance is
						// deleted. Deletion waits until the loop ends so verticalMembers is not
						// changed while it is being read.
						if (vertical.TopHeight - vertical.BottomHeight < Units.ToleranceDistance)
						{
							entitiesToDelete.Add(vertical);
						}
					}
					foreach (WoodWallMember deleter in entitiesToDelete)
					{
						deleter.Delete();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether an entity is above an opening.
		/// Usually defaults to true for any entity that cannot be determined.
		/// </summary>
		/// <param name="op">The opening the member is trying to intersect.</param>
		/// <param name="mem">The member trying to intersect the opening.</param>
		/// <returns>Whether the member is above the opening as a bool.</returns>
		private bool IsMemberAboveOpening(IOpeningAssembly op, WoodWallMember mem)
		{
			float memOpeningHeight = 0;
			float opHeight = op.ContainedRoughOpening.Properties.RoughOpeningTopHeight;

			if (mem.Parent is IOpeningAssembly)
			{
				memOpeningHeight = (mem.Parent as IOpeningAssembly).ContainedRoughOpening.Properties.RoughOpeningTopHeight;
			}
			else if (mem.Parent is IHeader)
			{
				// Does not interact with the header opening members
				var header = mem.Parent as IHeader;

				if (header.Parent is IOpeningAssembly)
				{
					memOpeningHeight = (header.Parent as IOpeningAssembly).ContainedRoughOpening.Properties.RoughOpeningTopHeight;
				}
				else if (header.Parent is IPortalWoodComponent)
				{
					// For a portal header, the portal's header height stands in for the rough
					// opening top.
					memOpeningHeight = ((IPortalComponent)(header.Parent as IPortalWoodComponent)).Properties.HeaderHeight; 
				}
			}

			// The comparison uses local rough-opening top heights without the wall bottom offset.
			// A member whose parent is neither an opening nor a header keeps 0, so it counts as
			// above only when opHeight is negative.
			return opHeight < memOpeningHeight;
		}

		/// <summary>
		/// Removes interfering horizontal members.
		/// </summary>
		/// <param name="openings"></param>
		private void RemoveInterferingMembers(List<IOpeningAssembly> openings)
		{
			List<IOpeningAssembly> candidates = new List<IOpeningAssembly>(openings);

			EntityCollection deletedMembers = new EntityCollection();

			// Each opening is checked only against the openings after it. The list is sorted
			// highest first, so the lower opening's member is the one marked for deletion.
			while (candidates.Count > 1)
			{
				OpeningAssembly opening = (OpeningAssembly)candidates[0];

				candidates.RemoveAt(0);

				EntityCollection interferingOpenings = FindInterferingOpenings(opening, candidates);

				EntityCollection horizontalMembers = opening.GetAllEntitiesOfType(typeof(WoodWallMember), true);
				foreach (WoodWallMember horizontal in horizontalMembers)
				{
					foreach (OpeningAssembly checkOpening in candidates)
					{
						if (interferingOpenings.Contains(checkOpening) == false && (opening.IsVerticallyStacked(checkOpening) == true))
						{
							EntityCollection compareHorizontalMembers = checkOpening.GetAllEntitiesOfType(typeof(WoodWallMember), true);

							foreach (WoodWallMember compareHorizontal in compareHorizontalMembers)
							{
								// Deletions are only collected here and run after every pair has
								// been checked, so later interference tests still see the members.
								if ((deletedMembers.Contains(compareHorizontal) == false) && (InterferenceDetector.Interferes(compareHorizontal, horizontal)))
								{
									deletedMembers.Add(compareHorizontal);
								}
							}
						}
					}
				}
			}

			foreach (WoodWallMember deleteMember in deletedMembers)
			{
				deleteMember.Delete();
			}
		}


		/// <summary>
		/// Returns a EntityCollection of the vertical members contained in the passed IEntity.
		/// </summary>
		/// <param name="entity">The entity to find if contained any vertical member of.</param>
		/// <returns>Returns a EntityCollection of the vertical members contained in the passed IEntity.</returns>
		public static EntityCollection GetVerticalMembers(IEntityContainer entity)
		{
			EntityCollection members = entity.GetAllEntitiesOfType(typeof(IWoodWallMember), true);
			EntityCollection verticalMembers = new EntityCollection();

			foreach (IWoodWallMember member in members)
			{
				if (member.IsVertical)
				{
					verticalMembers.Add(member);
				}
			}

			return verticalMembers;
		}

		/// <summary>
		/// Returns a EntityCollection of the horizontal members contained in the passed IEntity.
		/// </summary>
		/// <param name="entity">The entity to find if contained any horizontal member of.</param>
		/// <returns>Returns a EntityCollection of the horizontal members contained in the passed IEntity.</returns>
		public static EntityCollection GetHorizontalMembers(IEntityContainer entity)
		{
			EntityCollection members = entity.GetAllEntitiesOfType(typeof(IWoodWallMember), true);
			EntityCollection verticalMembers = new EntityCollection();

			foreach (IWoodWallMember member in members)
			{
				// This keeps non-vertical members, plus vertical members whose type is a header,
				// radius or sill kind. So a header stood on end still counts as horizontal.
				if (!member.IsVertical || !IsVerticalWallMbrType(member.Type))
				{
					verticalMembers.Add(member);
				}
			}

			return verticalMembers;
		}
		
		/// <summary>
		/// Returns a list of horizontal opening members that do not intersect with the opening.
		/// </summary>
		/// <returns></returns>
		public EntityCollection GetHorizontalOpeningMembers()
		{
			EntityCollection horizontalMembers = new EntityCollection();

			EntityCollection openings = this.GetAllEntitiesOfType(typeof(IOpeningAssembly), false).GetAllEntitiesOfType(typeof(IWoodWallMember), true);
			foreach (IWoodWallMember member in openings)
			{
				if (!member.IsVertical || !IsVerticalWallMbrType(member.Type))
				{
					horizontalMembers.Add(member);
				}
			}

			return horizontalMembers;
		}

		/// <summary>
		/// Returns false for header and sill kinds, which are treated as horizontal whatever their
		/// orientation.
		/// </summary>
		private static bool IsVerticalWallMbrType(MemberType type)
        { 			
			switch (type)
            {
				case MemberType.Header:
				case MemberType.Radius:
				case MemberType.Sill:
				case MemberType.RawOpeningSill:
				case MemberType.LowHeader:
					return false;
				default:
					return true;
            }
		}
		#endregion Opening Assembly Cleanup

		/// <summary>
		/// Trench studs, wall members and sill cripples at the ends of studs (alternative to ladder blocking).
		/// </summary>
		private void TrenchMembers()
		{
			bool someMemberTypeHasTrenchedMember = Properties.PlateTrenchingProps.EnableTrenching ||
				Properties.OpeningTrenchingProps.EnableTrenching;

            // The per-opening switches are only consulted when both wall-level switches are off,
            // since either of those already enables the pass.
            if (!someMemberTypeHasTrenchedMember)
            {
				var openings = this.Entities.Filter(false, typeof(OpeningAssembly));
				foreach (OpeningAssembly opening in openings)
				{
					someMemberTypeHasTrenchedMember |= opening.Properties.TrenchingProps.EnableTrenching;
				}
			}

			if (someMemberTypeHasTrenchedMember)
			{
				EntityCollection memData = this.GetAllEntitiesOfType(typeof(IWoodWallMember), true);

				List<TrenchData> trenchData;
				MemberType againstType;
				// For every IWoodWallMember member in this WoodWall.
				foreach (IWoodWallMember mem in memData)
				{
					// Get the parent and check if properties are usermodified to avoid refabrivating.
					if (!(mem.ParentComponent as IWallComponent).UserModified)
					{
						OpeningTrenchingProperties openingTrenchProps = Properties.OpeningTrenchingProps;

						// Check if mbr is an opening and if so, use opening props.
						if (mem.ParentComponent is OpeningAssembly)
						{
							openingTrenchProps = (mem.ParentComponent as OpeningAssembly).Properties.TrenchingProps;
						}
						// Collect information about trenching                
						if (GetMemberTrenchData(mem.Type, Properties.PlateTrenchingProps, openingTrenchProps, out trenchData))
						{
							bool hasTrenchedBot = false;
							bool hasTrenchedTop = false;

							// Loop through trench data to collect the current types.
							foreach (TrenchData trench in trenchData)
							{
								if (trench.AllowTrench)
								{
									if (hasTrenchedBot && hasTrenchedTop)
									{
										// If both bot and top have been trenched there is no use in checking more.
										break;
									}

									// Iterates over all the members and compares with the extracted memberdata.
									foreach (IWoodWallMember checkMem in memData)
									{
										if (hasTrenchedBot && hasTrenchedTop)
										{
											// If both bot and top have been trenched there is no use in checking more.
											break;
										}

										bool isParallel = mem.CenterLine.IsParallel(checkMem.CenterLine);

										if (mem != checkMem && isParallel == false)
										{
											// Netting as the trench type acts as a wildcard and
											// matches any non-parallel touching member.
											if (checkMem.Type == trench.TrenchType || trench.TrenchType == MemberType.Netting)
											{
												if (ArePolysTouching(mem.Poly, checkMem.Poly, mem.CenterLine, checkMem.CenterLine))
												{
													// Extend the bot or top depending on orientation.
													// Only 1 end needed. Checks closest line.
													bool botCheck = checkMem.CenterLine.Distance(mem.Start) < checkMem.CenterLine.Distance(mem.End);

													// Each end is trenched at most once, so a second
													// plate touching the same end is skipped once that
													// end has been extended.
													if (!(botCheck ? hasTrenchedBot : hasTrenchedTop))
													{
														// Checks if the both ends have the same .Fsign on the line equ of the checkMem
														float value1 = checkMem.CenterLine.Evaluate(mem.Start);
														float value2 = checkMem.CenterLine.Evaluate(mem.End);
														float multiplication = value1 * value2;

														// A positive product means both ends of mem lie on
														// the same side of checkMem's center line; a member
														// that crosses the line gives a negative or zero
														// product and is not trenched against it.
														if (multiplication > 0)
														{
															LineSeg checkMemCenterSegment = checkMem.CenterSegment;

															FPoint intersectPoint;
															FPoint leftIntersectionPoint;
															FPoint rightIntersectionPoint;
															bool leftIntersects = mem.LeftLine.Intersect(checkMemCenterSegment, out leftIntersectionPoint);
															bool rightIntersects = mem.RightLine.Intersect(checkMemCenterSegment, out rightIntersectionPoint);
															bool intersects = (leftIntersects && rightIntersects);

															// When only one side line of mem hits the center
															// segment, the hit still counts if it lies more than
															// the tolerance from either end of the segment. A
															// hit at the very end of a plate does not count.
															if (!intersects && (leftIntersects || rightIntersects))
															{
																FPoint closestIntersectingPoint = (leftIntersects) ? leftIntersectionPoint : rightIntersectionPoint;

																intersects = Math.Min(closestIntersectingPoint.Distance(checkMemCenterSegment.StartPoint),
																	closestIntersectingPoint.Distance(checkMemCenterSegment.EndPoint)) > Units.ToleranceDistance;
															}

															if (intersects)
															{
																// The sign is taken at the far end of mem, so the
																// end line is pushed away from that end and into
																// checkMem. Example: with fsign 1 and depth 10, the
																// start line moves 10 in the negative direction,
																// past the plate face.
																float fsign = checkMem.CenterLine.Fsign(botCheck ? mem.End : mem.Start);

																LineEq trenchStart = botCheck ? mem.StartLine1 : mem.EndLine1;
																trenchStart = trenchStart.ParallelDis(-fsign * trench.TrenchDepth);
																if (botCheck)
																{
																	mem.ExtendToLine(trenchStart, HitTestDetail.End.Beginning);
																	hasTrenchedBot = true;
																}
																else
																{
																	mem.ExtendToLine(trenchStart, HitTestDetail.End.End);
																	hasTrenchedTop = true;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		internal static bool ArePolysTouching(PolygonN poly1, PolygonN poly2, LineEq line1, LineEq line2)
		{
			return ArePolysTouching(poly1, poly2, line1, line2, Units.ToleranceDistance);
		}

		// Please Use With Caution
		// This function is currently utilized for orthogonal parallel members typically found in tied chords.
		// Trenches are one use case, but ladder block and Toenail taper are also being explored as potential use cases.
		internal static bool ArePolysTouching(PolygonN poly1, PolygonN poly2, LineEq line1, LineEq line2, float touchTol)
        {
			bool polysAreTouching = false;

			// Side overlap only runs when at least one center line is sloped. When both are
			// horizontal or vertical, the rough intersection test is used. The 0.0025 argument
			// passes through to Overlap unchanged.
			if (IsSlopeNonZeroAndDefined(line1) || IsSlopeNonZeroAndDefined(line2))
			{
				for (int polyIndex1 = 0; polyIndex1 < poly1.NumberOfSides && !polysAreTouching; polyIndex1++)
				{
					LineSeg polySide1 = poly1.Side(polyIndex1);

					for (int polyIndex2 = 0; polyIndex2 < poly2.NumberOfSides && !polysAreTouching; polyIndex2++)
					{
						LineSeg polySide2 = poly2.Side(polyIndex2);

						LineSeg overlap;
						if (polySide1.Overlap(polySide2, touchTol, out overlap, 0.0025f))
						{
							polysAreTouching = true;
						}
					}
				}
			}
			else 
			{
				// The members, are not always orthogonal, so roughly intersects does not account for
				// member slope.  Keeping roughly intersects, until it is fully vetted for the change
				// to polys Overlap.
				polysAreTouching = GlobalGeometry.RoughlyIntersects(poly1, poly2, true, touchTol);
			}

			return polysAreTouching;
		}

		private static bool IsSlopeNonZeroAndDefined(LineEq lineEq)
        {
			return !lineEq.IsHorizontal() && !lineEq.IsVertical();
		}

		private static bool GetMemberTrenchData(MemberType mt, PlateTrenchingProperties ptprops, OpeningTrenchingProperties otprops, out List<TrenchData> trenchData)
		{
			trenchData = new List<TrenchData>();

			if (ptprops.EnableTrenching)
			{
				switch (mt)
				{
					case MemberType.Stud:
						trenchData.Add(new TrenchData(MemberType.TopPlateFlat, ptprops.TopPlateTrenchDepth, ptprops.TrenchStuds));
						trenchData.Add(new TrenchData(MemberType.BottomPlateFlat, ptprops.BotPlateTrenchDepth, ptprops.TrenchStuds));
						break;
					case MemberType.CriticalStud:
					case MemberType.TapedArchStud:
						trenchData.Add(new TrenchData(MemberType.TopPlateFlat, ptprops.TopPlateTrenchDepth, ptprops.TrenchCriticalStuds));
						trenchData.Add(new TrenchData(MemberType.BottomPlateFlat, ptprops.BotPlateTrenchDepth, ptprops.TrenchCriticalStuds));
						break;
					case MemberType.King:
						trenchData.Add(new TrenchData(MemberType.TopPlateFlat, ptprops.TopPlateTrenchDepth, ptprops.TrenchKingStuds));
						trenchData.Add(new TrenchData(MemberType.BottomPlateFlat, ptprops.BotPlateTrenchDepth, ptprops.TrenchKingStuds));
						break;
					case MemberType.Trim:
						trenchData.Add(new TrenchData(MemberType.TopPlateFlat, ptprops.TopPlateTrenchDepth, ptprops.TrenchTrimmerStuds));
						trenchData.Add(new TrenchData(MemberType.BottomPlateFlat, ptprops.BotPlateTrenchDepth, ptprops.TrenchTrimmerStuds));
						break;
					case MemberType.HeaderCripple:
						trenchData.Add(new TrenchData(MemberType.TopPlateFlat, ptprops.TopPlateTrenchDepth, ptprops.TrenchHeaderCripples));
						break;
					case MemberType.SillCripple:
						trenchData.Add(new TrenchData(MemberType.BottomPlateFlat, ptprops.BotPlateTrenchDepth, ptprops.TrenchSillCripples));
						break;
				}
			}
			
			if (otprops.EnableTrenching)
			{
				switch (mt)
				{
					case MemberType.OpeningSupportStud:
					case MemberType.RimboardStud:
					case MemberType.DoubleStud:
					case MemberType.DoubleStudContinuous:
						/* Do nothing, nothing should be trenched by a opening sill or header.
						 * The case was made to return false instead of defaulting to the switch statement
						 * in the ptprops.EnableTrenching block. The ptprops.EnableTrenching block handles
						 * plate drilling, and this could cause unexpected behaviour.
						*/
						return false;
					case MemberType.RawOpeningSill:
						trenchData.Add(new TrenchData(MemberType.Netting, otprops.TrenchDepth, otprops.TrenchSill));
						break;
					case MemberType.Header:
					case MemberType.LowHeader:
						trenchData.Add(new TrenchData(MemberType.Netting, otprops.TrenchDepth, otprops.TrenchHeaderAndHeaderSill));
						break;
					case MemberType.HeaderCripple:
					case MemberType.LowHeaderCripple:
						trenchData.Add(new TrenchData(MemberType.Header, otprops.TrenchHeaderAndHeaderSillDepth, otprops.TrenchIntoHeaderAndHeaderSill));
						trenchData.Add(new TrenchData(MemberType.WindowBlocking, otprops.TrenchBottomNailerDepth, otprops.TrenchIntoBottomNailer));
						trenchData.Add(new TrenchData(MemberType.LowWindowBlocking, otprops.TrenchBottomNailerDepth, otprops.TrenchIntoBottomNailer));
						break;
					case MemberType.SillCripple:
						trenchData.Add(new TrenchData(MemberType.RawOpeningSill, otprops.TrenchSillDepth, otprops.TrenchIntoSill));
						break;
					case MemberType.WindowBlocking:
					case MemberType.LowWindowBlocking:
						trenchData.Add(new TrenchData(MemberType.Netting, otprops.TrenchDepth, otprops.TrenchForBottomNailer));
						break;
				}
			}

			// False means this member type gets no trench entries under the current settings, so
			// the caller skips it.
			return trenchData.Count > 0;
		}

		/// <summary>
		/// Verifies trimmer, studs and plate members when there is thinner sheathing on only one side of wall.
		/// This method trims and balloons the members to be on the correct side of the wall.
		/// </summary>
		private void RebateMembers()
		{
			// Get DisplayPlateInterferenceSettings
			PlateInterferenceSettings interferenceSettings = ((IPropertiesContainer<ICommonJobSettings>)this.ContainingJob).CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;

			// Find all sheet zones
			var entty = Entities.Filter(false, typeof(ISheetZone));
			foreach (ISheetZone sheetZone in entty)
			{
				if (sheetZone.Properties.IsZoneRebated)
				{
					// Rebated wall moves bridging blocks and noggings when toggling design.
					var wmembers = Entities.Filter(true, typeof(WoodWallMember));
					foreach (WoodWallMember member in wmembers)
					{
						if (WallNotchingGenerator.DoesZoneThinMember(member, sheetZone))
						{
							var depth = member.FabricationDepth;
							var width = member.FabricationWidth;
							// Vertical members take depth across the wall and horizontal ones take
							// width.
							var newRebatedWidth = member.Properties.ActualOrientation == MemberOrientation.Vertical ? depth : width; // 90, 19
							// The space left across the wall after the member and the zone. A
							// negative value means the member reaches through the zone and must be
							// thinned.
							var freeSpace = Thickness - newRebatedWidth - sheetZone.Properties.SheetZoneThickness;

							bool newIsPrimary = false;
							var newRebateReduction = 0f;
							// Is both plates and no thickness threshold, or poor hard coding of noggings
							if (member.TouchesPrimarySide && member.TouchesSecondarySide &&
								(freeSpace < -Units.ToleranceDistance || IsSpecialRebateCase(member)))
							{
								newIsPrimary = IsPrimarySideSheetZone(sheetZone);
								newRebateReduction = sheetZone.Properties.SheetZoneThickness;

								// Two special cases where one side should be ignored
								float newDepth;
								float newWidth;
								// The zone thickness comes off the dimension that lies across the
								// wall: depth for vertical members, width for horizontal ones.
								if (member.Properties.ActualOrientation == MemberOrientation.Vertical)
								{
									newDepth = depth - sheetZone.Properties.SheetZoneThickness;
									newWidth = width;
								}
								else
								{
									newDepth = depth;
									newWidth = width - sheetZone.Properties.SheetZoneThickness;
								}

								member.Properties = RebatedMemberSubstituter.GetMemberProperties(member, newDepth, newWidth, interferenceSettings);
							}
                            else if (member.TouchesPrimarySide && !member.TouchesSecondarySide && freeSpace > sheetZone.Properties.SheetZoneThickness)
							{
								
								newIsPrimary = true;
                                if (IsPrimarySideSheetZone(sheetZone))
                                {
									newRebateReduction = sheetZone.Properties.SheetZoneThickness;
								}
                            }
							else if (!member.TouchesPrimarySide && member.TouchesSecondarySide && freeSpace > sheetZone.Properties.SheetZoneThickness)
							{
								newIsPrimary = false;
								if (!IsPrimarySideSheetZone(sheetZone))
								{									
									newRebateReduction = sheetZone.Properties.SheetZoneThickness;
								}
							}
							

							// Members that fit none of the cases above are reset to the secondary
							// side with no reduction.
							member.Properties = WallMemberProperties.NewInstance(member.Properties, newIsPrimary, newRebateReduction);
							member.Refabricate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Special case where only nogging should be rebated.
		/// </summary>
		/// <param name="wallMember"></param>
		/// <returns></returns>
		private bool IsSpecialRebateCase(WoodWallMember wallMember)
		{
			// A thinned window blocking is rebated even when it fits.
			return wallMember.Type == MemberType.WindowBlocking && wallMember.Properties.IsThinned;
			}

		#endregion Private Methods
	}
}
