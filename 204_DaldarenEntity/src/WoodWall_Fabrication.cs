/*
 * Rebuilds the framing of a wood wall in one pass by handing out free space, given as region
 * collections, to each component in turn. Plate groups are fabricated first. Their regions are
 * then removed from the pool, and the other engineered components are walked in fabrication order.
 * Each component receives copies of whichever shared region collection its type uses, and the
 * collections are narrowed after it is processed, so list order decides which component claims
 * space first. Components that newly raise LateFabricationFlag are moved later in the list and
 * revisited. Split and splice segments gathered during the walk are applied to the plates
 * afterwards, followed by the final beam pocket, strap blocking, plate break and opening block
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Automation.UtilityFunctions;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties.Wall;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Shared.DrawAdapter;
using Daldaren.ServiceInterfaces;
using LormeNix.Settings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.StructuralAnalysis;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Gui.Types;
using Shared;
using Daldaren.Interfaces;
using EntityWoodWall.Utility;
using EntityWoodWall.Enums;
using EntityWoodWall.Interfaces;

namespace Daldaren.Entity
{
	using Configuration = LormeNix.Settings.Configuration;
	internal partial class WoodWall
	{
		#region Fabrication

		/// <summary>
		/// When the wall has a standalone shear component, the method fabricates that component and
		/// returns before any plate or stud work runs. Otherwise plates must come before everything
		/// else, because later components read the reduced region pool and trim or break the
		/// plates.
		/// </summary>
		private void FabricateSubComponents()
		{
			// Clear for down below
			topPlateComponent = null;
			bottomPlateComponent = null;

			// Called for its effect before sorting; the returned component is not used here.
			GetStudTieComponent(true);

			BottomPlatePackerComponent bottomPlatePackerComponent = this.GetBottomPlatePackerComponent ();

			// Components is sorted before it is copied into engineeredComponents, so the working
			// list starts in the order the main loop walks.
			SortComponents ();

            // This copy of the wall regions is the free-space pool. Plate regions are removed from
            // it, and later it is narrowed by reference as components are placed, while
            // WallRegions itself stays unchanged.
            Region2DCollection fabricationRegions = new Region2DCollection(this.WallRegions);

			this.AdjustRegionsForBottomPlatePackers(ref fabricationRegions, bottomPlatePackerComponent);

			EntityCollection engineeredComponents = new EntityCollection(this.Components);
			// In the standalone case only the first shear component found is fabricated before
			// returning. Otherwise each shear component is inserted at index 0 so it fabricates
			// before the studs; with two of them, the one found last ends up first.
			foreach (ShearComponent component in this.Entities.Filter<ShearComponent>(false))
			{
				if (((CommonWallProperties)this.Properties).ContainsStandaloneShearComponent == true)
				{
					component.Fabricate();
					return;
				}
				else
				{
					// insert this before the studs that confuse them
					engineeredComponents.Insert(component, 0);
				}
			}

			RemoveBeamPocketsNotAbleToFabricate(engineeredComponents, this);

			// Only an unmodified common stud component is emptied. A user-modified one keeps its
			// members and later receives only cripple and sub-member areas.
			CommonStuds studComponent = this.CommonStudComponent;
			if (studComponent != null && studComponent.UserModified == false)
			{
                studComponent.ClearMembers(false);
			}

			// List of horizontal and non h-members
			List<IWoodWallMember> woodWallMembers = new List<IWoodWallMember>();
			// Plate members are split by orientation. Members horizontal within the angle
			// tolerance go to woodWallMembers and all others to woodWallTransverse, and
			// TrimSlopedPlates then uses both lists.
			List<IWoodWallMember> woodWallTransverse = new List<IWoodWallMember>();

            // FABRICATE PLATES
            foreach ( Plates plateGroup in engineeredComponents.GetAllEntitiesOfType(typeof(Plates), false))
			{
				// An unmodified plate group gets fresh holdbacks and is fabricated. A
				// user-modified one is not refabricated and only has its regions updated against
				// the current pool.
				if (plateGroup.UserModified == false)
				{
                    IntersectionJobProperties intersectionProps = this.WallIntersectionProps;
					plateGroup.PlateStartHoldback = this.GetStartHoldback(intersectionProps);
					plateGroup.PlateEndHoldback = this.GetEndHoldback(intersectionProps);

					// A top plate group with an outer plate that is not attached gets its own
					// outer holdbacks. They come from a copy of the intersection properties whose
					// end cutting is Square when the angled connection is Outside and AngleCut
					// otherwise. Working on a copy leaves WallIntersectionProps unchanged for the
					// other groups.
					if ((plateGroup.IsTopPlate() && plateGroup.HasOuterPlate() && !plateGroup.HasAttachedOuterPlate()))
					{
						IntersectionJobProperties outerProperties = new IntersectionJobProperties(this.WallIntersectionProps);
						if (((TopPlateProperties)((TopPlates)this.GetPlateComponent(true)).Properties).AngledConnection == OuterIntersectionJobProperties.Offset.Outside)
						{
							outerProperties.PlateEndCutting = AngledPlateCutting.Square;
						}
						else
						{
							outerProperties.PlateEndCutting = AngledPlateCutting.AngleCut;
						}

						plateGroup.OuterPlateStartHoldback = Plates.HoldBack.NewInstance(this.GetStartHoldback(outerProperties));
						plateGroup.OuterPlateEndHoldback = Plates.HoldBack.NewInstance(this.GetEndHoldback(outerProperties));
					}
					else
					{
						// Otherwise the outer holdbacks mirror the inner ones, but only at an end
						// that has neither a user-defined nor a connection-defined setting, so
						// those settings survive.
						if (plateGroup.IsStartUserDefined() == false && plateGroup.IsStartConnectionDefined() == false)
						{
							plateGroup.OuterPlateStartHoldback = Plates.HoldBack.NewInstance(plateGroup.PlateStartHoldback);
						}

						if (plateGroup.IsEndUserDefined() == false && plateGroup.IsEndConnectionDefined() == false)
						{
							plateGroup.OuterPlateEndHoldback = Plates.HoldBack.NewInstance(plateGroup.PlateEndHoldback);
						}
					}

					// Adjust the holdback for the start and end of the plates when the mitered end uses a 45 degree filler
					if (this.properties.OuterStudProps.MiteredEnd == OuterStudProperties.MiteredEndStud.FourFiveFiller)
					{
						// Each outer stud assembly with a plain or rotated 45 degree filler end
						// replaces the inner plate holdback at that end with one computed using
						// angle-cut ends. Start assemblies touch only the start holdback and all
						// others only the end holdback. Outer holdbacks were already copied above,
						// so they keep the values from before this adjustment.
						foreach (OuterStudAssembly studAssembly in engineeredComponents.GetAllEntitiesOfType(typeof(OuterStudAssembly), false))
						{
							if (studAssembly.WallEnd == WallInputEnd.Start)
							{
								if (studAssembly.Is45DegreeFillerEnd(WallInputEnd.Start) || studAssembly.IsRotated45DegreeFillerEnd(WallInputEnd.Start))
								{
									IntersectionJobProperties jobProperties = new IntersectionJobProperties(this.WallIntersectionProps);

									jobProperties.PlateEndCutting = AngledPlateCutting.AngleCut;
									plateGroup.PlateStartHoldback = Plates.HoldBack.NewInstance(this.GetStartHoldback(jobProperties));
								}
							}
							else
							{
								if (studAssembly.Is45DegreeFillerEnd(WallInputEnd.End) || studAssembly.IsRotated45DegreeFillerEnd(WallInputEnd.End))
								{
									IntersectionJobProperties jobProperties = new IntersectionJobProperties(this.WallIntersectionProps);

									jobProperties.PlateEndCutting = AngledPlateCutting.AngleCut;
									plateGroup.PlateEndHoldback = Plates.HoldBack.NewInstance(this.GetEndHoldback(jobProperties));
								}

							}
						}
					}

					// Limit the regions that this plate can fabricate within
					plateGroup.AvailableRegions = new Region2DCollection(fabricationRegions);
					plateGroup.Parent = this;
					// The group fabricates inside a copy of the pool, so it cannot shrink
					// fabricationRegions. Because the pool is not reduced between groups, no group
					// is limited by another group's plates.
					plateGroup.Fabricate();
				}
				else
				{
					plateGroup.UpdateUserModifiedRegions(fabricationRegions);
				}

				// The recursive search collects members from every level of the group, whether it
				// was just fabricated or kept as user-modified.
				foreach (IWoodWallMember member in plateGroup.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
				{
					if (new LineSeg(member.Start, member.End).IsHorizontal(Units.ToleranceAngle))
					{
						woodWallMembers.Add(member);
					}
					else
					{
						woodWallTransverse.Add(member);
					}
				}
			}

            TrimSlopedPlates(woodWallMembers, woodWallTransverse);

			// Plate space leaves the pool only now, after every group is fabricated and sloped
			// plates are trimmed.
			foreach (Plates plateGroup in engineeredComponents.GetAllEntitiesOfType(typeof(Plates), false))
			{
				fabricationRegions.Remove(plateGroup.Regions);
			}

			// ToList takes a snapshot because system-generated tie plates are deleted inside the
			// loop. User-placed ones are kept and checked against headers, while automatic ones
			// are added again below for plate splices.
			foreach (MetalTiePlateComponent metalTiePlate in this.Entities.Filter<IMetalTiePlateComponent>(true).ToList())
			{
				if (metalTiePlate.SystemGenerated == true)
				{
					metalTiePlate.ClearMetalTiePlateMembers();
					metalTiePlate.Delete();
				}
				else
				{
					metalTiePlate.AdoptOrphanedMetalTiePlates();
					metalTiePlate.FindAndFixHeaderInterference();
				}
			}

			// With automatic tie plates enabled, every plate row that has at least one split gets
			// tie plates at its splices. Rows without splits are skipped.
			foreach (Plates plateGroup in engineeredComponents.Filter<Plates>(false))
			{
				if (this.Properties.AutoMetalTiePlateProps.GenerateAutomaticMetalTiePlates == true)
				{
					foreach (PlateRow plateRow in plateGroup.Entities.Filter<PlateRow>(false))
					{
						if (plateRow.PlateSplits.Count > 0)
						{
							AddMetalTiePlatesToSplices(plateRow);
						}
					}
				}
			}

			// allWallRegions is the extended form of the reduced pool and allWallSides is the
			// reduced pool itself. The other collections are independent copies, so each can be
			// narrowed separately during the loop.
			Region2DCollection allWallRegions = new Region2DCollection(this.GetExtendedWallRegions(fabricationRegions));
			Region2DCollection allWallSides = new Region2DCollection(fabricationRegions);

			Region2DCollection pitchBreakRegions = new Region2DCollection(allWallRegions);
			Region2DCollection junctionRegions = new Region2DCollection(fabricationRegions);
			Region2DCollection commonStudRegions = new Region2DCollection(allWallRegions);
			Region2DCollection addBeamPocketStripRegions = new Region2DCollection(allWallRegions);
			// Critical stud regions start empty, so a junction or outer stud handled before
			// anything adds to them receives an empty collection.
			Region2DCollection criticalStudRegions = new Region2DCollection();

			bool startUsingComponents = false;
			bool endUsingComponents = false;
			bool hasPitchBreak = this.Entities.Contains(typeof(PitchBreak), false);

			// find the last fabricated sheathing component
			IEntity lastSheathingFabricated = null;
			// The sheathing zone latest in the list marks where nailing studs are refreshed in the
			// main loop. The reference is cleared once that step runs.
			for (int i = engineeredComponents.Count - 1; lastSheathingFabricated == null && i > 0; i--)
			{
				if (engineeredComponents[i] is ISheetZone)
				{
					lastSheathingFabricated = engineeredComponents[i];
				}
			}


			// find the last fabricated opening component
			EntityCollection opningAssemblies = engineeredComponents.GetAllEntitiesOfType(typeof(OpeningAssembly), false);
			OpeningAssembly lastOpeningFabricated = null;
			// The latest opening in the list triggers OnLastOpeningFabricated after it is
			// processed, so that hook runs after the openings earlier in the list.
			for (int i = engineeredComponents.Count - 1; lastOpeningFabricated == null && i > 0; i--)
			{
				OpeningAssembly opening = engineeredComponents[i] as OpeningAssembly;
				if (opening != null)
				{
					lastOpeningFabricated = engineeredComponents[i] as OpeningAssembly;
				}
			}

			// find the last fabricated start or end component
			EntityCollection startEndComponents = engineeredComponents.GetAllEntitiesOfType(typeof(IStartEndComponent), false);
			IWoodWallComponent lastStartEnd = null;
			// Both IStartEndComponent and OuterStudAssembly entries count when finding the last
			// one, although startEndComponents holds only the former. The last one found triggers
			// OnLastStartEndComponentFabricated.
			for (int i = engineeredComponents.Count - 1; lastStartEnd == null && i > 0; i--)
			{
				if (engineeredComponents[i] is IStartEndComponent || engineeredComponents[i] is OuterStudAssembly)
				{
					lastStartEnd = engineeredComponents[i] as IWoodWallComponent;
				}
			}

			this.UpdateNailingStudComponents(engineeredComponents);

			// True when nailing studs have the InFrontOfStud priority. It selects how nailers are
			// handled once the last sheathing zone fabricates.
			bool nailingStudsFabricateLast = this.Properties.AutoStudProps.NailingStudFabricationPriority == NailingStudPriority.InFrontOfStud;

			// FABRICATE ALL BEAMPOCKETS AND COMMON STUD COMPONENTS
			LineSegArray memberSpliceLayout = new LineSegArray();
			LineSegArray memberSplitLayout = new LineSegArray();
			// The start and end flags are seeded from any junction marked as a start or end
			// component, so outer studs at a covered end are reduced to end pads. Inside the loop
			// they are also set by any start/end component whose regions are not empty.
			foreach (Junction junction in engineeredComponents.Filter<Junction>(false))
			{
				startUsingComponents = startUsingComponents || junction.StartComponent == true;
				endUsingComponents = endUsingComponents || junction.EndComponent == true;
			}
			// An index loop is needed because the list changes during iteration. Deferred
			// components are moved and i steps back, a nailer refresh can re-sort the list and
			// reset i, and blocking updates can re-sort it.
			for (int i = 0; i < engineeredComponents.Count; i++)
			{
                IWoodWallComponent component = engineeredComponents[i] as IWoodWallComponent;
				// Plates were handled above and skip the whole body, including the region updates
				// at its end.
				if (((component is Plates) == false))
				{
					// Unmodified components always fabricate, and the listed types fabricate even
					// when user-modified. Start and end studs, junctions, beam pockets and
					// accessory blocking enter the switch regardless so their regions are set, but
					// they fabricate only if shouldFabricate is still true afterwards.
					bool shouldFabricate = (component.UserModified == false) ||
						component is ISheetZone ||
						component is OpeningAssembly ||
						component is CommonStuds ||
						component is IBrickwork ||
						component is CustomComponent ||
						component is StudTieComponent;
					if (shouldFabricate == true || component is StartStuds || component is EndStuds || component is Junction || component is BeamPocket || component is AccessoryBlocking)
					{
						switch (component.ComponentTypeName)
						{
							case WoodWallComponent.CommonStuds:
								// make sure all regions for studs are sorted and cleaned
								allWallSides.SortAndClean();
								// Areas are built from the wall sides remaining at this point, so
								// common studs fill only space not yet claimed by earlier
								// components.
								ArrayList commonStudAreas = CreateCommonStudAreas(this, allWallSides);

								// A user-modified component keeps only cripple areas and
								// sub-member group areas, and its regions are limited to those
								// areas, so its other areas are not refabricated.
								if (component.UserModified == true)
								{
									ArrayList stuffToKeep = new ArrayList();
									Region2DCollection regionsToAdd = new Region2DCollection();
									foreach (CommonStudArea area in commonStudAreas)
									{
										if (area.IsCrippleArea() == true || area.IsSubMemberGroup == true)
										{
											stuffToKeep.Add(area);
											regionsToAdd.Add(area);
										}
									}
									((CommonStuds)component).Areas = stuffToKeep;
									component.AvailableRegions = regionsToAdd;
								}
								else
								{
                                    ((CommonStuds)component).Areas = commonStudAreas;
									component.AvailableRegions = new Region2DCollection(allWallSides);
								}

								break;
							case WoodWallComponent.BeamPocket:
								BeamPocket beamPocket = component as BeamPocket;
								component.AvailableRegions = new Region2DCollection(allWallRegions);
								if (component.UserModified == false)
								{
									// An unmodified pocket records the first valid trimmable
									// component whose span contains either pocket edge strictly
									// inside, with the span shrunk by the distance tolerance on
									// each side. For example, with a span of 100 to 200 and a
									// tolerance of 1, an edge at 150 interferes and an edge at
									// 100.5 does not.
									float startMostX = beamPocket.StartMostX;
									float endMostX = beamPocket.EndMostX;
									EntityCollection engineeredComponentsOfMorpableType = this.Entities.GetAllEntitiesOfType(typeof(IMorphComponentsToCrippleComponents), false);
									beamPocket.InterferingOpening = null;
									foreach (IMorphComponentsToCrippleComponents component1 in engineeredComponentsOfMorpableType)
									{
										if (component1.ValidEntityToTrimTo == true && component1.Regions.Count > 0)
										{
											if ((startMostX > (component1.Regions.StartMostX + Units.ToleranceDistance) && startMostX < (component1.Regions.EndMostX - Units.ToleranceDistance)) ||
												(endMostX > (component1.Regions.StartMostX + Units.ToleranceDistance) && endMostX < (component1.Regions.EndMostX - Units.ToleranceDistance)))
											{
												beamPocket.InterferingOpening = component1;
												break;
											}
										}
									}

									// A pocket using existing studs has its margins zeroed here.
									// After plate splits are applied it is fabricated again with
									// adjusted margins, near the end of the method.
									if (!(beamPocket.Properties.UseExistingStuds))
									{
										break;
									}

									beamPocket.Properties.MarginLeft = 0.0F;
									beamPocket.Properties.MarginRight = 0.0F;
								}

								break;
							case WoodWallComponent.StripBrace:
								// Each blocking child of the strip brace gets its own regions from
								// a fresh copy of the wall regions adjusted for that blocking. The
								// strip brace itself takes the common stud regions.
								foreach (IEntity blockingEntity in ((IEntityParent)component).Entities.Filter(false, typeof(IBlockingComponent)).ToList())
								{
									IBlockingComponent blockingComponent = blockingEntity as IBlockingComponent;

									Region2DCollection availableRegions = new Region2DCollection(this.WallRegions);

									this.UpdateAvailableBlockingFabricationRegions(ref availableRegions, blockingComponent);
									
									((IWoodWallComponent)blockingComponent).AvailableRegions = new Region2DCollection(availableRegions);
								}
								component.AvailableRegions = new Region2DCollection(commonStudRegions);
								break;
							case WoodWallComponent.AccessoryBlocking:
								// Accessory blocking works from the full wall regions adjusted for
								// itself, not from the reduced pools.
								Region2DCollection adjustedWallSides = new Region2DCollection(this.WallRegions);
								this.UpdateAvailableBlockingFabricationRegions(ref adjustedWallSides, component as IBlockingComponent);
                                component.AvailableRegions = new Region2DCollection(adjustedWallSides);
								break;
							case WoodWallComponent.Junction:
								Junction junction = component as Junction;

								// An automatic junction takes the junction regions when its
								// template is a ladder and the beam pocket strip regions
								// otherwise, and it also receives nailing width and critical stud
								// regions. A manually input junction takes the full extended wall
								// regions.
								if (junction.IsManuallyInput == false)
								{
                                    junctionRegions.SortAndClean();

									if (junction.Template != null && junction.Template.IsLadder)
									{
                                        junction.AvailableRegions = new Region2DCollection(junctionRegions);
									}
									else
									{
                                        junction.AvailableRegions = new Region2DCollection(addBeamPocketStripRegions);
									}

                                    junction.NailingWidthRegions = new Region2DCollection(junctionRegions);
                                    junction.CriticalStudRegions = new Region2DCollection(criticalStudRegions);
								}
								else
								{
                                    junction.AvailableRegions = new Region2DCollection(allWallRegions);
								}

								// For a template that is not a fixed ladder, shouldFabricate is
								// left as it is. With no template or a fixed ladder, fabrication
								// is skipped whenever the common stud component is user-modified.
								if (junction.Template != null && junction.Template.IsFixedLadder == false)
								{
									break;
								}
								else
								{
									shouldFabricate &= !(this.CommonStudComponent != null && this.CommonStudComponent.UserModified);
								}
								break;
							case WoodWallComponent.StartStud:
							case WoodWallComponent.EndStud:
								OuterStudAssembly outerStud = component as OuterStudAssembly;

								// The start or end flag is chosen by component type. If that end
								// is already covered and the end framing is not a ripped stud, the
								// assembly is cleared, reset to unmodified and only builds end
								// pads. Otherwise it draws from the pool and the critical stud
								// regions gathered so far.
								if ((component.ComponentTypeName == WoodWallComponent.StartStud ? startUsingComponents : endUsingComponents) && outerStud.GetEndFramingType() != EndFramingType.RippedStud)
								{
									outerStud.Clear();
									outerStud.ClearRegions();
									outerStud.UserModified = false;
									outerStud.FabricateEndPads();
									shouldFabricate = false;
								}
								else
								{
                                    outerStud.AvailableRegions = new Region2DCollection(fabricationRegions);
                                    outerStud.CriticalStudRegions = new Region2DCollection(criticalStudRegions);
								}
								break;
							case WoodWallComponent.CriticalStud:
								CriticalStuds criticalStuds = component as CriticalStuds;
								if (criticalStuds.NeedsValidation == false)
								{
                                    criticalStuds.AvailableRegions = new Region2DCollection(allWallSides);
								}
								else
								{
                                    criticalStuds.AvailableRegions = new Region2DCollection(allWallRegions);
								}

								// The stud span is centred on Center with half the total ply width
								// on each side. For example, Center 100 with 3 plies of width 1.5
								// gives a span from 97.75 to 102.25.
								float criticalStudCenterX = criticalStuds.Center;
								float numPlies = criticalStuds.Properties.Plies;
								float studWidth = criticalStuds.Properties.StudWidth;
								float studWidthFromCenter = (numPlies * studWidth) / 2;
								float studStartX = criticalStudCenterX - studWidthFromCenter;
								float studEndX = criticalStudCenterX + studWidthFromCenter;

								// Auto-created critical studs with a connection look up the
								// supported roof beam. When the lookup succeeds and the top plate
								// has an outer plate, top plates above the beam's higher point are
								// trimmed.
								if (criticalStuds.IsAutoCreated && criticalStuds.ConnectionObjects.Count > 0)
								{
									ConnectionObject connectionObject = criticalStuds.ConnectionObj;
									var supportedObj = connectionObject.WorldIntersectionObject();
									Region2D intersectRegion = GetXZLocalIntersection(supportedObj);
									float intersectTop;
                                    float intersectBottom;
									ISupported supported;
                                    if (GetRoofBeamConnectionInfo(intersectRegion, connectionObject, out intersectTop, out intersectBottom, out supported))
									{
										float plateSplitTolerance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0F/96, Daldaren.Shared.Units.LengthUnits.Feet);

										TopPlates topPlate = GetPlateComponent(true) as TopPlates;
										TopPlateProperties topProps = topPlate.Properties as TopPlateProperties;

										Region2DCollection topPlateRegions = topPlate.MaterialRegions.GetEverythingBetween(intersectRegion.XStart - plateSplitTolerance, intersectRegion.XEnd + plateSplitTolerance);

										float plateBottomY;
										float plateBottomXStart;
										float plateBottomXEnd;
										float outerPlateBottomY;
										if (topProps.HasOuterPlate && GetPlateTrimmingInfoFromSupportedEntity(supported.SideLines(), out plateBottomY, out plateBottomXStart, out plateBottomXEnd, out outerPlateBottomY))
										{
											PlateEditType plateEditType = PlateEditType.Split;
											// The edit is a split unless the studs are a start or
											// end component, in which case that end of the plates
											// is trimmed.
											if (criticalStuds.StartComponent)
											{
												plateEditType = PlateEditType.TrimStart;
												plateBottomY = plateBottomXEnd;
												plateBottomXStart = outerPlateBottomY;
											}
											else if (criticalStuds.EndComponent)
											{
												plateEditType = PlateEditType.TrimEnd;
												plateBottomXEnd = plateBottomY;
												outerPlateBottomY = plateBottomXStart;
											}

											// topPlateY is the top of the gathered plate regions
											// less the outer plate width. When no region is found
											// it is float.MinValue, which keeps every comparison
											// below false, so nothing is trimmed.
											float topPlateY = (topPlateRegions.Count > 0) ? topPlateRegions.TopMostY - topPlate.OuterPlateMaterialWidth : float.MinValue;
											float yPosition = Math.Max(intersectTop, intersectBottom);

											// Plates are stepped down from topPlateY one plate
											// width at a time, and each plate whose lower edge is
											// above the beam is trimmed. With topPlateY 100, width
											// 1.5 and a beam top at 98, plate 1 (lower edge 98.5)
											// is trimmed and plate 2 (lower edge 97) is not.
											for (int plateIndex = 1; plateIndex <= topProps.PlateCount; ++plateIndex)
											{
												float currTopPlateY = topPlateY - topPlate.PlateMaterialWidth * plateIndex;
												if (yPosition < currTopPlateY)
												{
													TrimPlates(
														plateEditType,
														plateBottomY,
														plateBottomXStart,
														plateBottomXEnd,
														outerPlateBottomY,
														true,
														topProps.GetNthPlateType(plateIndex));
												}
											}

											// A final trim with the default plate type runs when
											// the beam's higher point lies below topPlateY itself.
											if (yPosition < topPlateY)
											{
												TrimPlates(
													plateEditType,
													plateBottomY,
													plateBottomXStart,
													plateBottomXEnd,
													outerPlateBottomY,
													true,
													default(PlateType));
											}
										}
									}
								}

								EntityCollection engineeredComponentsOfMorpableTypes = this.Entities.GetAllEntitiesOfType(typeof(IMorphComponentsToCrippleComponents), false);
								criticalStuds.CrippleComponent = null;
								// Cripple regions near the stud are matched with a 10 inch
								// tolerance under the truss configuration and with none otherwise.
								float tolerance = ProgramConfiguration.IsCurrentConfiguration(Configuration.BuildingForTruss) ? UnitsFactory.DefaultInstance.DistanceToInternal(10, Daldaren.Shared.Units.LengthUnits.Inches) : 0;
								LineSeg seg = new LineSeg(new FPoint(studStartX, 0), new FPoint(studEndX, 0));
								// Cripple regions from morphable components are added to the
								// studs' available regions. The loop stops at the first valid
								// trimmable component whose span strictly contains the whole stud,
								// and that component becomes the cripple component.
								foreach (IMorphComponentsToCrippleComponents component1 in engineeredComponentsOfMorpableTypes)
								{
									if (component1 is OpeningAssembly)
									{
										OpeningAssembly opening = (component1 as OpeningAssembly);
										// Studs created from a header or jack take only header
										// cripple regions, and none if the opening includes an
										// exterior header. All other studs take header, sill and
										// filler cripple regions wherever those layouts are used.
										if (criticalStuds.CreatedFrom == CriticalStudsCreationType.Header || criticalStuds.CreatedFrom == CriticalStudsCreationType.Jack)
										{
											if ((!opening.Properties.IncludeHeader || opening.Properties.HeaderLocation != MemberWallFacingSide.Exterior) && opening.Properties.HeaderCrippleLayout != CrippleLayoutEnum.None && opening.TopCrippleRegions.Count > 0)
											{
												// header
												Region2DCollection validCrippleRegions = this.FindValidCrippleRegions(seg, opening.TopCrippleRegions, tolerance);
												criticalStuds.AvailableRegions.Add(validCrippleRegions);
											}
										}
										else
										{
											if (opening.Properties.HeaderCrippleLayout != CrippleLayoutEnum.None && opening.TopCrippleRegions.Count > 0)
											{
												// header
												Region2DCollection validCrippleRegions = this.FindValidCrippleRegions(seg, opening.GetCrippleFabricationRegions(MemberType.Header), tolerance);
												criticalStuds.AvailableRegions.Add(validCrippleRegions);
											}

											if (opening.Properties.SillCrippleLayout != CrippleLayoutEnum.None && opening.BottomCrippleRegions.Count > 0)
											{
												Region2DCollection validCrippleRegions = this.FindValidCrippleRegions(seg, opening.GetCrippleFabricationRegions(MemberType.Sill), tolerance);
												criticalStuds.AvailableRegions.Add(validCrippleRegions);
											}

											if (opening.Properties.FillerCrippleLayout != CrippleLayoutEnum.None && opening.FillerCrippleRegions.Count > 0)
											{
												Region2DCollection validCrippleRegions = this.FindValidCrippleRegions(seg, opening.GetCrippleFabricationRegions(MemberType.Cripple), tolerance);
												criticalStuds.AvailableRegions.Add(validCrippleRegions);
											}
										}
									}
									else if (component1 is CustomComponent)
									{
										CustomComponent custom = component1 as CustomComponent;
										criticalStuds.AvailableRegions.Add(custom.TopCrippleRegions);
										criticalStuds.AvailableRegions.Add(custom.BottomCrippleRegions);
										criticalStuds.AvailableRegions.Add(custom.FillerCrippleRegions);

										// Remove nailer regions from critical stud available regions
                                        criticalStuds.AvailableRegions.Remove(custom.FabricatedCrippleNailers);
									}
									else if (criticalStuds.CreatedFrom != CriticalStudsCreationType.RoofCutParam && criticalStuds.CreatedFrom != CriticalStudsCreationType.FoundationCutParam)
									{
										criticalStuds.AvailableRegions.Add(component1.Regions);
									}

									if (component1.ValidEntityToTrimTo == true && component1.Regions.Count > 0 && studStartX > component1.Regions.StartMostX && studEndX < component1.Regions.EndMostX)
									{
										criticalStuds.CrippleComponent = component1;
										break;
									}
								}

								// If we didn't assign a cripple component on purpose then look in the Beam Pockets
								if (criticalStuds.CrippleComponent == null)
								{
									EntityCollection engineeredComponentsOfMorpableType = this.Entities.GetAllEntitiesOfType(typeof(BeamPocket), false);
									criticalStuds.InBeampocket = null;
									foreach (BeamPocket pocket in engineeredComponentsOfMorpableType)
									{
										if (pocket.Regions.Count > 0 && studStartX > pocket.Regions.StartMostX && studEndX < pocket.Regions.EndMostX)
										{
											criticalStuds.InBeampocket = pocket;
											break;
										}
									}
								}
								break;
							case WoodWallComponent.PitchBreak:
								pitchBreakRegions.SortAndClean();
								component.AvailableRegions = new Region2DCollection(pitchBreakRegions);
								break;
							case WoodWallComponent.CavityFiller:
								// Cavity fillers get new regions only when the wall has filler
								// entities; otherwise their regions are left unchanged.
								if (this.WallCavityFillerEntities.Count() > 0)
								{
									component.AvailableRegions = FabricateSubComponentCavityFiller((WallCavityFiller)component);
								}
								break;
							case WoodWallComponent.BottomPlate:
							case WoodWallComponent.TopPlate:
								break;
							default:
								component.AvailableRegions = new Region2DCollection(allWallRegions);
								break;
						}

						if (shouldFabricate == true)
						{
							component.Parent = this;
							// The flag is captured before Fabricate so a component that newly asks
							// for late fabrication can be detected. It is then moved, and i steps
							// back so the entry that slides into this index is not skipped.
							bool oldLateFabricationFlag = component.LateFabricationFlag;
                            
							component.Fabricate();

							if (component.LateFabricationFlag == true && oldLateFabricationFlag == false)
							{
								InsertComponentBasedOnFabricationOrder(component, engineeredComponents);
								--i;
							}

							// This applies only to the last sheathing zone when auto nailing studs
							// are on. Once its fabrication is final and nailers do not go last,
							// nailing studs are refreshed. If auto nailers exist, the list is
							// re-sorted and i is reset to the sheathing entry so the loop resumes
							// after it.
							if (this.Properties.AutoStudProps.AutoCreateNailingStuds == true && lastSheathingFabricated == component)
							{
								if ((component.LateFabricationFlag == true && oldLateFabricationFlag == true) || component.LateFabricationFlag == false)
								{
									if (nailingStudsFabricateLast == false)
									{
										this.UpdateNailingStudComponents(engineeredComponents);
										if (engineeredComponents.OfType<CriticalStuds>().Any(e => e.IsAutoCreated && e.IsNailer))
										{
											engineeredComponents.Sort(new ComponentSorter(SortType.Fabrication));
											i = engineeredComponents.IndexOf(lastSheathingFabricated);
										}
									}

									lastSheathingFabricated = null;
								}
								else if (component.LateFabricationFlag == true)
								{
									if (nailingStudsFabricateLast == true)
									{
										IEntity currentComponent = engineeredComponents[i];
										this.UpdateNailingStudComponents(engineeredComponents);
										engineeredComponents.Sort(new ComponentSorter(SortType.Fabrication));
										i = engineeredComponents.IndexOf(currentComponent);
									}
									else
									{
										int componentIndex = engineeredComponents.IndexOf(component as IEntity);
										List<CriticalStuds> nailers = new List<CriticalStuds>();
										for (int index = i; index < engineeredComponents.Count; index++)
										{
											CriticalStuds nailer = engineeredComponents[index] as CriticalStuds;
											if (nailer != null && nailer.IsAutoCreated && nailer.IsNailer)
											{
												nailers.Add(nailer);
											}
										}

										foreach (CriticalStuds nailer in nailers)
										{
											engineeredComponents.Remove(nailer);
											engineeredComponents.Insert(nailer, componentIndex);
										}
									}
								}
							}

							IPortalComponent portalComponent = component as IPortalComponent;
							if (portalComponent != null)
							{
								// Update the available fabrication regions for portals so that blocking and nailers will see them.
								this.UpdateAvailableFabricationRegions(component, allWallRegions, allWallSides, ref junctionRegions, ref criticalStudRegions, ref addBeamPocketStripRegions, ref fabricationRegions);
							}

							// A newly deferred component that is not an opening skips plate
							// trimming, the last-component hooks and the region updates, since it
							// is processed again at its new place.
							if (component.LateFabricationFlag == true && oldLateFabricationFlag == false && component is OpeningAssembly == false)
							{
								continue;
							}
						}

						// Beam pockets with regions break plates now unless they use existing
						// studs, which are handled after plate splits. Other plate-breaking
						// components break plates immediately.
						if (component is BeamPocket && component.Regions.IsEmpty() == false)
						{
							BeamPocket pocket = component as BeamPocket;
							if (pocket.Properties.UseExistingStuds == false)
							{
								pocket.TrimAndBreakPlates();
							}
						}
						else if (component is IBreakAndTrimPlates)
						{
							(component as IBreakAndTrimPlates).TrimAndBreakPlates();
						}
						if (lastOpeningFabricated == component)
						{
							this.OnLastOpeningFabricated(opningAssemblies, allWallSides, pitchBreakRegions, hasPitchBreak);
							lastOpeningFabricated = null;
						}
						if (lastStartEnd == component)
						{
							this.OnLastStartEndComponentFabricated(startEndComponents, allWallSides);
							lastStartEnd = null;
						}
					}

					IStartEndComponent startEndComponent = component as IStartEndComponent;
					if (startEndComponent != null && component.Regions.IsEmpty() == false)
					{
						startUsingComponents = startUsingComponents || startEndComponent.StartComponent == true;
						endUsingComponents = endUsingComponents || startEndComponent.EndComponent == true;
					}

					// Every processed component narrows the shared pools, whether or not it
					// fabricated, so later components do not build into its space.
					this.UpdateAvailableFabricationRegions(component, allWallRegions, allWallSides, ref junctionRegions, ref criticalStudRegions, ref addBeamPocketStripRegions, ref fabricationRegions);

					if (hasPitchBreak && (component is OpeningAssembly) == false)
					{
						UpdateAvailablePitchBreakFabricationRegions(pitchBreakRegions, component);
					}

					CommonStuds commonStud = component as CommonStuds;
					if (commonStud != null)
					{
						// Once common studs exist, each opening's header is adjusted to the
						// nearest stud and studs are shifted around its header supports. The studs
						// returned for that region are given back to the opening.
						foreach (OpeningAssembly opening in opningAssemblies)
						{
							AdjustHeaderToNearestStud(opening);

							IEnumerable<IWoodWallMember> criticalStudsForRegion;
							commonStud.ShiftStudsAroundWoodWallMembers(opening.GetHeaderSupports(), out criticalStudsForRegion);
							opening.AddCriticalSupportStuds(criticalStudsForRegion);
						}

						// Update Automatic Blocking since common studs are placed.
						if (this.Properties.BlockingProps.PlaceAutoBlocking && this.Properties.BlockingProps.AutomaticRowPlacement == AutomaticBlockingRowPlacement.OneStudSpacing)
						{
							// Automatic blocking at one-stud spacing depends on stud positions, so
							// it is refreshed here. The list is re-sorted if it changed, but i is
							// not reset.
							if (this.UpdateAutoBlockingComponent(engineeredComponents))
							{
								engineeredComponents.Sort(new ComponentSorter(SortType.Fabrication));
							}
						}
					}

					// All types except plates, sheathing, strip braces, tie plates, manually added
					// pieces and None add split and splice segments, which are applied after the
					// loop.
					if (component.ComponentTypeName != WoodWallComponent.BottomPlate && component.ComponentTypeName != WoodWallComponent.None && component.ComponentTypeName != WoodWallComponent.Sheathing && component.ComponentTypeName != WoodWallComponent.StripBrace && component.ComponentTypeName != WoodWallComponent.TiePlate && component.ComponentTypeName != WoodWallComponent.TopPlate && component.ComponentTypeName != WoodWallComponent.ManuallyAddedPieces)
					{
						CalculatePlateSplitsForVerticalMembers(component, memberSpliceLayout, memberSplitLayout);
					}
				}
			}

            TrimBottomPlatesForOpenings(opningAssemblies);

			// Lay out the plate splits - keeping in mind that the corners don't have plates and the openings shouldn't have splits through them.
			memberSplitLayout = memberSplitLayout.MergeSegments();
			// Segments are merged so overlapping ranges give one trim each. Every trim spans the
			// segment's X range whatever the point order, with splits passing false and splices
			// passing true.
			foreach (LineSeg split in memberSplitLayout)
			{
				TrimPlates(PlateEditType.Split, Math.Min(split[0].X, split[1].X), 0, Math.Max(split[0].X, split[1].X), 0, false);
			}

			memberSpliceLayout = memberSpliceLayout.MergeSegments();
			foreach (LineSeg plateArea in memberSpliceLayout)
			{
				TrimPlates(PlateEditType.Split, Math.Min(plateArea[0].X, plateArea[1].X), 0, Math.Max(plateArea[0].X, plateArea[1].X), 0, true);
			}

			// When header placement is set, header plates are trimmed at outer stud assemblies and
			// at junctions marked as start or end components.
			if (this.Properties.PerWallPlateProps.CreateWallHeaderPlacement != WallHeaderPlacement.None)
			{
				var intermediateEntries = engineeredComponents.GetAllEntitiesOfType(typeof(OuterStudAssembly), false);
				intermediateEntries.Add(new EntityCollection(engineeredComponents.OfType<IJunction>().Where(junction => ((IStartEndComponent)junction).StartComponent || ((IStartEndComponent)junction).EndComponent)));

				if (intermediateEntries.Count > 0) 
				{
					this.TrimHeaderPlates(intermediateEntries);
				}
			}

			// FABRICATE BEAMPOCKET AND OPENING TO OPENING BLOCKS AFTER PLATE GAPS ARE TRIMMED OUT
			foreach (BeamPocket beamPocket in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(BeamPocket), true))
			{
				if (beamPocket.Properties.UseExistingStuds == true)
				{
					beamPocket.AdjustLeftRightMargins();
					beamPocket.Fabricate();
					beamPocket.TrimAndBreakPlates();
				}
			}

			// Strap blocking needs the common stud regions narrowed for it first, and each
			// opening's bottom plates are trimmed again after its blocking is added.
			if (HaveOpeningStrapBlocking(opningAssemblies))
			{
				UpdateAvailableOpeningStrapBlockingFabricationRegions(commonStudRegions);
				foreach (OpeningAssembly opening in opningAssemblies)
				{
					opening.FabricateStrapBlocking(commonStudRegions);
                    TrimBottomPlatesForOpening(opening);
				}
			}

            foreach (WoodWallTrussHeader header in engineeredComponents.Filter<WoodWallTrussHeader>(true))
			{
				header.GetOpeningMembersToAddToHeaderComponent();
			}

			// Holdbacks move before plates are broken, and markups are updated afterwards because
			// breaking adds new plate pieces.
			MoveOverlapHoldbackToClosestStud(allWallRegions);
			BreakPlates(allWallRegions);

			// because plates have been added after this point, we need
			// to update the markup regions of the new plates that have been added to the wall
			foreach (Plates plates in engineeredComponents.GetAllEntitiesOfType(typeof(Plates), false))
			{
				plates.UpdatePlateMarkups();
			}

            foreach (OpeningAssembly opening in opningAssemblies)
            {
                // Blocks around openings come last, after every plate split, trim and break.
                opening.FabricateBlocksAroundOpening();
			}

			foreach (IEntity entity in engineeredComponents)
			{
				this.EntityChanged(entity, EntityChangeType.LabelMessage);
			}

			// The fixed ladder count is rebuilt from zero on every pass, from Junctions rather
			// than from the working list.
			this.numberOfFixedLadders = 0;
			foreach (IJunction junction in this.Junctions)
			{
				if (junction.Template != null && junction.Template.IsFixedLadder)
				{
					++this.numberOfFixedLadders;
				}
			}
		}
		#endregion
	}
}
