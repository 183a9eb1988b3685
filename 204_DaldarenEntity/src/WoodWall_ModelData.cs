/*
 * Supplies the wood wall's rows to the model data views, finds the plate material under a bearing
 * for uplift tie-downs, writes a text trace of the wall for automated comparison, and resolves
 * interferences between components and between members inside each component. GetSupportedGroups
 * decides which groups a view gets. GetModelDataIDs lists the IDs behind each group. UpdateData
 * then fills each row, matching it back by ID or AltID to the wall, a design grouping or a
 * material list item. Material IDs are regenerated by GetModelDataIDs and ElevationViewOpening,
 * while UpdateData only reads MaterialListItems as they stand. AutoResolveInterferences repeats
 * passes over the wall until a pass makes no change, then refabricates system-generated blocking
 * when blocks or fasteners changed.
 */
namespace Daldaren.Entity
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
    using Daldaren.Entity.Utilities;
    using Daldaren.Entity.Wall;
	using Daldaren.Entity.Wall.Blocking;
	using Daldaren.Entity.Yard;
	using Daldaren.Interfaces;
	using Daldaren.ServiceInterfaces;
	using Daldaren.ServiceInterfaces.AutoDimension;
	using Daldaren.ServiceInterfaces.Importing;
	using Daldaren.ServiceInterfaces.SearchAndView;
	using Daldaren.ServiceInterfaces.Stacking;
	using Daldaren.ServiceManager.PanelLifting;
	using Daldaren.Shared;
	// Units are the suite's (LormeNix.Defaults has a class of the same name).
	using Units = Daldaren.Shared.Units;
	using Daldaren.Shared.DisplayProperties;
	using Daldaren.Utilities;
	using LormeNix.Utilities;
	using Daldaren.Woodwall.Utilities;
	using LormeNix.BuildingCode;
	using LormeNix.Defaults;
	using LormeNix.ModeledWall;
	using Daldaren.ServiceInterfaces.AddIn_Interfaces;
	using Daldaren.Geometry;
	using Daldaren.Materials;
	using Daldaren.ServiceInterfaces.IOptionSettings;
	using LormeNix.Settings;
	using Daldaren.ServiceInterfaces.Options;
	using Daldaren.EngMgr.Utilities;
	using Daldaren.FabricatedItems.Utilities;
	using Daldaren.Entity.Utilities.BOC;
	using Distance = LormeNix.DisplayProperties.UnitDisplayTypes.Distance;

	/// <summary>
	/// An entity class that defines a wall build with wood members.
	/// </summary>
	internal partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall, IModelDataComplexProvider, IModelDataSelectionProvider
	{
        /// <summary>
        /// Wood walls always report status review as enabled, and the getter has no other
        /// condition.
        /// </summary>
        public bool IsStatusReviewEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Material is the only selection-sensitive group, and only in a view with the Elevation
        /// flag whose viewed entity is this wall. Any other view yields an empty sequence. Being an
        /// iterator, nothing runs until the caller enumerates.
        /// </summary>
        IEnumerable<ModelDataGroup> IModelDataSelectionProvider.GetSelectionSensitiveGroups(ViewType viewType, Guid viewedEntityID)
        {
            if (viewType.HasFlag(ViewType.Elevation) && ID == viewedEntityID)
            {
                yield return ModelDataGroup.Material;
            }
            yield break;
        }

        /// <summary>
        /// Each group is handled separately and returns a new list. WallProperties gives only this
        /// wall's ID. Material gives the ID of every consolidated material list item.
        /// WallDesignGroup gives the grouping IDs. Any other group falls through to an empty list.
        /// </summary>
        IEnumerable<Guid> IModelDataComplexProvider.GetModelDataIDs(ModelDataGroup group)
        {
            List<Guid> ids = new List<Guid>();

            if (group == ModelDataGroup.WallProperties)
            {
                ids.Add(ID);
                return ids;
            }

            if (group == ModelDataGroup.Material)
            {
                // Identifiers are regenerated before MaterialListItems is read, so the IDs
                // returned reflect the list as it stands after that call.
                GenerateElevationViewIdentifiers(true);
                foreach (ConsolidatedMaterialListItem m in MaterialListItems)
                {
                    ids.Add(m.ID);
                }
                return ids;
            }

            if (group == ModelDataGroup.WallDesignGroup)
            {
                // Only groupings that carry a solution are listed. For example, three groupings
                // with one still unsolved give two IDs, so the unsolved one never gets a row.
                var groupings = ((MemberProblem as IMemberProblemWall).DesignGroupings);
                if (groupings != null && groupings.Count > 0)
                {
                    foreach (var g in groupings)
                    {
                        if (g.DesignGroupingSolution != null)
                        {
                            ids.Add(g.ID);
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Returns nothing at all for a wall containing a standalone shear component. Otherwise it
        /// returns WallProperties in every view. Material and WallDesignGroup are added only when
        /// the view type has the Elevation bit and the viewed entity is this wall. HasFlag tests
        /// bits, so a combined view type that includes Elevation also qualifies.
        /// </summary>
        public override IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            // Only support wall properties if not a standalone shear wall.  Standalone shears
            // are handled at the layout level.
            if (!Properties.ContainsStandaloneShearComponent)
            {
                yield return ModelDataGroup.WallProperties;

                if (viewType.HasFlag(ViewType.Elevation) && ID == viewedEntityID)
                {
                    yield return ModelDataGroup.Material;
                    yield return ModelDataGroup.WallDesignGroup;
                }
            }
            yield break;
        }

        /// <summary>
        /// Fills rows for the three groups this wall supports, and any other group is ignored. Rows
        /// are matched back to their source by the wall itself, by grouping ID against AltID, or by
        /// material list item ID against AltID. A row with no match is left as it was.
        /// </summary>
        public override void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            if (groupType == ModelDataGroup.WallProperties)
            {
                // The base fills its common fields first. The wood-specific assignments below run
                // after it, so where they touch the same fields, their values are the ones left.
                base.UpdateData(groupType, data);

                // Cast throws if any row is not a ModelDataWoodWall. Single throws unless there is
                // exactly one row, so this branch expects one row for the wall.
                ModelDataWoodWall modelData = ((IEnumerable<ModelDataWoodWall>)data.Cast<ModelDataWoodWall>()).Single();
                modelData.Bundle = BundleName;
                modelData.SetDesignImage(MemberProblem as IMemberProblemWall);
                modelData.Raked = IsTopRaked;
                modelData.ReviewStatus = reviewStatus;

                modelData.FabricationType = properties.FabricationStyle.ExtractDisplayName();
                modelData.ReferenceLineLocation = properties.RefLine.ExtractDisplayName();
                modelData.BlockRowPlacement = properties.BlockingProps.AutomaticRowPlacement.ExtractDisplayName();
                modelData.BlockInitialOffset = properties.BlockingProps.InitialOffset;
                modelData.BlockRowSpacing = properties.BlockingProps.RowSpacing;
                // The height is derived in CalculateManufacturedHeight from the display top
                // height, bottom height and loose plate height.
                modelData.ManufacturedHeight = CalculateManufacturedHeight();

                if (IsPanelized)
                {
                    modelData.PanelShippingWeight = this.TotalShippingWeight();
                    modelData.ProductionNotes = Properties.ProductionNotes;
                }
                else
                {
                    // Non-panelized walls get null for weight and notes rather than keeping any
                    // value already in the row.
                    modelData.PanelShippingWeight = null;
                    modelData.ProductionNotes = null;
                }
            }
            else if (groupType == ModelDataGroup.WallDesignGroup)
            {
                var groupings = (MemberProblem as IMemberProblemWall).DesignGroupings;
                // Without groupings there is nothing to match rows against, so the rows are
                // returned untouched.
                if (groupings == null || groupings.Count == 0)
                {
                    return;
                }
                foreach (var designGroup in data.Cast<ModelDataWallDesignGroup>())
                {
                    // Each row is matched to its grouping by comparing the grouping ID with the
                    // row's AltID, and the first match is taken.
                    IWallDesignGroupingWithSolution wallGroup = groupings.Where(g => g.ID == designGroup.AltID).FirstOrDefault();
                    var solution = wallGroup.DesignGroupingSolution;
                    if (solution != null)
                    {
                        // Designed and DOE both count as a pass and get the passed overlay. Every
                        // other design status gets the structure-check-failed overlay.
                        designGroup.Status = solution.DesignStatus == LormeNix.Defaults.DesignStatus.Designed || solution.DesignStatus == LormeNix.Defaults.DesignStatus.DOE ?
                            ImageArchiveCustom.GetCommonImage("jobTree.designStatusPassed_overlay.ico") :
                            ImageArchiveCustom.GetCommonImage("jobTree.designStatusStructureCheckFailed_overlay.ico");
                        designGroup.DesignGrouping = wallGroup.GroupingType.ExtractDisplayName();
                        // The "0.00" format gives two decimals, so a stress index of 0.8567 shows
                        // as "0.86" and a value of 1 shows as "1.00".
                        designGroup.CriticalStressIndex = solution.CriticalStressIndex.ToString("0.00");
                        designGroup.DeadLoadDeflection = solution.DeadLoadDeflection.ToString("0.00");

                        // These fields are set only when wall design is supported and the solution
                        // also implements the deflection interface. Otherwise they keep whatever
                        // the row already had. A missing load case title becomes an empty string.
                        if (SupportsWallDesign && solution is IWallDesignMaximumDeflection)
                        {
                            var soln = (IWallDesignMaximumDeflection)solution;
                            designGroup.MaxDeflection = soln.MaximumDeflection.ToString("0.00");
                            designGroup.MaxDeflectionLoadCase = soln.MaximumDeflectionLoadCaseTitle != null ? soln.MaximumDeflectionLoadCaseTitle : String.Empty;
                        }
                        if (SupportsWallDesign && solution is IWallDesignUplift)
                        {
                            var sln = (IWallDesignUplift)solution;
                            // The uplift value is first converted from the suite's
                            // concentrated-load units, then formatted as a force string for
                            // display.
                            float tempVal = UnitsFactory.DefaultInstance.ConcentratedLoadFromSuite(sln.MaxUpliftReaction);
                            designGroup.MaxUpliftReaction = UnitsFactory.DefaultInstance.
                                InternalToDisplayString(tempVal, Units.Type.Force, true);
                            designGroup.MaxUpliftReactionLoadCase = sln.MaxUpliftReactionLoadCaseTitle != null ? sln.MaxUpliftReactionLoadCaseTitle : String.Empty;
                        }
                        // The row carries the IDs of every member in the grouping, alongside its
                        // own ID.
                        designGroup.AdditionallySelectableItems = wallGroup.Members.Select(m => { return m.ID; }).ToArray();

                        // Failure messages are joined with "; ", so ["A", "B"] gives "A; B" and no
                        // messages give an empty string. The separator check looks at the text
                        // built so far, so an empty first message means no separator goes in
                        // before the second.
                        String failureMessage = String.Empty;
                        foreach (var failure in solution.FailureMessages)
                        {
                            if (failureMessage != String.Empty)
                            {
                                failureMessage += "; ";
                            }
                            failureMessage += failure;
                        }

                        // Warnings are joined the same way as failures, with "; " between
                        // non-empty accumulated text and the next warning.
                        String warningMessage = String.Empty;
                        foreach (var warning in solution.WarningMessages)
                        {
                            if (warningMessage != String.Empty)
                            {
                                warningMessage += "; ";
                            }
                            warningMessage += warning;
                        }

                        designGroup.FailureMessage = failureMessage;
                        designGroup.WarningMessage = warningMessage;
                        designGroup.DesignTag = "";
                        // Member design tags are joined with commas, so tags "T1" and "T2" give
                        // "T1,T2". The tag is reset first, so values from an earlier update do not
                        // pile up.
                        foreach (var member in wallGroup.Members)
                        {
                            //if more than one tag, add a comma
                            if (designGroup.DesignTag != "")
                            {
                                designGroup.DesignTag += ",";
                            }

                            designGroup.DesignTag += member.DesignTag;
                        }
                    }
                }
            }
            else if (groupType == ModelDataGroup.Material)
            {
                // Each material row is matched by a linear search of MaterialListItems for the
                // item whose ID equals the row's AltID. A row with no match keeps its current
                // values.
                foreach (var modData in data.Cast<ModelDataWallMaterials>())
                {
                    MaterialListItem m = null;
                    foreach (MaterialListItem M in MaterialListItems)
                    {
                        if (M.ID == modData.AltID)
                        {
                            m = M;
                            break;
                        }
                    }
                    if (m != null)
                    {
                        modData.AdditionallySelectableItems = m.IDList.ToArray();
                        modData.MaterialQuantity = m.quantity;
                        modData.MaterialOrientation = m.orientation.ExtractDisplayName();
                        modData.MaterialType = m.type.ExtractDisplayName();
                        modData.Material = m.material;
                        // The label is filled only when the item also implements IEntityLabel, and
                        // is empty otherwise.
                        modData.MaterialLabel = m is IEntityLabel ? (m as IEntityLabel).Label.Text : "";
                        modData.MaterialAttachment = m.attachment.ExtractDisplayName();
                        modData.MaterialLength = m.length;
                        modData.MaterialWidth = m.width;
                        modData.MaterialDepth = m.depth;
                        modData.MaterialEndAngleCut = m.endAngleCuts;
                        modData.MaterialEndBevelCut = m.endBevelCuts;
                        modData.MaterialStartAngleCut = m.startAngleCuts;
                        modData.MaterialStartBevelCut = m.startBevelCuts;
                    }
                }
            }
        }
        /// <summary>
        /// Calculate manufactured height of wood wall
        /// </summary>
        /// <returns>
        /// manufactured height
        /// </returns>
        Distance CalculateManufacturedHeight()
        {
            // Subtracts the bottom height and the total loose plate height from the display top
            // height. For example, top 97.125, bottom 0 and loose plates 1.5 give 95.625.
            return new Distance(properties.DisplayTopHeight - properties.BottomHeight - properties.TotalLoosePlateHeight);
        }

		/// <summary>
		/// This method is the material that should be applied to CommonWall.SupporterMaterialForTieDown.
		/// This method overrides the base functionality. This method uses the plates in teh wall to the 
		/// material that should be applied for uplift tie downs to back plate trusses.
		/// </summary>
		/// <param name="bearing"></param>
		/// <returns></returns>
		public override IMaterial SupporterMaterialForTieDown(IBearing bearing)
		{
			// Maps the bearing's contact centroid from plan coordinates back into wall coordinates
			// and searches plate rows at that X. The capping plate row is searched first, then
			// each plate type in index order. It returns the material of the first member found,
			// or null when no row has a member spanning the point or the plate component is not
			// Plates.
			IEditablePlates plates = GetPlateComponent(true);
			//We should always get back Plates in a Wood Wall but just in case.
			if (plates != null && plates is Plates)
			{
				Plates woodPlates = plates as Plates;
				IMaterial material = null;

				// Only X is used afterward: the lookup runs along the wall's length, not its
				// height.
				Daldaren.Geometry.FPoint point = (Daldaren.Geometry.FPoint)PlanViewTransformer.Reverse(bearing.ContactPlanPolygon.Centroid);

				PlateRow row = plates.GetPlateRow(PlateType.CappingPlate);
				if (GetMaterialFromPlateRow(row, point.X, out material))
				{
					return material;
				}

				// Plate types are taken in index order from 0 to PlateCount-1, and the first row
				// that has a spanning member decides the material.
				for (int i = 0; i < woodPlates.Properties.PlateCount; i++)
				{
					PlateType plateType = woodPlates.Properties.GetNthPlateType(i);
					row = plates.GetPlateRow(plateType);
					if (GetMaterialFromPlateRow(row, point.X, out material))
					{
						return material;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Iterates through a plate row to find member that holds the point.  Method then
		/// returns the wall members material otherwise returns null.
		/// </summary>
		/// <param name="plateRow"></param>
		/// <param name="X">Float value representing the x value of the point in question.</param>
		/// <returns>WoodWallMaterial</returns>
		bool GetMaterialFromPlateRow(PlateRow plateRow, float X, out IMaterial material)
		{
			// A member matches only when X lies strictly between its left and right edges. For
			// example, with members spanning 0–48 and 48–96, X = 48 matches neither, so the search
			// moves on to the next row. A null row reports false with a null material.
			if (plateRow != null)
			{
				foreach (IWoodWallMember member in plateRow.Entities.Filter(false, typeof(IWoodWallMember)))
				{
					if (member.Poly.Left() < X && member.Poly.Right() > X)
					{
						material = member.Properties.MaterialPicker.SelectedInstanceMaterial;
						return true;
					}
				}
			}
			material = null;
			return false;
		}

        /// <summary>
        /// Provides a visual output using the FileWriter of the selected wood wall.  This is 
        /// used as part of the development validation process as a controlled comparison step.
        /// </summary>
        /// <param name="fileName">The file name to output the information in.</param>
        public void AutomationOutputToTrace(string fileName)
        {
            // Lines are appended in a fixed order: the wall name, the reference segment, top rake
            // segments numbered from 1, bottom rake segments, the sorted material lines between
            // start and end markers, and a closing blank line.
            FileWriter.Append(FileWriter.ContentType.File, fileName, "Wall - " + this.Properties.Name);
            FileWriter.Append(FileWriter.ContentType.File, fileName, "Reference Segment: " + LineSegOutputFormat(this.RefSegment));
            for (int x = 0; x < this.TopRakeSegments.Count; x++)
            {
                LineSeg seg = (LineSeg)(this.TopRakeSegments[x]);
                FileWriter.Append(FileWriter.ContentType.File, fileName, "Top Rake Segment " + (x + 1).ToString() + ": " + LineSegOutputFormat(seg));
            }
            for (int x = 0; x < this.BottomRakeSegments.Count; x++)
            {
                LineSeg seg = (LineSeg)(this.BottomRakeSegments[x]);
                FileWriter.Append(FileWriter.ContentType.File, fileName, "Bottom Rake Segment " + (x + 1).ToString() + ": " + LineSegOutputFormat(seg));
            }

            List<string> materialStrings = new List<string>();
            // Each material entity's data is turned into one comma-separated line. Null data is
            // skipped, and only single-member (length) and area data produce a line.
            foreach (IEntity e in this.Entities.Filter(true, typeof(Daldaren.ServiceInterfaces.IMaterialEntity)))
            {
                MemberMaterialData data = ((IMaterialEntity)e).GetMaterialData(ContainingJob);
                if (data != null)
                {
                    string s = string.Empty;

                    s += data.memberCategory.ToString() + ", ";
                    s += data.memberType.ToString() + ", ";
                    s += data.materialListType.ToString() + ", ";
                    // The label is written only when it is non-empty, so unlabelled members have
                    // no empty field.
                    if (data.labelText != string.Empty)
                    {
                        s += data.labelText + ", ";
                    }
                    if (data.materialSelection != null)
                    {
                        s += data.materialSelection.SelectedMaterialName + ", ";
                    }

                    if (data is SingleMemberMaterialData)
                    {
                        s += "Length: " + UnitsFactory.DefaultInstance.InternalToDisplayString(
                            (data as SingleMemberMaterialData).length,
                            Units.Type.BigDistance, true) + ", ";

                        materialStrings.Add(s);
                    }
                    else if (data is AreaMemberMaterialData)
                    {
                        s += "Area: " + UnitsFactory.DefaultInstance.InternalToDisplayString(
                            (data as AreaMemberMaterialData).area,
                            Units.Type.Area, true);

                        materialStrings.Add(s);
                    }
                }
            }
            // Sorting makes the material section's order independent of the order in which
            // entities were enumerated, which keeps runs comparable.
            materialStrings.Sort();
            FileWriter.Append(FileWriter.ContentType.File, fileName, "*** Materials Start ***");
            foreach (string m in materialStrings)
            {
                FileWriter.Append(FileWriter.ContentType.File, fileName, m);
            }
            FileWriter.Append(FileWriter.ContentType.File, fileName, "*** Materials End ***");

            FileWriter.Append(FileWriter.ContentType.File, fileName, "");
        }

        /// <summary>
        /// Formats a segment as "[first-second]", with each end rendered by PointOutputFormat, for
        /// example "[(x1, y1)-(x2, y2)]".
        /// </summary>
        static private string LineSegOutputFormat(LineSeg seg)
        {
            return "[" + PointOutputFormat(seg[0]) + "-" + PointOutputFormat(seg[1]) + "]";
        }

        /// <summary>
        /// Joins the formatted points with ", ". An empty array gives an empty string, and a single
        /// point gives no separator.
        /// </summary>
        static private string PointOutputFormat(FPointArray points)
        {
            string temp = String.Empty;
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                temp += PointOutputFormat(point);
                if (i < points.Count - 1)
                {
                    temp += ", ";
                }
            }
            return temp;
        }

        /// <summary>
        /// Formats a point as "(x, y)", with both coordinates as BigDistance display strings using
        /// false for the last flag, unlike the material lengths, which pass true.
        /// </summary>
        static private string PointOutputFormat(FPoint pt)
        {
            return "(" + UnitsFactory.DefaultInstance.InternalToDisplayString(pt.X, Units.Type.BigDistance, false) + ", " +
                          UnitsFactory.DefaultInstance.InternalToDisplayString(pt.Y, Units.Type.BigDistance, false) + ")";
        }

        #region Automatic interference stuff
        /// <summary>
        /// First clears the auto-resolved flag on every wood wall component. This runs before the
        /// enabled check, so turning the feature off still clears earlier flags. The run stops
        /// early if the feature is off or the settings, library or named resolution collection
        /// cannot be found. Otherwise, passes repeat until one makes no change, each checking every
        /// component pair and then every member pair inside each component.
        /// </summary>
        private void AutoResolveInterferences()
        {
            // First undo all of anchors and blockings.
            foreach (IEntity entity in Components)
            {
                if (entity is WoodWallComponentEntity)
                {
                    var wallEntity = entity as WoodWallComponentEntity;
                    if (wallEntity != null)
                    {
                        wallEntity.IsAutoInterferenceResolved = false;
                    }
                }
            }

            if (!Properties.AutoResolveInterferences)
            {
                return;
            }

            var settings = ContainingJob.CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayPlateInterferenceSettings>().Properties;
            var library = ContainingJob.CreateFromLibrary(typeof(Daldaren.Shared.DisplayProperties.DisplayAutoInterferenceResolutionCollection_Container))
                as Daldaren.Shared.DisplayProperties.AutoInterferenceResolutionCollection_Container;
            if (settings == null || library == null)
            {
                return;
            }
            var interferenceResolutionCollection = library.Find(settings.AutoInterferenceCollection);
            if (interferenceResolutionCollection == null)
            {
                return;
            }

            // Need to work on our own copy of the wall components or things get messed up.
            InternalEntities.Sort(new WoodWall.ComponentSorter(WoodWall.SortType.MemberInterference));
            var components = new EntityCollection(this.Components);
            // Resolver state is initialized once per run, before any pass, and
            // HasAutoInterferenceProcessed below is consulted across all passes of this run.
            Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.Initialize();

            // Loop until we hit a pass with no change.
            bool changed = true;
            bool blockOrFastenerChanged = false;
            bool exit = false;
            // A pass that makes no change ends the loop. Exit ends it at once when the resolver
            // reports a pair as already processed, rather than resolving that pair again.
            while (changed && !exit)
            {
                changed = false;

                // Needs to be a double for loop since we are looking for all possible combinations.
                for (int i = 0; i < components.Count && !exit; i++)
                {
                    // Entries that are not wood wall components, or that are no longer in the job,
                    // are skipped as the first of a pair.
                    var component1 = components[i] as IWoodWallComponent;
                    if (component1 == null || !((IEntity)component1).ContainedInJob)
                        continue;

                    // From this point forward, the two components are the two that we are processing.
                    for (int j = i + 1; j < components.Count && !exit; j++)
                    {
                        // Resolving an earlier pair can take component1 out of the job, so this is
                        // checked again before each comparison.
                        if (!((IEntity)component1).ContainedInJob)
                        {
                            break;
                        }
                        var component2 = components[j] as IWoodWallComponent;
                        EntityCollection inputInterferenceList;
                        
                        if (component2 != null && ((IEntity)component2).ContainedInJob &&
                            component1.InterferesWith(component2, out inputInterferenceList))
                        {
                            if (Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.HasAutoInterferenceProcessed(component1, component2))
                            {
                                exit = true;
                                break;
                            }
                            for (int k = 0; k < inputInterferenceList.Count; k++)
                            {
                                ElevationInterferenceOccurrence occurrence = (ElevationInterferenceOccurrence)inputInterferenceList[k];
                                // A null occurrence, or one whose entities have left the job,
                                // stops handling the rest of this pair's occurrences.
                                if (occurrence == null || !occurrence.Entity1.ContainedInJob || !occurrence.Entity2.ContainedInJob)
                                {
                                    break;
                                }

                                // First iteration ("k=0") will always be the input.

                                //  This changed on 7/24/2020, this will cause that occurance to be ignored as the first iteration will be the bug fixed issue.  We don't want to re-calculate the main bug fixed new input data.
                                if (k > 0)
                                {
                                    // Only occurrences after the first are recalculated before
                                    // resolving. One that recalculates to null is skipped.
                                    occurrence = Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.ReCalculateInterference(occurrence);
                                }

			                    if (occurrence == null)
			                    {
				                    continue;
			                    }


                                // Resolve reports through its ref flags: changed forces another
                                // full pass, and blockOrFastenerChanged triggers the refabrication
                                // after the loop.
                                Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.Resolve(interferenceResolutionCollection, this, occurrence, ref changed, ref blockOrFastenerChanged);
                                
                            }
                        }
                    }

                    // Now that we're done comparing components, also need to look at members within each component.
                    if (((Daldaren.ServiceInterfaces.IEntity)component1).ContainedInJob)
                    {
                        // Member pairs inside the component are compared with k > j, so each pair
                        // is checked once per pass. Their occurrence is resolved directly, without
                        // recalculation.
                        EntityCollection potentialInterferees = component1.GetAllEntitiesOfType(typeof(IInternalWoodWallInterferenceMember), true);
                        for (int j = 0; j < potentialInterferees.Count && !exit; j++)
                        {
                            IInternalWoodWallInterferenceMember interferee1 = (IInternalWoodWallInterferenceMember)potentialInterferees[j];
                            if (interferee1.ContainedInJob)
                            {
                                for (int k = j + 1; k < potentialInterferees.Count && !exit; k++)
                                {
                                    IInternalWoodWallInterferenceMember interferee2 = (IInternalWoodWallInterferenceMember)potentialInterferees[k];
                                    ElevationInterferenceOccurrence occurrence;
                                    if (interferee1.ContainedInJob && interferee2.ContainedInJob && InterferenceDetector.Interferes(interferee1, interferee2, out occurrence))
                                    {
                                        if (Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.HasAutoInterferenceProcessed(interferee1, interferee2))
                                        {
                                            exit = true;
                                            break;
                                        }
                                        Daldaren.Shared.DisplayProperties.AutoInterferenceResolver.Resolve(interferenceResolutionCollection, this, occurrence, ref changed, ref blockOrFastenerChanged);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Finally we need to fabricate any hardware that might have been added.
            if (blockOrFastenerChanged)
            {
                // Only system-generated blocking rows are refabricated. Each starts from a new
                // collection built from WallRegions and narrowed for that row before being
                // assigned and fabricated.
                foreach (IBlockingRow row in this.GetAllEntitiesOfType(typeof(IBlockingRow), true))
                {
                    if (row.SystemGenerated)
                    {
                        var wallRgns = new Daldaren.Woodwall.Utilities.Region2DCollection(this.WallRegions);
                        UpdateAvailableBlockingFabricationRegions(ref wallRgns, row);
                        row.AvailableRegions = new Region2DCollection(wallRgns);
                        row.Fabricate();
                    }
                }
                // System-generated seam blocking gets the same region narrowing and refabrication
                // as the blocking rows.
                foreach (SeamBlocking blocking in this.GetAllEntitiesOfType(typeof(SeamBlocking), true))
                {
                    if (blocking.SystemGenerated)
                    {
                        var wallRgns = new Daldaren.Woodwall.Utilities.Region2DCollection(this.WallRegions);
                        UpdateAvailableBlockingFabricationRegions(ref wallRgns, blocking);
                        blocking.AvailableRegions = new Region2DCollection(wallRgns);
                        blocking.Fabricate();
                    }
                }
                // Members are rebated only after blocking has been refabricated, and only when
                // blocks or fasteners changed.
                RebateMembers();
            }
        }
        #endregion AutoResolveInterferences

		/// <summary>
		/// Gets or sets the review status enumeration.
		/// </summary>
        public ServiceInterfaces.EntityReviewStatus ReviewStatus
        {
            get
            {
                return this.reviewStatus;
            }
            set
            {
                this.reviewStatus = value;
            }
        }

        /// <summary>
        /// Elevation identifiers are regenerated before the base opening logic runs.
        /// </summary>
        public override void ElevationViewOpening()
        {
            GenerateElevationViewIdentifiers(true);
            base.ElevationViewOpening();
        }

        /// <summary>
        /// Closing only delegates to the base, with no wood-specific step.
        /// </summary>
        public override void ElevationViewClosing()
        {
            base.ElevationViewClosing();
        }

    }
}
