using System;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Settings;
using Daldaren.ModeledTruss;
using Daldaren.Materials.Definitions;
using Daldaren.Utilities;

using Daldaren.Shared.DirectX;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Definitions;
using Daldaren.Shared.DisplayProperties.Components;
using Daldaren.Shared.IFC;
using Daldaren.Shared.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.Components;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.Governor;
using Daldaren.Shared.Frameworks;

using Daldaren.Storage;
using Daldaren.Collections.Utilities;
using Daldaren.ModeledTruss.Structural;

using LormeNix.Settings;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.Structural;
using LormeNix.EntityTypes;
using LormeNix.EntityType.BusinessEntities;
using Daldaren.ModeledTruss.Details;
using OptiAddin.FloorJoistFramingObjects;
using System.Linq;
using Daldaren.EntityTypeSupport;

namespace Daldaren.Entity {
	using Configuration = LormeNix.Settings.Configuration;

	internal partial class FloorTruss {
		/// <summary>
		/// Upgrades run from oldest format to newest in the order shown; each block assumes the
		/// ones before it have already run, not strict version order.
		/// </summary>
		public bool CleanUpAfterJobLoad(out bool delete) {
			bool returnValue = false;
			delete = false;

			if ( FileSerializedVersion <= SerializedVersion.Version_6 ) {
				// Description: In earlier OF versions, steps were created with either two or three truss details. In appseventeen8 a step is now
				// composed of two truss ties - a left tie and a right tie. In order for the step data to behave the same in the DWG, the step must
				// be converted to the new format.
				// For each step detail,
				// 1) split the step detail up into two separate ties and assign the correct properties to each
				// 2) remove the created detail from the list of truss details

				List<IFloorTrussDetail> trussDetails = this.TrussDetails;
				ArrayList detailsFixed = new ArrayList();
				// All widths below are multiples of the web material's actual depth.
				float stepWebThickness = ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;


				// trussDetails grows inside this loop, so Count is read on every pass;
				// detailsFixed stops the new right ties from being split again.
				for ( int i = 0; i < trussDetails.Count; i++ ) {
					FloorTrussDetail detailToRemove = (FloorTrussDetail)trussDetails[i];
					if ( detailToRemove.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail &&
						!detailsFixed.Contains(detailToRemove) ) {
						// left detail
						LegacyTopChordStepDetailProperties originalStepProps = (LegacyTopChordStepDetailProperties)detailToRemove.Properties;
						TopChordStepFloorDetailProperties stepLeftProps = originalStepProps.GetTopChordStepFloorDetailProperties(true);
						stepLeftProps = TopChordStepFloorDetailProperties.New_LeftDetail(stepLeftProps, true);
						detailToRemove.Properties = stepLeftProps;

						// right detail
						TopChordStepFloorDetailProperties stepRightProps = originalStepProps.GetTopChordStepFloorDetailProperties(false);
						stepRightProps = TopChordStepFloorDetailProperties.New_LeftDetail(stepRightProps, false);

						detailsFixed.Add(detailToRemove);

						FPoint stepLocation = detailToRemove.Location;
						float stepWidth = detailToRemove.Width;
						// Both edges are measured from the reference start point, e.g. a step at
						// 100 with width 10 gives 95 for the left tie and 105 for the right.
						float leftMinDistance = this.RefSegment.StartPoint.Distance(stepLocation) - stepWidth / 2;
						float rightMinDistance = this.RefSegment.StartPoint.Distance(stepLocation) + stepWidth / 2;
						// When the left edge of the step lies within two web thicknesses (plus
						// tolerance) of the truss start, a left tie has no room, so the whole
						// detail becomes the right tie.
						if ( leftMinDistance < 2 * stepWebThickness + Daldaren.Shared.Units.ToleranceDistance ) {
							// two ties are overlapping each other, but we still need to split them into two trusses
							// only use the set of properties for the right tie, so one side will have the correct properties
							// and the other will have a width of zero
							detailToRemove.Properties = stepRightProps;
							// the detail needs a new location as well, since it was originally set up with a "left detail" and is thus weighted
							// to the left
							detailToRemove.Location = this.RefSegment.FindPointDistFromEnd(rightMinDistance, 0);
							// detail needs one width for all of its verticals
							detailToRemove.Width = stepRightProps.VerticalWebOffset + (stepWebThickness * (stepRightProps.InnerVerticals + stepRightProps.FullVerticals));
						}
						else {
							// left tie
							detailToRemove.Location = this.RefSegment.FindPointDistFromEnd(leftMinDistance, 0);
							// detail needs one width for all of its verticals
							detailToRemove.Width = stepWebThickness * stepLeftProps.InnerVerticals;
							// The right tie is added only if its half-width of inner verticals
							// leaves at least two web thicknesses before the truss end; otherwise
							// the left tie alone stands.
							if ( this.RefSegment.EndPoint.Distance(stepLocation) - stepWidth / 2 - (stepWebThickness * stepRightProps.InnerVerticals / 2)
								< (2 * stepWebThickness) + Daldaren.Shared.Units.ToleranceDistance ) {
								// right tie overlaps the end in a second-full type of way; no need for anything else
							}
							else {
								// right tie
								FloorTrussDetail newDetail = detailToRemove.CreateCopy();
								newDetail.Properties = stepRightProps;
								// detail needs one width for all of its verticals
								newDetail.Width = stepWebThickness * stepRightProps.InnerVerticals;
								newDetail.Location = this.RefSegment.FindPointDistFromEnd(rightMinDistance, 0);
								trussDetails.Add(newDetail);
								detailsFixed.Add(newDetail);
							}
						}
					}
				}

				// Assign the list back so the setter sees the split ties.
				this.TrussDetails = trussDetails;
			}

			if ( this.FileSerializedVersion <= SerializedVersion.Version_3 ) {
				// Description: In previous versions we always used the "Floor Deap Beam" type name when
				// creating our floor trusses, without setting proper girder status.  We now can set the
				// color and will be setting the girder status.
				string typeStringToUse = Strings.Text(Strings.ID.nam21835_FloorTruss);
				// Deep beams keep their own legacy type name so the type mapping can tell them
				// apart from plain floor trusses.
				if ( this.Properties.TypeDescription.BuildType == Daldaren.Shared.DisplayProperties.Truss.TrussBuildType.FloorDeapBeam ) {
					typeStringToUse = Strings.Text(Strings.ID.nam21836_FloorDeapBeam);
				}

				LormeNix.EntityTypes.EntityType entityType =
					Shared.EntityTypingUtility.MapLegacyTypeToDefinedType(typeStringToUse, properties.Girder);
				this.Properties.TypeDescription.EntityTypeID = entityType.ID;
			}

			if ( FileSerializedVersion <= SerializedVersion.Version_1 ) {
				// remove all FloorTrussMember entities
				for ( int i = this.InternalEntities.Count - 1; i >= 0; i-- ) {
					IEntity entity = this.InternalEntities[i];
					if ( entity is FloorTrussMember ) {
						RemoveEntity(entity);
					}
				}
			}
			// The stored justification is forced to match the entity's own value on every load,
			// whatever the file version.
			if ( this.Properties.HzJustification != this.HzJustification ) {
				// handle bad floor file here as well as migration from FCGP that occurs in IO-Framing
				this.Properties.HzJustification = this.HzJustification;
			}

			if ( FileSerializedVersion <= FloorTruss.SerializedVersion.Version_4 ) {
				// Removing details inside this enumeration assumes TrussDetails returns a list
				// that RemoveFloorTrussDetail does not change under the loop.
				foreach ( IKeyDetail keyDetail in TrussDetails.OfType<IKeyDetail>() ) {
					// A key detail is dropped when its partner is missing or no longer in the job;
					// any detail elsewhere in the job that points back to it is removed first, so
					// no one-sided pair is left.
					if ( (keyDetail.CorrespondingKeyDetail != null &&
						  !keyDetail.CorrespondingKeyDetail.ContainedInJob) ||
						 keyDetail.CorrespondingKeyDetail == null ) {
						foreach ( IKeyDetail allKeyDetail in
								  this.ContainingJob.GetAllEntitiesOfType(typeof(IKeyDetail), true) ) {
							if ( allKeyDetail.CorrespondingKeyDetail != null &&
								 allKeyDetail.CorrespondingKeyDetail == keyDetail ) {
								(allKeyDetail.Parent as IFloorTruss).RemoveFloorTrussDetail(allKeyDetail);
								// Only the first back-reference is removed.
								break;
							}
						}
						RemoveFloorTrussDetail(keyDetail);
					}
				}
			}

			if ( FileSerializedVersion <= FloorTruss.SerializedVersion.Version_5 ) {
				// Description: In previous versions, rim board was placed adjacent to the heel joint.
				// In order to make this property more generic, it would work better when placed at the
				// end of the truss. This code will convert all rim board placed next to the heel joint to be
				// placed at the end, while leveraging the product setting of whether the rim board is at the
				// left or right truss end.
				// Additionally, we're changing the behavior on the number of verticals placed under the
				// bearing edge.  The calc engine adds this all onto one end, rather than which makes more
				// sense for a truss covering a back span to have no vertical members under the front span.
				// The truss data (verticals under bearing edge) needs to be modified as well.
				int defaultVerticalsUnderBE = Int32.MaxValue; // just an arbitrary value when comparing detail ordinals
				List<FloorTrussDetail> rimBoardsToFix = new List<FloorTrussDetail>();
				foreach ( FloorTrussDetail fd in this.TrussDetails ) {
					if ( fd.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail ) {
						//There should be a single bottom chord intermediate detail to the left of the rim board
						//This should be the detail that we want to grab the number of verticals from
						defaultVerticalsUnderBE = ((BottomChordIntermediateDetailProperties)fd.Properties).Verticals;
					}
					else if ( fd.DetailType == FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail ) {
						// a cantilever or rimboard has been placed at the end of the truss over a backspan
						// this will be converted to a rimboard placed at the end of the backspan
						// and the cantilever (now rimboard) will no longer be over the backspan
						rimBoardsToFix.Add(fd);
					}
				}
				if ( rimBoardsToFix.Count > 0 ) {
					// With no intermediate detail, the floor-wide backspan support verticals
					// default is used instead.
					if ( defaultVerticalsUnderBE == Int32.MaxValue ) {
						//Somehow there is a cantilever detail without a bottom chord bearing detail)
						defaultVerticalsUnderBE = this.ParentFloor.Properties.TrussFramingProps.
							CantileverEndDetailProps.BackspanSupportVerticals;
					}
					//else there is a BottomChordIntermediateDetail so no need to change this value

					//There shouldn't be more than one rim board, but allow for that case if it exists)
					foreach ( FloorTrussDetail fd in rimBoardsToFix ) {
						// Every cantilever end detail gets the same vertical count.
						fd.Properties = EndDetailProperties.New_BackspanSupportVerticals((EndDetailProperties)fd.Properties, defaultVerticalsUnderBE);
					}
				}
			}

            // Only Express jobs reset the top chord extension on flush end details, to zero.
            if ( ProgramConfiguration.IsCurrentConfiguration(Configuration.ProgramExpress) 
                 && FileSerializedVersion <= FloorTruss.SerializedVersion.Version_8 ) {
                // The fact about top chord extension is changed with this version
                // Original:  
                // By default top chord extention is set to 1.5 in ProExpress settings.
                // It means when they place a jois, OF would add 1.5" by default to end of truss span.
                // but this fact is just shown in Span value in Macro file, the length will not be changed in Room files.
                // Now id has been removed, and the updating value of top chord extention would cause unload of load and change en dtail location and the number of verticals.
			    float topChordExtensionToRemove = 0;
				List<FloorTrussDetail> flushEndDetailsToFix = new List<FloorTrussDetail>();
				foreach ( FloorTrussDetail fd in this.TrussDetails ) {
					if ( fd.DetailType == FloorTrussDetail.FloorTrussDetailType.FlushEndDetail ) {
						flushEndDetailsToFix.Add(fd);
					}
				}

				if ( flushEndDetailsToFix.Count > 0 ) {
					foreach ( FloorTrussDetail fd in flushEndDetailsToFix ) {
						fd.Properties = EndDetailProperties.New_TopChordExtension((EndDetailProperties)fd.Properties, topChordExtensionToRemove);
					}
				}
			}

			if ( FileSerializedVersion <= FloorTruss.SerializedVersion.Version_7 ) {
				// Cantilevers are rebuilt from the end detail widths; a truss without cantilever
				// end details ends with both at zero.
				LeftCantilever = 0;
				RightCantilever = 0;

				bool trussDetailsChanged = false;
				List<IFloorTrussDetail> trussDetails = this.TrussDetails;

				FloorTrussDetail leftDetail, rightDetail;
				this.GetEndDetails(out leftDetail, out rightDetail);

				if ( leftDetail != null && leftDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail ) {
					LeftCantilever = leftDetail.Width;
					LormeNix.ModeledTruss.Details.ITrussDetail floorTrussDetail = leftDetail as LormeNix.ModeledTruss.Details.ITrussDetail;
					if ( LeftCantilever > Daldaren.Shared.Units.ToleranceDistance &&
						floorTrussDetail != null && floorTrussDetail.DetailDataProvider.FloorEndData != null && floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData != null &&
						floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData.BackspanSupportVerticals > 0 ) {
						LineSeg lineSeg = RefSegment;
						// The new bearing edge detail sits one cantilever length inward from the
						// end detail along the reference direction, e.g. start (0,0), direction
						// (1,0), cantilever 24 gives (24,0).
						FloorTrussDetail newBCBearingDetail = CreateBearingEdgeDetail(
							new FPoint(leftDetail.Location.X + (LeftCantilever * lineSeg.LineDirection.X), leftDetail.Location.Y + (LeftCantilever * lineSeg.LineDirection.Y)));
						newBCBearingDetail.Properties = BottomChordIntermediateDetailProperties.New_Verticals(newBCBearingDetail.Properties as BottomChordIntermediateDetailProperties, floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData.BackspanSupportVerticals);
						// The end detail's backspan verticals move to the new bearing edge detail
						// and are set to zero here so they are not counted twice.
						leftDetail.Properties = EndDetailProperties.New_BackspanSupportVerticals(leftDetail.Properties as EndDetailProperties, 0);
						// The bearing detail is skipped if it would overlap an existing
						// non-cantilever detail, but the verticals were already cleared on the end
						// detail.
						if ( !DoesOverlapExistingNonCantileverDetail(newBCBearingDetail, trussDetails, lineSeg, this) ) {
							trussDetails.Add(newBCBearingDetail);
							trussDetailsChanged = true;
						}
					}
					// The end detail's width now lives in LeftCantilever, so it is zeroed to avoid
					// applying the cantilever twice.
					leftDetail.Width = 0;
				}

				if ( rightDetail != null && rightDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail ) {
					RightCantilever = rightDetail.Width;
					LormeNix.ModeledTruss.Details.ITrussDetail floorTrussDetail = rightDetail as LormeNix.ModeledTruss.Details.ITrussDetail;
					if ( RightCantilever > Daldaren.Shared.Units.ToleranceDistance &&
						floorTrussDetail != null && floorTrussDetail.DetailDataProvider.FloorEndData != null && floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData != null &&
						floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData.BackspanSupportVerticals > 0 ) {
						LineSeg lineSeg = RefSegment;
						// Mirror of the left side: the bearing point is measured back from the
						// right end, against the line direction.
						FloorTrussDetail newBCBearingDetail = CreateBearingEdgeDetail(
							new FPoint(rightDetail.Location.X - (RightCantilever * lineSeg.LineDirection.X), rightDetail.Location.Y - (RightCantilever * lineSeg.LineDirection.Y)));
						newBCBearingDetail.Properties = BottomChordIntermediateDetailProperties.New_Verticals(newBCBearingDetail.Properties as BottomChordIntermediateDetailProperties, floorTrussDetail.DetailDataProvider.FloorEndData.FloorCantileverEndData.BackspanSupportVerticals);
						rightDetail.Properties = EndDetailProperties.New_BackspanSupportVerticals(rightDetail.Properties as EndDetailProperties, 0);
						if ( !DoesOverlapExistingNonCantileverDetail(newBCBearingDetail, trussDetails, lineSeg, this) ) {
							trussDetails.Add(newBCBearingDetail);
							trussDetailsChanged = true;
						}
					}
					// Same as the left side: the width now lives in RightCantilever.
					rightDetail.Width = 0;
				}

				if ( trussDetailsChanged ) {
					// Details are re-sorted by distance from the start point only when a bearing
					// detail was added, since later code expects them in location order.
					trussDetails.Sort(new FloorTrussDetail.FloorTrussDetailSorter(FloorTrussDetail.FloorTrussDetailSorter.SortType.ByLocation, this.RefSegment.StartPoint));
					this.TrussDetails = trussDetails;
				}
			}

			if ( this.FileSerializedVersion <= SerializedVersion.Version_10 ) {
				// Only beam supporters with plies are considered, since the width needs a ply
				// count.
				foreach ( IConnection supportedConnection in this.BearingConnectionObjects.Where(c =>
					Daldaren.ServiceInterfaces.StructuralUtilities.IsBeam(c.Supporter) && c.Supporter is IHasPlies)) {

					if ( this.IsFlushEndConnection(supportedConnection) ) {
						Daldaren.Materials.IMaterial plyMaterial = supportedConnection.Supporter.GetMaterial();
						int ply = (supportedConnection.Supporter as IHasPlies).GetNumberOfPlies();
						// Stores the beam's total width per supporter ID as the ply material's
						// actual width times its ply count, e.g. 1.75 × 3 plies gives 5.25.
						_flushBeamConnections.Add(supportedConnection.Supporter.ID, plyMaterial.ActualWidth * ply);
					}
				}
			}

            if ( !ProgramConfiguration.IsCurrentConfiguration(Configuration.ProgramExpress) 
                && FileSerializedVersion <= SerializedVersion.Version_11 ) {
                // Only non-Express configurations rebuild step data from the step connections.
                var connections = ContainingJob.ConnectionManager.GetAllConnectionInvolvingIStructural(this).Where(c => IsStepConnection(c)).ToList();
                var stepDetails = TrussDetails.Filter<FloorTrussDetail>(false, d => d.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail).ToList();

                if ( stepDetails.Any() ) {
                    foreach ( var sd in stepDetails ) {
                        foreach ( var c in connections ) {
                            // The other side of the connection, whichever way round this truss
                            // sits, must be the step detail's connection object.
                            if ( (c.Supported == this ? c.Supporter : c.Supported).Equals(sd.ConnectionObject) ) {
                                float topChordRightEnd, topChordLeftEnd, stepEndBottom, stepEndTop;
                                // If the connection geometry cannot be read, this step detail is
                                // left as it was.
                                if ( !GetConnectionObjectInformation(c, out topChordLeftEnd, out topChordRightEnd, out stepEndTop, out stepEndBottom) ) {
                                    break;
                                }

                                // Passing the same value twice yields an end location; mixed
                                // values yield the step location between the chord ends.
                                FPoint topChordLeftEndLocation = GetDetailLocation(topChordLeftEnd, topChordLeftEnd);
                                FPoint topChordStepLocation = GetDetailLocation(topChordLeftEnd, topChordRightEnd);
                                FPoint topChordRightEndLocation = GetDetailLocation(topChordRightEnd, topChordRightEnd);

                                // Step length
                                float StepLength = topChordLeftEndLocation.Distance(topChordRightEndLocation);
                                sd.Properties = TopChordStepFloorDetailProperties.New_StepFloorLength((TopChordStepFloorDetailProperties)sd.Properties, StepLength);

                                // Step drop distance
                                float stepDropDist = stepEndTop - stepEndBottom;
                                sd.Properties = TopChordStepFloorDetailProperties.New_StepDropDistance((TopChordStepFloorDetailProperties)sd.Properties, stepDropDist);

                                // Left detail
                                bool isStepLeftCenterAtLeftEnd = TopChordStepFloorDetailProperties.DetermineLeftDetailFromStepFloorCenter(RefSegment.StartPoint.Distance(topChordStepLocation), StepLength, Span);
                                sd.Properties = TopChordStepFloorDetailProperties.New_LeftDetail((TopChordStepFloorDetailProperties)sd.Properties, isStepLeftCenterAtLeftEnd);

                                // NearTrussEnd
                                bool nearTrussEnd = TopChordStepFloorDetailProperties.DetermineIsNearTrussEndFromDetailLocation(isStepLeftCenterAtLeftEnd ? RefSegment.StartPoint.Distance(topChordLeftEndLocation) : RefSegment.StartPoint.Distance(topChordRightEndLocation),
                                                        Span, isStepLeftCenterAtLeftEnd, ProgramConfiguration.IsCurrentConfiguration(Configuration.ProgramExpress));
                                sd.Properties = TopChordStepFloorDetailProperties.New_IsNearTrussEnd((TopChordStepFloorDetailProperties)sd.Properties, nearTrussEnd);                                

                                // Check It is First Full or Second Full (shrink or not shrink)
                                if ( (Properties.TopChordPly * Properties.TopChordDepth) < stepDropDist ) {
                                    float defaultShortChordValue = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(67.5f, Daldaren.Shared.Units.LengthUnits.Inches);
                                    sd.Properties = TopChordStepFloorDetailProperties.New_InnerShortChordLength((TopChordStepFloorDetailProperties)sd.Properties, defaultShortChordValue);
                                    sd.Properties = TopChordStepFloorDetailProperties.New_OuterShortChordLength((TopChordStepFloorDetailProperties)sd.Properties, defaultShortChordValue);
                                }
                                break;
                            }
                        }
                    }

                    //going to loop though all step details a put the outer on beside stepDetail all step details need thoes values, and also remove the outer wit the redundancy
                    for ( int outerIndex = 0; outerIndex < ( stepDetails.Count() - 1 ); outerIndex++ ) {
                        for ( int innerIndex = ( outerIndex + 1 ); innerIndex < stepDetails.Count(); innerIndex++ ) {
                            if ( AreSameStepDetail(stepDetails[outerIndex], stepDetails[innerIndex]) ) {
                                TopChordStepFloorDetailProperties props = stepDetails[outerIndex].Properties as TopChordStepFloorDetailProperties;
                                // Without step properties there is nothing to copy, so the inner
                                // search for this outer detail stops.
                                if ( props == null ) break;

                                List<IFloorTrussDetail> newStepDetails = new List<IFloorTrussDetail>(TrussDetails);

                                IFloorTrussDetail outerSDtoCopyToAnotherTruss = null;
                                IFloorTrussDetail mergedSD = null;

                                // Location.Sign decides which detail sits on the outer side
                                // relative to the LeftDetail direction; that detail keeps its
                                // place and takes the merged detail's inner values as its outer
                                // values.
                                if ( ( props.LeftDetail && stepDetails[outerIndex].Location.Sign(stepDetails[innerIndex].Location) == 1 )
                                    || ( !props.LeftDetail && stepDetails[outerIndex].Location.Sign(stepDetails[innerIndex].Location) == -1 ) ) {
                                    outerSDtoCopyToAnotherTruss = stepDetails[innerIndex];
                                    mergedSD = stepDetails[outerIndex];
                                }
                                else {
                                    outerSDtoCopyToAnotherTruss = stepDetails[outerIndex];
                                    mergedSD = stepDetails[innerIndex];
                                }

                                TopChordStepFloorDetailProperties propsTocopyWitAnotherTruss = mergedSD.Properties as TopChordStepFloorDetailProperties;
                                if ( propsTocopyWitAnotherTruss != null ) {
                                    outerSDtoCopyToAnotherTruss.Properties = TopChordStepFloorDetailProperties.New_OuterRibbonWidth((TopChordStepFloorDetailProperties)outerSDtoCopyToAnotherTruss.Properties, propsTocopyWitAnotherTruss.InnerRibbonWidth);
                                    outerSDtoCopyToAnotherTruss.Properties = TopChordStepFloorDetailProperties.New_OuterOverlapDistance((TopChordStepFloorDetailProperties)outerSDtoCopyToAnotherTruss.Properties, propsTocopyWitAnotherTruss.InnerOverlapDistance);
                                    outerSDtoCopyToAnotherTruss.Properties = TopChordStepFloorDetailProperties.New_OuterVerticals((TopChordStepFloorDetailProperties)outerSDtoCopyToAnotherTruss.Properties, propsTocopyWitAnotherTruss.InnerVerticals);
                                }
                                // Only the merged duplicate is removed, and TrussDetails is
                                // rebuilt from a fresh copy, so stepDetails still holds it; the
                                // break then moves to the next outer index.
                                newStepDetails.Remove(mergedSD);
                                TrussDetails = newStepDetails;
                                break;
                            }
                        }
                    }
                }
            }

            if ( FileSerializedVersion <= SerializedVersion.Version_12 ) {
                //If there any key then modify them
                var keyDetails = TrussDetails.Where(d => (d as FloorTrussDetail) != null && ((d as FloorTrussDetail).DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail || (d as FloorTrussDetail).DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail));

                foreach ( FloorTrussDetail keyDetail in keyDetails.Cast<FloorTrussDetail>() ) {
                    KeyDetailProperties props = keyDetail.Properties as KeyDetailProperties;
                    if ( props != null ) {
                        //Modify key top end height
                        int additionalTopChord = props.TopChordEndDetailProps.AddAdditionalTopChord ? props.TopChordEndDetailProps.AdditionalTopChordPly : 0;
                        // Key height is the truss depth minus the full top chord end height,
                        // including any added top chord plies, e.g. depth 14, chord 3, one extra
                        // ply of 1.5 gives 9.5.
                        var
                        topChordFullEndHeight = Properties.TotalTopChordDepth + Properties.TopChordDepth * additionalTopChord;
                        var tailingTopChordHeight = Properties.TrussDepth - topChordFullEndHeight;
                        keyDetail.Properties = KeyDetailProperties.New_KeyHeight((KeyDetailProperties)keyDetail.Properties, tailingTopChordHeight);

                        //Modify key bearing length
                        var bcBearing = Properties.WebDepth * props.BottomChordEndDetailProps.FirstNotchShortEndVerticals - props.KeyGap;
                        keyDetail.Properties = KeyDetailProperties.New_KeyBearingLength((KeyDetailProperties)keyDetail.Properties, bcBearing);
                    }

                }
            }

            // The version is set to current last, so a later save does not run these upgrades
            // again.
            this.FileSerializedVersion = SerializedVersion.Current;
			return returnValue;
		}

