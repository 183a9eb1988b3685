/*
 * Works out where plates on a wood wall are broken, trimmed and split, and which areas of the wall
 * stay free for junction nailing and strap blocking. The region methods start from a collection of
 * free areas and cut away the footprint of each component, either its exact shape or the full X
 * band it spans. BreakPlates turns plate-free regions into top and bottom break points and
 * segments through GetBreakLocations, then has each plate component splice itself. Other members
 * trim plates and header plates at outer stud assemblies and junctions, split top plates around a
 * header, and move a collinear overlap holdback onto the nearest stud. Pitch breaks are rebuilt by
 * removing all of them, keeping the user-modified ones, and adding one between each pair of
 * neighbouring wall regions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Utilities;
using Daldaren.Geometry;
using Daldaren.Entity.SheetZones;
using Daldaren.ServiceInterfaces;
using Daldaren.Member;
using Daldaren.Woodwall.Utilities;
using Daldaren.Materials;
using Daldaren.Materials.Enumerations;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.MaterialManagement.BusinessEntities;
using Daldaren.MaterialManagement.BusinessInterfaces;
using Daldaren.Interfaces;
using Daldaren.Entity.PlanChecker;
using Daldaren.Interfaces.MerlinAPI.Truss.LormeNix.CSharp;
using Daldaren.Interfaces.MerlinAPI.WoodWallFrm.LormeNix.CSharp.IWoodWall;
using Daldaren.Interfaces.MerlinAPI.CommonWall.LormeNix.CSharp.ICommonWall;
using Daldaren.Interfaces.MerlinAPI.Wall.LormeNix.CSharp.IWall;
using Daldaren.Materials.NonDesignMaterialSelections;
using Daldaren.Interfaces.MerlinAPI.WoodWallCoreShared.LormeNix.CSharp;
using Daldaren.Interfaces.MerlinAPI.ComponentCoreShared.LormeNix.CSharp;
using Daldaren.DesignInterface;
using Daldaren.MaterialManagement.BusinessInterfaces.FabricateItem;
using Daldaren.MaterialManagement.BusinessInterfaces.Panel;
using EntityWoodWall.Enums;
using Daldaren.EntityWoodWallUtilities.WoodWall.Shared;
using Daldaren.EntityCommonWall;
using Daldaren.Reviewable;
using Daldaren.MaterialManagement.BusinessEntities.ProductTypes;
using Daldaren.MaterialManagement.BusinessEntities.FabricateItem;
using Daldaren.MaterialManagement.BusinessEntities.Panel;
using Daldaren.EntityCommonWall.Helper;
using Daldaren.EntityCommonWallUtilities.CommonWall.Helper;
using Daldaren.EntityCommonwall;
using Daldaren.WoodWallModelingInternal.Utilities;
using Daldaren.ServiceInterfaces.Exceptions;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Utilities.Diagnostics;
using LormeNix.Foundation.Units;
using Daldaren.Defaults.Interfaces;
using Daldaren.Toolkit.Utilities;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.EntityType.BusinessEntities.Identifiers;
using Daldaren.EntityType.BusinessEntities.Utilities;
using Daldaren.EntityType.BusinessManagers;
using Daldaren.Materials.Interfaces;
using Daldaren.Framing;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.Lormenix;
using Daldaren.ServiceManager;
using Daldaren.EntityCommonWall.Structures;
using Daldaren.EntityCommonWallUtilities.CommonWall.Structures;
using Daldaren.PlanChecker;
using Daldaren.Entity.Utilities.PlanChecker.Shared;
using Daldaren.ComponentUtilities;
using Daldaren.ModeledWall;
using Daldaren.ModeledWall.Interface;
using Daldaren.FramingModel.Interfaces;
using Daldaren.ModeledTruss.Interface;
using Daldaren.Materials.ModelAccess;
using Daldaren.Settings;
using Daldaren.BuildingCode;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Geometry.Utilities;
using Daldaren.Truss.Helper.Interfaces;
using Daldaren.Panelization;
using Daldaren.ServiceInterfaces.Structs;
using Daldaren.Documents.Panel;
using Daldaren.Materials.Plugin.BusinessInterface;
using Daldaren.Materials.Plugin.BusinessEntities;
using Daldaren.Materials.Plugin.BusinessEntities.ProductTypes;
using Daldaren.PanelDocument.BusinessEntities;
using Daldaren.ServiceInterfaces.PlanCheckerMaterial;
using Daldaren.PropertiesWoodWall;
using Daldaren.PropertiesCommonWall;
using Daldaren.Entity.Truss;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.EntityCommonWall.Commands.ContextMenu;
using Daldaren.Panelization.MetalSkin;
using Daldaren.TrussBase.Interfaces;
using Daldaren.MerlinLicense;
using Daldaren.MaterialManagement.Constants;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using Daldaren.Compatibility;
using Daldaren.Framing.ProductConstruction.Components.MemberPosition;
using Daldaren.Materials.Constants;
using System.Resources;
using Daldaren.Entity.Structures;
using Daldaren.ServiceInterfaces.Plugin;
using Daldaren.Materials.Plugin.Common;
using Daldaren.EntityWoodWallModelingInternal.LormeNix.Dynamics;
using Daldaren.Entity.Representations;
using Daldaren.EntityCommonwallUtilities;
using Daldaren.Woodwall.RoughOpenings;
using Daldaren.Entity.Utilities.Help_Messages;
using Daldaren.PanelDocument;
using Daldaren.Documents.StructuralComponents;
using Daldaren.ServiceInterfaces.Member;
using Daldaren.Entity.Utilities;
using Daldaren.Entity.AssemblyView802.Thermals;
using Daldaren.ServiceInterfaces.MaterialsPluginClasses;
using Daldaren.ServiceInterfaces.Thermals;
using Daldaren.ServiceInterfaces.Options.Walls;
using Daldaren.ServiceInterfaces.SearchAndView.SelectionQuery.Filter;
using Daldaren.EntityOptions;
using Daldaren.PanelDocumentXml;
using Daldaren.EntityCommonwallUtilities.Structures;
using Daldaren.Entity.Framing;
using Daldaren.EntityMemberProblem;
using Daldaren.LoadCalc;
using Daldaren.ServiceInterfaces.Direction;
using Daldaren.EntityOptions.Wall;
using Daldaren.PanelDocumentXml.DrawingFlair.Structures;
using Daldaren.Entity.PanelDoc;
using Daldaren.ServiceInterfaces.WoodWall;
using Daldaren.WoodWallModelingInternal;
using Daldaren.PanelDocumentXml.AutomationTrace;
using Daldaren.StudGeneration;
using Daldaren.Entity.Globalization;
using Daldaren.ServiceInterfaces.NailedSurfaces;
using Daldaren.ServiceInterfaces.LicenseSecurity;
using Daldaren.ServiceInterfaces.SearchAndView.ComplexDeckingModel;
using Daldaren.ServiceInterfaces.CsvFileExchange;
using Daldaren.PersistencePanelDocumentXml.PDF;
using Daldaren.PersistenceOverlapFixup;
using Daldaren.Persistence.Utilities.AssemblyLoader;
using Daldaren.ServiceInterfacesExtensions;
using Daldaren.DocumentExchange;
using Daldaren.PanelDocumentUtilities;
using Daldaren.ServiceInterfaces.AutomationValidation;
using Daldaren.PanelDocXMLGeneration;
using Daldaren.ServiceInterfaces.AutomationValidation.XmlWall;
using Daldaren.Entity.WoodWallAutomation.StudReference;
using Daldaren.PanelDocumentXml.SD.WoodWall;
using Daldaren.EntityWoodWallUtilities.WoodWall.Reproduce;
using Daldaren.EntityMemberProblem.Constraints;
using Daldaren.EntityCommonWallUtilities.CommonWall.DragDrop;
using Daldaren.MaterialManagement.BusinessEntities.Options;
using Daldaren.ServiceInterfaces.Importing.DependencyInjection;
using Daldaren.MaterialManagement.BusinessInterfaces.Beam;
using LormeNix.Engineering.Plugins.ComplexStructuralMaterials.SDK;
using LormeNix.Core.Serialization;
using LormeNix.Common.BusinessEntities.QOL;
using LormeNix.Common.BusinessManagers;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.Beams;
using Daldaren.EntityCommonWallUtilities.CommonWall.AutomationTrace;
using LormeNix.EngineeringPlugins.ComplexStructuralMaterials.SPIALInterfaces.Automation.PlanChecker;
using Daldaren.PanelDocumentUtilities.CreateItemList;
using LormeNix.EngineeringPlugins.ComplexStructuralMaterials.SDK.Modeling;
using Daldaren.MaterialManagement.BusinessInterfaces.WoodWallMaterials;
using Daldaren.ServiceInterfaces.SearchAndView.IModelData;
using LormeNix.MaterialManagement.BusinessInterfaces.Platform;
using Daldaren.PanelDocXMLGeneration.Request;
using LormeNix.Materials.Common.Resource.Applications;
using Daldaren.ServiceInterfaces.AutomaticDimensioning;

namespace Daldaren.Entity
{
	internal partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall
	{
		/// <summary>
		/// Cuts one component's footprint out of the free-area collections, so it runs once per
		/// component with the same collections. The collections are passed by ref because most
		/// cases build a new collection rather than changing the old one. For a component spanning
		/// X 30 to 50 on a free area from 0 to 100, the result is the part toward the start of 30
		/// joined with the part toward the end of 50, so the band from 30 to 50 is dropped at every
		/// height.
		/// </summary>
		private void UpdateAvailableJunctionFabricationRegions(IWoodWallComponent component, ref Region2DCollection availableRegionsForJunctionNailing, ref Region2DCollection criticalStudRegionsForAutoJunctions, ref Region2DCollection availableRegionsForAutoJunction)
		{
			float startX;
			float endX;
			// Component types not listed here leave all three collections unchanged.
			switch (component.ComponentTypeName)
			{
			case WoodWallComponent.BottomPlate:
			case WoodWallComponent.TopPlate:
				// Plates remove only their own region shapes, so free area above or below them in
				// the same X range is kept.
				availableRegionsForJunctionNailing.Remove(component.Regions);
				break;
			case WoodWallComponent.ManuallyAddedPieces:
				// Only vertical members cut anything away; horizontal manually added members leave
				// the free areas as they are.
				foreach (IWoodWallMember current in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)component, typeof(IWoodWallMember), false))
				{
					IWallMember wallMember = (IWallMember)current;
					if (wallMember.IsVertical)
					{
						// The band removed runs from the first point of the member's left edge to
						// the first point of its right edge.
						float item = wallMember.LeftSegment[0].X;
						float item2 = wallMember.RightSegment[0].X;
						availableRegionsForJunctionNailing = availableRegionsForJunctionNailing.GetEverythingTowardsStart(item) + availableRegionsForJunctionNailing.GetEverythingTowardsEnd(item2);
					}
				}
				break;
			case WoodWallComponent.ShearPanel:
				// A shear panel with a real assembly type removes only its own shape. With type
				// None it removes its whole X band, the same as the generic cases below.
				if (((ShearPanelWoodComponent)component).Properties.PanelType != ShearAssemblyType.None)
				{
					availableRegionsForJunctionNailing.Remove(component.Regions);
				}
				else
				{
					component.Extents(out startX, out endX);
					availableRegionsForJunctionNailing = availableRegionsForJunctionNailing.GetEverythingTowardsStart(startX) + availableRegionsForJunctionNailing.GetEverythingTowardsEnd(endX);
				}
				break;
			case WoodWallComponent.BeamPocket:
			case WoodWallComponent.StartStud:
			case WoodWallComponent.EndStud:
			case WoodWallComponent.Opening:
			case WoodWallComponent.PitchBreak:
			case WoodWallComponent.Subassembly:
			case WoodWallComponent.Portal:
				component.Extents(out startX, out endX);
				availableRegionsForJunctionNailing = availableRegionsForJunctionNailing.GetEverythingTowardsStart(startX) + availableRegionsForJunctionNailing.GetEverythingTowardsEnd(endX);
				break;
			case WoodWallComponent.Junction:
				component.Extents(out startX, out endX);
				availableRegionsForJunctionNailing = availableRegionsForJunctionNailing.GetEverythingTowardsStart(startX) + availableRegionsForJunctionNailing.GetEverythingTowardsEnd(endX);
				// Manually input junctions are also taken out of the auto-junction area. Other
				// junctions only reduce the nailing area.
				if ((component as IJunction).IsManuallyInput)
				{
					availableRegionsForAutoJunction = availableRegionsForAutoJunction.GetEverythingTowardsStart(startX) + availableRegionsForAutoJunction.GetEverythingTowardsEnd(endX);
				}
				break;
			case WoodWallComponent.CriticalStud:
				CriticalStuds criticalStuds = component as CriticalStuds;
				// Every critical stud is recorded for auto junctions, but only a nailer also
				// blocks its X band from junction nailing.
				criticalStudRegionsForAutoJunctions.Add(criticalStuds.Regions);
				if (criticalStuds.IsNailer)
				{
					component.Extents(out startX, out endX);
					availableRegionsForJunctionNailing = availableRegionsForJunctionNailing.GetEverythingTowardsStart(startX) + availableRegionsForJunctionNailing.GetEverythingTowardsEnd(endX);
				}
				break;
			}
		}
		/// <summary>
		/// Removes from availableRegions, which is changed in place, the footprint of the wall's
		/// low-order components. A single SortAndClean runs at the end, after all the fast
		/// removals.
		/// </summary>
		private void UpdateAvailableOpeningStrapBlockingFabricationRegions(Region2DCollection availableRegions)
		{
			foreach (IWoodWallComponent current in this.Components)
			{
				// Components with a SortValue of 2500 or more are skipped, and so are sheet zones.
				if (current.SortValue < 2500 && !(current is ISheetZone))
				{
					// Plates and shear components remove their regions directly. Other components
					// first gather a combined footprint.
					if (current is Plates || current is IShearComponent)
					{
						availableRegions.__RemoveFast(current.Regions);
					}
					else
					{
						// The footprint is a beam region or the rough-opening holes, plus the
						// regions of every member nested anywhere below the component.
						Region2DCollection region2DCollection = new Region2DCollection();
						if (current is BeamPocket)
						{
							region2DCollection.__AddFast(((BeamPocket)current).BeamRegion);
						}
						else
						{
							if (current is IContainRoughOpenings)
							{
								foreach (IRoughOpening current2 in ((IContainRoughOpenings)current).ContainedRoughOpenings)
								{
									// Each hole is computed in this wall's coordinates so that it
									// lines up with the regions being removed.
									Polygon4 poly = current2.CalcAbsoluteOpeningHoleExtents(this);
									region2DCollection.__AddFast(new Region2D(poly));
								}
							}
						}
						foreach (WoodWallMember current3 in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)current, typeof(WoodWallMember), true))
						{
							region2DCollection.__AddFast(current3.Regions);
						}
						availableRegions.__RemoveFast(region2DCollection);
					}
				}
			}
			availableRegions.SortAndClean();
		}
		/// <summary>
		/// Auto-splices the top and bottom plates at the edges of the areas that have no plates.
		/// Nothing happens if any plate already has user-modified cutting or if AutoSplice is
		/// turned off for the wall.
		/// </summary>
		private void BreakPlates(Region2DCollection regionsWithoutPlates)
		{
			if (this.WallPlatesContainUserModifiedCutting)
			{
				return;
			}
			if (!this.Properties.PerWallPlateProps.AutoSplice)
			{
				return;
			}
			FPointArray fPointArray = null;
			FPointArray fPointArray2 = null;
			ArrayList topBreakSegments = null;
			ArrayList btmBreakSegments = null;
			// The out arguments come in the order top points, top segments, bottom points, bottom
			// segments. fPointArray2 therefore holds the top breaks and fPointArray holds the
			// bottom breaks.
			this.GetBreakLocations(regionsWithoutPlates, out fPointArray2, out topBreakSegments, out fPointArray, out btmBreakSegments);
			TopPlates topPlates = this.GetPlateComponent(true) as TopPlates;
			BottomPlates bottomPlates = this.GetPlateComponent(false) as BottomPlates;
			// Each plate component is checked on its own, so a user-modified top plate does not
			// stop the bottom plate from being spliced, and the reverse.
			if (!topPlates.UserModified)
			{
				topPlates.AutoSplicePlates(fPointArray2, topBreakSegments);
			}
			if (!bottomPlates.UserModified)
			{
				bottomPlates.AutoSplicePlates(fPointArray, btmBreakSegments);
			}
		}
		/// <summary>
		/// True as soon as any Plates entity under this wall reports user-modified cutting. It is
		/// false when there are no such entities or none has such cutting.
		/// </summary>
		public bool WallPlatesContainUserModifiedCutting
		{
			get
			{
				foreach (object current in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(Plates), false))
				{
					Plates plates = (Plates)current;
					if (plates.ContainsUserModifiedCutting)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Collects the places where plates must break. The point lists are kept sorted by X, and
		/// the segment lists are in the order the members are found. Vertical members give points
		/// and horizontal members give segments. A member counts only if it touches the edge of a
		/// plate-free region.
		/// </summary>
		public void GetBreakLocations(Region2DCollection regionsWithoutPlates, out FPointArray topBreakPoints, out ArrayList topBreakSegments, out FPointArray btmBreakPoints, out ArrayList btmBreakSegments)
		{
			topBreakPoints = new FPointArray();
			topBreakSegments = new ArrayList();
			btmBreakPoints = new FPointArray();
			btmBreakSegments = new ArrayList();
			foreach (WoodWallMember current in EntityEnumerableUtilities.Filter(this.Entities, true, new Type[]
			{
				typeof(WoodWallMember)
			}))
			{
				FPoint start = current.Start;
				FPoint end = current.End;
				if (current.IsVertical)
				{
					LineEq centerLine = current.CenterLine;
					// The center line satisfies Ax + By + C = 0, and for a vertical line B is
					// zero, so x = -C / A. For example, A = 1 and C = -48 gives x = 48.
					float num = -centerLine.C / centerLine.A;
					if (regionsWithoutPlates.GetRegionsWithXValue(num).Count != 0)
					{
						FPoint topMostPoint = regionsWithoutPlates.GetTopMostPoint(num);
						FPoint btmMostPoint = regionsWithoutPlates.GetBtmMostPoint(num);
						// The stud's end must lie within about 0.003 of the top of the plate-free
						// area (squared distance under 1e-05). This means the stud runs right up
						// to where the top plate is missing.
						if (end.DistanceSq(topMostPoint) < 1e-05f)
						{
							// This is a sorted insert by X. With breaks at 10 and 30, a new point
							// at 20 goes in at index 1. A point with an equal X goes after the
							// existing one, because the test is strict, and a point larger than
							// all the others is appended.
							for (int i = 0; i <= topBreakPoints.Count; i++)
							{
								if (i == topBreakPoints.Count)
								{
									topBreakPoints.Add(topMostPoint);
									break;
								}
								if (topMostPoint.X < topBreakPoints[i].X)
								{
									topBreakPoints.Insert(i, topMostPoint);
									break;
								}
							}
						}
						// The same rule applies at the bottom: the stud's start must meet the
						// lowest point of the plate-free area.
						if (start.DistanceSq(btmMostPoint) < 1e-05f)
						{
							for (int i = 0; i <= btmBreakPoints.Count; i++)
							{
								if (i == btmBreakPoints.Count)
								{
									btmBreakPoints.Add(btmMostPoint);
									break;
								}
								if (btmMostPoint.X < btmBreakPoints[i].X)
								{
									btmBreakPoints.Insert(i, btmMostPoint);
									break;
								}
							}
						}
					}
				}
				else
				{
					// For horizontal members, only the regions covering the member's center X are
					// checked.
					FPoint item = current.Poly.Centre();
					LineEq leftLine = current.LeftLine;
					LineEq rightLine = current.RightLine;
					LineSeg ls = new LineSeg(leftLine.Project(start), leftLine.Project(end));
					LineSeg ls2 = new LineSeg(rightLine.Project(start), rightLine.Project(end));
					// Projecting start and end onto both side lines gives the member's two long
					// edges. The edge whose first point has the higher Y is taken as the top edge.
					bool flag = ls[0].Y > ls2[0].Y;
					LineSeg topSegment = flag ? ls : ls2;
					LineSeg segment = flag ? ls2 : ls;
					foreach (Region2D current2 in regionsWithoutPlates.GetRegionsWithXValue(item.X))
					{
						LineSeg item2;
						// An overlap with a region's top edge becomes a top break segment. The
						// bottom edge is checked only when the top edge does not overlap, so one
						// region adds at most one segment per member.
						if (current2.TopSeg.Overlap(topSegment, Units.ToleranceDistance, out item2, 0.0025f))
						{
							topBreakSegments.Add(item2);
						}
						else
						{
							if (current2.BtmSeg.Overlap(segment, Units.ToleranceDistance, out item2, 0.0025f))
							{
								btmBreakSegments.Add(item2);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Finds the center X of the vertical member touching the chosen plate that lies closest to
		/// startLocation. For Start it searches at or before startLocation, and for End at or after
		/// it, within the tolerance. If no member qualifies, startLocation is returned. For
		/// example, for Start with startLocation 48 and studs at 16, 32 and 64, the result is 32.
		/// </summary>
		private float FindClosestStudPositionTouchingPlate(WallInputEnd inputEnd, bool top, float startLocation)
		{
			// The sentinel is the far extreme of each search direction, so that any qualifying
			// stud replaces it.
			float num = (inputEnd == WallInputEnd.End) ? float.MaxValue : float.MinValue;
			float toleranceDistance = Units.ToleranceDistance;
			foreach (WoodWallMember current in EntityEnumerableUtilities.Filter(this.Entities, true, new Type[]
			{
				typeof(WoodWallMember)
			}))
			{
				if (current.VerticalMemberTouchesPlate(top))
				{
					LineEq centerLine = current.CenterLine;
					float num2 = -centerLine.C / centerLine.A;
					// For Start, a candidate must be below startLocation plus the tolerance and
					// beyond the current best by more than the tolerance, which moves the best
					// toward startLocation. For End the comparisons are mirrored.
					if ((inputEnd == WallInputEnd.Start && num2 < startLocation + toleranceDistance && num2 > num + toleranceDistance) || (inputEnd == WallInputEnd.End && num2 > startLocation - toleranceDistance && num2 < num - toleranceDistance))
					{
						num = num2;
					}
				}
			}
			// If the sentinel is still in place, no stud qualified.
			if (num == float.MaxValue || num == float.MinValue)
			{
				num = startLocation;
			}
			return num;
		}
		/// <summary>
		/// Solves the segment's line Ax + Bz + C = 0 for z at two X values. For example, with A =
		/// -0.5, B = 1 and C = 0, x = 10 gives z = 5. B must not be zero, which means the segment
		/// must not be vertical.
		/// </summary>
		private void GetZs(LineSeg segment, float x1, float x2, out float z1, out float z2)
		{
			LineEq lineEq = new LineEq(segment);
			z1 = -(lineEq.A * x1 + lineEq.C) / lineEq.B;
			z2 = -(lineEq.A * x2 + lineEq.C) / lineEq.B;
		}
		/// <summary>
		/// Trims the top or bottom plates and headers at each outer stud assembly and junction,
		/// then extends that component through the plate stack it was cut back from. Any placement
		/// other than None or Top is treated as bottom.
		/// </summary>
		private void TrimHeaderPlates(EntityCollection outerComponents)
		{
			if (this.Properties.PerWallPlateProps.CreateWallHeaderPlacement == WallHeaderPlacement.None)
			{
				return;
			}
			bool isTop = this.Properties.PerWallPlateProps.CreateWallHeaderPlacement == WallHeaderPlacement.Top;
			foreach (IWoodWallComponent current in outerComponents)
			{
				bool isStart;
				OuterStudAssembly outerStudAssembly;
				if ((outerStudAssembly = (current as OuterStudAssembly)) != null)
				{
					// For an outer stud assembly, the side comes from its wall end; for a
					// junction, from StartComponent. Components of any other kind are skipped.
					isStart = (outerStudAssembly.WallEnd == WallInputEnd.Start);
				}
				else
				{
					IJunction junction = current as IJunction;
					if (junction == null)
					{
						continue;
					}
					isStart = junction.StartComponent;
				}
				float num = 0f;
				IEditablePlates plateComponent = this.GetPlateComponent(isTop);
				// The cutting plane sits on the component's inner face: its end-most X at the
				// start of the wall and its start-most X at the end.
				Plane3D cuttingPlane = Plates.GetCuttingPlane(isStart ? current.Regions.EndMostX : current.Regions.StartMostX, 0f, isStart);
				foreach (IEntity current2 in ((IEntityParent)(plateComponent as IEntityContainer)).Entities)
				{
					PlateRow plateRow = current2 as PlateRow;
					if (plateRow != null)
					{
						float num2 = 0f;
						foreach (IWoodWallMember current3 in EntityEnumerableUtilities.Filter(plateRow.Entities, false, new Type[]
						{
							typeof(IWoodWallMember)
						}))
						{
							if (current3.Type == MemberType.Plate)
							{
								if (current3.IntersectsPlane(cuttingPlane))
								{
									current3.TrimToPlane(cuttingPlane, isStart);
								}
								// Each plate row adds the width of its thickest plate to the stack
								// height num.
								num2 = Math.Max(num2, current3.Properties.ThinWidth);
							}
						}
						num += num2;
					}
					else
					{
						WoodWallHeader woodWallHeader = current2 as WoodWallHeader;
						// Headers are trimmed and counted only when ExtendEndStuds is set on the
						// matching plate properties. A header then adds its full vertical extent.
						// For example, two 1.5 plate rows and a 3.5 header give num = 6.5.
						bool flag = isTop ? this.Properties.TopPlateProps.ExtendEndStuds : this.Properties.BottomPlateProps.ExtendEndStuds;
						if (woodWallHeader != null & flag)
						{
							foreach (IWoodWallMember current4 in EntityEnumerableUtilities.Filter(woodWallHeader.Entities, false, new Type[]
							{
								typeof(IWoodWallMember)
							}))
							{
								if (current4.IntersectsPlane(cuttingPlane))
								{
									current4.TrimToPlane(cuttingPlane, isStart);
								}
							}
							num += Math.Abs(woodWallHeader.Regions.TopMostY - woodWallHeader.Regions.BottomMostY);
						}
					}
				}
				// The component is changed only when the stack has real height.
				if (num > Units.ToleranceDistance)
				{
					if (current is OuterStudAssembly)
					{
						LineEq line;
						if (isTop)
						{
							// The outer stud members are trimmed to a horizontal line num beyond
							// the component's top, or below its bottom for bottom placement.
							line = new LineEq(new FPoint(current.Regions.StartMostX, current.Regions.TopMostY + num), new FPoint(current.Regions.EndMostX, current.Regions.TopMostY + num));
						}
						else
						{
							line = new LineEq(new FPoint(current.Regions.StartMostX, current.Regions.BottomMostY - num), new FPoint(current.Regions.EndMostX, current.Regions.BottomMostY - num));
						}
						foreach (IEntity current5 in EntityEnumerableUtilities.Filter(((IEntityParent)current).Entities, false, new Type[]
						{
							typeof(IWoodWallMember)
						}))
						{
							((IWoodWallMember)current5).TrimToLine(line, !isTop);
						}
					}
					else
					{
						IJunction junction2 = (IJunction)current;
						Region2DCollection region2DCollection = ((IWoodWallComponent)junction2).Regions;
						Region2D region2D;
						if (isTop)
						{
							// For a junction, a strip num high is built over its full X span,
							// directly above or below its current regions.
							region2D = new Region2D(region2DCollection.StartMostX, region2DCollection.TopMostY, region2DCollection.TopMostY + num, region2DCollection.EndMostX, region2DCollection.TopMostY, region2DCollection.TopMostY + num);
						}
						else
						{
							region2D = new Region2D(region2DCollection.StartMostX, region2DCollection.BottomMostY - num, region2DCollection.BottomMostY, region2DCollection.EndMostX, region2DCollection.BottomMostY - num, region2DCollection.BottomMostY);
						}
						((IWoodWallComponent)junction2).AvailableRegions = region2DCollection;
						((IWoodWallComponent)junction2).AvailableRegions.Add(region2D);
						((IWallComponent)junction2).Fabricate();
					}
				}
			}
		}
		/// <summary>
		/// Applies the same trim to every plate row of the top or bottom plates. It returns false
		/// only when no plate component exists, and true even if there are no rows.
		/// </summary>
		public bool TrimPlates(PlateEditType editType, float left, float leftAngle, float right, float rightAngle, bool isTop)
		{
			IEditablePlates plateComponent = this.GetPlateComponent(isTop);
			if (plateComponent == null)
			{
				return false;
			}
			foreach (IEntity current in ((IEntityParent)(plateComponent as IEntityContainer)).Entities)
			{
				PlateRow plateRow = current as PlateRow;
				if (plateRow != null)
				{
					plateRow.TrimPlates(editType, left, leftAngle, right, rightAngle);
				}
			}
			return true;
		}
		/// <summary>
		/// Trims only the row of the given plate type. It returns false when either the plate
		/// component or that row is missing.
		/// </summary>
		private bool TrimPlates(PlateEditType editType, float left, float leftAngle, float right, float rightAngle, bool isTop, PlateType type)
		{
			IEditablePlates plateComponent = this.GetPlateComponent(isTop);
			if (plateComponent == null)
			{
				return false;
			}
			PlateRow plateRow = plateComponent.GetPlateRow(type);
			if (plateRow == null)
			{
				return false;
			}
			plateRow.TrimPlates(editType, left, leftAngle, right, rightAngle);
			return true;
		}
		/// <summary>
		/// Splits the top plate rows where a header polygon sits, using only the polygon's left,
		/// right and top values.
		/// </summary>
		public void SplitPlates(PolygonN hdrPoly, bool removePartiallyOverlappedPlate)
		{
			float startMostX = hdrPoly.Left();
			float endMostX = hdrPoly.Right();
			TopPlates topPlates = this.GetPlateComponent(true) as TopPlates;
			// Under the c301AutoJunction configuration, num is three times the tall-stud material
			// width, for example 4.5 for a width of 1.5. Otherwise it is 0. A split point closer
			// than num to a plate end is skipped, so no tiny piece is created.
			float num = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.c301AutoJunction) ? (this.CommonStudComponent.Properties.MatTallStuds.SelectedInstanceMaterial.ActualWidth * 3f) : 0f;
			if (topPlates != null)
			{
				// When the top rake is a single horizontal segment, each row is split as a whole.
				// Otherwise each horizontal plate member is handled over its own X overlap with
				// the header.
				bool flag = base.TopRakeSegments.Count == 1 && ((LineSeg)base.TopRakeSegments[0]).IsHorizontal(Units.ToleranceDistance);
				foreach (PlateRow current in EntityEnumerableUtilities.Filter(topPlates.Entities, false, new Type[]
				{
					typeof(PlateRow)
				}))
				{
					if (current != null)
					{
						if (flag)
						{
							// A row whose top does not rise above the header top is split by the
							// whole header polygon.
							if (current.Regions.TopMostY <= hdrPoly.Top() + Units.ToleranceDistance)
							{
								current.SplitPlate(hdrPoly);
							}
							else
							{
								// A row that only partly overlaps the header in height is split by
								// the polygon if removePartiallyOverlappedPlate is set. Otherwise
								// it is split only at the header ends. For example, with num 4.5,
								// a header starting at 102 on a row starting at 100 is not split
								// at 102, because the distance is 2.
								if (current.Regions.BottomMostY < hdrPoly.Top() - Units.ToleranceDistance)
								{
									if (removePartiallyOverlappedPlate)
									{
										current.SplitPlate(hdrPoly);
									}
									else
									{
										if (!FloatingPointExtensions.IsGreaterThanOrEqual(num, Math.Abs(startMostX - current.Regions.StartMostX), Units.ToleranceDistance))
										{
											current.SplitPlate(startMostX);
										}
										if (!FloatingPointExtensions.IsGreaterThanOrEqual(num, Math.Abs(endMostX - current.Regions.EndMostX), Units.ToleranceDistance))
										{
											current.SplitPlate(endMostX);
										}
									}
								}
							}
						}
						else
						{
							foreach (IWoodWallMember current2 in EntityEnumerableUtilities.GetAllEntitiesOfType(current.Entities, typeof(IWoodWallMember), false))
							{
								if (current2.LeftSegment.IsHorizontal(Units.ToleranceDistance))
								{
									// Only members whose X range truly overlaps the header are
									// split, and only over the overlap from num2 to num3.
									if (startMostX < current2.Regions.EndMostX && endMostX > current2.Regions.StartMostX)
									{
										float num2 = Math.Max(startMostX, current2.Regions.StartMostX);
										float num3 = Math.Min(endMostX, current2.Regions.EndMostX);
										if (hdrPoly.Top() >= current2.Regions.TopMostY - Units.ToleranceDistance)
										{
											current.SplitPlate(num2, num3);
										}
										else
										{
											if (current2.Regions.BottomMostY < hdrPoly.Top() - Units.ToleranceDistance)
											{
												if (removePartiallyOverlappedPlate)
												{
													current.SplitPlate(num2, num3);
												}
												else
												{
													float startMostX2 = current2.Regions.StartMostX;
													float endMostX2 = current2.Regions.EndMostX;
													if (!FloatingPointExtensions.IsGreaterThanOrEqual(num, Math.Abs(num2 - startMostX2), Units.ToleranceDistance))
													{
														current.SplitPlate(num2);
													}
													if (!FloatingPointExtensions.IsGreaterThanOrEqual(num, Math.Abs(num3 - endMostX2), Units.ToleranceDistance))
													{
														current.SplitPlate(num3);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Moves this wall's top outer-plate holdback toward the preferred overlap distance, so
		/// that it ends on the closest stud touching the top plate. The other wall's matching right
		/// holdback is then set to the same amount with the opposite sign.
		/// </summary>
		private void MoveOverlapHoldbackToClosestStud(Region2DCollection regionsWithoutPlates)
		{
			IEditablePlates plateComponent = this.GetPlateComponent(true);
			if (plateComponent != null)
			{
				if (plateComponent.HasAttachedOuterPlate())
				{
					Plates.HoldBack outerPlateLeftHoldBack = plateComponent.OuterPlateLeftHoldBack;
					if (outerPlateLeftHoldBack != null)
					{
						ConnectionObject connection = outerPlateLeftHoldBack.Connection;
						if (!(connection == null))
						{
							IWoodWall right = connection.Supporter as IWoodWall;
							IWoodWall left = connection.Supported as IWoodWall;
							// wallOther is whichever wall of the connection is not this one.
							IWoodWall wallOther = (right == this) ? left : right;
							// Both walls must share the collinear setting, and this wall must use
							// a holdback connection with a positive preferred overlap and
							// OverlapVTPToClosestStud enabled.
							if (right.Properties.TopPlateProps.CollinearConnection == left.Properties.TopPlateProps.CollinearConnection && this.Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.CollinearWithHoldback && this.WallIntersectionProps.VTP_JobProperties.PreferredOverlapDistance > Units.ToleranceDistance && this.WallIntersectionProps.VTP_JobProperties.OverlapVTPToClosestStud && plateComponent.HasAttachedOuterPlate())
							{
								bool flag = base.LeftEnd == WallInputEnd.Start;
								if (outerPlateLeftHoldBack.HeldToCollinearPlate)
								{
									// num is the X of the wall's left end, b is the opposite end,
									// and num2 is where the current holdback ends. The preferred
									// position is measured inward from num.
									float num = flag ? this.StartMostX : this.EndMostX;
									float b = flag ? this.EndMostX : this.StartMostX;
									float preferredOverlapDistance = flag ? (this.WallIntersectionProps.VTP_JobProperties.PreferredOverlapDistance + num) : (num - this.WallIntersectionProps.VTP_JobProperties.PreferredOverlapDistance);
									float num2 = flag ? (outerPlateLeftHoldBack.Holdback + num) : (num - outerPlateLeftHoldBack.Holdback);
									float num3;
									IEditablePlates editablePlates;
									NonDesignMaterialSelection nonDesignMaterialSelection;
									// The move is made only if the allowed tie plate holdback
									// reaches at least the preferred overlap.
									if (this.GetAllowedTiePlateHoldback(true, flag, out num3, out editablePlates, out nonDesignMaterialSelection) >= this.WallIntersectionProps.VTP_JobProperties.PreferredOverlapDistance + Units.ToleranceDistance)
									{
										float difference = this.WallIntersectionProps.VTP_JobProperties.ExtensionTolerance;
										// If the holdback already reaches the far end of the wall,
										// it is left alone.
										if (!(Math.Abs(b - num2) < Units.ToleranceDistance))
										{
											float num4 = this.FindClosestStudPositionTouchingPlate(base.LeftEnd, true, preferredOverlapDistance);
											if (Math.Abs(num4 - num2) > Units.ToleranceDistance)
											{
												// num5 is the distance from the left end to the
												// chosen stud. For example, with the start at 0, a
												// preferred overlap of 48 and studs at 32 and 64,
												// the stud is at 32, num5 = 32, and the new holdback
												// is 32 plus ExtensionTolerance.
												float num5 = flag ? (num4 - num) : (num - num4);
												plateComponent.OuterPlateLeftHoldBack = Plates.HoldBack.Modify(outerPlateLeftHoldBack, num5 + difference, outerPlateLeftHoldBack.AngleHoldback, false);
												plateComponent.GetPlateRow(PlateType.Outer).FabricateHoldback(flag, 0f, num);
												IEditablePlates plateComponent2 = wallOther.GetPlateComponent(true);
												ConnectionObject connectionObject = wallOther.WallConnections_Get(this);
												// The other wall receives -num5 as its right
												// holdback and is told of a geometry change, so that
												// it can update its plates.
												plateComponent2.OuterPlateRightHoldBack = Plates.HoldBack.NewInstance(-num5, 0f, connectionObject, true);
												((IEntityParent)wallOther).EntityChanged((IEntity)plateComponent2, EntityChangeType.Geometry);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		private void SortComponents()
		{
			try
			{
				// Puts the internal entities into fabrication order. Any exception from the sort
				// is passed on to the caller.
				this.InternalEntities.Sort(new WoodWall.ComponentSorter(WoodWall.SortType.Fabrication));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Removes every sloped and stepped pitch break and returns only the user-modified ones.
		/// For example, with three breaks of which one was modified, all three are removed and a
		/// list of one is returned.
		/// </summary>
		private List<PitchBreak> RemovePitchBreaks()
		{
			List<PitchBreak> list = new List<PitchBreak>();
			// The loop walks backward so that removing an entity does not shift the indices still
			// to be visited.
			for (int i = this.InternalEntities.Count - 1; i >= 0; i--)
			{
				IEntity entity = this.InternalEntities[i];
				if (entity is SlopedPitchBreak || entity is SteppedPitchBreak)
				{
					PitchBreak pitchBreak = entity as PitchBreak;
					if (pitchBreak.UserModified)
					{
						list.Add(pitchBreak);
					}
					this.RemoveEntity(entity);
				}
			}
			return list;
		}
		/// <summary>
		/// Adds a pitch break between each pair of neighbouring wall regions, so n regions give n -
		/// 1 breaks and a single region gives none. The kept user-modified breaks are passed along
		/// with each call.
		/// </summary>
		private void AddPitchBreaks(List<PitchBreak> userBreaks)
		{
			if (this.WallRegions.Count > 1)
			{
				for (int i = 0; i < this.WallRegions.Count - 1; i++)
				{
					Region2D leftRegion = this.WallRegions.GetItem(i);
					Region2D rightRegion = this.WallRegions.GetItem(i + 1);
					this.AddPitchBreak(leftRegion, rightRegion, this.Properties.PitchBreakProps.SlopeProps, this.Properties.PitchBreakProps.SteppedProps, userBreaks);
				}
			}
		}
		/// <summary>
		/// Adds one pitch break with no user-modified breaks to take into account.
		/// </summary>
		public PitchBreak AddPitchBreak(Region2D leftRegion, Region2D rightRegion, SlopedPitchBreakProperties slopedProps, SteppedPitchBreakProperties steppedProps)
		{
			return this.AddPitchBreak(leftRegion, rightRegion, slopedProps, steppedProps, new List<PitchBreak>());
		}
	}
}
