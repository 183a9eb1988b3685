using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Daldaren.BusinessManagers.AutomationTraceOutput;
using Daldaren.BusinessManagers.FileWriter;
using Daldaren.BusinessManagerServices.FabrMaterials;
using Daldaren.BusinessManagerServices.FabricatedItems.LabelNumbering;
using Daldaren.BusinessManagerServices.FabricatedItems.MemberRemoval;
using Daldaren.BusinessManagerServices.FabricatedItems.MultipleWallSelection;
using Daldaren.BusinessManagerServices.FabricatedItems.WallRebuildEntityUpdate;
using Daldaren.BusinessManagers;
using Daldaren.BusinessManagers.JobPreferences;
using Daldaren.BusinessManagers.MaterialCutList;
using Daldaren.BusinessManagers.Sheeting;
using Daldaren.BusinessManagers.Sheeting.EntrypointCalculationStrategy;
using Daldaren.DisplayProperties;
using Daldaren.Entity.Businesses;
using Daldaren.EntityWoodWall.Businesses;
using Daldaren.Entity.Planarizer;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.SheetZones.Factories;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LicenseSecurityManager;
using Daldaren.Member;
using Daldaren.ModeledWall.Interface;
using Daldaren.Platform;
using Daldaren.Point.Master;
using Daldaren.Services;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using static Daldaren.ServiceInterfaces.BuildingEnvelope;
using Daldaren.ServiceInterfaces.FabrWallMaterials;
using Daldaren.ServiceInterfaces.FabricatedItems.LabelNumbering;
using Daldaren.ServiceInterfaces.FabricatedItems.LinkedItems;
using Daldaren.ServiceInterfaces.FabricatedItems.WallRebuildEntityUpdate;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.MaterialCutList;
using Daldaren.ServiceInterfaces.PropertiesCommonWall;
using Daldaren.ServiceInterfaces.PropertiesWoodWall;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Services.PackageMovement.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DtoInterfaces;
using Daldaren.Shared.Interfaces;
using Daldaren.Shared.Logging;
using Daldaren.Shared.Settings;
using Daldaren.Services.ProductionNotes;
using Daldaren.Services.FabricatedItems.BuildingRaisingNotes;
using Daldaren.BusinessManagers.WallUnitProductionNoteRuleList;
using Daldaren.Services.Wizards.ImportWizards.RoofImport.Common;
using Daldaren.ServiceInterfaces.Geometry;
using StructuralDataManagement;
using Daldaren.Defaults.Interfaces;
using Daldaren.Entity.NailingSchedule;
using Daldaren.Entity.Wizards.LowerWallPanelWizard;
using Daldaren.FabricatedItems.Parts.BuildingRaisingNote;
using Daldaren.Platform.Property;
using Daldaren.Products.WoodWall;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.ServiceInterfaces.Dimensioning;
using Daldaren.Services.Structural;
using Daldaren.ServiceInterfaces.Settings;
using Daldaren.EntityCommonWall.Utilities;
using Daldaren.Entity.Interfaces;
using Daldaren.ServiceInterfaces.SettingsConstant;
using Daldaren.Point;
using Daldaren.BusinessManagerServices.WallPanelNotes;
using Daldaren.Entity;
using Daldaren.MemberProblem;
using Daldaren.Utilities;


