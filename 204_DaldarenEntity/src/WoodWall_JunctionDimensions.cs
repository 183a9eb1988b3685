/*
 * Builds a wood wall's elevation auto-dimensions and implements several of its interface members:
 * plan-checker display properties, panel data, tool-window primitives, ledger support islands,
 * export arguments, option state and stacking highlight. The dimension builders each append
 * segments to a caller-supplied AutoDimensionProfile. AddJunctionDimensions depends on
 * CalculateJunctionStartEndForElevationView to find each junction's inner span.
 * GetSeamBlockingRows groups blocking members by dimension height. Across these builders,
 * StartsAtRightEnd decides whether local x values pass through MirrorElevation before segments are
 * placed.
 */
using Daldaren.ServiceInterfaces;
using System;
using System.Linq;
using Daldaren.Geometry;
using LormeNix.DisplayProperties;
using Daldaren.LormeNixInterface;
using LormeNix.Settings;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Utilities;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using System.Xml.Serialization;
using Daldaren.Member;
using Daldaren.Engineering;
using Daldaren.Entity.Stickbuilding;
using Daldaren.Members;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.ShowResults;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Woodwall;
using LormeNix.FramingModel.Interfaces;
using Daldaren.Judgement;
using Daldarens.BuildingCode;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Materials;
using ViewType = Daldaren.Shared.ViewType;
using Daldaren.Shared.BuildingEngineering;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Entity.Wall.Sheathing;
using Daldaren.Entity.Wall.Blocking.Interfaces;
using Daldaren.Entity.AppModeling;
using Daldaren.Entity.Wall.Blocking.Components.GableEndBrace;
using Daldaren.Entity.Operations.CrossZoneFalseStraightMember;
using LormeNix.EntityType.BusinessManagers;
using Poly2Tri;
using Daldaren.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall.Bracing;
using Daldaren.WorkSheet;
using Daldaren.Materials.Modeling;
using static Daldaren.Woodwall.Utilities.WoodWallUtilities;
using Daldaren.Entity.Wall.WallBracing;
using Daldaren.Members.Core;
using Daldaren.Engineering.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Materials.DataFlow;
using Daldaren.Materials.MaterialList;
using Daldaren.Entity.Wall.Blocking.Components.ContinuousSideWallBlockingComponents;
using Daldaren.Entity.Wall.Regions;
using Daldaren.Geometry.Core;
using LormeNix.Materials.API;
using Daldaren.Framing;
using Daldaren.Entity.Wall.Studs;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared.Structural;
using Daldaren.Placeholder;
using Daldaren.Entity.Wall.Bracing.BasementFoundationReaction;
using Daldaren.Entity.Wall.Framing.CuttingAssoc;
using Daldaren.Woodwall.Cutting;
using Daldaren.Entity.Wall.Exceptions;
using Daldaren.Entity.Wall.Utilities;
using Daldaren.ServiceInterfaces.MemberCategory;
using Daldaren.HandleFieldFraming;
using Daldaren.Members.Dir;
using LormeNix.Fabricated_Item;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.AppUtilities;
using Daldaren.Entity.Wall.Options;
using Options = Daldaren.ServiceInterfaces.Options;
using Daldaren.LowLevelUtilities.FPointUtilities;
using Daldaren.Entity.Wall.GlobalStudReference;
using Daldaren.ServiceInterfaces.WallPlanChecker;
using Daldaren.ServiceInterfaces.PlanChecker;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces.Comparison;
using Daldaren.Entity.Wall.FramingCheck;
using Daldaren.ComparisonUtilities;
using Daldaren.Geometry.Entity.Members;
using Daldaren.OnJobFraming;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, IWoodWall, IBeamPocketLocation, IMergeableWall, IWoodWallShared, ICommonWallShared, IInteractiveWoodWall
    {
        #region Properties

		/// <summary>
		/// For each junction, measures the inner span between its members and adds one horizontal
		/// segment at the wall top, tagged as a junction-panel dimension. A span of zero is
		/// skipped, and so is a span equal to the butting panel width within ToleranceDistance.
		/// </summary>
		private void AddJunctionDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
		{
			foreach (Junction junction in Junctions)
			{
				float juncInnerP1X = 0;
				float juncInnerP2X = 0;

				// When the junction holds no wood wall members, both outputs come back as 0, so
				// dimLength is zero and no segment is added for that junction.
				CalculateJunctionStartEndForElevationView(junction, out juncInnerP1X, out juncInnerP2X);

				//Cut off edge ends of dimensions that are too close together
				float dimLength = Math.Abs(juncInnerP1X - juncInnerP2X);
				// Example: an inner span of 3.5 with ButtingPanelWidth 3.5 adds nothing, while a
				// span of 5 with the same width adds a segment.
				if (dimLength.IsNotZero() && dimLength.IsNotEqual(((Junction)junction).Properties.ButtingPanelWidth, ToleranceDistance))
				{
					// Ordering with Min/Max makes p1 the smaller local x regardless of which
					// output held it; on walls that start at the right end, both values are then
					// mapped through MirrorElevation.
					var p1 = Math.Min(juncInnerP1X, juncInnerP2X);
					var p2 = Math.Max(juncInnerP1X, juncInnerP2X);
					if (this.StartsAtRightEnd)
					{
						p1 = MirrorElevation(p1);
						p2 = MirrorElevation(p2);
					}

					// Both points take their height from TopHeightLocal at p1, so the segment
					// stays level at that single height.
					var pt1 = new FPoint(p1, this.TopHeightLocal(p1));
					var pt2 = new FPoint(p2, this.TopHeightLocal(p1));
					// Two_Outside puts the junction row one nest level beyond the internal-room
					// row, and any other choice puts it one level inside. Example:
					// NestLevelInternalRoom returning 2 gives 3 or 1.
					int nestLevel = dimProps.InternalRoomDimLocation == AutoDimElevLocation.Two_Outside
						? NestLevelInternalRoom(dimProps) + 1
						: NestLevelInternalRoom(dimProps) - 1;
					result.Add(new AutoDimensionSegment(pt1, pt2, AutoDimensionOrientation.Horizontal, nestLevel, false,
						DimensionFormat.BoldFirst | DimensionFormat.GreaterThanEqual3_8, consumeLaterals: true, dropLine: false, purpose: DimensionPurpose.JunctionPanel));
				}
			}
		}
		/// <summary>
		/// Gathers the junction's wood wall members, sorts them by left edge, and picks the inner
		/// span edges. A non-horizontal CornerMultiply member at either end contributes its inner
		/// face, so it is excluded from the span. If every member is such a corner, the full outer
		/// extent is used instead. Both outputs stay 0 when there are no members.
		/// </summary>
		private void CalculateJunctionStartEndForElevationView(IJunction junc, out float juncInnerP1X, out float juncInnerP2X)
		{
			List<WoodWallMember> juncMembers = new List<WoodWallMember>();
			float p1 = 0;
			float p2 = 0;

			var memberCollec = ((IEntityContainer)junc).InternalEntities.Filter(false, typeof(IWoodWallMember));
			if (memberCollec.Any())
			{
				foreach (WoodWallMember m in memberCollec)
				{
					juncMembers.Add(m);
				}

				// Ascending left x makes first the leftmost member; last is the member with the
				// greatest left edge.
				juncMembers.Sort(delegate (WoodWallMember a, WoodWallMember b) {
					return (a.Poly.Left().CompareTo(b.Poly.Left()));
				});

				WoodWallMember first = juncMembers.FirstOrDefault();
				WoodWallMember last = juncMembers.Last();

				// When the group is made only of vertical corner multiplies, taking inner faces
				// would leave no usable span, so the outer extent is used. Example: corners at
				// 0–1.5 and 1.5–3 give p1 = 0 and p2 = 3.
				if (juncMembers.All(m => m.Type == Daldaren.Member.MemberType.CornerMultiply
					&& m.Properties.MaterialOrientation != MemberOrientation.Horizontal))
				{
					p1 = first.Poly.Left();
					p2 = last.Poly.Right();
				}
				else
				{
					// Example: a vertical CornerMultiply at 0–1.5 first and a stud at 5–6.5 last
					// give p1 = 1.5 (corner's right face) and p2 = 6.5 (stud's right face).
					if (first.Type == Daldaren.Member.MemberType.CornerMultiply
					&& first.Properties.MaterialOrientation != MemberOrientation.Horizontal)
					{
						p1 = first.Poly.Right();
					}
					else
					{
						p1 = first.Poly.Left();
					}

					if (last.Type == Daldaren.Member.MemberType.CornerMultiply
						&& last.Properties.MaterialOrientation != MemberOrientation.Horizontal)
					{
						p2 = last.Poly.Left();
					}
					else
					{
						p2 = last.Poly.Right();
					}
				}
			}
			juncInnerP1X = p1;
			juncInnerP2X = p2;
		}

		/// <summary>
		/// Collects the left and right edges of every sheet in Primary sheet zones and sorts them.
		/// If the layout falls short of the wall ends, the ends are added. A segment is then added
		/// between each pair of consecutive distinct breaks, followed by a short labelled segment
		/// past the wall end.
		/// </summary>
		private void AddSheathingDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
		{
			List<float> dimLoc = new List<float>();

			//get locations from sheathing layout
			foreach (ISheetZone zone in this.Entities.GetAllEntitiesOfType(typeof(ISheetZone), false))
			{
				//skip the backer regions for narrow regions
				if (zone.Properties.ZoneType == SheetZoneType.Primary)
				{
					foreach (SheetMember sheet in zone.Entities.GetAllEntitiesOfType(typeof(SheetMember), false))
					{
						float p1 = sheet.SheetPolygon.Left();
						float p2 = sheet.SheetPolygon.Right();

						// Mirroring swaps the two edges, so the mirrored right edge becomes p1 and
						// each pair still goes smaller value first.
						if (this.StartsAtRightEnd)
						{
							float temp = this.MirrorElevation(p1);
							p1 = this.MirrorElevation(p2);
							p2 = temp;
						}

						// Adjacent sheets share an edge, so the list holds repeated values; the
						// loop below drops gaps not larger than ToleranceDistance.
						dimLoc.Add(p1);
						dimLoc.Add(p2);
					}
				}
			}

			// With no primary sheets, no sheathing dimension is produced at all, including the
			// trailing label.
			if (dimLoc.Count > 0)
			{
				//sort x-values left to right
				dimLoc.Sort();

				//check for sheathing layout not extending to wall ends
				float localStartX = this.LocalStartX;
				float localEndX = this.LocalEndX;

				// The wall ends are mirrored and swapped the same way as the sheet edges, so they
				// compare on the same axis.
				if (this.StartsAtRightEnd)
				{
					float temp = this.MirrorElevation(localStartX);
					localStartX = this.MirrorElevation(localEndX);
					localEndX = temp;
				}

				// Example: sheets covering 2 to 96 on a wall from 0 to 100 give breaks 0, 2, …,
				// 96, 100, so the uncovered ends also get their own segments.
				if (dimLoc[0] > localStartX)
				{
					dimLoc.Insert(0, localStartX);
				}
				if (dimLoc[dimLoc.Count - 1] < localEndX)
				{
					dimLoc.Add(localEndX);
				}

				//extract the nest level for consistency
				int nestLevel;
                nestLevel = NestLevelSheathing(dimProps);
				

				float dimLocY;
				// One_Inside places the row along the top of the elevation polygon; every other
				// location uses its bottom.
				dimLocY = (dimProps.SheathingDimLocation == AutoDimElevLocation.One_Inside)
					? polyElev.Top()
					: polyElev.Bottom();

				// Each segment spans consecutive sorted breaks. Example: breaks 0, 48, 48, 96
				// yield 0–48 and 48–96, and the zero-length 48–48 pair is skipped.
				for (int i = 1; i < dimLoc.Count; i++)
				{
					float p1 = dimLoc[i - 1];
					float p2 = dimLoc[i];
					//create dimension in report based on user selected options
					if (Math.Abs(p2 - p1) > ToleranceDistance)
					{
						var pt1 = new FPoint(p1, dimLocY);
						var pt2 = new FPoint(p2, dimLocY);
						result.Add(new AutoDimensionSegment(pt1, pt2, AutoDimensionOrientation.Horizontal, nestLevel, false,
							DimensionFormat.BoldFirst | DimensionFormat.GreaterThanEqual3_8, consumeLaterals: true, dimensionText: string.Empty, purpose: DimensionPurpose.Sheathing));
					}
				}
				var lineAnchorPoint = new FPoint((localEndX + (AdditionalDimensionOffset * .1f)), dimLocY);//.1f is magic number to give some space between lines
				var pt3 = new FPoint(localEndX, dimLocY);
				var pt4 = new FPoint(localEndX + (AdditionalDimensionOffset), dimLocY);
				// The trailing segment runs from the wall end outward by AdditionalDimensionOffset
				// at the same nest level and height, carrying the localized sheathing text as its
				// label.
				result.Add(new AutoDimensionSegment(pt3, pt4, AutoDimensionOrientation.Horizontal, nestLevel, false,
    							DimensionFormat.Tiny | DimensionFormat.GreaterThanEqual3_8, consumeLaterals: true, dropLine: false, anchorPoint: lineAnchorPoint, dimensionText: Strings.Text(LocalizedStrings.Strings.ID.Sheathing_8415), purpose: DimensionPurpose.Sheathing));
			}
		}

		/// <summary>
		/// For each BeamPocket directly in this wall, adds a vertical segment between the pocket's
		/// bottom end point and the wall's bottom height. The segment is placed 50 mm beyond the
		/// pocket's EndMostX, with the distance converted to internal units.
		/// </summary>
		private void AddBeamPocketHeightDimension(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
		{
			foreach (BeamPocket beamPocket in this.Entities.Filter<BeamPocket>(false))
			{
                FPoint btmEnd = beamPocket.BeamPocketRegion.BtmEndPt;
				// The wall bottom height is sampled at the pocket's own x, before the dimension x
				// is shifted or mirrored.
				FPoint topEnd = new FPoint(btmEnd.X, this.BottomHeightLocal(btmEnd.X));

                //calculate the x val to use so it doesn't extend too far past the beam pocket
                var dimLocX = beamPocket.EndMostX + Builder.DistanceToInternal(50, Daldaren.Shared.Units.LengthUnits.MM);

                if(this.StartsAtRightEnd)
                {
                    dimLocX = this.MirrorElevation(dimLocX);
                }
                
                // Only x is moved to the dimension location; both heights keep the values taken at
                // the pocket.
                btmEnd = new FPoint(dimLocX, btmEnd.Y);
                topEnd = new FPoint(dimLocX, topEnd.Y);

                result.Add(new AutoDimensionSegment(topEnd, btmEnd, AutoDimensionOrientation.Vertical, NestLevelNominal, true,
                    DimensionFormat.BoldFirst | DimensionFormat.GreaterThanEqual3_8, consumeLaterals: true, dimensionText: string.Empty, purpose: DimensionPurpose.Pocket));
                
			}
		}

        /// <summary>
        /// Groups the seam blocking members into rows of equal dimension height
        /// </summary>
        /// <param name="result"></param>
        /// <param name="polyElev"></param>
        private List<DimensionBlockingRow> GetSeamBlockingRows(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            // Rows are built in order of first appearance, and each row is identified by the
            // dimension height of its first block. With no seam blocking component, an empty list
            // is returned.
            var dimensionBlockingRows = new List<DimensionBlockingRow>();
            ISeamBlockingComponent seamBlock = this.SeamBlockingComponent;
            if (seamBlock != default)
            {
                foreach (IWoodWallMember mem in seamBlock.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
                {
                    //figure what row this member is at
                    var heightMaxOrien = Math.Max(mem.LeftSegment[0].Y, mem.RightSegment[0].Y);
                    var heightMinOrien = Math.Min(mem.LeftSegment[0].Y, mem.RightSegment[0].Y);
                    var dimHeight = CalcBlockingDimensionHeight(dimProps, heightMaxOrien, heightMinOrien);
                    var dimLetterOfRow = -1;

                    //find a row at this height to add this member to, if one exists
                    for (int i = 0; i < dimensionBlockingRows.Count; i++)
                    {
                        var tmpDimBlk = ((DimensionBlockingRow)dimensionBlockingRows[i]).blocks[0];
                        var tmpHeightMaxOrien = Math.Max(tmpDimBlk.LeftSegment[0].Y, tmpDimBlk.RightSegment[0].Y);
                        var tmpHeightMinOrien = Math.Min(tmpDimBlk.LeftSegment[0].Y, tmpDimBlk.RightSegment[0].Y);
                        var tmpDimHeight = this.CalcBlockingDimensionHeight(dimProps, tmpHeightMaxOrien, tmpHeightMinOrien);
                        if (Math.Abs(dimHeight - tmpDimHeight) < ToleranceDistance)
                        {
                            dimLetterOfRow = i;
                            break;
                        }
                    }

                    // -1 means no matching row was found, so the member starts a new row of its
                    // own.
                    if (dimLetterOfRow == -1)
                    {
                        dimensionBlockingRows.Add(new DimensionBlockingRow(mem));
                    }
                    else
                    {
                        dimensionBlockingRows[dimLetterOfRow].blocks.Add(mem);
                    }

                }
            }
            return dimensionBlockingRows;
        }

        /// <summary>
        /// Builds a LineEq through the two points and divides actualDepth by the absolute B
        /// coefficient. Example: B = 0.5 and actualDepth 1.5 give 3. When |B| is not above
        /// ToleranceAngle, the result is 0 instead of a very large value.
        /// </summary>
        private float VerticalDepth(FPoint pt0, FPoint pt1, float actualDepth)
        {
            //Solve for an x value by intersecting a vertical line with our region vertical line and two line Driver
            float vertDepth = 0;
            LineEq eqFromDriver = new LineEq(pt0, pt1);
            if (Math.Abs(eqFromDriver.B) > Daldaren.Shared.Units.ToleranceAngle)
            {
                vertDepth = actualDepth / Math.Abs(eqFromDriver.B);  //how far we would have to jump up in the wall direction
            }
            return vertDepth;
        }

        #endregion

        #region Element Auto Dimensioning
        public AutoDimensionEntityType AutoDimensionEntityType => Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionEntityType.WoodWall;
        #endregion

        #region IProvideProductionNote Members
        public string GetProductionNote()
        {
            return this.Properties.ProductionNotes;
        }
        #endregion

        #region IPlanCheckerEntity implementation

        /// <summary>
        /// Gets the plancheck properties.
        /// </summary>
        /// <value>The plan checker properties.</value>
        public DisplayPropertiesBase PlanCheckerProperties
        {
            // A fresh DisplayWoodWallProperties is built on every get. Auto sheet zone properties
            // are made browsable, and the top and bottom plate displays are replaced by versions
            // with plan-checker labels that wrap the same base plate properties.
            get
            {
                DisplayWoodWallProperties displayProps = new DisplayWoodWallProperties();

                // Add PlanChecker's Label sub-properties
                List<DisplayPropertiesBase> plateComponentsToAdd = new List<DisplayPropertiesBase>();

                foreach (DisplayPropertiesBase p in displayProps.CompositeProperties)
                {
                    if (p is DisplayAutoSheetZoneProperties)
                    {
                        p.Browsable = true;
                    }
                    else if (p is DisplayTopPlateProperties || p is DisplayBottomPlateProperties)
                        plateComponentsToAdd.Add(p);
                }

                // Plates are collected in the first loop and replaced here, so CompositeProperties
                // is not modified while the first loop enumerates it.
                foreach (DisplayPropertiesBase p in plateComponentsToAdd)
                {
                    if (p is DisplayTopPlateProperties)
                    {
                        displayProps.CompositeProperties.Remove(p);
						displayProps.CompositeProperties.Add(new DisplayTopPlateProperties((p.GetBaseProperties() as TopPlateProperties)!, displayProps, (LocalizedStrings.Strings.ID.PlanCheckerDisplayTopPlateProperties_3817)));
                    }
                    else if (p is DisplayBottomPlateProperties)
                    {
                        displayProps.CompositeProperties.Remove(p);
						displayProps.CompositeProperties.Add(new DisplayBottomPlateProperties((p.GetBaseProperties() as BottomPlateProperties)!, displayProps, (LocalizedStrings.Strings.ID.PlanCheckerDisplayBottomPlateProperties3818)));
                    }
                }

                return displayProps;

            }
        }


        #endregion
    
        #region IPanelInformationDataProvider Implementation
        /// <summary>
        /// Fills PanelMaterialData from current wall state, using localized NA, Yes and No strings
        /// where a value is absent or boolean.
        /// </summary>
        public PanelMaterialData GetPanelData()
        {
            var data = new PanelMaterialData();

            data.PanelLabel = this.Label.Text;

            // Length is the longest single segment of RefLine, not the sum of its segments.
            // Example: segments of 120 and 40 give 120.
            LineSeg longestSegInPoly = LongestSeg(RefLine);			
			data.PanelLength = longestSegInPoly.Length();

            // Height is the local top height minus the local bottom height.
            data.PanelHeight = this.TopHeightLocal() - this.BottomHeightLocal();
            data.IsRaked = this.IsTopRaked || this.IsBottomRaked;

            data.PanelThickness = Thickness;
            data.StudSize = this.Properties.MaterialProperties.StudMaterialPicker.SelectedMaterialName;
            // The primary sheathing material is reported only when auto sheathing is active;
            // otherwise the value is NA.
            data.SheathingType = this.Properties.SheathingProps.AutoSheathingActive ? this.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName : Strings.Text(LocalizedStrings.Strings.ID.NA_13427);
            data.IsFieldFramed = this.IsFieldFramed;
            if (this.IsLoadBearing)
                data.IsPanelLoadBearing = Strings.Text(LocalizedStrings.Strings.ID.YesCaps_15568);
            else
                data.IsPanelLoadBearing = Strings.Text(LocalizedStrings.Strings.ID.NoCaps_15569);

            // Bundle data is filled only for a stacked panel with a parent bundle; otherwise
            // BundleAssoc is NA and BundleElevationLocation keeps its default.
            if (this.IsStacked && this.stackedPanel.ParentBundleEx != null)
            {
                data.BundleAssoc = this.stackedPanel.ParentBundleEx.EntityName;
                data.BundleElevationLocation = this.stackedPanel.BundleElevationLocation;
            }
            else
            { 
                data.BundleAssoc = Strings.Text(LocalizedStrings.Strings.ID.NA_13427);
            }

            return data;
        }
    #endregion

        #region IInteractionPolygonElevatable
        /// <summary>
        /// Both hip-infill top and bottom extents use the same selectable truss-line mask.
        /// </summary>
        public override Mask GetSelectableHipInfillTopExtentLines()
        {
            return DrawingMaskCache.SelectableTrussLines;
        }
        public override Mask GetSelectableHipInfillBottomExtentLines()
        {
            return DrawingMaskCache.SelectableTrussLines;
        }
        #endregion

        #region IToolWindowDisplay

        /// <summary>
        /// Profile windows receive the components' elevation primitives in one group, and Plan
        /// windows receive the wall's plan polyline. The method returns true only when it filled
        /// DisplayPrimitives; other window types return false with updateArgs left as given.
        /// </summary>
        public bool GetToolWindowDisplay(ref ToolWindowUpdate updateArgs)
        {
            var retVal = false;
            switch (updateArgs.WindowType)
            {
				case ToolWindowTypes.Profile:

					{
						// DoNotCheckVisibility keeps the group from being filtered by visibility
						// checks.
						GroupPrimitive groupPrim = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);

						this.AddComponentPrimitives(ref groupPrim, ViewType.Elevation, DrawingBufferArgs.Default);

						updateArgs.DisplayPrimitives = new PrimitiveBuffer();
						updateArgs.DisplayPrimitives.Add(groupPrim);
						retVal = true;
						break;
					}
				case ToolWindowTypes.Plan:
					{
						GroupPrimitive planSelectablePrims = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);

						planSelectablePrims.Primitives.Add(this.GetWallPlanPolyLine());

						updateArgs.DisplayPrimitives = new PrimitiveBuffer();
						updateArgs.DisplayPrimitives.Add(planSelectablePrims);
						retVal = true;
						break;
					}
				default:
					break;
			}

			return retVal;
		}

		#endregion

		#region Bottom Chord of Gable End Conversion
		/// <summary>
		/// The elevation reference height of a wood wall is its top height
		/// </summary>
		public override float ElevationReferenceHeight
		{
			get { return TopHeight; }
		}


		#endregion

		#region Support Ledger
		/// <summary>
		/// Returns an empty list when wall design is unsupported, the design engine is missing, or
		/// the polygon has fewer than 3 points. Otherwise it sorts wood wall members into
		/// supporting and backup lists and passes both to GetIslandsForSupportingMemberLocations.
		/// </summary>
		public override List<IslandData> GetIslandsForSupportingLedgerLocations(Point3D[] polygon, float defaultSpacing, float supportWidth, float startOffset, float endOffset)
		{
			if (!ProgramConfiguration.IsWallDesignSupported() || !WallDesignEngineUtility.EngineExists || polygon.Length < 3)
			{
				return new List<IslandData>();
			}

			var vertMems = this.InternalEntities.Filter(true, typeof(LormeNix.ModeledWall.IModeledWallMember));
			List<IEntity> supportingMemberList = new List<IEntity>();
			List<IEntity> tmpHoldList = new List<IEntity>();
			foreach (IEntity vMem in vertMems)
			{
				WoodWallMember mem = vMem as WoodWallMember;
				if (mem != null)
				{
					// General members are checked first, so a General member that touches both
					// plates still counts only as a backup.
					if (mem.Type == Daldaren.Member.MemberType.General)
					{//treat general members as backups.
						tmpHoldList.Add(vMem);
						continue;
					}
					else if (mem.VerticalMemberTouchesPlate(true) && mem.VerticalMemberTouchesPlate(false))
					{//strong supporting members
						supportingMemberList.Add(vMem);
						continue;
					}
					else if (mem.IsVertical && mem.FindParent<IOpeningAssembly>() != null &&
						mem.Type != Daldaren.Member.MemberType.Cripple && mem.Type != Daldaren.Member.MemberType.BlkgCripple && mem.Type != Daldaren.Member.MemberType.BlockCripple
							&& (mem.Reductions & MemberReductionType.HasNotch) == 0
							)
					{//we assume everything above a header (with some minor exception) supports the header, decide this after header and after ledger location
						supportingMemberList.Add(vMem);
					}
				}
			}

			return GetIslandsForSupportingMemberLocations(polygon, supportingMemberList, tmpHoldList, defaultSpacing,
			supportWidth, startOffset, endOffset);

		}

		/// <summary>
		/// Plane-line selection also uses this mask through GetSelectablePlaneLines.
		/// </summary>
		public override Mask GetSelectableLedgerLines()
		{
			return DrawingMaskCache.selectableLedgerLines;
		}

		public override bool SelectableElevationReferenceObject
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region IRoutableLateralLoad
		public override Geometry.PolygonN EntityPlanPolygon => this.PlanPolygon;
		public override IAllowLedgerInput LinkingParent => null;
		/// <summary>
		/// Sheathing and brickwork line details map to themselves; every other detail keeps the
		/// base class's opposite.
		/// </summary>
		public override System.Enum GetOppositeDetail(System.Enum DefiningLineDetail)
		{
			var result = base.GetOppositeDetail(DefiningLineDetail);
            if (DefiningLineDetail is SheathingLineID || DefiningLineDetail is BrickworkLineID)
            {
                result = DefiningLineDetail;
            }
            return result;
		}
		#endregion

		#region IInteractionPolygonPlanSupport
		public override Mask GetSelectablePlaneLines()
		{
			return GetSelectableLedgerLines();
		}
		#endregion

		#region IExportable Members
		public override Daldaren.ServiceInterfaces.ExportObjectType ExportType
        {
            get
            {
                return Daldaren.ServiceInterfaces.ExportObjectType.WALL;
            }
        }
        /// <summary>
        /// Starts from the base export args and replaces WallMembers with a new list. It then walks
        /// each component's wood wall members, skipping model-only entities and loose members, and
        /// exports each remaining member with ply 1 and its front-face polygon.
        /// </summary>
        public override Daldaren.ServiceInterfaces.ExportArgs GetExportArgs()
        {
            Daldaren.ServiceInterfaces.WallExportArgs args = base.GetExportArgs() as Daldaren.ServiceInterfaces.WallExportArgs;


            args.WallMembers = new List<Daldaren.ServiceInterfaces.MemberExportArgs>();

			foreach (WoodWallComponentEntity comp in this.Components)
			{
				foreach (WoodWallMember mem in comp.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
				{
                    // Without a containing job, the model-only check is skipped and the member is
                    // not excluded by layering.
                    if (this.ContainingJob != null && this.ContainingJob.LayeringContainer.IsModelOnlyEntity(mem.ID))
                        continue;
					if (!mem.IsLooseMember)
                    {
						var memArg = new Daldaren.ServiceInterfaces.MemberExportArgs();

						memArg.FrontFace = mem.Poly;
						memArg.Ply = 1;
						memArg.Structural = false; //Not sure what this is used for
						memArg.Thickness = mem.Width;
						memArg.Type = mem.Type.ToString();
						memArg.Name = mem.EntityName;
						// Timber data is attached only when the member has a material list entry.
						if (mem.MaterialListEntry != null)
						{
							var timber = new Daldaren.ServiceInterfaces.TimberExportArgs();
							var matList = mem.MaterialListEntry;
							timber.Grade = "";
							// Species comes from the entry's material, Height from its width and
							// Thickness from its depth.
							timber.Species = matList.material;
							timber.Height = mem.MaterialListEntry.width;
							timber.Thickness = mem.MaterialListEntry.depth;
							memArg.Timber = timber;
						}
						args.WallMembers.Add(memArg);
					}
				}
			}

            return args;
        }
		#endregion

        #region IEntityOptions

        /// <summary>
        /// Adds the top plate holdback at the wall's start end under the _In option and at its end
        /// under the _Out option to the base option state.
        /// </summary>
        public override Daldaren.ServiceInterfaces.Options.IOptionModifyState GetEntityState()
        {
            var optionState = base.GetEntityState() as CommonWallOptionState;
            var props = this.WallDisplayProperties;
            optionState.Add(new OptionModifyData<float>((int)OptionJobModifyType.TopPlateHoldback_In, TopPlateHoldback((WallInputEnd)WallInputEnd.Start)));
            optionState.Add(new OptionModifyData<float>((int)OptionJobModifyType.TopPlateHoldback_Out, TopPlateHoldback((WallInputEnd)WallInputEnd.End)));
            return optionState;
        }

        protected override CommonWallOptionState CreateOptionState()
        {
            return new WoodWallOptionState(this);
		}
		#endregion

		#region IStackable
		/// <summary>
		/// Highlighting is Default only when the wall is stacked, the job is in panel-stacking
		/// input mode and the parent bundle is active; every other case is Exclude.
		/// </summary>
		public OptionHighlightMode OptionHighlighting
		{
			get
			{
				//only if the bundle is active, to make inactive bundles not highlight
				if (IsStacked && this.ContainingJob.CurrentInputMode.ContainsModeBits(LormeNix.Settings.StructureInputMode.Panel_Stacking) && this.AssociatedStackedPanel.ParentBundleEx.IsActive)
				{
					return OptionHighlightMode.Default;
				}
				else
				{
					return OptionHighlightMode.Exclude;
				}
			}
		}
		#endregion
	}
}
