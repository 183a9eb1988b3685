/*
 * Builds editable display-property objects for roof truss details, and turns edited properties
 * back into detail objects. GetDisplayProperties picks a branch by detail type and reads that
 * type's data from the detail's data provider. It wraps the data in a display class, first
 * resolving material selections where the detail carries lumber: short-end verticals, blocks,
 * sliders and wedges. Top chord and intermediate bearing branches convert the detail's suite-unit
 * height, location and width into display distances. UpdatedDetail reverses those conversions when
 * edits come back, so the two methods must change together. ShiftedDetail moves a detail by
 * display offsets, and IsDetailSupported lists the types that GetDisplayProperties handles.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Diagnostics.CodeAnalysis;

	using Entity;
	using Engineering;
	using LormeNix.Defaults;
    using LormeNix.EntityTypes;
	using LormeNix.Geometry;
	using LormeNix.DisplayProperties;
	using LormeNix.ModeledTruss;
	using LormeNix.ModeledTruss.Details;
	using SuiteHelpers;
	using Daldaren.Materials;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.TrussBase;
    using ServiceInterfaces;
    using LormeNix.TrussDesignEngine;
    using LormeNix.TrussDesignEngine.Commands;
    using LormeNix.TrussHelper;
    using LormeNix.Utilities;

    /// <summary>
    /// Roof-specific detail factory. It keeps no fields, so each call works only from its arguments
    /// and the truss model reached through them.
    /// </summary>
    public class RoofTrussDetailDisplayPropertiesFactory : DetailDisplayFactory
	{
        /// <summary>
        /// Returns null when the parent profile is not in a job, when a branch's type-specific data
        /// is missing, or when a custom detail has an unhandled condition. Otherwise it returns a
        /// display wrapper around a type-specific properties object.
        /// </summary>
        public override DisplayPropertiesBase GetDisplayProperties(TrussDesignDetail trussDesignDetail, IFacilityAccessor facilityAccessor, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd)
		{
		    DisplayPropertiesBase displayPropertiesBase = null;

		    // Details on profiles outside a job get no properties at all. Nothing below runs for
		    // them, including the material lookups.
		    if (!trussDesignDetail.ParentTrussProfile.ContainedInJob)
			{
				return null;
			}

			ITrussDetail trussDetail = trussDesignDetail.Detail;
		    TrussDetailType detailType = trussDetail.DetailType;

		    // Any customizable data turns the local type into Custom. The override takes effect in
		    // the branches that compare the local detailType.
		    if (trussDetail.DetailDataProvider.CustomizableDetailData != null)
		    {
		        detailType = TrussDetailType.Custom;
		    }

            // Bottom Chord Bearing Support
            if (detailType == TrussDetailType.RoofBottomChordBearingSupport)
            {
                // Each branch has the same shape: read the data for its type, and leave the result
                // null if the provider has none.
                IRoofBottomChordBearingSupportData roofBottomChordSupportData = trussDetail.DetailDataProvider.RoofBottomChordBearingSupportData;
                if (roofBottomChordSupportData != null)
                {
                    displayPropertiesBase = new DisplayBottomChordBearingSupportDetailProperties(new BottomChordBearingSupportDetailProperties(roofBottomChordSupportData));
                }
            }
            // High-End Bottom Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutBottomChordBearingHighEnd)
            {
                IRoofPosiStrutBottomChordBearingData roofPosiStrutBottomChordData = trussDetail.DetailDataProvider.RoofPosiStrutBottomChordBearingData;
                if (roofPosiStrutBottomChordData != null)
                {
                    // The consider list comes from the parent truss design. The material selection
                    // pairs it with the short-end verticals material stored on the detail data.
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofPosiStrutBottomChordData.ShortEndVerticalsMaterial, facilityAccessor);
                    // GetNonDesignMaterialSelection returns a bare selection when the material
                    // cannot be resolved. The properties object is therefore still built.
                    displayPropertiesBase = new DisplayHighEndBottomChordBearingDetailProperties(new HighEndBottomChordBearingDetailProperties(roofPosiStrutBottomChordData, nonDesignMaterialSelection));
                }
            }
            // Low-End Bottom Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutBottomChordBearingLowEnd)
            {
                IRoofPosiStrutBottomChordBearingData roofPosiStrutBottomChordData = trussDetail.DetailDataProvider.RoofPosiStrutBottomChordBearingData;
                if (roofPosiStrutBottomChordData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofPosiStrutBottomChordData.ShortEndVerticalsMaterial, facilityAccessor);
                    displayPropertiesBase = new DisplayLowEndBottomChordBearingDetailProperties(new LowEndBottomChordBearingDetailProperties(roofPosiStrutBottomChordData, nonDesignMaterialSelection));
                }
            }
            // High-End Cantilever
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutCantileverDetailHighEnd)
            {
                IRoofPosiStrutCantileverDetailData roofCantileverData = trussDetail.DetailDataProvider.RoofPosiStrutCantileverDetailData;
                if (roofCantileverData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofCantileverData.ShortEndVerticalsMaterial, facilityAccessor);
                    displayPropertiesBase = new DisplayHighEndCantileverDetailProperties(new HighEndCantileverDetailProperties(roofCantileverData, nonDesignMaterialSelection));
                }
            }
            // Low-End Cantilever
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutCantileverDetailLowEnd)
            {
                IRoofPosiStrutCantileverDetailData roofCantileverData = trussDetail.DetailDataProvider.RoofPosiStrutCantileverDetailData;
                if (roofCantileverData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofCantileverData.ShortEndVerticalsMaterial, facilityAccessor);
                    displayPropertiesBase = new DisplayLowEndCantileverDetailProperties(new LowEndCantileverDetailProperties(roofCantileverData, nonDesignMaterialSelection));
                }
            }
            // High-End Flush
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutFlushDetailHighEnd)
            {
                IRoofPosiStrutFlushDetailData roofFlushData = trussDetail.DetailDataProvider.RoofPosiStrutFlushDetailData;
                if (roofFlushData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofFlushData.ShortEndVerticalsMaterial, facilityAccessor);
                    displayPropertiesBase = new DisplayHighEndFlushBearingDetailProperties(new HighEndFlushBearingDetailProperties(roofFlushData, nonDesignMaterialSelection));
                }
            }
            // Low-End Flush
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutFlushDetailLowEnd)
            {
                IRoofPosiStrutFlushDetailData roofFlushData = trussDetail.DetailDataProvider.RoofPosiStrutFlushDetailData;
                if (roofFlushData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.MiscellaneousMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofFlushData.ShortEndVerticalsMaterial, facilityAccessor);
                    displayPropertiesBase = new DisplayLowEndFlushBearingDetailProperties(new LowEndFlushBearingDetailProperties(roofFlushData, nonDesignMaterialSelection));
                }
            }
            // High-End Top Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingHighEnd)
            {
                IRoofPosiStrutTopChordBearingData roofPosiStrutTopChordData = trussDetail.DetailDataProvider.RoofPosiStrutTopChordBearingData;
                if (roofPosiStrutTopChordData != null)
                {
                    // The top chord bearing branches resolve a selection for the block material,
                    // not for short-end verticals.
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.WoodMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofPosiStrutTopChordData.BlockMaterial, facilityAccessor);
                    HighEndTopChordBearingDetailProperties highEndTopChordBearingDetailProperties = new HighEndTopChordBearingDetailProperties(roofPosiStrutTopChordData, nonDesignMaterialSelection);
                    IDesignTruss designTruss = trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign;
                    // A negative Y is measured down from the detail depth. For example, with Depth
                    // 10 and Location.Y -2, y is 8. A Y of 0 or more is used as is.
                    float y = trussDetail.Location.Y < 0.0f ? designTruss.Defaults.Basics.DetailBasics.Depth + trussDetail.Location.Y : trussDetail.Location.Y;
                    // The height is stored in display distance units. UpdatedDetail converts it
                    // back with DistanceToSuite when the edit returns, and the result is assigned
                    // back to EndDetailProps.
                    highEndTopChordBearingDetailProperties.EndDetailProps = TopChordEndDetailProperties.New_Height(highEndTopChordBearingDetailProperties.EndDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(y));
                    displayPropertiesBase = new DisplayHighEndTopChordBearingDetailProperties(highEndTopChordBearingDetailProperties);
                }
            }

            // Low-End Top Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingLowEnd)
            {
                IRoofPosiStrutTopChordBearingData roofPosiStrutTopChordData = trussDetail.DetailDataProvider.RoofPosiStrutTopChordBearingData;
                if (roofPosiStrutTopChordData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.WoodMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofPosiStrutTopChordData.BlockMaterial, facilityAccessor);
                    LowEndTopChordBearingDetailProperties lowEndTopChordBearingDetailProperties = new LowEndTopChordBearingDetailProperties(roofPosiStrutTopChordData, nonDesignMaterialSelection);
                    IDesignTruss designTruss = trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign;
                    // The same depth-relative height rule as the high-end branch. UpdatedDetail
                    // reads this height back only when the block is included.
                    float y = trussDetail.Location.Y < 0.0f ? designTruss.Defaults.Basics.DetailBasics.Depth + trussDetail.Location.Y : trussDetail.Location.Y;
                    lowEndTopChordBearingDetailProperties.EndDetailProps = TopChordEndDetailProperties.New_Height(lowEndTopChordBearingDetailProperties.EndDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(y));
                    displayPropertiesBase = new DisplayLowEndTopChordBearingDetailProperties(lowEndTopChordBearingDetailProperties);
                }
            }
            // Intermediate Top Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingIntermediate)
            {
                IRoofPosiStrutTopChordBearingIntermediateData roofPosiStrutTopChordIntermediateData = trussDetail.DetailDataProvider.RoofPosiStrutTopChordBearingIntermediateData;
                if (roofPosiStrutTopChordIntermediateData != null)
                {
                    ConsiderList considerList = this.GetConsiderList(trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign, EntityTypeMember.WoodMember, facilityAccessor);
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetNonDesignMaterialSelection(considerList, roofPosiStrutTopChordIntermediateData.BlockMaterial, facilityAccessor);
                    // This props object gets height, X location and width written into its
                    // intermediate properties. Each setter's result is reassigned before the next
                    // one runs.
                    TopChordBearingIntermediateDetailProperties props = new TopChordBearingIntermediateDetailProperties(roofPosiStrutTopChordIntermediateData, nonDesignMaterialSelection);
                    
                    IDesignTruss designTruss = trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign;
                    float y = trussDetail.Location.Y < 0.0f ? designTruss.Defaults.Basics.DetailBasics.Depth + trussDetail.Location.Y : trussDetail.Location.Y;
                    props.IntermediateDetailProps = TopChordIntermediateDetailProperties.New_Height(props.IntermediateDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(y));
                    // X is the detail's own location along the truss, converted to display
                    // distance. UpdatedDetail writes an edited value back into the X coordinate.
                    props.IntermediateDetailProps = TopChordIntermediateDetailProperties.New_Location(props.IntermediateDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(trussDetail.Location.X));
                    // The displayed width includes the bearing gap on both sides. For example, a
                    // detail width of 4 with a gap of 0.5 shows as 5. UpdatedDetail takes the gaps
                    // off again before storing the edited width as the detail width.
                    props.IntermediateDetailProps = TopChordIntermediateDetailProperties.New_Width(props.IntermediateDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(trussDetail.DetailWidth + 2 * roofPosiStrutTopChordIntermediateData.BearingGap));

                    displayPropertiesBase = new DisplayTopChordBearingIntermediateDetailProperties(props);
                }
            }
            // Intermediate Bottom Chord Bearing
            else if (trussDetail.DetailType == TrussDetailType.RoofPosiStrutBottomChordBearingIntermediate)
            {
                IRoofPosiStrutBottomChordBearingIntermediateData roofPosiStrutBottomChordIntermediateData = trussDetail.DetailDataProvider.RoofPosiStrutBottomChordBearingIntermediateData;
                if (roofPosiStrutBottomChordIntermediateData != null)
                {
                    BottomChordBearingIntermediateDetailProperties props = new BottomChordBearingIntermediateDetailProperties(roofPosiStrutBottomChordIntermediateData);
                    // Only the X location is shown for the bottom chord intermediate bearing.
                    // UpdatedDetail changes only X for this type as well.
                    props.IntermediateDetailProps = BottomChordIntermediateDetailProperties.New_Location(props.IntermediateDetailProps, UnitsFactory.DefaultInstance.DistanceFromSuite(trussDetail.Location.X));

                    displayPropertiesBase = new DisplayBottomChordBearingIntermediateDetailProperties(props);
                }
            }
            // Heel End
            else if (trussDetail.DetailType == TrussDetailType.RoofRafterHeelEnd)
            {
                IRoofRafterHeelEndData roofHeelEndData = trussDetail.DetailDataProvider.RoofRafterHeelEndData; 
                if (roofHeelEndData != null)
                {
                    // Both slider and wedge selections are null unless the parent profile is a
                    // standalone TrussDesignITruss.
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetSliderMaterial(trussDesignDetail, facilityAccessor);
                    NonDesignMaterialSelection nonDesignWedgeMaterialSelection = this.GetWedgeMaterial(trussDesignDetail, facilityAccessor);
                    displayPropertiesBase = new DisplayRafterHeelDetailProperties(new HeelDetailProperties(roofHeelEndData, nonDesignMaterialSelection, nonDesignWedgeMaterialSelection));
                }
            }
            // Bottom Chord End
            else if (detailType == TrussDetailType.RoofBottomChordEnd)
            {
                IRoofBottomChordEndData roofBottomChordEndData = trussDetail.DetailDataProvider.RoofBottomChordEndData;
                if (roofBottomChordEndData != null)
                {
                    displayPropertiesBase = new DisplayRoofBottomChordEndDetailProperties(new BottomChordEndDetailProperties(roofBottomChordEndData));
                }
            }
            // Heel End
            else if (detailType == TrussDetailType.RoofHeelEnd)
            {
                IRoofHeelEndData roofHeelEndData = trussDetail.DetailDataProvider.RoofHeelEndData; 
                if (roofHeelEndData != null)
                {
                    // The same slider and wedge lookups as the rafter heel branch, here wrapped in
                    // the heel display class.
                    NonDesignMaterialSelection nonDesignMaterialSelection = this.GetSliderMaterial(trussDesignDetail, facilityAccessor);
                    NonDesignMaterialSelection nonDesignWedgeMaterialSelection = this.GetWedgeMaterial(trussDesignDetail, facilityAccessor);
                    displayPropertiesBase = new DisplayHeelDetailProperties(new HeelDetailProperties(roofHeelEndData, nonDesignMaterialSelection, nonDesignWedgeMaterialSelection));

                    // Only standalone truss profiles put the heel display into edit mode and get
                    // slider-length limits.
                    if (trussDesignDetail.ParentTrussProfile is TrussDesignITruss)
                    {
                        ((DisplayHeelDetailProperties)displayPropertiesBase).InEditMode = true;

                        LormeNix.TrussBase.ITruss truss = trussDesignDetail.ParentTrussProfile.ModeledTrussFrame().TrussDesign;
                        if (truss != null)
                        {
                            float sliderLength;
                            // The truss helper reports whether slider length can be edited and
                            // supplies the minimum length through the out parameter. That length
                            // is converted from suite units before display.
                            bool isEnabled = TrussHelperFactory.CreateTrussHelper(true).AllowSliderLengthEdits(truss, out sliderLength);
                            ((DisplayHeelDetailProperties)displayPropertiesBase).AllowSliderLengthEdit = isEnabled;
                            ((DisplayHeelDetailProperties)displayPropertiesBase).MinSliderLength = UnitsFactory.DefaultInstance.DistanceFromSuite(sliderLength);
                        }
                    }
                }
            }
            // Overhang End
            else if (detailType == TrussDetailType.RoofOverhangEnd)
            {
                IRoofOverhangEndData roofOverhangEndData = trussDetail.DetailDataProvider.RoofOverhangEndData;
                if (roofOverhangEndData != null)
                {
                    displayPropertiesBase = new DisplayOverhangEndDetailProperties(new OverhangEndDetailProperties(roofOverhangEndData));
                }
            }
            // Rafter End
            else if (detailType == TrussDetailType.RoofRafterEnd)
            {
                IRoofRafterEndData roofRafterEndData = trussDetail.DetailDataProvider.RoofRafterEndData;
                if (roofRafterEndData != null)
                {
                    displayPropertiesBase = new DisplayRafterEndDetailProperties(new RafterEndDetailProperties(roofRafterEndData));
                }
            }
            // Top Chord End
            else if (detailType == TrussDetailType.RoofTopChordEnd)
            {
                IRoofTopChordEndData topChordEndData = trussDetail.DetailDataProvider.RoofTopChordEndData;
                if (topChordEndData != null)
                {
                    displayPropertiesBase = new DisplayRoofTopChordEndDetailProperties(new RoofTopChordEndDetailProperties(topChordEndData));
                }
            }
            // Vertical End
            else if (detailType == TrussDetailType.RoofVerticalEnd)
            {
                IRoofVerticalEndData roofVerticalEndData = trussDetail.DetailDataProvider.RoofVerticalEndData;
                if (roofVerticalEndData != null)
                {
                    displayPropertiesBase = new DisplayVerticalEndDetailProperties(new VerticalEndDetailProperties(roofVerticalEndData));
                }
            }
            // Flush End
            else if (detailType == TrussDetailType.RoofFlushEnd)
            {
                IRoofFlushEndData flushEndData = trussDetail.DetailDataProvider.RoofFlushEndData;
                if (flushEndData != null)
                {
                    displayPropertiesBase = new DisplayRoofFlushEndDetailProperties(new FlushEndDetailProperties(flushEndData));
                }
            }
            // Vertical Pitch Step
            else if (detailType == TrussDetailType.RoofVerticalStep)
            {
                IRoofVerticalStepData roofVerticalStepData = trussDetail.DetailDataProvider.RoofVerticalStepData; 
                if (roofVerticalStepData != null)
                {
                    displayPropertiesBase = new DisplayVerticalPitchBreakDetailProperties(new VerticalPitchBreakDetailProperties(roofVerticalStepData));
                    // Vertical pitch step properties are shown but marked read-only.
                    displayPropertiesBase.ReadOnly = true;
                }

            }
            // Beam Pocket
            else if (detailType == TrussDetailType.RoofBeamPocket)
            {
                IRoofBeamPocketData roofBeamPocketData = trussDetail.DetailDataProvider.RoofBeamPocketData; 
                if (roofBeamPocketData != null)
                {
                    displayPropertiesBase = new DisplayBeamPocketDetailProperties(new BeamPocketDetailProperties(roofBeamPocketData));
                }
            }
            // Interior Peak
            else if (detailType == TrussDetailType.RoofInteriorPeak)
            {
                IRoofInteriorPeakData interiorPeakData = trussDetail.DetailDataProvider.RoofInteriorPeakData;
                if (interiorPeakData != null)
                {
                    displayPropertiesBase = new DisplayInteriorPeakDetailProperties(new InteriorPeakDetailProperties(interiorPeakData));
                }
            }
            // Customizable
            else if (detailType == TrussDetailType.Custom)
            {
                ICustomTrussDetailData customDetailData = trussDetail.DetailDataProvider.CustomizableDetailData;
                if (customDetailData != null)
                {
                    // A new CustomTrussDetailData is built from the stored name and info. The
                    // display objects below then hold that instance.
                    CustomTrussDetailData customData = CustomTrussDetailData.NewInstance(customDetailData.DetailName, customDetailData.CustomDetailInfo);

                    // Each condition reuses an existing display class with its end type set to
                    // Custom. Conditions other than these four leave the result null.
                    switch (customDetailData.CustomDetailInfo.DetailCondition)
                    {
                        case CustomDetailCondition.Heel:
                            displayPropertiesBase = new DisplayHeelDetailProperties(new HeelDetailProperties
                            {
                                CustomDetailData = customData,
                                EndDetailType = HeelDetailTypes.Custom
                            });
                            break;
                        case CustomDetailCondition.Overhang:
                            displayPropertiesBase = new DisplayOverhangEndDetailProperties(new OverhangEndDetailProperties
                            {
                                CustomDetailData = customData,
                                EndDetailType = OverhangEndDetailTypes.Custom
                            });
                            break;
                        case CustomDetailCondition.Top:
                            displayPropertiesBase = new DisplayVerticalEndDetailProperties(new VerticalEndDetailProperties
                            {
                                CustomDetailData = customData,
                                EndDetailType = VerticalEndDetailTypes.Custom
                            });
                            break;
                        case CustomDetailCondition.Bottom:
                            displayPropertiesBase = new DisplayRoofBottomChordEndDetailProperties(new BottomChordEndDetailProperties
                            {
                                CustomDetailData = customData,
                                EndDetailType = BottomChordEndDetailTypes.Custom
                            });
                            break;
                    }
                }
            }

		    return displayPropertiesBase;
		}

		#region Factory Helpers

		/// <summary>
		/// This method returns a Suite Material Selection for this detail based on it's location along the truss.
		/// </summary>
		/// <returns>A Non-Design Material Selection for a WoodMember of the Truss</returns>
		private NonDesignMaterialSelection GetSliderMaterial(TrussDesignDetail trussDesignDetail, IFacilityAccessor facilityAccessor)
		{
			// Returns null for anything other than a standalone truss. The job-default fallback
			// below needs its ContainingJob and truss type.
			ITrussProfile trussProfile = trussDesignDetail.ParentTrussProfile;

			if (!(trussProfile is TrussDesignITruss))
			{
				return null;
			}

			TrussDesignITruss standaloneTruss = (TrussDesignITruss)trussProfile;
			// A detail on the right end uses the heel member type, and one on the left uses the
			// slider member type.
			bool isDetailRightSide = IsDetailOnRightEnd(trussDesignDetail, standaloneTruss);

			TrussDesignWoodMember woodMemberCandidate = null;

            // Takes the first wood member whose default member type matches the side. Later
            // matches are ignored.
            foreach (TrussDesignWoodMember woodMember in EntityEnumerableUtilities.Filter<TrussDesignWoodMember>(standaloneTruss.TrussDesignEntities, true))
			{
				if (isDetailRightSide)
				{
					if (woodMember.Member.DefaultEntityTypeMember == EntityTypeMember.HeelMember)
					{
						woodMemberCandidate = woodMember;
						break;
					}
				}
				else
				{
					if (woodMember.Member.DefaultEntityTypeMember == EntityTypeMember.SliderMember)
					{
						woodMemberCandidate = woodMember;
						break;
					}
				}
			}

			if (woodMemberCandidate != null)
			{
				// The member's own material is preferred. A null result falls through to the job
				// defaults.
				NonDesignMaterialSelection materialSelection = GetNonDesignMaterialSelection(standaloneTruss, woodMemberCandidate, facilityAccessor);

				if (materialSelection != null)
				{
					return materialSelection;
				}
			}

			// The fallback searches the job's lumber defaults for this truss type, in list order.
			// The first definition with the side's member type wins. Null is returned if nothing
			// matches.
			List<SuiteMemberLumberSettingDefinition> sliderResults = GetDefaultsForEntityType(standaloneTruss);

			if (sliderResults != null)
			{
				foreach (SuiteMemberLumberSettingDefinition sliderMaterialDefinition in sliderResults)
				{
					if (isDetailRightSide)
					{
						if (sliderMaterialDefinition.EntityTypeMember == EntityTypeMember.HeelMember)
						{
							return sliderMaterialDefinition.MaterialSelection;
						}
					}
					else if (sliderMaterialDefinition.EntityTypeMember == EntityTypeMember.SliderMember)
					{
						return sliderMaterialDefinition.MaterialSelection;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Mirrors GetSliderMaterial, using the heel wedge member type on the right end and the
		/// wedge member type on the left.
		/// </summary>
		private NonDesignMaterialSelection GetWedgeMaterial(TrussDesignDetail trussDesignDetail, IFacilityAccessor facilityAccessor)
		{
			ITrussProfile trussProfile = trussDesignDetail.ParentTrussProfile;

			if (!(trussProfile is TrussDesignITruss))
			{
				return null;
			}

			TrussDesignITruss standaloneTruss = (TrussDesignITruss)trussProfile;
			bool isDetailRightSide = IsDetailOnRightEnd(trussDesignDetail, standaloneTruss);

			TrussDesignWoodMember woodMemberCandidate = null;

            // The first wood member of the matching wedge type is used.
            foreach (TrussDesignWoodMember woodMember in EntityEnumerableUtilities.Filter<TrussDesignWoodMember>(standaloneTruss.TrussDesignEntities, true))
			{
				if (isDetailRightSide)
				{
					if (woodMember.Member.DefaultEntityTypeMember == EntityTypeMember.HeelWedgeMember)
					{
						woodMemberCandidate = woodMember;
						break;
					}
				}
				else
				{
					if (woodMember.Member.DefaultEntityTypeMember == EntityTypeMember.WedgeMember)
					{
						woodMemberCandidate = woodMember;
						break;
					}
				}
			}

			if (woodMemberCandidate != null)
			{
				NonDesignMaterialSelection materialSelection = GetNonDesignMaterialSelection(standaloneTruss, woodMemberCandidate, facilityAccessor);

				if (materialSelection != null)
				{
					return materialSelection;
				}
			}

			// Job defaults are the fallback when no member is found or its material cannot be
			// resolved.
			List<SuiteMemberLumberSettingDefinition> sliderResults = GetDefaultsForEntityType(standaloneTruss);

			if (sliderResults != null)
			{
				foreach (SuiteMemberLumberSettingDefinition sliderMaterialDefinition in sliderResults)
				{
					if (isDetailRightSide)
					{
						if (sliderMaterialDefinition.EntityTypeMember == EntityTypeMember.HeelWedgeMember)
						{
							return sliderMaterialDefinition.MaterialSelection;
						}
					}
					else if (sliderMaterialDefinition.EntityTypeMember == EntityTypeMember.WedgeMember)
					{
						return sliderMaterialDefinition.MaterialSelection;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// This method gets a list of Suite Materials to be considered when creating a Suite Material Selection.
		/// </summary>
		/// <returns>List of Suite Materials</returns>
		private ConsiderList GetConsiderList(IDesignTruss designTruss, EntityTypeMember entityTypeMember, IFacilityAccessor facilityAccessor)
		{
			// Delegates to the engine utility and returns its consider list unchanged.
			ConsiderList considerList = TrussDesignEngineUtility.GetConsiderList(designTruss, EntityTypeMember.WoodMember, facilityAccessor);
			return considerList;
		}

		/// <summary>
		/// This method creates a Suite Non Design Material Selection
		/// </summary>
		/// <param name="considerList"> List of possible materials </param>
		/// <param name="suiteMaterial"> Material selected by user </param>
		/// <returns> NonDesignMaterialSelection </returns>
		[SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Error may occur but wont be NPE")]
		private NonDesignMaterialSelection GetNonDesignMaterialSelection(ConsiderList considerList, LormeNix.MaterialManagement.BusinessInterfaces.IMaterial suiteMaterial, IFacilityAccessor facilityAccessor)
		{
			// A null consider list, material, handle or inventory material leads to the bare
			// Undefined selection at the end.
			if (considerList != null && suiteMaterial != null)
			{
				MaterialHandle modelAccessMaterial = suiteMaterial.GetMaterialHandle();

				if (modelAccessMaterial != null)
				{
					IInventoryMaterial inventoryMaterial = modelAccessMaterial.GetInventoryMaterial();
					if (inventoryMaterial != null)
					{
						// The inner NewInstance creates a base selection with the Undefined
						// category and the facility ID. The outer call adds the consider list and
						// the inventory material to it.
						return NonDesignMaterialSelection.NewInstance(NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Undefined, facilityAccessor.FacilityID), considerList, inventoryMaterial);
					}
				}
			}

			// The fallback still carries the facility ID, so callers receive a selection object
			// instead of null here.
			return NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Undefined, facilityAccessor.FacilityID);
		}

		/// <summary>
		/// This method creates a Suite Non Design Material Selection
		/// </summary>
		/// <param name="member">The Suite Member to base the Non Design Material Selection on</param>
		/// <param name="facilityAccessor">The facility to reference for Suite Member information</param>
		/// <returns> NonDesignMaterialSelection </returns>
		private static NonDesignMaterialSelection GetNonDesignMaterialSelection(TrussDesignITruss standaloneTruss, TrussDesignWoodMember member, IFacilityAccessor facilityAccessor)
		{
			// Gets the member's current material through the engine's edit-member-material
			// command. Null means the caller should use the job defaults.
			ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
			if (engine != null && member.Member != null)
			{
				EditMemberMaterialCommand editMemberMaterialCommand = engine.GetCommand<EditMemberMaterialCommand>(TrussDesignEngineCommandIdentifier.EditMemberMaterial);
				LormeNix.ModeledTruss.ITrussMemberMaterial memberMaterial = null;
				// CanExecute both tests the command and supplies the member material through its
				// out parameter. The material is used only when the test passes.
				if (editMemberMaterialCommand != null && editMemberMaterialCommand.CanExecute(standaloneTruss, member.Member, out memberMaterial))
				{
					// The inventory material is looked up by ID first. If that fails, the default
					// material resolves it directly.
					IInventoryMaterial inventoryMaterial = DataMap.GetInventoryMaterial(memberMaterial.DefaultMaterial.Id);
					if (inventoryMaterial == null)
					{
						inventoryMaterial = memberMaterial.DefaultMaterial.GetInventoryMaterial();
					}

					// The consider list is looked up by the member material's consider list ID,
					// first under the Undefined category.
					ConsiderList considerList = DataMap.GetConsiderLists(facilityAccessor).GetConsiderList(MaterialApplicationCategory.Undefined, memberMaterial.ConsiderList.Id);
					if (considerList == null)
					{
						MaterialApplicationCategory[] possibleDesignCategoriesInOrderOfPriority = new MaterialApplicationCategory[] {
							MaterialApplicationCategory.Truss, 
							MaterialApplicationCategory.FramingConnectors_MetalPlate, 
							MaterialApplicationCategory.GenericallyModeledMember, 
							MaterialApplicationCategory.Beam, 
							MaterialApplicationCategory.Assembly, };

						int i = 0;
						// Tries each category in priority order until a lookup succeeds. For
						// example, if Truss misses and FramingConnectors_MetalPlate hits, the loop
						// stops with i at 2.
						while (considerList == null && i < possibleDesignCategoriesInOrderOfPriority.Length)
						{

							considerList = DataMap.GetConsiderLists(facilityAccessor).GetConsiderList(possibleDesignCategoriesInOrderOfPriority[i++], memberMaterial.ConsiderList.Id);
						}

						if (considerList == null)
						{
							// The last resort is the first consider list in the Undefined
							// category. FirstOrDefault gives null when there are none.
							considerList = DataMap.GetConsiderLists(facilityAccessor).GetConsiderLists(MaterialApplicationCategory.Undefined).FirstOrDefault();
						}
					}

					if (considerList != null)
					{
						// The selection takes the category of whichever consider list was found,
						// not always Undefined.
						return NonDesignMaterialSelection.NewInstance(NonDesignMaterialSelection.NewInstance(considerList.ApplicationCategory, facilityAccessor.FacilityID), considerList, inventoryMaterial);
					}
				}
			}

			// Unable to get existing information from the truss. Needs to use database defaults.
			return null;
		}

		/// <summary>
		/// Determines is the selected detail is on the right side of the truss.
		/// </summary>
		/// <returns>
		/// True if the of the detial is on the right side of the truss, False if it is on the left side.
		/// </returns>
		private static bool IsDetailOnRightEnd(TrussDesignDetail trussDesignDetail, TrussDesignITruss standaloneTruss)
		{
			// Compares the detail's X, with the truss offsets removed, to half the span.
			float detailLocationX = trussDesignDetail.Location.X;

			float messyOffsetX = standaloneTruss.MessyOffset.X;
			float capOffsetX = standaloneTruss.CapOriginOffset.X;
			float span = UnitsFactory.DefaultInstance.DistanceFromSuite(standaloneTruss.TrussDesign.Defaults.Basics.Span);

			// Example: span 20, messy offset 1.5, cap offset 0.5 and X 13 give 11, which is past
			// 10, so the detail is on the right. Exactly half the span counts as left.
			float adjustedLocation = detailLocationX - (messyOffsetX + capOffsetX);
			if (adjustedLocation > span / 2.0f)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the member lumber settings from the job's truss material defaults for this
		/// truss's entity type, or null if no definition matches.
		/// </summary>
		private static List<SuiteMemberLumberSettingDefinition> GetDefaultsForEntityType(TrussDesignITruss standaloneTruss)
		{
			var trussMaterialSettingsDefinition =
				standaloneTruss.ContainingJob.CreatePropertiesType<DisplayTrussMaterialsJobSettings>().GetMaterials();

			List<SuiteMemberLumberSettingDefinition> results = null;

			// The first definition whose truss type ID equals the truss's entity type ID is used.
			// Object.Equals also handles null IDs.
			foreach (SuiteTrussLumberDefaultsDefinition def in trussMaterialSettingsDefinition)
			{
				if (Object.Equals(def.TrussTypeId, ((LormeNix.TrussBase.ITruss)standaloneTruss.TrussDesign).EntityTypeId))
				{
					results = def.MemberLumberSettingsList;
					break;
				}
			}

			return results;
		}

        #endregion

        #region IDetailFactory Members

        /// <summary>
        /// Returns false for a null detail or a null inner detail. The listed cases are the same 23
        /// types that GetDisplayProperties has branches for.
        /// </summary>
        public override bool IsDetailSupported(TrussDesignDetail detail)
		{
			if (detail != null && detail.Detail != null)
			{
                switch(detail.Detail.DetailType)
                {
                    case TrussDetailType.RoofRafterHeelEnd:
                    case TrussDetailType.RoofInteriorPeak:
                    case TrussDetailType.RoofBottomChordEnd:
                    case TrussDetailType.RoofTopChordEnd:
                    case TrussDetailType.RoofRafterEnd:
                    case TrussDetailType.RoofOverhangEnd:
                    case TrussDetailType.RoofVerticalEnd:
                    case TrussDetailType.RoofHeelEnd:
                    case TrussDetailType.RoofFlushEnd:
                    case TrussDetailType.RoofVerticalStep:
                    case TrussDetailType.RoofBeamPocket:
                    case TrussDetailType.RoofPosiStrutBottomChordBearingHighEnd:
                    case TrussDetailType.RoofPosiStrutBottomChordBearingLowEnd:
                    case TrussDetailType.RoofPosiStrutBottomChordBearingIntermediate:
                    case TrussDetailType.RoofPosiStrutCantileverDetailHighEnd:
                    case TrussDetailType.RoofPosiStrutCantileverDetailLowEnd:
                    case TrussDetailType.RoofPosiStrutFlushDetailHighEnd:
                    case TrussDetailType.RoofPosiStrutFlushDetailLowEnd:
                    case TrussDetailType.RoofPosiStrutTopChordBearingHighEnd:
                    case TrussDetailType.RoofPosiStrutTopChordBearingLowEnd:
                    case TrussDetailType.RoofPosiStrutTopChordBearingIntermediate:
                    case TrussDetailType.RoofBottomChordBearingSupport:
                    case TrussDetailType.Custom:
                        return true;
                }
			}

			return false;
		}

		public override void SetDisplayProperties(TrussDesignDetail detail, DisplayPropertiesBase displayProperties)
		{

		}

        /// <summary>
        /// dx and dy are display distances. They are converted to suite units and added to the
        /// current location, and the detail is rebuilt at the new point.
        /// </summary>
        public override ITrussDetail ShiftedDetail(TrussDesignDetail detail, float dx, float dy)
        {
            Point2D location = new Point2D(detail.Detail.Location.X + UnitsFactory.DefaultInstance.DistanceToSuite(dx), detail.Detail.Location.Y + UnitsFactory.DefaultInstance.DistanceToSuite(dy));
            return new RoofDesignDetail(detail.Detail, location); 
        }

        /// <summary>
        /// Starts from the current width and location and overrides only what the edited properties
        /// supply. The detail type and the display class must both match for a branch to apply.
        /// </summary>
        public override ITrussDetail UpdatedDetail(TrussDetailType detailType, TrussDesignDetail currentDetail, DisplayPropertiesBase displayProperties)
        {
            float width = currentDetail.Detail.DetailWidth;
            Point2D location = currentDetail.Detail.Location;
            // If the props object is not the expected display class, the location stays as it was.
            if (currentDetail.Detail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingLowEnd && displayProperties is DisplayLowEndTopChordBearingDetailProperties)
            {
                TopChordEndDetailProperties endProperties = ((DisplayLowEndTopChordBearingDetailProperties)displayProperties).ContainedProperties.EndDetailProps;
                // With a block and an explicit height, Y becomes that height converted to suite
                // units. Otherwise Y moves to the top of the profile extents.
                if (endProperties.IncludeBlock && endProperties.Height.HasValue)
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(endProperties.Height.Value));
                }
                else
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(currentDetail.ParentTrussProfile.ProfileExtents.Top));
                }
            }
            else if (currentDetail.Detail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingHighEnd && displayProperties is DisplayHighEndTopChordBearingDetailProperties)
            {
                TopChordEndDetailProperties endProperties = ((DisplayHighEndTopChordBearingDetailProperties)displayProperties).ContainedProperties.EndDetailProps;
                if (endProperties.IncludeBlock && endProperties.Height.HasValue)
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(endProperties.Height.Value));
                }
                else
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(currentDetail.ParentTrussProfile.ProfileExtents.Top));
                }
            }
            else if (currentDetail.Detail.DetailType == TrussDetailType.RoofPosiStrutBottomChordBearingIntermediate && displayProperties is DisplayBottomChordBearingIntermediateDetailProperties)
            {
                BottomChordIntermediateDetailProperties intermediatePropertiesBottom = ((DisplayBottomChordBearingIntermediateDetailProperties)displayProperties).ContainedProperties.IntermediateDetailProps;
                // Only X changes, and only when an edited location is present.
                if (intermediatePropertiesBottom.Location.HasValue)
                {
                    location = new Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(intermediatePropertiesBottom.Location.Value), location.Y);
                }
            }
            else if (currentDetail.Detail.DetailType == TrussDetailType.RoofPosiStrutTopChordBearingIntermediate && displayProperties is DisplayTopChordBearingIntermediateDetailProperties)
            {
                TopChordIntermediateDetailProperties intermediateProperties = ((DisplayTopChordBearingIntermediateDetailProperties)displayProperties).ContainedProperties.IntermediateDetailProps;
                // Y follows the same block-height or profile-top rule as the end bearings. X then
                // comes from the edited location if one is present.
                if (intermediateProperties.IncludeBlock && intermediateProperties.Height.HasValue)
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(intermediateProperties.Height.Value));
                }
                else
                {
                    location = new Point2D(location.X, UnitsFactory.DefaultInstance.DistanceToSuite(currentDetail.ParentTrussProfile.ProfileExtents.Top));
                }

                if (intermediateProperties.Location.HasValue)
                {
                    location = new Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(intermediateProperties.Location.Value), location.Y);
                }

                // The edited width replaces the detail width once the gaps are taken off; see the
                // gap note where the width is displayed.
                if (intermediateProperties.Width.HasValue)
                {
                    width = UnitsFactory.DefaultInstance.DistanceToSuite(intermediateProperties.Width.Value);
                    IRoofPosiStrutTopChordBearingIntermediateData intermediateData = currentDetail.Detail.DetailDataProvider.RoofPosiStrutTopChordBearingIntermediateData;
                    if (intermediateData != null)
                    {
                        // If the intermediate data is missing, the displayed width is stored with
                        // no gaps removed.
                        width = width - 2 * intermediateData.BearingGap;
                    }
                }

            }

            // A custom detail whose heel properties are no longer marked custom is rebuilt as a
            // standard heel end. It keeps its width, location and detail ID.
            if (currentDetail.Detail.DetailType == TrussDetailType.Custom)
            {
                DisplayHeelDetailProperties _displayHeelDetailProperties = displayProperties as DisplayHeelDetailProperties;
                if (_displayHeelDetailProperties != null && _displayHeelDetailProperties.IsCustomDetail == false)
                {
                    return new RoofDesignDetail(TrussDetailType.RoofHeelEnd, width, location, currentDetail.Detail.DetailID, displayProperties as IDisplayRoofTrussDetailProperty);
                }
            }

            // Every other detail keeps its type and ID. The properties are cast with as, so props
            // that do not implement the roof detail property interface pass as null.
            return new RoofDesignDetail(currentDetail.Detail.DetailType, width, location, currentDetail.Detail.DetailID, displayProperties as IDisplayRoofTrussDetailProperty);

        }

        /// <summary>
        /// Only roof interior condition properties can create a detail. Any other supporter
        /// properties give null.
        /// </summary>
        public override ITrussDetail CreateDetail(DisplayDescriptiveSupporterProperties descriptiveSupporterProperties)
        {
            DisplayRoofInteriorConditionProperties roofProperties = descriptiveSupporterProperties as DisplayRoofInteriorConditionProperties;

            if (roofProperties != null)
            {
                return roofProperties.Detail();
            }

            return null;
        }

        #endregion

        /// <summary>
        /// This factory reports the Default factory type.
        /// </summary>
        public override DetailFactoryType GetDetailFactoryType() => DetailFactoryType.Default;

    }
}
