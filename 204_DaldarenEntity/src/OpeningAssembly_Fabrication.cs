/*
 * Works out, and then builds, the framing above and below an opening in a wood wall.
 * UpdateFabricationDetailsForHeaderCrippleAssembly handles the region collections above the
 * header: it takes off optional bottom and top nailers and then chooses flush end cripples, a
 * field of cripples or pads, packing the result into a HeaderCrippleAssemblyFabricationInfo.
 * UpdateFabricationDetailsForSillCrippleAssembly does the same below the opening for the sill, its
 * cripple nailer and the sill cripples. The two planners also change the class-level region
 * members topCrippleRegions, extendedHeaderCrippleRegions and bottomCrippleRegions as well as the
 * caller's opening regions. FabricateSillCrippleAssembly later turns a prepared sill info into
 * members in the order sill, nailer, cripples, and FabricateSill stacks one sill member per ply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Ply;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared.BuildingCode;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.GraphicObjects;
using Daldaren.Woodwall.Utilities;
using Daldaren.Utilities.Logging;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.OpeningFabrication;

namespace Daldaren.Entity
{
	public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
	{
	  /// <summary>
	  /// Plans the header cripple assembly from two region sets: the regions just above the header
	  /// and a second "extra" set. The height of the band is used up from both ends: a bottom
	  /// nailer raises thisBottom, a top nailer lowers thisTop, and what is left is tested for
	  /// cripples. The ref region sets come back trimmed. totalHdrCrippleRegions is a copy of
	  /// topCrippleRegions after the removals made here. The returned info always has
	  /// createHeaderCrippleAssembly set, even when both region sets are empty.
	  /// </summary>
	  private void UpdateFabricationDetailsForHeaderCrippleAssembly(
			OpeningAssemblyProperties props,
			ref Region2DCollection hdrCrippleRegionsHeader,
			ref Region2DCollection hdrCrippleRegionsExtra,
			Region2DCollection thisOpeningRegions,
			float headerTop,
			out HeaderCrippleAssemblyFabricationInfo headerCrippleAssemblyFabricationInfo,
			out Region2DCollection totalHdrCrippleRegions)
      {
			// Every sub-part starts as a default info, and only the branches below fill one in, so
			// a part that is never reached keeps its default flags (hasNailer, createCripple,
			// createPad false) when handed back.
			HeaderNailerFabricationInfo headerBtmNailerFabricationInfo = new HeaderNailerFabricationInfo();
			HeaderNailerFabricationInfo headerTopNailerFabricationInfo = new HeaderNailerFabricationInfo();
			HeaderCrippleFabricationInfo headerStartmostCrippleFabricationInfo = new HeaderCrippleFabricationInfo();
			HeaderCrippleFabricationInfo headerEndmostCrippleFabricationInfo = new HeaderCrippleFabricationInfo();
			HeaderCrippleFabricationInfo extraStartmostCrippleFabricationInfo = new HeaderCrippleFabricationInfo();
			HeaderCrippleFabricationInfo extraEndmostCrippleFabricationInfo = new HeaderCrippleFabricationInfo();
			HeaderCripplesFabricationInfo headerCripplesFabricationInfo = new HeaderCripplesFabricationInfo();
			PadFabricationInfo headerPadFabricationInfo = new PadFabricationInfo();
			PadFabricationInfo extraPadFabricationInfo = new PadFabricationInfo();

			// The horizontal limits for nailers come from the header regions, or from the extra
			// regions when the header set is empty.
			bool ObscureHdrAreaRegionsIsEmpty = hdrCrippleRegionsHeader.IsEmpty();
			float obscureRegionStart = ObscureHdrAreaRegionsIsEmpty ? hdrCrippleRegionsExtra.StartMostX : hdrCrippleRegionsHeader.StartMostX;
			float obscureRegionEnd = ObscureHdrAreaRegionsIsEmpty ? hdrCrippleRegionsExtra.EndMostX : hdrCrippleRegionsHeader.EndMostX;
			// includeHeader reads this object's Properties and not the props argument; the pad
			// branch further down does the same.
			bool includeHeader = Properties.IncludeHeader;
			bool hasHdrTopNailer = false;
			bool hasHdrBtmNailer = false;
	      // A negative tolerance lets a piece that fills the remaining height exactly, give or
	      // take rounding, still fit: each fit test passes when the free height minus the piece
	      // height is at least -ToleranceDistance.
	      float minOffset = -1f * Units.ToleranceDistance;
	      if( ( hdrCrippleRegionsHeader != null && hdrCrippleRegionsHeader.Count > 0 ) || ( hdrCrippleRegionsExtra != null && hdrCrippleRegionsExtra.Count > 0 ) )
	      {
		      float originalOpeningStartmost, originalOpeningEndmost, originalOpeningBottom, originalOpeningTop;
		      GetOpeningExtents( out originalOpeningStartmost, out originalOpeningEndmost, out originalOpeningBottom, out originalOpeningTop );
		      // crippleBottom is the highest Y of the header regions, which is the top of the
		      // band. The band runs up to it from theBottomEdgeOfHeaderCripple, which is the
		      // header top when a header is included and otherwise the opening's original bottom.
		      float crippleBottom = hdrCrippleRegionsHeader.TopMostY;
		      float theBottomEdgeOfHeaderCripple = includeHeader ? HeaderTop : originalOpeningBottom;
		      // A region whose top start and top end differ in Y beyond tolerance marks the band
		      // as sloped. A sloped band gets no top nailer and goes through the clipping branch
		      // further down.
		      bool isHeaderCrippleSlopedTop = hdrCrippleRegionsHeader.Any( region => region.TopStartPt.Y.IsNotEqual( region.TopEndPt.Y, Units.ToleranceDistance ) );

		      // sofitQuery holds the free height left in the band, and each nailer added is
		      // subtracted from it. Example: a band from 10 to 40 with a nailer 1.5 wide in 2
		      // plies leaves 30 - 3 = 27.
		      float sofitQuery = crippleBottom - theBottomEdgeOfHeaderCripple;
		      float thisBottom = theBottomEdgeOfHeaderCripple;
		      float thisTop = crippleBottom;
		      bool includeHeaderCripple = false;

		      // Bottom of the band before any extension down to HeaderBottom. It is used later as
		      // the header pad's bottom when the cripple is extended.
		      float regionStartForHeader = thisBottom;
		      if( hdrCrippleRegionsHeader != null )
		      {
			      if( props.IncludeHeaderCrippleBottomNailer )
			      {
				      NonDesignMaterialSelection hdrCrippleBottomNailerMaterial = props.HeaderCrippleBottomNailerMaterial;
				      int hdrCrippleBottomNailerPly = props.HeaderCrippleBottomNailerPly;
				      if( hdrCrippleBottomNailerPly > 0 )
				      {
					      // Nailer height is the material width times the ply count, so the nailer
					      // lies flat across the band.
					      float heightToAdd = CommonWallUtilities.GetMaterialWidth( hdrCrippleBottomNailerMaterial.SelectedInstanceMaterial ) * hdrCrippleBottomNailerPly;
				      	// The nailer is added only if it fits in the free height. The band bottom
				      	// then rises by its height, and the slice below is dropped from both
				      	// topCrippleRegions and the header regions.
				      	if( ( sofitQuery - heightToAdd ) >= minOffset )
				      	{
					      	thisBottom += heightToAdd;
					      	headerBtmNailerFabricationInfo.hasNailer = true;
					      	headerBtmNailerFabricationInfo.mat = hdrCrippleBottomNailerMaterial;
					      	headerBtmNailerFabricationInfo.start = obscureRegionStart;
					      	headerBtmNailerFabricationInfo.end = obscureRegionEnd;
					      	headerBtmNailerFabricationInfo.btmOrTop = thisBottom;
					      	headerBtmNailerFabricationInfo.ply = hdrCrippleBottomNailerPly;
					      	// The slice below has to be taken before the next line cuts
					      	// hdrCrippleRegionsHeader down to what lies above the nailer.
					      	topCrippleRegions.Remove( hdrCrippleRegionsHeader.GetEverythingBelow( thisBottom ) );
					      	hdrCrippleRegionsHeader = hdrCrippleRegionsHeader.GetEverythingAbove( thisBottom );
					      	hasHdrBtmNailer = true;
					      	sofitQuery -= heightToAdd;
				      	}
				      }
			      }

				// Stores the band bottom as it stands after any bottom nailer.
				regionStartForHeader = thisBottom;
			      // With no bottom nailer, a header, ExtendHeaderCripple set and no header cap,
			      // the cripple is extended down to the header bottom, raised by the header sill
			      // plies if there is a sill, and the free height is measured again. Example:
			      // HeaderBottom 80, one sill ply 1.5 wide and thisTop 100 give thisBottom 81.5
			      // and sofitQuery 18.5.
			      if( ( !hasHdrBtmNailer ) && includeHeader && props.ExtendHeaderCripple && ( !props.IncludeHeaderCap ) )
			      {
				      thisBottom = HeaderBottom;
				      if( props.IncludeHeaderSill )
				      {
					      thisBottom += ( (MaterialSelectionBase) props.HeaderSillMaterial ).SelectedMaterialPly * CommonWallUtilities.GetMaterialWidth( ( (MaterialSelectionBase) props.HeaderSillMaterial ).SelectedInstanceMaterial );
				      }

				      sofitQuery = thisTop - thisBottom;
				      includeHeaderCripple = true;
			      }

			      // The top nailer height is computed even when no top nailer is wanted; it is
			      // only used when the branch below is taken.
			      float heightToAddForHdrCripple = CommonWallUtilities.GetMaterialWidth( ( (MaterialSelectionBase) props.HeaderCrippleTopNailerMaterial ).SelectedInstanceMaterial ) * props.HeaderCrippleTopNailerPly;
			      // A top nailer is placed only when the band has a flat top, the nailer is
			      // switched on, it fits in the free height and its ply count is not zero. It
			      // spans the obscured regions, or the outside of the king studs when
			      // RunHeaderCrippleTopNailerOverKingStuds is set.
			      if( ( !isHeaderCrippleSlopedTop ) && props.IncludeHeaderCrippleTopNailer && ( ( sofitQuery - heightToAddForHdrCripple ) >= minOffset ) && props.HeaderCrippleTopNailerPly != 0 )
			      {
				      float tnobscureRegionStart = obscureRegionStart;
				      float tnobscureRegionEnd = obscureRegionEnd;
				      if( props.RunHeaderCrippleTopNailerOverKingStuds )
				      {
					      GetAllOpeningsStartEnd( OpeningStartEndMeasurement.OutsideKing, out tnobscureRegionStart, out tnobscureRegionEnd );
				      }

				      headerTopNailerFabricationInfo.hasNailer = true;
				      headerTopNailerFabricationInfo.mat = props.HeaderCrippleTopNailerMaterial;
				      headerTopNailerFabricationInfo.start = tnobscureRegionStart;
				      headerTopNailerFabricationInfo.end = tnobscureRegionEnd;
				      // Stores crippleBottom, the top of the band, whereas the bottom nailer
				      // stores the band bottom after it was raised.
				      headerTopNailerFabricationInfo.btmOrTop = crippleBottom;
				      headerTopNailerFabricationInfo.ply = props.HeaderCrippleTopNailerPly;
				      // Everything above the nailer's lower edge leaves topCrippleRegions, and the
				      // band top then drops by the nailer height, so cripples stop underneath it.
				      topCrippleRegions.Remove( hdrCrippleRegionsHeader.GetEverythingAbove( thisTop - heightToAddForHdrCripple ) );
				      hdrCrippleRegionsHeader = hdrCrippleRegionsHeader.GetEverythingBelow( thisTop );
				      thisTop -= heightToAddForHdrCripple;
				      hasHdrTopNailer = true;
			      }
			      else if( isHeaderCrippleSlopedTop && hdrCrippleRegionsHeader.Count > 1 )
			      {
				      Region2DCollection updatedCrippleRegionsForClipping = new Region2DCollection();
				      foreach( var subRegion in hdrCrippleRegionsHeader.Where( region => region.TopStartPt.Y.IsEqual( region.TopEndPt.Y, Units.ToleranceDistance ) ) )
				      {
					      updatedCrippleRegionsForClipping.Add( subRegion );
				      }

				      if( updatedCrippleRegionsForClipping.Count > 0 )
				      {
					      crippleBottom = updatedCrippleRegionsForClipping.FindLowestTopOfRegions();
					      thisTop = crippleBottom;
					      sofitQuery = crippleBottom - theBottomEdgeOfHeaderCripple;
				      }
			      }
		      }

		      // Horizontal limits for the pads and the cripple layout: the obscured-region limits
		      // when there is a header or a bottom nailer, otherwise the opening's own extents.
		      float regionStartForExtra = includeHeader || hasHdrBtmNailer ? obscureRegionStart : originalOpeningStartmost;
		      float regionEndForExtra = includeHeader || hasHdrBtmNailer ? obscureRegionEnd : originalOpeningEndmost;
		      bool clearSpanHeaderCrippleLength;
		      // The header band is tested across the opening's width against the heights adjusted
		      // by the nailers, and its clear-span result is reused when pads are created. The
		      // extra band is tested on its own bounds, and its clear-span result is thrown away.
		      bool validForPlacementHdrCripple =
			      IsCrippleRegionValidForCripplePlacement(
				      originalOpeningStartmost,
				      originalOpeningEndmost,
				      thisBottom,
				      thisTop,
				      props.MinimumHeaderCrippleLength,
				      out clearSpanHeaderCrippleLength );
		      bool validForPlacementExtraHdrCripple =
			      IsCrippleRegionValidForCripplePlacement(
				      hdrCrippleRegionsExtra.StartMostX,
				      hdrCrippleRegionsExtra.EndMostX,
				      hdrCrippleRegionsExtra.BottomMostY,
				      hdrCrippleRegionsExtra.TopMostY,
				      props.MinimumHeaderCrippleLength,
				      out _ );
		      // Cripples are laid out if either band can take them. widthForAddition starts at the
		      // start limit and widthForSubtract at the end limit, and each moves inward as flush
		      // cripples are placed.
		      if( validForPlacementHdrCripple || validForPlacementExtraHdrCripple )
		      {
			      float crippleSpacing = GetCrippleSpacing( MemberType.HeaderCripple );

			      float widthForAddition = regionStartForExtra;
			      float widthForSubtract = regionEndForExtra;

			      float localWidthForAddition = widthForAddition;
			      float localWidthForSubtract = widthForSubtract;

			      NonDesignMaterialSelection nonDesignHeaderCrippleMaterial = props.HeaderCrippleMaterial;
			      // actualCrippleWidth is the full thickness of a multi-ply cripple, while the
			      // corner offset uses half the width of a single ply.
			      float actualCrippleWidth = props.HeaderCripplePly * CommonWallUtilities.GetMaterialWidth( nonDesignHeaderCrippleMaterial.SelectedInstanceMaterial );
			      float actualHalfCrippleWidth = 0.5f * CommonWallUtilities.GetMaterialWidth( nonDesignHeaderCrippleMaterial.SelectedInstanceMaterial );

			      // An offset flush cripple is moved inward by half a ply width, and that shift
			      // also counts toward the width the cripple takes up.
			      float deltaDueToCorner = props.OffsetLeftFlushHeaderCripple ? actualHalfCrippleWidth : 0f;
			      float deltaDueToCornerEnd = props.OffsetRightFlushHeaderCripple ? actualHalfCrippleWidth : 0f;

			      int flushHeaderCrippleStartmostPly = props.LeftFlushHeaderCripplePly;
			      int flushHeaderCrippleEndmostPly = props.RightFlushHeaderCripplePly;

			      // Example: material 1.5 wide, 2 flush plies, offset on: the startmost flush
			      // cripple takes 3 + 0.75 = 3.75, so the field of cripples starts 3.75 past the
			      // start limit.
			      float additionalWidthDueToFlushStartmost = CommonWallUtilities.GetMaterialWidth( nonDesignHeaderCrippleMaterial.SelectedInstanceMaterial ) * flushHeaderCrippleStartmostPly + deltaDueToCorner;
			      float subtractAmtDueToFlushEndmost = CommonWallUtilities.GetMaterialWidth( nonDesignHeaderCrippleMaterial.SelectedInstanceMaterial ) * flushHeaderCrippleEndmostPly + deltaDueToCornerEnd;

			      // HeaderCripples and PadOrCrippleAssembly
			      if( flushHeaderCrippleStartmostPly > 0 && widthForAddition + additionalWidthDueToFlushStartmost <= widthForSubtract - subtractAmtDueToFlushEndmost )
			      {
				      // A flush cripple is placed only if its ply count is above zero and the
				      // startmost and endmost flush widths fit between the limits without
				      // crossing; the endmost cripple uses the same test.
				      if( validForPlacementHdrCripple )
				      {
					      headerStartmostCrippleFabricationInfo.createCripple = true;
					      headerStartmostCrippleFabricationInfo.mat = nonDesignHeaderCrippleMaterial;
					      headerStartmostCrippleFabricationInfo.start = widthForAddition + deltaDueToCorner;
					      headerStartmostCrippleFabricationInfo.ply = flushHeaderCrippleStartmostPly;
					      headerStartmostCrippleFabricationInfo.bottom = thisBottom;
					      // The cripple's top is the top of the header regions at the start limit,
					      // less the top nailer's height when a top nailer was placed.
					      headerStartmostCrippleFabricationInfo.top = hdrCrippleRegionsHeader.GetTopMostPoint( widthForAddition ).Y;
					      if( hasHdrTopNailer )
					      {
						      float topNailerHeight = CommonWallUtilities.GetMaterialWidth( props.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial ) * props.HeaderCrippleTopNailerPly;
						      headerStartmostCrippleFabricationInfo.top -= topNailerHeight;
					      }
				      }

				      if( validForPlacementExtraHdrCripple )
				      {
					      extraStartmostCrippleFabricationInfo.createCripple = true;
					      extraStartmostCrippleFabricationInfo.mat = nonDesignHeaderCrippleMaterial;
					      extraStartmostCrippleFabricationInfo.start = widthForAddition + deltaDueToCorner;
					      extraStartmostCrippleFabricationInfo.ply = flushHeaderCrippleStartmostPly;
					      // The flush cripple in the extra band gets a bottom from that band but
					      // no top here.
					      extraStartmostCrippleFabricationInfo.bottom = hdrCrippleRegionsExtra.BottomMostY;
				      }

				      // The field of cripples then starts after the startmost flush cripple.
				      localWidthForAddition = widthForAddition + additionalWidthDueToFlushStartmost;
			      }
			      if( flushHeaderCrippleEndmostPly > 0 && widthForSubtract - subtractAmtDueToFlushEndmost >= widthForAddition + additionalWidthDueToFlushStartmost )
			      {
				      if( validForPlacementHdrCripple )
				      {
					      headerEndmostCrippleFabricationInfo.createCripple = true;
					      headerEndmostCrippleFabricationInfo.mat = nonDesignHeaderCrippleMaterial;
					      // The endmost flush cripple's start is its inner edge: the end limit
					      // less its width and any offset.
					      headerEndmostCrippleFabricationInfo.start = widthForSubtract - subtractAmtDueToFlushEndmost;
					      headerEndmostCrippleFabricationInfo.ply = flushHeaderCrippleEndmostPly;
					      headerEndmostCrippleFabricationInfo.bottom = thisBottom;
					      headerEndmostCrippleFabricationInfo.top = hdrCrippleRegionsHeader.GetTopMostPoint( widthForSubtract ).Y;
					      if( hasHdrTopNailer )
					      {
						      float topNailerHeight = CommonWallUtilities.GetMaterialWidth( props.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial ) * props.HeaderCrippleTopNailerPly;
						      headerEndmostCrippleFabricationInfo.top -= topNailerHeight;
					      }
				      }

				      if( validForPlacementExtraHdrCripple )
				      {
					      extraEndmostCrippleFabricationInfo.createCripple = true;
					      extraEndmostCrippleFabricationInfo.mat = nonDesignHeaderCrippleMaterial;
					      extraEndmostCrippleFabricationInfo.start = widthForSubtract - subtractAmtDueToFlushEndmost;
					      extraEndmostCrippleFabricationInfo.ply = flushHeaderCrippleEndmostPly;
					      extraEndmostCrippleFabricationInfo.bottom = hdrCrippleRegionsExtra.BottomMostY;
				      }

				      localWidthForSubtract = widthForSubtract - subtractAmtDueToFlushEndmost;
			      }
			      // With cripple plies and a layout, the field spans the gap between the flush
			      // cripples. Its bottom, and which region sets join the opening regions, depend
			      // on which bands passed the test. thisBottom is used whenever the header band is
			      // valid, so in the nested case the field starts from the header band.
			      if( props.HeaderCripplePly > 0 )
			      {
				      if( props.HeaderCrippleLayout != CrippleLayoutEnum.None )
				      {
					      headerCripplesFabricationInfo.createCripples = true;
					      headerCripplesFabricationInfo.mat = nonDesignHeaderCrippleMaterial;
					      headerCripplesFabricationInfo.ply = props.HeaderCripplePly;
					      headerCripplesFabricationInfo.endMost = localWidthForSubtract;
					      headerCripplesFabricationInfo.startMost = localWidthForAddition;
					      headerCripplesFabricationInfo.width = actualCrippleWidth;
					      headerCripplesFabricationInfo.spacing = crippleSpacing;

					      // case of nested cripples region
					      if( validForPlacementHdrCripple && validForPlacementExtraHdrCripple )
					      {
						      headerCripplesFabricationInfo.bottom = thisBottom;
						      thisOpeningRegions.Add( hdrCrippleRegionsHeader );
						      thisOpeningRegions.Add( hdrCrippleRegionsExtra );
					      }
					      else if( validForPlacementHdrCripple )
					      // case of standard height cripples
					      {
						      headerCripplesFabricationInfo.bottom = thisBottom;
						      thisOpeningRegions.Add( hdrCrippleRegionsHeader );
					      }
					      else
					      // case of shorter cripples
					      {
						      // This branch is reached only when the extra band alone is valid,
						      // because the enclosing block needs at least one valid band.
						      headerCripplesFabricationInfo.bottom = hdrCrippleRegionsExtra.BottomMostY;
						      thisOpeningRegions.Add( hdrCrippleRegionsExtra );
					      }
				      }
				      else
				      {
					      // With a layout of None, both region sets are narrowed to the gap
					      // between the flush cripples and those spans are taken out of the
					      // opening regions. The ref parameters hand the narrowed sets back.
					      hdrCrippleRegionsHeader = hdrCrippleRegionsHeader.GetEverythingBetween( localWidthForAddition, localWidthForSubtract );
					      thisOpeningRegions.Remove( hdrCrippleRegionsHeader );

					      hdrCrippleRegionsExtra = hdrCrippleRegionsExtra.GetEverythingBetween( localWidthForAddition, localWidthForSubtract );
					      thisOpeningRegions.Remove( hdrCrippleRegionsExtra );
				      }

				      // For an extended header cripple, the wall's available regions between the
				      // flush cripples and above the band bottom become
				      // extendedHeaderCrippleRegions, capped at the band top when there is a top
				      // nailer.
				      if( includeHeaderCripple )
				      {
					      extendedHeaderCrippleRegions = this.AvailableRegions.GetEverythingTowardsStart( localWidthForSubtract ).GetEverythingTowardsEnd( localWidthForAddition );
					      extendedHeaderCrippleRegions = extendedHeaderCrippleRegions.GetEverythingAbove( thisBottom );
					      if( hasHdrTopNailer )
					      {
						      extendedHeaderCrippleRegions = extendedHeaderCrippleRegions.GetEverythingBelow( thisTop );
					      }
				      }
			      }
			      else
			      {
				      // With no cripple plies, each valid band is simply added to the opening
				      // regions.
				      if( validForPlacementHdrCripple )
				      {
					      thisOpeningRegions.Add( hdrCrippleRegionsHeader );
				      }

				      if( validForPlacementExtraHdrCripple )
				      {
					      thisOpeningRegions.Add( hdrCrippleRegionsExtra );
				      }
			      }
		      }

		      // Pads fill a band that failed the placement test, but only with a header and a flat
		      // top. Both pads take createPad from the header band's clear-span result.
		      if( props.HeaderCripplePly > 0 )
		      {
			      if( !validForPlacementExtraHdrCripple || !validForPlacementHdrCripple )
			      {
				      if( !isHeaderCrippleSlopedTop && Properties.IncludeHeader )
				      {
					      if( !validForPlacementHdrCripple )
					      {
						      headerPadFabricationInfo.createPad = clearSpanHeaderCrippleLength;
						      headerPadFabricationInfo.mat = this.parentWall.Materials.PadMaterialPicker;
						      headerPadFabricationInfo.startMost = regionStartForExtra;
						      headerPadFabricationInfo.endMost = regionEndForExtra;
						      // When the cripple was extended to HeaderBottom, the header pad
						      // starts from the bottom recorded before that extension.
						      headerPadFabricationInfo.bottom = includeHeaderCripple ? regionStartForHeader : thisBottom;
						      headerPadFabricationInfo.top = thisTop;
						      thisOpeningRegions.Add( hdrCrippleRegionsHeader );
						      topCrippleRegions.Remove( hdrCrippleRegionsHeader );
					      }

					      if( !validForPlacementExtraHdrCripple )
					      {
						      extraPadFabricationInfo.createPad = clearSpanHeaderCrippleLength;
						      extraPadFabricationInfo.mat = this.parentWall.Materials.PadMaterialPicker;
						      extraPadFabricationInfo.startMost = regionStartForExtra;
						      extraPadFabricationInfo.endMost = regionEndForExtra;
						      extraPadFabricationInfo.bottom = hdrCrippleRegionsExtra.BottomMostY;
						      extraPadFabricationInfo.top = hdrCrippleRegionsExtra.TopMostY;
						      thisOpeningRegions.Add( hdrCrippleRegionsExtra );
						      topCrippleRegions.Remove( hdrCrippleRegionsExtra );
					      }
				      }
			      }
		      }
		      // When another opening sits above, the part of the header regions above that
		      // opening's computed height and within its extents is taken out of the opening
		      // regions. Example: wall bottom 0 and an upper rough opening with top height 120 and
		      // height 40 give 80.
		      OpeningAssembly openingAssemblyAbove = this.FindOpeningAbove();
		      if( openingAssemblyAbove != null )
		      {
			      float wallBottomHeight;
			      // A missing wall or missing wall properties fall back to a bottom height of
			      // zero.
			      if( this.parentWall == null || this.parentWall.Properties == null )
				      wallBottomHeight = 0;
			      else
				      wallBottomHeight = ( (CommonWallProperties) this.parentWall.Properties ).BottomHeight;

			      float openingAssemblyAbove_StartMostX, openingAssemblyAbove_EndMostX;
			      openingAssemblyAbove.GetOpeningExtents( out openingAssemblyAbove_StartMostX, out openingAssemblyAbove_EndMostX );
			      float actualHeaderTopAbove = (wallBottomHeight + openingAssemblyAbove.ContainedRoughOpening.Properties.RoughOpeningTopHeight) -
			                                   openingAssemblyAbove.ContainedRoughOpening.Properties.RoughOpeningHeight;
			      Region2DCollection unobscuredPortionOfHeaderCripple = hdrCrippleRegionsHeader.GetEverythingAbove( actualHeaderTopAbove ).GetEverythingBetween( openingAssemblyAbove_StartMostX, openingAssemblyAbove_EndMostX );
			      thisOpeningRegions.Remove( unobscuredPortionOfHeaderCripple );
		      }
	      }

	      // The info is built outside the region check, so it is returned even when both region
	      // sets are empty. It carries the ref regions, trimmed or not, and every sub-info.
	      headerCrippleAssemblyFabricationInfo = new HeaderCrippleAssemblyFabricationInfo();
	      headerCrippleAssemblyFabricationInfo.createHeaderCrippleAssembly = true;
	      headerCrippleAssemblyFabricationInfo.mainHdrProps = props;
	      headerCrippleAssemblyFabricationInfo.regionsToFabricateHdrCrippleAssemblyHeader = hdrCrippleRegionsHeader;
	      headerCrippleAssemblyFabricationInfo.regionsToFabricateHdrCrippleAssemblyExtra = hdrCrippleRegionsExtra;
	      headerCrippleAssemblyFabricationInfo.thisOpeningRegions = thisOpeningRegions;
			headerCrippleAssemblyFabricationInfo.headerTop = headerTop;
			headerCrippleAssemblyFabricationInfo.hasHdrTopNailer = hasHdrTopNailer;
			headerCrippleAssemblyFabricationInfo.hasHdrBtmNailer = hasHdrBtmNailer;
			headerCrippleAssemblyFabricationInfo.headerBtmNailerFabricationInfo = headerBtmNailerFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.headerTopNailerFabricationInfo = headerTopNailerFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.headerStartmostCrippleFabricationInfo = headerStartmostCrippleFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.headerEndmostCrippleFabricationInfo = headerEndmostCrippleFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.headerCripplesFabricationInfo = headerCripplesFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.headerPadFabricationInfo = headerPadFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.extraStartmostCrippleFabricationInfo = extraStartmostCrippleFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.extraEndmostCrippleFabricationInfo = extraEndmostCrippleFabricationInfo;
	      headerCrippleAssemblyFabricationInfo.extraPadFabricationInfo = extraPadFabricationInfo;
	      // Returns a new collection built from topCrippleRegions after the removals made in this
	      // method.
	      totalHdrCrippleRegions = new Region2DCollection( topCrippleRegions );
      }

	/// <summary>
	/// Stacks the sill plies through CreateWindowSillMember, each ply starting from the top the
	/// previous one reported. Each ply's material comes from the multi-ply map by ply number,
	/// counting from 1. Only the first ply gets the XSlope reduction, and only when bevelSill is
	/// set.
	/// </summary>
	private void FabricateSill( SillFabricationInfo sillFabricationInfo, float sillSlopeAngle )
	{
		float currentSillTop = sillFabricationInfo.sillTop;
		for( int ply = 1; ply <= sillFabricationInfo.sillPly; ply++ )
		{
			MemberReduction reductionCode = MemberReduction.None;
			if( ( ply == 1 ) && sillFabricationInfo.bevelSill )
			{
				reductionCode = MemberReduction.XSlope;
			}

			MaterialSelectionBase material = sillFabricationInfo.SillMultiPlyMaterialMap.GetPlyMaterial( ply );
         float nextSillTop;
         CreateWindowSillMember( this, sillFabricationInfo, material, reductionCode, currentSillTop, 1, sillSlopeAngle, out nextSillTop );
         currentSillTop = nextSillTop;
		}
	}

	/// <summary>
	/// Builds members from a prepared sill cripple assembly info in the order sill, nailer,
	/// cripples. The sill angle stays zero unless a sill is built and SlopeSill is set, and that
	/// same angle goes to the cripples. Cripples therefore only see a slope when the sill itself is
	/// built.
	/// </summary>
	private void FabricateSillCrippleAssembly( SillCrippleAssemblyFabricationInfo info )
	{
		SillFabricationInfo sillFabricationInfo = info.sillFabricationInfo;
		SillNailerFabricationInfo nailerFabricationInfo = info.nailerFabricationInfo;
		BottomCripplesFabricationInfo cripplesFabricationInfo = info.cripplesFabricationInfo;
		float sillSlopeAngle = 0;

		if( sillFabricationInfo.hasWindowSill )
		{
			if( this.Properties.SlopeSill )
			{
				sillSlopeAngle = this.Properties.SillAngle;
			}

			FabricateSill( sillFabricationInfo, sillSlopeAngle );
		}

		if( nailerFabricationInfo.hasNailer )
		{
			// The nailer is a horizontal member from startNailer to endNailer at btmForNailer,
			// with the planned ply count.
			CreateHorizontalMembers(
				this, this, nailerFabricationInfo.nailerMat, MemberType.Nailer, MemberReduction.None,
				nailerFabricationInfo.startNailer, nailerFabricationInfo.endNailer, nailerFabricationInfo.btmForNailer,
				0, true, nailerFabricationInfo.ply );
		}

		if( cripplesFabricationInfo.createCripples )
		{
			FabricateSillCripples( info.mainHdrProps,
			                       cripplesFabricationInfo.btmCrippleRegions,
			                       cripplesFabricationInfo.isRake,
			                       info.thisOpeningRegions,
			                       sillSlopeAngle );
		}
	}

	/// <summary>
	/// Height the sill takes up: the full multi-ply width for SillPly, divided by the cosine of the
	/// angle when the sill slopes. Example: width 3 at 0.5 rad gives about 3.42. A zero angle and
	/// an angle near a right angle skip the division; at a right angle the cosine would be zero.
	/// </summary>
	private float GetSillVerticalAdjustment
	{
		get
		{
			float adjustment = this.Properties.SillMultiPlyMaterialMap.MultiPlyMaterialWidth( this.Properties.SillPly );

			if( this.Properties.SlopeSill &&
			    ( Math.Abs( this.Properties.SillAngle ) > 0f ) &&
			    ( Math.Abs( this.Properties.SillAngle - Math.PI / 2 ) > Shared.Units.ToleranceAngle ) )
			{
				adjustment /= (float) Math.Cos( this.Properties.SillAngle );
			}

			return adjustment;
		}
	}


	/// <summary>
	/// Plans the sill, the sill cripple nailer and the sill cripples under the opening. It finds
	/// the opening's extents, takes the regions below the opening top between its sides, then uses
	/// up height from the top for the sill and from the bottom for the nailer, and tests what is
	/// left for cripples. As a side effect it sets bottomCrippleRegions, or sets it to null when
	/// there is no sill or no rough opening.
	/// </summary>
	private void UpdateFabricationDetailsForSillCrippleAssembly(
		OpeningAssemblyProperties props,
		ref Region2DCollection totalOpeningRegions,
		float providedForOffset,
		out SillCrippleAssemblyFabricationInfo sillCrippleAssemblyFabricationInfo )
	{
		SillFabricationInfo sillFabricationInfo = new SillFabricationInfo();
		SillNailerFabricationInfo nailerFabricationInfo = new SillNailerFabricationInfo();
		BottomCripplesFabricationInfo cripplesFabricationInfo = new BottomCripplesFabricationInfo();

		float minOffset = -1f * Units.ToleranceDistance;
		
		// regular opening & beyond any adjustments for rough opening offsets
		if( props.IncludeSill && this.ContainedRoughOpening.Properties.Type != RoughOpeningProperties.OpeningType.NoRoughOpening )
		{
			float discoveredStartMost, discoveredEndMost, discoveredBottom, discoveredTop;
			bool discoveredTrimmerOnLeft, discoveredTrimmerOnRight;
			// A combination opening takes its bounds from the absolute opening hole polygon and
			// has a trimmer on one side only, chosen by IsComboWindowLocOnLeft.
			if( this.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Combination )
			{
				// combo window
				PolygonN ignoreOpeningHole, ignoreRoughOpeningHole, absoluteOpeningHole;
				this.ContainedRoughOpening.CalcAbsoluteOpeningHolePolygon( parentWall as CommonWall, out ignoreOpeningHole, out ignoreRoughOpeningHole, out absoluteOpeningHole, false );
				absoluteOpeningHole.CalcBounds( out discoveredStartMost, out discoveredEndMost, out discoveredTop, out discoveredBottom );

				bool isComboWindowLocOnLeft = IsComboWindowLocOnLeft;
				discoveredTrimmerOnLeft = isComboWindowLocOnLeft;
				discoveredTrimmerOnRight = !isComboWindowLocOnLeft;
			}
			else
			{
				// regular opening
				GetOpeningExtents( out discoveredStartMost, out discoveredEndMost, out discoveredBottom, out discoveredTop );
				discoveredTrimmerOnLeft = true;
				discoveredTrimmerOnRight = true;
			}

			// providedForOffset moves the opening vertically before any regions are looked up.
			discoveredBottom += providedForOffset;
			discoveredTop += providedForOffset;

			// The regions below the opening top and between its sides make up the space under the
			// opening.
			Region2DCollection belowRegions = totalOpeningRegions.GetEverythingBelow( discoveredTop ).GetEverythingBetween( discoveredStartMost, discoveredEndMost );

			if( belowRegions != null && belowRegions.Count > 0 )
			{
				// From here on discoveredBottom holds the upper limit of that space (the lowest
				// region top) and discoveredTop holds its lower limit (the lowest region bottom),
				// so the free height is discoveredBottom minus discoveredTop.
				discoveredBottom = belowRegions.FindLowestTopOfRegions();
				discoveredTop = belowRegions.BottomMostY;
				// The space counts as raked when its regions do not share one bottom height, that
				// is when the lowest and the highest bottom differ beyond tolerance. A raked space
				// gets no nailer.
				bool isRakedHeader = Math.Abs( discoveredTop - belowRegions.FindHighestBottomOfRegions() ) > Units.ToleranceDistance;
				float sofitQuery = discoveredBottom - discoveredTop;
				// A missing trimmer material falls back to a new default wall-member selection, so
				// a width can still be read.
				NonDesignMaterialSelection nonDesignStartmostMaterial = ( props.TrimmerMat.Startmost != null ) ?
					props.TrimmerMat.Startmost : NonDesignMaterialSelection.NewInstance( MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID );
				NonDesignMaterialSelection nonDesignEndmostMaterial = ( props.TrimmerMat.Endmost != null ) ?
					props.TrimmerMat.Endmost : NonDesignMaterialSelection.NewInstance( MaterialApplicationCategory.WallMembers, this.FacilityAccessor.FacilityID );

				// discoveredStartmost and discoveredEndmost, with a lower-case m, are the outer
				// faces of all trimmer plies; discoveredStartMost and discoveredEndMost are the
				// sides of the opening.
				float discoveredStartmost = discoveredStartMost -
				                          this.StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth( nonDesignStartmostMaterial.SelectedInstanceMaterial );
				
				float discoveredEndmost = discoveredEndMost +
				                        this.EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth( nonDesignEndmostMaterial.SelectedInstanceMaterial );

				float sillStartmost = discoveredStartMost;
				float sillEndmost = discoveredEndMost;
				
				// The sill is placed only if its height fits. RunSillThroughJacks then decides how
				// far it runs: Both extends it to the outer trimmer faces and OneOfOne by at most
				// one trimmer ply, on each side that has a trimmer. Example: 2 trimmer plies 1.5
				// wide give 3 for Both and 1.5 for OneOfOne.
				float verticalAdjustment = GetSillVerticalAdjustment;

				if( ( sofitQuery - verticalAdjustment ) >= minOffset )
				{
					if( props.RunSillThroughJacks == RunSillThroughJacksEnum.Both )
					{
						if( discoveredTrimmerOnLeft )
						{
							sillStartmost = discoveredStartmost;
						}

						if( discoveredTrimmerOnRight )
						{
							sillEndmost = discoveredEndmost;
						}
					}
					else if( props.RunSillThroughJacks == RunSillThroughJacksEnum.OneOfOne )
					{
						if( discoveredTrimmerOnLeft )
						{
							sillStartmost = discoveredStartMost -
							              Math.Min( this.StartmostTrimmerPly, 1 ) * CommonWallUtilities.GetMaterialWidth( nonDesignStartmostMaterial.SelectedInstanceMaterial );
						}
			
						if( discoveredTrimmerOnRight )
						{
							sillEndmost = discoveredEndMost +
							            Math.Min( this.EndmostTrimmerPly, 1 ) * CommonWallUtilities.GetMaterialWidth( nonDesignEndmostMaterial.SelectedInstanceMaterial );
						}
					}

					// The sill's top sits at the upper limit. The upper limit then drops by the
					// sill height, and the regions above it are cut off.
					sillFabricationInfo = GetSillFabricationInfo( props, sillStartmost, sillEndmost, discoveredBottom );
					sofitQuery -= verticalAdjustment;
					discoveredBottom -= verticalAdjustment;

					belowRegions = belowRegions.GetEverythingBelow( discoveredBottom );
				}

				// The nailer sits at the bottom of the space, in a non-raked space only, if it
				// fits in the height left after the sill. It may run under the jacks out to the
				// outer trimmer faces. The lower limit rises by its height, and the regions below
				// are cut off.
				if( props.CreateSillCrippleNailer && ( !isRakedHeader ) )
				{
					NonDesignMaterialSelection nonDesignSillCrippleNailerMaterial = props.SillCrippleNailerMaterial;
					float nailerVertAdjustment = CommonWallUtilities.GetMaterialWidth( nonDesignSillCrippleNailerMaterial.SelectedInstanceMaterial ) * props.SillCrippleNailerPly;
					float nailerStartmostLoc = discoveredStartMost;
					float nailerEndmostLoc = discoveredEndMost;
					if( ( sofitQuery - nailerVertAdjustment ) >= minOffset )
					{
						if( props.RunSillCrippleNailerUnderJacks )
						{
							if( discoveredTrimmerOnLeft )
							{
								nailerStartmostLoc = discoveredStartmost;
							}

							if( discoveredTrimmerOnRight )
							{
								nailerEndmostLoc = discoveredEndmost;
							}
						}
						discoveredTop += nailerVertAdjustment;

						nailerFabricationInfo.hasNailer = true;
						nailerFabricationInfo.nailerMat = nonDesignSillCrippleNailerMaterial;
						nailerFabricationInfo.startNailer = nailerStartmostLoc;
						nailerFabricationInfo.endNailer = nailerEndmostLoc;
						// btmForNailer receives the raised lower limit, which is the nailer's top
						// edge.
						nailerFabricationInfo.btmForNailer = discoveredTop;
						nailerFabricationInfo.ply = props.SillCrippleNailerPly;

						sofitQuery -= nailerVertAdjustment;
						belowRegions = belowRegions.GetEverythingAbove( discoveredTop );
					}
				}

				// Cripples are tested between the sides of the opening, from the lower limit up to
				// the upper limit left after the sill and nailer. The clear-span result is not
				// used here.
				bool clearSpanSillCrippleLength;
				bool validForPlacement =
					IsCrippleRegionValidForCripplePlacement(
						discoveredStartMost, discoveredEndMost,
						discoveredTop, discoveredBottom,
						props.MinimumSillCrippleLength,
						out clearSpanSillCrippleLength );

				if( validForPlacement )
				{
					cripplesFabricationInfo.createCripples = true;
					cripplesFabricationInfo.btmCrippleRegions = belowRegions;
					cripplesFabricationInfo.isRake = isRakedHeader;
					// Valid cripple regions also update the caller's total opening regions through
					// the ref parameter.
					UpdateTotalRegionsFromSillCrippleRegions( props, belowRegions, ref totalOpeningRegions );
				}

			}

			// bottomCrippleRegions copies belowRegions, including the cuts made for the sill and
			// the nailer.
			bottomCrippleRegions = new Region2DCollection( belowRegions );
			// The info carries the sides of the opening and every sub-info; a sub-info left at its
			// defaults means that part is not built.
			sillCrippleAssemblyFabricationInfo = new SillCrippleAssemblyFabricationInfo();
			sillCrippleAssemblyFabricationInfo.mainHdrProps = props;
			sillCrippleAssemblyFabricationInfo.thisOpeningRegions = totalOpeningRegions;
			sillCrippleAssemblyFabricationInfo.start = discoveredStartMost;
			sillCrippleAssemblyFabricationInfo.end = discoveredEndMost;
			sillCrippleAssemblyFabricationInfo.sillFabricationInfo = sillFabricationInfo;
			sillCrippleAssemblyFabricationInfo.nailerFabricationInfo = nailerFabricationInfo;
			sillCrippleAssemblyFabricationInfo.cripplesFabricationInfo = cripplesFabricationInfo;
		}
		else
		{
			bottomCrippleRegions = null;
			sillCrippleAssemblyFabricationInfo = new SillCrippleAssemblyFabricationInfo();
		}
	}

	/// <summary>
	/// Packs the sill settings into a SillFabricationInfo marked hasWindowSill, with a new
	/// multi-ply map made from the one in props and with the given start, end and top.
	/// </summary>
	SillFabricationInfo GetSillFabricationInfo( OpeningAssemblyProperties props, float startSill, float endSill, float top )
	{
		SillFabricationInfo sillFabricationInfo = new SillFabricationInfo
			{
				hasWindowSill = true,
				sillProjectionPrimarySide = props.SillProjectionPrimarySide,
				SillMultiPlyMaterialMap = new MultiPlyMaterialMap( props.SillMultiPlyMaterialMap ),
				startSill = startSill,
				endSill = endSill,
				sillTop = top,
				sillPly = props.SillPly,
				bevelSill = props.BevelSill
			};

		return sillFabricationInfo;
	}

	/// <summary>
	/// Packs a filler bottom nailer the same way, marked hasNailer, with its top set to
	/// bottomNailerTop and a new map made from the filler map in props.
	/// </summary>
	FillerNailerFabricationInfo GetFillerNailerFabricationInfo( OpeningAssemblyProperties props, float start, float end, float bottomNailerTop )
	{
		FillerNailerFabricationInfo fillerNailerFabricationInfo = new FillerNailerFabricationInfo
			{
				hasNailer = true,
				materialProjectionPrimarySide = props.FillerBottomProjectionPrimarySide,
				FillerNailerMultiPlyMaterialMap = new MultiPlyMaterialMap( props.FillerBottomMultiPlyMaterialMap ),
				start = start,
				end = end,
				top = bottomNailerTop,
				ply = props.FillerBottomNailerPly
			};

		return fillerNailerFabricationInfo;
	}

	/// <summary>
	/// Returns a copy of the sill cripple regions without up to two horizontal strips. When a sill
	/// is included, the first region whose bottom lies one sill height below the top of the set is
	/// removed; when a sill cripple nailer is made, the first region whose top lies one nailer
	/// height above the set's bottom is removed. Example: set top 50 and sill height 3 remove a
	/// region with bottom 47. Each loop ends right after its removal.
	/// </summary>
	Region2DCollection ExcludeHorizontalSillCrippleRegions( OpeningAssemblyProperties props, Region2DCollection btmCrippleRegions )
	{
		Region2DCollection retValue = new Region2DCollection( btmCrippleRegions );

		if( props.IncludeSill )
		{
			foreach( Region2D crippleRegion in retValue )
			{
				if( btmCrippleRegions.TopMostY - crippleRegion.YBtm == props.SillMultiPlyMaterialMap.MultiPlyMaterialWidth( props.SillPly ) )
				{
					retValue.Remove( crippleRegion );
					break;
				}
			}
		}

		if( props.CreateSillCrippleNailer )
		{
			foreach( Region2D crippleRegion in retValue )
			{
				if( crippleRegion.YTop - btmCrippleRegions.BottomMostY == props.SillCrippleNailerMaterial.SelectedInstanceMaterial.ActualWidth * props.SillCrippleNailerPly )
				{
					retValue.Remove( crippleRegion );
					break;
				}
			}
		}

		return retValue;
	}
	}
}
