/*
 * Plans and then builds the framing that fills the space between an opening's rough top and the
 * bottom of its header: optional bottom and top nailers, flush cripples at each side, intermediate
 * cripples in a chosen layout, or a pad when no cripple fits.
 * UpdateFabricationDetailsForFillerAssembly does the planning; it narrows the available regions
 * and returns a FillerAssemblyFabricationInfo. FabricateFillerAssembly then turns that info into
 * members, so planning has to run first and its output is passed in. Planning also writes shared
 * state: the fillerCrippleRegions and extendedFillerCrippleRegions fields,
 * props.FillerCrippleMaterial and the caller's totalOpeningRegions collection. The
 * GetAllOpeningsStartEnd overloads measure the combined extents of a group of openings that share
 * a header.
 */
using System;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Member;
using Daldaren.Geometry;
using Daldaren.Commonwall.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Materials;
using Daldaren.Materials.Businessinterfaces;
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Entity.FabricationHints;
using Daldaren.Shared.DisplayProperties;
using Daldaren.BuildingCode;
using System.Collections.Generic;

namespace Daldaren.Entity
{
	/// <summary>
	/// An Opening in a CommonWall.
	/// </summary>
	public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
	{
		#region Methods

		/// <summary>
		/// Creates members only from the plan in info, in a fixed order: bottom nailer, top nailer,
		/// startmost cripple, endmost cripple, intermediate cripples, then pad. Each part has its
		/// own flag, so an info whose flags are all false creates nothing.
		/// </summary>
		private void FabricateFillerAssembly(FillerAssemblyFabricationInfo info)
		{
			if(info.fillerBtmNailerFabricationInfo.hasNailer)
				FabricateFillerBottomNailer(info.fillerBtmNailerFabricationInfo);
			
			// The top nailer runs from start to end with its top at the planned top. Those ends
			// already reach over the trimmers when RunFillerTopNailerOverJacks was set during
			// planning.
			if(info.fillerTopNailerFabricationInfo.hasNailer)
				CreateHorizontalMembers(this, this, info.fillerTopNailerFabricationInfo.mat,  MemberType.FillerHeaderNailer, MemberReduction.None, info.fillerTopNailerFabricationInfo.start, info.fillerTopNailerFabricationInfo.end, info.fillerTopNailerFabricationInfo.top, 0, true, info.fillerTopNailerFabricationInfo.ply, float.MaxValue);
				
			
			
			// Receives the out value that each CreateMembersBtmToTop call requires.
			float materialStart;

			if (info.fillerStartmostCrippleFabricationInfo.createCripple)
			{
				// The material is resolved again at build time, so with AutoFlatFillerJackStud the
				// member can be turned flat depending on the gap between the header bottom and the
				// cripple bottom.
				info.fillerStartmostCrippleFabricationInfo.mat = GetFillerCrippleMaterial(info.fillerStartmostCrippleFabricationInfo.mat, properties, info.HeaderBottom, info.fillerStartmostCrippleFabricationInfo.bottom);
				
				CreateMembersBtmToTop(info.fillerStartmostCrippleFabricationInfo.mat, MemberType.HeaderFillerCripple, info.fillerStartmostCrippleFabricationInfo.start, info.fillerStartmostCrippleFabricationInfo.ply, info.fillerStartmostCrippleFabricationInfo.bottom, info.fillerStartmostCrippleFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);
			}

			if (info.fillerEndmostCrippleFabricationInfo.createCripple)
			{
				info.fillerEndmostCrippleFabricationInfo.mat = GetFillerCrippleMaterial(info.fillerEndmostCrippleFabricationInfo.mat, properties, info.HeaderBottom, info.fillerStartmostCrippleFabricationInfo.bottom);
				
				CreateMembersBtmToTop(info.fillerEndmostCrippleFabricationInfo.mat, MemberType.HeaderFillerCripple, info.fillerEndmostCrippleFabricationInfo.start, info.fillerEndmostCrippleFabricationInfo.ply, info.fillerEndmostCrippleFabricationInfo.bottom, info.fillerEndmostCrippleFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);
			}

			// Intermediate cripples follow FillerCrippleLayout. A layout not matched by any branch
			// below places no intermediate cripples.
			if (info.fillerCripplesFabricationInfo.createCripples)
			{
				CrippleLayoutEnum layout = Properties.FillerCrippleLayout;

				info.fillerCripplesFabricationInfo.mat = GetFillerCrippleMaterial(info.fillerCripplesFabricationInfo.mat, properties, info.HeaderBottom, info.fillerCripplesFabricationInfo.bottom);
				
				// Both layouts take a first position from FindIntermediateCrippleStartLocation and
				// step by spacing. A position before startMost is skipped, not clamped. The loop
				// stops once a member would pass endMost. Example: startMost 0, endMost 50, width
				// 1.5, spacing 16, first start 14.5 gives end 48.5 and cripples at 14.5, 30.5 and
				// 46.5.
				if (layout == CrippleLayoutEnum.EqualSpaced || layout == CrippleLayoutEnum.SingleAtSupport)
				{
					float start = FindIntermediateCrippleStartLocation(info.fillerCripplesFabricationInfo.startMost, info.fillerCripplesFabricationInfo.endMost, info.fillerCripplesFabricationInfo.spacing, info.fillerCripplesFabricationInfo.width, layout, false);
					float end = info.fillerCripplesFabricationInfo.endMost - info.fillerCripplesFabricationInfo.width;

					while (start < end)
					{
						if (start >= info.fillerCripplesFabricationInfo.startMost)
							CreateMembersBtmToTop(info.fillerCripplesFabricationInfo.mat, MemberType.HeaderFillerCripple, start, info.fillerCripplesFabricationInfo.ply, info.fillerCripplesFabricationInfo.bottom, info.fillerCripplesFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);

						start += info.fillerCripplesFabricationInfo.spacing;
					}
				}
				else if (layout == CrippleLayoutEnum.EqualCenterOut)
				{
					// Center-out positions are used as computed, with no startMost check. The
					// second out value of the helper is discarded.
					float startMost = FindCenterOutCrippleStartLocation(info.fillerCripplesFabricationInfo.startMost, info.fillerCripplesFabricationInfo.endMost, info.fillerCripplesFabricationInfo.width, info.fillerCripplesFabricationInfo.spacing, out _);
					var endMost = info.fillerCripplesFabricationInfo.endMost - info.fillerCripplesFabricationInfo.width;

					while (startMost < endMost)
					{
						CreateMembersBtmToTop(info.fillerCripplesFabricationInfo.mat, MemberType.HeaderFillerCripple, startMost, info.fillerCripplesFabricationInfo.ply, info.fillerCripplesFabricationInfo.bottom, info.fillerCripplesFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);

						startMost += info.fillerCripplesFabricationInfo.spacing;
					}
				}
				else if (layout == CrippleLayoutEnum.EqualLeftAndRight)
				{
					float spacing = info.fillerCripplesFabricationInfo.spacing;
					float end = info.fillerCripplesFabricationInfo.endMost - info.fillerCripplesFabricationInfo.width;

					OpeningAssemblyProperties props = Properties;

					// Filler cripples are aligned to the sill cripple grid only for a door that
					// has a sill laid out EqualLeftAndRight. The spacing must match the sill
					// cripple spacing within tolerance, and the material and plies must match as
					// well.
					bool applySpacing = ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Door &&
							   props.IncludeSill && props.SillCrippleLayout == CrippleLayoutEnum.EqualLeftAndRight &&
							   Math.Abs(GetCrippleSpacing(MemberType.SillCripple) - info.fillerCripplesFabricationInfo.spacing) < Units.ToleranceDistance
							   && DoesFillerAndSillCrippleMaterialMatch(info);

					if (applySpacing)
					{
						// The grid is computed across the intermediate sill cripple area. The
						// spacing it returns can differ from the nominal spacing and is used for
						// all later steps.
						GetIntermediateSillCrippleAreaExtents(out float intermediateSillStart, out float intermediateSillEnd);
						var start =
							 FindEquallySpacedCrippleStartLocation(intermediateSillStart, intermediateSillEnd,
																   info.fillerCripplesFabricationInfo.width,
																   info.fillerCripplesFabricationInfo.spacing,
																   out spacing);
						// Moves the first sill-grid position so it lands near startMost. Example:
						// startMost 0, spacing 16, width 1.5 gives a threshold of 15.25. A start
						// of 20 moves back to 4, and a start of -3 moves forward to 13.
						if ((start - info.fillerCripplesFabricationInfo.startMost) >
							(info.fillerCripplesFabricationInfo.spacing -
							 (0.5f * info.fillerCripplesFabricationInfo.width)))
						{
							start -= spacing;
						}
						else if (start < info.fillerCripplesFabricationInfo.startMost)
						{
							start += spacing;
						}

						// Cripples stop at whichever comes first: the end of the filler region or
						// the end of the sill area.
						var adjustedEnd = Math.Min(end, intermediateSillEnd - info.fillerCripplesFabricationInfo.width);
						while (start < adjustedEnd)
						{
							CreateMembersBtmToTop(info.fillerCripplesFabricationInfo.mat, MemberType.HeaderFillerCripple,
										  start, info.fillerCripplesFabricationInfo.ply, info.fillerCripplesFabricationInfo.bottom,
										  info.fillerCripplesFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);

							start += spacing;
						}

						// After the loop, start holds the first position that was not placed. When
						// the filler region reaches past the sill area, one more cripple is placed
						// there if this gap test exceeds the nominal spacing.
						if (info.fillerCripplesFabricationInfo.endMost > intermediateSillEnd &&
							(info.fillerCripplesFabricationInfo.endMost - start + spacing + info.fillerCripplesFabricationInfo.width) >
							info.fillerCripplesFabricationInfo.spacing)
						{
							CreateMembersBtmToTop(info.fillerCripplesFabricationInfo.mat, MemberType.HeaderFillerCripple,
										 start, info.fillerCripplesFabricationInfo.ply, info.fillerCripplesFabricationInfo.bottom,
										 info.fillerCripplesFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);
						}
					}
					else
					{
						// Without sill alignment, cripples are equally spaced across the whole
						// filler region. The helper may replace spacing with an adjusted value.
						float start = FindEquallySpacedCrippleStartLocation(info.fillerCripplesFabricationInfo.startMost, info.fillerCripplesFabricationInfo.endMost, info.fillerCripplesFabricationInfo.width, info.fillerCripplesFabricationInfo.spacing, out spacing);
						while (start < end)
						{
							CreateMembersBtmToTop(info.fillerCripplesFabricationInfo.mat, MemberType.HeaderFillerCripple, start, info.fillerCripplesFabricationInfo.ply, info.fillerCripplesFabricationInfo.bottom, info.fillerCripplesFabricationInfo.top, 0.0F, 0.0F, out materialStart, 0.0F);

							start += spacing;
						}
					}
				}
			}
			
			if (info.fillerPadFabricationInfo.createPad)
				FabricatePad(info.fillerPadFabricationInfo);
		}

		/// <summary>
		/// Compares the intermediate cripple material contents with the sill cripples, and also the
		/// ply of the intermediate, left flush and right flush cripples. Any mismatch returns
		/// false.
		/// </summary>
		private bool DoesFillerAndSillCrippleMaterialMatch(FillerAssemblyFabricationInfo info)
		{
			return info.fillerCripplesFabricationInfo.mat.SameContents(Properties.SillCrippleMaterial)
				&& info.fillerCripplesFabricationInfo.ply == Properties.SillCripplePly
				&& info.fillerStartmostCrippleFabricationInfo.ply == Properties.LeftFlushSillCripplePly
				&& info.fillerEndmostCrippleFabricationInfo.ply == Properties.RightFlushSillCripplePly;
		}

		/// <summary>
		/// Decides whether filler cripples may rise alongside the header. Header width is the
		/// material width times its ply. This is allowed if the cripple and header are built from
		/// opposite sides and the cripple depth plus header width fits the wall thickness within
		/// tolerance. It is also allowed if ExtendHeaderCripple is set and the header is thinner
		/// than the wall. Example: with a wall of 5.5, a header of two 1.5 plies (3) and a cripple
		/// depth of 2.5, the total of 5.5 fits.
		/// </summary>
		private bool CanExtendFillerAssemblyHeaderCripple(OpeningAssemblyProperties props)
		{
			float header_width = CommonWallUtilities.GetMaterialWidth(props.WallHeaderProperties.HeaderMaterial.SelectedInstanceMaterial);
			header_width *= props.WallHeaderProperties.HeaderMaterial.SelectedMaterialPly;

			float wallDepth = ParentWall.Thickness;
			if (props.FabricateFillerCrippleFromPrimarySide != props.WallHeaderProperties.FabricateHeaderFromPrimarySide)
			{
                if (CommonWallUtilities.GetMaterialDepth(props.FillerCrippleMaterial.SelectedInstanceMaterial) + header_width <= wallDepth + Units.ToleranceDistance)
                {
					//Extend filler crippe header cripple
					return true;
				}
			}
			if (props.ExtendHeaderCripple && (header_width < wallDepth - Units.ToleranceDistance))
			{
				//Extend filler crippe header cripple
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when a nailer or cripple set was planned, and false when only a pad or
		/// nothing was planned. The out info is always built with createFillerAssembly true.
		/// </summary>
		private bool UpdateFabricationDetailsForFillerAssembly(OpeningAssemblyProperties props, float hdrBtm, Region2DCollection fillerHdrRegions, ref Region2DCollection totalOpeningRegions, out FillerAssemblyFabricationInfo fillerAssemblyFabricationInfo)
		{
			bool assemblyFabricated = false;
			// A negative tolerance, so the top nailer still fits when the remaining height equals
			// its width apart from rounding.
			float smallLength = -1 * Units.ToleranceDistance;

			GetOpeningExtents(out float startMost, out float endMost, out float bottom, out _);

			// Regions are clipped to the opening's horizontal extents. If the result is null or
			// empty, every part info stays at its default and nothing is planned.
			var OpeningCrippleRegions = fillerHdrRegions.GetEverythingBetween(startMost, endMost);

			this.fillerCrippleRegions = new Region2DCollection();

			FillerNailerFabricationInfo fillerBtmNailerfab_info = new FillerNailerFabricationInfo();
			FillerNailerFabricationInfo fillerTopNailerfab_info = new FillerNailerFabricationInfo();
			FillerCrippleFabricationInfo fillerStartmostCrippleInfo = new FillerCrippleFabricationInfo();
			FillerCrippleFabricationInfo fillerEndmostCrippleInfo = new FillerCrippleFabricationInfo();
			FillerCripplesFabricationInfo fillerCripplesFabInfo = new FillerCripplesFabricationInfo();
			PadFabricationInfo fillerPadFabInfo = new PadFabricationInfo();

			if (OpeningCrippleRegions != null && OpeningCrippleRegions.Count > 0)
			{
				// curBtm, curTop and curHeight track the vertical space left, and each nailer uses
				// up its width. Example: bottom 80, header bottom 84 and a bottom nailer of 1.5
				// leave curBtm 81.5 and a height of 2.5.
				float curTop = hdrBtm;
				float curBtm = bottom;
				float curHeight = curTop - curBtm;

				//Bottom And Top Nailers (if needed)
				if (props.IncludeFillerBottomNailer)
				{
					float curWidth = props.FillerBottomMultiPlyMaterialMap.MultiPlyMaterialWidth(props.FillerBottomNailerPly);
					float newBtm = curBtm + curWidth;
					fillerBtmNailerfab_info = GetFillerNailerFabricationInfo(props, startMost, endMost, newBtm);
					// Drops the regions that the bottom nailer now occupies.
					OpeningCrippleRegions = OpeningCrippleRegions.GetEverythingAbove(newBtm);
					assemblyFabricated = true;
					curBtm += curWidth;
					curHeight -= curWidth;
				}

				bool topNailerFabricated = false;
				if (props.IncludeFillerTopNailer)
				{
					float width = CommonWallUtilities.GetMaterialWidth(props.FillerTopNailerMaterial.SelectedInstanceMaterial) * props.FillerTopNailerPly;
					if (curHeight - width >= smallLength)
					{
						float start = startMost;
						float end = endMost;
						// Widens the nailer on each side by trimmer ply times trimmer width. A
						// missing trimmer selection falls back to a new wall-member selection.
						if (props.RunFillerTopNailerOverJacks)
						{
							var startmostTrimmer = props.TrimmerMat.Startmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);
							var endmostTrimmer = props.TrimmerMat.Endmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID);

							start -= this.StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(startmostTrimmer.SelectedInstanceMaterial);
							end += this.EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(endmostTrimmer.SelectedInstanceMaterial);
						}

						fillerTopNailerfab_info.hasNailer = true;
						fillerTopNailerfab_info.mat = props.FillerTopNailerMaterial;
						fillerTopNailerfab_info.start = start;
						fillerTopNailerfab_info.end = end;
						fillerTopNailerfab_info.top = curTop;
						fillerTopNailerfab_info.ply = props.FillerTopNailerPly;

						curTop -= width;
						curHeight -= width;
						OpeningCrippleRegions = OpeningCrippleRegions.GetEverythingBelow(curTop);

						assemblyFabricated = true;
						topNailerFabricated = true;
					}
				}

				bool createExtendedFillerCrippleRegion = this.CanExtendFillerAssemblyHeaderCripple(props);

				bool headerCripplesMightBeExtended = false;
				float tempBtm = curBtm;
				// With no top nailer, extension allowed and no header sill, the cripple top is
				// raised to the header top minus any header cap, so cripples run beside the
				// header. tempBtm keeps the bottom for a pad.
				if (!topNailerFabricated && createExtendedFillerCrippleRegion && !props.IncludeHeaderSill)
				{
					curTop = this.HeaderTop;
					if (props.IncludeHeaderCap)
					{
						float cap_depth = props.HeaderCapMaterial.SelectedMaterialPly * CommonWallUtilities.GetMaterialWidth(props.HeaderCapMaterial.SelectedInstanceMaterial);
						curTop -= cap_depth;
					}
					curHeight = curTop - curBtm;
					headerCripplesMightBeExtended = true;
				}

				// Chooses cripples (true) or a pad. The createPad out value is used only in the
				// pad branch.
				bool hasPad = IsCrippleRegionValidForCripplePlacement(startMost, endMost, curBtm, curTop, props.MinimumFillerCrippleLength, out bool createPad);

				if (hasPad)
				{
					// This is written back into props, so later readers of FillerCrippleMaterial
					// see the material that may now be flat.
					props.FillerCrippleMaterial = GetFillerCrippleMaterial(props.FillerCrippleMaterial, props, hdrBtm, curBtm);


					//PLY WIDTHS
					NonDesignMaterialSelection mat = props.FillerCrippleMaterial;
					float fillerCripplesWidth = props.FillerCripplePly * CommonWallUtilities.GetMaterialWidth(mat.SelectedInstanceMaterial);

					//PLY START/END
					int leftMostPly = props.LeftFlushFillerCripplePly;
					int rightMostPly = props.RightFlushFillerCripplePly;
					/***** Filler Cripples which are side flush *****/

					float leftMostWidth = CommonWallUtilities.GetMaterialWidth(mat.SelectedInstanceMaterial) * leftMostPly;
					float rightMostWidth = CommonWallUtilities.GetMaterialWidth(mat.SelectedInstanceMaterial) * rightMostPly;
					// These start as the opening extents and shrink by the flush cripple widths,
					// so that intermediate cripples fit between the flush cripples.
					float oldStartMost_ForCrippleRegion = startMost;
					float oldEndMost_ForCrippleRegion = endMost;

					float leftmostCrippleswidth = props.FillerCripplePly * CommonWallUtilities.GetMaterialDepth(mat.SelectedInstanceMaterial);                    
                    float header_depth = (props.HeaderMaterial.SelectedMaterialPly * CommonWallUtilities.GetMaterialWidth(props.HeaderMaterial.SelectedInstanceMaterial));
                    float left_over = ((ParentWall as ICommonWallStructural).TopPlateMaterial.ActualDepth - leftmostCrippleswidth - header_depth);
                    // A flush cripple is planned only when both flush widths fit inside the
                    // opening. Example: an opening from 0 to 36 with one 1.5 ply on each side
                    // leaves an intermediate region from 1.5 to 34.5.
                    if (leftMostPly > 0 && startMost + leftMostWidth <= (endMost - rightMostWidth))
					{
						fillerStartmostCrippleInfo.createCripple = true;
						fillerStartmostCrippleInfo.mat = mat;
						fillerStartmostCrippleInfo.start = startMost;
						
						fillerStartmostCrippleInfo.ply = leftMostPly;
						fillerStartmostCrippleInfo.bottom = curBtm;
						fillerStartmostCrippleInfo.top = curTop;
						oldStartMost_ForCrippleRegion += leftMostWidth;
					}

					if (rightMostPly > 0 && endMost - rightMostWidth >= startMost + leftMostWidth)
					{
						fillerEndmostCrippleInfo.createCripple = true;
						fillerEndmostCrippleInfo.mat = mat;
						fillerEndmostCrippleInfo.start = endMost - rightMostWidth;
						
						fillerEndmostCrippleInfo.ply = rightMostPly;
						fillerEndmostCrippleInfo.bottom = curBtm;
						fillerEndmostCrippleInfo.top = curTop;
						oldEndMost_ForCrippleRegion -= rightMostWidth;
					}

					float width = oldEndMost_ForCrippleRegion - oldStartMost_ForCrippleRegion;
					// left_over compares the top plate depth with the depth of the cripple plies
					// plus the header depth. Either remaining regions or a non-negative left_over
					// lets planning continue.
					if (OpeningCrippleRegions.Count > 0 || (left_over > -Units.ToleranceDistance))
					{
						if (props.FillerCripplePly > 0 && width > 0)
						{
							float spacing = GetCrippleSpacing(MemberType.HeaderFillerCripple);

							// Keeps a copy of the regions taken before the None layout clipping
							// below.
							this.fillerCrippleRegions = new Region2DCollection(OpeningCrippleRegions);

							// With layout None, no intermediate cripples are planned, and the span
							// between the flush cripples is removed from totalOpeningRegions
							// unless the header is a WoodWallTrussHeader. Other layouts add the
							// regions instead.
							if (props.FillerCrippleLayout == CrippleLayoutEnum.None)
							{
								OpeningCrippleRegions = OpeningCrippleRegions.GetEverythingBetween(oldStartMost_ForCrippleRegion, oldEndMost_ForCrippleRegion);

								if (!(this.Header is WoodWallTrussHeader))
                                {
                                    totalOpeningRegions.Remove(OpeningCrippleRegions);
                                }
                            }
							else
							{
								fillerCripplesFabInfo.createCripples = true;
								fillerCripplesFabInfo.mat = mat;
								fillerCripplesFabInfo.ply = props.FillerCripplePly;
								fillerCripplesFabInfo.bottom = curBtm;
								fillerCripplesFabInfo.top = curTop;
								fillerCripplesFabInfo.spacing =spacing;
								fillerCripplesFabInfo.width = fillerCripplesWidth;
								fillerCripplesFabInfo.startMost = oldStartMost_ForCrippleRegion;
								fillerCripplesFabInfo.endMost = oldEndMost_ForCrippleRegion;

								totalOpeningRegions.Add(OpeningCrippleRegions);
							}
						}
						else
						{
							totalOpeningRegions.Add(OpeningCrippleRegions);
						}
					}
					else
					{
						totalOpeningRegions.Add(OpeningCrippleRegions);
					}

					//Set the header extension fab info
					if (headerCripplesMightBeExtended)
					{
						// The extension region is AvailableRegions limited to the intermediate
						// span and to the raised height between curBtm and curTop.
						extendedFillerCrippleRegions = AvailableRegions.GetEverythingTowardsStart(oldEndMost_ForCrippleRegion).GetEverythingTowardsEnd(oldStartMost_ForCrippleRegion);
						extendedFillerCrippleRegions = extendedFillerCrippleRegions.GetEverythingAbove(curBtm);
						extendedFillerCrippleRegions = extendedFillerCrippleRegions.GetEverythingBelow(curTop);
					}

					//Cripples material fabricated!
					assemblyFabricated = true;
				}
				else if (this.Properties.IncludeHeader && props.FillerCripplePly > 0)
				{
					fillerPadFabInfo.createPad = createPad;
					fillerPadFabInfo.mat = parentWall.Materials.PadMaterialPicker;
					fillerPadFabInfo.startMost = startMost;
					fillerPadFabInfo.endMost = endMost;
					fillerPadFabInfo.bottom = headerCripplesMightBeExtended ? tempBtm : curBtm;
					fillerPadFabInfo.top = curTop;
				}
			}

			// Gathers every part plan, including the defaults for parts that were not planned,
			// with the header bottom and the region collections.
			fillerAssemblyFabricationInfo = new FillerAssemblyFabricationInfo
			{
				createFillerAssembly = true,
				mainHdrProps = props,
				HeaderBottom = hdrBtm,
				regionsToFabricateFillerAssembly = fillerHdrRegions,
				thisOpeningRegions = totalOpeningRegions,
				fillerBtmNailerFabricationInfo = fillerBtmNailerfab_info,
				fillerTopNailerFabricationInfo = fillerTopNailerfab_info,
				fillerStartmostCrippleFabricationInfo = fillerStartmostCrippleInfo,
				fillerEndmostCrippleFabricationInfo = fillerEndmostCrippleInfo,
				fillerCripplesFabricationInfo = fillerCripplesFabInfo,
				fillerPadFabricationInfo = fillerPadFabInfo
			};

			return assemblyFabricated;
		}

		/// <summary>
		/// When AutoFlatFillerJackStud is on, returns a copy that is flat only if the
		/// header-bottom-to-assembly-bottom gap exceeds MinimumGapForAutoFlatFillerJackStud.
		/// Example: 90 minus 86 is 4, which is more than a minimum of 3, so it is flat. Otherwise
		/// it returns mat itself.
		/// </summary>
		private NonDesignMaterialSelection GetFillerCrippleMaterial(NonDesignMaterialSelection mat,
																	OpeningAssemblyProperties props,
																	float headerBottom, float fillerAssemblyBtm)
		{
			if (props.AutoFlatFillerJackStud)
			{
				return mat.Copy_SetFlat(headerBottom - fillerAssemblyBtm > props.MinimumGapForAutoFlatFillerJackStud) as NonDesignMaterialSelection;
			}
			return mat;
		}

		/// <summary>
		/// The reference span comes from the outer king studs of the whole opening group when
		/// headerCripples is true, and from this opening's king studs otherwise.
		/// </summary>
		private float FindIntermediateCrippleStartLocation(float openingStart, float openingEnd, float spacing, float memberWidth, CrippleLayoutEnum layout, bool headerCripples)
		{
			float start, end;
			if (headerCripples)
				this.GetAllOpeningsStartEnd(OpeningStartEndMeasurement.OutsideKing, out start, out end);
			else
				this.GetKingStudExtents(out start, out end);

			float startToUse;
			if (parentWall.StartsAtRightEnd)
			{
				start = openingStart;

				if (layout == CrippleLayoutEnum.SingleAtSupport)
					end = openingEnd;

				// Measures the grid from the end. Example: start 0, end 50, spacing 16 gives a
				// remainder of 2, and with width 1.5 the start is 1.25, centering the member on
				// that mark.
				startToUse = (start + (end - start) % spacing) - memberWidth / 2.0f;
			}
			else
			{
				end = openingEnd;

				if (layout == CrippleLayoutEnum.SingleAtSupport)
					start = openingStart;

				// One spacing past the reference start, centered on the mark. Example: king start
				// -3, spacing 16, width 1.5 gives 12.25. The result can fall before openingStart,
				// and callers skip such positions.
				startToUse = start + spacing - memberWidth / 2.0f;
			}

			return startToUse;
		}

		/// <summary>
		/// Returns the measurements start and end measurements of all openings. The openings need not start the same height. 
		/// </summary>
		private void GetAllOpeningsStartEnd(out OpeningAssembly startmostAssembly, out OpeningAssembly endmostAssembly)
		{
			// Uses header extents, discarding the float bounds and keeping only which assemblies
			// hold them.
			this.GetAllOpeningsStartEnd(OpeningStartEndMeasurement.HeaderExtents, out var start, out var end, out startmostAssembly, out endmostAssembly);
		}

		private void GetAllOpeningsStartEnd(OpeningStartEndMeasurement measurement, out float start, out float end)
		{
			this.GetAllOpeningsStartEnd(measurement, out start, out end, out _, out _);
		}

		/// <summary>
		/// Finds the outer bounds over one shared-header group. If this opening shares a header it
		/// does not own, the group is based on the opening that does own it, or on this opening if
		/// the cast yields null. The group is that opening plus its dependents.
		/// </summary>
		private void GetAllOpeningsStartEnd(OpeningStartEndMeasurement measurement, out float start, out float end, out OpeningAssembly startAssembly, out OpeningAssembly endAssembly)
		{
			OpeningAssembly parentAssembly;
			if (this.ShareHeader && !this.ContainSharedHeader)
			{
				parentAssembly = this.OpeningContainingSharedHeader as OpeningAssembly ?? this;
			}
			else
			{
				parentAssembly = this;
			}

			var assemblies = new OpeningAssembly[] { parentAssembly }.Concat(parentAssembly.DependentOpenings.Cast<OpeningAssembly>());

			// These sentinels make the first assembly set both bounds. Later assemblies replace a
			// bound only when beyond it by more than the tolerance, so near-ties keep the earlier
			// assembly.
			start = float.MaxValue;
			end = float.MinValue;
			startAssembly = parentAssembly;
			endAssembly = parentAssembly;
			foreach (var assembly in assemblies)
			{
				float curStart, curEnd;
				switch (measurement)
				{
					case OpeningStartEndMeasurement.RoughOpening:
					{
						assembly.GetOpeningExtents(out curStart, out curEnd);
						break;
					}
					case OpeningStartEndMeasurement.HeaderExtents:
					{
						assembly.GetHeaderExtents(out curStart, out curEnd);
						break;
					}
					case OpeningStartEndMeasurement.OutsideKing:
					{
						assembly.GetKingStudExtents(out curStart, out curEnd);
						break;
					}
					// Any other measurement value uses the rough-opening extents, the same as
					// RoughOpening.
					default:
					{
						assembly.GetOpeningExtents(out curStart, out curEnd);
						break;
					}
				}
				if (curStart.IsLessThan(start, Units.ToleranceDistance))
				{
					start = curStart;
					startAssembly = assembly;
				}
				if (curEnd.IsGreaterThan(end, Units.ToleranceDistance))
				{
					end = curEnd;
					endAssembly = assembly;
				}
			}
		}
		#endregion
	}
}
