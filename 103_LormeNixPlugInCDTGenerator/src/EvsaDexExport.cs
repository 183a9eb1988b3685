/*
 * Builds a JobObj export model of wall panels and bundles from a job, converting internal
 * distances to inches through one shared Units instance. CreateJobObj is the entry point. It
 * starts a new JobObj, fills bundles first, then walks each selected wall whose production height
 * matches a requested height. Each such wall becomes a PanelObj holding sheathing zones, boards,
 * subassemblies, junctions, rough openings, lifting points and optional nail lines, and
 * ObjectsHelpers then writes the result. Most problems are tagged with Function, Entity,
 * FamilyMember and Label data and added to one shared exception list instead of being thrown, and
 * CreateJobObj reports success only when that list is empty. Other public helpers collect panel
 * heights and fastener names for the caller to choose from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.PlugIn.CDTCommon;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.Utilities;
using LormeNix.DisplayProperties;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Commonwall.Utilities;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.ServiceManager;

namespace LormeNix.PlugIn.CDTGenerator
{
	public class EvsaDexExport
    {
		/// <summary>
		/// Shared units instance behind every ConvertUtils.GetInches call in this class, so every
		/// exported coordinate, size and spacing comes out in inches whatever the internal unit is.
		/// </summary>
		private static Daldaren.Shared.Units _units = UnitsFactory.DefaultInstance;
		/// <summary>
		/// Tolerance derived once from the units distance tolerance. It is used for comparisons
		/// between values already converted to inches (heights, board extents, beam coordinates)
		/// and is also handed to the polygon point cleanup.
		/// </summary>
		private readonly static float distanceTolerance = ConvertUtils.GetInches(_units, Units.ToleranceDistance);		

		/// <summary>
		/// Collects every logged problem for the lifetime of the instance. Nothing in this class
		/// clears it, so a second CreateJobObj on the same object still sees the earlier entries
		/// and returns false.
		/// </summary>
		private List<Exception> _exceptions = new List<Exception>();
		/// <summary>
		/// Returns the live list rather than a snapshot, so entries added after the property is
		/// read still show up for the caller.
		/// </summary>
		public List<Exception> FatalExceptions
		{
			get
			{
				return _exceptions;
			}
		}

		private JobObj _jobObj = null;
		/// <summary>
		/// Output options read while panels are built: structure fastener lines, excluded member
		/// types, and the junction, beam pocket and flat stud subcomponent switches. It is also
		/// passed to the writer, and it is dereferenced without a null check, so it must be
		/// assigned before CreateJobObj.
		/// </summary>
		private SchemeDef _scheme = null;
		/// <summary>
		/// Progress sink whose Fire(count, total, text) is called once per wall and once per
		/// bundle, plus a final call. It is used without a null check, so OmniGenerator must be set
		/// before CreateJobObj.
		/// </summary>
		private EvsaDexGenerator _generator = null;
		/// <summary>
		/// Kept so that the member helpers can call GetMaterialData with the job that is being
		/// exported.
		/// </summary>
		private IJob _job = null;

		/// <summary>
		/// Returns the selected entities of the given type when the user has any selection at all,
		/// otherwise every entity of that type in the job. The decision rests on the total
		/// selection count, so a selection that holds only other types yields an empty collection
		/// and does not fall back to the whole job.
		/// </summary>
		public static EntityCollection GetSelectedEntities(IJob job, Type type)
		{
			EntityCollection entities;
			HitTestDetailCollection selectedItems = job.SelectedItems;
			if (selectedItems.Count > 0)
			{
				entities = new EntityCollection();
				// GetAllOfType narrows the hit test details to the requested type, and the entity
				// of each detail is cast to IEntity and collected.
				foreach (HitTestDetail hitTestDetail in (IEnumerable)selectedItems.GetAllOfType(type))
				{
					entities.Add((IEntity)hitTestDetail.Entity);
				}
			}
			else
			{
				entities = EntityEnumerableUtilities.GetAllEntitiesOfType(job, type, true);
			}
			return entities;
		}

		public EvsaDexGenerator OmniGenerator
		{
			get
			{
				return this._generator;
			}
			set
			{
				this._generator = value;
            }
		}

        public JobObj theJobObj
		{
			get
			{
				return this._jobObj;
			}
		}

		public SchemeDef OutputScheme
        {
			get
            {
				return this._scheme;
            }
			set
			{
				this._scheme = value;
            }
        }

		/// <summary>
		/// The job ID is the output file name without its folder or extension, so a file named
		/// Job12.cdt gives Job12. Bundles are built before walls so that their levels are already
		/// in Levels when CreateWalls looks them up by ID. Wall names seen twice are gathered in
		/// duplicateWalls and handed to the writer.
		/// </summary>
		public bool CreateJobObj(IJob job, string fileOutput, EvsaDexGenerator gen, List<float> selectedHeight)
		{
			List<string> duplicateWalls = new List<string>();
			try
			{
				_job = job;
				_jobObj = new JobObj();
				string filename = Path.GetFileNameWithoutExtension(fileOutput);
				_jobObj.JobID = filename;
				_jobObj.DesignSoftware = LormeNixProductInformation.Instance.SuiteVersion.ToString();
				// CreateBundles and CreateWalls both catch and log their own errors, so a failing
				// bundle does not stop the walls from being exported.
				CreateBundles(job);
				CreateWalls(job, selectedHeight, duplicateWalls);
				// Because the two builders log instead of throwing, the file is normally written
				// even when exceptions were recorded. In that case the return value still reports
				// false.
				ObjectsHelpers.WriteCDTWallPanelsToFile(_jobObj, _scheme, duplicateWalls);
			}
			catch (Exception ex)
			{
				// Only exceptions that escape the setup lines or the writer arrive here. They
				// receive the same four Data keys as LogException, with empty entity details.
				ex.Data["Function"] = "CreateJobObj-Wall Panel";
				ex.Data["Entity"] = "";
				ex.Data["FamilyMember"] = "";
				ex.Data["Label"] = "";
				_exceptions.Add(ex);
            }
			// True only when no step at all, down to the per-board dimension checks, has logged an
			// exception during this or any earlier run on this instance.
			return _exceptions.Count == 0;
		}

		/// <summary>
		/// Walks every wall from GetAllSelectedWallsFromJob and skips those whose production height
		/// is not in selectedHeight. Each kept wall finds or creates its LevelObj and then fills a
		/// PanelObj in a fixed order: reference rectangle, overhang, sheathing, multi-ply common
		/// studs, subcomponents and junctions. After that come the dummy beam pocket pieces, the
		/// collision check, lifting points and optional nail lines. Any exception ends the whole
		/// loop and is logged once.
		/// </summary>
		private void CreateWalls(IJob job, List<float> selectedHeight, List<string> duplicateWalls)
		{
			try
			{
				// Maps each panel name seen so far to its insertion index. Only the key is used,
				// to detect repeated names.
				Dictionary<string, int> judge = new Dictionary<string, int>();
				List<IWoodWall> wallList = GetAllSelectedWallsFromJob(job);
				// count advances for kept and skipped walls alike, so progress reaches total
				// either way.
				int count = 0, total = wallList.Count;
				//
				foreach (IWoodWall wall in wallList)
				{
					BribeLio lvl = wall.ContainingLevel;
					LevelObj olevel = null;
					if (WallHeightIsInListOfSelectedHeights(selectedHeight, wall) == true)
					{                        
						// Levels are matched by their ID string, so a level already added by
						// CreateBundles with the same ID is reused instead of being added twice.
						if (_jobObj.Levels.Exists(x => x.LevelID == lvl.ID.ToString()) == false)
						{
							olevel = new LevelObj();
							olevel.LevelNo = lvl.SortedNumber;
							olevel.LevelID = lvl.ID.ToString();
							olevel.Description = lvl.EntityName;
                            _jobObj.Levels.Add(olevel);
						}
						else
						{
							olevel = _jobObj.Levels.Find(x => x.LevelID == lvl.ID.ToString());
						}
						//
						_generator.Fire(count++, total, wall.EntityName);
						//
						wall.UpdateMaterialListItems();
						// UpdateMaterialListItems has just refreshed the material list entries
						// that lengths, materials and cut labels are read from further down.
						PanelObj pnlObj = new PanelObj();
						pnlObj.PanelID = Convert.ToString(wall.ID);
						pnlObj.PanelLabel = wall.EntityName;
						pnlObj.LevelID = olevel.LevelID;
						//
						if (judge.ContainsKey(wall.EntityName) == false)
						{
							judge.Add(wall.EntityName, judge.Count);
						}
						else
						{
							// A repeated name is logged and recorded, but the panel is still built
							// and added, so both copies reach Panels. The writer receives the list
							// of repeated names.
							duplicateWalls.Add(wall.EntityName);
							Exception ex = new Exception("Duplicate Panel Id Found");
							LogException(ex, "CreateJobObj- Wall Panel", "Wall", "", wall.EntityName);
						}
						//
						pnlObj.LoadBearing = wall.IsLoadBearing ? "YES" : "NO";
						// The wall must also be an ICommonWallStructural here and a CommonWall
						// just below. If it is not, the null reference is caught by the outer
						// handler and no later wall is processed.
						pnlObj.Category = (wall as ICommonWallStructural).IsExterior ? "Exterior" : "Interior";
						//
						CommonWall commonwall = wall as CommonWall;
						// Raked walls are logged and kept out of Panels entirely, although they
						// still count toward progress.
						if (commonwall.IsBottomRaked == true || commonwall.IsTopRaked == true)
						{
							Exception ex = new Exception("No Raked Wall Allowed in CDT Output");
							LogException(ex, "CreateJobObj- Wall Panel", "Wall", "", wall.EntityName);
						}
						else
						{
							if (wall.Properties.ProductionNotes.Length > 0)
							{
								pnlObj.ProductionNote = wall.Properties.ProductionNotes;
							}
							// Panel length is measured along the bottom plate points, not taken
							// from a length property of the wall.
							float plateLength = WallUtils.GetPlateLength(commonwall.BottomPlatePoints);
							pnlObj.PanelLength = ConvertUtils.GetInches(_units, plateLength);
							pnlObj.PanelHeight = ConvertUtils.GetInches(_units, wall.VerticalLength);
							pnlObj.PanelThickness = ConvertUtils.GetInches(_units, wall.Thickness);
							pnlObj.StudSpacing = ConvertUtils.GetInches(_units, wall.CommonStudsComponent.StudSpacing);
							// A fixed 0.75 is added after conversion, so a first stud location of
							// 16 inches exports 16.75.
							pnlObj.FirstStudCenterLine = ConvertUtils.GetInches(_units, wall.CommonStudsComponent.FirstStudLocation) + 0.75f;
							pnlObj.StudHeight = GetPanelStudHeight(wall);
							pnlObj.BoardFeet = GetPanelBoardFeet(wall);
							//
							GetWallReferenceRectangle(ref pnlObj, wall);
							int partIndex = 0;
							// GetSheathingOverHang measures sheet edges against the Coord bounds
							// that GetWallReferenceRectangle has just set, so the two calls must
							// stay in this order. The rectangle in turn needs PanelThickness from
							// above for its Z extent.
							GetSheathingOverHang(ref pnlObj, wall);
							GetSheathingData(ref pnlObj, wall, ref partIndex);
							//
							GetMultiPlyCommonStudsData(ref pnlObj, wall, ref partIndex);
							// Multi-ply common studs are exported by the call above.
							// GetSubComponentData leaves them out because it marks common studs as
							// neither subassembly nor edge pieces when the ply count is not 1.
							GetSubComponentData(ref pnlObj, wall, ref partIndex);
							GetJunctionWallData(ref pnlObj, wall, ref partIndex);
							//							
							CreatePanelDummyBeamPocketAdjustment(pnlObj);
							// The dummy beam pocket step, the collision check and the lifting
							// points all read the boards and subassemblies gathered above, so they
							// must come after them. Colliding boards are only logged and are not
							// removed.
							CheckPanelMembersCollision(pnlObj, wall);
							GetLiftingPoints(ref pnlObj, wall);
							// When the scheme asks for structure fastener lines, each wall nailing
							// line is exported as a SheetNail. Its X is measured from the wall's
							// local start, its Y is kept as is, and its Z is placed at the total
							// panel thickness, all in inches.
							if (_scheme.UseStructureFastenerLines)
							{
								pnlObj.StructureNailLines = new List<INailLine>();
								IProvideNailingRegionComponents provideNailingRegionComponents = wall as IProvideNailingRegionComponents;
								if (provideNailingRegionComponents != null)
								{
									IEnumerable<NailingLineExportData> data = null;
									if (NailingLineDataExportUtility.TryGetWallNailingLineExportData(provideNailingRegionComponents, out data))
									{
										// Subtracting LocalStartX makes X relative to the wall
										// start. For example, a line at LocalStartX plus 24 inches
										// exports startX as 24.
										float wallStartX = wall.LocalStartX;
										foreach (NailingLineExportData datum in data)
										{
											FPoint start = datum.LineStart;
											FPoint end = datum.LineEnd;
											// Points are mirrored before the start offset is
											// subtracted, so lines on walls that start at their
											// right end are measured from the same side as on
											// other walls.
											if (wall.StartsAtRightEnd)
											{
												start = wall.MirrorElevation(start);
												end = wall.MirrorElevation(end);
											}
											//
											float startX = UnitsFactory.DefaultInstance.InternalToDistance(start.X - wallStartX, Units.LengthUnits.Inches);
											float endX = UnitsFactory.DefaultInstance.InternalToDistance(end.X - wallStartX, Units.LengthUnits.Inches);
											float startY = UnitsFactory.DefaultInstance.InternalToDistance(start.Y, Units.LengthUnits.Inches);
											float endY = UnitsFactory.DefaultInstance.InternalToDistance(end.Y, Units.LengthUnits.Inches);
											float normalZ = UnitsFactory.DefaultInstance.InternalToDistance(datum.TotalPanelThickness, Units.LengthUnits.Inches);
											Point3D p1 = new Point3D(startX, startY, normalZ);
											Point3D p2 = new Point3D(endX, endY, normalZ);
											SheetNail nail = new SheetNail(new LineSeg3D(p1, p2), 0);
											nail.Spacing = UnitsFactory.DefaultInstance.InternalToDistance(datum.Spacing, Units.LengthUnits.Inches);
											nail.OnSeam = datum.IsLineOnSeam;
											nail.FastenerType = datum.FastenerType.SelectedMaterialName;
											//
											pnlObj.StructureNailLines.Add(nail);
										}
									}
								}
							}
							//
							pnlObj.AssemblyGroups = wall.AssemblyGroups;
							// Only walls that match a selected height, are not raked and did not
							// throw part way through reach this point and are added to the job.
							_jobObj.Panels.Add(pnlObj);
						}
					}
					else
					{
						// Walls skipped by the height filter still fire progress, with an empty
						// label.
						_generator.Fire(count++, total, "");
					}
				}
				// A final Fire with count equal to total marks the stage as finished.
				_generator.Fire(total, total, "Completed!");

			}
			catch (Exception ex)
			{
				// The label is empty because the wall being processed is not in scope here, and no
				// wall after the failing one is exported.
				LogException(ex, "CreateJobObj- Wall Panel", "Wall", "", "");
			}
		}



		/// <summary>
		/// Builds a BundleObj for every bundle in the job, whether or not it is selected, with one
		/// layer per panel row. Each layer lists the walls stacked in it, with start and stop along
		/// the row measured from the smallest member start across all rows of the bundle. Errors
		/// inside one bundle's rows are logged and the bundle is still added, while an error
		/// outside that block stops the remaining bundles.
		/// </summary>
		private void CreateBundles(IJob job)
		{
			try
			{

				EntityCollection bundles = EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(IBundleEx), true);
				int count = 0, total = bundles.Count;
				foreach (IBundleEx bundle in bundles)
				{
					BundleObj bdo = new BundleObj();
					bdo.BundleID = Convert.ToString(bundle.ID);
					bdo.BundleName = bundle.EntityName;

					IBundle ibundle = bundle as IBundle;

					var lvl = bundle.ContainingLevel;
					//
					LevelObj olevel = new LevelObj();
					// A new LevelObj is built for every bundle. Whether Contains finds an earlier
					// one depends on LevelObj equality, and the bundle's Level is assigned only
					// when the level is added as new.
					olevel.LevelNo = lvl.SortedNumber;
					olevel.LevelID = Convert.ToString(lvl.ID);
					olevel.Description = lvl.EntityName;
					if (!_jobObj.Levels.Contains(olevel))
					{
						bdo.Level = olevel;
						_jobObj.Levels.Add(olevel);
					}
					_generator.Fire(count++, total, "Bundle " + ibundle.EntityName);
					try
					{
						// This minimum is the origin for CoordXStart and CoordXStop below. Members
						// starting at 10 and 14 internal units, with ends at 13 and 20, give
						// offsets 0 to 3 and 4 to 10 before conversion to inches.
						float minCoordX = GetMinCoordXInAllLayers(ibundle);						
						foreach (IEntity entity in ibundle.InternalEntities)
						{
							IPanelRow row = entity as IPanelRow;
							if (row != null)
							{
								LayerObj layerObj = new LayerObj();
								layerObj.LayerID = Convert.ToString(row.ID);
								// Row names are parsed as integers for both the layer number and
								// the panel's bundle row. A name that is not numeric throws, the
								// inner catch logs it, and the remaining rows of that bundle are
								// dropped.
								layerObj.LayerNumber = int.Parse(row.EntityName);
								if (!bdo.Layers.Contains(layerObj))
								{
									bdo.Layers.Add(layerObj);
								}
								foreach (IBundleRowMember sp in row.Members)
								{
									IStackedPanel stackedPanel = sp as IStackedPanel;
									if (stackedPanel != null)
									{
										IWoodWall wall = stackedPanel.Entity as IWoodWall;
										if (wall != null)
										{
											wall.UpdateMaterialListItems();
											PanelObj pnlObj = new PanelObj();
											pnlObj.PanelID = Convert.ToString(wall.ID);
											pnlObj.PanelLabel = wall.EntityName;
											// Bundle panels carry the bundle's level ID, which
											// need not be the level the wall itself belongs to.
											pnlObj.LevelID = olevel.LevelID;
											pnlObj.BundleName = ibundle.EntityName;
											pnlObj.BundleRow = int.Parse(row.EntityName);
											//
											pnlObj.CoordXStart = ConvertUtils.GetInches(_units, sp.Start - minCoordX);
											pnlObj.CoordXStop = ConvertUtils.GetInches(_units, sp.End - minCoordX);
											// Duplicate detection for layers and panels relies on
											// List.Contains and therefore on the equality of the
											// freshly built objects.
											if (!layerObj.Panels.Contains(pnlObj))
											{
												layerObj.Panels.Add(pnlObj);
											}
										}
									}
								}
							}
						}
					}
					catch (Exception exc)
					{
						LogException(exc, "CreateJobObj- Create Bundles", "", "", "");
					}
					//
					_jobObj.Bundles.Add(bdo);
				}
				_generator.Fire(total, total, "Completed!");
			}
			catch (Exception ex)
			{
				LogException(ex, "CreateJobObj- Create Bundles", "", "", "");
			}
		}
        
        /// <summary>
        /// Returns the smallest member Start over every panel row of the bundle, or float.MaxValue
        /// when the bundle has no rows. A row with no members makes Min throw
        /// InvalidOperationException, which the caller's inner catch logs.
        /// </summary>
        private static float GetMinCoordXInAllLayers(IBundle bundle)
        {
            var res = float.MaxValue;
            foreach (var entity in bundle.InternalEntities)
            {
                var row = entity as IPanelRow;
                if (row != null)
                {
                    res = Math.Min(row.Members.Min(mbr => mbr.Start), res);
                }
            }
            //
            return res;
        }

        /// <summary>
        /// Converts the wall's production height to inches and accepts the wall when any selected
        /// height lies within distanceTolerance of it. For example, a wall measuring 95.625 inches
        /// matches a selected 95.625 entry, and an empty list rejects every wall.
        /// </summary>
        private bool WallHeightIsInListOfSelectedHeights(List<float> selectedHeight, IWoodWall wall)
		{
			float productionHeight = GetPanelProductionHeight(wall, distanceTolerance);
			float Height = ConvertUtils.GetInches(_units, productionHeight);
			foreach (float item in selectedHeight)
			{
				if (Height.IsEqual(item, distanceTolerance))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds lifting point records to the panel for every lifting point that is not out of
		/// bounds. Each located point gives one record, and when no points were located the lifting
		/// point's center gives a single record. The member that contains each point decides the
		/// record's type: S spans the member's height, TP spans its length, and NA is a bare point.
		/// </summary>
		private void GetLiftingPoints(ref PanelObj pnlObj, IWoodWall wall)
		{
			// Round lifting point settings export a circle with a radius. Every other shape
			// exports a square with a width and a length.
			PanelObstructionCrossSection shapeOfLiftingPoint = wall.Properties.WoodWallLiftingPointProps.Shape == LiftingPointShape.Round ? PanelObstructionCrossSection.Circle : PanelObstructionCrossSection.Polygon;
			List<IWoodWallMember> MembersUsedForLiftingPoints = WoodWallPanelLiftingPointHelper.GetMembersUsedForLiftingPoints(wall).ToList();

			Func<ILiftingPoint, FPoint, LiftingPointObj> createLiftingPointObj = new Func<ILiftingPoint, FPoint, LiftingPointObj>((liftingPoint, point) =>
			{
				// The point is mirrored for walls that start at their right end before it is hit
				// tested, and that mirrored value becomes the exported base point.
				var adjustedPoint = wall.StartsAtRightEnd ? wall.MirrorElevation(point) : point;
				var member = MembersUsedForLiftingPoints.Find(m => m.Poly.IsPointInside(adjustedPoint));

				// A point inside a double top plate is moved down by the plate's height and then
				// tested again against the members. For example, a point at Y 97.5 inside a plate
				// 1.5 high is retested at 96, and the member found there classifies it.
				if (member != null && member.Type == MemberType.DoubleTopPlate)
				{
					adjustedPoint = new FPoint(adjustedPoint.X, adjustedPoint.Y - Math.Abs(member.Poly.Top() - member.Poly.Bottom()));
					member = MembersUsedForLiftingPoints.Find(m => m.Poly.IsPointInside(adjustedPoint));
				}

				// Z is half the wall thickness, placing the point at mid depth of the panel.
				var obj = new LiftingPointObj { Width = 0, Length = 0, Radius = 0, Depth = 0, Point = new Point3DObj(ConvertUtils.GetInches(_units, adjustedPoint.X), ConvertUtils.GetInches(_units, adjustedPoint.Y), ConvertUtils.GetInches(_units, wall.Thickness / 2)) };

				if (member != null)
				{
					// For members other than double top plates, a non-zero perpendicular angle of
					// the center segment gives an S record. It spans from the member's top to its
					// bottom at the unmirrored X. Otherwise the record is TP and spans the
					// member's mirrored left to right edges at the adjusted Y. Depth is the span
					// in inches.
					var angle = member.CenterSegment.FindPerpAngleToHorizontal();
					obj.AssociatedMemberType = PanelObjectMemberType.NA;
					if (member.Type != MemberType.DoubleTopPlate)
					{
						if (angle.IsNotZero(Units.ToleranceAngle))
						{
							obj.AssociatedMemberType = PanelObjectMemberType.S;
							var top = member.Poly.Top();
							var bottom = member.Poly.Bottom();

							// The S span uses the original point's X, not the mirrored X used for
							// the hit test.
							var x = point.X;

							obj.Point.X = ConvertUtils.GetInches(_units, x);
							obj.Point.Y = ConvertUtils.GetInches(_units, top > bottom ? top : bottom);
							obj.EndPoint = new Point3DObj(obj.Point.X, ConvertUtils.GetInches(_units, top < bottom ? top : bottom), obj.Point.Z);
							obj.Depth = Math.Abs(obj.Point.Y - obj.EndPoint.Y);
						}
						else
						{
							obj.AssociatedMemberType = PanelObjectMemberType.TP;
							var left = wall.StartsAtRightEnd ? wall.MirrorElevation(member.Poly.Left()) : member.Poly.Left();
							var right = wall.StartsAtRightEnd ? wall.MirrorElevation(member.Poly.Right()) : member.Poly.Right();

							// The start takes the smaller edge and EndPoint the larger, so edges
							// that mirror to 30 and 18 give a start of 18, an end of 30 and a
							// depth of 12.
							obj.Point.X = ConvertUtils.GetInches(_units, left > right ? right : left);
							obj.EndPoint = new Point3DObj(ConvertUtils.GetInches(_units, left < right ? right : left), obj.Point.Y, obj.Point.Z);
							obj.Depth = Math.Abs(obj.Point.X - obj.EndPoint.X);
						}
					}
				}

				switch (shapeOfLiftingPoint)
				{
					case PanelObstructionCrossSection.Circle:
						obj.Shape = ObstructionShape.Circular;
						obj.Radius = ConvertUtils.GetInches(_units, liftingPoint.Radius);
						break;
					case PanelObstructionCrossSection.Polygon:
						obj.Shape = ObstructionShape.Square;
						obj.Width = ConvertUtils.GetInches(_units, liftingPoint.Width);
						obj.Length = ConvertUtils.GetInches(_units, liftingPoint.Length);
						break;
				}
				return obj;
			});

			foreach (var liftingPoint in WoodWallPanelLiftingPointHelper.GetWallLiftingPoints(wall))
			{
				var info = liftingPoint.CalculateLocationInfo();
				// Out-of-bounds lifting points are skipped without logging anything.
				if (info.IsOutOfBounds) { continue; }

				if (info.Points.Any())
				{
					pnlObj.LiftingPoints.AddRange(info.Points.Select(point => createLiftingPointObj(liftingPoint, point)));
				}
				else
				{
					// With no located points, a single record is placed at the lifting point's
					// center reduced to two dimensions.
					var center = liftingPoint.Center.Point2D();
					pnlObj.LiftingPoints.Add(createLiftingPointObj(liftingPoint, center));
				}
			}
		}

		/// <summary>
		/// Logs boards on the panel or in its subassemblies, dummy beam pocket pieces included,
		/// that have the same bounding box as an earlier board. Boards whose part ID belongs to an
		/// assembly group are not checked. Each duplicate found adds one exception naming the
		/// panel, the board family and the key, and the board itself stays in the output.
		/// </summary>
		private void CheckPanelMembersCollision(PanelObj pnlObj, IWoodWall wall)
		{
			Dictionary<string, BoardObj> collisionCheckerList = new Dictionary<string, BoardObj>();
			// Panel boards are added before subassembly boards, so when two boards collide it is
			// the subassembly board that gets reported.
			List<BoardObj> members = new List<BoardObj>();
			members.AddRange(pnlObj.Boards);
			members.AddRange(pnlObj.SubAssemblies.SelectMany(s => s.Boards));
			foreach (var board in members)
			{
				if (!ObjectsHelpers.IsMemberInAssemblyGroups(wall.AssemblyGroups, board.PartID))
				{
					// Each coordinate is turned back into internal units and then into a display
					// string, so two boards collide when all six extents display the same at the
					// display precision, even if the raw floats differ slightly.
					string key = _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordXStart, Units.LengthUnits.Inches), Units.Type.Distance, true);
					key += " " + _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordYStart, Units.LengthUnits.Inches), Units.Type.Distance, true);
					key += " " + _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordZStart, Units.LengthUnits.Inches), Units.Type.Distance, true);
					key += " " + _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordXStop, Units.LengthUnits.Inches), Units.Type.Distance, true);
					key += " " + _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordYStop, Units.LengthUnits.Inches), Units.Type.Distance, true);
					key += " " + _units.InternalToDisplayString(_units.DistanceToInternal(board.CoordZStop, Units.LengthUnits.Inches), Units.Type.Distance, true);
					if (collisionCheckerList.ContainsKey(key))
					{
						Exception ex = new Exception("Duplicate members found");
						ex.Data["Function"] = "CreateJobObj-Wall Panel";
						ex.Data["Entity"] = pnlObj.PanelLabel;
						ex.Data["FamilyMember"] = board.FamilyMemberName;
						ex.Data["Label"] = board.PartLabel + " @ " + key + " ";
						_exceptions.Add(ex);
					}
					else
					{
						collisionCheckerList.Add(key, board);
					}
				}
			}
		}
				
		/// <summary>
		/// Tests whether an end point of otherMember lies on a face of member and formats a Mark of
		/// "1,distance,text", with the distance in inches to four decimals. Plates and plate
		/// extensions are measured on the right face against otherMember's left face end point.
		/// Other members are measured on the left face against its left face start point.
		/// MarkingText is passed by value, so any text chosen here reaches only Mark, never the
		/// caller's variable.
		/// </summary>
		public bool checkMemberAttachment(IWoodWallMember member, IWoodWallMember otherMember, out string Mark, IWoodWall wall, string MarkingText)
		{
			LineSeg leftSegment = member.LeftSegment;
			LineSeg rightSegment = member.RightSegment;
			//
			bool rV = false; // indicates a match was found
			//
			Mark = string.Empty;
			FPoint intsct;
			float distance;
			bool attached = false;
			bool primarySideIsRight = wall.PrimarySide.ToString().Equals("Right") ? true : false;
			//
			LineSeg leftSeg = otherMember.LeftSegment;
			LineSeg rightSeg = otherMember.RightSegment;
			if (member.Type == MemberType.DoubleTopPlate || member.Type == MemberType.TopPlate || member.Type == MemberType.PlateExtension)
			{
				attached = true;
			}
			//
			if (attached == true)
			{
				// use the right side and measure the distance to the closest left side point
				intsct = rightSegment.PerpPoint(leftSegment.StartPoint);
				// The foot of the perpendicular from the opposite face's start is replaced by this
				// face's start when it lies further along in X. For example, a foot at X 5 with
				// the face starting at X 3 becomes X 3, so distances run from the nearer end.
				if ((float)rightSegment.StartPoint.Distance(intsct) > 0 && intsct.X > rightSegment.StartPoint.X)
				{
					intsct = rightSegment.StartPoint;
				}
				FPoint PerpPoint = rightSegment.PerpPoint(leftSeg.EndPoint);
				distance = intsct.Distance(PerpPoint);
				rV = rightSegment.PointOn(leftSeg.EndPoint);
			}
			else
			{
				// use the left side and measure the distance to the closest right side point
				intsct = leftSegment.PerpPoint(rightSegment.StartPoint);
				if ((float)leftSegment.StartPoint.Distance(intsct) > 0 && intsct.X > leftSegment.StartPoint.X)
				{
					intsct = leftSegment.StartPoint;
				}
				FPoint PerpPoint = leftSegment.PerpPoint(leftSeg.StartPoint);
				distance = intsct.Distance(PerpPoint);
				rV = leftSegment.PointOn(leftSeg.StartPoint);
			}
			//
			if (rV == true)
			{
				float otherMemberV1X = 0.0F, otherMemberV1Y = 0.0F, otherMemberV2X = 0.0F, otherMemberV2Y = 0.0F;
				otherMember.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out otherMemberV1X, out otherMemberV2X, out otherMemberV1Y, out otherMemberV2Y);
				// A stud that is taller than wide, meeting a bottom or top plate, gets "U" when
				// its maximum Y bound equals the plate's and "D" otherwise. This happens only when
				// the stud is taller than the plate, and otherwise the text passed in is kept.
				if ((member.Type == MemberType.BottomPlate || member.Type == MemberType.TopPlate) && otherMember.Type == MemberType.Stud && Math.Abs(otherMemberV2Y - otherMemberV1Y) > Math.Abs(otherMemberV2X - otherMemberV1X))
				{
					float myMemberV1X = 0.0F, myMemberV1Y = 0.0F, myMemberV2X = 0.0F, myMemberV2Y = 0.0F;
					member.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out myMemberV1X, out myMemberV2X, out myMemberV1Y, out myMemberV2Y);
					if (Math.Abs(otherMemberV2Y - otherMemberV1Y) > Math.Abs(myMemberV2Y - myMemberV1Y))
					{
						MarkingText = myMemberV2Y == otherMemberV2Y ? "U" : "D";
					}
				}
				else
				{
					// The plate thickness is the larger nominal dimension of otherMember's
					// dimension lumber or user material. For example, nominal depth 1.5 and width
					// 3.5 give 3.5. Any other material leaves it at 0, and the text is then
					// unchanged.
					float plateThickness = 0;
					if (otherMember is IMaterialEntity)
					{
						var matData = ((IMaterialEntity)otherMember).GetMaterialData(_job);
						IMaterial selMaterial = null;
						if (matData != null)
						{
							selMaterial = matData.materialSelection.SelectedInstanceMaterial;
						}
						else
						{
							selMaterial = otherMember.Properties.MaterialPicker.SelectedInstanceMaterial;
						}
						if (selMaterial != null)
						{
							if (selMaterial is IDimensionLumber)
							{
								IDimensionLumber iDimLumber = selMaterial as IDimensionLumber;
								plateThickness = iDimLumber.NominalDepth;
								if (plateThickness < iDimLumber.NominalWidth)
									plateThickness = iDimLumber.NominalWidth;
								//
								plateThickness = ConvertUtils.GetInches(_units, plateThickness);
							}
							else if (selMaterial is IUserDefinedMaterial)
							{
								IUserDefinedMaterial imat = selMaterial as IUserDefinedMaterial;
								plateThickness = imat.NominalDepth;
								if (plateThickness < imat.NominalWidth)
									plateThickness = imat.NominalWidth;
								//
								plateThickness = ConvertUtils.GetInches(_units, plateThickness);
							}
						}
					}
					float memberV1X = 0.0F, memberV1Y = 0.0F, memberV2X = 0.0F, memberV2Y = 0.0F;
					member.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out memberV1X, out memberV2X, out memberV1Y, out memberV2Y);
					// For an otherMember wider than tall, the text becomes the thickness formatted
					// with N0, prefixed "-" when the maximum Y bounds match and "_" otherwise. For
					// example, 3.6 gives "-4" or "_4".
					if (Math.Abs(otherMemberV2Y - otherMemberV1Y) < Math.Abs(otherMemberV2X - otherMemberV1X))
					{
						if (plateThickness > 0)
						{
							MarkingText = plateThickness.ToString("N0");
							MarkingText = (otherMemberV2Y == memberV2Y ? "-" : "_") + MarkingText;
						}
					}
				}
			}
			//
			float actualDist = ConvertUtils.GetInches(_units, distance);
			// The mark always starts with 1. For example, a 12.5 inch distance with text U gives
			// "1,12.5000,U", and the mark is built even when no attachment was found.
			Mark = String.Format("{0},{1:N4},{2}", new Object[] { 1, actualDist, MarkingText });
			//
			return rV;
		}

		/// <summary>
		/// Only considers otherMember when its parent component is a junction or a subassembly. The
		/// right face start and end of otherMember are projected onto member's left face, and the
		/// two distances are averaged. The result is true when the first projection lies on that
		/// face and otherMember's X extent is over 1.5 inches. The text then records equal Y
		/// extents as B with a double quote (ASCII 34), matching maximum Y as U with a backtick
		/// (ASCII 96), and anything else as D with an apostrophe.
		/// </summary>
		public bool checkBlockAttachment(IWoodWallMember member, IWoodWallMember otherMember, out string Mark, IWoodWall wall)
		{
			string MarkingText = string.Empty;
			bool foundSupport = false;
			LineSeg leftSegment = member.LeftSegment;
			LineSeg rightSegment = member.RightSegment;
			//
			bool rV = false; // indicates a match was found
			Mark = string.Empty;
			FPoint intsct;
			float distance = 0.0F;
			float firstDistance = 0.0F;
			float secondDistance = 0.0F;
			bool primarySideIsRight = wall.PrimarySide.ToString().Equals("Right") ? true : false;
			WoodWallComponent otherMemberType = otherMember.ParentComponent.ComponentTypeName;
			if (otherMemberType == WoodWallComponent.Junction || otherMemberType == WoodWallComponent.Subassembly)
			{
				rV = true;
			}
			//
			// check with direct distances
			LineSeg directLeft = new LineSeg(otherMember.RightSegment.StartPoint, otherMember.LeftSegment.StartPoint);
			// directLeft starts at otherMember's right face start and directRight at its right
			// face end. Those two start points are the ones projected onto member's left face
			// below.
			LineSeg directRight = new LineSeg(otherMember.RightSegment.EndPoint, otherMember.LeftSegment.EndPoint);
			//
			if (rV == true)
			{
				rV = false;

				if (foundSupport == true)
				{
					// use the right side and measure the distance to the closest left side point
					intsct = rightSegment.PerpPoint(leftSegment.StartPoint);
					if ((float)rightSegment.StartPoint.Distance(intsct) > 0 && intsct.X > rightSegment.StartPoint.X)
					{
						intsct = rightSegment.StartPoint;
					}
					FPoint PerpPoint = rightSegment.PerpPoint(directLeft.EndPoint);
					firstDistance = intsct.Distance(PerpPoint);
					rV = rightSegment.PointOn(PerpPoint);
					FPoint PerpPoint2 = rightSegment.PerpPoint(directRight.EndPoint);                    
					secondDistance = intsct.Distance(PerpPoint2);
					//
				}
				else
				{
					// use the left side and measure the distance to the closest right side point
					intsct = leftSegment.PerpPoint(rightSegment.StartPoint);
					if ((float)leftSegment.StartPoint.Distance(intsct) > 0 && intsct.X > leftSegment.StartPoint.X)
					{
						intsct = leftSegment.StartPoint;
					}
					FPoint PerpPoint = leftSegment.PerpPoint(directLeft.StartPoint);
					firstDistance = intsct.Distance(PerpPoint);
					rV = leftSegment.PointOn(PerpPoint);
					FPoint PerpPoint2 = leftSegment.PerpPoint(directRight.StartPoint);
					secondDistance = intsct.Distance(PerpPoint2);
				}

				if (rV == true)
				{
					float otherMemberX1 = 0.0F, otherMemberY1 = 0.0F, otherMemberX2 = 0.0F, otherMemberY2 = 0.0F;
					otherMember.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out otherMemberX1, out otherMemberX2, out otherMemberY1, out otherMemberY2);
					// Edge distances of 10 and 13.5 give a reported distance of 11.75 before
					// conversion.
					distance = (firstDistance + secondDistance) / 2;
					float memberX1 = 0.0F, memberY1 = 0.0F, memberX2 = 0.0F, memberY2 = 0.0F;
					member.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out memberX1, out memberX2, out memberY1, out memberY2);
					float dist1 = otherMemberX2 - otherMemberX1;
					// The result is replaced by the width test, so a projection that lands on the
					// face still returns false when otherMember is 1.5 inches wide or narrower.
					rV = ConvertUtils.GetInches(_units, dist1) > 1.5;
					if (Math.Abs(otherMemberY2 - otherMemberY1) == Math.Abs(memberY2 - memberY1))
					{
						char MarkChar = Convert.ToChar(34);
						MarkingText = System.Convert.ToString(MarkChar) + "B";
					}
					else if (otherMemberY2 == memberY2)
					{
						char MarkChar = Convert.ToChar(96);
						MarkingText = System.Convert.ToString(MarkChar) + "U";
					}
					else
					{
						MarkingText = System.Convert.ToString('\'') + "D";
					}
				}
			}
			//
			float actualDist = ConvertUtils.GetInches(_units, distance);
			Mark = String.Format("{0},{1:N4},{2}", new Object[] { 1, actualDist, MarkingText });
			//
			return rV;
		}

		/// <summary>
		/// Builds a label of the form backtick, type name, caret, apostrophe, entity name for an
		/// opening component. When member's bounding region is adjacent to the union of the
		/// component's member regions, it also computes a position in inches along member. With
		/// cripples present the position comes from the cripples' left edges and the result stays
		/// false. Without cripples the position is measured from the region's edge segments, and
		/// the result is true when member's left face touches the start segment. Exceptions are
		/// written to the console, and the current result is returned.
		/// </summary>
		public bool checkOpeningLabel(IWoodWallMember member, IWoodWallComponent otherMember, out string Mark, out float position, IWoodWall wall)
		{
			bool primarySideIsRight = wall.PrimarySide.ToString().Equals("Right") ? true : false;
			//
			bool rV = false;
			char markchar = Convert.ToChar(96);
			char markchar1 = Convert.ToChar(39);
			position = 0;
			Mark = System.Convert.ToString(markchar) + otherMember.EntityTypeName;
			Mark = string.Format("{0}^{1}{2}", Mark, markchar1, otherMember.EntityName);
			float v1x = 0.0F, v1y = 0.0F, v2x = 0.0F, v2y = 0.0F;
			try
			{
				ArrayList arraylist1 = new ArrayList();
				Region2DCollection region = new Region2DCollection();
				foreach (IWoodWallMember mbr in EntityEnumerableUtilities.GetAllEntitiesOfType(otherMember, typeof(IWoodWallMember), true))
				{
					region.Add(mbr.Regions);
					if (mbr.IsVertical)
					{
						MemberType type = mbr.Type;
						switch (type)
						{
							case MemberType.Cripple:
							case MemberType.SillCripple:
								mbr.BottomPolygon(BottomPlateViewSide.Outside).CalcBounds(out v1x, out v1y, out v2x, out v2y);
								arraylist1.Add(v1x);
								break;
						}
					}
				}
				float hold = 0.0F;
				otherMember.Extents(out v1x, out v2x);
                // This uses integer division, so a 15 character label gives 7, not 7.5. The value
                // is subtracted from an internal distance before conversion.
                float measureSpacer = Mark.Length / 2;
				// When the regions do not touch, the position stays 0 and the result stays false.
				if(region.BoundingRegion != null && member.Regions.BoundingRegion.IsAdjacentTo(region.BoundingRegion))
				{
					if (arraylist1.Count > 0)
					{
						arraylist1.Sort();
						float[] s = arraylist1.ToArray(typeof(float)) as float[];                        
						// Finds the first gap larger than 0.8 between the sorted left edges and
						// takes the cripple after it. Without such a gap the value ends at the
						// second-to-last edge, or at 0 for a single cripple, and 1.5 is added, all
						// in internal units. For example, edges 10, 10.5 and 30 give 31.5.
						for (int i = 0; i < s.Length - 1; i++)
						{							
							hold = s[i];
							if (s[i + 1] - hold > 0.8)
							{
								hold = s[i + 1];
								i = s.Length;
							}
						}
						hold = hold + 1.5f;
					}
					else
					{
						LineSeg leftSegment = member.LeftSegment;
						LineSeg rightSegment = member.RightSegment;
						//
						LineSeg holder1 = region.BoundingRegion.StartSeg;
						LineSeg holder2 = region.BoundingRegion.EndSeg;
						//
						FPoint intsct = leftSegment.PerpPoint(rightSegment.StartPoint);
						if ((float)leftSegment.StartPoint.Distance(intsct) > 0 && intsct.X > leftSegment.StartPoint.X)
						{
							intsct = leftSegment.StartPoint;
						}
						FPoint PerpPoint2 = leftSegment.PerpPoint(holder1.StartPoint);                        
						float spcDist1 = intsct.Distance(PerpPoint2);
						PerpPoint2 = leftSegment.PerpPoint(holder2.StartPoint);
						float spcDist2 = intsct.Distance(PerpPoint2);
						hold = ((spcDist1 + spcDist2) / 2) - measureSpacer;
						//
						rV = leftSegment.PointOn(holder1.EndPoint) || leftSegment.PointOn(holder1.StartPoint);
					}

					position = ConvertUtils.GetInches(_units, hold);
				}
			}
			catch (Exception er)
			{
				Console.WriteLine("{0} Second exception caught.", er);
			}
			//
			return rV;
		}

		/// <summary>
		/// Converts degrees to radians, so 90 gives about 1.5708.
		/// </summary>
		public float DegToRad(float Degrees)
		{
			return (float)(Degrees / 180 * Math.PI);
		}

		/// <summary>
		/// Returns the material list length, in inches, of the first member found in the first
		/// common stud, start stud, end stud or flooring component that has one. The choice follows
		/// entity order, and the method returns 0 when no such member exists.
		/// </summary>
		public float GetPanelStudHeight(IWoodWall wall)
		{
			float studHeight = 0.0f;
			foreach (IWoodWallComponent Component in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IWoodWallComponent), false))
			{
				bool studFound = false;
				WoodWallComponent cType = Component.ComponentTypeName;
				if (cType == WoodWallComponent.CommonStuds || cType == WoodWallComponent.EndStud || cType == WoodWallComponent.StartStud || cType == WoodWallComponent.Flooring)
				{
					foreach (IEntity tmbr in Component.Entities)
					{
						IWoodWallMember member = tmbr as IWoodWallMember;
						if (member != null)
						{
							studFound = true;
							studHeight = ConvertUtils.GetInches(_units, member.MaterialListEntry.length);
							break;
						}
					}
				}
				if (studFound)
				{
					break;
				}
			}
			return studHeight;
		}

		/// <summary>
		/// Sums nominal width times nominal depth times material length times 12 over every
		/// dimension lumber member that has job material data. None of the factors go through
		/// GetInches, so width 1.5, depth 3.5 and length 8 add 504. Members without material data,
		/// and other materials, add nothing.
		/// </summary>
		public float GetPanelBoardFeet(IWoodWall wall)
		{
			float boardFeet = 0.0f;
			foreach (IWoodWallComponent component in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IWoodWallComponent), false))
			{
				foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(component, typeof(IWoodWallMember), true))
				{
					IMaterialEntity iMatEntity = member as IMaterialEntity;
					if (iMatEntity != null)
					{					
						var matData = iMatEntity.GetMaterialData(_job);
						if (matData != null)
						{
							IDimensionLumber iDimLumber = matData.materialSelection.SelectedInstanceMaterial as IDimensionLumber;
							if (iDimLumber != null)
							{
								boardFeet += (iDimLumber.NominalWidth * iDimLumber.NominalDepth * member.MaterialListEntry.length * 12);
							}
						}
					}
				}
			}
			return boardFeet;
		}

		/// <summary>
		/// Adds one SheetZoneObj per sheet zone of the wall, with its settings converted to inches,
		/// and one BoardObj per sheet in the zone's cut list. A sheet's X and Y bounds come from
		/// its elevation polygon, and its Z bounds from the Y values of its bottom view. Sheets at
		/// zero offset go to PrimarySheets and the rest to SecondarySheets. A sheet with a zero
		/// extent on any axis is logged and left out, and a zero nominal length is logged at most
		/// once per wall.
		/// </summary>
		private void GetSheathingData(ref PanelObj pnlObj, IWoodWall wall, ref int PartIndex)
		{
			bool structureSizeException = false;
			foreach (ISheetZone zone in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(ISheetZone), false))
			{
				SheetZoneObj sheetZoneObj = new SheetZoneObj();
				sheetZoneObj.SheetZoneID = Convert.ToString(zone.ID);
				sheetZoneObj.SheetZoneName = zone.EntityName;
				sheetZoneObj.FamilyMemberName = zone.EntityTypeName;
				sheetZoneObj.LeftEdgeHoldBack = ConvertUtils.GetInches(_units, zone.Properties.LeftEdgeOpeningHoldback);
				sheetZoneObj.RightEdgeHoldBack = ConvertUtils.GetInches(_units, zone.Properties.RightEdgeOpeningHoldback);
				sheetZoneObj.TopEdgeHoldBack = ConvertUtils.GetInches(_units, zone.Properties.TopEdgeOpeningHoldback);
				sheetZoneObj.BotEdgeHoldBack = ConvertUtils.GetInches(_units, zone.Properties.BottomEdgeOpeningHoldback);
				sheetZoneObj.InteriorNailSpacing = ConvertUtils.GetInches(_units, zone.Properties.InteriorSpacingPrimary);
				sheetZoneObj.MinSheetDimension = ConvertUtils.GetInches(_units, zone.Properties.MinSheetDimension);
				sheetZoneObj.NailingEndGap = ConvertUtils.GetInches(_units, zone.Properties.FastenerEndGapPrimary);
				sheetZoneObj.PerimeterNailSpacing = ConvertUtils.GetInches(_units, zone.Properties.PerimeterSpacingPrimary);
				sheetZoneObj.PrimarySheetThickness = ConvertUtils.GetInches(_units, zone.Properties.PrimarySheetThickness);
				sheetZoneObj.SecondarySheetThickness = ConvertUtils.GetInches(_units, zone.Properties.SecondarySheetThickness);
				sheetZoneObj.SheetZoneThickness = ConvertUtils.GetInches(_units, zone.Properties.SheetZoneThickness);
				// CourtesyCutOnOpenings is set again once the courtesy cut settings are copied.
				// Its final value is true only when openings are routed and the courtesy cut type
				// is greater than 0.
				sheetZoneObj.CourtesyCutOnOpenings = zone.Properties.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Rout ? true : false;
				sheetZoneObj.CourtesyCutsettings.CourtesyCutType = (int)zone.Properties.CourtesyCut;
				sheetZoneObj.CourtesyCutsettings.CourtesyCutDiameter = ConvertUtils.GetInches(_units, zone.Properties.CourtesyCutDiameter);
				sheetZoneObj.CourtesyCutsettings.CourtesycutLengthSize = ConvertUtils.GetInches(_units, zone.Properties.CourtesyCutLengthSize);
				sheetZoneObj.CourtesyCutsettings.CourtesyCutOffset = ConvertUtils.GetInches(_units, zone.Properties.CourtesyCutOffset);
				sheetZoneObj.CourtesyCutsettings.CourtesyCutWidthSize = ConvertUtils.GetInches(_units, zone.Properties.CourtesyCutWidthSize);
				sheetZoneObj.CourtesyCutsettings.SafetyCutBottomOffsetPlate = ConvertUtils.GetInches(_units, zone.Properties.SafetyCutBottomHeight);
				sheetZoneObj.FastenerMaterialName = zone.Properties.FastenerPrimary.SelectedMaterialName;
				//
				sheetZoneObj.CourtesyCutOnOpenings = (zone.Properties.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Rout && sheetZoneObj.CourtesyCutsettings.CourtesyCutType > 0) ? true : false;

				foreach (ISheetMember sheet in wall.GetAllEntitiesInCutlistOfType(zone.Entities, true, typeof(ISheetMember)))
				{
					BoardObj sheetObj = new BoardObj();
					GetSheetLabel(ref sheetObj, sheet, wall);
					sheetObj.MaterialCode = sheet.MaterialListEntry.material;
					sheetObj.ActualLength = ConvertUtils.GetInches(_units, sheet.MaterialListEntry.length);
					float Thick = ConvertUtils.GetInches(_units, sheet.MaterialListEntry.depth);
					float Width = ConvertUtils.GetInches(_units, sheet.MaterialListEntry.width);
					// The swap makes thickness the smaller value, so 48 and 0.5 become thickness
					// 0.5 and width 48.
					SwapWidthAndThickNess(ref Thick, ref Width);
					sheetObj.ActualThickness = Thick;
					sheetObj.ActualWidth = Width;
					sheetObj.FieldSpacing = ConvertUtils.GetInches(_units, zone.Properties.InteriorSpacingPrimary);
					sheetObj.EdgeSpacing = ConvertUtils.GetInches(_units, zone.Properties.PerimeterSpacingPrimary);

					IMaterial matl = sheet.SheetMaterial;
					if (matl != null)
					{

						// For sheet material, the grade falls back to the product name when
						// GradeDesignation is blank. User defined flat material sets only the
						// nominal sizes, and any other material leaves them unset, which trips the
						// zero nominal length log below. MaterialSize is then written as width X
						// length from the nominal inches, for example 48X96.
						if (matl is ISheetMaterial)
						{
							ISheetMaterial sheetMaterial = matl as ISheetMaterial;
							if (sheetMaterial != null)
							{
								sheetObj.NominalLength = ConvertUtils.GetInches(_units, sheetMaterial.Length);
								sheetObj.NominalWidth = ConvertUtils.GetInches(_units, sheetMaterial.ActualWidth);
								sheetObj.NominalThickness = ConvertUtils.GetInches(_units, sheetMaterial.ActualDepth);
								sheetObj.MaterialGrade = string.IsNullOrWhiteSpace(sheetMaterial.GradeDesignation) ? matl.ProductName : sheetMaterial.GradeDesignation;
								sheetObj.MaterialSpecies = sheetMaterial.Type.ToString();
							}
						}
						else if (matl is IUserDefinedFlatMaterial)
						{
							IUserDefinedFlatMaterial iMat = matl as IUserDefinedFlatMaterial;
							if (iMat != null)
							{
								sheetObj.NominalLength = ConvertUtils.GetInches(_units, iMat.Length);
								sheetObj.NominalWidth = ConvertUtils.GetInches(_units, iMat.ActualWidth);
								sheetObj.NominalThickness = ConvertUtils.GetInches(_units, iMat.ActualDepth);
							}
						}
					}
					//
					sheetObj.MaterialSize = string.Format("{0}X{1}", sheetObj.NominalWidth, sheetObj.NominalLength);
					//
					sheetObj.FamilyMemberName = "Sheathing";
					sheetObj.FamilyMember = (int)BoardObj.MemberType.Sheathing;
                    //
                    sheetObj.CoordXStart = float.MaxValue;
					// The bounds start at the extreme values so that the first point sets them.
					// The elevation points set X and Y, and the bottom view sets only Z.
					sheetObj.CoordXStop = float.MinValue;
					sheetObj.CoordYStart = float.MaxValue;
					sheetObj.CoordYStop = float.MinValue;
					sheetObj.CoordZStart = float.MaxValue;
					sheetObj.CoordZStop = float.MinValue;
					//
					float StackCoordX = 0;
					float StackCoordY = 0;
					FPoint[] SheetElevPoints = new FPoint[4];
					PolygonN sheetElev = sheet.ElevationViewPolygon;
					// Fixing the winding gives every exported point list the same orientation.
					sheetElev.MakeClockwiseOrAntiClockwise(true);
					SheetElevPoints = sheetElev.Points;
					for (int i = 0; i < SheetElevPoints.Length; i++)
					{
						StackCoordX = ConvertUtils.GetInches(_units, SheetElevPoints[i].X);
						StackCoordY = ConvertUtils.GetInches(_units, SheetElevPoints[i].Y);
						sheetObj.ElevationView.Add(new PointObj(StackCoordX, StackCoordY));

						sheetObj.CoordXStart = Math.Min(sheetObj.CoordXStart, StackCoordX);
						sheetObj.CoordXStop = Math.Max(sheetObj.CoordXStop, StackCoordX);
						sheetObj.CoordYStart = Math.Min(sheetObj.CoordYStart, StackCoordY);
						sheetObj.CoordYStop = Math.Max(sheetObj.CoordYStop, StackCoordY);
					}
					//
					FPoint[] BottomViewPoints = new FPoint[4];
					//
					PolygonN bottomPolygon = sheet.BottomPolygon(BottomPlateViewSide.Outside);
					bottomPolygon.MakeClockwiseOrAntiClockwise(true);
					BottomViewPoints = bottomPolygon.Points;
					
					for (int i = 0; i < BottomViewPoints.Length; i++)
					{
						StackCoordX = ConvertUtils.GetInches(_units, BottomViewPoints[i].X);
						StackCoordY = ConvertUtils.GetInches(_units, BottomViewPoints[i].Y);
						sheetObj.BottomView.Add(new PointObj(StackCoordX, StackCoordY));

						sheetObj.CoordZStart = Math.Min(sheetObj.CoordZStart, StackCoordY);
						sheetObj.CoordZStop = Math.Max(sheetObj.CoordZStop, StackCoordY);
					}
					//
					if (CheckBoardHasNoZeroDimension(sheetObj, pnlObj.PanelLabel))
					{
						// The offset is compared exactly to 0, not within a tolerance, to decide
						// between primary and secondary sheets.
						float distFromWall = sheet.Offset;
						if (distFromWall.Equals(0.0f))
						{
							sheetZoneObj.PrimarySheets.Add(sheetObj);
						}
						else
						{
							sheetZoneObj.SecondarySheets.Add(sheetObj);
						}
					}
					//
					if (!structureSizeException && FloatingPointExtensions.IsZero(sheetObj.NominalLength, distanceTolerance))
					{
						// The flag limits this to one log per wall however many sheets have a zero
						// nominal length. The sheet itself is still exported.
						structureSizeException = true;
						Exception ex = new Exception("Zero nominal length value detected");
						LogException(ex, "Get Sheathing Data", "Wall", "sheet", pnlObj.PanelLabel);
					}
				}
				// The zone's bounds are set from its sheets before the zone is added to the panel.
				sheetZoneObj.SetBoundingCoordinates();
				pnlObj.SheetZones.Add(sheetZoneObj);
			}

		}
        
        /// <summary>
		/// this method acts sort of like a bomCollector method
		/// </summary>
		/// <param name="board"></param>
		/// <param name="member"></param>
		private void GetMemberData(ref BoardObj board, IWoodWallMember member, IWoodWall wall, ref int PartIndex)
		{
			// Fills a board from one wall member: material sizes, grade and board feet for
			// material entities, then cut data, family codes and the merged outlines for every
			// member. Loose members return at once and leave the board as the caller built it.
			if (member != null && member.IsLooseMember)
			{
				// don't export loose lumber
				return;
			}
			//
			float Width = 0;
			float Thick = 0;
			float nWidth = 0;
			float nThick = 0;
			float areaThick = 0;
			// Material fields are filled only for members that implement IMaterialEntity. The
			// geometry and cut data below are filled for every member.
			IMaterialEntity matEntity = member as IMaterialEntity;
			if (matEntity != null)
			{
				// The cut list label becomes PartLabel only when the wall shows this member in its
				// cut list.
				if (member is IDisplayInWallCutList && wall.IsDisplayedInCutlist(member))
				{
					string label = wall.GetCutListMemberLabel(member as IDisplayInWallCutList);
					board.PartLabel = label;
				}
				//
				var matData = matEntity.GetMaterialData(_job);
				// Material comes from the job's material data when that exists, otherwise from the
				// member's own material picker.
				IMaterial selMaterial = null;
				if (matData != null)
				{
					selMaterial = matData.materialSelection.SelectedInstanceMaterial;
				}
				else
				{
					selMaterial = member.Properties.MaterialPicker.SelectedInstanceMaterial;
				}
				if (selMaterial != null)
				{                    
					// The defaults use actual depth and width for both actual and nominal sizes,
					// and the inventory name for both grade and species. The type-specific
					// branches below overwrite them.
					Thick = ConvertUtils.GetInches(_units, selMaterial.ActualDepth);
					Width = ConvertUtils.GetInches(_units, selMaterial.ActualWidth);

					nThick = ConvertUtils.GetInches(_units, selMaterial.ActualDepth);
					nWidth = ConvertUtils.GetInches(_units, selMaterial.ActualWidth);
					board.MaterialGrade = selMaterial.InventoryMaterial.Name;
					board.MaterialSpecies = selMaterial.InventoryMaterial.Name;
					//             
					IDimensionLumber dimensionLumber = selMaterial as IDimensionLumber;
					if (dimensionLumber != null)
					{
						Width = ConvertUtils.GetInches(_units, dimensionLumber.ActualWidth);
						Thick = ConvertUtils.GetInches(_units, dimensionLumber.ActualDepth);

						nWidth = ConvertUtils.GetInches(_units, dimensionLumber.NominalWidth);
						nThick = ConvertUtils.GetInches(_units, dimensionLumber.NominalDepth);
						board.MaterialGrade = dimensionLumber.Grade;
						board.MaterialSpecies = dimensionLumber.SpeciesShort;
						// For lumber types, board feet is nominal width times nominal depth times
						// the length in inches, with the nominal values not converted. For
						// example, 1.5 by 3.5 by 96 gives 504. Sheet material uses actual width
						// times actual depth times the sheet length instead.
						board.BoardFeet = (dimensionLumber.NominalWidth * dimensionLumber.NominalDepth *
							ConvertUtils.GetInches(_units, member.MaterialListEntry.length));
						board.Treatment = dimensionLumber.Treatment;
					}						
					else if (selMaterial is IOddSizeMaterial)
					{
						IOddSizeMaterial oddLumber = selMaterial as IOddSizeMaterial;
						//
						nThick = ConvertUtils.GetInches(_units, oddLumber.NominalDepth);
						nWidth = ConvertUtils.GetInches(_units, oddLumber.NominalWidth);
						Thick = ConvertUtils.GetInches(_units, oddLumber.ActualDepth);
						Width = ConvertUtils.GetInches(_units, oddLumber.ActualWidth);
						board.MaterialGrade = oddLumber.Grade;
						board.MaterialSpecies = oddLumber.Grade;
						board.BoardFeet = (oddLumber.NominalWidth * oddLumber.NominalDepth *
							ConvertUtils.GetInches(_units, member.MaterialListEntry.length));
					}
					else if (selMaterial is IUserDefinedMaterial)
					{
						IUserDefinedMaterial material = selMaterial as IUserDefinedMaterial;
						Width = ConvertUtils.GetInches(_units, material.ActualWidth);
						Thick = ConvertUtils.GetInches(_units, material.ActualDepth);

						nWidth = ConvertUtils.GetInches(_units, material.NominalWidth);
						nThick = ConvertUtils.GetInches(_units, material.NominalDepth);
						string grade = material.Grade;
						if (grade.Length == 0)
						{
							grade = selMaterial.ProductName;
						}
						board.MaterialGrade = grade;
						board.MaterialSpecies = grade;
						board.BoardFeet = (material.NominalWidth * material.NominalDepth *
							ConvertUtils.GetInches(_units, member.MaterialListEntry.length));
					}
					else if (selMaterial is ISheetMaterial)
					{
						ISheetMaterial sheet = selMaterial as ISheetMaterial;
						Width = ConvertUtils.GetInches(_units, sheet.ActualWidth);
						Thick = ConvertUtils.GetInches(_units, sheet.ActualDepth);
						nWidth = Width;
						nThick = Thick;
						string grade = sheet.GradeDesignation;
						if (grade.Length == 0)
						{
							grade = selMaterial.ProductName;
						}
						board.MaterialGrade = grade;
						board.MaterialSpecies = sheet.Type.ToString();
						board.BoardFeet = (sheet.ActualWidth * sheet.ActualDepth *
							ConvertUtils.GetInches(_units, sheet.Length));
					}
				}
				//                
				float sActualThick = Thick;
				float sActualWidth = Width;
				// After the swap, thickness is the smaller of each pair, for both actual and
				// nominal sizes. For example, 3.5 and 1.5 become 1.5 and 3.5.
				SwapWidthAndThickNess(ref sActualThick, ref sActualWidth);
				board.ActualThickness = sActualThick;
				board.ActualWidth = sActualWidth;

				float sNominalThick = nThick;
				float sNominalWidth = nWidth;
				SwapWidthAndThickNess(ref sNominalThick, ref sNominalWidth);
				board.NominalThickness = sNominalThick;
				board.NominalWidth = sNominalWidth;

				// In the metric configuration the nominal sizes are written in whole millimetres,
				// so 1.5 by 3.5 inches becomes 38x89. Otherwise they are written in inches with an
				// upper case X, as 1.5X3.5.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Metric))
				{
					board.MaterialSize = $"{Math.Round(ConvertUtils.InchesToMM(board.NominalThickness))}x{Math.Round(ConvertUtils.InchesToMM(board.NominalWidth))}";
				}
				else
				{
					board.MaterialSize = $"{board.NominalThickness}X{board.NominalWidth}";
				}
			}

			board.PartIsVertical = member.IsVertical ? 1 : 0;
			// PartOrientation carries the numeric value of the material list orientation.
			// GetMultiPlyCommonStudsData reads a value of 1 from here to switch a group to
			// DoublePly.
			board.PartOrientation = (int)member.MaterialListEntry.orientation;
			board.MaterialCode = member.MaterialListEntry.material;
			board.ActualLength = ConvertUtils.GetInches(_units, member.MaterialListEntry.length);
			// FamilyMember holds the export family code from getFutCode, while OCMFamilyMember
			// keeps the raw member type number.
			board.FamilyMemberName = CommonWallUtilities.MemberTypeDisplayName(member.Type);
			board.FamilyMember = getFutCode(member);
			board.OCMFamilyMember = (int)member.Type;
			// Blank cut angle and bevel strings are exported as 0, and all others are trimmed.
			board.StartAngle = member.MaterialListEntry.startAngleCuts.Trim().Length > 0 ? member.MaterialListEntry.startAngleCuts.Trim() : "0";
			board.EndAngle = member.MaterialListEntry.endAngleCuts.Trim().Length > 0 ? member.MaterialListEntry.endAngleCuts.Trim() : "0";
			board.StartBevel = member.MaterialListEntry.startBevelCuts.Trim().Length > 0 ? member.MaterialListEntry.startBevelCuts.Trim() : "0";
			board.EndBevel = member.MaterialListEntry.endBevelCuts.Trim().Length > 0 ? member.MaterialListEntry.endBevelCuts.Trim() : "0";
			//
			FPoint[] ElevationPoints = new FPoint[4];
			// Elevation pieces are merged pairwise from the last one downward. When a piece unions
			// with an earlier one into a single shape, the cleaned union replaces the earlier
			// piece, so two touching pieces at indexes 0 and 1 end up as one outline at index 0.
			// Only index 0 is exported, so a piece that never merges into it is left out of the
			// outline.
			PolygonN[] polyists = member.GetElevationPolys(true).ToArray(typeof(PolygonN)) as PolygonN[];
			for(int i = polyists.Length - 1; i > 0; i--)
            {
				for(int j = 0; j < i; j++)
                {
					ArrayList union = PolygonN.Union(polyists[i], polyists[j], true);
					if(union.Count == 1)
                    {
						PolygonN poly = GetPolyWithoutUnnecessaryPoints(union[0] as PolygonN);
						polyists[j] = poly;
						break;
                    }
                }
            }
			//
			float coordXStart = float.MaxValue;
			float coordYStart = float.MaxValue;
			float coordZStart = float.MaxValue;
			float coordXStop = float.MinValue;
			float coordYStop = float.MinValue;
			float coordZStop = float.MinValue;
			{
				// X and Y bounds come from the elevation outline. The bottom view below widens the
				// X bounds and sets the Z bounds from its own Y values.
				PolygonN elevationPoly = polyists[0];
				elevationPoly.MakeClockwiseOrAntiClockwise(true);
				ElevationPoints = elevationPoly.Points;
                for (int i = 0; i < ElevationPoints.Length; i++)
                {
                    float CoordX = ConvertUtils.GetInches(_units, ElevationPoints[i].X);
                    float CoordY = ConvertUtils.GetInches(_units, ElevationPoints[i].Y);
                    board.ElevationView.Add(new PointObj(CoordX, CoordY));
                    coordXStart = Math.Min(coordXStart, CoordX);
                    coordXStop = Math.Max(coordXStop, CoordX);
                    coordYStart = Math.Min(coordYStart, CoordY);
                    coordYStop = Math.Max(coordYStop, CoordY);
                }
			}
			FPoint[] BottomViewPoints = new FPoint[4];
			{
				PolygonN bottomPoly = member.BottomPolygon(BottomPlateViewSide.Outside);
				bottomPoly.MakeClockwiseOrAntiClockwise(true);
				BottomViewPoints = bottomPoly.Points;
				for (int i = 0; i < BottomViewPoints.Length; i++)
                {
                    float CoordX = ConvertUtils.GetInches(_units, BottomViewPoints[i].X);
                    float CoordY = ConvertUtils.GetInches(_units, BottomViewPoints[i].Y);
                    board.BottomView.Add(new PointObj(CoordX, CoordY));
                    coordXStart = Math.Min(coordXStart, CoordX);
                    coordXStop = Math.Max(coordXStop, CoordX);
                    coordZStart = Math.Min(coordZStart, CoordY);
                    coordZStop = Math.Max(coordZStop, CoordY);
                }
				// The bottom view is padded to four points by repeating its last point, so a
				// three-point view gets its third point twice.
				if (BottomViewPoints.Length < 4)
				{
					for (int i = BottomViewPoints.Length; i <= 3; i++)
					{
						float CoordX = ConvertUtils.GetInches(_units, BottomViewPoints[BottomViewPoints.Length - 1].X);
						float CoordY = ConvertUtils.GetInches(_units, BottomViewPoints[BottomViewPoints.Length - 1].Y);
						board.BottomView.Add(new PointObj(CoordX, CoordY));
					}
				}
			}
            // assign bounding box
			board.CoordXStart = coordXStart;
			board.CoordYStart = coordYStart;
			board.CoordZStart = coordZStart;
			board.CoordXStop = coordXStop;
			board.CoordYStop = coordYStop;
			board.CoordZStop = coordZStop;
			//
			areaThick = ConvertUtils.GetInches(_units, member.Properties.ThinDepth);
			// The thinner of the member's thin depth and thin width is compared with the exported
			// actual thickness. When they differ, the material code gets a suffix such as " (Act.
			// 1.25 X 3.5)".
			float areaWidth = ConvertUtils.GetInches(_units, member.Properties.ThinWidth);
			if (areaThick > areaWidth)
            {
				areaThick = areaWidth;
            }
			if ((areaThick > 0) && !(board.ActualThickness.Equals(areaThick)))
			{
				board.MaterialCode = board.MaterialCode + string.Format(" (Act. {0:N2} X {1})", areaThick, board.ActualWidth);
			}
		}

		/// <summary>
		/// Sets the sheet's PartLabel from the wall's cut list only when the member is both a
		/// material entity and displayable in the cut list. Otherwise the label is left unchanged.
		/// </summary>
		private void GetSheetLabel(ref BoardObj sheet, ISheetMember member, IWoodWall wall)
		{
			if (member is IMaterialEntity)
			{
				if (member is IDisplayInWallCutList)
				{
					string label = wall.GetCutListMemberLabel((IDisplayInWallCutList)member);
					sheet.PartLabel = label;
				}
			}
		}

		/// <summary>
		/// The panel's X and Y extents are the union of the merged elevation outlines of every
		/// bottom and top plate member in the plate components, in inches. Z runs from 0 to
		/// PanelThickness, so PanelThickness must already be set. Without plates, the coordinates
		/// stay at float.MaxValue and float.MinValue. BaseYStart and BaseYStop copy the running Y
		/// extent after each plate, so they finish equal to CoordYStart and CoordYStop.
		/// </summary>
		private void GetWallReferenceRectangle(ref PanelObj pnlObj, IWoodWall wall)
		{
			float v1x = 0.0F;
			float v1y = 0.0F;
			float v2x = 0.0F;
			float v2y = 0.0F;
			PolygonN[] polys;
			pnlObj.CoordXStart = float.MaxValue;
			pnlObj.CoordXStop = float.MinValue;
			pnlObj.CoordYStart = float.MaxValue;
			pnlObj.CoordYStop = float.MinValue;
			foreach (IWoodWallComponent Component in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IWoodWallComponent), false))
			{
				if (Component.ComponentTypeName == WoodWallComponent.BottomPlate || Component.ComponentTypeName == WoodWallComponent.TopPlate)
				{
					foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Component, typeof(IWoodWallMember), true))
					{
						if (member.Type == MemberType.BottomPlate || member.Type == MemberType.TopPlate)
						{
							polys = member.GetElevationPolys(true).ToArray(typeof(PolygonN)) as PolygonN[];
							// Pieces are merged the same way as in GetMemberData, and only the
							// first merged outline counts toward the rectangle.
							for (int i = polys.Length - 1; i > 0; i--)
							{
								for (int j = 0; j < i; j++)
								{
									ArrayList union = PolygonN.Union(polys[i], polys[j], true);
									if (union.Count == 1)
									{
										PolygonN poly = GetPolyWithoutUnnecessaryPoints(union[0] as PolygonN);
										polys[j] = poly;
										break;
									}
								}
							}
							PolygonN poly1 = polys[0];
							poly1.MakeClockwiseOrAntiClockwise(true);
							poly1.CalcBounds(out v1x, out v2x, out v1y, out v2y);
							v1x = ConvertUtils.GetInches(_units, v1x);
							v2x = ConvertUtils.GetInches(_units, v2x);
							v2y = ConvertUtils.GetInches(_units, v2y);
							v1y = ConvertUtils.GetInches(_units, v1y);
							pnlObj.CoordXStart = Math.Min(v1x, pnlObj.CoordXStart);
							pnlObj.CoordXStop = Math.Max(v2x, pnlObj.CoordXStop);
							pnlObj.CoordYStart = Math.Min(v1y, pnlObj.CoordYStart);
							pnlObj.CoordYStop = Math.Max(v2y, pnlObj.CoordYStop);
							pnlObj.BaseYStart = pnlObj.CoordYStart;
							pnlObj.BaseYStop = pnlObj.CoordYStop;
						}
					}
				}
			}
			pnlObj.CoordZStart = 0;
			pnlObj.CoordZStop = pnlObj.PanelThickness;
		}

		/// <summary>
		/// Holdbacks are how far the sheets reach past the panel rectangle on each side, in inches.
		/// For example, a panel from X 0 to 120 with sheets from -0.5 to 121 gives a left holdback
		/// of 0.5 and a right of 1, and sheets that stop short give negative values. The method
		/// reads the Coord values set by GetWallReferenceRectangle.
		/// </summary>
		private void GetSheathingOverHang(ref PanelObj pnlObj, IWoodWall wall)
		{
			float sheetLeftEdge = float.MaxValue;
			float sheetRightEdge = float.MinValue;
			float sheetBottomEdge = float.MaxValue;
			float sheetTopEdge = float.MinValue;
			var zones = EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(ISheetZone), false);
			if (zones.Count < 1)
			{
				//If no sheet zone, the overhang equals 0
				pnlObj.LeftEdgeHoldBack = 0;
				pnlObj.RightEdgeHoldBack = 0;
				pnlObj.TopEdgeHoldBack = 0;
				pnlObj.BotEdgeHoldBack = 0;
				return;
			}
			float v1x = 0.0F, v1y = 0.0F, v2x = 0.0F, v2y = 0.0F;
			foreach (ISheetZone zone in zones)
			{
				foreach (ISheetMember sheet in EntityEnumerableUtilities.GetAllEntitiesOfType(zone, typeof(ISheetMember), true))
				{
					PolygonN sheetElevPolygon = sheet.SheetPolygon;
					// Sheet polygons of walls that start at their right end are mirrored before
					// their bounds are taken.
					if (zone.ParentWall.StartsAtRightEnd)
					{
						sheetElevPolygon = zone.ParentWall.MirrorElevation(sheetElevPolygon);
					}
					sheetElevPolygon.MakeClockwiseOrAntiClockwise(true);
					sheetElevPolygon.CalcBounds(out v1x, out v2x, out v1y, out v2y);
					v1x = ConvertUtils.GetInches(_units, v1x);
					v1y = ConvertUtils.GetInches(_units, v1y);
					v2x = ConvertUtils.GetInches(_units, v2x);
					v2y = ConvertUtils.GetInches(_units, v2y);
					sheetLeftEdge = Math.Min(v1x, sheetLeftEdge);
					sheetRightEdge = Math.Max(v2x, sheetRightEdge);
					sheetBottomEdge = Math.Min(v1y, sheetBottomEdge);
					sheetTopEdge = Math.Max(v2y, sheetTopEdge);
				}
			}
			//
			pnlObj.LeftEdgeHoldBack = (float)(pnlObj.CoordXStart - sheetLeftEdge);
			pnlObj.RightEdgeHoldBack = (float)(sheetRightEdge - pnlObj.CoordXStop);
			pnlObj.TopEdgeHoldBack = (float)(sheetTopEdge - pnlObj.CoordYStop);
			pnlObj.BotEdgeHoldBack = (float)(pnlObj.CoordYStart - sheetBottomEdge);
		}

		/// <summary>
		/// Emits assembly group subassemblies first, then classifies each wall component into a
		/// subassembly family by its type. A component with several entities that should become a
		/// subassembly, or a single flat stud junction when the scheme asks for it, is split into
		/// groups of touching members. Groups of two or more become MultiPly subassemblies and lone
		/// members become panel boards. Single-entity components and edge components such as plates
		/// become individual panel boards. An error in one component is logged and the next
		/// component is still processed.
		/// </summary>
		private void GetSubComponentData(ref PanelObj pnlObj, IWoodWall wall, ref int PartIndex)
		{
			BoardObj board = null;
			SubAssemblyObj subObj = null;
			bool isFlatStudJunctionSubcomponent = false;
			// Assembly groups are exported first. The board and subassembly references left behind
			// are replaced at the top of the loop.
			MakeAssemblyGroups(pnlObj, wall, ref PartIndex, ref board, ref subObj);
			foreach (IWoodWallComponent Component in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IWoodWallComponent), false))
			{
				try
				{
					isFlatStudJunctionSubcomponent = false;
					//
					bool AllFlat = false;
					bool MakeSubassembly = true;
					bool IsEdgeSubAssy = false;
					subObj = new SubAssemblyObj();
					subObj.SubAssemblyID = Convert.ToString(Component.ID);
					subObj.SubAssemblyName = Component.EntityName;
					subObj.FamilyMemberName = Component.EntityName;
					subObj.BoardFeet = 0;
					//Set the FamilyMember type here
					WoodWallComponent cType = Component.ComponentTypeName;
					switch (cType)
					{
						case WoodWallComponent.Junction:
							IJunction junction = Component as IJunction;
							MakeSubassembly = true;
							// A junction counts as ladder blocking when it has rungs or flat
							// rungs, or when LADDER appears anywhere in its name, in any case.
							if (junction.Properties.ContainsRungs || junction.Properties.ContainsFlatRungs || Component.EntityName.ToUpper().Contains("LADDER"))
							{
								subObj.FamilyMember = (int)SubAssemblyObj.MemberType.LadderBlk;
							}
							else
							{
								subObj.FamilyMember = (int)SubAssemblyObj.MemberType.DoublePly;
								// The flat stud junction case needs the scheme option, exactly one
								// internal entity, and that entity being a FlatStud member.
								if (_scheme.BuildFlatStudJunctionsAsSubcomponent && Component.InternalEntities.Count == 1)
								{
									IJunction odd = Component as IJunction;
									if (odd != null)
									{
										var w = Component.InternalEntities[0] as IWoodWallMember;
										isFlatStudJunctionSubcomponent = w != null && w.Type == MemberType.FlatStud;
									}									
								}								
							}
							break;
						// Opening components keep MakeSubassembly true, so besides the rough
						// opening boards added here their members are also grouped below.
						case WoodWallComponent.Opening:
							IOpeningAssembly assembly = Component as IOpeningAssembly;
							if (assembly != null)
							{
								GetRoughOpeningData(ref subObj, wall, assembly.ContainedRoughOpening, ref PartIndex);
							}
							else
							{
								foreach (IRoughOpening ro in (Component as CustomComponent).ContainedRoughOpenings)
								{
									GetRoughOpeningData(ref subObj, wall, ro, ref PartIndex);
								}
							}
							subObj.FamilyMember = (int)SubAssemblyObj.MemberType.KingTrimSet;
							break;
						case WoodWallComponent.Subassembly:
							MakeSubassembly = true;
							Subassembly s = Component as Subassembly;
							if (s.Template.Properties.IsOpening && s.ContainedRoughOpenings.Count > 0)
							{
								subObj.FamilyMember = (int)SubAssemblyObj.MemberType.KingTrimSet;
								foreach (IRoughOpening ro in s.ContainedRoughOpenings)
								{
									GetRoughOpeningData(ref subObj, wall, ro, ref PartIndex);
								}
								break;
							}
							else
							{
								subObj.FamilyMember = (int)SubAssemblyObj.MemberType.DoublePly;
								//
								if (Component.InternalEntities.Count > 1)
								{
									// Now checking to see if the piece will be just a unique portion of the stack and not a quantity
									float len = -1;
									// Several members become MultiPly only when every one of them
									// is laid flat and all share the first member's length. For
									// example, two flat pieces of 92.625 qualify, while lengths
									// 92.625 and 90 do not.
									AllFlat = true;
									foreach (IWoodWallMember mbr in EntityEnumerableUtilities.GetAllEntitiesOfType(Component, typeof(IWoodWallMember), true))
									{
										AllFlat = AllFlat && mbr.MaterialListEntry.orientation == MemberOrientation.Flat;
										if (len == -1)
										{
											len = mbr.MaterialListEntry.length;
										}
										else
										{
											AllFlat = AllFlat && len.Equals(mbr.MaterialListEntry.length);
										}
									}
									if (AllFlat)
									{
										subObj.FamilyMember = (int)SubAssemblyObj.MemberType.MultiPly;
									}
								}
								//
							}
							break;
						case WoodWallComponent.EndStud:
						case WoodWallComponent.StartStud:
						case WoodWallComponent.Flooring:
							subObj.FamilyMember = (int)SubAssemblyObj.MemberType.DoublePly;
							break;
						case WoodWallComponent.RemovableHeader:
							subObj.FamilyMember = (int)SubAssemblyObj.MemberType.Header;
							break;
						case WoodWallComponent.CommonStuds:
							MakeSubassembly = false;
							// Common studs become individual edge boards only when they are single
							// ply. Multi-ply common studs are left to GetMultiPlyCommonStudsData.
							IsEdgeSubAssy = (wall.CommonStudsComponent.Properties.StudPly == 1);
							break;
						case WoodWallComponent.SheathingNailers:
						case WoodWallComponent.TempSheathingNailer:
							IsEdgeSubAssy = false;
							MakeSubassembly = false;
							break;
						case WoodWallComponent.BottomPlate:
						case WoodWallComponent.TopPlate:
							IsEdgeSubAssy = true;
							MakeSubassembly = false;
							break;
						default:
							IsEdgeSubAssy = true;
							MakeSubassembly = false;
							break;
					}

                    // subObj collects the ungrouped members that are not panel-style. It is added
                    // to the panel only when it holds more than one board or is a flat stud
                    // junction.
                    if (isFlatStudJunctionSubcomponent || (Component.InternalEntities.Count > 1 && MakeSubassembly))
					{
						List<List<IWoodWallMember>> itemGroups = new List<List<IWoodWallMember>>();
						List<IWoodWallMember> ungroupedItems = new List<IWoodWallMember>();

						// Only members shown in the wall's cut list take part in grouping.
						var entities = wall.GetAllEntitiesInCutlistOfType(Component.Entities, true, typeof(IWoodWallMember));
						MakeItemGroups(entities, wall.AssemblyGroups, isFlatStudJunctionSubcomponent, out itemGroups, out ungroupedItems);

						foreach (var group in itemGroups)
						{
							if (group.Count() > 1)
							{
								SubAssemblyObj assemblyObj = new SubAssemblyObj();
								assemblyObj.SubAssemblyID = Convert.ToString(Component.ID);
								assemblyObj.SubAssemblyName = Component.EntityName;
								assemblyObj.FamilyMemberName = Component.EntityTypeName;
								assemblyObj.FamilyMember = (int)SubAssemblyObj.MemberType.MultiPly;
								assemblyObj.BoardFeet = 0;
								foreach (IWoodWallMember member in group)
								{
									board = new BoardObj();
									GetMemberData(ref board, member, wall, ref PartIndex);
									board.Holes = GetHolesObstructionFromMembers(member);
									board.PartID = Convert.ToString(member.ID);
                                    // A temporary sheathing nailer is kept only when
                                    // SetTemporaryNailerConfiguration has set AddTemporarySpacing.
                                    // Every other member type passes this test.
                                    SetTemporaryNailerConfiguration(board, member, pnlObj);
									if (board.AddTemporarySpacing || member.Type != MemberType.TemporarySheathingNailer)
									{
										if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
										{
											if (!_scheme.ExcludedMemberTypes.Contains(member.Type.ToString()))
											{
												// Members with the Panel production style go
												// directly onto the panel even inside a group. All
												// other members go to the group's subassembly.
												if (member.Properties.ProductionStyle == WallMemberProductionStyle.Panel)
												{
													pnlObj.BoardFeet += board.BoardFeet;
													pnlObj.Boards.Add(board);
												}
												else
												{
													assemblyObj.BoardFeet += board.BoardFeet;
													assemblyObj.Boards.Add(board);
												}
											}
										}
									}
								}
								assemblyObj.SetBoundingCoordinates();
								pnlObj.SubAssemblies.Add(assemblyObj);
							}
							else
							{
								// For single-member groups, GetMemberData runs only after the
								// nailer test, so a skipped nailer is never measured.
								foreach (IWoodWallMember item in group)
								{
									board = new BoardObj();
									board.PartID = Convert.ToString(item.ID);
                                    SetTemporaryNailerConfiguration(board, item, pnlObj);
									if (board.AddTemporarySpacing || item.Type != MemberType.TemporarySheathingNailer)
									{
										GetMemberData(ref board, item, wall, ref PartIndex);
										board.Holes = GetHolesObstructionFromMembers(item);
										if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
										{
											if (!_scheme.ExcludedMemberTypes.Contains(item.Type.ToString()))
											{
												pnlObj.BoardFeet += board.BoardFeet;
												pnlObj.Boards.Add(board);
											}
										}
									}
								}
							}
						}

						foreach (IWoodWallMember member in ungroupedItems)
						{
							board = new BoardObj();
							GetMemberData(ref board, member, wall, ref PartIndex);
							board.Holes = GetHolesObstructionFromMembers(member);
							board.PartID = Convert.ToString(member.ID);
                            SetTemporaryNailerConfiguration(board, member, pnlObj);
							if (board.AddTemporarySpacing || member.Type != MemberType.TemporarySheathingNailer)
							{
								// Opening-related members record their left X on the panel's
								// location lists: headers as jacks, filler cripples, header
								// cripples, sill cripples and king studs. Plate extensions,
								// nailers and rim boards record nothing.
								switch (member.Type)
								{
									case MemberType.Header:
									case MemberType.RemovableHeader:
									case MemberType.CompositeHeader:
										pnlObj.JackLocations.Add(board.CoordXStart);
										break;
									case MemberType.Cripple:
										pnlObj.fillerCrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.HeaderCripple:
										pnlObj.headerCrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.SillCripple:
										pnlObj.CrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.KingStud:
										pnlObj.kingStudsLocations.Add(board.CoordXStart);
										break;
									case MemberType.PlateExtension:
										
										break;
									case MemberType.Nailer:
										
										break;
									case MemberType.RimBoard:
										
										break;
								}
								if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
								{
									if (!_scheme.ExcludedMemberTypes.Contains(member.Type.ToString()))
									{
										if (member.Properties.ProductionStyle == WallMemberProductionStyle.Panel)
										{
											pnlObj.BoardFeet += board.BoardFeet;
											pnlObj.Boards.Add(board);
										}
										else
										{
											subObj.BoardFeet += board.BoardFeet;
											subObj.Boards.Add(board);
										}
									}
								}
							}
						}
						// Ungrouped non-panel boards form a subassembly only when there are at
						// least two of them. A single such board is dropped with subObj.
						if (subObj.Boards.Count > 1 || isFlatStudJunctionSubcomponent)
						{
							subObj.SetBoundingCoordinates();
							pnlObj.SubAssemblies.Add(subObj);
						}
					}
					else if (Component.InternalEntities.Count == 1 || IsEdgeSubAssy)
					{
						// Loose members are skipped, and so are non-plate members already in an
						// assembly group, because MakeAssemblyGroups has exported those.
						foreach (IWoodWallMember member in wall.GetAllEntitiesInCutlistOfType(Component.Entities, true, typeof(IWoodWallMember)))
						{
							if (member.IsLooseMember)
							{
								continue;
							}
							if (member.Type != MemberType.BottomPlate && member.Type != MemberType.TopPlate &&
								ObjectsHelpers.IsMemberInAssemblyGroups(wall.AssemblyGroups, member.ID))
							{
								continue; // this is done to prevent double up, members have their own subassembly already
							}
							//
							board = new BoardObj();
							GetMemberData(ref board, member as IWoodWallMember, wall, ref PartIndex);
							board.Holes = GetHolesObstructionFromMembers(member);							
							board.PartID = Convert.ToString(member.ID);
                            SetTemporaryNailerConfiguration(board, member, pnlObj);
							if (board.AddTemporarySpacing || member.Type != MemberType.TemporarySheathingNailer)
							{
								switch (member.Type)
								{
									case MemberType.KingStud:
										pnlObj.kingStudsLocations.Add(board.CoordXStart);
										// On this path king studs are also given the KingPosts
										// family code after their location is recorded.
										board.FamilyMember = (int)BoardObj.MemberType.KingPosts;
										break;
									case MemberType.Header:
									case MemberType.RemovableHeader:
									case MemberType.CompositeHeader:
										pnlObj.JackLocations.Add(board.CoordXStart);
										break;
									case MemberType.Cripple:
										pnlObj.fillerCrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.HeaderCripple:
										pnlObj.headerCrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.SillCripple:
										pnlObj.CrippleLocations.Add(board.CoordXStart);
										break;
									case MemberType.PlateExtension:
										
										break;
									case MemberType.Nailer:
										
										break;
									case MemberType.RimBoard:
										
										break;
								}
								if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
								{
									if (!_scheme.ExcludedMemberTypes.Contains(member.Type.ToString()))
									{
										pnlObj.BoardFeet += board.BoardFeet;
										pnlObj.Boards.Add(board);
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					LogException(ex, "CreateJobObj- Wall Panel", "Wall", "", pnlObj.PanelLabel);
				}
			}
		}

		/// <summary>
		/// Creates one subassembly per wall assembly group, with a new GUID as its ID and a name
		/// built from the group ID, for example AssemblyGroup-3. Plates in the group are left out
		/// and panel-style members go onto the panel. The remaining members fill the subassembly,
		/// which is added only when it holds more than one board. The last board and subassembly
		/// built are left in the ref arguments.
		/// </summary>
		private void MakeAssemblyGroups(PanelObj pnlObj, IWoodWall wall, ref int PartIndex, ref BoardObj board, ref SubAssemblyObj subassembly)
		{
			foreach (IAssemblyGroup group in wall.AssemblyGroups)
			{
				subassembly = new SubAssemblyObj
				{
					SubAssemblyID = Guid.NewGuid().ToString(),
					SubAssemblyName = $"AssemblyGroup-{group.GroupID}",
					FamilyMemberName = "AssemblyGroup",
					BoardFeet = 0,
					FamilyMember = (int)SubAssemblyObj.MemberType.AssemblyGroup
				};
				//
				foreach (IWoodWallMember member in group.Members)
				{
					if (member.Type == MemberType.BottomPlate || member.Type == MemberType.TopPlate)
					{
						continue;
					}
					board = new BoardObj();
                    SetTemporaryNailerConfiguration(board, member, pnlObj);
					// The nailer test runs before GetMemberData, so a rejected nailer is never
					// measured.
					if (board.AddTemporarySpacing || member.Type != MemberType.TemporarySheathingNailer)
					{
						GetMemberData(ref board, member, wall, ref PartIndex);
						board.Holes = GetHolesObstructionFromMembers(member);
						board.PartID = Convert.ToString(member.ID);
						if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
						{
							if (!_scheme.ExcludedMemberTypes.Contains(member.Type.ToString()))
							{
								if (member.Properties.ProductionStyle == WallMemberProductionStyle.Panel)
								{
									pnlObj.BoardFeet += board.BoardFeet;
									pnlObj.Boards.Add(board);
								}
								else
								{
									subassembly.BoardFeet += board.BoardFeet;
									subassembly.Boards.Add(board);
								}
							}
						}
					}
				}
				//
				if (subassembly.Boards.Count > 1)
				{
					subassembly.SetBoundingCoordinates();
					pnlObj.SubAssemblies.Add(subassembly);
				}
			}
		}

        /// <summary>
        /// Different treatment for opening temporary nailer
        /// </summary>
        /// <param name="board"></param>
        /// <param name="member"></param>
        /// <param name="panel"></param>
        private void SetTemporaryNailerConfiguration(BoardObj board, IWoodWallMember member, PanelObj panel)
        {
            // Only temporary sheathing nailers whose parent is an opening assembly get
            // AddTemporarySpacing assigned. For every other member the board's flag is left
            // untouched.
            if (member.ParentComponent is IOpeningAssembly && member.Type == MemberType.TemporarySheathingNailer)
            {
                board.AddTemporarySpacing = IsTemporarySheetingNailerIncludedInSubassy(member.ParentComponent as OpeningAssembly, panel);
                return;
            }
        }

        private bool IsTemporarySheetingNailerIncludedInSubassy(OpeningAssembly openingAssembly, PanelObj panel)
        {
            var returnVal = false;

            // Returns false when the wall properties are not WoodWallProperties. Otherwise it
            // first stores the zone's temporary nailer spacing, in inches, on the panel as a side
            // effect.
            if ((openingAssembly.ParentWall.WallProperties as WoodWallProperties) is not WoodWallProperties wallProperties)
            {
                return returnVal;
            }

            var zoneProps = wallProperties.SheathingProps.SheetZoneProps;
            panel.TemporarySheathingNailerSpacing = ConvertUtils.GetInches(_units, zoneProps.TemporarySheathingNailerSpacing);

            // With framed openings or framed temporary nailers, the opening decides. Its rough
            // opening must exist, sheet through, not be routed, and have a temporary nailer that
            // is included in the subassembly. Otherwise all three zone settings must be Rout.
            if (zoneProps.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Framing ||
                zoneProps.TemporarySheetingNailer == SheetZoneProperties.SheetOpeningsType.Framing)
            {
                returnVal = openingAssembly.ContainedRoughOpening is not null &&
                    (openingAssembly.ContainedRoughOpening.Properties.SheetThroughOpening && !openingAssembly.ContainedRoughOpening.Properties.RoutOpening && 
                    openingAssembly.ContainedRoughOpening.Properties.TemporarySheetingNailer &&
                    openingAssembly.ContainedRoughOpening.Properties.TemporarySheetingNailerIncludeInSubassy);
            }
            else
            {
                returnVal = zoneProps.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Rout &&
                    zoneProps.TemporarySheetingNailer == SheetZoneProperties.SheetOpeningsType.Rout &&
                    zoneProps.TemporarySheetingNailerIncludeInSubassy == SheetZoneProperties.SheetOpeningsType.Rout;
            }
            //
            return returnVal;
        }

		/// <summary>
		/// Sorts members by the left edge of their first elevation polygon, in ascending order. If
		/// the first member after that sort is a sill or a ledger, the whole list is sorted again
		/// in descending order. Every entity must be an IWoodWallMember with at least one elevation
		/// polygon.
		/// </summary>
		private void SortForItemGroups(EntityCollection entities)
		{
			entities.Sort(
                    new Comparison<IEntity>((m1, m2) =>
					{						
						PolygonN poly1 = ((PolygonN[])((m1 as IWoodWallMember).GetElevationPolys(true).ToArray(typeof(PolygonN))))[0];
						PolygonN poly2 = ((PolygonN[])((m2 as IWoodWallMember).GetElevationPolys(true).ToArray(typeof(PolygonN))))[0];
						//
						var i = poly1.Left().CompareTo(poly2.Left());                        
						return i;
					})
                );
			// reverse the sorting of horiz items
			IWoodWallMember test1 = entities[0] as IWoodWallMember;
			if (test1.Type == MemberType.Sill || test1.Type == MemberType.Ledger)
            {
				entities.Sort(
						new Comparison<IEntity>((m1, m2) =>
						{
							PolygonN poly1 = ((PolygonN[])((m1 as IWoodWallMember).GetElevationPolys(true).ToArray(typeof(PolygonN))))[0];
							PolygonN poly2 = ((PolygonN[])((m2 as IWoodWallMember).GetElevationPolys(true).ToArray(typeof(PolygonN))))[0];
							//
							var i = -(poly1.Left().CompareTo(poly2.Left()));
							return i;
						})
					);
			}
		}

		/// <summary>
		/// After sorting, either every member goes to ungroupedItems, or members are clustered into
		/// groups whose elevation outlines touch. Members are left ungrouped when there is any
		/// horizontal member, a junction member that is not a stud while junction subcomponents are
		/// on, a beam pocket member while beam pocket subcomponents are on, or the flat stud
		/// junction case. Loose members and members in assembly groups go into neither list. Empty
		/// input returns two empty lists.
		/// </summary>
		private void MakeItemGroups(EntityCollection entities, List<IAssemblyGroup> assemblyGroups, bool flatJunctionException, out List<List<IWoodWallMember>> studGroups, out List<IWoodWallMember> ungroupedItems)
        {
            studGroups = new List<List<IWoodWallMember>>();
			ungroupedItems = new List<IWoodWallMember>();
			//
			if (!entities.Any())
            {
				return;
            }
			// 1) Cluster the entity members and organize              
			SortForItemGroups(entities);
			// 2) Evaluate for the presence of a vertical or regular item
			bool isUngrouped = HasHorizMember(entities) || IsJunctionWithNonStudMember(entities) || HasBeamPocketMember(entities);
			if (flatJunctionException)
				isUngrouped = true;
			// 3) Make studGroups here
			foreach (IWoodWallMember mbr in entities)
			{
				if (mbr != null && !mbr.IsLooseMember && !ObjectsHelpers.IsMemberInAssemblyGroups(assemblyGroups, mbr.ID))
				{
					// don't include loose members
					if (isUngrouped == true)
					{                        
						ungroupedItems.Add(mbr);
					}
					else if ((mbr.Type == MemberType.Stud || mbr.Type == MemberType.KingStud) && IsFound(studGroups, mbr) == true)
					{
						// A stud or king stud already in a group is skipped. Members of other
						// types always go through MakeSpecialGroups.
						continue;
					}
					else
					{
						MakeSpecialGroups(studGroups, mbr);
					}
				}
			}
        }	
        
		/// <summary>
		/// True when any group holds a member with the same ID. Every group is scanned, without
		/// stopping at the first match.
		/// </summary>
		private static bool IsFound(List<List<IWoodWallMember>> studGroups, IWoodWallMember mbr)
		{
			bool isAlreadyMade = false;
			foreach (List<IWoodWallMember> list in studGroups)
			{
				foreach (IWoodWallMember stud in list)
				{
					if (mbr.ID == stud.ID)
					{
						isAlreadyMade = true;
					}
				}
			}
			return isAlreadyMade;
		}

		/// <summary>
		/// Adds mbr to the first group holding a member whose first elevation outline touches
		/// mbr's, otherwise starts a new group. Groups are never merged, so membership depends on
		/// order. Studs A, B and C standing side by side and sorted left to right form one group,
		/// while A and C alone form two.
		/// </summary>
		private static void MakeSpecialGroups(List<List<IWoodWallMember>> studGroups, IWoodWallMember mbr)
        {
			bool foundGroup = false;
			foreach (List<IWoodWallMember> list in studGroups)
			{
				foreach (IWoodWallMember stud in list)
				{
					if (mbr.ID != stud.ID)
					{
						PolygonN[] elevPolyListMbr = mbr.GetElevationPolys(true).ToArray(typeof(PolygonN)) as PolygonN[];
						elevPolyListMbr[0].MakeClockwiseOrAntiClockwise(true);

						PolygonN[] elevPolyListStud = stud.GetElevationPolys(true).ToArray(typeof(PolygonN)) as PolygonN[];
						elevPolyListStud[0].MakeClockwiseOrAntiClockwise(true);

						if (WallUtils.PolygonTouch(elevPolyListMbr[0], elevPolyListStud[0]))
						{
							foundGroup = true;
							list.Add(mbr);
							break;
						}
					}
				}
				if (foundGroup)
                {
					break;
                }
			}
			if (foundGroup == false)
			{
				List<IWoodWallMember> mbrList = new List<IWoodWallMember>();
				mbrList.Add(mbr);
				studGroups.Add(mbrList);
			}
		}
        
        /// <summary>
        /// Always false while the scheme's junction subcomponent option is off. Otherwise true as
        /// soon as any member whose parent is a junction is not a plain Stud.
        /// </summary>
        private bool IsJunctionWithNonStudMember(IEnumerable<IEntity> entities)
        {
			if (!(_scheme.BuildJunctionsAsSubcomponent))
            {
				return false;
            }
			bool returnVal = false;
			foreach (IWoodWallMember mbr in entities)
			{
				if (mbr.ParentComponent is IJunction)
				{
					if (mbr.Type != MemberType.Stud)
					{
						returnVal = true;
						break;
					}
				}				
			}
			return returnVal;
		}
		/// <summary>
		/// False while beam pocket subcomponents are off. Otherwise true when any member's parent
		/// component is a BeamPocket.
		/// </summary>
		private bool HasBeamPocketMember(IEnumerable<IEntity> entities)
		{
			if (!(_scheme.BuildBeampocketsAsSubcomponent))
			{
				return false;
			}
			bool returnVal = false;
			foreach (IWoodWallMember mbr in entities)
			{
				if (mbr.ParentComponent is BeamPocket)
				{
					returnVal = true;
					break;
				}
			}
			return returnVal;
		}
		/// <summary>
		/// True when any entity is a wall member that is not vertical. Entities that are not wall
		/// members are ignored.
		/// </summary>
		private bool HasHorizMember(IEnumerable<IEntity> entities)
        {
			bool returnVal = false;
			foreach (var mbr in entities)
			{
				if (mbr is IWoodWallMember wallMember && !wallMember.IsVertical)
				{
					returnVal = true;
					break;
				}
			}
			return returnVal;
        }         
        
		/// <summary>
		/// For common stud components with a ply count other than 1, groups touching studs. A group
		/// of two or more becomes a MultiPly subassembly, switched to DoublePly when any exported
		/// board has PartOrientation 1, and lone studs become panel boards. Only members shown in
		/// the cut list are exported, and an error in one component is logged before the next is
		/// processed.
		/// </summary>
		private void GetMultiPlyCommonStudsData(ref PanelObj pnlObj, IWoodWall wall, ref int PartIndex)
		{
			foreach (IWoodWallComponent Component in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IWoodWallComponent), false))
			{
				try
				{
					if (Component.ComponentTypeName == WoodWallComponent.CommonStuds && wall.CommonStudsComponent.Properties.StudPly != 1)
					{
						List<List<IWoodWallMember>> itemGroups = new List<List<IWoodWallMember>>();
						foreach (IWoodWallMember mbr in EntityEnumerableUtilities.GetAllEntitiesOfType(Component, typeof(IWoodWallMember), true))
						{
							if (IsFound(itemGroups, mbr) == false)
							{
								MakeSpecialGroups(itemGroups, mbr);
							}
						}
						foreach (List<IWoodWallMember> group in itemGroups)
						{
							if (group.Count() > 1)
							{
								SubAssemblyObj assemblyObj = new SubAssemblyObj();
								assemblyObj.SubAssemblyID = Convert.ToString(Component.ID);
								assemblyObj.SubAssemblyName = Component.EntityName;
								assemblyObj.FamilyMemberName = Component.EntityTypeName;
								assemblyObj.FamilyMember = (int)SubAssemblyObj.MemberType.MultiPly;
								assemblyObj.BoardFeet = 0;
								float xStart = 999.0f;
								float xEnd = 0.0f;
								foreach (IWoodWallMember mbr in group)
								{
									if (wall.IsDisplayedInCutlist(mbr))
									{
										BoardObj board = new BoardObj();
										//
										if (ConvertUtils.GetInches(_units, mbr.SmallestX) < xStart)
										{
											xStart = ConvertUtils.GetInches(_units, mbr.SmallestX);
										}
										if (ConvertUtils.GetInches(_units, mbr.GreatestX) > xEnd)
										{
											xEnd = ConvertUtils.GetInches(_units, mbr.GreatestX);
										}
										//
										GetMemberData(ref board, mbr, wall, ref PartIndex);
										board.Holes = GetHolesObstructionFromMembers(mbr);
										if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
										{
											assemblyObj.BoardFeet += board.BoardFeet;
											assemblyObj.Boards.Add(board);
											if (board.PartOrientation == 1)
											{
												assemblyObj.FamilyMember = (int)SubAssemblyObj.MemberType.DoublePly;
											}
										}
									}
								}
								assemblyObj.SetBoundingCoordinates();
								pnlObj.SubAssemblies.Add(assemblyObj);
							}
							else
							{
								foreach (IWoodWallMember item in group)
								{
									if (wall.IsDisplayedInCutlist(item))
									{
										BoardObj board = new BoardObj();
										GetMemberData(ref board, item, wall, ref PartIndex);
										board.Holes = GetHolesObstructionFromMembers(item);
										if (CheckBoardHasNoZeroDimension(board, pnlObj.PanelLabel))
										{
											pnlObj.Boards.Add(board);
										}
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					LogException(ex, "CreateJobObj- Wall Panel", "Wall", "", pnlObj.PanelLabel);
				}
			}
		}

		/// <summary>
		/// For each junction connection, adds a board labelled with the other wall's name. In the
		/// bottom view it is a rectangle from the connection's start to its end along the wall, one
		/// wall thickness deep; in the elevation view it lies flat at Y 0. On walls that start at
		/// their right end, both ends are mirrored and swapped.
		/// </summary>
		private void GetJunctionWallData(ref PanelObj pnlObj, IWoodWall wall, ref int PartIndex)
		{
			LineSeg wallSegment = (wall as CommonWall).SideSegment(wall.PrimarySide);
			foreach (IJunction junction in EntityEnumerableUtilities.GetAllEntitiesOfType(wall, typeof(IJunction), true))
			{
				foreach (JunctionConnectionObject m in junction.ConnectionObjects)
				{
					BoardObj board = new BoardObj();
					board.FamilyMember = (int)BoardObj.MemberType.AssemblyGroup;
					board.FamilyMemberName = "AttachedWall";
					board.BoardFeet = 0;
					//
					FPoint[] Points = new FPoint[4];
					float SWidth = wall.Thickness;
					// The connected wall is whichever side of the connection is not this wall.
					IWall otherw = (IWall)(m.Supporter == wall ? m.Supported : m.Supporter);
					string junctionWallName = otherw.EntityName;
					float secondH = otherw.Thickness;
					//
					board.PartLabel = junctionWallName;
					float Start = m.Start;
					float End = m.End;
					if (junction.ParentWall.StartsAtRightEnd)
					{						
						End = junction.ParentWall.MirrorElevation(m.Start);
						Start = junction.ParentWall.MirrorElevation(m.End);
					}
					// The rectangle runs from 0 down to minus the wall thickness and is shifted
					// down by one more thickness when exported. For a 5.5 inch wall the bottom
					// view spans Y from -5.5 to -11.
					Points[0] = new FPoint(End, 0);
					Points[1] = new FPoint(Start, 0);
					Points[2] = new FPoint(Start, -SWidth);
					Points[3] = new FPoint(End, -SWidth);
					for (int i = 0; i < Points.Length; i++)
					{
						if (wall.PrimarySide == WallPrimarySide.RightSide)
						{
							board.BottomView.Add(new PointObj(ConvertUtils.GetInches(_units, Points[i].X), ConvertUtils.GetInches(_units, Points[i].Y - wall.Thickness)));
						}
						else
						{
							board.BottomView.Add(new PointObj(ConvertUtils.GetInches(_units, Points[i].X), ConvertUtils.GetInches(_units, Points[i].Y - wall.Thickness)));
						}
						board.ElevationView.Add(new PointObj(ConvertUtils.GetInches(_units, Points[i].X), 0));
					}
					pnlObj.Junctions.Add(board);
				}
			}
		}               

        /// <summary>
        /// Maps member types to export family codes, with several types sharing a code. Stud,
        /// FlatStud and CStud all map to KingPosts, KingStud has its own KingStud code, and any
        /// type not listed maps to None.
        /// </summary>
        public int getFutCode(IWoodWallMember iwm)
        {
            int ret = 0;
			switch (iwm.Type)
			{
				case MemberType.Undefined:
					ret = (int)BoardObj.MemberType.Undefined;
					break;
				case MemberType.AnchorStud:
				case MemberType.IncomingStud:
					ret = (int)BoardObj.MemberType.Stud;
					break;
				case MemberType.Sill:
				case MemberType.SubSill:
					ret = (int)BoardObj.MemberType.Sill;
					break;
				case MemberType.Nailer:
					ret = (int)BoardObj.MemberType.Nailer;
					break;
				case MemberType.Stud:
				case MemberType.FlatStud:
				case MemberType.CStud:
					ret = (int)BoardObj.MemberType.KingPosts;
					break;
				case MemberType.TrimmerBlock:
				case MemberType.KingTrimmerBlock:
					ret = (int)BoardObj.MemberType.TrimBlk;
					break;
				case MemberType.Trimmer:
					ret = (int)BoardObj.MemberType.Trimmer;
					break;
				case MemberType.KingMullion:
					ret = (int)BoardObj.MemberType.KingMullion;
					break;
				case MemberType.MullionJack:
					ret = (int)BoardObj.MemberType.MullionJack;
					break;
				case MemberType.ButtFurring:
					ret = (int)BoardObj.MemberType.ButtFurring;
					break;
				case MemberType.Furring:
					ret = (int)BoardObj.MemberType.Furring;
					break;
				case MemberType.PlateExtension:
					ret = (int)BoardObj.MemberType.PlateExtension;
					break;
				case MemberType.RimBoard:
					ret = (int)BoardObj.MemberType.RimBoard;
					break;
				case MemberType.Fascia:
					ret = (int)BoardObj.MemberType.Fascia;
					break;
				case MemberType.HeaderCripple:
					ret = (int)BoardObj.MemberType.LowerHeaderCripple;
					break;
				case MemberType.SillCripple:
					ret = (int)BoardObj.MemberType.UpperHeaderCripple;
					break;
				case MemberType.BottomPlate:
					ret = (int)BoardObj.MemberType.BottomPlate;
					break;
				case MemberType.TopPlate:
					ret = (int)BoardObj.MemberType.TopPlate;
					break;
				case MemberType.DoubleTopPlate:
					ret = (int)BoardObj.MemberType.DoubleTopPlate;
					break;
				case MemberType.Sheathing:
					ret = (int)BoardObj.MemberType.Sheathing;
					break;
				case MemberType.Lintel:
					ret = (int)BoardObj.MemberType.Lintel;
					break;
				case MemberType.JoistHanger:
					ret = (int)BoardObj.MemberType.JoistHanger;
					break;
				case MemberType.Backing:
				case MemberType.ScrewBackingPlate:
				case MemberType.BackingPlate:
					ret = (int)BoardObj.MemberType.Backup;
					break;
				case MemberType.KingStud:	
					ret = (int)BoardObj.MemberType.KingStud;
					break;
				case MemberType.Header:
				case MemberType.RemovableHeader:
				case MemberType.CompositeHeader:
					ret = (int)BoardObj.MemberType.Header;
					break;
				case MemberType.Block:
					ret = (int)BoardObj.MemberType.Blocking;
					break;
				case MemberType.Brace:
				case MemberType.CrossBrace:
					ret = (int)BoardObj.MemberType.Brace;
					break;
				case MemberType.Cripple:
					ret = (int)BoardObj.MemberType.Cripple;
					break;
				case MemberType.Ridge:
				case MemberType.Seat:
				case MemberType.Ledger:
					ret = (int)BoardObj.MemberType.Ridge;
					break;
				case MemberType.Filler:
				case MemberType.RoReinMB:
				case MemberType.RoReinIS:
					ret = (int)BoardObj.MemberType.Filler;
					break;
				case MemberType.Stiffener:
				case MemberType.StiffenerOrShortJack:
					ret = (int)BoardObj.MemberType.Stiffener;
					break;
				case MemberType.DeflectionBrace:
					ret = (int)BoardObj.MemberType.DeflectionBrace;
					break;
				case MemberType.FastProp:
					ret = (int)BoardObj.MemberType.FastProp;
					break;
				case MemberType.RoughOpening:
					ret = (int)BoardObj.MemberType.None;
					break;
				default:
					ret = (int)BoardObj.MemberType.None;
					break;
			}
			return ret;
		}

		public void GetRoughOpeningData(ref SubAssemblyObj openingObj, IWoodWall wall, IRoughOpening ro, ref int PartIndex)
		{
			CommonWall theWall = wall as CommonWall;
			theWall.SideSegment(wall.PrimarySide);
			BoardObj board = new BoardObj();
			Polygon4 data = ro.CalcOpeningElevProjExtents(true, theWall);
			board.PartLabel = ro.EntityName;
			// A family code of -1 matches no BoardObj family, while OCMFamilyMember still
			// identifies the board as a rough opening.
			board.FamilyMember = -1;
			board.OCMFamilyMember = (int)MemberType.RoughOpening;
			board.FamilyMemberName = "RoughOpening";
			board.MaterialCode = ro.EntityName;
			//
			float MinCoordX = float.MaxValue;
			float MinCoordY = float.MaxValue;
			float MinCoordZ = 0;
			float MaxCoordX = float.MinValue;
			float MaxCoordY = float.MinValue;
			float MaxCoordZ = 0;
			//
			for (int i = 0; i < 4; i++)
			{
				// The four corners come from the opening's projected elevation extents. The bottom
				// view keeps only their X, at Y 0, and the Z extent is zero.
				board.ElevationView.Add(new PointObj(ConvertUtils.GetInches(_units, data[i].X), ConvertUtils.GetInches(_units, data[i].Y)));
				board.BottomView.Add(new PointObj(ConvertUtils.GetInches(_units, data[i].X), 0));
				// Load Bounding box
				MinCoordX = Math.Min(MinCoordX, data[i].X);
				MaxCoordX = Math.Max(MaxCoordX, data[i].X);
				MinCoordY = Math.Min(MinCoordY, data[i].Y);
				MaxCoordY = Math.Max(MaxCoordY, data[i].Y);
			}
			// converting to label's native values
			board.CoordXStart = ConvertUtils.GetInches(_units, MinCoordX);
			board.CoordYStart = ConvertUtils.GetInches(_units, MinCoordY);
			board.CoordZStart = ConvertUtils.GetInches(_units, MinCoordZ);
			board.CoordXStop = ConvertUtils.GetInches(_units, MaxCoordX);
			board.CoordYStop = ConvertUtils.GetInches(_units, MaxCoordY);
			board.CoordZStop = ConvertUtils.GetInches(_units, MaxCoordZ);
			// Length and width are converted to inches, like the Coord fields. The opening's Z
			// extent is always 0.
			board.ActualLength = ConvertUtils.GetInches(_units, MaxCoordY - MinCoordY);
			board.ActualWidth = ConvertUtils.GetInches(_units, MaxCoordX - MinCoordX);
			openingObj.Boards.Add(board);
		}

		/// <summary>
		/// Orders the pair so that Thick is not greater than Width, and leaves equal values as they
		/// are.
		/// </summary>
		public void SwapWidthAndThickNess(ref float Thick, ref float Width)
		{
			float Temp = Thick;
			if (Thick > Width)
			{
				Thick = Width;
				Width = Temp;
			}
		}

		/// <summary>
		/// Removes duplicate points first and then collinear points, both within distanceTolerance.
		/// </summary>
		private static PolygonN GetPolyWithoutUnnecessaryPoints(PolygonN poly)
        {
			return poly.RemovedDuplicatePoints(distanceTolerance).RemoveCollinearPoints(distanceTolerance);
        }

		/// <summary>
		/// Lists the distinct production heights of the selected walls, keyed by display string, so
		/// heights that display the same collapse into one entry. Each value holds the height in
		/// inches and a count of 0, and walls without a usable bottom or top plate contribute a
		/// height of 0. Errors are shown in a message box and the partial list is returned.
		/// </summary>
		public Dictionary<string, Tuple<float, int>> CollectJobPanelHeightList(IJob job)
		{
			Dictionary<string, Tuple<float, int>> heightList = new Dictionary<string, Tuple<float, int>>();
			
			try
			{
				foreach (IWoodWall wall in GetAllSelectedWallsFromJob(job))
				{
					var productionHeight = GetPanelProductionHeight(wall, distanceTolerance);
					var convertedHeight = ConvertUtils.GetInches(_units, productionHeight);
					// The display string is built from the internal height, so the key follows the
					// user's display units while the stored value is in inches.
					var heightDisplayValue = _units.InternalToDisplayString(productionHeight, Units.Type.Distance, true);
					if (!heightList.ContainsKey(heightDisplayValue))
					{						
						heightList.Add(heightDisplayValue, new Tuple<float, int>(convertedHeight, 0));
					}
				}
			}
			catch (Exception oEx)
			{
				System.Windows.Forms.MessageBox.Show(oEx.Message);
			}
			return heightList;            
		}

		public string GetBundleName(IBundleEx bundle)
		{
			var bndRC = bundle as IBundle;
			return bndRC.EntityName;
		}

		/// <summary>
		/// Returns the selected walls followed by the walls stacked in selected bundles, without
		/// repeats. With nothing selected, this is every wall plus the walls of every bundle.
		/// </summary>
		private List<IWoodWall> GetAllSelectedWallsFromJob(IJob job)
		{
			List<IWoodWall> listOfWalls = new List<IWoodWall>();

			// select the walls at the top level
			foreach (IWoodWall wall in GetSelectedEntities(job, typeof(IWoodWall)))
			{
				listOfWalls.Add(wall);
			}
			// select from bundles
			foreach (IWoodWall wall in GetAllWallFromSeletectedBundles(job))
			{
				if (!listOfWalls.Contains(wall))
				{
					listOfWalls.Add(wall);
				}
			}
			//
			return listOfWalls;
		}

		/// <summary>
		/// Collects the walls stacked in the selected bundles, keeping a stacked wall only when
		/// some wall in the job has the same entity name. The same wall can appear more than once
		/// here, and the caller drops the repeats.
		/// </summary>
		private List<IWoodWall> GetAllWallFromSeletectedBundles(IJob job)
		{
			EntityCollection Bundles = GetSelectedEntities(job, typeof(IBundle));
			List<IWoodWall> listOfWalls = new List<IWoodWall>();
			//
			if (Bundles.Any())
			{
				EntityCollection walls = EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(IWoodWall), true);
				foreach (IBundle bundle in Bundles)
				{
					foreach (IEntity rowEntity in bundle.InternalEntities)
					{
						IPanelRow panelRow = rowEntity as IPanelRow;
						if (panelRow != null)
						{
							foreach (IBundleRowMember mbr in panelRow.Members)
							{
								IStackedPanel panel = mbr as IStackedPanel;
								if (panel != null)
								{
									IWoodWall wall = panel.Entity as IWoodWall;
									if (wall != null)
									{
										foreach (IWoodWall stackedWall in walls)
										{									
											// The match is by name only, and the stacked wall
											// itself is what gets added.
											if (((IEntity)stackedWall).EntityName.Equals(((IEntity)wall).EntityName))
												{
												listOfWalls.Add(wall);
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return listOfWalls;
		}

		/// <summary>
		/// Unions each member's elevation pieces and measures between the bottom and top plates. It
		/// returns 0 when the wall has no bottom plate or no top plate whose pieces union to a
		/// polygon, which the two sentinel values detect.
		/// </summary>
		private float GetPanelProductionHeight(IWoodWall wall, float tolerance)
		{
			float bottomCoordY = float.MaxValue;
			float topCoordY = float.MinValue;
			float v1x = 0.0F, v2x = 0.0F, v1y = 0.0F, v2y = 0.0F;
			// Only wall members among the wall's entities are measured, and every type other than
			// bottom and top plates is ignored.
			foreach (IWoodWallMember mbr in EntityEnumerableUtilities.Filter(wall.Entities, true, typeof(IWoodWallMember)))
			{
				var elevationPolys = ((PolygonN[])mbr.GetElevationPolys(true).ToArray(typeof(PolygonN)));
				var polygon = GetPolygonsUnion(elevationPolys);
				if (polygon != null)
				{
					polygon.CalcBounds(out v1x, out v2x, out v1y, out v2y);
					if (mbr.Type == MemberType.BottomPlate)
					{
						topCoordY = Math.Max(v1y, topCoordY);
					}
					else if (mbr.Type == MemberType.TopPlate)
					{
						bottomCoordY = Math.Min(v2y, bottomCoordY);
					}
				}
			}
			if (bottomCoordY.IsEqual(float.MaxValue, tolerance) || topCoordY.IsEqual(float.MinValue, tolerance))
			{
				return 0;
			}
			// The two accumulators are crossed on purpose. topCoordY takes the underside of the
			// highest bottom plate, and bottomCoordY takes the top of the lowest top plate, so a cap
			// plate is left out. For example, a 1.5 bottom plate, 92.625 studs and two 1.5 top
			// plates give 95.625, one of the default heights that createScheme writes.
			return bottomCoordY - topCoordY;
		}

		/// <summary>
		/// Folds the cleaned pieces into one polygon. When a union yields several shapes, only the
		/// first is carried forward. Returns null when no piece survives cleanup.
		/// </summary>
		private PolygonN GetPolygonsUnion(PolygonN[] polygons)
		{
			PolygonN returnPolygon = null;
			foreach (PolygonN p in polygons)
			{
				var cleanedPoly = GetPolyWithoutUnnecessaryPoints(p);
				if (cleanedPoly != null)
				{
					returnPolygon = returnPolygon == null ? cleanedPoly : PolygonN.Union(returnPolygon, cleanedPoly, false).Cast<PolygonN>().FirstOrDefault();
				}
			}
			if (returnPolygon == null)
            {
				return returnPolygon;
            }
			return GetPolyWithoutUnnecessaryPoints(returnPolygon);
		}

		/// <summary>
		/// Tags the exception with the four Data keys used throughout this class and adds it to the
		/// shared list without throwing.
		/// </summary>
		private void LogException(Exception ex, string subRoutine, string entity, string familyMember, string label)
		{
			ex.Data["Function"] = subRoutine;
			ex.Data["Entity"] = entity;
			ex.Data["FamilyMember"] = familyMember;
			ex.Data["Label"] = label;
			_exceptions.Add(ex);
		}

		/// <summary>
		/// Passes a board only when none of its three extents is within distanceTolerance of zero.
		/// For example, X from 0 to 1.5, Y from 0 to 92.625 and Z from 0 to 0 fails and logs
		/// (1.5,92.625,0) under the wall's name.
		/// </summary>
		private bool CheckBoardHasNoZeroDimension(BoardObj board, string wallName)
		{
			float xLength = board.CoordXStop - board.CoordXStart;
			float yLength = board.CoordYStop - board.CoordYStart;
			float zLength = board.CoordZStop - board.CoordZStart;
			if (!FloatingPointExtensions.IsZero(xLength, distanceTolerance) && !FloatingPointExtensions.IsZero(yLength, distanceTolerance) && !FloatingPointExtensions.IsZero(zLength, distanceTolerance))
			{
				return true;
			}
			Exception ex = new Exception($"Board has zero dimension found ({xLength},{yLength},{zLength})");
			LogException(ex, $"Wall Panel Import - {wallName}", "Board", board.FamilyMemberName, board.PartLabel);
			return false;
		}
		//
		// included for dummy beam pocket jack adjustments - section 0 start
		//
		private void CreatePanelDummyBeamPocketAdjustment(PanelObj pnl)
		{
			// Uses the leftmost and rightmost bottom and top plates together with the MultiPly or
			// Header subassemblies, and does nothing unless all three kinds exist. The start edge
			// uses the first plates and the smallest beam X start, and the end edge uses the last
			// plates and the largest beam X stop.
			var lowerPlates = pnl.Boards.Where(b => b.FamilyMember == (int)BoardObj.MemberType.BottomPlate).OrderBy(s => s.CoordXStart).ToList();
			var upperPlates = pnl.Boards.Where(b => b.FamilyMember == (int)BoardObj.MemberType.TopPlate).OrderBy(s => s.CoordXStart).ToList();
			var beams = pnl.SubAssemblies.Where(sb => sb.FamilyMember == (int)SubAssemblyObj.MemberType.MultiPly || sb.FamilyMember == (int)SubAssemblyObj.MemberType.Header).OrderBy(s => s.CoordXStart).ToList();
			if (lowerPlates.Any() && upperPlates.Any() && beams.Any())
			{
				var bp = lowerPlates.First();
				var tp = upperPlates.First();
				var bp1 = lowerPlates.Last();
				var tp1 = upperPlates.Last();
				var beamsStart = beams.Min(beam => beam.CoordXStart);
				var beamsEnd = beams.Max(beam => beam.CoordXStop);
				BeamPocketDummyAdjustmentStart(pnl, beams, bp, tp, beamsStart);
				BeamPocketDummyAdjustmentEnd(pnl, beams, bp1, tp1, beamsEnd);
			}
		}

		/// <summary>
		/// Handles beams flush with the leftmost beam start when that start is at or before the
		/// later of the two plate starts. If no vertical panel board starts further left, a dummy
		/// subassembly fills from the bottom plate up to the lowest such beam. Another fills from
		/// the highest beam up to the top plate. Each is added unless a board of that beam already
		/// meets the plate at the edge.
		/// </summary>
		private void BeamPocketDummyAdjustmentStart(PanelObj pnl, List<SubAssemblyObj> beams, BoardObj bp, BoardObj tp, float beamsEdge)
		{
			//Find all beams along the edge
			var beamsAlongEdge = beams.Where(sb => beamsEdge.IsEqual(sb.CoordXStart, distanceTolerance)).OrderBy(s => s.CoordYStart).ToList();
			//
			// both wall edge boards are within the beam edge       
			if (beamsAlongEdge.Any() && beamsEdge.IsLessThanOrEqual(Math.Max(tp.CoordXStart, bp.CoordXStart), distanceTolerance))
			{
				//Find the extent of all the beams at the left edge of the wall
				var beamsMinY = beamsAlongEdge.Min(beam => beam.CoordYStart);
				var beamsMaxY = beamsAlongEdge.Max(beam => beam.CoordYStop);
				var beamsMinX = beamsAlongEdge.Min(beam => beam.CoordXStart);
				var beamsMaxX = beamsAlongEdge.Max(beam => beam.CoordXStop);
				//
				if (DoesBeamQualifyAdjustment(pnl, beamsMinX, beamsMaxX, 0))
				{
					//Find beam at Min Y
					var startBeam = beamsAlongEdge.Where(beam => beam.CoordYStart.IsEqual(beamsMinY, distanceTolerance)).FirstOrDefault();                    
					if (startBeam != null && !startBeam.Boards.Any(board => board.CoordYStart.IsEqual(bp.CoordYStop, distanceTolerance) && board.CoordXStart.IsEqual(beamsEdge, distanceTolerance)))
					{						
						pnl.SubAssemblies.Add(CreateDummyBeamObj(startBeam, bp, 0));
					}
					// Find the beam at Max Y
					var endBeam = beamsAlongEdge.Where(beam => beam.CoordYStop.IsEqual(beamsMaxY, distanceTolerance)).FirstOrDefault();
					if (endBeam != null && !endBeam.Boards.Any(board => tp.CoordYStart.IsEqual(board.CoordYStop, distanceTolerance) && board.CoordXStart.IsEqual(beamsEdge, distanceTolerance)))
					{
						pnl.SubAssemblies.Add(CreateDummyBeamObj(endBeam, tp, 1));
					}
				}
			}
		}

		/// <summary>
		/// Mirrors the start-side logic for the right edge, matching beams on CoordXStop and
		/// checking that no vertical panel board stops beyond them.
		/// </summary>
		private void BeamPocketDummyAdjustmentEnd(PanelObj pnl, List<SubAssemblyObj> beams, BoardObj bp, BoardObj tp, float beamsEdge)
		{
			var beamsAlongEdge = beams.Where(sb => beamsEdge.IsEqual(sb.CoordXStop, distanceTolerance)).OrderBy(s => s.CoordYStart).ToList();
			if (beamsAlongEdge.Any() && beamsEdge.IsGreaterThanOrEqual(Math.Min(tp.CoordXStop, bp.CoordXStop), distanceTolerance))
			{
				var beamsMinY = beamsAlongEdge.Min(beam => beam.CoordYStart);
				var beamsMaxY = beamsAlongEdge.Max(beam => beam.CoordYStop);
				var beamsMinX = beamsAlongEdge.Min(beam => beam.CoordXStart);
				var beamsMaxX = beamsAlongEdge.Max(beam => beam.CoordXStop);
				//
				if (DoesBeamQualifyAdjustment(pnl, beamsMinX, beamsMaxX, 2))
				{
					// Find beam at Min Y
					var startBeam = beamsAlongEdge.Where(beam => beam.CoordYStart.IsEqual(beamsMinY, distanceTolerance)).FirstOrDefault();
					if (startBeam != null && !startBeam.Boards.Any(board => board.CoordYStart.IsEqual(bp.CoordYStop, distanceTolerance) && board.CoordXStop.IsEqual(beamsEdge, distanceTolerance)))
					{
						pnl.SubAssemblies.Add(CreateDummyBeamObj(startBeam, bp, 0));
					}
					// Find the beam at Max Y
					var endBeam = beamsAlongEdge.Where(beam => beam.CoordYStop.IsEqual(beamsMaxY, distanceTolerance)).FirstOrDefault();
					if (endBeam != null && !endBeam.Boards.Any(board => tp.CoordYStart.IsEqual(board.CoordYStop, distanceTolerance) && board.CoordXStop.IsEqual(beamsEdge, distanceTolerance)))
					{
						pnl.SubAssemblies.Add(CreateDummyBeamObj(endBeam, tp, 1));
					}
				}
			}
		}

		/// <summary>
		/// Copies the beam's boards that stand clear of the plate by more than 1 inch and stretches
		/// each copy to close the gap. Locations 0 and 2 run from the plate's top up to the board's
		/// bottom, so a plate top at 1.5 and a board starting at 80 give a copy spanning 1.5 to 80.
		/// Locations 1 and 3 run from the board's top up to the plate's bottom.
		/// </summary>
		private SubAssemblyObj CreateDummyBeamObj(SubAssemblyObj beam, BoardObj plate, int plateLocation)
		{
			var newBeam = new SubAssemblyObj
			{
				FamilyMember = (int)SubAssemblyObj.MemberType.LBTrimSet,
				FamilyMemberName = "Dummy",
				SubAssemblyName = "Dummy"
			};
			switch (plateLocation)
			{
				case 0:
				case 2:
					// Boards within an inch of the plate are not copied, so a beam sitting on the
					// plate produces an empty dummy.
					foreach (var board in beam.Boards.Where(board => board.CoordYStart.IsGreaterThan(plate.CoordYStop + 1f, distanceTolerance)).ToList())
					{
						var copyBoard = board.Copy();
						copyBoard.FamilyMember = (int)SubAssemblyObj.MemberType.LBTrimSet;
						copyBoard.CoordYStart = plate.CoordYStop;
						copyBoard.CoordYStop = board.CoordYStart - 0;
						newBeam.Boards.Add(copyBoard);
					}
					break;
				case 1:
				case 3:
					foreach (var board in beam.Boards.Where(board => board.CoordYStop.IsLessThan(plate.CoordYStart - 1f, distanceTolerance)).ToList())
					{
						var copyBoard = board.Copy();
						copyBoard.FamilyMember = (int)SubAssemblyObj.MemberType.LBTrimSet;
						copyBoard.CoordYStart = board.CoordYStop + 0;
						copyBoard.CoordYStop = plate.CoordYStart;
						newBeam.Boards.Add(copyBoard);
					}
					break;
				default:
					break;
			}
			newBeam.SetBoundingCoordinates();
			return newBeam;
		}

		/// <summary>
		/// The start side qualifies when no vertical panel board starts left of the beams' X start,
		/// and the end side when none stops right of their X stop. Only pnl.Boards is checked, not
		/// subassembly boards, and any other location returns false.
		/// </summary>
		private bool DoesBeamQualifyAdjustment(PanelObj pnl, float beamCoordXStart, float beamCoordXStop, int plateLocation)
		{
			var doesBeamQualify = false;
			//
			var vertMembers = pnl.Boards;
			// PartIsVertical 1 marks members that GetMemberData found vertical.
			vertMembers = pnl.Boards.Where(board => board.PartIsVertical == 1).ToList();
			switch (plateLocation)
			{
				case 0:						
				case 1:						
						doesBeamQualify = !vertMembers.Any(board => board.CoordXStart.IsLessThan(beamCoordXStart, distanceTolerance));
						break;
				case 2:						
				case 3:
					doesBeamQualify = !vertMembers.Any(board => board.CoordXStop.IsGreaterThan(beamCoordXStop, distanceTolerance));
					break;
				default:
					break;
			}
			return doesBeamQualify;
		}
		//
		// included for dummy beam pocket jack adjustments - section 0 end
		//
		private List<ItemFeature> GetHolesObstructionFromMembers(IWoodWallMember member)
        {
			// Keeps only circular holes. Each rectangular hole logs an exception naming the
			// member's parent and is left out.
			List<ItemFeature> holes = new List<ItemFeature>();
			foreach(var p in MPOHelpers.GetPanelObstructionHoles(_units, member))
            {
				if(p is CircularHoleFeature)
                {
					CircularHoleFeature circHole = p as CircularHoleFeature;
					holes.Add(circHole);
				}
				else if(p is RectangularHoleFeature)
                {
					Exception ex = new Exception("Rectangular holes detected but are not supported in output");
					ex.Data["Function"] = "GetHolesObstructionFromMembers";
					ex.Data["Entity"] = member.Parent;
					ex.Data["FamilyMember"] = "";
					ex.Data["Label"] = "";
					_exceptions.Add(ex);
				}
            }
			return holes;
		}

		/// <summary>
		/// Returns each distinct primary fastener name of the selected sheet zones, or of all zones
		/// when nothing is selected. Every name is wrapped in a FastenerInfo with an empty Id and
		/// RowIsEnabled false. Any error while reading the zones is rethrown, wrapped, with the
		/// failing method named in the message.
		/// </summary>
		public IEnumerable<FastenerInfo> CollectJobFastenerList(IJob job)
        {
			var listOfFasteners = new List<FastenerInfo>();			
			var fastenerList = new HashSet<string>();
			try
            {
				foreach(ISheetZone zone in GetSelectedEntities(job, typeof(ISheetZone)))
                {
					var fastenerName = zone.Properties.FastenerPrimary.SelectedMaterialName;
					if (!fastenerList.Contains(fastenerName))
					{
						fastenerList.Add(fastenerName);
					}
				}
            }
			catch (Exception o)
            {
				throw new Exception($"CreateJobObj - Wall Panel - {o.TargetSite}", o);
            }
			foreach (var fastener in fastenerList)
            {
				listOfFasteners.Add(new FastenerInfo
				{
					Name = fastener,
					Id = string.Empty,
					RowIsEnabled = false
				});
            }
			return listOfFasteners;
        }

		/// <summary>
		/// Returns the names of every inventory product whose material category equals that of the
		/// given material, with repeats possible.
		/// </summary>
		private List<string> GetItemsMasterFastenerList(IFacilityAccessor facilityAccessor, IMaterial imat)
        {
			var listOfMaterial = new List<string>();
			return Daldaren.SuiteHelpers.Materials.GetAllProductsInInventory(facilityAccessor, null).Where(p => p.Product.Material.MaterialCategory == imat.MaterialCategory).Select(ps => ps.Product.Material.Name).ToList();			
        }

		/// <summary>
		/// For each selected zone, gathers every inventory material name in the same category as
		/// the zone's primary fastener and skips names already collected. The names are returned as
		/// FastenerInfo entries with empty Ids and RowIsEnabled false, and errors are rethrown
		/// wrapped in the same way as in CollectJobFastenerList.
		/// </summary>
		public IEnumerable<FastenerInfo> CollectMasterFastenerList(IJob job)
        {
			var listOfFasteners = new List<FastenerInfo>();
			var fastenerList = new HashSet<string>();
			try
			{
				foreach (ISheetZone zone in GetSelectedEntities(job, typeof(ISheetZone)))
				{
					var fastenerMaterial = zone.Properties.FastenerPrimary.SelectedInstanceMaterial;
					//
					GetItemsMasterFastenerList(job.FacilityAccessor, fastenerMaterial).Where(m => fastenerList.Contains(m) == false).ToList().ForEach(key =>
					{
						fastenerList.Add(key);
					});
				}
			}
			catch (Exception o)
			{
				throw new Exception($"CreateJobObj - Wall Panel - {o.TargetSite}", o);
			}
			foreach (var fastener in fastenerList)
			{
				listOfFasteners.Add(new FastenerInfo
				{
					Name = fastener,
					Id = string.Empty,
					RowIsEnabled = false
				});
			}
			return listOfFasteners;
		}
    }
}