        /// <summary>
        /// This function is used when we are cleaning up for job load only.
        /// This function does return true if the two step detail are same based on the following propreties
        /// LeftDetail, StepFloorLength, StepDropDistance
        /// </summary>
        /// <param name="stepDetail"> Step detail </param>
        /// <param name="otherStepDetail"> Other step detail </param>
        /// <returns></returns>
        private bool AreSameStepDetail(FloorTrussDetail stepDetail, FloorTrussDetail otherStepDetail) {
            if ( stepDetail == null || otherStepDetail == null ) {
                return false;
            }

            TopChordStepFloorDetailProperties stepDetailProperties = stepDetail.Properties as TopChordStepFloorDetailProperties;
            if ( stepDetailProperties != null ) {
                TopChordStepFloorDetailProperties otherStepProp = otherStepDetail.Properties as TopChordStepFloorDetailProperties;
                // Two step details count as one step only when they face the same way, lie one
                // step floor length apart and have a drop within tolerance; the distance test
                // also uses a tolerance.
                if ( otherStepProp != null && stepDetailProperties.LeftDetail == otherStepProp.LeftDetail &&
                     LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(stepDetail.Location.Distance(otherStepDetail.Location), stepDetailProperties.StepFloorLength) &&
                     LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(stepDetailProperties.StepDropDistance, otherStepProp.StepDropDistance) ) {
                    return true;
                }
            }

            return false;
        }
    }
}
