/*
 * Builds a job object from floor panel entities and writes it out as a CDT floor panel file.
 * CreateJobObj takes the selected floor panels, or every floor panel in the job when nothing is
 * selected, and groups them by level. For each panel it builds a plan-to-panel transformer and
 * fills a FloorPanelObj with sizes, fastener spacing, members, decking, markings for walls on the
 * level above, the reference rectangle, saw lines, lifting points and centre of gravity. Errors
 * are collected in _exceptions instead of being thrown. OutputScheme and OmniGenerator must be set
 * before CreateJobObj runs, because it uses _scheme and _generator without null checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.PlugIn.CDTCommon;
using LormeNix.PlugIn.CDTGenerator;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.PlugIn.Settings;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.PlugIn.FloorPanelCDTOutput
{
	public partial class BelvifenFloorCDTExport
	{
		/// <summary>
		/// Output settings. JoistHorizontalView, FileVersion and SheathingOptions are read from it,
		/// and SizeFilter is written to it just before the file is written.
		/// </summary>
		SchemeDef                   _scheme;
		/// <summary>
		/// Receives progress through Fire(current, total, label): once per panel, then once more
		/// when the file is written.
		/// </summary>
		EvsaDexGenerator			_generator;
		IJob						_job;
		JobObj						_jobObj;
		/// <summary>
		/// Every length handed to ConvertUtils.GetInches is converted with these units.
		/// </summary>
		Units						_units = UnitsFactory.DefaultInstance;
		/// <summary>
		/// Nothing shown here ever clears this list, so a second CreateJobObj call on the same
		/// instance still sees the errors from the first call.
		/// </summary>
		List<Exception>				_exceptions = new List<Exception>();

		internal BelvifenFloorCDTExport()
		{
		}

		public List<Exception> FatalExceptions
		{
			get { return _exceptions; }
		}

		/// <summary>
		/// When the selection is not empty, only selected items of the given type are returned. If
		/// the selection holds items but none of that type, the result is an empty collection;
		/// there is no fallback to the whole job.
		/// </summary>
		public static EntityCollection GetSelectedEntities(IJob job, Type type)
		{
			EntityCollection	ents;
			HitTestDetailCollection selected = job.SelectedItems;
			if (selected.Count > 0)
			{
				ents = new EntityCollection();
				foreach (HitTestDetail hitTest in selected.GetAllOfType(type))
				{
					ents.Add((IEntity)hitTest.Entity);
				}
			}
			else
			{
				ents = EntityEnumerableUtilities.GetAllEntitiesOfType(job, type, true);
			}
			return ents;
		}

		public EvsaDexGenerator OmniGenerator
		{
			get { return _generator; }
			set { _generator = value; }
		}

		public JobObj theJobObj
		{
			get { return _jobObj; }
		}

		public SchemeDef OutputScheme
		{
			get { return _scheme; }
			set { _scheme = value; }
		}

		/// <summary>
		/// Only the file name of fileOutput is used, as the job ID: "Job12.cdt" gives "Job12".
		/// Returns true only when no exception has been recorded on this instance.
		/// </summary>
		public bool CreateJobObj(IJob job, string fileOutput, EvsaDexGenerator gen, bool debugDump)
		{
			try
			{
				_job = job;

				_jobObj = new JobObj();
				string jobID = Path.GetFileNameWithoutExtension(fileOutput);
				_jobObj.JobID = jobID;
				_jobObj.DesignSoftware = LormeNixProductInformation.Instance.SuiteVersion.ToString();

				// Holds a nonzero total for the final progress call in case gathering the entities
				// throws before the real count is known.
				int numEntities = 100;
				try
				{
					// Caches the walls on the level above, keyed by level ID, so each level is
					// queried once even when its panels are not contiguous.
					Dictionary<Guid, EntityCollection> wallsAboveCurrentLevelCeilingDict = new Dictionary<Guid, EntityCollection>();

					EntityCollection panelEntityCollection = GetSelectedEntities(job, typeof(IFloorPanel));

					int currentCount = 0;
					numEntities = panelEntityCollection.Count;
					// Tracks the previous panel's level, so the cached walls are looked up only
					// when the level changes.
					BribeLio lastLevel = null;
					EntityCollection wallsAboveCurrentLevel = null;
					foreach (FloorPanelEntity panelEntity in panelEntityCollection)
					{
						try
						{

							if (debugDump)
							{
								int countFasteners = panelEntity.GetFastenerCount();
							}
                            BribeLio lvl = panelEntity.ContainingLevel;
							LevelObj newLevelObj = null;
							if (_jobObj.Levels.Exists(x => x.LevelID == lvl.ID.ToString()) == false)
							{
								newLevelObj = new LevelObj();
								newLevelObj.LevelNo = lvl.SortedNumber;
								newLevelObj.LevelID = lvl.ID.ToString();
								newLevelObj.Description = lvl.EntityName;
								_jobObj.Levels.Add(newLevelObj);
								// This is null when no level lies above, and the wall markings
								// step then adds nothing.
								wallsAboveCurrentLevel = GetallWallsDirectlyAboveCurrentLevel(lvl);
								wallsAboveCurrentLevelCeilingDict.Add(lvl.ID, wallsAboveCurrentLevel);
								lastLevel = lvl;
							}
							else
							{
								newLevelObj = _jobObj.Levels.Find(x => x.LevelID == lvl.ID.ToString());
								if (lastLevel != lvl)
								{
									lastLevel = lvl;
									wallsAboveCurrentLevel = wallsAboveCurrentLevelCeilingDict[lvl.ID];
								}
							}
							// Progress is reported before the panel is processed, so the last
							// panel reports numEntities - 1.
							_generator.Fire(currentCount++, numEntities, panelEntity.EntityName);

							TransformationErrors transformationErrors = 0;
							PlanViewTransformer transformer = null;
							// Only the joist-based branch can set transformationErrors. The
							// output-origin branch leaves the value at zero, so the two flag
							// checks below can only fire in the joist-based branch.
							if (this._scheme.JoistHorizontalView == false)
							{
								transformer = FloorFastenerHelper.CalculateFloorTransformationByOutputOrigin(panelEntity);

							}
							else
							{
								transformer = FloorFastenerHelper.CalculateFloorTransformation(!this._scheme.JoistHorizontalView, panelEntity.GapPolygon, new List<IEntity>(panelEntity.AssociatedEntities), ref transformationErrors);
							}

                            // A panel without fastener calculation is reported but still
                            // processed.
                            if (panelEntity.EnableFastenerCalculation == false)
							{
								Exception exn = new Exception();
								exn.Data["Function"] = "CalculatePanelTransformation- No fasteners defined  - Please set fastener property of the floor container to Yes."; 
								exn.Data["Entity"] = panelEntity.EntityTypeName;
								exn.Data["FamilyMember"] = "";
								exn.Data["Label"] = panelEntity.EntityName;
								_exceptions.Add(exn);
							}
							// Each flag is tested on its own, so one panel can record both the
							// NoJoist and the NoParallelTruss error.
							if ((transformationErrors & TransformationErrors.NoJoist) == TransformationErrors.NoJoist)
							{
								Exception exn = new Exception();
								exn.Data["Function"] = "CalculatePanelTransformation-No Joist"; 
								exn.Data["Entity"] = panelEntity.EntityTypeName;
								exn.Data["FamilyMember"] = "";
								exn.Data["Label"] = panelEntity.EntityName;
								_exceptions.Add(exn);
							}
							if ((transformationErrors & TransformationErrors.NoParallelTruss) == TransformationErrors.NoParallelTruss)
							{
								Exception exn = new Exception();
							    exn.Data["Function"] = "CalculatePanelTransformation-Panel has no edges that are parallel with joists/trusses."; 
								exn.Data["Entity"] = panelEntity.EntityTypeName;
								exn.Data["FamilyMember"] = "";
								exn.Data["Label"] = panelEntity.EntityName;
								_exceptions.Add(exn);
							}

							// When no transformer could be built, the panel is left out of the
							// output, and only the errors flagged above are recorded for it.
							if (transformer != null)
							{
								PolygonN planPolygon = panelEntity.GapPolygon;
								// Reverse maps the plan gap polygon into panel coordinates. Its
								// bounding box gives length along X and height along Y: bounds of
								// x 0..96 and y 0..48 give a length of 96 and a height of 48
								// before conversion to inches.
								PolygonN panelPolygon = transformer.Reverse(planPolygon);

								float xMin, yMin, xMax, yMax;
								panelPolygon.CalcBounds(out xMin, out xMax, out yMin, out yMax);

								float panelHeight = yMax - yMin;
								float panelLength = xMax - xMin;
								FloorPanelObj floorPanelObj = new FloorPanelObj();

								floorPanelObj.PanelID = panelEntity.ID.ToString();
								floorPanelObj.PanelLabel = panelEntity.EntityName;
								floorPanelObj.LevelNo = newLevelObj.LevelNo;
								floorPanelObj.LevelID = newLevelObj.LevelID;
								floorPanelObj.LevelDescription = newLevelObj.Description;
								floorPanelObj.PanelHeight = ConvertUtils.GetInches(_units, panelHeight);
								floorPanelObj.PanelLength = ConvertUtils.GetInches(_units, panelLength);
								floorPanelObj.PanelThickness = ConvertUtils.GetInches(_units, panelEntity.ParentFloor.Depth);
								floorPanelObj.Spacing = ConvertUtils.GetInches(_units, panelEntity.ParentFloor.GetSpacing());
								floorPanelObj.PlanPolygon = panelEntity.PlanPolygon;
								floorPanelObj.Category = "FLOOR";
								floorPanelObj.SpacingAndOffsets = new SpacingAndOffsets(ConvertUtils.GetInches(_units, panelEntity.FieldSpacing), ConvertUtils.GetInches(_units, panelEntity.EdgeSpacing), ConvertUtils.GetInches(_units, panelEntity.DistanceFromTGEdge), ConvertUtils.GetInches(_units, panelEntity.DistanceFromSquareEdge), ConvertUtils.GetInches(_units, panelEntity.DistanceFromMemberEnd), panelEntity.ProvideNailingForBlocking


								, panelEntity.NailPlacementMethod, ConvertUtils.GetInches(_units, panelEntity.DistanceFromMemberEndInEndZone), ConvertUtils.GetInches(_units, panelEntity.EndZoneFastenerSpacing));
								// Members must be filled before GetFloorPanelReferenceRectangle,
								// because outside file version "3.0" that method takes its extents
								// from the member lists.
								GetFloorPanelMembersData(ref floorPanelObj, panelEntity, transformer);
								floorPanelObj.Decking = FloorFastenerHelper.GetDeckingMembersData(panelEntity.SheathingRegions, panelEntity.ParentFloor.BottomHeight, transformer, Units.LengthUnits.Inches);
								CalculateFloorPanelWallMarkings(ref floorPanelObj, panelEntity.GapPolygon, wallsAboveCurrentLevel, transformer);
								GetFloorPanelReferenceRectangle(ref floorPanelObj, panelEntity, transformer);
								FloorPanelObjectsHelpers.CreateFloorSawLineObjs(floorPanelObj, panelEntity.ParentFloor, transformer, Units.LengthUnits.Inches, panelEntity, _scheme);
								FloorPanelObjectsHelpers.CalculateFloorPanelLiftingPoints(ref floorPanelObj, panelEntity, transformer, Units.LengthUnits.Inches);
								FloorPanelObjectsHelpers.CalculateFloorPanelCenterOfGravity(ref floorPanelObj, panelEntity, transformer, Units.LengthUnits.Inches);
								_jobObj.FloorPanels.Add(floorPanelObj);
							}
						}
						catch (Exception exn)
						{
							exn.Data["Function"] = "CreateJobObj-Floor Panel";
							exn.Data["Entity"] = panelEntity.EntityTypeName;
							exn.Data["FamilyMember"] = "";
							exn.Data["Label"] = panelEntity.EntityName;
							_exceptions.Add(exn);
						}
					}
				}
				catch (Exception e)
				{
					e.Data["Function"] = "CreateJobObj- Floor Panel - Get entities";
					e.Data["Entity"] = "";
					e.Data["FamilyMember"] = "";
					e.Data["Label"] = "";
					_exceptions.Add(e);
				}

				// Write CDT output file
				if (_jobObj != null)
				{
					// SizeFilter is true exactly when SheathingOptions is 2. The file is written
					// even when some panels recorded errors.
					_scheme.SizeFilter = _scheme.SheathingOptions == 2;
					ObjectsHelpers.WriteCDTFloorPanelsToFile(_jobObj, _scheme);
					_generator.Fire(numEntities, numEntities, "Completed!");
				}
			}
			catch (Exception exn)
			{
				exn.Data["Function"] = "CreateJobObj- Floor Panel";
				exn.Data["Entity"] = "";
				exn.Data["FamilyMember"] = "";
				exn.Data["Label"] = "";
				_exceptions.Add(exn);
			}
			return _exceptions.Count == 0;
		}

		/// <summary>
		/// Takes the first level returned by OtherLevelsRelativeToLevel(true, 1) and returns its
		/// walls, or null when that list is empty.
		/// </summary>
		private EntityCollection GetallWallsDirectlyAboveCurrentLevel(BribeLio currentLevel)
		{
			List<BribeLio> otherLevelsRelativeToCurrentLevel = currentLevel.OtherLevelsRelativeToLevel(true, 1);
			if (otherLevelsRelativeToCurrentLevel.Count > 0)
				return EntityEnumerableUtilities.GetAllEntitiesOfType(otherLevelsRelativeToCurrentLevel[0], typeof(ICommonWall), false);
			else
				return null;
		}

		/// <summary>
		/// Each wall above whose plan polygon intersects the gap polygon is clipped against it. The
		/// clip can yield several pieces, and each piece becomes its own marking, with its outline
		/// in panel coordinates and in inches.
		/// </summary>
		private void CalculateFloorPanelWallMarkings(ref FloorPanelObj floorPanelObj, PolygonN panelPoly, EntityCollection wallsAbove, PlanViewTransformer transformer)
		{
			if (wallsAbove != null)
			{
				foreach (ICommonWall wallAbove in wallsAbove)
				{
					PolygonN wallPoly = wallAbove.PlanPolygon;
					if (panelPoly.Intersect(wallPoly))
					{
						foreach (PolygonN wallClippedPoly in PolygonN.GenericClip(panelPoly, wallPoly))
						{
							WallMarkingObj wallMarkingObj = new WallMarkingObj();
							foreach (FPoint pt in transformer.Reverse(wallClippedPoly).Points)
							{
								float x = ConvertUtils.GetInches(_units, pt.X);
								float y = ConvertUtils.GetInches(_units, pt.Y);
								PointObj pointObj = new PointObj(x, y);
								wallMarkingObj.Outline.Add(pointObj);
							}
							// A collection holding only this wall keeps the ink-jet lines of one
							// marking from picking up other walls.
							EntityCollection wallAboveOnly = new EntityCollection();
							wallAboveOnly.Add((IEntity)wallAbove);
							// The lines are computed from the whole wall against the panel, not
							// from the clipped piece, so every piece of the same wall gets the
							// same lines.
							CalculateFloorPanelWallInkJetLines(ref wallMarkingObj, panelPoly, wallAboveOnly, transformer);
							wallMarkingObj.MarkingLabel = wallAbove.Label.Text;
							wallMarkingObj.Description = "Location of wall on floor panel.";
							floorPanelObj.WallMarkings.Add(wallMarkingObj);
						}
					}
				}
			}
		}

		private void CalculateFloorPanelWallInkJetLines(ref WallMarkingObj markingObj, PolygonN panelPoly, EntityCollection wallsAbove, PlanViewTransformer transformer)
		{
			const float holffTheTolerance	= 0.007f;

			PolygonN panelPolyDeflated;
			panelPoly.Inflate(-holffTheTolerance, out panelPolyDeflated);

			if (wallsAbove != null)
			{
				foreach (ICommonWall wallAbove in wallsAbove)
				{
					PolygonN wallPoly = wallAbove.PlanPolygon;
					// Every wall in the given collection that overlaps the panel is processed. The
					// caller passes only the wall of the current marking.
					if (panelPoly.Overlaps(wallPoly))
					{
						// Walls whose polygon area fails validation yield no lines.
						if (wallPoly.ValidateArea() == false)
						{
							continue;
						}
						panelPoly.ClipConvexToConvex(panelPolyDeflated);
						// A wall that pokes out of the panel is cut back to the panel first, so
						// its sides stop at the panel edge.
						if (panelPoly.CompletelyContains(wallPoly) == false)
						{
							wallPoly = panelPoly.ClipConvexToConvex(wallPoly);
						}
						foreach (LineSeg side in wallPoly.Sides)
						{
							LineSeg LineSegClone = new LineSeg(side);
							// A side that overlaps a panel edge within Units.ToleranceDistance
							// gets no line.
							if (!panelPoly.IsLineSegmentOverlappingPolygonEdge(LineSegClone, Units.ToleranceDistance))
							{
								FPoint startPoint = new FPoint(side.StartPoint.X, side.StartPoint.Y);

								if (panelPoly.IsPointOnBoundary(startPoint))
								{
									LineSegClone = LineSegClone.ExtendStartByLength(-holffTheTolerance);
								}
								FPoint endPoint = new FPoint(side.EndPoint.X, side.EndPoint.Y);
								if (panelPoly.IsPointOnBoundary(endPoint))
								{
									LineSegClone = LineSegClone.ExtendEndByLength(-holffTheTolerance);
								}
								// The shortening happens in plan coordinates; only then is the
								// line mapped to panel coordinates and converted to inches.
								LineSegClone = transformer.Reverse(LineSegClone);
								var startX = ConvertUtils.GetInches(_units, LineSegClone.StartPoint.X);
								var startY = ConvertUtils.GetInches(_units, LineSegClone.StartPoint.Y);
								var endX = ConvertUtils.GetInches(_units, LineSegClone.EndPoint.X);
								var endY = ConvertUtils.GetInches(_units, LineSegClone.EndPoint.Y);
								var inkjetLine = new LineSeg(startX, startY, endX, endY, Units.ToleranceDistance);
								markingObj.OutLinesSeg.Add(inkjetLine);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For file version "3.0", the rectangle is the panel polygon's bounds in inches, with Z
		/// from 0 to the floor depth. Other versions take the smallest start and largest stop over
		/// accessories, beams, joists and trusses. When all four lists are empty, First() throws
		/// InvalidOperationException, which the per-panel catch records.
		/// </summary>
		private void GetFloorPanelReferenceRectangle(ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, PlanViewTransformer transformer)
		{
			floorPanelObj.PanelExtentThickness = ConvertUtils.GetInches(_units, floorPanel.ParentFloor.Depth);

			if (_scheme.FileVersion == "3.0")
			{
				floorPanelObj.CoordXStart = float.MaxValue;
				floorPanelObj.CoordXStop = float.MinValue;
				floorPanelObj.CoordYStart = float.MaxValue;
				floorPanelObj.CoordYStop = float.MinValue;

				PolygonN planPoly = floorPanel.GapPolygon;
				PolygonN panelPoly = transformer.Reverse(planPoly);

				float minX, minY, maxX, maxY;
				panelPoly.CalcBounds(out minX, out maxX, out minY, out maxY);

				minX = ConvertUtils.GetInches(_units, minX);
				minY = ConvertUtils.GetInches(_units, minY);
				maxX = ConvertUtils.GetInches(_units, maxX);
				maxY = ConvertUtils.GetInches(_units, maxY);

				floorPanelObj.CoordXStart = minX;
				floorPanelObj.CoordXStop = maxX;
				floorPanelObj.CoordYStart = minY;
				floorPanelObj.CoordYStop = maxY;
				floorPanelObj.CoordZStart = 0.0f;
				floorPanelObj.CoordZStop = ConvertUtils.GetInches(_units, floorPanel.ParentFloor.Depth);
				return;
			}

			List<FloorMemberObj> membersData = new List<FloorMemberObj>();
			membersData.AddRange(floorPanelObj.Accessories);
			membersData.AddRange(floorPanelObj.Beams);
			membersData.AddRange(floorPanelObj.Joists);
			membersData.AddRange(floorPanelObj.Trusses);

			floorPanelObj.CoordXStart = membersData.OrderBy(mbr => mbr.CoordXStart).First().CoordXStart;
			floorPanelObj.CoordXStop = membersData.OrderByDescending(mbr => mbr.CoordXStop).First().CoordXStop;
			floorPanelObj.CoordYStart = membersData.OrderBy(mbr => mbr.CoordYStart).First().CoordYStart;
			floorPanelObj.CoordYStop = membersData.OrderByDescending(mbr => mbr.CoordYStop).First().CoordYStop;
			floorPanelObj.CoordZStart = membersData.OrderBy(mbr => mbr.CoordZStart).First().CoordZStart;
			floorPanelObj.CoordZStop = membersData.OrderByDescending(mbr => mbr.CoordZStop).First().CoordZStop;
		}

		/// <summary>
		/// Adds one FloorMemberObj per ply. Z is measured from floorHeightOffset: BottomHeight 10,
		/// TopHeight 20 and offset 10 give Z 0..10 before conversion. Nothing is added when the
		/// member is not an IFloorTruss and has no material.
		/// </summary>
		private void GetFloorMemberData(ILinearStructural structural,
				string label, string ID, float length,
				List<FloorMemberObj> floorMemberObjList, IMaterial material, int ply, float floorHeightOffset,
				PlanViewTransformer transformer)
		{
			float coordZStart = ConvertUtils.GetInches(_units, structural.BottomHeight - floorHeightOffset);
			float coordZStop = ConvertUtils.GetInches(_units, structural.TopHeight - floorHeightOffset);

			LineSeg refrenceEdge = new LineSeg(structural.ReferenceEdge.StartPoint.Point2D(), structural.ReferenceEdge.EndPoint.Point2D());
			refrenceEdge = transformer.Reverse(refrenceEdge);
			// 1 when the reference edge, once in panel coordinates, is vertical within 1e-5, else
			// 0.
			int partIsVertical = refrenceEdge.IsVertical(1e-5f) ? 1 : 0;

			int structureType = (int)(structural.StructureType);
			string structureTypeName = structural.StructureType.ToString();
			// Without a material there is no width to split by, so the whole plan outline is used.
			var PlanMemberPlyPolygonsList = material != null ? PlanMemberPlyPolygons(structural.PlanPolygon, material.ActualWidth, ply, new LineEq(structural.LeftSide)) : new List<PolygonN> { structural.PlanPolygon };
			foreach (var plyPlan in PlanMemberPlyPolygonsList)
			{

				FloorMemberObj floorMemberObj = null;
				if (structural is IFloorTruss)
				{
					floorMemberObj = FloorMemberObjFactory.NewFloorMemberObj((IFloorTruss)structural, _units);
				}
				else if (material != null)
				{
					floorMemberObj = FloorMemberObjFactory.NewFloorMemberObj(material, _units);
				}
				// This returns rather than continues. The conditions are the same for every ply,
				// so either all plies are added or none are.
				if (floorMemberObj == null)
					return;

				floorMemberObj.MemberLabel = label;
				floorMemberObj.MemberID = ID;
				floorMemberObj.ActualLength = ConvertUtils.GetInches(_units, length);
				floorMemberObj.Length = _units.InternalToDisplayString(length, Units.Type.Distance, false);
				// Unlike the ply geometry, the reference segment stays in plan coordinates.
				floorMemberObj.ReferenceLineSeg = structural.ReferenceEdge.LineSeg2D();
				PolygonN planPoly = transformer.Reverse(plyPlan);
				GetFloorMemberGeometryData(planPoly, floorMemberObj, coordZStart, coordZStop,
								partIsVertical, structureType, structureTypeName);

				floorMemberObjList.Add(floorMemberObj);
			}
		}

		/// <summary>
		/// Makes ply - 1 cuts along lines parallel to leftSide, each one materialWidth past the one
		/// before. Each cut keeps the smaller piece as a ply and carries on with the larger; on
		/// equal areas, splitPolygons[0] is kept. Example: 4.5 wide, width 1.5, ply 3 gives cuts at
		/// 1.5 and 3.0 and three 1.5 pieces. A ply of 1 or less returns a single copy of the
		/// outline.
		/// </summary>
		static List<PolygonN> PlanMemberPlyPolygons(PolygonN planPolygon, float materialWidth, int ply, LineEq leftSide)
		{
			List<PolygonN> plyPolygons = new List<PolygonN>();

			PolygonN workingPlyPolygon = new PolygonN(planPolygon);

			LineEq firstEq = leftSide;
			float width = materialWidth;

			// Split numerous times into ply number of sections
			for (int i = 0; i < ply - 1; i++)
			{
				LineEq distanceEq = firstEq.ParallelVectorDis(width);
				PolygonN[] splitPolygons = workingPlyPolygon.Split(distanceEq);
				// When a cut does not produce exactly two pieces, no ply is added for that round,
				// but the cut line still moves on by one width.
				if (splitPolygons.Length == 2)
				{
					float area0 = splitPolygons[0].Area();
					float area1 = splitPolygons[1].Area();
					if (area0 > area1)
					{
						plyPolygons.Add(splitPolygons[1]);
						workingPlyPolygon = splitPolygons[0];
					}
					else
					{
						plyPolygons.Add(splitPolygons[0]);
						workingPlyPolygon = splitPolygons[1];
					}
				}
				firstEq = new LineEq(distanceEq);
			}
			// Add remainder polygon
			plyPolygons.Add(workingPlyPolygon);
			return plyPolygons;
		}

		/// <summary>
		/// The XY bounds are converted to inches here, while the Z values arrive already converted.
		/// </summary>
		private void GetFloorMemberGeometryData(PolygonN planPoly, FloorMemberObj floorMemberObj, float coordZStart, float coordZStop, int partIsVertical, int structureType, string structureTypeName)
		{
			float minX, minY, maxX, maxY;
			planPoly.CalcBounds(out minX, out maxX, out minY, out maxY);

			minX = ConvertUtils.GetInches(_units, minX);
			minY = ConvertUtils.GetInches(_units, minY);
			maxX = ConvertUtils.GetInches(_units, maxX);
			maxY = ConvertUtils.GetInches(_units, maxY);

			floorMemberObj.CoordXStart = minX;
			floorMemberObj.CoordXStop = maxX;
			floorMemberObj.CoordYStart = minY;
			floorMemberObj.CoordYStop = maxY;
			floorMemberObj.CoordZStart = coordZStart;
			floorMemberObj.CoordZStop = coordZStop;
			floorMemberObj.PartIsVertical = partIsVertical;
			floorMemberObj.OCMStructureType = structureType;
			floorMemberObj.OCMStructureTypeName = structureTypeName;
		}
	}
}
