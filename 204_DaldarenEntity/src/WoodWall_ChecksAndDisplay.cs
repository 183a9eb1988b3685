/*
 * Gathers several WoodWall behaviours: a stud-spacing geometry check, smart-move scaling, label
 * placement, export to an engineered-construct DTO, plan component shapes, and the mirror, toggle
 * and level-reassignment handling that keeps child entities consistent. The DTO export picks the
 * wall members, orders them from highest start Y down and maps each member type to an element
 * type. Plan shapes turn the wall-local extents of critical studs and headers, and the polygons of
 * shear panels, into plan polygons through PlanViewTransformer. The mirror paths swap paired left
 * and right settings and flip sheathing, strapping, junctions and complex members. Reassigning the
 * wall to another level moves its sheet zone polygons by the elevation change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.FabricatedItems;
using Daldaren;
using Daldaren.Core;
using Daldaren.Defaults.Interfaces;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.MemberProblem;
using Daldaren.ModeledWall.Interface;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawBoard;
using static Daldaren.Shared.Units;
using Type = System.Type;
using Daldaren.Utilities;
using ITransform = Daldaren.Geometry.ITransform;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
	using InternalMessageID = Daldaren.ServiceInterfaces.Messages.MessageTypeID;
	internal partial class WoodWall : CommonWall, ISelectableWithOthers, ISelectable, IWoodWall, IWall, IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, ServiceManager.PanelLifting.IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, Daldaren.Interfaces.IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
	{
		// Acts only when IsStudSpacingOverspan reports an overspan. It then flags a geometry
		// change on the containing level, adds the overspan message to the wall and asks
		// engineering to refresh this wall's errors and warnings.
		public void RunWallGeometryChecks(IJobPortalEx portal)
		{
			//Run stud spacing validation check. Add a message to the wall if applicable and call Engineering for an update.
			if (IsStudSpacingOverspan())
			{
				ContainingLevel.EntityChanged(this, EntityChangeType.Geometry);
				AddMessage(MessageFactory.CreateMessage(InternalMessageType.Create(InternalMessageID.WallStudSpacingOverspanMessageTypeID)));
				// The engineering manager may be absent. The message is still added in that case,
				// and only the refresh is skipped.
				if (null != portal.AllManagers.ManagerEngineeringProcess)
				{
					portal.AllManagers.ManagerEngineeringProcess.UpdateEntityErrorsAndWarnings(portal, this);
				}
			}
		}

		#region SmartMovePermission Members

		// Only Scale actions are handled. Every other action type returns false and leaves the
		// wall unchanged.
		public override bool SmartMoveEdit(SmartMoveEditInfo info)
		{
			if (info.Action == SmartMoveActionType.Scale)
			{
				//we want to scale from the end of the wall that is being moved.
				//if it is the left edge, we will scale by the right edge, which will be right end.
				//if it is the right edge, we will scale by the left edge, which will be left end.

				int refEdgeIndex = (info.Edge == ExtendableEdge.EdgeEnd ? 0 : 1);

				// The reference point stays fixed and the action point moves. For example,
				// dragging EdgeEnd gives refEdgeIndex 0, so RefSegment[0] is held and
				// RefSegment[1] moves.
				FPoint referencePoint = RefSegment[refEdgeIndex];
				FPoint actionPoint = RefSegment[1 - refEdgeIndex];

				// The SmartMoveEditInfo works out the length change from the fixed and moving ends
				// of the reference segment.
				float extendLength = info.GetExtendLength(referencePoint, actionPoint);

				// The fixed index is passed first and the moving index second, and the result of
				// ExtendByLength is returned as the success of the edit.
				return ExtendByLength(refEdgeIndex, 1 - refEdgeIndex, extendLength);
			}

			return false;
		}
		#endregion
		#region DisplayableContainer Members

		public override Type LabelSettingsType
		{
			get
			{
				// Walls that are both contained in and connected to a reference unit use the
				// multi-family label settings; every other wall uses the plain wood wall settings.
				if (ContainedAndConnectedToReferenceUnit)
				{
					return typeof(DisplayWoodWallMultiFamilyLabelSettings);
				}
				return typeof(DisplayWoodWallLabelSettings);
			}
		}

		#endregion

		#region Display
		/// <summary>
		/// Called by the layout sheet label to determine the correct
		/// location for it.
		/// 
		/// The location will be either above or below the appropriate
		/// edge of the wall.
		/// </summary>
		protected override void GetLabelPositionLines(CommonWallProperties.WallSide wallSide, PointF loc, out LineEq primLine, out LineEq secLine)
		{
			// Labels are overridden only when the wall has auto brickwork and the label location
			// falls within the brick region. That location is first turned back into wall-local X
			// with PlanViewTransformer.Reverse.
			if( null != AutoBrickwork )
			{
				if( AutoBrickwork.IsLocationWithinBrickRegion(PlanViewTransformer.Reverse( loc ).X ))
				{
					// Within the brick region the cladding line stands in for the primary line.
					// The primary side places its main line on the cladding and its second line on
					// the secondary line, and the secondary side does the reverse.
					primLine = (wallSide == CommonWallProperties.WallSide.Primary)
						? CladdingLine
						: SecondaryLine;

					secLine = (wallSide == CommonWallProperties.WallSide.Primary)
						? SecondaryLine
						: CladdingLine;

					return; // Return early
				}
			}

			// The default case
			base.GetLabelPositionLines( wallSide, loc, out primLine, out secLine );
		}
		#endregion
		#region IEngineeredConstructForwarder Implementation
		// Builds a lumber wall construct marked as a girder, taking the entity ID, name and label
		// ply from the wall and starting from an empty profile. It then fills in the element list
		// and raises a Properties change on the parent before returning.
		public ServiceInterfaces.ConnectorGeom.CDE.EngineeredConstructDTO GetEngineeredConstructDTO()
		{
			// Create construct
			Daldaren.ServiceInterfaces.ConnectorGeom.CDE.EngineeredConstructDTO constructDTO = new ServiceInterfaces.ConnectorGeom.CDE.EngineeredConstructDTO
			{
				EntityId = ID,
				MaterialType = ServiceInterfaces.ConnectorGeom.CDE.Enums.DataMaterialType.Lumber,
				ApplicationType = ServiceInterfaces.ConnectorGeom.CDE.Enums.ApplicationType.Wall,
				ConstructType = ServiceInterfaces.ConnectorGeom.CDE.Enums.ConstructType.Wall,
				Girder = true,
				Label = EntityName,
				PlyQuantity = LabelPly,
				ObjectProfile = new LormeNix.Geometry.Profile(),
				ConnectionFace = ServiceInterfaces.ConnectorGeom.CDE.Enums.ConnectionFace.GirderLookup,
			};

			// Each call replaces the DTO's ElementCollection with a new list, so elements from
			// earlier calls never carry over.
			CreateConstructDTOElements(constructDTO);

			//This EntityChange required so that Connectors do not lose attachment
			//to the wall when the underlying CDE_uid changes. This causes UpdateGeometry
			//to be called on the connector.
			Parent.EntityChanged(this, EntityChangeType.Properties);

			return constructDTO;
		}

		private void CreateConstructDTOElements(ServiceInterfaces.ConnectorGeom.CDE.EngineeredConstructDTO constructDTO)
        {
			// Under WALLS_Configuration100 every WoodWallMember found by the filter becomes an
			// element. Under any other configuration only top and bottom plates, including spliced
			// ones, are kept.
			IEnumerable<IEntity> memberIE = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WALLS_Configuration100)
				? EntityEnumerableUtilities.Filter(InternalEntities, true, typeof(WoodWallMember))
				: EntityEnumerableUtilities.Filter(InternalEntities, true, typeof(WoodWallMember)).Where((member) => MemberIsPlate((IWoodWallMember)member));
			// Members are ordered by descending start Y. A plate starting at Y 96 is therefore
			// listed before one starting at Y 1.5.
			IOrderedEnumerable<IEntity> orderedMembers = memberIE.OrderByDescending((x => ((WoodWallMember)x).Start.Y));
			constructDTO.ElementCollection = new List<ServiceInterfaces.ConnectorGeom.CDE.ConstructElementDTO>();
			foreach (IWoodWallMember member in orderedMembers)
			{
                ServiceInterfaces.ConnectorGeom.CDE.ConstructElementDTO constructElementDTO = new ServiceInterfaces.ConnectorGeom.CDE.ConstructElementDTO();
				LormeNix.ModeledWall.IModeledWallMember memberMW = member as LormeNix.ModeledWall.IModeledWallMember;
                // The member's Thickness fills the DTO Depth and the member's Depth fills the DTO
                // Thickness, and every element is marked as lying on flat.
                constructElementDTO.Depth = memberMW.Thickness;
				constructElementDTO.IsOnFlat = true;
				constructElementDTO.Material = memberMW.Material;
				constructElementDTO.Ring = memberMW.ElevationRing;
				constructElementDTO.Thickness = memberMW.Depth;

				// The angle of the centre segment to horizontal is negated before conversion. A
				// segment at 10 to horizontal is stored with a slope built from -10.
				float angleInDegrees = member.CenterSegment.FindAngleToHorizontal() * -1;
				constructElementDTO.Slope = UnitsFactory.DefaultInstance.InternalToAngle(angleInDegrees);
				
				// The element type is set last from the member type, through the mapping in
				// SetConstructElementDTOType.
				SetConstructElementDTOType(constructElementDTO, member);

				constructDTO.ElementCollection.Add(constructElementDTO);
			}

		}

		// True only for the four plate types: bottom, spliced bottom, top and spliced top plates.
		private bool MemberIsPlate(IWoodWallMember woodWallMember)
        {
			return woodWallMember.Type == MemberType.BottomPlate ||
				woodWallMember.Type == MemberType.SplicedBottomPlate ||
				woodWallMember.Type == MemberType.TopPlate ||
				woodWallMember.Type == MemberType.SplicedTopPlate;
		}

		private void SetConstructElementDTOType(ServiceInterfaces.ConnectorGeom.CDE.ConstructElementDTO constructElementDTO, IWoodWallMember woodWallMember)
        {
			// Bottom plates become structural backing beams and top plates become double
			// structural top plates. Studs, jacks, shorts, diagonals and open-web parts become
			// supporting studs, and the header, corner, backer and beam groups each map to their
			// own element type. Any type not listed falls to NotSet.
			switch (woodWallMember.Type)
			{
				case MemberType.BottomPlate:
				case MemberType.SplicedBottomPlate:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.StructuralBackingBeam;
					break;
				case MemberType.TopPlate:
				case MemberType.SplicedTopPlate:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.DoubleStructuralTopPlate;
					break;
				case MemberType.Stud:
				case MemberType.DiagonalBack:
				case MemberType.Jack:
				case MemberType.Short:
				case MemberType.DiagonalFront:
				case MemberType.OpenWebTruss:
				case MemberType.OpenWebChord:
				case MemberType.OpenWebWeb:
				case MemberType.SplicedStud:
				case MemberType.CustomerSpliceChord:
				case MemberType.CustomerSplicedStud:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.SupportingStud;
					break;
				case MemberType.Header:
				case MemberType.OpenWebHeaderFront:
				case MemberType.OpenWebHeaderBack:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.Header;
					break;
				case MemberType.CornerStud:
				case MemberType.CornerTab:
				case MemberType.LeftEndSheathingLoadingTab:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.SheathingBackingStud;
					break;
				case MemberType.PlainBacker:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.BackingStud;
					break;
				case MemberType.MultipleHeader:
				case MemberType.MultipleHeaderBack:
				case MemberType.Spacer:
				case MemberType.Beam:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.CommonHeader;
					break;
				default:
					constructElementDTO.Type = ServiceInterfaces.ConnectorGeom.CDE.Enums.ElementType.NotSet;
					break;
			}
		}

        #endregion

        #region IHasComponentShapes Implementation

		// Recomputed on every read by calling GetPlanComponentShapes; nothing is cached.
		public override ComponentShape[] PlanComponentShapes
		{
			get
			{
				return GetPlanComponentShapes();
			}
		}

		// Collects critical-stud shapes first, then shear panels, then headers. A container with
		// no internal entities produces no shape.
		public ComponentShape[] GetPlanComponentShapes()
        {
			List<ComponentShape> shapes = new List<ComponentShape>();
			PlanViewTransformer pvt = PlanViewTransformer;

			foreach (CriticalStuds cs in EntityEnumerableUtilities.Filter(this.Entities, false, typeof(CriticalStuds)))
			{
				if (0 < cs.InternalEntities.Count)
				{
					float start, end;
					// The start and end are wall-local positions along the wall. They are placed
					// at local Y 0, moved into plan by the transformer and then projected onto the
					// right and left lines, giving a band that spans the wall thickness. Extents
					// of 12 and 15, for example, give four corners across the wall between those
					// two positions.
					cs.GetStartAndEnd(cs.Properties, out start, out end);

					FPoint pt1 = (FPoint)pvt.Move(new FPoint(start, 0f));
					FPoint pt2 = (FPoint)pvt.Move(new FPoint(end, 0f));

					ComponentShape shape = new ComponentShape
					{
						WorldPlanPolygon = new PolygonN(RightLine.Project(pt1), RightLine.Project(pt2), LeftLine.Project(pt2), LeftLine.Project(pt1)),
						ComponentPly = cs.Properties.Plies,
						ShapeType = EngineeredComponentType.Studs
					};

					shapes.Add(shape);
				}
			}

			foreach (IShearPanelWoodComponent shearComponent in EntityEnumerableUtilities.Filter(this.Entities, false, typeof(IShearPanelComponent)))
			{
				if (0 < (shearComponent as IEntityContainer).InternalEntities.Count)
				{
					// The shear panel already has a four-corner polygon, so each of its four
					// corners is moved into plan coordinates instead of being built from extents.
					Polygon4 shape = shearComponent.PlanPolygon;

					for (int i = 0; i < 4; i++)
					{
						shape[i] = (FPoint)pvt.Move(new PointF(shape[i].X, shape[i].Y));
					}

					ComponentShape cs = new ComponentShape();
					cs.WorldPlanPolygon = new PolygonN(shape);
					cs.ComponentPly = 1;
					cs.ShapeType = EngineeredComponentType.ShearPanel;
					shapes.Add(cs);
				}
			}

			foreach (WoodWallHeader header in EntityEnumerableUtilities.Filter(this.Entities, true, typeof(WoodWallHeader)))
			{
				// A header counts only if it has internal entities and at least one
				// CommonWallMember among its entities.
				if (0 < header.InternalEntities.Count && EntityEnumerableUtilities.Contains(header.Entities, typeof(CommonWallMember), true))
				{
					// Start, End
					float left, right;
					// The left and right extents go through the same move-and-project steps as the
					// critical studs.
					header.Extents(out left, out right);

					FPoint pt1 = (FPoint)pvt.Move(new FPoint(left, 0f));
					FPoint pt2 = (FPoint)pvt.Move(new FPoint(right, 0f));

					ComponentShape csHeader = new ComponentShape();
					csHeader.WorldPlanPolygon = new PolygonN(RightLine.Project(pt1), RightLine.Project(pt2), LeftLine.Project(pt2), LeftLine.Project(pt1));
					csHeader.ComponentPly = 1;
					csHeader.ShapeType = EngineeredComponentType.Header;
					shapes.Add(csHeader);
				}
			}
			return shapes.ToArray();

		}


		#endregion
		// The plies come from the auto stud properties for the EndStud creation type. The extra
		// plies reported alongside are ignored, and the value is cast to int.
		public override int GetAutoCriticalPlies(IStructural s)
		{
			int extraPlies;
			return (int)Properties.AutoStudProps.GetPlies(CriticalStudsCreationType.EndStud, s, out extraPlies);
		}

		public bool ContainsGlobalStudReference
		{
			// A wall is treated as holding the global stud reference exactly when it is the
			// reference wall.
			get { return IsReferenceWall; }
		}

		#region ICommonwallVectorImportElement Members

		/// <summary>
		/// Returns the XML tag.
		/// </summary>
		public override string XMLTag
		{
			get
			{
				return "XML_V3_WOOD_WALL";
			}
		}

		public override String XMLPlaneCutAttribute(Enum lineID)
		{
			// The primary side's line detail maps to the prime attribute and the opposite detail
			// maps to the second attribute. Any other line ID falls through to an empty string.
			if ((WoodWallLineID)lineID == (WoodWallLineID)PrimarySideLineDetail)
			{
				return "XML_V3_WALLLINE_PRIME";
			}
			if ((WoodWallLineID)lineID == (WoodWallLineID)GetOppositeDetail(PrimarySideLineDetail))
			{
				return "XML_V3_WALLLINE_SECOND";
			}

			// Error Invalid LineID
			return String.Empty;
		}

		#endregion

		// The base toggle runs first, and then the child entities are brought into line with the
		// new sides. Toggle-aware children flip themselves, and every sheet zone is reported as
		// area-changed.
		public override void TogglePrimarySecondarySide()
		{
			base.TogglePrimarySecondarySide();
			//Mutate any entities which also need to toggle primary/secondary Members, Critical studs, etc....
			foreach (ITogglePrimarySecondarySide member in EntityEnumerableUtilities.Filter(this.Entities, false, typeof(ITogglePrimarySecondarySide)))
			{
				member.TogglePrimarySecondarySide();
			}
			foreach (ISheetZone sz in EntityEnumerableUtilities.Filter(this.Entities, false, typeof(ISheetZone)))
			{
				EntityChanged(sz, EntityChangeType.AreaChanged);
			}

			//remove and update fake sheathing
			foreach (IFakeSheathing fake in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IFakeSheathing)))
			{
				// All fake sheathing is zeroed before being rebuilt from the secondary sheathing
				// thickness, so no entity keeps a thickness left over from the old side.
				fake.UpdateThickness(0f);
			}
			UpdateFakeSheathing(WallProperties.SecondarySheathingThickness);

			UpdateEdgeSheathing();
			// Edge sheathing is refreshed on this wall and then on each connecting wood wall.
			// Manual nailing region polygons are reflected last.
			foreach (IWoodWall connectingWall in EntityEnumerableUtilities.Filter(ConnectingWalls, false, typeof(IWoodWall)))
			{
				connectingWall.UpdateEdgeSheathing();
			}
			MirrorManualRegionPolygons();
		}

		/// <summary>
		/// Mirrors the polygons of the manual nailing regions since the code doesn't do this by default.
		/// </summary>
		private void MirrorManualRegionPolygons()
		{
			foreach (NailingRegionComponent region in ((IProvideNailingRegionComponents)this).NailingRegionComponents)
			{
				// Only manual-condition regions are reflected; other region types are left
				// unchanged.
				if (region.Properties.RegionType == NailingRegionType.ManualCondition)
				{
					region.PolygonComponents.ReflectRegionPolygon();
				}
			}
		}

		public override bool GeometricTransform(ITransform transform)
		{
			bool result = base.GeometricTransform(transform);
			// The extra fix-ups run only when the base transform succeeded and the transform
			// mirrors. They use a vertical line through the centre of the wall's elevation polygon
			// at index 0 as the mirror line.
			if (result && transform.IsMirrored())
			{
				PolygonN wallPolygon = GetWallElevPolygon(0);
				LineEq lineToMirror = new LineEq(wallPolygon.Centre(), wallPolygon.Centre() + new FPoint(0, 1));
				Transform trans = new Transform();
				trans.Mirror(lineToMirror);

				//Fix up labels pinned to the wall
				foreach (ConsolidatedMaterialListItem item in this.MaterialListItems)
				{
					// Only pinned labels receive a mirrored label segment; unpinned labels are
					// left unchanged.
					if (item.Label.IsPinned)
					{
						item.MirroredLabelLineSeg = trans.TransformLineSeg(item.labelLineSegment);
					}
				}

				//Fix up the panel holdback properties
				float oldLeft = Properties.SheathingProps.LeftEdgePanelHoldback;
				// The left holdback is saved before it is overwritten so the right side can take
				// the old value; holdbacks of left 2 and right 0 become left 0 and right 2. Each
				// AutoSheetZoneProperties.New call returns a new value that must be assigned back
				// to Properties.
				Properties.SheathingProps = AutoSheetZoneProperties.New(Properties.SheathingProps, AutoSheetZoneProperties.Property.LeftEdgePanelHoldback, Properties.SheathingProps.RightEdgePanelHoldback);
				Properties.SheathingProps = AutoSheetZoneProperties.New(Properties.SheathingProps, AutoSheetZoneProperties.Property.RightEdgePanelHoldback, oldLeft);

				// The user-modified flags are swapped in the same way, so each flag stays with the
				// holdback value it belonged to.
				bool oldLeftHoldBackUserModified = Properties.SheathingProps.LeftEdgePanelHoldbackUserModified;
				Properties.SheathingProps = AutoSheetZoneProperties.New(Properties.SheathingProps, AutoSheetZoneProperties.Property.LeftEdgePanelHoldbackUserModified, Properties.SheathingProps.RightEdgePanelHoldbackUserModified);
				Properties.SheathingProps = AutoSheetZoneProperties.New(Properties.SheathingProps, AutoSheetZoneProperties.Property.RightEdgePanelHoldbackUserModified, oldLeftHoldBackUserModified);

				for (int i = 0; i < Properties.MaterialLayersPropertiesList.Count; i++)
				{
					MaterialLayerProperties materialLayers = Properties.MaterialLayersPropertiesList[i];
					if (materialLayers.StrappingProperties != null)
					{
						// Each layer's strapping is mirrored and wrapped in new property objects,
						// and the result is written back at the same index. Layers without
						// strapping are skipped.
						StrappingStruct oldStraps = materialLayers.StrappingProperties.GetStrappingStruct();
						oldStraps.Mirror();
						materialLayers = MaterialLayerProperties.New_StrappingProperties(materialLayers, MaterialStrappingProperties.New_Properties(oldStraps));
						Properties.MaterialLayersPropertiesList[i] = materialLayers;
					}
				}
			}

			return result;
		}

		public override bool SwitchEdges()
		{
			// The left and right stud properties are mirrored before the base class switches the
			// edges.
			Properties.CommonStudProps = CommonStudProperties.New_MirrorLRProps(Properties.CommonStudProps);
			return base.SwitchEdges();
		}
		protected override bool MirrorEdges(ITransform transform)
		{
			PlateInterferenceSettings plateInterferenceSettings = ContainingJob.CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
			// When the plate interference settings ask for it, the five listed stud layouts have
			// their left and right properties mirrored, and the sheathing layout start position is
			// reversed for every layout.
			if( plateInterferenceSettings.ChangeLayoutOnMirrorWall )
			{
				if ((Properties.CommonStudProps.Layout == CommonStudProperties.StudLayout.Staggered92Mils)
					|| (Properties.CommonStudProps.Layout == CommonStudProperties.StudLayout.Staggered150Mils)
					|| (Properties.CommonStudProps.Layout == CommonStudProperties.StudLayout.Single16)
					|| (Properties.CommonStudProps.Layout == CommonStudProperties.StudLayout.Single19_2)
					|| (Properties.CommonStudProps.Layout == CommonStudProperties.StudLayout.SingleDiagonalMember))
				{
					Properties.CommonStudProps = CommonStudProperties.New_MirrorLRProps(Properties.CommonStudProps);
				}
				//The existing start location has opposite direction when MirrorEdges is called
				ReverseSheathingLayoutStartPosition();
			}
			//Need to flip the junction holes too
			if( plateInterferenceSettings.MirrorJunctionsOnMirrorWall )
			{
				foreach (Junction jointCollection in EntityEnumerableUtilities.Filter(Entities, false, typeof(Junction)))
				{
					// Only junctions whose type converts to 0 have their mirrored flag inverted,
					// and only when junction mirroring is enabled.
					if (0 == (int)jointCollection.JunctionType)
					{
						jointCollection.Properties.IsMirrored = !jointCollection.Properties.IsMirrored;
					}
				}
			}

			// Update any brickwork region
			IBrickwork brickWork = AutoBrickwork;
			// Any auto brickwork is refabricated and flagged as a geometry change before the base
			// class mirrors the edges.
			if( null != brickWork )
			{
				((IWallComponent)brickWork).Fabricate();
				EntityChanged( brickWork, EntityChangeType.Geometry );
			}

			base.MirrorEdges(transform);

			// Complex members are mirrored after the base edge mirror, and the method always
			// returns true.
			MirrorComplexWallMembers();

			return true;
		}

		// The plan view transformer is reset first, so the centre line is turned back into
		// wall-local coordinates with an up-to-date transformer. Members are mirrored only in
		// components the user modified, or in every component when the wall is locked.
		private void MirrorComplexWallMembers()
		{
			//Fabricate the Mirrored pieces
			ResetPlanViewTransformer();
			Transform mirrorTrans = new Transform();
			LineEq Center = new LineEq(CenterSegment);
			Center = PlanViewTransformer.Reverse(Center);
			mirrorTrans.Mirror(Center);
			foreach (IWoodWallComponent item in EntityEnumerableUtilities.Filter(Entities, false, typeof(IWoodWallComponent)))
			{
				if (item.UserModified || IsLocked)
				{
					foreach (WoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(item.Entities, typeof(WoodWallMember), true))
					{
						member.MirrorComplex(mirrorTrans);
					}
				}
			}
		}

		private void ReverseSheathingLayoutStartPosition()
		{
			// Top and Bottom swap with each other, and so do CenterLeft and CenterRight. Any other
			// start location is left as it is.
			switch (Properties.SheathingProps.SheetZoneProps.LayoutStartLocation)
			{
				case SheetZoneProperties.LayoutStartLocationType.Bottom:
					// Need to swap the defaults of both
					Properties.SheathingProps = AutoSheetZoneProperties.New( Properties.SheathingProps, AutoSheetZoneProperties.Property.SheetZoneProps, new SheetZoneProperties( Properties.SheathingProps.SheetZoneProps, SheetZoneProperties.Property.LayoutStartLocation, SheetZoneProperties.LayoutStartLocationType.Top ));
					break;
				case SheetZoneProperties.LayoutStartLocationType.Top:
					Properties.SheathingProps = AutoSheetZoneProperties.New( Properties.SheathingProps, AutoSheetZoneProperties.Property.SheetZoneProps, new SheetZoneProperties( Properties.SheathingProps.SheetZoneProps, SheetZoneProperties.Property.LayoutStartLocation, SheetZoneProperties.LayoutStartLocationType.Bottom ));
					break;

				case SheetZoneProperties.LayoutStartLocationType.CenterRight:
					Properties.SheathingProps = AutoSheetZoneProperties.New( Properties.SheathingProps, AutoSheetZoneProperties.Property.SheetZoneProps, new SheetZoneProperties( Properties.SheathingProps.SheetZoneProps, SheetZoneProperties.Property.LayoutStartLocation, SheetZoneProperties.LayoutStartLocationType.CenterLeft ));
					break;
				case SheetZoneProperties.LayoutStartLocationType.CenterLeft:
					Properties.SheathingProps = AutoSheetZoneProperties.New(Properties.SheathingProps, AutoSheetZoneProperties.Property.SheetZoneProps, new SheetZoneProperties(Properties.SheathingProps.SheetZoneProps, SheetZoneProperties.Property.LayoutStartLocation, SheetZoneProperties.LayoutStartLocationType.CenterRight));
					break;
			}
		}


		#region Assignment

		public override bool AssignToLevel(BribeLio level)
		{
			// The old level is captured before the base assignment replaces ContainingLevel.
			BribeLio lastLevel = ContainingLevel;

			if ( base.AssignToLevel(level) )
			{
				// The elevation difference is the wall's new bottom elevation minus the old
				// level's bottom elevation. With values of 120 and 0, every sheet zone point moves
				// down by 120, which keeps the zones in place relative to the wall.
				float heightDifference = EntityBottomElevation - lastLevel.EntityBottomElevation;

				foreach ( ISheetZone sheetZone in EntityEnumerableUtilities.Filter( Entities, true, typeof( ISheetZone ) ) )
				{
					for ( int i = 0; i < sheetZone.ZonePolygon.NumPoints; i++ )
					{
						sheetZone.ZonePolygon[i] = sheetZone.ZonePolygon[i].Translation(0, -heightDifference);
					}
				}

				return true;
			}

			// If the base assignment fails, the sheet zones are not moved and false is returned.
			return false;
		}
		#endregion
	}
}
