/*
 * Builds a job of levels and floor panels from the floor panels selected in a job, or from every
 * floor panel in the job when nothing is selected, and passes it to FloorPNLWriter. CreateJobObj
 * is the entry point. It filters panels to an optional level and finds the lowest-left plan corner
 * among them. For each panel it then resolves a level object, gets the walls and posts on the
 * level directly above, computes a transform, and builds a FloorPanelObj whose coordinates are
 * reversed through that transform and converted to millimetres. With a selected level, all panels
 * merge into one panel object labelled with the level's name. Failures are collected in
 * _exceptions instead of being thrown, and whether that list is empty decides the return value.
 */
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    /// <summary>
    /// Generates Floor PNL Productionline data in the Model Mirror format.
    /// </summary>
    public partial class FloorPanelPNLExport
    {
        /// <summary>
        /// Scheme whose SizeFilter is set just before writing; the constructor supplies it and
        /// OutputScheme can replace it.
        /// </summary>
        SchemeDef _scheme = null;
        /// <summary>
        /// Receives progress calls during generation; CreateJobObj overwrites it with its gen
        /// argument, so a value set through Mirror is replaced on each run.
        /// </summary>
        RenreRio _generator = null;
        /// <summary>
        /// Converter that turns internal lengths into the requested length unit for every exported
        /// value.
        /// </summary>
        Daldaren.Shared.Units _units = Daldaren.Shared.UnitsFactory.DefaultInstance;
        /// <summary>
        /// Errors accumulate here across calls and nothing in this class clears them, so any
        /// earlier error also makes later CreateJobObj calls on the same instance return false.
        /// </summary>
        List<Exception> _exceptions = new List<Exception>();
        internal FloorPanelPNLExport(SchemeDef outputScheme)
        {
            _scheme = outputScheme;
        }
        /// <summary>
        /// Returns the FatalExceptions that were generated when trying to
        /// generate the floor panel PNL export.
        /// </summary>
        public List<Exception> FatalExceptions
        {
            get { return _exceptions; }
        }
        public RenreRio Mirror
        {
            get { return _generator; }
            set { _generator = value; }
        }

        /// <summary>
        /// Returns the schema used to generate the floor panel PNL export.
        /// </summary>
        public SchemeDef OutputScheme
        {
            get { return _scheme; }
            set { _scheme = value; }
        }

        /// <summary>
        /// The user's selection wins: if anything is selected, only selected items of type T are
        /// kept. With an empty selection, every entity of type T in the job is gathered instead.
        /// </summary>
        public EntityCollection GetSelectedEntities<T>(IJob job)
        {
            var entityType = typeof(T);
            EntityCollection entities;
            var detailItems = job.SelectedItems;
            if (detailItems.Count > 0)
            {
                entities = new EntityCollection();
                // Each selection item is a HitTestDetail; only its Entity is kept for the result.
                foreach (HitTestDetail item in detailItems.GetAllOfType(entityType))
                    entities.Add((IEntity)item.Entity);
            }
            else
                entities = EntityEnumerableUtilities.GetAllEntitiesOfType(job, entityType, true);

            return entities;
        }
        /// <summary>
        /// LevelID is stored as a string so CreateJobObj can find existing levels by comparing
        /// against lvl.ID.ToString().
        /// </summary>
        private LevelObj GenerateLevelObject(BribeLio lvl)
        {
            var newLvl = new LevelObj()
            {
                LevelNo = lvl.SortedNumber,
                LevelID = lvl.ID.ToString(),
                Description = lvl.EntityName

            };
            return newLvl;
        }
        private FloorPanelObj GenerateFloorPanelObject(
            FloorPanelEntity floorPanel,
            LevelObj level,
            EntityCollection wallsAbove,
            EntityCollection postsAbove,
            PlanViewTransformer transform,
            Units.LengthUnits distanceUnitType)
        {
            // GetPolygonDimensions declares its out parameters as (length, width), so the
            // top-minus-bottom extent lands in actualPanelWidth and right-minus-left lands in
            // actualPanelLength. For example, a reversed gap polygon spanning 0..2400 in X and
            // 0..1200 in Y gives width 1200 and length 2400.
            GetPolygonDimensions(floorPanel.GapPolygon, transform, out var actualPanelWidth, out var actualPanelLength);

            var floorPanelObj = new FloorPanelObj();
            floorPanelObj.PanelID = floorPanel.ID.ToString();
            floorPanelObj.PanelLabel = floorPanel.EntityName;
            floorPanelObj.LevelNo = level.LevelNo;
            floorPanelObj.LevelID = level.LevelID;
            floorPanelObj.LevelDescription = level.Description;
            // The Y extent is exported as PanelHeight; both extents are converted from internal
            // units to distanceUnitType.
            floorPanelObj.PanelHeight = _units.InternalToDistance(actualPanelWidth, distanceUnitType);
            floorPanelObj.PanelLength = _units.InternalToDistance(actualPanelLength, distanceUnitType);
            floorPanelObj.PanelThickness = _units.InternalToDistance(floorPanel.ParentFloor.Depth, distanceUnitType);
            floorPanelObj.Spacing = _units.InternalToDistance(floorPanel.ParentFloor.GetSpacing(), distanceUnitType);
            floorPanelObj.Category = "FLOOR";
            // Kept in untransformed plan coordinates; CreateJobObj later turns it into a cassette
            // perimeter relative to the shared origin.
            floorPanelObj.PlanPolygon = floorPanel.PlanPolygon;

            // Fastener spacings and offsets are converted to the export unit; the blocking flag
            // and the nail placement method pass through unchanged.
            floorPanelObj.SpacingAndOffsets = new SpacingAndOffsets(
                _units.InternalToDistance(floorPanel.FieldSpacing, distanceUnitType),
                _units.InternalToDistance(floorPanel.EdgeSpacing, distanceUnitType),
                _units.InternalToDistance(floorPanel.DistanceFromTGEdge, distanceUnitType),
                _units.InternalToDistance(floorPanel.DistanceFromSquareEdge, distanceUnitType),
                _units.InternalToDistance(floorPanel.DistanceFromMemberEnd, distanceUnitType),
                floorPanel.ProvideNailingForBlocking,
                floorPanel.NailPlacementMethod,
                _units.InternalToDistance(floorPanel.DistanceFromMemberEndInEndZone, distanceUnitType),
                _units.InternalToDistance(floorPanel.EndZoneFastenerSpacing, distanceUnitType)
            );

            // Every helper below receives the same transform, so rectangle, members, decking,
            // markings, obstructions, connectors and lifting points all share one local frame.
            GetFloorPanelReferenceRectangle(ref floorPanelObj, floorPanel.GapPolygon, floorPanel, transform, distanceUnitType);

            GetFloorPanelMembersData(ref floorPanelObj, floorPanel.GapPolygon, floorPanel, transform, distanceUnitType);
            // Decking comes from the panel's sheathing regions, measured against the parent
            // floor's bottom height.
            floorPanelObj.Decking = FloorFastenerHelper.GetDeckingMembersData(
                floorPanel.SheathingRegions, floorPanel.ParentFloor.BottomHeight, transform, distanceUnitType);

            // Markings are produced only where walls or posts from the level above overlap the gap
            // polygon; a null collection, meaning no level above, yields none.
            CalculateFloorPanelWallMarkings(ref floorPanelObj, floorPanel.GapPolygon, wallsAbove, transform, distanceUnitType);
            CalculateFloorPanelPostMarkings(ref floorPanelObj, floorPanel.GapPolygon, postsAbove, transform, distanceUnitType);
            FloorPanelObjectsHelpers.CreateObstructionObjs(ref floorPanelObj, floorPanel, transform, _units, distanceUnitType);
            FloorPanelObjectsHelpers.CreateConnectorObjs(ref floorPanelObj, floorPanel, 1, transform, _units, distanceUnitType);
            FloorPanelObjectsHelpers.CalculateFloorPanelLiftingPoints(ref floorPanelObj, floorPanel, transform, distanceUnitType);
            return floorPanelObj;
        }
        /// <summary>
        /// Records up to three independent errors for one panel without stopping the export. The
        /// fastener check ignores the flags, and the flags can combine, so both NoJoist and
        /// NoParallelTruss may be recorded.
        /// </summary>
        private void TransformationErrorCheck(FloorPanelEntity floorPanel, TransformationErrors errors)
        {
            if (!floorPanel.EnableFastenerCalculation)
            {
                // These exceptions are never thrown; they only carry the Data tags added by
                // AddException.
                var ex = new Exception();
                AddException(ex, $"CalculatePanelTransformation- No fasteners defined " +
                    $" - Please set fastener property of the floor container to Yes.",
                    floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
            if (errors.HasFlag(TransformationErrors.NoJoist))
            {
                var ex = new Exception();
                AddException(ex, $"CalculatePanelTransformation-No Joist", floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
            if (errors.HasFlag(TransformationErrors.NoParallelTruss))
            {
                var ex = new Exception();
                AddException(ex, $"CalculatePanelTransformation-Panel has no edges that are parallel with joists/trusses.",
                    floorPanel.EntityTypeName, "", floorPanel.EntityName);
            }
        }
        /// <summary>
        /// Tags the exception through its Data dictionary under the keys Function, Entity,
        /// FamilyMember and Label, then stores it. Any call here makes CreateJobObj return false.
        /// </summary>
        public void AddException(Exception ex, string function, string entity, string familyMember, string label)
        {
            ex.Data["Function"] = function;
            ex.Data["Entity"] = entity;
            ex.Data["FamilyMember"] = familyMember;
            ex.Data["Label"] = label;
            _exceptions.Add(ex);
        }
        private void GetPolygonDimensions(PolygonN poly, PlanViewTransformer transform, out float actualLength, out float actualWidth)
        {
            // The polygon is reversed into the panel's local frame before its bounds are taken, so
            // extents are measured along that frame's axes; CalcBounds yields left, right, bottom,
            // top in that order.
            transform.Reverse(poly).CalcBounds(out var left, out var right, out var bottom, out var top);
            actualLength = top - bottom;
            actualWidth = right - left;
        }

        /// <summary>
        /// JobID is the job file's name without folder or extension; a FullPath ending in House.job
        /// gives House.
        /// </summary>
        private JobObj GenerateJobObject(IJob job)
        {
            JobObj jobobj = new JobObj()
            {
                JobID = Path.GetFileNameWithoutExtension(job.FullPath),
                DesignSoftware = LormeNix.Infrastructure.ProductInfo.LormeNixProductInformation.Instance.SuiteVersion.ToString()
            };

            return jobobj;
        }

        /// <summary>
        /// Creates an export Floor PNL Productionline log from a daldaRen Jobtree
        /// </summary>
        /// <param name="job">The daldaren Job Tree that should be converted</param>
        /// <param name="fileFolder">The root file name the export will go next to</param>
        /// <param name="filePostfix">The postfix the file name will have</param>
        /// <returns>false - if any fatal errors have occured.</returns>
        public bool CreateJobObj(IJob job, RenreRio gen, string fileFolder, string filePostfix, BribeLio selectedLevel)
        {
            // This outer handler catches failures outside the entity handling, such as building
            // the job object, writing, or reporting progress.
            try
            {
                _generator = gen;
                JobObj jobobj = GenerateJobObject(job);

                // This placeholder is replaced by the filtered panel count once panels are
                // collected.
                int totalgenerationsteps = 100;
                FloorPNLWriter pnlWriter = new FloorPNLWriter();
                try
                {
                    // Per-level caches of the walls and posts above, keyed by level ID, so the
                    // query for each level runs only once.
                    Dictionary<Guid, EntityCollection> wallEntities = new Dictionary<Guid, EntityCollection>();
                    Dictionary<Guid, EntityCollection> postEntities = new Dictionary<Guid, EntityCollection>();
                    var entities = GetSelectedEntities<IFloorPanel>(job);
                    // Starting at float.MaxValue lets the first kept panel set the origin. For
                    // example, panels with left edges 500 and 200 and bottoms 300 and 800 give an
                    // origin of (200, 300).
                    float OriginX = float.MaxValue, OriginY = float.MaxValue;

                    List<FloorPanelEntity> floorPanelList = new List<FloorPanelEntity>();

                    // The foreach casts each gathered entity to FloorPanelEntity; a failed cast is
                    // caught by the "Get entities" handler below.
                    foreach (FloorPanelEntity entity in entities)
                    {
                        // The level filter runs before the origin update, so only panels on the
                        // selected level shape the origin.
                        if (selectedLevel != null)
                        {
                            if (entity.ContainingLevel.ID.Equals(selectedLevel.ID) == false)
                                continue;
                        }
                        OriginX = Math.Min(OriginX, entity.PlanPolygon.Left());
                        OriginY = Math.Min(OriginY, entity.PlanPolygon.Bottom());
                        floorPanelList.Add(entity);
                    }
                    int progressCount = 0;
                    BribeLio prevFloorPanelLvl = null;
                    EntityCollection wallsAbove = null;
                    EntityCollection postsAbove = null;
                    totalgenerationsteps = floorPanelList.Count;

                    //create the job
                    List<FloorPanelObj> _jfp = new List<FloorPanelObj>();
                    foreach (FloorPanelEntity floorPanel in floorPanelList)
                    {
                        try
                        {
                            var lvl = floorPanel.ContainingLevel;
                            // A level seen for the first time gets its level object and its
                            // above-level walls and posts created and cached.
                            var lvlObj = jobobj.Levels.FirstOrDefault(l => l.LevelID == lvl.ID.ToString());
                            if (lvlObj == null)
                            {
                                lvlObj = GenerateLevelObject(lvl);
                                jobobj.Levels.Add(lvlObj);
                                // These can be null when the level has no level above; the marking
                                // steps then add nothing.
                                wallsAbove = GetEntitiesDirectlyAboveLevel<ICommonWall>(lvl);
                                postsAbove = GetEntitiesDirectlyAboveLevel<IAddinPost>(lvl);
                                // Dictionary.Add would throw on a repeated key, but this branch
                                // runs only when the level is not yet in Levels.
                                wallEntities.Add(lvl.ID, wallsAbove);
                                postEntities.Add(lvl.ID, postsAbove);
                                prevFloorPanelLvl = lvl;
                            }
                            else
                            {
                                // The cached collections are switched only when this panel's level
                                // differs from the previous panel's level.
                                if (prevFloorPanelLvl != lvl)
                                {
                                    prevFloorPanelLvl = lvl;
                                    wallsAbove = wallEntities[lvl.ID];
                                    postsAbove = postEntities[lvl.ID];
                                }
                            }
                            // The counter advances before processing, so panels that are later
                            // skipped or fail still move the progress along.
                            _generator.Progress(progressCount++, totalgenerationsteps, floorPanel.EntityName);

                            TransformationErrors transformationError = TransformationErrors.None;
                            var transform = new PlanViewTransformer(OriginX, OriginY, 1, 0);
                            // With a selected level, every panel uses the shared origin transform,
                            // so the merged output lies in one frame. Otherwise each panel gets
                            // its own transform from its gap polygon and layout segment, and that
                            // calculation can report problems through transformationError.
                            var revTransform = selectedLevel != null ?
                                transform :
                                FloorFastenerHelper.CalculateFloorTransformation(FastenerTransformationSide.Inside,
                                    floorPanel.EnableFastenerCalculation, floorPanel.GapPolygon, floorPanel.GetLayoutSegment(),
                                    ref transformationError);
                            // This runs even when a transform was found, so a panel with fastener
                            // calculation disabled is still exported but the run returns false.
                            TransformationErrorCheck(floorPanel, transformationError);

                            // A panel without a transform is skipped; its errors were already
                            // recorded above.
                            if (revTransform == null)
                                continue;

                            var _fp = GenerateFloorPanelObject(floorPanel, lvlObj, wallsAbove, postsAbove, revTransform, Units.LengthUnits.MM);
                            if (selectedLevel == null)
                            {
                                _jfp.Add(_fp);
                            }
                            else
                            {
                                // The cassette perimeter is expressed relative to the shared
                                // origin in millimetres.
                                if (_fp.PlanPolygon != null)
                                {
                                    CassettePerimeterObj cp = new CassettePerimeterObj
                                    {
                                        Segments = GetCassettePerimeter(_fp.PlanPolygon, Units.LengthUnits.MM, OriginX, OriginY)
                                    };
                                    _fp.CassettePerimeters.Add(cp);
                                }
                                // The first panel becomes the container and is relabelled with the
                                // level's name. Later panels only add their lists to it, so its
                                // dimensions and coordinates remain those of the first panel.
                                if (!_jfp.Any())
                                {
                                    _fp.PanelLabel = selectedLevel.EntityName;
                                    _jfp.Add(_fp);
                                }
                                else
                                {
                                    CombineFloorPanelObjects(_jfp, _fp);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing panel is recorded and the loop continues with the next
                            // one.
                            AddException(ex, "CreateJobObj-Floor Panel", floorPanel.EntityTypeName, "", floorPanel.EntityName);
                        }

                    }
                    jobobj.FloorPanels.AddRange(_jfp);
                }
                catch (Exception ex)
                {
                    AddException(ex, "CreateJobObj- Floor Panel - Get entities", "", "", "");
                }

                // The writer runs only when at least one panel was produced; otherwise no file is
                // written and the result depends only on the recorded errors.
                if (jobobj != null && jobobj.FloorPanels.Any())
                {
                    // SizeFilter is true only when SheathingOptions equals 2.
                    _scheme.SizeFilter = _scheme.SheathingOptions == 2 ? true : false;
                    pnlWriter.WriteJob(jobobj, fileFolder, filePostfix);
                    _generator.Progress(totalgenerationsteps, totalgenerationsteps, "Completed!");
                }
            }
            catch (Exception ex)
            {
                AddException(ex, "CreateJobObj- Floor Panel", "", "", "");
            }
            // Returns true only when this instance has recorded no error at all, including
            // warnings such as disabled fasteners.
            return _exceptions.Count == 0;
        }

        /// <summary>
        /// Each side is shifted by the origin and then converted. With origin (200, 300), a side
        /// from (200, 300) to (2600, 300) becomes (0, 0)-(2400, 0) before conversion.
        /// </summary>
        private List<LineSeg> GetCassettePerimeter(PolygonN planPolygon, Units.LengthUnits distanceUnitType, float bottomLeftX, float bottomLeftY)
        {
            return planPolygon.Sides.Select(seg => new LineSeg(
                new FPoint(_units.InternalToDistance(seg.StartPoint.X - bottomLeftX, distanceUnitType), _units.InternalToDistance(seg.StartPoint.Y - bottomLeftY, distanceUnitType)),
                new FPoint(_units.InternalToDistance(seg.EndPoint.X - bottomLeftX, distanceUnitType), _units.InternalToDistance(seg.EndPoint.Y - bottomLeftY, distanceUnitType)))).ToList();
        }

        /// <summary>
        /// Appends every list of the new object into the first panel object; index 0 exists because
        /// the caller adds a first panel before merging. Scalar fields of the first object are left
        /// untouched.
        /// </summary>
        private void CombineFloorPanelObjects(List<FloorPanelObj> jobFloorPanelObjects, FloorPanelObj floorPanelObj)
        {
            jobFloorPanelObjects[0].Accessories.AddRange(floorPanelObj.Accessories);
            jobFloorPanelObjects[0].Beams.AddRange(floorPanelObj.Beams);
            jobFloorPanelObjects[0].Connectors.AddRange(floorPanelObj.Connectors);
            jobFloorPanelObjects[0].Decking.AddRange(floorPanelObj.Decking);
            jobFloorPanelObjects[0].Joists.AddRange(floorPanelObj.Joists);
            jobFloorPanelObjects[0].LiftingPoints.AddRange(floorPanelObj.LiftingPoints);
            jobFloorPanelObjects[0].Obstructions.AddRange(floorPanelObj.Obstructions);
            jobFloorPanelObjects[0].PostMarkings.AddRange(floorPanelObj.PostMarkings);
            jobFloorPanelObjects[0].RouterLines.AddRange(floorPanelObj.RouterLines);
            jobFloorPanelObjects[0].SawLines.AddRange(floorPanelObj.SawLines);
            jobFloorPanelObjects[0].Trusses.AddRange(floorPanelObj.Trusses);
            jobFloorPanelObjects[0].WallMarkings.AddRange(floorPanelObj.WallMarkings);
            jobFloorPanelObjects[0].CassettePerimeters.AddRange(floorPanelObj.CassettePerimeters);
        }

        /// <summary>
        /// Requests the levels relative to the current one with arguments (true, 1) and uses the
        /// first result; returns null when none exist, which makes the marking steps add nothing.
        /// </summary>
        private EntityCollection GetEntitiesDirectlyAboveLevel<T>(BribeLio currentLevel) where T : IEntity
        {
            var aboveLevels = currentLevel.OtherLevelsRelativeToLevel(true, 1);
            if (aboveLevels.Count > 0)
            {
                return EntityEnumerableUtilities.GetAllEntitiesOfType(aboveLevels[0], typeof(T), false);
            }
            return null;
        }

        /// <summary>
        /// Each wall whose plan polygon intersects the gap polygon is clipped against it, and every
        /// resulting piece becomes its own marking, so one wall can yield several markings.
        /// </summary>
        private void CalculateFloorPanelWallMarkings(ref FloorPanelObj floorPanelObj, PolygonN panelPoly,
            EntityCollection wallsAbove, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            if (wallsAbove != null)
            {
                foreach (ICommonWall wall in wallsAbove)
                {
                    var shearWallPoly = wall.PlanPolygon;

                    if (panelPoly.Intersect(shearWallPoly))
                    {
                        var polys = PolygonN.GenericClip(panelPoly, shearWallPoly);

                        foreach (PolygonN p in polys)
                        {
                            var wallMarking = CreateWallMarkingObject(wall, p, transformer, distanceUnitType);

                            floorPanelObj.WallMarkings.Add(wallMarking);
                        }
                    }
                }
            }
        }

        private void CalculateFloorPanelPostMarkings(ref FloorPanelObj floorPanelObj, PolygonN panelPoly,
            EntityCollection postsAbove, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            if (postsAbove != null)
            {
                foreach (IAddinPost post in postsAbove)
                {
                    // The post's polygon is wrapped in a new PolygonN so it can be tested and
                    // clipped against the panel.
                    var shearPostPoly = new PolygonN(post.PostPoly);
                    if (panelPoly.Intersect(shearPostPoly))
                    {
                        var polys = PolygonN.GenericClip(panelPoly, shearPostPoly);

                        foreach (PolygonN p in polys)
                        {
                            var postMarking = CreatePostMarkingObject(post, p, transformer, distanceUnitType);

                            floorPanelObj.PostMarkings.Add(postMarking);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Outline points are reversed into the panel frame and converted. The label, type name and
        /// material name are copied from the post. If the post does not implement
        /// IReportInMaterialTakeoffLinear, the cast throws and the panel's handler records the
        /// error.
        /// </summary>
        private MarkingObj CreatePostMarkingObject(IAddinPost post, PolygonN clippedPoly, PlanViewTransformer transformer,
            Units.LengthUnits distanceunit)
        {
            var postMarking = new MarkingObj();
            var localClippedPolygon = transformer.Reverse(clippedPoly);

            foreach (var p in localClippedPolygon.Points)
            {
                var X = _units.InternalToDistance(p.X, distanceunit);
                var Y = _units.InternalToDistance(p.Y, distanceunit);

                var pt = new PointObj(X, Y);
                postMarking.Outline.Add(pt);
            }

            postMarking.MarkingLabel = post.Label.Text;
            postMarking.TypeDescription = post.EntityTypeName;
            postMarking.Description = ((IReportInMaterialTakeoffLinear)post).Material.MaterialSelectionName;
            return postMarking;
        }
        private WallMarkingObj CreateWallMarkingObject(ICommonWall wall, PolygonN clippedPoly, 
            PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            var wallMarking = new WallMarkingObj();
            var localClippedPolygon = transformer.Reverse(clippedPoly);
            foreach (var p in localClippedPolygon.Points)
            {
                var X = _units.InternalToDistance(p.X, distanceUnitType);
                var Y = _units.InternalToDistance(p.Y, distanceUnitType);

                var pt = new PointObj(X, Y);
                wallMarking.Outline.Add(pt);
            }

            wallMarking.TypeDescription = wall.EntityTypeName;
            // Description and MarkingLabel both receive the wall's label text.
            wallMarking.Description = wallMarking.MarkingLabel = wall.Label.Text;
            // If the wall does not implement ICommonWallStructural, this cast throws and the
            // per-panel handler records it.
            var cwStructural = (ICommonWallStructural) wall;
            wallMarking.IsExterior = cwStructural.IsExterior;
            wallMarking.PrimarySide = GetPrimarySideOfWall(cwStructural, localClippedPolygon, transformer, distanceUnitType);
            return wallMarking;
        }

        /// <summary>
        /// Chooses the left or right wall segment according to PrimarySideIsLeftSide. It reverses
        /// that segment into the panel frame, trims it to the clipped polygon so it covers only
        /// this marking, and converts it to the export unit.
        /// </summary>
        private LineSeg GetPrimarySideOfWall(ICommonWallStructural wall, PolygonN localClippedPolygon, 
            PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            LineSeg segPrimarySide;
            if (wall.PrimarySideIsLeftSide)
            {
                segPrimarySide = transformer.Reverse(wall.LeftSegment);
            }
            else
            {
                segPrimarySide = transformer.Reverse(wall.RightSegment);
            }

            segPrimarySide = FloorPNLHelper.GetLineSegWithinPolygon(segPrimarySide, localClippedPolygon);
            
            return FloorPNLHelper.ConvertLineSegInternalToDistance(segPrimarySide, _units, distanceUnitType);
        }

        /// <summary>
        /// X and Y start/stop come from the bounds of the reversed gap polygon, and Z runs from 0
        /// to the parent floor's depth. The MaxValue/MinValue starting values are always
        /// overwritten by those bounds.
        /// </summary>
        private void GetFloorPanelReferenceRectangle(ref FloorPanelObj floorPanelObj, PolygonN gapPolygon, FloorPanelEntity floorPanel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType)
        {
            floorPanelObj.CoordXStart = Single.MaxValue;
            floorPanelObj.CoordXStop = Single.MinValue;
            floorPanelObj.CoordYStart = Single.MaxValue;
            floorPanelObj.CoordYStop = Single.MinValue;

            float left, bottom, right, top;
            PolygonN localReversoedPoly = gapPolygon;
            localReversoedPoly = transformer.Reverse(localReversoedPoly);
            localReversoedPoly.CalcBounds(out left, out right, out bottom, out top);
            left = _units.InternalToDistance(left, distanceUnitType);
            bottom = _units.InternalToDistance(bottom, distanceUnitType);
            right = _units.InternalToDistance(right, distanceUnitType);
            top = _units.InternalToDistance(top, distanceUnitType);
            floorPanelObj.CoordXStart = left;
            floorPanelObj.CoordXStop = right;
            floorPanelObj.CoordYStart = bottom;
            floorPanelObj.CoordYStop = top;
            floorPanelObj.CoordZStart = 0;
            floorPanelObj.CoordZStop = _units.InternalToDistance(floorPanel.ParentFloor.Depth, distanceUnitType);
        }
    }
}