namespace Daldaren.Entity
{
	partial class WoodWall : CommonWall,
		ISelectableWithOthers, Daldaren.ServiceInterfaces.ISelectable, ILinearStructural, IWallPlanCheckerEntity
       ,
        ICanProvideCuttingList, IProvideProductionNote
		, Daldaren.ServiceInterfaces.ILinkToEntity, IPlanCheckerEntity
        , IToolWindowDisplay
        , IModelDataProvider, IValidBOMLicensing, IProvideAdditionalBuildingEnvelopeSurfaces, IModelDataComplexProvider, IModelDataSelectionProvider
        , IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IInteractiveWoodWall, IAutomationXmlWallOutput
    {
		enum SortType
		{
			Fabrication = 0,
			MemberInterference
		}

		/// <summary>
		/// this member keeps track of the serialized version number
		/// This needs to be in sync with the other serialized entities in the wall - otherwise backwards compatibility will break
		/// </summary>
		private enum SerializedVersion
		{
			RemovedIsFramingValid = 16,
			NeedJunctionMapping = 17, // used when nesting Rings
			BrokenStackingRelationships_NoLongerUsed = 18,
			VTPPropsFromJobProps = 19, // used when converting from jobProps to VTPProps so the observer is set properly on the jobprops.
			ZeroLengthPlates = 20,

			// Backport from 12.1 to 2018 (Version 120,43).
			CleanupCommonStudPropertiesForAlignedWalls = 21,
			CleanuptNailingRegionComponentsSerializedData = 22,
			SetCurrentWallViewingSide = 23,
			CleanuptNailingLineProperties = 24,
			FixupInfillBlocksProperties = 25,
			UpdateRequiredDesignGroupTypes = 26,
			AddSubAssemblyStudsForWDE = 27,
			HoldownRestructure = 28,
			SheetSeamsUpdate = 29,
			HFXBaseMaterialRemoval = 30,
			Current
		}

		private enum Direction
		{
			Up = 0,
			RightUp = 1,
			Right = 2,
			RightDown = 3,
			Down = 4,
			LeftDown = 5,
			Left = 6,
			LeftUp = 7
		}

		/// <summary>
		/// Returns the contact surfaces of beam pockets
		/// </summary>
		public System.Collections.Generic.IEnumerable<BeamPocketSurfaceData> BeamPocketSurfaceData
		{
			get
			{
				// Lazy iterator: nothing is computed until enumerated, and a wall that is not in a
				// job yields no surfaces at all.
				if (ContainedInJob)
				{
					var plan_view_transformer = PlanViewTransformer;
					// Without a containing level the offset is 0, so wall-relative and absolute
					// heights are the same.
					var this_left_elevation = ContainingLevel != null ? ((IEntity)ContainingLevel).EntityBottomElevation : 0f;
					// Wall top relative to the level bottom, the same frame as member heights.
					// Example: top 3000, level bottom 500 gives 2500.
					var this_top_elevation = TopHeight - this_left_elevation;

					foreach (BeamPocket b in Entities.OfType<BeamPocket>())
					{
						// Starts at the pocket bottom; any non-stud member in the pocket reaching
						// above the wall top replaces it.
						float largest_header_height = b.Properties.PocketBottomHeight;
						foreach (WoodWallMember c in b.Entities.OfType<WoodWallMember>())
						{
							// Pocket studs are skipped, so only header-like members can raise the
							// surface. The last qualifying member wins, which is not always the
							// tallest.
							if ((c.Type != MemberType.BeamPocketStud) && c.TopHeight.IsGreaterThan(this_top_elevation))
								largest_header_height = c.TopHeight;
						}

						// A pocket whose members stay at or below the wall top has nothing raised
						// above it, so no surface is returned for it.
						if (!largest_header_height.IsGreaterThan(this_top_elevation))
							continue;

						// Back to absolute height by adding the level offset removed above.
						// Example: 2700 + 500 gives 3200.
						largest_header_height += this_left_elevation;

						// Both faces are taken into the transformer's local frame, so the pocket
						// extents can be projected onto them as X positions.
						LineEq r_pocket_line = plan_view_transformer.Reverse(PrimaryLine);
						LineEq r_left_pocket_line = plan_view_transformer.Reverse(SecondaryLine);
				    float v2, v4;
						b.Extents(out v2, out v4);
						FPoint r_v1 = r_pocket_line.Project(new FPoint(v2, 0.0f));
						FPoint r_v2 = r_pocket_line.Project(new FPoint(v4, 0.0f));
						FPoint r_v4 = r_left_pocket_line.Project(new FPoint(v2, 0.0f));
						FPoint r_v3 = r_left_pocket_line.Project(new FPoint(v4, 0.0f));

						Point3DArray pts = new Point3DArray();
						// The vertex order changes with the primary side, which keeps the polygon
						// winding consistent whichever face is interior.
						if (PrimarySide == WallPrimarySide.Interior)
						{
							pts.Add(new Point3D(r_v1, largest_header_height));
							pts.Add(new Point3D(r_v2, largest_header_height));
							pts.Add(new Point3D(r_v3, largest_header_height));
							pts.Add(new Point3D(r_v4, largest_header_height));
						}
						else
						{
							pts.Add(new Point3D(r_v3, largest_header_height));
							pts.Add(new Point3D(r_v4, largest_header_height));
							pts.Add(new Point3D(r_v1, largest_header_height));
							pts.Add(new Point3D(r_v2, largest_header_height));
						}

						// Back from the local frame to the plan frame before the surface is
						// returned.
						pts = plan_view_transformer.Move(pts);
						yield return new BeamPocketSurfaceData(pts, ContactFaceType.BeamPocketHeader);
					}
				}
			}
		}

	    /// <summary>
		/// Returns the contact surfaces of headers excluding header dependenies to
		/// the top and bottom plates or nearby headers left headers
		/// This is used to create the top plates
	    /// </summary>
		public System.Collections.Generic.IEnumerable<HeaderSurfaceData> GetHeaderSurfaceData(bool includeCantileveredHeader)
		{
			if (SupportsWallDesign)
			{
				// Only valid header assemblies are checked. Nothing is returned unless the wall
				// supports wall design.
				foreach (OpeningAssembly jr in Entities.OfType<OpeningAssembly>().Where(h => h.IsValidHeaderAssembly()))
				{
					var pltv = PlanViewTransformer;
					// The left segment's X span in the local frame is used to test where the
					// header ends fall.
					LineSeg transformed_secondaryLine = pltv.Reverse(LeftSegment);
					float secondaryLineMinX = Math.Min(transformed_secondaryLine.StartPoint.X, transformed_secondaryLine.EndPoint.X);
					float secondaryLineMaxX = Math.Max(transformed_secondaryLine.StartPoint.X, transformed_secondaryLine.EndPoint.X);

					var endpoints = jr.Header.HeaderPoly;
				
					bool v1_equals_line = false;
					bool v2_equals_line = false;
					bool v1_less_than_line = false;
					bool v2_grater_than_line = false;
					// The tests run in order and only the first match counts for each endpoint. A
					// point on the minimum X is never tested against the maximum.
					foreach (var endpoint in endpoints)
					{
						if (endpoint.X.IsEqual(secondaryLineMinX, Units.ToleranceDistance))
							v1_equals_line = true;
						else if (endpoint.X.IsLessThan(secondaryLineMinX, Units.ToleranceDistance))
							v1_less_than_line = true;
						else if (endpoint.X.IsEqual(secondaryLineMaxX, Units.ToleranceDistance))
							v2_equals_line = true;
						else if (endpoint.X.IsGreaterThan(secondaryLineMaxX, Units.ToleranceDistance))
							v2_grater_than_line = true;
					}

					// A header that neither reaches nor passes either end of the left segment
					// gives no contact surface.
					if (!v1_equals_line && !v2_equals_line && !v1_less_than_line && !v2_grater_than_line)
						continue;

					// Two vertex sets are built: the header's own surface, and one extended out to
					// the top plate.
					var contactSurfaceVertices = GetHeaderContactSurfaceVertices(jr, false);
					Point3DArray contactSurfaceVertices_HeaderExtentToTopPlate = GetHeaderContactSurfaceVertices(jr, true);

					// Special-case if header extents meets at the end of the wall, and
					// we're allowed to put a topplate seam there.
					if (includeCantileveredHeader && HeaderSupportsHeaderAtCorner(jr, contactSurfaceVertices_HeaderExtentToTopPlate))
					{
						// This flag is only ever set here, never cleared, so it stays true after
						// any earlier enumeration.
						ContainsExtendedHeaderSurface = true;
						yield return new HeaderSurfaceData(contactSurfaceVertices_HeaderExtentToTopPlate, ContactFaceType.LeftSegment_CanHaveTopPlateSeamAtExtent);
					}
                    else if (v1_less_than_line || v2_grater_than_line)
					{
						ContainsExtendedHeaderSurface = true;
						yield return new HeaderSurfaceData(contactSurfaceVertices_HeaderExtentToTopPlate, ContactFaceType.LeftSegmentExtension);
						yield return new HeaderSurfaceData(contactSurfaceVertices, ContactFaceType.Header);
					}
				}
			}
		}

		/// <summary>
		/// Returns the sheets of this wall and the overlapping sheets of its connecting walls, trimmed to this wall
		/// </summary>
		public System.Collections.Generic.IEnumerable<PolygonN> ShellRange
		{
			get
			{
				// The wall's own sheets are all returned, each trimmed to this wall's outline.
				foreach (Daldaren.Entity.SheetZones.ISheetMember wsm in Entities.Filter<SheetZones.ISheetMember>(true))
				{
					var p = TrimSheetToWall(wsm);
					yield return p;
				}

				foreach (IEntity c in ConnectingWalls)
				{
					// Only connecting walls that are WoodWall are considered; any other kind is
					// skipped.
					var cw = c as WoodWall;

					if (cw == null)
						continue;

					foreach (Daldaren.Entity.SheetZones.ISheetMember wsm in cw.Entities.Filter<SheetZones.ISheetMember>(true))
					{
						// A neighbour's sheet is only included when its plan footprint overlaps
						// this wall's primary line within tolerance.
						if (!cw.PlanLineSegForPolygon(wsm.ElevationViewPolygon).Overlap(PrimaryLineSegment, Units.ToleranceDistance))
							continue;

						PolygonN p = TrimSheetToWall(wsm);
						yield return p;
					}
				}
			}
		}

		/// <summary>
		/// returns the IDs of the members of the given type; for plates only the top plates,
		/// for walls the plates that are not top plates
		/// </summary>
		/// <param name="type">the member type</param>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<System.Guid> GetMemberIDs(MemberType type)
		{
			// Plate returns only top plates, and Wall returns the other plates. Both end here, so
			// neither falls through to the general type match.
			if (type == MemberType.Plate)
			{
				foreach (Plates m in Entities.Filter<Plates>(true))
				{
					if (m.IsTopPlate())
						yield return m.ID;
				}

				yield break;
			}
			else if (type == MemberType.Wall)
			{
				foreach (Plates m in Entities.Filter<Plates>(true))
				{
					if (m.IsTopPlate())
						continue;

					yield return m.ID;
				}

				yield break;
			}

			// For every other type, members match by exact Type.
			foreach (IWoodWallMember m in Entities.Filter <IWoodWallMember>(true))
			{
				if (m.Type != type)
					continue;

				yield return m.ID;
			}
		}
	}
}
