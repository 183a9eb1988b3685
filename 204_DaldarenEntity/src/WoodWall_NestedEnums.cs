/*
 * Declares the WoodWall enums for sort order, serialized version steps and eight compass
 * directions, plus two lazy queries over the wall's entities. ShellRange yields one polygon per
 * sheet member, passing each through TrimSheetToWall, first from this wall and then from any
 * connecting WoodWall whose sheet overlaps this wall in plan. GetMemberIDs yields member IDs for a
 * MemberType, treating Plate and Wall as two halves of the plate set. Both are iterators, so
 * nothing runs until enumeration, and each enumeration reads the entities as they are then.
 */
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
using Daldaren.Entity.Planarizer;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.SheetZones.Factories;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LicenseSecurityManager;
using Daldaren.Member;
using Daldaren.ModeledWall.Interface;
using Daldaren.Platform;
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
using Daldaren.ServiceInterfaces.SettingsConstant;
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
		/// <summary>
		/// Fabrication is fixed at 0 and MemberInterference follows implicitly as 1.
		/// </summary>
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
			/// <summary>
			/// Current takes the next implicit value, 31 here, so inserting a new step just above
			/// it pushes Current up by one without editing it.
			/// </summary>
			Current
		}

		/// <summary>
		/// Values run clockwise from Up in steps of one, so opposite directions are four apart, as
		/// Up 0 and Down 4 or RightUp 1 and LeftDown 5.
		/// </summary>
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
		/// Returns the sheets of this wall and the overlapping sheets of its connecting walls, trimmed to this wall
		/// </summary>
		public System.Collections.Generic.IEnumerable<PolygonN> ShellRange
		{
			// Sheets of this wall come first and need no overlap test; connecting-wall sheets
			// follow in the order of ConnectingWalls.
			get
			{
				foreach (Daldaren.Entity.SheetZones.ISheetMember wsm in Entities.Filter<SheetZones.ISheetMember>(true))
				{
					var p = TrimSheetToWall(wsm);
					yield return p;
				}

				foreach (IEntity c in ConnectingWalls)
				{
					// Connecting entities that are not WoodWall have no sheet members to read here
					// and are skipped.
					var cw = c as WoodWall;

					if (cw == null)
						continue;

					foreach (Daldaren.Entity.SheetZones.ISheetMember wsm in cw.Entities.Filter<SheetZones.ISheetMember>(true))
					{
						// The plan segment is built by the connecting wall from its own sheet
						// polygon, then compared with this wall's primary segment within
						// Units.ToleranceDistance, so sheets lying on parts of the neighbour away
						// from this wall are left out.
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
			// Plate and Wall are both answered from the Plates entities by the top-plate test
			// alone, without reading the member's Type.
			if (type == MemberType.Plate)
			{
				foreach (Plates m in Entities.Filter<Plates>(true))
				{
					if (m.IsTopPlate())
						yield return m.ID;
				}

				// Ending here keeps the general type-matching loop below from also running for
				// Plate.
				yield break;
			}
			else if (type == MemberType.Wall)
			{
				// This is the complement of the Plate branch: each plate appears under exactly one
				// of Plate or Wall.
				foreach (Plates m in Entities.Filter<Plates>(true))
				{
					if (m.IsTopPlate())
						continue;

					yield return m.ID;
				}

				// Ends before the general loop, so Wall returns only plates.
				yield break;
			}

			// Any other type yields every IWoodWallMember whose Type equals it exactly, in filter
			// order. An empty sequence results when none match.
			foreach (IWoodWallMember m in Entities.Filter <IWoodWallMember>(true))
			{
				if (m.Type != type)
					continue;

				yield return m.ID;
			}
		}
	}
}
