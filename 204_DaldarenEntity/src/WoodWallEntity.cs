/*
 * Builds and maintains blocking for a wood wall: it works out the heights of automatic blocking
 * rows, rebuilds those rows as AutomaticBlocking groups, groups existing plate-packer members into
 * rows, narrows the regions a blocking component may be fabricated in, and adds or removes the
 * wall's seam-blocking component. UpdateAutomaticBlocking drives the row path. It first clears old
 * rows through RemoveAllAutomaticBlocking, then gets heights from GetStandardNogHeights and
 * GetExtraNogHeights and calls CreateBlockingRow once per height. The height methods read
 * Properties.BlockingProps, and GetStandardNogHeights can replace that object when rows are spaced
 * equally, so later reads see the rewritten spacing and offset. Region trimming, interference
 * checks and the flat-member rule read job-level blocking settings through ContainingJob.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using LormeNix.BuildingCode.UIInterface;
using LormeNix.Common.BusinessEntities;
using LormeNix.Defaults.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Computing;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API;
using LormeNix.Materials.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledWall.Interface;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Woodwall.Utilities;

using Daldaren;
using Daldaren.Entity;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Undo;
using Daldaren.ServiceInterfaces.Undo.Base_Classes.UndoCommands;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Stacking;
using Daldaren.Shared.DisplayProperties.Wall;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.WModelDataProvider;
using Daldaren.Woodwall.Utilities;

using PropertiesCommonWall;
using PropertiesCommonWall.DisplayProperties;

using PropertiesWoodWall;

using EntityWoodWallUtilities;
using EntityCommonWall.WallPlanChecker;

using LormeNix.Geometry.Transformations;

using Daldaren.Utility;
using LormeNix.ModeledWall;
#endregion


namespace Daldaren.Entity
{
	#region WoodWall
	/// <summary>
	/// WoodWall = model object
	/// </summary>
	partial class WoodWall : CommonWall, IWoodWall
	{
		#region stackable

		[NonSerialized]
		private float stackableHeight
			= 0f;

		[NonSerialized]
		private float stackableLength
			= 0f;

		[NonSerialized]
		private float stackableManufacturedHeight
			= 0f;

		[NonSerialized]
		private float stackingLfSheetExt
			= 0f;

		[NonSerialized]
		private float stackingRtSheetExt
			= 0f;

		[NonSerialized]
		private float stackingTopSheetExt
			= 0f;

		[NonSerialized]
		private float stackingBtmSheetExt
			= 0f;

		[NonSerialized]
		private PolygonN stackableElevationPolygon
			= null;

		[NonSerialized]
		private PolygonN stackingTopPlatesPolygon
			= null;

		[NonSerialized]
		private PolygonN stackingBtmPlatesPolygon
			= null;

		[NonSerialized]
		private Polygon4 stackableMaxBoundingElevationPolygon
			= null;

		[NonSerialized]
		private DisplayStackedWallPanelProperties stackedDisplayProperties
			= null;

		[NonSerialized]
		private DisplayPropertiesBase stackableDisplayProperties
			= null;

		/// <summary>
		/// Unlike the stacking caches above it, this field carries no NonSerialized attribute.
		/// </summary>
		private IStackedPanelEx stackedPanel
			= null;

		#endregion stackable

		#region Locals

		#region > Nesting Levels
		/// NESTING LEVELS
		/// Make sure any new nesting levels have a unique value. 
		/// For example -113 should not be added since MinorComponent-MaterialSeam has the same value.
		/// OR
		/// Add a negative or positive sign so they don't confilict.
		private const int nestLevelNone = 0;
		private const int nestLevelLeftHeight = -1;
		private const int nestLevelOverallHeight = -2;
		private const int nestLevelRightHeight = 1;
		private const int nestLevelSquare = 105;
		private const int nestLevelHeaderExtension = 107;
		private const int nestLevelVTP = 1;
		private const int nestLevelMajorComponent = -1;
		private const int nestLevelBottomPlatePackerCount = 105;
		#endregion

		[NonSerialized]
		private Region2DCollection _regions2D = null;   // This is NEVER persisted - needs re-created whenever a File->open happens, or modeler loads layout from the database
		/// <summary>
		/// The wall's properties object; the blocking code reads BlockingProps and
		/// SeamBlockingProps from it through the Properties accessor.
		/// </summary>
		private WoodWallProperties properties;

		[NonSerialized]
		private ExternalInterferenceComponent _externalInterferences;
		[NonSerialized]
		private int numberOfFabrications = 0;

		private ConsolidatedMaterialListItemCollection materialListItems;
		[NonSerialized]
		private PartLabelSettings elevPartLabelSettings;

		[NonSerialized]
		private LineSeg leftFabricatedSegment = null;
		[NonSerialized]
		private LineSeg rightFabricatedSegment = null;

		[NonSerialized]
		private List<IMemberContactArea> memberContactAreas = null;
		[NonSerialized]
		private List<IWallTieDown> wallTieDowns = null;

		
		private GenericWallReferenceSide _currentWallReferenceSide = GenericWallReferenceSide.BottomChord;

		private List<IAssemblyGroup> _assemblyGroups;

		[NonSerialized]
		private float _leftEdgePanelHoldBack = 0f;
		ArrayList pointLoads = null;

		[NonSerialized]
		private bool CLEANUPONLY_NeedsRefab = false;

		private PlanViewTransformer btmPlateViewPlanViewTransformer = null;
		private float btmPlateViewStartHeight = -1f;

		[NonSerialized]
		private float totalShippingWeight = -1f;

		private WoodWallLoadApplicator wallLoadApplicator = null;

		[NonSerialized]
		private IEditablePlates topPlateComponent;
		[NonSerialized]
		private IEditablePlates bottomPlateComponent;

		/// <summary>
		/// The vertical sheet seams and vertical seams are not marked NonSerialized, while their
		/// merged form below is rebuilt after a file is opened.
		/// </summary>
		private EntityWoodWall.SheetSeam.SheetSeamArray verticalSheetSeams;
		private LineSegArray verticalSeams;
		[NonSerialized]		// We don't persist the merged - since they are exactly like the un-merged ones stored above.  Therefore on a File->Open - we have to rebuild them.
		private LineSegArray mergedVerticalSeams;

		#region > Docking
		/// <summary>
		/// Starts at -1 and is not marked NonSerialized, unlike the caches above.
		/// </summary>
		private int FileSerializedVersion = -1;
		private bool delayedCleanUpOldHeaderMembers = false;
		private bool needToDoJunctionMapping = false;
		#endregion

		private Daldaren.ServiceInterfaces.EntityReviewStatus reviewStatus = Daldaren.ServiceInterfaces.EntityReviewStatus.NeedsReview;
		private List<IWoodWallMember> _memberUsedForLifting = null;

		//New code for nailing regions
		private NailingRegionComponentCollection _nailingRegionComponentsCollection = null;
		[NonSerialized]
		private bool _requiresNailingRegionPropertiesCopy = false;
		[NonSerialized]
		private NailingRegionComponentCollection _sourceNailingRegionComponentCollectionToCopy = null;
		private PropertiesBase _selectedNailingLibraryTemplate = null;

		//End of code for nailing regions

		private IStudAlignmentEntity shouldBeAlignedTo;
		private IStudAlignmentEntity shouldLinkTo;

		#endregion Locals

		#region Interface: IWoodWall

		IEnumerable<IList<IWoodWallMember>> IWoodWall.GetUniqueHeightBlockGroups()
		{
			// Collects every nested WoodWallMember whose type is PlatePacker; the true argument to
			// Filter is kept as given.
			IEnumerable<IWoodWallMember> justBlocking = this.Entities.Filter(true, typeof(WoodWallMember))
				.Where(member => ((WoodWallMember)member).Type == Member.MemberType.PlatePacker)
				.Cast<IWoodWallMember>();

			//First we split out the rows
			List<List<IWoodWallMember>> eachRow = new List<List<IWoodWallMember>>();

			// Each block joins the first row whose first member has a centre line equivalent to
			// its own within the distance tolerance. If no row matches, the block starts a new
			// row. Matching is against a row's first member only, so a row keeps its first block's
			// line as its reference.
			foreach (var block in justBlocking)
			{
				List<IWoodWallMember> row = null;
				foreach (var members in eachRow)
				{
					//We're sorting our rows into X groupings
					//If members of a row are different lengths, or off slightly from the first members
					if (block.CenterLine.EquivalentLine(members[0].CenterLine, Shared.Units.ToleranceDistance))
					{
						row = members;
						break;
					}
				}

				if (row == null)
				{
					eachRow.Add(new List<IWoodWallMember>() { block });
				}
				else
				{
					row.Add(block);
				}
			}

			foreach (List<IWoodWallMember> eachGrouping in eachRow)
			{
				// Orders each row along the wall from its starting end. Normally rows ascend by
				// SmallestX. When StartsAtRightEnd is set, the comparer returns 1 for a smaller
				// key, so rows descend by GreatestX. For example, blocks with GreatestX 10 and 30
				// come out as 30 then 10.
				eachGrouping.Sort((block1, block2) =>
				{
					float first = this.StartsAtRightEnd ? block1.GreatestX : block1.SmallestX;
					float second = this.StartsAtRightEnd ? block2.GreatestX : block2.SmallestX;

					//we sorting our rows of blocks left to right.
					if (first < second)
					{
						return this.StartsAtRightEnd ? 1 : -1;
					}
					else if (first > second)
					{
						return this.StartsAtRightEnd ? -1 : 1;
					}
					return 0;
				});
			}

			// Returns an empty sequence when the wall has no plate packers; rows and their members
			// are the live member objects, not copies.
			return eachRow;
		}


		float IWoodWall.GetBlockDimHeight(IWoodWallMember block, float atX, WallAutoDimensionProperties dimProps)
		{
			// Starting the extremes at MinValue and MaxValue lets either intersection set them. If
			// neither side segment meets the line, those sentinel values reach
			// CalcBlockingDimensionHeight unchanged.
			float highestIntersect = float.MinValue;
			float lowestIntersect = float.MaxValue;
			// The line is built from atX, and only the block's left and right segments are tested
			// against it, so the result depends on where those two edges cross it.
			LineEq line = new LineEq(1.0f, 0f, atX);
			FPoint testPoint;


			if (block.LeftSegment.Intersect(line, out testPoint))
			{
				highestIntersect = Math.Max(highestIntersect, testPoint.Y);
				lowestIntersect = Math.Min(lowestIntersect, testPoint.Y);
			}

			if (block.RightSegment.Intersect(line, out testPoint))
			{
				highestIntersect = Math.Max(highestIntersect, testPoint.Y);
				lowestIntersect = Math.Min(lowestIntersect, testPoint.Y);
			}


			return this.CalcBlockingDimensionHeight(dimProps, highestIntersect, lowestIntersect);
		}

		/// <summary>
		/// The list of heights the row-blocking will be at.
		/// </summary>
		/// <returns></returns>
		public List<float> GetNogHeights()
		{
			// Standard rows come first and extra rows follow, in the order of ExtraRowProps. Any
			// side effect of GetStandardNogHeights on BlockingProps happens before the extra
			// heights are read.
			List<float> list = GetStandardNogHeights();
			list.AddRange(GetExtraNogHeights());
			return list;
		}

		/// <summary>
		/// The list of heights the row-blocking will be at.
		/// </summary>
		/// <returns></returns>
		public List<float> GetStandardNogHeights()
		{
			// Returns an empty list when PlaceAutoBlocking is off.
			List<float> noggingHeights = new List<float>();

			AutomaticBlockingProperties autoBlockingProps = this.Properties.BlockingProps;
			if (autoBlockingProps.PlaceAutoBlocking)
			{
				//These are the large heights of the wall - not the heights of each line of material
				float outsideHeight = this.TopHeightLocal();
				float insideHeight = this.BottomHeightLocal();

				//we spaced from the top to the bottom, or bottom to the top?
				float incrimentalDirection =
					autoBlockingProps.AutomaticRowPlacement == AutomaticBlockingRowPlacement.SpaceFromTop
						? -1
						: 1;
				//How far we add or subtract from our signal height
				float incrimentalValue = autoBlockingProps.RowSpacing * incrimentalDirection;

				float currentHeight = autoBlockingProps.InitialOffset;

				// For equal spacing, the spacing is derived from the longest CornerBlocking member
				// found anywhere in the wall. With no such member, the plain RowSpacing and
				// InitialOffset are used unchanged.
				if (autoBlockingProps.AutomaticRowPlacement == AutomaticBlockingRowPlacement.SpaceEqually)
				{
					IEnumerable<WoodWallMember> midHeightBlocks = this.Entities.Filter<WoodWallMember>(true, member => member.Type == Member.MemberType.CornerBlocking);
					var tallestBlock = midHeightBlocks?.OrderBy(member => member.LongestLength()).LastOrDefault();

					//Now we space the blocking evenly
					if (tallestBlock != null)
					{
						float lengthOfBiggestBlock = tallestBlock.LongestLength();

						// Calculate Incrimental Distance
						incrimentalValue = GetEqualSpacing(autoBlockingProps.RowSpacing, lengthOfBiggestBlock);

						if (!incrimentalValue.IsZero())
						{
							// With a usable spacing, the offset and the raised bottom height are
							// written back into a new AutomaticBlockingProperties. Calling this
							// method therefore changes Properties.BlockingProps, and later calls
							// start from the rewritten values.
							currentHeight = GetInitialOffset(autoBlockingProps, incrimentalValue);

							insideHeight = this.BottomHeightLocal(true);
							AutomaticBlockingProperties updateAutoBlockingProps =
								AutomaticBlockingProperties.NewInstance(autoBlockingProps.AutomaticRowPlacement,
									insideHeight + currentHeight, incrimentalValue, autoBlockingProps.RowProps,
									autoBlockingProps.ExtraRowProps);

							this.Properties.BlockingProps = updateAutoBlockingProps;
						}
						else
						{
							// With zero spacing, the start is pushed to the top height. The strict
							// less-than test in the loop then fails at once when the top plate
							// width is not negative, so no standard rows are produced.
							currentHeight = outsideHeight - insideHeight;
						}
					}
				}

				float currentSpotOne;

				if (autoBlockingProps.AutomaticRowPlacement == AutomaticBlockingRowPlacement.SpaceFromTop)
				{
					currentSpotOne = outsideHeight - currentHeight;
				}
				else
				{
					currentSpotOne = insideHeight + currentHeight;
				}

				// The loop keeps rows strictly between the top plates and the bottom plates. For
				// example, with bottom 0, top 100, plates 3 wide, offset 30 and spacing 24 from
				// the bottom, rows land at 30, 54 and 78, and 102 stops the loop. Spacing from the
				// top gives 70, 46 and 22, and -2 stops it.
				float endBound = GetPlateComponent(true).TotalPlateWidth;
				float inBound = GetPlateComponent(false).TotalPlateWidth;

				//Adding the blocking rows to the list
				while (currentSpotOne < outsideHeight - endBound && currentSpotOne > insideHeight + inBound)
				{
					noggingHeights.Add(currentSpotOne);
					currentSpotOne += incrimentalValue;
				}
			}

			return noggingHeights;
		}

		/// <summary>
		/// Generates the heights of the extra manually set blocking rows.
		/// </summary>
		/// <returns></returns>
		public List<float> GetExtraNogHeights()
		{
			// Extra rows are placed at their own Height above the bottom height. Unlike standard
			// rows, they are not checked against the plate widths.
			List<float> noggingHeights = new List<float>();

			AutomaticBlockingProperties autoBlockingProps = this.Properties.BlockingProps;
			if (autoBlockingProps.PlaceAutoBlocking)
			{
				float insideHeight = this.BottomHeightLocal();

				foreach (IBlockingProperties blockProp in autoBlockingProps.ExtraRowProps)
				{
					float distance = insideHeight + blockProp.Height;
					noggingHeights.Add(distance);
				}
			}

			return noggingHeights;
		}

		void IWoodWall.UpdateAutomaticBlocking(out bool needRefab)
		{
			needRefab = false;

			AutomaticBlockingProperties autoBlockingProps = this.Properties.BlockingProps;

			// Old automatic rows are always removed first, so turning PlaceAutoBlocking off clears
			// them. needRefab becomes true if any group was removed.
			needRefab |= this.RemoveAllAutomaticBlocking();

			//No need to add more AutoBlocking if it isn't there
			if (autoBlockingProps.PlaceAutoBlocking)
			{
				List<float> noggingHeights = this.GetStandardNogHeights();
				List<float> extraBlocking = this.GetExtraNogHeights();

				// Every row spans the full extent of the wall regions, from StartMostX to
				// EndMostX, and is trimmed later by the row's own logic.
				float blockingStart = this.WallRegions.StartMostX;
				float blockingEnd = this.WallRegions.EndMostX;

				AccessoryBlockingProperties blockingProps =
					new AccessoryBlockingProperties(autoBlockingProps.RowProps);

				// Only HorzSymetrical placement makes standard rows alternate block heights; extra
				// rows always pass false.
				bool blockHeightsAlternate = autoBlockingProps.AutomaticRowPlacement == AutomaticBlockingRowPlacement.HorzSymetrical;

				foreach (float height in noggingHeights)
				{
					needRefab |= this.CreateBlockingRow(blockingProps, height, blockHeightsAlternate, blockingStart, blockingEnd);
				}

				// The index pairs each extra row with the height GetExtraNogHeights computed for
				// it. Both walk ExtraRowProps in the same order, so the list and the loop line up
				// entry by entry.
				int i = 0;
				foreach (IBlockingProperties blockProp in autoBlockingProps.ExtraRowProps)
				{
					needRefab |= this.CreateBlockingRow(
						new AccessoryBlockingProperties(blockProp),
						extraBlocking[i++], false,
						blockingStart, blockingEnd
					);
				}
			}
		}

		private bool RemoveAllAutomaticBlocking()
		{
			bool hasUpdated = false;

			// Only direct children of the wall are searched for groups (false argument). Each
			// group is told its members were removed before the group itself is removed. The
			// method returns false when there was no group.
			foreach (AutomaticBlocking autoGroup in this.GetAllEntitiesOfType(typeof(AutomaticBlocking), false))
			{
				foreach (IWoodWallMember wMbr in autoGroup.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
				{
					autoGroup.EntityRemoved(wMbr);
				}

				hasUpdated |= this.RemoveEntity(autoGroup);
			}

			return hasUpdated;
		}

		private bool CreateBlockingRow(AccessoryBlockingProperties blockingProps, float blockingHeight, bool blockHeightsAlternate, float blockingStart, float blockingEnd)
		{
			// The row is a horizontal segment at blockingHeight between the given start and end X.
			LineSeg noggingLine = new LineSeg(new FPoint(blockingStart, blockingHeight), new FPoint(blockingEnd, blockingHeight));

			// Copies the properties with both height values set to blockingHeight, keeping the
			// stagger, spacing and side distance of the source.
			blockingProps = new AccessoryBlockingProperties(blockingProps,
				blockingProps.StaggerDistance, blockingProps.Spacing, blockingProps.DistanceFromWallSide,
				blockingHeight, blockingHeight);

			AutomaticBlocking blockingGroup = BlockingRowFactory.NewInstance(noggingLine, blockingProps, true) as AutomaticBlocking;

			blockingGroup.BlockHeightsAlternate = blockHeightsAlternate;

			AddEntity(blockingGroup);
			// Always returns true, so every created row marks the wall as needing refabrication.
			return true;
		}

		/// <summary>
		/// Narrows availableRegions, which is passed by ref and may be replaced, to where this
		/// blocking component may be fabricated. Only components with a lower SortValue than the
		/// blocking, other than sheet zones, take space away. Whole-region removals happen first,
		/// then member-by-member interference checks, then shear components, then let-in clipping
		/// and clean-up.
		/// </summary>
		private void UpdateAvailableBlockingFabricationRegions(ref Region2DCollection availableRegions, Daldaren.Entity.Wall.Blocking.IBlockingComponent blockingComponent)
		{
			// The blocking occupies the band from its side offset to that offset plus its material
			// depth, measured through the wall thickness. Members are tested against this band
			// below.
			float blockLetInSideX = this.BlockingDistanceFromRightSideOfWall(blockingComponent.Properties);
			float blockLetInOtherSideX = blockLetInSideX + blockingComponent.Properties.BlockingMaterialSelector.SelectedInstanceMaterial.ActualDepth;

			Region2DCollection interferingComponents = new Region2DCollection();
			Region2DCollection letInMembers = new Region2DCollection();

			DisplayBlockingSettings userSelectedBlockingSettings = (DisplayBlockingSettings)((Daldaren.ServiceInterfaces.IEntity)blockingComponent).ContainingJob.CreatePropertiesType<DisplayBlockingSettings>();
			BlockingSettings props = userSelectedBlockingSettings.Properties;

			foreach (IWoodWallComponent component in this.Components)
			{
				if (component.SortValue < blockingComponent.SortValue && !(component is Daldaren.Entity.SheetZones.ISheetZone))
				{
					if
					(
						component is Plates || (component is IJunction && !props.AllowBlockingInJunctions)
					)
					{
						availableRegions.__RemoveFast(component.Regions);
						continue;
					}
					else if (component is BeamPocket)
					{
						availableRegions.__RemoveFast(((BeamPocket)component).BeamRegion);
					}
					else if (component is OpeningAssembly)
					{
						foreach (IRoughOpening opening in (component as OpeningAssembly).ContainedRoughOpenings)
						{
							PolygonN openingPolygon, topCripple, bottomCripple;
							((RoughOpening)opening).CalcAbsoluteOpeningHolePolygon(this, out openingPolygon, out topCripple, out bottomCripple, false);

                            // Remove all blocking from cripple regions.
                            if (topCripple != null && bottomCripple != null)
                            {
								availableRegions.__RemoveFast(new Region2D(topCripple.CalcBounds()));
								availableRegions.__RemoveFast(new Region2D(bottomCripple.CalcBounds()));
							}
							else
							{
								availableRegions.__RemoveFast(new Region2D(openingPolygon.CalcBounds()));
							}

							if (!blockingComponent.Properties.BlockingAtCrippleBays)
							{
								availableRegions.__RemoveFast((component as OpeningAssembly).TopCrippleRegions);
							}

							if (!blockingComponent.Properties.BlockingAtCrippleBays)
							{
								availableRegions.__RemoveFast((component as OpeningAssembly).BottomCrippleRegions);
							}

							// Header regions are removed only for truss headers; other headers are
							// handled by the member check below.
							if ((component as OpeningAssembly).Header is WoodWallTrussHeader)
							{
								availableRegions.__RemoveFast((component as OpeningAssembly).HeaderRegions);
							}
						}
					}
					else if (component is CustomComponent)
					{
						foreach (IRoughOpening opening in (component as IContainRoughOpenings).ContainedRoughOpenings)
						{
							PolygonN openingPolygon = opening.CalcAbsoluteOpeningHolePolygon(this, false);
							availableRegions.__RemoveFast(new Region2D(openingPolygon.CalcBounds()));

							if (!blockingComponent.Properties.BlockingAtCrippleBays)
							{
								availableRegions.__RemoveFast((component as CustomComponent).BottomCrippleRegions);
								availableRegions.__RemoveFast((component as CustomComponent).TopCrippleRegions);
							}
						}
					}
					//These may contain loose studs - flat corner/ends and shared studs
					else if ((component is OuterStudAssembly) && ((OuterStudAssembly)component).IsSharingStud && !component.Entities.Contains(typeof(WoodWallMember), true))
					{
						availableRegions.__RemoveFast(component.Regions);
					}
					else
					{
						ExternalWoodWallComponent externalComp = component as ExternalWoodWallComponent;
						//If the component is external, we need to specifically choose the member regions
						if (externalComp != null)
						{
							availableRegions.__RemoveFast(externalComp.ExternalMemberRegions);
						}
					}

					// A member interferes by default. It stops interfering when its thin side
					// spans clear of the blocking band, or when it crosses the band and
					// IsBlockingInterferenceAllowed lets the blocking pass it, in which case it is
					// recorded as let in. A member with no right side surface, or one with two or
					// fewer points, stays interfering.
					foreach (WoodWallMember mbr in component.GetAllEntitiesOfType(typeof(WoodWallMember), true))
					{
						bool isInterfering = true;

						ContactSurface thinSurface = mbr.RightSideSurface;
						if (thinSurface != null && thinSurface.Length > 2)
						{
							// The member's span runs from the lowest Y of its right side surface
							// up by its ThinDepth. Overlap with the band is tested strictly, with
							// tolerance on both sides, so members that only touch the band do not
							// count.
							float mbrStudMinY = thinSurface.Vertices.MinY();
							float mbrStudMaxY = mbrStudMinY + mbr.Properties.ThinDepth;
							if (mbrStudMinY < (blockLetInOtherSideX - Shared.Units.ToleranceDistance) && mbrStudMaxY > (blockLetInSideX + Shared.Units.ToleranceDistance))
							{
								if (IsBlockingInterferenceAllowed(blockingComponent, mbr))
								{
									isInterfering = false;
									letInMembers.__AddFast(mbr.Regions);
								}
							}
							else
							{
								isInterfering = false;
							}
						}

						if (isInterfering == true)
						{
							interferingComponents.__AddFast(mbr.Regions);
						}
					}
				}
			}

			// Only shear components that are direct children of the wall are removed, and their
			// whole regions go regardless of SortValue.
			IEnumerable<ShearComponent> componenets = this.Entities.Filter<ShearComponent>(false);
			foreach (IWoodWallComponent shear in componenets)
			{
				availableRegions.__RemoveFast(shear.Regions);
			}



			availableRegions.__RemoveFast(interferingComponents);

			// Block within the smallest region
			if (blockingComponent.Properties.LetIn && blockingComponent is IBlockingRow && !interferingComponents.IsEmpty())
			{
				// Keeps only the stretch between the nearest interfering members beyond each end
				// of the row's reference segment. start is the end of the last interfering region
				// toward the row's start, and end is the beginning of the first one toward its
				// end.
				LineSeg refLine = (blockingComponent as IBlockingRow).ReferenceSegment;

				Region2DCollection remove1 = new Region2DCollection(interferingComponents);
				remove1 = remove1.GetEverythingTowardsStart(refLine[0].X);

				Region2DCollection remove2 = new Region2DCollection(interferingComponents);
				remove2 = remove2.GetEverythingTowardsEnd(refLine[1].X);

				float start = remove1.EndMostX;
				float end = remove2.StartMostX;

				// A let-in member whose outer edge is nearer to a reference endpoint than the
				// interfering bound moves that bound out to the let-in member's edge.
				if(!letInMembers.IsEmpty())
                {
					// Check and see if any of the let in members are closer to the reference line
					if (Math.Abs(letInMembers.StartMostX - refLine[0].X) < Math.Abs(start - refLine[0].X))
					{
						start = letInMembers.StartMostX;
					}
					if (Math.Abs(letInMembers.EndMostX - refLine[1].X) < Math.Abs(end - refLine[1].X))
					{
						end = letInMembers.EndMostX;
					}
				}

				availableRegions = availableRegions.GetEverythingTowardsEnd(start);
				availableRegions = availableRegions.GetEverythingTowardsStart(end);
			}

			availableRegions.SortAndClean();

			// Without infill blocking, regions shorter than the minimum block length are dropped.
			// The tolerance is the floor, so a minimum of zero still drops slivers under the
			// tolerance.
			if (!props.AllowInfillBlocking)
			{
				availableRegions.RemoveSmallRegions(Math.Max(props.MinimumBlockLength, Shared.Units.ToleranceDistance), true);
			}
		}

		/// <summary>
		/// Decides whether blocking may run through a member it would otherwise hit, and defaults
		/// to false. For blocking that is not flat, the job must allow running through flat
		/// members, the member must have a specified type and no header parent, and its fabrication
		/// depth must be at most half the wall thickness. For a 5.5 thick wall, that is 2.75.
		/// </summary>
		internal bool IsBlockingInterferenceAllowed(Daldaren.Entity.Wall.Blocking.IBlockingComponent blockingComponent, WoodWallMember mbr)
		{
            bool isInterferenceAllowed = false;

			if (!blockingComponent.Properties.BlockingMaterialSelector.SelectedMaterialIsFlat)
			{
				if (this.BlockingRunsThroughFlatMembers && (mbr.Type != Member.MemberType.Unspecified) && !(mbr.Parent is IHeader) && mbr.FabricationDepth.IsLessThanOrEqual(this.Thickness / 2.0F, Shared.Units.ToleranceDistance))
				{
					isInterferenceAllowed = true;
				}
			}
			else if (blockingComponent.Properties.LetIn
				&& mbr.Properties.ThinDepth > blockingComponent.Properties.BlockingMaterialSelector.SelectedInstanceMaterial.ActualDepth
				&& blockingComponent is IBlockingRow)
			{
				IBlockingRow blockingRow = blockingComponent as IBlockingRow;

				// The member must overlap the row's reference segment in X, with tolerance on both
				// ends.
				if (mbr.Poly.Left() <= blockingRow.ReferenceSegment[1].X + Shared.Units.ToleranceDistance
							&& mbr.Poly.Right() >= blockingRow.ReferenceSegment[0].X - Shared.Units.ToleranceDistance)
				{
					if (mbr.ParentComponent is Junction)
					{
						Junction junction = mbr.ParentComponent as Junction;

						// Junction members allow it only in running or manually input junctions.
						// Other members allow it only when vertical and not jacks.
						isInterferenceAllowed = (junction.JunctionType == JunctionType.RUNNING || junction.IsManuallyInput);
					}
					else
					{
						isInterferenceAllowed = mbr.IsVertical && mbr.Type != Member.MemberType.Jack;
					}
				}
			}

			return isInterferenceAllowed;
		}

		/// <summary>
		/// Reads the job-level blocking settings on every access, so a change to those settings
		/// takes effect on the next check.
		/// </summary>
		private bool BlockingRunsThroughFlatMembers
		{
			get
			{
				DisplayBlockingSettings userSelectedBlockingSettings =
					(DisplayBlockingSettings) this.ContainingJob.CreatePropertiesType<DisplayBlockingSettings>();
				BlockingSettings props = userSelectedBlockingSettings.Properties;

				return props.RunThroughFlatMembers;
			}
		}

		/// <summary>
		/// Returns 0 when the blocking material is as deep as the wall within tolerance. Otherwise
		/// the side distance is used as-is when the blocking face lies on the primary side, or
		/// mirrored across the thickness. For example, thickness 5.5, depth 1.5 and distance 1 give
		/// 1, or 5.5 - 1 - 1.5 = 3 when mirrored.
		/// </summary>
		public float BlockingDistanceFromRightSideOfWall(Daldaren.Shared.DisplayProperties.Wall.Blocking.IBlockingProperties blockingProps)
		{
			float distFromSide = 0;
			float myThickness = this.Thickness;

			if (Math.Abs(blockingProps.BlockingMaterialSelector.SelectedInstanceMaterial.ActualDepth - myThickness) > Shared.Units.ToleranceDistance)
			{
				if (this.PrimarySide == WallPrimarySide.Interior && blockingProps.FaceIsPrimary ||
					this.PrimarySide == WallPrimarySide.Exterior && !blockingProps.FaceIsPrimary)
				{
					distFromSide = blockingProps.DistanceFromWallSide;  // distance from primary side
				}
				else
				{
					distFromSide = myThickness - blockingProps.DistanceFromWallSide - blockingProps.BlockingMaterialSelector.SelectedInstanceMaterial.ActualDepth;
				}
			}

			return distFromSide;
		}

		//For StandardBlocking (Edge Blocking)
		void IWoodWall.UpdateSeamBlocking(out bool needRefab)
		{
			// needRefab is reported true on every call, whether or not a component was added or
			// deleted.
			needRefab = true;

			ISeamBlockingComponent seamBlockingComponent = this.SeamBlockingComponent;

			// At most one seam-blocking component is kept. One is created only if none is found,
			// and the one found is deleted when placement is off.
			if (this.Properties.SeamBlockingProps.PlaceSeamBlocking)
			{
				if (seamBlockingComponent == null)
				{
					seamBlockingComponent = new Daldaren.Entity.Wall.Blocking.SeamBlocking();
					this.AddEntity(seamBlockingComponent);
				}
			}
			else if (seamBlockingComponent != null)
			{
				seamBlockingComponent.Delete();
			}
		}

        /// <summary>
        /// Returns the first SeamBlocking that is a direct child of the wall, or null when there is
        /// none; deeper descendants are not searched.
        /// </summary>
        internal ISeamBlockingComponent SeamBlockingComponent
		{
            get
            {
				SeamBlocking seamBlockingComponent = null;

				foreach (IEntity entity in this.GetAllEntitiesOfType(typeof(SeamBlocking), false))
				{
					seamBlockingComponent = (SeamBlocking)entity;
					break;
				}

				return seamBlockingComponent;
			}
        }

		#endregion Interface: IWoodWall
	}
	#endregion
}
