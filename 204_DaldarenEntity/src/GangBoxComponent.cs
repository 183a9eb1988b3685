/*
 * Holds one or more gang boxes, each possibly carrying an object block, and during fabrication
 * either snaps each box to a nearby stud or frames a new member beside it. FabricateMembers drives
 * the work: it clears earlier members, finds the opening or custom-component cripple region that
 * fully contains the box, tries a snap, and otherwise places a member through PlaceMember and
 * CreateMember. AvailableRegions is shared state: DetermineContainingRegion sets it and the
 * member-creation methods read it, so it must run first. After framing, each object block is moved
 * to a spot on the chosen wall face. Wall break and merge move boxes between walls and rebuild
 * members and labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.ParameterizedFabrication;
using Daldaren.FabricatedItems;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
	[Serializable]
	public class GangBoxComponent : WoodWallComponentEntity, IGangBoxComponent, IEntityParent, ISimpleModify, IGeometricModifyBase, IEntity, ICloneable, ISupportedModes, IEntityID, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge, ISelectableWithOthers, ISelectable, IDrawObjectBlockInElevation
	{
		/// <summary>
		/// Explicit cast of ParentWall, so a parent that is not an IInteractiveWoodWall throws
		/// InvalidCastException, while a null parent gives null.
		/// </summary>
		public IInteractiveWoodWall InteractiveWall
		{
			get
			{
				return (IInteractiveWoodWall)ParentWall;
			}
		}

		/// <summary>
		/// Only direct internal children are searched, so object blocks yielded by Entities are
		/// never returned; null when the component holds no box, and Extents, GetMemberSwitchMask
		/// and EntityName each fall back on that.
		/// </summary>
		private GangBox GetFirstGangBox()
		{
			return InternalEntities.OfType<GangBox>().FirstOrDefault<GangBox>();
		}

		public GangBoxComponent(IGangBox gangBox)
		{
			this.AddEntity(gangBox);
		}

		public GangBoxComponent(List<IGangBox> gangBoxList)
		{
			foreach (IGangBox component in gangBoxList)
			{
				this.AddEntity(component);
			}
		}

		/// <summary>
		/// The base copy supplies the copied children, and the loop below finds, for each source
		/// box that has an object block, the copied box that still refers to the very same block
		/// instance (reference equality). That box then gets its own copy of the block, reparented
		/// to this component, with update notices for the component, the block and each of the
		/// block's children.
		/// </summary>
		protected GangBoxComponent(GangBoxComponent toCopy) : base(toCopy)
		{
			foreach (GangBox gangBox in toCopy.Entities.Filter<GangBox>(false))
			{
				if (gangBox.Properties.ObjectBlock != null)
				{
					GangBox matchingGangBox = null;
					foreach (GangBox gangBox2 in Entities.Filter<GangBox>(false))
					{
						if (gangBox.Properties.ObjectBlock == gangBox2.Properties.ObjectBlock)
						{
							matchingGangBox = gangBox2;
							break;
						}
					}
					// Copy returns IModify; only a result that is also an IObjectBlock is
					// attached, any other result is dropped.
					IModify modify = gangBox.Properties.ObjectBlock.Copy();
					if (modify != null)
					{
						IObjectBlock objectBlock2 = modify as IObjectBlock;
						if (objectBlock2 != null)
						{
							matchingGangBox.Properties.SetObjectBlock(objectBlock2);
							matchingGangBox.Properties.ObjectBlock.Parent = this;
							base.EntityChanged(this, EntityChangeType.UPDATE);
							base.EntityChanged(objectBlock2, EntityChangeType.UPDATE);
							IEntityParent objectBlock3 = objectBlock2 as IEntityParent;
							if (objectBlock3 != null)
							{
								foreach (IEntity toChange in objectBlock3.Entities)
								{
									base.EntityChanged(toChange, EntityChangeType.UPDATE);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The getter always returns null; the setter acts only on DisplayGangBoxProperties and
		/// builds a separate instance for each box from ContainedProperties.
		/// </summary>
		public override DisplayPropertiesBase ComponentDisplayProperties
		{
			get
			{
				return null;
			}
			set
			{
				DisplayGangBoxProperties displayGangBoxProperties = value as DisplayGangBoxProperties;
				if (displayGangBoxProperties != null)
				{
					foreach (GangBox gangBox in Entities.Filter<GangBox>(false))
					{
						gangBox.SetDisplayProperties(new DisplayGangBoxProperties(displayGangBoxProperties.ContainedProperties));
					}
				}
			}
		}

		public override void Fabricate()
		{
			this.FabricateMembers();
		}

		public override int SortValue
		{
			get
			{
				return 2005;
			}
		}

		public override bool CanBeBroken
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeAutoBroken
		{
			get
			{
				return true;
			}
		}

		public override WoodWallComponent ComponentTypeName
		{
			get
			{
				return WoodWallComponent.GangBoxComponent;
			}
		}

		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
		}

		/// <summary>
		/// Only the gang boxes are transformed and reported as geometry changes; object blocks and
		/// framed members are not touched here, and the result is true even with no boxes.
		/// </summary>
		public override bool GeometricTransform(ITransform transform)
		{
			foreach (IModify modify in Entities.Filter<GangBox>(false))
			{
				if (modify != null)
				{
					modify.GeometricTransform(transform);
					base.EntityChanged(modify, EntityChangeType.Geometry);
				}
			}
			return true;
		}

		public override bool Cut()
		{
			return false;
		}

		public override IEntity CreateCopy()
		{
			return new GangBoxComponent(this);
		}

		public override void Shift(float distance)
		{
		}

		/// <summary>
		/// Uses the first box only; with no box both ends are 0.
		/// </summary>
		public override void Extents(out float start, out float end)
		{
			GangBox firstGangBox = this.GetFirstGangBox();
			if (firstGangBox != null)
			{
				firstGangBox.Extents(out start, out end);
				return;
			}
			start = 0f;
			end = 0f;
		}

		/// <summary>
		/// A component with no box yields the default Mask.
		/// </summary>
		public override Mask GetMemberSwitchMask(ViewType viewType)
		{
			GangBox firstGangBox = this.GetFirstGangBox();
			return (firstGangBox != null) ? firstGangBox.SwitchMask : default(Mask);
		}

		/// <summary>
		/// Each box polygon goes in as its own collection, then the base regions are appended after
		/// them.
		/// </summary>
		public override Region2DCollection MaterialRegions
		{
			get
			{
				Region2DCollection region2DCollection = new Region2DCollection();
				foreach (GangBox gangBox in Entities.Filter<GangBox>(false))
				{
					region2DCollection.Add(new Region2DCollection(gangBox.RegionPolygon));
				}
				region2DCollection.Add(base.MaterialRegions);
				return region2DCollection;
			}
		}

		/// <summary>
		/// Built lazily on first read from every interference member and kept in the field; nothing
		/// in this class resets the cache.
		/// </summary>
		public override Region2DCollection InterferenceDetectionRegions
		{
			get
			{
				if (this.interferenceDetectionRegions == null)
				{
					this.interferenceDetectionRegions = new Region2DCollection();
					foreach (IWoodWallInterferenceMember woodWallInterferenceMember in Entities.Filter<IWoodWallInterferenceMember>(false))
					{
						this.interferenceDetectionRegions.Add(woodWallInterferenceMember.GetInterferenceRegions());
					}
				}
				return this.interferenceDetectionRegions;
			}
		}

		/// <summary>
		/// The filter is recursive; when no wall member exists anywhere below (for example every
		/// box snapped to an existing stud), no interference is reported and the out collection is
		/// null.
		/// </summary>
		public override bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferingOccurences)
		{
			if (!Entities.Filter<IWoodWallMember>(true).Any<IWoodWallMember>())
			{
				interferingOccurences = null;
				return false;
			}
			return base.InterferesWith(otherComponent, out interferingOccurences);
		}

		/// <summary>
		/// Empty string when there is no box or the first box has no label.
		/// </summary>
		public override string EntityName
		{
			get
			{
				GangBox firstGangBox = this.GetFirstGangBox();
				if (((firstGangBox != null) ? firstGangBox.Label : null) != null)
				{
					return firstGangBox.Label.Text;
				}
				return string.Empty;
			}
		}

		public override bool Optionable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Each base entity is yielded, and right after a gang box its object block, so callers see
		/// the block without it being a direct child; InternalEntities does not contain it.
		/// </summary>
		public override IEnumerable<IEntity> Entities
		{
			get
			{
				foreach (IEntity entity in base.Entities)
				{
					yield return entity;
					IGangBox gangBox = entity as IGangBox;
					if (gangBox != null && gangBox.Properties != null && gangBox.Properties.ObjectBlock != null)
					{
						yield return gangBox.Properties.ObjectBlock;
					}
				}
				yield break;
			}
		}

		/// <summary>
		/// Walks backwards so removing an item does not shift the indices still to be visited.
		/// </summary>
		private void RemoveNonGangBoxes()
		{
			for (int i = InternalEntities.Count - 1; i >= 0; i--)
			{
				if (!(InternalEntities[i] is GangBox))
				{
					this.RemoveEntity(InternalEntities[i]);
				}
			}
		}

		/// <summary>
		/// Earlier members are cleared first so repeated fabrication does not stack duplicates;
		/// only members added directly to this component are cleared, not those given to a cripple
		/// component.
		/// </summary>
		private void FabricateMembers()
		{
			this.RemoveNonGangBoxes();
			foreach (GangBox gangBox in Entities.Filter<GangBox>(false))
			{
				PolygonN gangBoxPoly = this.GetGangBoxPolygon(gangBox);
				PolygonN matchedBoundingPoly;
				MemberType memberType;
				NonDesignMaterialSelection memberMaterial;
				IMorphComponentsToCrippleComponents morphComponentsToCrippleComponents = this.DetermineContainingRegion(gangBoxPoly, out matchedBoundingPoly, out memberType, out memberMaterial);
				// The X of the plan-view location is the position along the wall used for both the
				// snap search and member placement.
				float num = gangBox.GetPlanviewGangBoxLocation().X;
				// The snap attempt runs first and resets the snap state even when placement is
				// None; a member is framed only when no snap happened and placement is not None.
				if (!this.SnapGangBoxToMember(gangBox, matchedBoundingPoly, num) && gangBox.Properties.GangBoxMemberPlacement != GangBoxMemberPlacement.None)
				{
					this.PlaceMember(gangBox, num, memberMaterial, memberType, morphComponentsToCrippleComponents, gangBoxPoly);
				}
				this.MoveObjectBlockToDefaultLocation(gangBox);
			}
		}

		/// <summary>
		/// When the wall starts at its right end the polygon is mirrored by the wall; otherwise the
		/// box's own polygon is returned unchanged.
		/// </summary>
		private PolygonN GetGangBoxPolygon(IGangBox gangBox)
		{
			PolygonN polygonN = gangBox.RegionPolygon;
			if (this.parentWall.StartsAtRightEnd)
			{
				polygonN = this.parentWall.MirrorElevation(polygonN);
			}
			return polygonN;
		}

		/// <summary>
		/// Clears SnapToMember and sets DimensionSide to Left before trying, so a box that no
		/// longer snaps loses stale snap state; returns false straight away when ShouldSnapToMember
		/// is off.
		/// </summary>
		private bool SnapGangBoxToMember(IGangBox gangBox, PolygonN matchedBoundingPoly, float gangBoxLocation)
		{
			bool result = false;
			gangBox.SnapToMember = false;
			gangBox.Properties.DimensionSide = Daldaren.Shared.DisplayProperties.GangBoxMemberPlacement.Left;
			if (gangBox.Properties.ShouldSnapToMember)
			{
				result = this.SnapToMember(gangBox, gangBoxLocation, matchedBoundingPoly);
			}
			return result;
		}

		/// <summary>
		/// Starts from the wall regions minus plates, stud material and MemberType.Unknown. For
		/// each cripple-capable component on the wall it tests the header, filler and sill cripple
		/// regions in that order; the first that fully contains the box narrows AvailableRegions to
		/// that one polygon, sets member type and material, and ends the search with that component
		/// as the result. With no match the result is null and CreateMember later adds the member
		/// to this component.
		/// </summary>
		private IMorphComponentsToCrippleComponents DetermineContainingRegion(PolygonN gangBoxPoly, out PolygonN matchedBoundingPoly, out MemberType memberToCreate, out NonDesignMaterialSelection memberMaterial)
		{
			this.AvailableRegions = this.parentWall.GetWallRegionsMinusPlates();
			matchedBoundingPoly = null;
			memberToCreate = MemberType.Unknown;
			memberMaterial = NonDesignMaterialSelection.NewInstance(this.InteractiveWall.WallStudMaterial);
			IMorphComponentsToCrippleComponents result = null;
			foreach (object obj in this.ParentWall.Entities.GetAllEntitiesOfType(typeof(IMorphComponentsToCrippleComponents), false))
			{
				IMorphComponentsToCrippleComponents morphComponentsToCrippleComponents = (IMorphComponentsToCrippleComponents)obj;
				Region2DCollection toRemove;
				// For an opening whose header extends at either end, toRemove receives the header
				// regions; otherwise it stays null.
				PolygonN crippleRegionPolygon = this.GetCrippleRegionPolygon(morphComponentsToCrippleComponents, MemberType.HeaderCripple, out toRemove);
				if (crippleRegionPolygon != null)
				{
					if (crippleRegionPolygon.CompletelyContains(gangBoxPoly))
					{
						matchedBoundingPoly = crippleRegionPolygon;
						this.AvailableRegions = new Region2DCollection(crippleRegionPolygon);
						result = morphComponentsToCrippleComponents;
						memberToCreate = MemberType.HeaderCripple;
						memberMaterial = NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.HeaderCrippleMaterialPicker);
						break;
					}
					// Extended header regions are subtracted from AvailableRegions (the removals
					// accumulate across components), and the first remaining region containing the
					// box becomes the bounding polygon for the snap search, without choosing a
					// cripple member type.
					if (toRemove != null)
					{
						this.AvailableRegions.Remove(toRemove);
						foreach (Region2D region2D in this.AvailableRegions)
						{
							PolygonN polygonN = new PolygonN(region2D.RegionPolygon);
							if (polygonN.CompletelyContains(gangBoxPoly))
							{
								matchedBoundingPoly = polygonN;
								break;
							}
						}
					}
				}
				PolygonN crippleRegionPolygon2 = this.GetCrippleRegionPolygon(morphComponentsToCrippleComponents, MemberType.Cripple, out toRemove);
				if (crippleRegionPolygon2 != null)
				{
					if (crippleRegionPolygon2.CompletelyContains(gangBoxPoly))
					{
						matchedBoundingPoly = crippleRegionPolygon2;
						this.AvailableRegions = new Region2DCollection(crippleRegionPolygon2);
						result = morphComponentsToCrippleComponents;
						memberToCreate = MemberType.Cripple;
						memberMaterial = NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.CrippleMaterialPicker);
						break;
					}
					if (toRemove != null)
					{
						this.AvailableRegions.Remove(toRemove);
						foreach (Region2D region2D2 in this.AvailableRegions)
						{
							PolygonN polygonN2 = new PolygonN(region2D2.RegionPolygon);
							if (polygonN2.CompletelyContains(gangBoxPoly))
							{
								matchedBoundingPoly = polygonN2;
								break;
							}
						}
					}
				}
				Region2DCollection toRemove2;
				PolygonN crippleRegionPolygon3 = this.GetCrippleRegionPolygon(morphComponentsToCrippleComponents, MemberType.SillCripple, out toRemove2);
				// The sill check does no header subtraction, and a match here also ends the loop.
				if (crippleRegionPolygon3 != null && crippleRegionPolygon3.CompletelyContains(gangBoxPoly))
				{
					matchedBoundingPoly = crippleRegionPolygon3;
					this.AvailableRegions = new Region2DCollection(crippleRegionPolygon3);
					result = morphComponentsToCrippleComponents;
					memberToCreate = MemberType.SillCripple;
					memberMaterial = NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.SillCrippleMaterialPicker);
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the bounding polygon of the regions for the requested cripple type, or null when
		/// there are none. Openings use their cripple fabrication regions and may report header
		/// regions; any other component maps HeaderCripple to top, Cripple to filler and
		/// SillCripple to bottom regions and then cleans them up.
		/// </summary>
		private PolygonN GetCrippleRegionPolygon(IMorphComponentsToCrippleComponents morphComponent, MemberType crippleType, out Region2DCollection headerRegions)
		{
			headerRegions = null;
			PolygonN polygonN = null;
			OpeningAssembly openingAssembly = morphComponent as OpeningAssembly;
			if (openingAssembly != null)
			{
				Region2DCollection crippleFabricationRegions = openingAssembly.GetCrippleFabricationRegions(crippleType);
				if (!crippleFabricationRegions.IsEmpty())
				{
					polygonN = new PolygonN(crippleFabricationRegions.BoundingRegion.RegionPolygon);
				}
				// Header regions are reported only when at least one end of the header is
				// extended.
				if (openingAssembly.Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.DoNotExtend || openingAssembly.Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.DoNotExtend)
				{
					headerRegions = openingAssembly.HeaderRegions;
				}
			}
			else
			{
				Region2DCollection region2DCollection = null;
				switch (crippleType)
				{
				case MemberType.HeaderCripple:
					region2DCollection = morphComponent.AllTopCrippleRegions;
					break;
				case MemberType.Cripple:
					region2DCollection = morphComponent.AllFillerCrippleRegions;
					break;
				case MemberType.SillCripple:
					region2DCollection = morphComponent.AllBottomCrippleRegions;
					break;
				}
				if (!region2DCollection.IsEmpty())
				{
					region2DCollection = this.CleanUpCustomComponentCrippleRegion(morphComponent, region2DCollection, crippleType);
					polygonN = new PolygonN(region2DCollection.BoundingRegion.RegionPolygon);
				}
			}
			return polygonN;
		}

		/// <summary>
		/// Only a CustomComponent is changed. Its region is collapsed to one bounding polygon,
		/// mirrored when the wall starts at the right end, then the regions of its wall-member
		/// pieces of the matching type are cut away: HeaderCripple removes VerticalWoodWeb pieces,
		/// Cripple removes WalloverSecondaryPlate pieces, and any other type, SillCripple included,
		/// removes OpeningFrameLeg pieces.
		/// </summary>
		private Region2DCollection CleanUpCustomComponentCrippleRegion(IMorphComponentsToCrippleComponents morphComponent, Region2DCollection crippleRegion, MemberType crippleType)
		{
			CustomComponent customComponent = morphComponent as CustomComponent;
			if (customComponent != null)
			{
				if (this.parentWall.StartsAtRightEnd)
				{
					PolygonN polygon = new PolygonN(crippleRegion.BoundingRegion.RegionPolygon);
					polygon = this.parentWall.MirrorElevation(polygon);
					crippleRegion = new Region2DCollection(polygon);
				}
				EntityTypeMember entityTypeMember = EntityTypeMember.Submittable_OpeningFrameLeg;
				switch (crippleType)
				{
				case MemberType.HeaderCripple:
					entityTypeMember = EntityTypeMember.Submittable_VerticalWoodWeb;
					break;
				case MemberType.Cripple:
					entityTypeMember = EntityTypeMember.Submittable_WalloverSecondaryPlate;
					break;
				}
				foreach (IMemberPiece memberPiece in customComponent.Entities.Filter(false, new Type[]
				{
					typeof(IMemberPiece)
				}))
				{
					if (memberPiece.EntityMemberType == entityTypeMember)
					{
						WoodWallMember woodWallMember = memberPiece as WoodWallMember;
						if (woodWallMember != null)
						{
							crippleRegion.Remove(woodWallMember.Regions);
						}
					}
				}
			}
			return crippleRegion;
		}

		/// <summary>
		/// Asks the wall for the nearest start-side and end-side stud within the bounding polygon
		/// and picks the closer one; the start stud wins only when it is closer by more than the
		/// tolerance, so ties go to the end stud. Example: box at 30, start stud at 28, end stud at
		/// 33 gives distances 2 and 3, so the start stud is chosen and the box snaps if
		/// SnapToMemberTolerance is at least 2.
		/// </summary>
		private bool SnapToMember(IGangBox gangBox, float gangBoxLocation, PolygonN matchedBoundingPoly)
		{
			bool result = false;
			float num;
			IWoodWallMember iwoodWallMember;
			((IWoodWall)this.ParentWall).GetNearestStartStudLocation(gangBoxLocation, null, out num, out iwoodWallMember, matchedBoundingPoly);
			float num2;
			IWoodWallMember iwoodWallMember2;
			((IWoodWall)this.ParentWall).GetNearestEndStudLocation(gangBoxLocation, null, out num2, out iwoodWallMember2, matchedBoundingPoly);
			float fltA = Math.Abs(gangBoxLocation - num);
			float fltB = Math.Abs(gangBoxLocation - num2);
			float num3;
			float snapLocation;
			IWoodWallMember closestMember;
			GangBoxMemberPlacement gangBoxMemberPlacement;
			if (fltA.IsLessThan(fltB, Units.ToleranceDistance))
			{
				num3 = fltA;
				snapLocation = num;
				closestMember = iwoodWallMember;
				// The dimension side is Left for the start stud and Right for the end stud,
				// swapped when the wall starts at its right end.
				gangBoxMemberPlacement = (this.InteractiveWall.StartsAtRightEnd ? GangBoxMemberPlacement.Right : GangBoxMemberPlacement.Left);
			}
			else
			{
				num3 = fltB;
				snapLocation = num2;
				closestMember = iwoodWallMember2;
				gangBoxMemberPlacement = (this.InteractiveWall.StartsAtRightEnd ? GangBoxMemberPlacement.Left : GangBoxMemberPlacement.Right);
			}
			if (num3.IsLessThanOrEqual(gangBox.Properties.SnapToMemberTolerance, Units.ToleranceDistance))
			{
				gangBox.SnapToMember = true;
				gangBox.SnapLocation = snapLocation;
				gangBox.SnapSign = GangBoxComponent.FindSnapSign(gangBox, closestMember);
				gangBox.Properties.DimensionSide = gangBoxMemberPlacement;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Sign is -1 for Left placement and +1 otherwise, flipped when the wall starts at its
		/// right end, and the member starts at the box edge. Example: box at 40, box width 4, Left
		/// on a left-starting wall gives sign -1 and locationX 40 - 2 = 38, so the member runs from
		/// 38 outward by the stud width.
		/// </summary>
		private void PlaceMember(GangBox gangBox, float gangBoxLocation, NonDesignMaterialSelection memberMaterial, MemberType memberToCreate, IMorphComponentsToCrippleComponents crippleComponent, PolygonN gangBoxPoly)
		{
			int num = (gangBox.Properties.GangBoxMemberPlacement == GangBoxMemberPlacement.Left) ? -1 : 1;
			if (this.InteractiveWall.StartsAtRightEnd)
			{
				num *= -1;
			}
			gangBox.Properties.DimensionSide = ((num > 0) ? GangBoxMemberPlacement.Right : GangBoxMemberPlacement.Left);
			float locationX = gangBoxLocation + gangBox.Properties.GangBoxMaterialWidth / 2f * (float)num;
			this.PlaceMember(locationX, num, 1, memberMaterial, memberToCreate, crippleComponent as IWoodWallComponent, gangBoxPoly);
		}

		/// <summary>
		/// Measures, at the box's Y, the distance from the box to the member's left and right
		/// segment X. On a tie within tolerance the result is the Sign of the box against
		/// SnapLocation; otherwise the farther side (left on a tie at or above tolerance) is used
		/// and its Sign against the box is returned.
		/// </summary>
		private static int FindSnapSign(IGangBox gangBox, IWoodWallMember closestMember)
		{
			FPoint fpoint = gangBox.GetPlanviewGangBoxLocation();
			float y = fpoint.Y;
			FPoint fpoint2 = new FPoint((float)closestMember.LeftSegment.StartPoint.X, y);
			FPoint fpoint3 = new FPoint((float)closestMember.RightSegment.StartPoint.X, y);
			float num = fpoint2.Distance(fpoint);
			float num2 = fpoint3.Distance(fpoint);
			if (num.IsEqual(num2, Units.ToleranceDistance))
			{
				return fpoint.Sign(new FPoint(gangBox.SnapLocation, fpoint.Y));
			}
			FPoint fpoint4;
			if (num.IsGreaterThanOrEqual(num2, Units.ToleranceDistance))
			{
				fpoint4 = fpoint2;
			}
			else
			{
				fpoint4 = fpoint3;
			}
			return fpoint4.Sign(fpoint);
		}

		/// <summary>
		/// The first ply spans locationX to locationX plus width times sign; each later ply starts
		/// where the previous one ended. Example: locationX 38, width 1.5, sign -1 gives a ply from
		/// 38 to 36.5; this class always asks for one ply.
		/// </summary>
		private void PlaceMember(float locationX, int sign, int ply, MaterialSelectionBase memberMaterial, MemberType memberToCreate, IWoodWallComponent crippleComponent, PolygonN gangBoxPoly)
		{
			float left = locationX;
			float materialWidth = CommonWallUtilities.GetMaterialWidth(memberMaterial.SelectedInstanceMaterial);
			float num = left + materialWidth * (float)sign;
			for (int i = 0; i < ply; i++)
			{
				this.CreateMember(memberMaterial, ref left, ref num, memberToCreate, crippleComponent, gangBoxPoly);
				left = num;
				num += materialWidth;
			}
		}

		/// <summary>
		/// Top and bottom points default to the extremes of all AvailableRegions at each X, then
		/// are replaced by those of the first region that fully contains the box. The ref values
		/// are passed on unchanged.
		/// </summary>
		private Guid CreateMember(MaterialSelectionBase memberMaterial, ref float startLoc, ref float endLoc, MemberType memberToCreate, IWoodWallComponent crippleComponent, PolygonN gangBoxPoly)
		{
			FPoint topMostPoint = this.AvailableRegions.GetTopMostPoint(startLoc);
			FPoint topMostPoint2 = this.AvailableRegions.GetTopMostPoint(endLoc);
			FPoint btmMostPoint = this.AvailableRegions.GetBtmMostPoint(startLoc);
			FPoint btmMostPoint2 = this.AvailableRegions.GetBtmMostPoint(endLoc);
			foreach (Region2D region2D in this.AvailableRegions)
			{
				if (new PolygonN(region2D.RegionPolygon).CompletelyContains(gangBoxPoly))
				{
					topMostPoint = region2D.GetTopPointAtX(startLoc);
					topMostPoint2 = region2D.GetTopPointAtX(endLoc);
					btmMostPoint = region2D.GetBtmPointAtX(startLoc);
					btmMostPoint2 = region2D.GetBtmPointAtX(endLoc);
					break;
				}
			}
			return this.CreateMember(memberMaterial, startLoc, endLoc, topMostPoint, topMostPoint2, btmMostPoint, btmMostPoint2, this.BuildOnPrimary, memberToCreate, crippleComponent);
		}

		/// <summary>
		/// Returns Guid.Empty without creating anything when either X falls outside the start-most
		/// or end-most X of AvailableRegions beyond tolerance, or when the factory returns null.
		/// </summary>
		private Guid CreateMember(MaterialSelectionBase memberMaterial, float left, float right, FPoint beginingTopOfMember, FPoint endTopOfMember, FPoint beginingBottomOfMember, FPoint endBottomOfMember, bool isPrimary, MemberType memberType, IWoodWallComponent crippleComponent)
		{
			Guid empty = Guid.Empty;
			if (Math.Min(left, right).IsGreaterThanOrEqual(this.AvailableRegions.StartMostX, Units.ToleranceDistance) && Math.Max(left, right).IsLessThanOrEqual(this.AvailableRegions.EndMostX, Units.ToleranceDistance))
			{
				WallMemberProperties displayProperties = WallMemberProperties.NewInstance(memberMaterial, memberType, MemberReduction.FitToStructure, isPrimary, Daldaren.Shared.DisplayProperties.OrientationModification.None, WallMemberProductionStyle.Automatic);
				// The reference line is vertical at the member's mid X, spanning the bottom to the
				// top of AvailableRegions there.
				float num = (left + right) * 0.5f;
				float y = this.AvailableRegions.GetTopMostPoint(num).Y;
				float y2 = this.AvailableRegions.GetBtmMostPoint(num).Y;
				LineSeg referenceLine = new LineSeg(new FPoint(num, y2), new FPoint(num, y));
				// The segment named left runs along the member top and the one named right along
				// its bottom.
				LineEq leftSegment = new LineEq(new FPoint(left, beginingTopOfMember.Y), new FPoint(right, endTopOfMember.Y));
				LineEq rightSegment = new LineEq(new FPoint(left, beginingBottomOfMember.Y), new FPoint(right, endBottomOfMember.Y));
				IWoodWallMember iwoodWallMember = WoodWallMemberFactory.NewIMemberInstance(this, referenceLine, CommonWallProperties.WallReferenceLine.Right, leftSegment, rightSegment, displayProperties);
				if (iwoodWallMember != null)
				{
					// A member inside a cripple region belongs to that cripple component;
					// otherwise it becomes a child of this component.
					if (crippleComponent != null)
					{
						crippleComponent.AddEntity(iwoodWallMember);
					}
					else
					{
						this.AddEntity(iwoodWallMember);
					}
					empty = iwoodWallMember.ID;
				}
			}
			return empty;
		}

		/// <summary>
		/// Every box is deleted before the component removes itself; the result is only that of the
		/// removal.
		/// </summary>
		public bool Delete()
		{
			foreach (GangBox gangBox in Entities.Filter<GangBox>(false))
			{
				gangBox.Delete();
			}
			return this.RemoveFromParentContainer();
		}

		/// <summary>
		/// Deserialization constructor; state is restored by SerializeHelper.DataIn.
		/// </summary>
		private GangBoxComponent(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Boxes whose plan footprint lies fully inside the destination's plan polygon move to the
		/// destination, each in a new component of its own. Matches are gathered first because
		/// removing boxes while enumerating Entities would change it mid-loop. Returns true only
		/// when at least one box moved, and false for a null destination.
		/// </summary>
		public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
		{
			IStructural structural = destination;
			if (structural != null)
			{
				PolygonN planPolygon = structural.PlanPolygon;
				List<IGangBox> list = new List<IGangBox>();
				foreach (GangBox gangBox in Entities.Filter<GangBox>(false))
				{
					float materialWidth = gangBox.Properties.GangBoxMaterialWidth;
					float materialDepth = gangBox.Properties.GangBoxMaterialDepth;
					float num = materialWidth / 2f;
					// The footprint uses half the material width, the depth and the wall face,
					// around the box's placement point.
					PolygonN planGangBoxPolygon = GangBoxHelper.GetPlanGangBoxPolygon(this.InteractiveWall, gangBox.PlacementLocation.Point2D(), num, materialDepth, gangBox.Properties.WallFace);
					if (planPolygon.CompletelyContains(planGangBoxPolygon))
					{
						list.Add(gangBox);
					}
				}
				foreach (IGangBox gangBox2 in list)
				{
					gangBox2.RemoveFromParentContainer();
					GangBoxComponent gangBoxComponent = new GangBoxComponent(gangBox2);
					destination.AddEntity(gangBoxComponent);
					if (gangBox2.Properties.ObjectBlock != null)
					{
						// The object block is not a direct child, so its removal from this
						// component and its arrival in the new one are reported by hand after
						// reparenting.
						base.EntityRemoved(gangBox2.Properties.ObjectBlock);
						gangBox2.Properties.ObjectBlock.Parent = gangBoxComponent;
						gangBoxComponent.EntityAdded(gangBox2.Properties.ObjectBlock);
					}
					// The new component frames its box, then the label is relocated and both label
					// and component are reported to the job.
					gangBoxComponent.FabricateMembers();
					gangBox2.ElevationLabel.CreateLocation();
					gangBoxComponent.ContainingJob.EntityChanged(gangBox2.ElevationLabel, EntityChangeType.UPDATE);
					gangBoxComponent.ContainingJob.EntityChanged(gangBoxComponent, EntityChangeType.Geometry);
				}
				// Members are rebuilt here for the boxes that stayed, and their labels relocated.
				this.FabricateMembers();
				foreach (IGangBox gangBox3 in Entities.Filter<GangBox>(false))
				{
					gangBox3.ElevationLabel.CreateLocation();
					this.ContainingJob.EntityChanged(gangBox3.ElevationLabel, EntityChangeType.UPDATE);
				}
				return list.Count > 0;
			}
			return false;
		}

		/// <summary>
		/// Only when the base merge succeeds are all gang box labels in the destination, searched
		/// recursively, relocated and reported to the destination's parent.
		/// </summary>
		public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
		{
			if (base.DistributeOnWoodWallMerge(destination, source, mergeData, reversed))
			{
				foreach (IGangBox gangBox in destination.Entities.Filter<GangBox>(true))
				{
					gangBox.ElevationLabel.CreateLocation();
					destination.Parent.EntityChanged(gangBox.ElevationLabel, EntityChangeType.UPDATE);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Does nothing unless the box has an object block and the component is in a job. The
		/// block's plan-view bounds centre is taken; a line through that centre, parallel to the
		/// back-to-front wall line, meets a side of the bounds, and the distance to that hit pushes
		/// the target that far past the face toward the front, so the block's edge rather than its
		/// centre meets the face.
		/// </summary>
		public void MoveObjectBlockToDefaultLocation(IGangBox gangBox)
		{
			if (gangBox.Properties.ObjectBlock != null && this.ContainedInJob)
			{
				RectangleF worldBounds = gangBox.Properties.ObjectBlock.GetDrawingBuffer(ViewType.PlanView, DrawingBufferArgs.Default).WorldBounds;
				float x = (worldBounds.Right + worldBounds.Left) / 2f;
				float y = (worldBounds.Top + worldBounds.Bottom) / 2f;
				FPoint fpoint = new FPoint(x, y);
				LineSeg lineSeg;
				FPoint defaultObjectBlockLocation = this.GetDefaultObjectBlockLocation(gangBox, out lineSeg);
				LineSeg lineSeg2 = lineSeg.ParallelPoint(fpoint);
				// The four bounds corners, the fourth passed through the params array.
				PolygonN boundsPolygon = new PolygonN(new FPoint(worldBounds.Left, worldBounds.Top), new FPoint(worldBounds.Right, worldBounds.Top), new FPoint(worldBounds.Right, worldBounds.Bottom), new FPoint[]
				{
					new FPoint(worldBounds.Left, worldBounds.Bottom)
				});
				FPoint fpoint2 = null;
				foreach (LineSeg side in boundsPolygon.Sides)
				{
					if (side.Intersect(new LineEq(lineSeg2), out fpoint2))
					{
						break;
					}
				}
				if (fpoint2 != null)
				{
					float num = fpoint2.Distance(fpoint);
					FPoint lineDirection = lineSeg.LineDirection;
					defaultObjectBlockLocation = new FPoint(defaultObjectBlockLocation.X + lineDirection.X * num, defaultObjectBlockLocation.Y + lineDirection.Y * num);
				}
				// The same translation moves the block and each child that accepts it, and the
				// block's InsertionPoint is set to the target afterwards.
				FPoint fpoint3 = defaultObjectBlockLocation - fpoint;
				Transform transform = new Transform();
				transform.Translate(fpoint3);
				gangBox.Properties.ObjectBlock.GeometricTransform(transform);
				this.ContainingJob.EntityChanged(gangBox.Properties.ObjectBlock, EntityChangeType.UPDATE);
				IEntityParent entityParent = gangBox.Properties.ObjectBlock as IEntityParent;
				if (entityParent != null)
				{
					foreach (IEntity entity in entityParent.Entities)
					{
						IModify modify = entity as IModify;
						if (modify != null && modify.GeometricTransform(transform))
						{
							this.ContainingJob.EntityChanged(entity, EntityChangeType.UPDATE);
						}
					}
				}
				gangBox.Properties.ObjectBlock.InsertionPoint = defaultObjectBlockLocation;
			}
		}

		/// <summary>
		/// num stays 0, so the result is where the line through the box meets the chosen face.
		/// Snapping is evaluated again here, which updates the snap fields again as a side effect,
		/// and DimensionSide only when the box snaps.
		/// </summary>
		private FPoint GetDefaultObjectBlockLocation(IGangBox gangBox, out LineSeg backToFrontWallLine)
		{
			float num = 0f;
			// The chosen face line and the opposite face line, set by the box's WallFace.
			LineEq lineEq = (gangBox.Properties.WallFace == WallFace.Primary) ? gangBox.ContainingWall.PrimaryLine : gangBox.ContainingWall.SecondaryLine;
			LineEq lineEq2 = (gangBox.Properties.WallFace == WallFace.Primary) ? gangBox.ContainingWall.SecondaryLine : gangBox.ContainingWall.PrimaryLine;
			PolygonN gangBoxPoly = this.GetGangBoxPolygon(gangBox);
			PolygonN polygonN;
			MemberType memberType;
			NonDesignMaterialSelection nonDesignMaterialSelection;
			this.DetermineContainingRegion(gangBoxPoly, out polygonN, out memberType, out nonDesignMaterialSelection);
			// SnapGangBoxToMember resets DimensionSide to Left, so the earlier value is put back
			// when the box does not snap.
			GangBoxMemberPlacement dimensionSide = gangBox.Properties.DimensionSide;
			if (!this.SnapGangBoxToMember(gangBox, polygonN, gangBox.GetPlanviewGangBoxLocation().X))
			{
				gangBox.Properties.DimensionSide = dimensionSide;
			}
			// A perpendicular through the placement point meets both face lines; the segment from
			// the opposite face to the chosen face gives the back-to-front direction.
			LineEq lineEq3 = lineEq.Perpendicular(gangBox.PlacementLocation.Point2D());
			FPoint fpoint = lineEq3.Intersect(lineEq);
			FPoint fpoint2 = lineEq3.Intersect(lineEq2);
			backToFrontWallLine = new LineSeg(fpoint2, fpoint);
			FPoint lineDirection = backToFrontWallLine.LineDirection;
			return new FPoint(fpoint.X + lineDirection.X * num, fpoint.Y + lineDirection.Y * num);
		}

		/// <summary>
		/// Only the boxes are returned, not their object blocks.
		/// </summary>
		public EntityCollection GetRelatedSelectables()
		{
			EntityCollection entityCollection = new EntityCollection();
			foreach (GangBox entity in Entities.Filter<GangBox>(false))
			{
				entityCollection.Add(entity);
			}
			return entityCollection;
		}

		/// <summary>
		/// Finds the box owning the given block (the last match wins), takes Y from the centre of
		/// that box's elevation polygon, and takes X by mapping the block's insertion point back
		/// from plan view to local wall X. Returns false when there is no interactive wall or no
		/// box owns the block.
		/// </summary>
		public bool GetElevationViewInsertionPointForObjectBlock(IObjectBlock objectBlock, out FPoint elevationViewInsertionPointForObjectBlock)
		{
			elevationViewInsertionPointForObjectBlock = new FPoint();
			IInteractiveWoodWall interactiveWall = this.InteractiveWall;
			if (interactiveWall != null)
			{
				GangBox gangBox = null;
				foreach (GangBox gangBox2 in Entities.Filter<GangBox>(false))
				{
					if (gangBox2.Properties.ObjectBlock != null && gangBox2.Properties.ObjectBlock == objectBlock)
					{
						gangBox = gangBox2;
					}
				}
				if (gangBox == null)
				{
					return false;
				}
				float y = GangBoxHelper.GetElevationGangBoxPolygon(interactiveWall, gangBox.Properties, gangBox.PlacementLocation, gangBox.Properties.GangBoxMaterialWidth, gangBox.Properties.GangBoxMaterialHeight, false, false).Centre().Y;
				FPoint fpoint = new FPoint(interactiveWall.PlanViewTransformer.Reverse(objectBlock.InsertionPoint));
				fpoint = new FPoint(interactiveWall.GetLocalWallXElevView(fpoint), y);
				elevationViewInsertionPointForObjectBlock = fpoint;
				return true;
			}
			return false;
		}
	}
}
