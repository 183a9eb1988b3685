/*
 * Builds one job object from the job's floor panels and passes it, with the output scheme and a
 * version-specific writer, to the file assembler, which writes the file. CreateJobObj picks the
 * writer from the scheme's file version. It then takes the panels from the viewer selection or the
 * whole job, makes one level object per distinct level and caches the walls on the level above it.
 * For each panel it computes a plan-view transform and builds a panel object holding dimensions,
 * reference rectangle, members, decking, wall markings, lifting points and obstructions, all in
 * the writer's distance units. Failures are recorded with context in one shared exception list,
 * and the export carries on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.PlugIn.PanelObjects;
using Daldaren.Utilities;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Member;
using LormeNix.Infrastructure.ProductInfo;
using System.IO;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelExportShared;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    /// <summary>
    /// Class to handle exporting floor panels to a wup file.
    /// </summary>
    public class WeinmannWUPExport
    {
        /// <summary>
        /// The constructor is internal, so only code in the same assembly creates instances.
        /// OutputScheme and WUPGenerator start null and must be assigned before CreateJobObj, which
        /// uses both.
        /// </summary>
        internal WeinmannWUPExport()
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets the exceptions that were collected when exporting the file.
        /// </summary>
        /// <value>The exceptions.</value>
        public List<Exception> FatalExceptions
        {
            // Returns the field itself, so entries recorded during an export appear here as they
            // are added; nothing in this class clears the list.
            get { return _exceptions; }
        }

        /// <summary>
        /// Gets or sets the WUP generator.
        /// </summary>
        /// <value>The WUP generator.</value>
        public WeinmannWUPGenerator WUPGenerator
        {
            get
            {
                return _generator;
            }
            set
            {
                // The generator supplies the WriterFactory used to pick the writer and receives
                // the Fire progress calls made during export.
                _generator = value;
            }
        }

        /// <summary>
        /// Gets or sets the output scheme.
        /// </summary>
        /// <value>The output scheme.</value>
        public SchemeDef OutputScheme
        {
            get
            {
                return _scheme;
            }
            set
            {
                // The scheme sets the file version and decides whether panel plan polygons are
                // written. CreateJobObj overwrites its SizeFilter before writing.
                _scheme = value;
            }
        }

        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// The scheme
        /// </summary>
        private SchemeDef _scheme;
        /// <summary>
        /// The generator
        /// </summary>
        private WeinmannWUPGenerator _generator;
        /// <summary>
        /// The units
        /// </summary>
        private Units _units = UnitsFactory.DefaultInstance;
        /// <summary>
        /// The exceptions
        /// </summary>
        List<Exception> _exceptions = new List<Exception>();

        /// <summary>
        /// Every panel object built here is tagged with this category string.
        /// </summary>
        private const String FLOOR_PANEL_CATEGORY = "FLOOR";

        #endregion Private Fields

        #region Main Methods
        /// <summary>
        /// Gets the selected entities. Prompts the user for a selection if not selected.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="job">The job.</param>
        /// <returns>Collection of entities of type T.</returns>
        public EntityCollection GetSelectedEntities<T>(IJob job)
        {
            Type entityType = typeof(T);
            EntityCollection entityCollection;

            //if user selects items in viewer. Get those. If not, search all job if requested
            HitTestDetailCollection selectedEntities = job.SelectedItems;
            // A non-empty selection takes priority even if none of it is of type T; the result is
            // then empty and the job is not searched.
            if (selectedEntities.Count > 0)
            {
                //get all the entities of the requested type from the selection
                entityCollection = new EntityCollection();
                // GetAllOfType filters the hit-test details by the requested type, so only
                // matching entities are cast and added.
                foreach (HitTestDetail detail in selectedEntities.GetAllOfType(entityType))
                {
                    entityCollection.Add((IEntity)detail.Entity);
                }
            }
            else
            {
                // With nothing selected, the whole job is searched for entities of the requested
                // type.
                entityCollection = EntityEnumerableUtilities.GetAllEntitiesOfType(job, entityType, true);
            }

            return entityCollection;
        }

        /// <summary>
        /// Generates the level object.
        /// </summary>
        /// <param name="lvl">The LVL.</param>
        /// <returns></returns>
        private LevelObj GenerateLevelObject(BribeLio lvl)
        {
            LevelObj level = new LevelObj();
            level.LevelNo = lvl.SortedNumber;
            // The ID is stored as a string, and CreateJobObj finds existing levels by comparing
            // with ID.ToString(), so both sides use the same formatting.
            level.LevelID = lvl.ID.ToString();
            level.Description = lvl.EntityName;

            return level;
        }

        /// <summary>
        /// Generates the floor panel object.
        /// </summary>
        /// <param name="floorPanel">The floor panel.</param>
        /// <param name="level">The level.</param>
        /// <param name="wallsAbove">The walls above.</param>
        /// <param name="transform">The transform.</param>
        /// <param name="distanceUnitType">Type of the distance unit.</param>
        /// <returns></returns>
        private FloorPanelObj GenerateFloorPanelObject(FloorPanelEntity floorPanel,
                                                       LevelObj level,
                                                       EntityCollection wallsAbove,
                                                       PlanViewTransformer transform,
                                                       Daldaren.Shared.Units.LengthUnits distanceUnitType)
        {
            float pHeight, pLength;
            // GetPolygonDimensions writes the Y span of the reversed gap polygon to its first out
            // argument and the X span to its second. For bounds X 0..4000 and Y 0..1200, pHeight
            // is 1200 and pLength is 4000 internal units before conversion.
            this.GetPolygonDimensions(floorPanel.GapPolygon, transform, out pHeight, out pLength);
            FloorPanelObj fp = new FloorPanelObj();
            fp.PanelID = floorPanel.ID.ToString();
            fp.PanelLabel = floorPanel.EntityName;
            fp.LevelNo = level.LevelNo;
            fp.LevelID = level.LevelID;
            fp.LevelDescription = level.Description;
            // Every distance goes through the writer's unit type, so all values in one file share
            // the same units.
            fp.PanelHeight = _units.InternalToDistance(pHeight, distanceUnitType);
            fp.PanelLength = _units.InternalToDistance(pLength, distanceUnitType);
            fp.PanelThickness = _units.InternalToDistance(floorPanel.ParentFloor.Depth, distanceUnitType);
            fp.Spacing = _units.InternalToDistance(floorPanel.ParentFloor.GetSpacing(), distanceUnitType);
            fp.Category = FLOOR_PANEL_CATEGORY;
            // PlanPolygon stays null unless the scheme's trimming type differs from the exact
            // string "None"; a null trimming type also counts as different.
            fp.PlanPolygon = null;

            // Don't write perimeter sheathing if selected
            if (_scheme.PerimeterTrimmingType != "None")
            {
                // The decking region's plan polygon is reversed into the panel frame and each
                // point is converted to output units, keeping the point order.
                IEnumerable<FPoint> convertedPoints = transform.Reverse(floorPanel.FloorDeckingRegion.PlanPolygon).Points.Select(pt => new FPoint(
                    this._units.InternalToDistance(pt.X, distanceUnitType),
                    this._units.InternalToDistance(pt.Y, distanceUnitType)));
                fp.PlanPolygon = new PolygonN(convertedPoints.ToArray());
            }

            // This must be assigned before GetFloorPanelMembersData, which passes
            // floorPanelObj.SpacingAndOffsets to every member conversion.
            fp.SpacingAndOffsets = new SpacingAndOffsets(_units.InternalToDistance(floorPanel.FieldSpacing, distanceUnitType),
                                                         _units.InternalToDistance(floorPanel.EdgeSpacing, distanceUnitType),
                                                         _units.InternalToDistance(floorPanel.DistanceFromTGEdge, distanceUnitType),
                                                         _units.InternalToDistance(floorPanel.DistanceFromSquareEdge, distanceUnitType),
                                                         _units.InternalToDistance(floorPanel.DistanceFromMemberEnd, distanceUnitType),
                                                         floorPanel.ProvideNailingForBlocking,
                                                         floorPanel.NailPlacementMethod,
                                                         _units.InternalToDistance(floorPanel.DistanceFromMemberEndInEndZone, distanceUnitType),
                                                         _units.InternalToDistance(floorPanel.EndZoneFastenerSpacing, distanceUnitType));


            // The reference rectangle and members use the same transform as the dimensions above,
            // so all coordinates share the panel's frame.
            GetFloorPanelReferenceRectangle(ref fp, floorPanel, transform, distanceUnitType);
            GetFloorPanelMembersData(ref fp, floorPanel, transform, distanceUnitType);

            // Decking sheets belonging to the panel's inner framing (Internal Entities) keep "parent floor panel" behavior
            // Non-normal sheathing must be within defined Daldaren Support polygons

            List<IFloorDeckingSheet> allSheets = floorPanel.InternalEntities.Filter<IFloorDeckingSheet>(true).ToList();

            // Append non-internal sheathing decking region sheets to allSheets if unique
            var associatedNonInternalSheets = floorPanel.AssociatedEntities.Filter<IFloorDeckingSheet>(false)
                .Where(p => p.Parent is ISpecialFloorSheathing && p.ParentCassette != null && p.ParentCassette.ID.Equals(floorPanel.ID));
            // Only sheets whose parent is special sheathing and whose ParentCassette has this
            // panel's ID are added, so sheets in the same special region that belong to other
            // panels are left to those panels.
            foreach (var sheet in associatedNonInternalSheets)
                allSheets.AddUnique(sheet);

            // Decking data is measured from the parent floor's bottom height, the same reference
            // used for the members.
            fp.Decking = FloorFastenerHelper.GetAllDeckingMembersData(floorPanel.ParentFloor.BottomHeight, allSheets, transform, distanceUnitType);

            // The untransformed gap polygon is passed because walls are clipped against it in plan
            // coordinates, and only the clipped pieces are reversed into the panel frame.
            CalculateFloorPanelWallMarkings(ref fp, floorPanel.GapPolygon, wallsAbove, transform, distanceUnitType);
            // Calculate Lifting Points for FP
            FloorPanelObjectsHelpers.CalculateFloorPanelLiftingPoints(ref fp, floorPanel, transform, distanceUnitType);

            // Create Weinmann Obstructions
            FloorPanelObjectsHelpers.CreateObstructionObjs(ref fp, floorPanel, transform, _units, distanceUnitType);

            // The panel is returned even if some member conversions recorded exceptions; those
            // members are simply missing.
            return fp;
        }

        /// <summary>
        /// Adds one exception when fastener calculation is off on the panel and one for each of the
        /// NoJoist and NoParallelTruss flags set in errors. Nothing here stops the panel from being
        /// exported, but any entry makes CreateJobObj return false.
        /// </summary>
        private void TransformationErrorCheck(FloorPanelEntity floorPanel, TransformationErrors errors)
        {
            if (!floorPanel.EnableFastenerCalculation)
            {
                AddException(new Exception(), "CalculatePanelTransformation- No fasteners defined  - Please set fastener property of the floor container to Yes.", floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
            if (errors.HasFlag(TransformationErrors.NoJoist))
            {
                AddException(new Exception(), "CalculatePanelTransformation-No Joist.", floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
            if (errors.HasFlag(TransformationErrors.NoParallelTruss))
            {
                AddException(new Exception(), "CalculatePanelTransformation-Panel has no edges that are parallel with joists/trusses.", floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
        }

        /// <summary>
        /// Each recorded exception carries its context in Data under the keys Function, Entity,
        /// FamilyMember and Label. Callers put a descriptive message in Function and empty strings
        /// where no entity is known.
        /// </summary>
        private void AddException(Exception ex, string function, string entity, string familyMember, string label)
        {
            ex.Data["Function"] = function;
            ex.Data["Entity"] = entity;
            ex.Data["FamilyMember"] = familyMember;
            ex.Data["Label"] = label;
            _exceptions.Add(ex);
        }

        /// <summary>
        /// Bounds are taken after Reverse, so the spans are measured in the panel's own frame, not
        /// in plan view. The first out parameter gets the Y span and the second the X span.
        /// </summary>
        private void GetPolygonDimensions(PolygonN poly, PlanViewTransformer transform, out float actualLength, out float actualWidth)
        {
            float minX, maxX, minY, maxY;
            transform.Reverse(poly).CalcBounds(out minX, out maxX, out minY, out maxY);
            actualLength = (maxY - minY);
            actualWidth = (maxX - minX);

        }

        /// <summary>
        /// JobID is the output file name without folder or extension; for example, Plan.wup gives
        /// Plan. DesignSoftware is the product suite version string.
        /// </summary>
        private JobObj GenerateJobObject(IJob job, string fileOutput)
        {
            JobObj jobObj = new JobObj();

            String fileNoEnd = Path.GetFileNameWithoutExtension(fileOutput);
            jobObj.JobID = fileNoEnd;
            jobObj.DesignSoftware = LormeNixProductInformation.Instance.SuiteVersion.ToString();

            return jobObj;
        }

        /// <summary>
        /// Builds and writes the whole export and returns true only when no exception is recorded.
        /// Panel failures are caught per panel and failures while gathering panels by the middle
        /// handler. Anything else, such as an unset scheme or generator, is caught by the outer
        /// handler. In each case the exception is recorded rather than thrown.
        /// </summary>
        public bool CreateJobObj(IJob job, string fileOutput, WeinmannWUPGenerator gen)
        {
            try
            {
                // Generate the JobObj
                JobObj jobObj = GenerateJobObject(job, fileOutput);

                // Starts at 100 so the final Fire call still has a total if gathering panels fails
                // before this is set to the panel count.
                int progress = 100;
                // The writer is chosen by the scheme's file version, and its DistanceUnitType is
                // used for every conversion in this export.
                IFloorPanelWriter writer = _generator.WriterFactory.GetObjectWriter(_scheme.FileVersion);

                try
                {
                    //save the Walls Above Collection, this is expensive for tilted gables
                    Dictionary<Guid, EntityCollection> allWallsAbove = new Dictionary<Guid, EntityCollection>();
                    var floorPanels = this.GetSelectedEntities<IFloorPanel>(job);
                    int count = 0;
                    // These two variables hold the previous panel's level and its walls above, so
                    // consecutive panels on one level skip the dictionary lookup.
                    BribeLio cachedLevel = null;
                    EntityCollection cachedWallsAboveCurrentLevel = null;
                    progress = floorPanels.Count;
                    foreach (FloorPanelEntity floorPanel in floorPanels)
                    {
                        try
                        {
                            BribeLio ownerlevel = floorPanel.ContainingLevel;
                            LevelObj lvl = null;
                            // The first time a level is seen, it gets a LevelObj and its walls
                            // above are computed once and stored by level ID. The Levels check
                            // makes this branch run once per ID, so the dictionary Add cannot
                            // collide.
                            if (!jobObj.Levels.Exists(x => x.LevelID == ownerlevel.ID.ToString()))
                            {
                                lvl = GenerateLevelObject(ownerlevel);
                                jobObj.Levels.Add(lvl);

                                cachedWallsAboveCurrentLevel = GetAllWallsDirectlyAboveCurrentLevel(ownerlevel);
                                allWallsAbove.Add(ownerlevel.ID, cachedWallsAboveCurrentLevel);
                                cachedLevel = ownerlevel;
                            }
                            else
                            {
                                // For a level already seen, the LevelObj is found by the same
                                // string comparison. The walls are read from the dictionary only
                                // when the level differs, by reference, from the previous panel's.
                                lvl = jobObj.Levels.Find(x => x.LevelID == ownerlevel.ID.ToString());

                                //Get the entity collection of the wall above just once per level.
                                if (cachedLevel != ownerlevel)
                                {
                                    cachedLevel = ownerlevel;
                                    cachedWallsAboveCurrentLevel = allWallsAbove[ownerlevel.ID];
                                }
                            }

                            // Progress is reported before the panel is built, so the first panel
                            // reports 0. The count also advances for panels that are later skipped
                            // or fail.
                            this._generator.Fire(count++, progress, floorPanel.EntityName);

                            TransformationErrors errors = TransformationErrors.None;
                            PlanViewTransformer transform = FloorFastenerHelper.CalculateFloorTransformationByOutputOrigin(floorPanel);
                            // The check runs before the null test, so its entries are recorded
                            // even for a panel that is then skipped.
                            TransformationErrorCheck(floorPanel, errors);
                            // A null transform skips the panel without an entry of its own, so the
                            // panel is just absent from the file.
                            if (transform == null)
                                continue;

                            // The cached walls are null when there is no level above; the wall
                            // marking step then adds nothing.
                            FloorPanelObj fp = GenerateFloorPanelObject(floorPanel,
                                                                        lvl,
                                                                        cachedWallsAboveCurrentLevel,
                                                                        transform,
                                                                        writer.DistanceUnitType);
                            jobObj.FloorPanels.Add(fp);
                        }
                        catch (Exception ex)
                        {
                            // A failing panel is recorded with its type name and label, is not
                            // added to FloorPanels, and the loop moves on.
                            AddException(ex, "CreateJobObj-Floor Panel", floorPanel.EntityTypeName, "", floorPanel.EntityName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Panels added before a failure here stay in jobObj and are still written.
                    AddException(ex, "CreateJobObj- Floor Panel - Get entities", "", "", "");
                }

                // The file is written with whatever panels were built, even after recorded
                // exceptions; the return value is the only sign of a partial export.
                if (jobObj != null)
                {
                    // The 'Size Filter' sheathing option may cause fewer sheets to be written
                    // on Floor Panels if the Weinmann settings are carried from either Walls or Roofs;
                    // make it false unless 'Sheathing Options' is set to filter by size.
                    _scheme.SizeFilter = (_scheme.SheathingOptions == 2);

                    // Tell the FileAssembler to write the single file from our fully populated object
                    FileAssembler.Instance.WriteFloorPanelsToFile( jobObj, _scheme, writer);

                    // Reporting progress equal to the total marks the export as finished.
                    this._generator.Fire(progress, progress, "Completed!");
                }
            }
            catch (Exception ex)
            {
                // Failures in creating the job object, looking up the writer, setting SizeFilter
                // or writing the file end up here.
                AddException(ex, "CreateJobObj- Floor Panel", "", "", "");
            }

            return _exceptions.Count == 0;
        }

        /// <summary>
        /// Takes the first level returned by OtherLevelsRelativeToLevel with these arguments and
        /// collects its ICommonWall entities. With no such level it returns null rather than an
        /// empty collection, which CalculateFloorPanelWallMarkings treats as no walls.
        /// </summary>
        private EntityCollection GetAllWallsDirectlyAboveCurrentLevel(BribeLio currentLevel)
        {
            List<BribeLio> levels = currentLevel.OtherLevelsRelativeToLevel(true, 1);
            if (levels.Count > 0)
            {
                return EntityEnumerableUtilities.GetAllEntitiesOfType(levels[0], typeof(ICommonWall), false);

            }
            return null;
        }

        #region Setting Wall Markings

        /// <summary>
        /// Each wall above whose plan polygon intersects the panel's gap polygon is clipped against
        /// it. Every resulting piece becomes its own marking carrying the wall's label, so one wall
        /// can give several markings. The polygons are compared in plan coordinates, and only the
        /// clipped outline is reversed into the panel frame and converted.
        /// </summary>
        private void CalculateFloorPanelWallMarkings(ref FloorPanelObj floorPanelObj,
                                                     PolygonN panelPoly,
                                                     EntityCollection wallsAbove,
                                                     PlanViewTransformer transformer,
                                                Daldaren.Shared.Units.LengthUnits distanceUnitType)
        {
            if (wallsAbove != null)
            {
                foreach (ICommonWall w in wallsAbove)
                {
                    PolygonN wallPoly = w.PlanPolygon;
                    // Walls that do not touch the panel are skipped before clipping.
                    if (panelPoly.Intersect(wallPoly) == true)
                    {
                        // An empty clip result adds no markings for this wall.
                        IList<PolygonN> intersectedPolys = PolygonN.GenericClip(panelPoly, wallPoly).Cast<PolygonN>().ToList();
                        foreach (PolygonN poly in intersectedPolys)
                        {
                            WallMarkingObj wallMarking = new WallMarkingObj();
                            //loop the transformed points
                            foreach (FPoint pt in transformer.Reverse(poly).Points)
                            {
                                // Outline points use the same output units as the panel rectangle,
                                // so markings line up with it.
                                float x = _units.InternalToDistance(pt.X, distanceUnitType);
                                float y = _units.InternalToDistance(pt.Y, distanceUnitType);

                                PointObj planViewPoint = new PointObj(x, y);
                                wallMarking.Outline.Add(planViewPoint);
                            }

                            wallMarking.MarkingLabel = w.Label.Text;
                            wallMarking.Description = "Location of wall on floor panel.";
                            floorPanelObj.WallMarkings.Add(wallMarking);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the adjusted reference rectangle of the floor panel.
        /// </summary>
        /// <param name="floorPanelObj">The floor panel object to which to add the reference point.</param>
        /// <param name="floorPanel">The floor panel to write.</param>
        /// <param name="transformer">The transform used to transform the original floor panel.</param>
        /// <param name="distanceUnitType">Type of the distance unit.</param>
        private void GetFloorPanelReferenceRectangle(ref FloorPanelObj floorPanelObj,
                                                     FloorPanelEntity floorPanel,
                                                     PlanViewTransformer transformer,
                                                     Daldaren.Shared.Units.LengthUnits distanceUnitType)
        {
            // These sentinel values are replaced unconditionally below and remain only if an
            // exception interrupts the method.
            floorPanelObj.CoordXStart = float.MaxValue;
            floorPanelObj.CoordXStop = float.MinValue;
            floorPanelObj.CoordYStart = float.MaxValue;
            floorPanelObj.CoordYStop = float.MinValue;
            float minX, maxX, minY, maxY;

            //Transform the shape to normal or 0 degrees from yaw angle.
            PolygonN floorpoly = floorPanel.GapPolygon;
            // After Reverse, minX..maxX and minY..maxY give the axis-aligned rectangle in the
            // panel frame. These are the same spans GetPolygonDimensions uses for PanelLength and
            // PanelHeight.
            floorpoly = transformer.Reverse(floorpoly);
            floorpoly.CalcBounds(out minX, out maxX, out minY, out maxY);

            //convert to the units to be consistent
            minX = _units.InternalToDistance(minX, distanceUnitType);
            maxY = _units.InternalToDistance(maxY, distanceUnitType);
            minY = _units.InternalToDistance(minY, distanceUnitType);
            maxX = _units.InternalToDistance(maxX, distanceUnitType);

            floorPanelObj.CoordXStart = minX;
            floorPanelObj.CoordXStop = maxX;
            floorPanelObj.CoordYStart = minY;
            floorPanelObj.CoordYStop = maxY;
            // Z runs from 0 to the floor depth, the same value written as PanelThickness.
            floorPanelObj.CoordZStart = 0.0f;
            floorPanelObj.CoordZStop = _units.InternalToDistance(floorPanel.ParentFloor.Depth, distanceUnitType);
        }

        /// <summary>
        /// Gets the members data of the floor panel.
        /// </summary>
        /// <param name="floorPanelObj">The floor panel object to which to add the members.</param>
        /// <param name="floorPanel">The floor panel to write.</param>
        /// <param name="transformer">The transform used to transform the original floor panel.</param>
        /// <param name="distanceUnitType">Type of the distance unit.</param>
        private void GetFloorPanelMembersData(ref FloorPanelObj floorPanelObj,
                                              FloorPanelEntity floorPanel,
                                              PlanViewTransformer transformer,
                                              Daldaren.Shared.Units.LengthUnits distanceUnitType)
        {
            // Every member conversion is measured from the parent floor's bottom height.
            float bottomHeight = floorPanel.ParentFloor.BottomHeight;
            // Each entity is processed in its own try block, so a failing entity is recorded and
            // dropped and the rest are still written.
            foreach (IEntity entity in EntityEnumerableUtilities.GetAllEntitiesOfType(floorPanel.AssociatedEntities, typeof(IEntity), false))
            {
                try
                {
                    // The type checks are tried in order, so an entity matching several interfaces
                    // is handled by the first match. Entities of other types are ignored.
                    if (entity is IFloorJoist)
                    {
                        // Joists and trusses pass the panel's OutputExtend in this argument
                        // position, whereas beams pass the gap polygon.
                        floorPanelObj.Joists.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, floorPanel.OutputExtend, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                    else if (entity is IFloorTruss)
                    {
                        floorPanelObj.Trusses.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, floorPanel.OutputExtend, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                    else if (entity is IAddinCommonAccessoryContainer)
                    {
                        // Members from every component of the container are gathered first, so the
                        // swaps below apply to the whole set before it is added.
                        List<FloorMemberObj> allAccessories = new List<FloorMemberObj>();

                        IAddinCommonAccessoryContainer accessoryContainer = (IAddinCommonAccessoryContainer)entity;
                        foreach (IEntity components in accessoryContainer.Entities)
                        {
                            allAccessories.AddRange(FloorFastenerHelper.GetFloorMembersData(components, bottomHeight, transformer, floorPanel.OutputExtend, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                        }

                        foreach (var acc in allAccessories)
                        {
                            // Weinmann rise box labels swap length and width
                            if (acc.OCMStructureTypeName == MemberType.RiseboxCassette.ToString())
                            {
                                // For example, a rise box with length 600 and width 300 is written
                                // with length 300 and width 600.
                                float tempLength = acc.ActualLength;
                                float tempWidth = acc.ActualWidth;
                                acc.ActualLength = tempWidth;
                                acc.ActualWidth = tempLength;
                            }
                            else if (accessoryContainer != null && accessoryContainer.MaterialSelected != null && accessoryContainer.MaterialSelected.SelectedMaterialIsFlat)
                            {
                                // When the container's selected material is flat, width and
                                // thickness are swapped instead. A piece with width 89 and
                                // thickness 38 becomes width 38 and thickness 89.
                                float tempWidth = acc.ActualWidth;
                                float tempDepth = acc.ActualThickness;
                                acc.ActualThickness = tempWidth;
                                acc.ActualWidth = tempDepth;
                            }
                        }
                        floorPanelObj.Accessories.AddRange(allAccessories);
                    }
                    else if (entity is IBeam)
                    {
                        // Beams pass the gap polygon where joists and trusses pass OutputExtend.
                        floorPanelObj.Beams.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, bottomHeight, transformer, floorPanel.GapPolygon, floorPanelObj.SpacingAndOffsets, distanceUnitType));
                    }
                }
                catch (Exception ex)
                {
                    // The entry records the panel's type and label, not the failing member's, and
                    // the loop continues with the next entity.
                    AddException(ex, "GetFloorPanelMembersData", floorPanel.EntityTypeName, "", floorPanel.EntityName);
                }
            }
            List<FloorMemberObj> accessories = floorPanelObj.Accessories;
            // Any truss whose MemberID also appears among the accessories is dropped, so a member
            // reported both ways is written only as an accessory. This runs after the loop because
            // accessories may be enumerated after the trusses.
            List<FloorMemberObj> trusses = floorPanelObj.Trusses.Where(truss => !accessories.Any(accessory => accessory.MemberID == truss.MemberID)).ToList();
            floorPanelObj.Trusses = trusses;
        }
        #endregion
    }
}
