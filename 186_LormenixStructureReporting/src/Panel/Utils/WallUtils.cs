/*
 * Gathers wall panel data for reports: where a panel sits in its bundle and the key that orders
 * it, board footage and inventory costs, grouped sheathing areas, loose material and fastener
 * rows, and notch, ripped stud, holdown, receptacle and stud tie details. Most money and stock
 * length figures come from GetInventoryCost, which the board footage, loose member, sheathing and
 * row helpers all call. Row helpers copy a template row through the table passed in and fill it,
 * converting distances through the shared default Units instance. UniqueNotchingChecker keeps
 * static state between calls, so matching notch patterns share one number. PopulateSheathingInfo
 * in Bundle and Level mode empties the wall collection it is given.
 */
using k8;
using LormeNix.DisplayProperties;
using LormeNix.Materials.ModelAccess;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Settings;
using LormeNix.Structure.Materials;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Utilities;
using LormeNix.Woodwall.Utilities;
using LormeNix.Woodwall.Utilities.WallMaterialsGrouping;
using LormeNix.WoodWall.Enums;
using Daldaren.Conditions;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.jrrwhBWp;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Offsets;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utilities.Zones;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WallNotching = Daldaren.ServiceInterfaces.WallNotching;
using SheetZones = Daldaren.Entity.SheetZones;

namespace LormeNix.Structure.Reporting.Panel.Utils;

public static class WallUtils
{
	/// <summary>
	/// Chooses how PopulateSheathingInfo keys its result: None puts every wall in one list under
	/// "&lt;None&gt;"/"&lt;None&gt;", Bundle keys by bundle name and then bundle ID, and Level keys
	/// by "&lt;None&gt;" and then level name.
	/// </summary>
	public enum SheathingGroupingMethod
	{
		None,
		Bundle,
		Level
	}

	/// <summary>
	/// One stored notch pattern: a member's material list entry plus its notches. The constructor
	/// copies the notch list, so later changes to the caller's list leave the stored pattern alone.
	/// </summary>
	private class NotchedMember
	{
		private readonly MaterialListItem member;

		private readonly List<NotchInfo> notchInfo = new List<NotchInfo>();

		public MaterialListItem Member => member;

		public List<NotchInfo> NotchInfo => notchInfo;

		private NotchedMember()
		{
		}

		public NotchedMember(MaterialListItem member, List<NotchInfo> notchInfo)
		{
			this.member = member;
			this.notchInfo = new List<NotchInfo>(notchInfo);
		}
	}

	/// <summary>
	/// Orders bundle row members left to right by the left edge of their bundle elevation polygon.
	/// Every entry must be both an IBundleRowMember and an IBundleEntity, or the property access on
	/// the null cast result throws.
	/// </summary>
	internal class PanelRowSorter : IComparer
	{
		public int Compare(object x, object y)
		{
			// Only the same object compares as 0; two distinct members with equal left edges
			// return 1 whichever is passed first, so this comparer does not fix their order after
			// sorting.
			if (x == y)
			{
				return 0;
			}
			return (((x as IBundleRowMember) as IBundleEntity).BundleElevationPolygon.Left() < ((y as IBundleRowMember) as IBundleEntity).BundleElevationPolygon.Left()) ? (-1) : 1;
		}
	}

	/// <summary>
	/// Hands out one shared number per distinct notch pattern, so members of equal material with
	/// the same set of notches report the same number. The state sits in static fields shared by
	/// every caller, and nothing in this class clears it, so numbering carries on across calls for
	/// as long as the process runs.
	/// </summary>
	public static class UniqueNotchingChecker
	{
		/// <summary>
		/// Next number to assign. It starts at 0 and rises by one only when a new pattern is
		/// stored, so numbers run 0, 1, 2 in the order patterns are first seen.
		/// </summary>
		private static int uniqueNumber = 0;

		private static Dictionary<int, NotchedMember> containedInformation = new Dictionary<int, NotchedMember>();

		/// <summary>
		/// Builds the member's notch list, then looks for a stored pattern whose material list
		/// entry is Equal to the member's and whose notches match one to one within tolerance. On a
		/// match it returns that key; otherwise it stores the member under the current counter
		/// value and returns that. Example: the first member gets 0, a second with equal material
		/// and the same two notches also gets 0, and a third with one notch of a different depth
		/// gets 1.
		/// </summary>
		internal static int GetNotchingNumber(List<WallNotching.NotchData> wallNotchInfo, IWoodWallMember member)
		{
			int num = uniqueNumber;
			bool flag = false;
			List<NotchInfo> memberNotchData = GetMemberNotchData(wallNotchInfo, member);
			foreach (int key in containedInformation.Keys)
			{
				if (member.MaterialListEntry.Equal(containedInformation[key].Member, false))
				{
					List<NotchInfo> list = new List<NotchInfo>(memberNotchData);
					NotchedMember notchedMember = containedInformation[key];
					List<NotchInfo> storedNotches = new List<NotchInfo>(notchedMember.NotchInfo);
					// Patterns with different notch counts can never match, so the per-notch
					// search runs only when the counts agree.
					bool flag2 = notchedMember.NotchInfo.Count == list.Count;
					if (flag2)
					{
						// Walking backwards lets RemoveAt drop the current item without shifting
						// the ones not yet visited. Each stored notch is consumed once, so two
						// equal notches on the member need two equal stored notches.
						for (int num2 = list.Count - 1; num2 >= 0; num2--)
						{
							NotchInfo infoToCheck = list[num2];
							bool flag3 = false;
							foreach (NotchInfo notchInfo in storedNotches)
							{
								if (notchInfo.Equivalent(infoToCheck))
								{
									// Matched entries are removed only from the working copies. The
									// stored member's list is never changed.
									list.RemoveAt(num2);
									storedNotches.Remove(notchInfo);
									flag3 = true;
									break;
								}
							}
							// One unmatched notch ends the check against this stored pattern.
							if (!flag3)
							{
								flag2 = false;
								break;
							}
						}
					}
					// The first matching stored entry in dictionary enumeration order wins.
					if (flag2)
					{
						flag = true;
						num = key;
						break;
					}
				}
			}
			if (!flag)
			{
				// num still holds uniqueNumber here, so the new pattern's key is the value
				// returned.
				containedInformation.Add(num, new NotchedMember(member.MaterialListEntry, memberNotchData));
				uniqueNumber++;
			}
			return num;
		}

		/// <summary>
		/// Collects the notches on this member only. The bottom of each notch is measured from the
		/// member's bottom height, so identical notches on members at different heights in the wall
		/// still compare equal. Example: a notch starting at 30 on a member whose bottom is at 6
		/// gives 24.
		/// </summary>
		private static List<NotchInfo> GetMemberNotchData(List<WallNotching.NotchData> wallNotchInfo, IWoodWallMember member)
		{
			List<NotchInfo> list = new List<NotchInfo>();
			foreach (WallNotching.NotchData wallNotchInfo2 in wallNotchInfo)
			{
				if (wallNotchInfo2.NotchedMember == member)
				{
					float bottomHeight = wallNotchInfo2.Start - member.BottomHeight;
					list.Add(new NotchInfo(wallNotchInfo2, (ICommonWall)((IBelongInWall)member).ParentWall, bottomHeight));
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Comparable summary of one notch: bottom offset on the member, width, depth, angle in degrees
	/// and side label. It is used only for pattern matching in UniqueNotchingChecker.
	/// </summary>
	private class NotchInfo
	{
		private readonly float bottomOfNotch;

		private readonly float widthOfNotch;

		private readonly float depthOfNotch;

		private readonly float angleOfNotch;

		private readonly string sideOfNotch = string.Empty;

		public float BottomOfNotch => bottomOfNotch;

		public float WidthOfNotch => widthOfNotch;

		public float DepthOfNotch => depthOfNotch;

		public float AngleOfNotch => angleOfNotch;

		public string SideOfNotch => sideOfNotch;

		private NotchInfo()
		{
		}

		public NotchInfo(WallNotching.NotchData notchData, ICommonWall wall, float bottomHeight)
		{
			bottomOfNotch = bottomHeight;
			// Width is the absolute span, so Start 40 with End 36 and Start 36 with End 40 both
			// give 4.
			widthOfNotch = Math.Abs(notchData.Start - notchData.End);
			depthOfNotch = notchData.Depth;
			angleOfNotch = NotchAngleDegrees(notchData.NotchingMember);
			switch (notchData.View)
			{
			case WallNotching.NotchData.NotchView.Interior:
				sideOfNotch = "Primary";
				break;
			case WallNotching.NotchData.NotchView.Exterior:
				sideOfNotch = "Secondary";
				break;
			// Every view other than Interior and Exterior, Plan included, becomes "Top";
			// CreateNotchRows instead leaves the side blank for views other than Interior,
			// Exterior and Plan.
			default:
				sideOfNotch = "Top";
				break;
			}
		}

		/// <summary>
		/// Two notches are equivalent when the side labels are equal, the angles differ by less
		/// than ToleranceAngle, and bottom, width and depth each differ by less than
		/// ToleranceDistance.
		/// </summary>
		public bool Equivalent(NotchInfo infoToCheck)
		{
			return sideOfNotch.CompareTo(infoToCheck.sideOfNotch) == 0 && Math.Abs(angleOfNotch - infoToCheck.angleOfNotch) < Units.ToleranceAngle && Math.Abs(depthOfNotch - infoToCheck.depthOfNotch) < Units.ToleranceDistance && Math.Abs(widthOfNotch - infoToCheck.widthOfNotch) < Units.ToleranceDistance && Math.Abs(bottomOfNotch - infoToCheck.bottomOfNotch) < Units.ToleranceDistance;
		}
	}

	/// <summary>
	/// Shared converter behind most report unit conversions in this class; GetLabelInfo takes its
	/// own Units argument and PopulateMaterialInfo uses the job's converter.
	/// </summary>
	private static Units units = UnitsFactory.DefaultInstance;

	/// <summary>
	/// A group of loose members reported as one row. The first member fixes the group's material,
	/// name and cost, and AddMember admits later members that match it. Totals are recomputed from
	/// the member list on each read.
	/// </summary>
	private class LooseMemberInfo
	{
		private List<ILooseMemberReporting> looseMembers = new List<ILooseMemberReporting>();

		private CostingType? costType;

		/// <summary>
		/// Sum of each member's longest length; ActualLength below gives the same sum.
		/// </summary>
		public float LinearFootage
		{
			get
			{
				float num = 0f;
				foreach (ILooseMemberReporting looseMember in looseMembers)
				{
					num += looseMember.GetLongestLength();
				}
				return num;
			}
		}

		/// <summary>
		/// Sums board footage per member at stock length, or at actual length when over the longest
		/// stock length, using the group's cost type and the first member's job.
		/// </summary>
		public float BoardFootage
		{
			get
			{
				float num = 0f;
				foreach (ILooseMemberReporting looseMember in looseMembers)
				{
					num += GetMemberBoardFootage(looseMember.GetMaterialSelection(), looseMember.GetLongestLength(), out var _, ((IEntity)FirstMember).ContainingJob, costType);
				}
				return num;
			}
		}

		public string MaterialName => Material.SelectedMaterialName;

		public MaterialSelectionBase Material => FirstMember.GetMaterialSelection();

		/// <summary>
		/// The list is never empty, because the public constructor adds the first member and
		/// nothing removes members.
		/// </summary>
		public ILooseMemberReporting FirstMember => looseMembers[0];

		/// <summary>
		/// Actual width times actual depth times longest length, divided by Units.TolInchToInternal
		/// and summed over members; unlike BoardFootage it uses actual sizes and actual lengths.
		/// </summary>
		public float ActualVolume
		{
			get
			{
				float num = 0f;
				foreach (ILooseMemberReporting looseMember in looseMembers)
				{
					IMaterial selectedInstanceMaterial = looseMember.GetMaterialSelection().SelectedInstanceMaterial;
					float actualWidth = selectedInstanceMaterial.ActualWidth;
					float actualDepth = selectedInstanceMaterial.ActualDepth;
					num += actualWidth * actualDepth * looseMember.GetLongestLength() / Units.TolInchToInternal;
				}
				return num;
			}
		}

		public float ActualLength
		{
			get
			{
				float num = 0f;
				foreach (ILooseMemberReporting looseMember in looseMembers)
				{
					num += looseMember.GetLongestLength();
				}
				return num;
			}
		}

		private LooseMemberInfo()
		{
		}

		/// <summary>
		/// costType is kept for BoardFootage and for costing the first member when AddMember
		/// compares costs.
		/// </summary>
		public LooseMemberInfo(ILooseMemberReporting firstMember, CostingType? costType)
		{
			looseMembers.Add(firstMember);
			this.costType = costType;
		}

		/// <summary>
		/// Cost of the group's first member. A wood wall member goes through the board footage path
		/// at its longest length, so its stock length is looked up; other kinds are costed with
		/// length 0.
		/// </summary>
		private InventoryCost GetInventoryCost()
		{
			InventoryCost costInfo = null;
			if (FirstMember is IWoodWallMember woodWallMember)
			{
				WallUtils.GetMemberBoardFootage(((IWallMember)woodWallMember).Properties.MaterialPicker, ((IWallMember)woodWallMember).LongestLength(), out costInfo, ((IEntity)woodWallMember).ContainingJob, costType);
			}
			else
			{
				costInfo = WallUtils.GetInventoryCost(Material, ((IEntity)FirstMember).ContainingJob, costType);
			}
			return costInfo;
		}

		/// <summary>
		/// Adds memberToAdd when it matches and reports whether it did. Under SameMaterial the
		/// material contents, entity name and material name must match; under any other
		/// accumulation setting the member's inventory cost at its own length must be IsSame as the
		/// group's, plus the same two names. memInfo is the group being tested, and
		/// SeparateLooseMemberInfo passes this same group.
		/// </summary>
		public bool AddMember(LooseMemberInfo memInfo, ILooseMemberReporting memberToAdd, MaterialAccumulationEnum accumulationSetting, CostingType? costType)
		{
			if (accumulationSetting == MaterialAccumulationEnum.SameMaterial)
			{
				if (memberToAdd.GetMaterialSelection().SameContents(Material) && ((IEntity)memberToAdd).EntityName.Equals(((IEntity)memInfo.FirstMember).EntityName) && memberToAdd.GetMaterialSelection().SelectedMaterialName.Equals(memInfo.MaterialName))
				{
					looseMembers.Add(memberToAdd);
					return true;
				}
			}
			else if (WallUtils.GetInventoryCost(memberToAdd.GetMaterialSelection(), memberToAdd.GetLongestLength(), ((IEntity)memberToAdd).ContainingJob, costType).IsSame(GetInventoryCost()) && ((IEntity)memberToAdd).EntityName.Equals(((IEntity)memInfo.FirstMember).EntityName) && memberToAdd.GetMaterialSelection().SelectedMaterialName.Equals(memInfo.MaterialName))
			{
				looseMembers.Add(memberToAdd);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Prices the group by the first member's kind, checked in this order: wood wall member,
		/// sheet member, strip brace, stud tie, gang box. Any other kind returns 0 with every out
		/// value zero, empty or false. isSheathing is true for sheet members and for strip braces
		/// priced as sheet material.
		/// </summary>
		public float GetMemberCost(LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, out float boardFootage, out float sqFootage, out bool isSheathing, bool includeWasteFactor, CostingType? costType)
		{
			float result = 0f;
			costingMethod = "";
			quantity = 0;
			stockLength = (totalCost = (unitCost = (boardFootage = (sqFootage = 0f))));
			isSheathing = false;
			if (FirstMember is IWoodWallMember)
			{
				result = WoodWallMemberCost(settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, costType);
			}
			else if (FirstMember is SheetZones.ISheetMember)
			{
				isSheathing = true;
				result = SheetMemberCost(settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, out boardFootage, out sqFootage, includeWasteFactor, costType);
			}
			else if (FirstMember is IStripBraceMember)
			{
				result = StripBraceMemberCost(settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, out boardFootage, out sqFootage, out isSheathing, includeWasteFactor, costType);
			}
			else if (FirstMember is IStudTieMember)
			{
				result = StudTieMemberCost(settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, costType);
			}
			else if (FirstMember is IGangBox)
			{
				result = ReceptacleMemberCost(out costingMethod, out quantity, out totalCost, out unitCost, costType);
			}
			return result;
		}

		/// <summary>
		/// Under SameMaterial accumulation the group is priced per shipping length piece; otherwise
		/// the first member's longest length stands for every member.
		/// </summary>
		private float WoodWallMemberCost(LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, CostingType? costType)
		{
			MaterialSelectionBase material = Material;
			float shippingLength = settings.LoosePlate_ShippingLength;
			float memberLength = ((settings.LoosePlateAccumulation == MaterialAccumulationEnum.SameMaterial) ? shippingLength : FirstMember.GetLongestLength());
			return WoodWallMemberCost(material, memberLength, settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, costType);
		}

		/// <summary>
		/// Works out one piece's price from the cost method, then the piece count from the
		/// accumulation setting, and totalCost as count times piece price. num is the actual volume
		/// of one piece at memberLength.
		/// </summary>
		private float WoodWallMemberCost(MaterialSelectionBase matBase, float memberLength, LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, CostingType? costType)
		{
			unitCost = 0f;
			quantity = 0;
			InventoryCost costInfo = null;
			IMaterial selectedInstanceMaterial = matBase.SelectedInstanceMaterial;
			float shippingLength = settings.LoosePlate_ShippingLength;
			float num = selectedInstanceMaterial.ActualWidth * selectedInstanceMaterial.ActualDepth * memberLength / Units.TolInchToInternal;
			float memberBoardFootage = GetMemberBoardFootage(matBase, memberLength, out costInfo, ((IEntity)FirstMember).ContainingJob, costType);
			float result = 0f;
			switch (costInfo.Method)
			{
			// Example: ItemCost 500 gives unitCost 500000 / TolInchToInternal², and the piece
			// price is volume times that over 1000, that is volume × 500 / TolInchToInternal².
			case CostMethod.KiloBoardFoot:
				unitCost = costInfo.ItemCost * 1000f / (float)Math.Pow(Units.TolInchToInternal, 2.0);
				result = num * (unitCost / 1000f);
				costingMethod = "/kFt";
				break;
			case CostMethod.LinearFeet:
			// Linear and interval pricing charge the whole stock length returned by the costing,
			// not memberLength.
			case CostMethod.Interval:
				unitCost = costInfo.ItemCost / Units.TolInchToInternal;
				result = costInfo.StockLength * unitCost;
				costingMethod = "/Ln.Ft";
				break;
			case CostMethod.Piece:
			case CostMethod.Length:
				unitCost = costInfo.ItemCost;
				result = costInfo.ItemCost;
				costingMethod = "Piece";
				break;
			// BoardFootage pricing uses nominal board footage at stock length from
			// GetMemberBoardFootage, not the actual volume num.
			case CostMethod.BoardFootage:
				unitCost = costInfo.ItemCost * 1000f / (float)Math.Pow(Units.TolInchToInternal, 2.0);
				result = memberBoardFootage * (unitCost / 1000f);
				costingMethod = "/kBF";
				break;
			// Other cost methods keep the "/kBF" label but leave the piece price and unit cost at
			// 0.
			default:
				costingMethod = "/kBF";
				break;
			}
			// SameMaterialAndLengths counts members one for one; any setting other than the two
			// handled here leaves quantity, and so totalCost, at 0.
			if (settings.LoosePlateAccumulation == MaterialAccumulationEnum.SameMaterialAndLengths)
			{
				quantity = looseMembers.Count;
			}
			else if (settings.LoosePlateAccumulation == MaterialAccumulationEnum.SameMaterial)
			{
				float val = LinearFootage;
				if (settings.IncludeLoosePlateWasteFactor && settings.LoosePlateWasteFactorType == WasteFactorTypes.Percent)
				{
					val += LinearFootage * settings.LoosePlateWasteFactorPercent;
				}
				// Example: lengths 100, 150 and 80 total 330; a percent waste of 0.1 makes 363,
				// and with a shipping length of 120 the count is ceiling(3.025) = 4. With quantity
				// waste of 1 instead, ceiling(2.75) = 3 plus 1 also gives 4.
				quantity = (int)Math.Ceiling(val / shippingLength);
				if (settings.IncludeLoosePlateWasteFactor && settings.LoosePlateWasteFactorType == WasteFactorTypes.Quantity)
				{
					quantity += settings.LoosePlateWasteFactorQuantity;
				}
			}
			totalCost = (float)quantity * result;
			// stockLength reports the costing's stock length even when the count came from
			// shipping lengths.
			stockLength = costInfo.StockLength;
			return result;
		}

		private float SheetMemberCost(LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, out float boardFootage, out float sqFootage, bool includeWasteFactor, CostingType? costType)
		{
			return SheetMemberCost(Material, settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, out boardFootage, out sqFootage, includeWasteFactor, costType);
		}

		/// <summary>
		/// Totals the elevation area of the group's sheet members, optionally pads it with waste,
		/// and turns it into a whole sheet count against one full inventory sheet. Board and square
		/// footage are reported in report units from that padded area. The return value stays 0;
		/// priced figures come back through totalCost and unitCost.
		/// </summary>
		private float SheetMemberCost(MaterialSelectionBase matBase, LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, out float boardFootage, out float sqFootage, bool includeWasteFactor, CostingType? costType)
		{
			float result = 0f;
			costingMethod = "";
			quantity = 0;
			stockLength = (totalCost = (unitCost = 0f));
			InventoryCost costInfo = WallUtils.GetInventoryCost(matBase, ((IEntity)FirstMember).ContainingJob, costType);
			float num = 0f;
			foreach (ILooseMemberReporting item in looseMembers)
			{
				// Members that are not sheet members add no area.
				if (item is SheetZones.ISheetMember sheetMember)
				{
					PolygonN elevationViewPolygon = sheetMember.ElevationViewPolygon;
					num += elevationViewPolygon.Area();
				}
			}
			if (includeWasteFactor)
			{
				// Waste is added only when the caller asks for it and the job settings include a
				// wall sheathing waste factor.
				num = AddSheathingWaste(num, AreaOfFullSheet(matBase), settings);
			}
			float num2 = AreaOfFullSheet(matBase);
			// Example: an area of 100 against a full sheet of 32 is ceiling(3.125) = 4 sheets.
			quantity = (int)Math.Ceiling(num / num2);
			float num3 = 0f;
			// num3 is the sheet length in report units for the linear and kilo board foot methods;
			// stockLength keeps the internal value, which the caller converts.
			if (matBase.SelectedInventoryMaterial is IInventorySheetMaterial inventorySheetMaterial)
			{
				num3 = ConvertUtils.ConvertDistanceToReportInternal(WallUtils.units, inventorySheetMaterial.Length);
				stockLength = inventorySheetMaterial.Length;
			}
			else if (matBase.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial inventoryUserDefinedFlatMaterial)
			{
				num3 = ConvertUtils.ConvertDistanceToReportInternal(WallUtils.units, inventoryUserDefinedFlatMaterial.Length);
				stockLength = inventoryUserDefinedFlatMaterial.Length;
			}
			// Thickness is the width for flat materials and the depth otherwise.
			float num4 = (matBase.SelectedMaterialIsFlat ? matBase.SelectedInventoryMaterial.ActualWidth : matBase.SelectedInventoryMaterial.ActualDepth);
			boardFootage = ConvertUtils.ConvertDistanceToReportInternal(WallUtils.units, num * num4 / Units.TolInchToInternal);
			sqFootage = ConvertUtils.ConvertDistanceToReportInternal(WallUtils.units, num);
			if (costInfo != null)
			{
				switch (costInfo.Method)
				{
				// Square foot pricing charges the area itself, not whole sheets, so waste changes
				// it only through the padded area.
				case CostMethod.SquareFeet:
					unitCost = costInfo.ItemCost / (float)Math.Pow(Units.TolInchToInternal, 2.0);
					totalCost = num * unitCost;
					costingMethod = "/Sq.Ft";
					break;
				case CostMethod.Piece:
				case CostMethod.Length:
					unitCost = costInfo.ItemCost;
					totalCost = (float)quantity * costInfo.ItemCost;
					costingMethod = "Piece";
					break;
				case CostMethod.LinearFeet:
					unitCost = costInfo.ItemCost / Units.TolInchToInternal;
					// Linear pricing charges the length of every counted sheet: one sheet's length
					// in report units times the count.
					totalCost = num3 * unitCost * (float)quantity * Units.TolInchToInternal;
					costingMethod = "/Ln.Ft";
					break;
				case CostMethod.KiloBoardFoot:
				{
					unitCost = costInfo.ItemCost * 1000f / (float)Math.Pow(Units.TolInchToInternal, 2.0);
					// Volume of one full sheet from instance sizes and the report unit sheet
					// length, priced per sheet and multiplied by the sheet count.
					float num5 = matBase.SelectedInstanceMaterial.ActualDepth * matBase.SelectedInstanceMaterial.ActualWidth * num3 / Units.TolInchToInternal;
					totalCost = num5 / 1000f * unitCost * (float)quantity * Units.TolInchToInternal;
					costingMethod = "/kFt";
					break;
				}
				case CostMethod.BoardFootage:
					unitCost = costInfo.ItemCost * 1000f / (float)Math.Pow(Units.TolInchToInternal, 2.0);
					// Board foot pricing uses the padded area's board footage, not the sheet
					// count.
					totalCost = boardFootage / 1000f * unitCost * Units.TolInchToInternal;
					costingMethod = "/kBF";
					break;
				default:
					costingMethod = "Piece";
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Sheet class strip braces are priced as sheathing area when their strip material is a
		/// sheet or user defined flat material, otherwise as a wood piece at the strip length.
		/// Other classes support only Piece or Length, one price per member, and Interval, strip
		/// length times rate per member; any other method leaves every value at 0.
		/// </summary>
		private float StripBraceMemberCost(LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, out float boardFootage, out float sqFootage, out bool isSheathing, bool includeWasteFactor, CostingType? costType)
		{
			float result = 0f;
			costingMethod = "";
			quantity = 0;
			stockLength = (totalCost = (unitCost = (boardFootage = (sqFootage = 0f))));
			isSheathing = false;
			if (FirstMember is IStripBraceMember stripBraceMember)
			{
				if (stripBraceMember.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Sheet)
				{
					MaterialSelectionBase stripMaterialSelector = stripBraceMember.Properties.StripMaterialSelector;
					if (stripMaterialSelector.SelectedInstanceMaterial is ISheetMaterial || stripMaterialSelector.SelectedInstanceMaterial is IUserDefinedFlatMaterial)
					{
						isSheathing = true;
						result = SheetMemberCost(stripMaterialSelector, settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, out boardFootage, out sqFootage, includeWasteFactor, costType);
					}
					else
					{
						result = WoodWallMemberCost(stripBraceMember.Properties.StripMaterialSelector, stripBraceMember.GetStripLength(), settings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, costType);
					}
				}
				else
				{
					InventoryCost inventoryCost = WallUtils.GetInventoryCost(((ILooseMemberReporting)stripBraceMember).GetMaterialSelection(), ((IEntity)stripBraceMember).ContainingJob, costType);
					if (inventoryCost != null)
					{
						CostMethod method = inventoryCost.Method;
						switch (method)
						{
						case CostMethod.Piece:
						case CostMethod.Length:
							result = inventoryCost.ItemCost;
							quantity = looseMembers.Count;
							totalCost = (float)quantity * result;
							unitCost = inventoryCost.ItemCost;
							costingMethod = "Piece";
							break;
						case CostMethod.Interval:
							// Example: strip length 120 with ItemCost 2 gives 240 /
							// TolInchToInternal per member, and the total is that times the member
							// count.
							result = stripBraceMember.GetStripLength() * inventoryCost.ItemCost / Units.TolInchToInternal;
							quantity = looseMembers.Count;
							unitCost = inventoryCost.ItemCost / Units.TolInchToInternal;
							totalCost = (float)quantity * result;
							costingMethod = "/Ln.Ft";
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Stud ties are priced only by Piece or Length: quantity is the member count and total is
		/// count times item cost; other methods give 0.
		/// </summary>
		private float StudTieMemberCost(LengthRoundingSettings settings, out string costingMethod, out int quantity, out float stockLength, out float totalCost, out float unitCost, CostingType? costType)
		{
			float result = 0f;
			costingMethod = "";
			quantity = 0;
			stockLength = (totalCost = (unitCost = 0f));
			if (FirstMember is IStudTieMember studTieMember)
			{
				InventoryCost inventoryCost = WallUtils.GetInventoryCost(Material, ((IEntity)studTieMember).ContainingJob, costType);
				CostMethod method = inventoryCost.Method;
				if (method == CostMethod.Piece || method == CostMethod.Length)
				{
					result = inventoryCost.ItemCost;
					quantity = looseMembers.Count;
					totalCost = (float)quantity * result;
					unitCost = inventoryCost.ItemCost;
					costingMethod = "Piece";
				}
			}
			return result;
		}

		/// <summary>
		/// Gang boxes are priced only by Piece; Length and every other method give 0.
		/// </summary>
		private float ReceptacleMemberCost(out string costingMethod, out int quantity, out float totalCost, out float unitCost, CostingType? costType)
		{
			float result = 0f;
			costingMethod = "";
			quantity = 0;
			totalCost = (unitCost = 0f);
			if (FirstMember is IGangBox gangBox)
			{
				InventoryCost inventoryCost = WallUtils.GetInventoryCost(Material, ((IEntity)gangBox).ContainingJob, costType);
				if (inventoryCost.Method == CostMethod.Piece)
				{
					result = inventoryCost.ItemCost;
					quantity = looseMembers.Count;
					totalCost = (float)quantity * result;
					unitCost = inventoryCost.ItemCost;
					costingMethod = "Piece";
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Reads the containing reference unit but returns "N/A" in every case.
	/// </summary>
	public static string MFBaseUnitName(IEntity entity)
	{
		_ = entity.ContainingReferenceUnit;
		return "N/A";
	}

	public static string MFReferenceUnitName(IEntity entity)
	{
		// Gives "N/A" when there is no reference unit or its name is null.
		return entity.ContainingReferenceUnit?.EntityName ?? "N/A";
	}

	/// <summary>
	/// Converts a label's leader and anchor into report units as WPF points. leaderSegment holds
	/// two points when the leader is valid and is an empty array otherwise; location always holds
	/// one point.
	/// </summary>
	public static void GetLabelInfo(ILabel label, Units units, out System.Windows.Point[] leaderSegment, out System.Windows.Point[] location)
	{
		if (label.ValidLeader)
		{
			float x = ConvertUtils.ConvertDistanceToReportInternal(units, label.LeaderStartPt.X);
			float y = ConvertUtils.ConvertDistanceToReportInternal(units, label.LeaderStartPt.Y);
			float x2 = ConvertUtils.ConvertDistanceToReportInternal(units, label.LeaderEndPt.X);
			float y2 = ConvertUtils.ConvertDistanceToReportInternal(units, label.LeaderEndPt.Y);
			leaderSegment = new System.Windows.Point[2]
			{
				new System.Windows.Point(x, y),
				new System.Windows.Point(x2, y2)
			};
		}
		else
		{
			leaderSegment = new System.Windows.Point[0];
		}
		float x3 = ConvertUtils.ConvertDistanceToReportInternal(units, label.Location.X);
		float y3 = ConvertUtils.ConvertDistanceToReportInternal(units, label.Location.Y);
		location = new System.Windows.Point[1]
		{
			new System.Windows.Point(x3, y3)
		};
	}

	/// <summary>
	/// Decides whether a stud is reported on its own. Studs in outer stud, critical stud, common
	/// stud and pitch break components are loose unless multi-ply studs count as subcomponents and
	/// the stud touches another member of the same component. Full length stud types in beam
	/// pockets and junctions are never loose; everything else is loose.
	/// </summary>
	public static bool IsLooseStud(IWoodWallMember member, bool treatMultiPlyStudsAsSubcomponents)
	{
		bool result = true;
		IWoodWallComponent parentComponent = member.ParentComponent;
		if (parentComponent is OuterStudAssembly || parentComponent is CriticalStuds || parentComponent is CommonStuds || parentComponent is PitchBreak)
		{
			if (treatMultiPlyStudsAsSubcomponents)
			{
				foreach (IWoodWallMember item in ((IEntityParent)parentComponent).GetAllEntitiesOfType(typeof(IWoodWallMember), true))
				{
					if (member != item)
					{
						// Only the first actual elevation polygon of each member is compared, and
						// PolygonsTouch checks bounding boxes, so members meeting corner to corner
						// or separated by no more than the tolerance also count as touching.
						PolygonN[] array = (PolygonN[])((IWallMember)member).GetElevationPolys(actual: true).ToArray(typeof(PolygonN));
						PolygonN[] array2 = (PolygonN[])((IWallMember)item).GetElevationPolys(actual: true).ToArray(typeof(PolygonN));
						if (PolygonsTouch(array[0], array2[0]))
						{
							result = false;
							break;
						}
					}
				}
			}
		}
		else if ((parentComponent is BeamPocket || parentComponent is IJunction) && IsFullLengthStudType(((IWallMember)member).Type))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns null when the job's properties do not yield DisplayLengthRoundingSettings.
	/// </summary>
	public static LengthRoundingSettings GetRoundingSettings(IJob job)
	{
		LengthRoundingSettings result = null;
		if (((IPropertiesContainer<ICommonJobSettings>)job).CreatePropertiesType<DisplayLengthRoundingSettings>() is DisplayLengthRoundingSettings displayLengthRoundingSettings)
		{
			result = displayLengthRoundingSettings.Props;
		}
		return result;
	}

	/// <summary>
	/// Pads an area total by the wall sheathing waste factor. Quantity adds that many full sheets
	/// of area; Percent adds the factor times the total. Examples: 100 with sheets of 32 and a
	/// quantity of 2 gives 164; 100 with a percent value of 0.1 gives 110. Null settings or no
	/// waste factor return the total unchanged.
	/// </summary>
	public static float AddSheathingWaste(float currentTotalArea, float sheetArea, LengthRoundingSettings roundingSettings)
	{
		if (roundingSettings != null && roundingSettings.IncludeWallSheathingWasteFactor)
		{
			WasteFactorTypes wallSheathingWasteFactorType = roundingSettings.WallSheathingWasteFactorType;
			if (wallSheathingWasteFactorType == WasteFactorTypes.Quantity)
			{
				currentTotalArea += sheetArea * (float)roundingSettings.WallSheathingWasteFactorQuantity;
			}
			else if (wallSheathingWasteFactorType == WasteFactorTypes.Percent)
			{
				currentTotalArea += currentTotalArea * roundingSettings.WallSheathingWasteFactorPercent;
			}
		}
		return currentTotalArea;
	}

	/// <summary>
	/// Member types counted as full length studs; IsLooseStud relies on this, and IsStudType adds
	/// header and sill cripples on top.
	/// </summary>
	public static bool IsFullLengthStudType(MemberType type)
	{
		if (type == MemberType.King || type == MemberType.CornerStud || type == MemberType.Stud || type == MemberType.PitchBreakStud || type == MemberType.EndStud || type == MemberType.RippedStudPlaceholder || type == MemberType.RippedTHDStudPlaceholder || type == MemberType.CriticalStud || type == MemberType.JunctionStud)
		{
			return true;
		}
		return false;
	}

	public static bool IsStudType(MemberType type)
	{
		if (!IsFullLengthStudType(type) && type != MemberType.HeaderCripple && type != MemberType.SillCripple)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Treats two polygons as touching when their bounding boxes overlap or meet, allowing a gap of
	/// up to ToleranceDistance on each axis. Example: x ranges 0 to 10 and 10 to 20 overlap by 0
	/// and touch; 0 to 10 and 12 to 20 overlap by −2 and touch only if the tolerance is at least 2.
	/// </summary>
	public static bool PolygonsTouch(PolygonN rect1, PolygonN rect2)
	{
		// Both polygons are reoriented in place, so the caller's polygons may come back with their
		// point order changed.
		rect1.MakeClockwiseOrAntiClockwise(true);
		rect2.MakeClockwiseOrAntiClockwise(true);
		float toleranceDistance = Units.ToleranceDistance;
		rect1.CalcBounds(out var minX, out var maxX, out var minY, out var maxY);
		rect2.CalcBounds(out var minX2, out var maxX2, out var minY2, out var maxY2);
		float num = Math.Min(maxX, maxX2) - Math.Max(minX, minX2);
		float num2 = Math.Min(maxY, maxY2) - Math.Max(minY, minY2);
		if (num >= 0f - toleranceDistance && num2 >= 0f - toleranceDistance)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The plate length of the plate lines as the common wall gives them (its top or bottom plate
	/// points).
	/// </summary>
	public static float GetPlateLength(IEnumerable<LineSeg> lineSegs)
	{
		return GetPlateLength(new ArrayList(lineSegs.ToList()));
	}

	/// <summary>
	/// Length along x from the leftmost to the rightmost endpoint of all segments, whatever their
	/// order or direction. An empty list leaves the start at float.MaxValue and the end at
	/// float.MinValue, whose difference overflows to negative infinity.
	/// </summary>
	public static float GetPlateLength(ArrayList lineSegs)
	{
		float plateStartX = GetPlateStartX(lineSegs);
		float plateEndX = GetPlateEndX(lineSegs);
		return plateEndX - plateStartX;
	}

	private static float GetPlateStartX(ArrayList lineSegs)
	{
		float num = float.MaxValue;
		foreach (LineSeg item in lineSegs)
		{
			if (item.StartPoint.X < num)
			{
				num = item.StartPoint.X;
			}
			if (item.EndPoint.X < num)
			{
				num = item.EndPoint.X;
			}
		}
		return num;
	}

	private static float GetPlateEndX(ArrayList lineSegs)
	{
		float num = float.MinValue;
		foreach (LineSeg item in lineSegs)
		{
			if (item.StartPoint.X > num)
			{
				num = item.StartPoint.X;
			}
			if (item.EndPoint.X > num)
			{
				num = item.EndPoint.X;
			}
		}
		return num;
	}

	/// <summary>
	/// Width and height of the bounding extents of the component's wall member regions. Loose
	/// members are left out unless IncludeLooseMaterials is set; with no regions the size is 0 by
	/// 0.
	/// </summary>
	public static System.Windows.Size GetComponentSize(IWoodWallComponent component, bool IncludeLooseMaterials = false)
	{
		IEnumerable<IEntity> filtered = ((IEntityParent)component).Entities.Filter(subfilter: true, new Type[1] { typeof(IWoodWallMember) });
		Region2DCollection region2DCollection = new Region2DCollection();
		foreach (IWoodWallMember i in filtered.Where((IEntity x) => IncludeLooseMaterials || !((IWoodWallMember)x).IsLooseMember))
		{
			region2DCollection.Add(i.Regions);
		}
		if (((CollectionBase)region2DCollection).Count > 0)
		{
			return new System.Windows.Size(region2DCollection.EndMostX - region2DCollection.StartMostX, region2DCollection.TopMostY - region2DCollection.BottomMostY);
		}
		return new System.Windows.Size(0.0, 0.0);
	}

	/// <summary>
	/// Finds the first checker cripple at the top (header pair or single header checker cripple) or
	/// bottom (sill pair) of the opening and reads the left and right ply counts for that type from
	/// the opening's display properties. Both plies stay 0 when no such member exists.
	/// </summary>
	public static void GetFlushCripplePlies(OpeningAssembly opening, bool top, out int leftPly, out int rightPly)
	{
		bool flag = false;
		MemberType type = MemberType.HeaderCheckerCripplePair;
		foreach (IWoodWallMember item in ((EntityBase)opening).Entities.Filter(subfilter: true, new Type[1] { typeof(IWoodWallMember) }))
		{
			if ((top && (item.Type == MemberType.HeaderCheckerCripplePair || item.Type == MemberType.HeaderCheckerCripple)) || (!top && item.Type == MemberType.SillCheckerCripplePair))
			{
				flag = true;
				type = item.Type;
				break;
			}
		}
		leftPly = 0;
		rightPly = 0;
		if (!flag)
		{
			return;
		}
		DisplayOpeningAssemblyProperties displayOpeningAssemblyProperties = opening.DisplayOpeningAssemblyProperties as DisplayOpeningAssemblyProperties;
		switch (type)
		{
		case MemberType.HeaderCheckerCripplePair:
			leftPly = displayOpeningAssemblyProperties.DisplayFlushHeaderCripplePly.Left.Value;
			rightPly = displayOpeningAssemblyProperties.DisplayFlushHeaderCripplePly.Right.Value;
			break;
		case MemberType.HeaderCheckerCripple:
			leftPly = displayOpeningAssemblyProperties.DisplayFlushFillerCripplePly.Left.Value;
			rightPly = displayOpeningAssemblyProperties.DisplayFlushFillerCripplePly.Right.Value;
			break;
		case MemberType.SillCheckerCripplePair:
			leftPly = displayOpeningAssemblyProperties.DisplayFlushSillCripplePly.Left.Value;
			rightPly = displayOpeningAssemblyProperties.DisplayFlushSillCripplePly.Right.Value;
			break;
		}
	}

	/// <summary>
	/// Starts from the wall's bundle key, parsed back into a number, and for bundle orders adds
	/// this component's position among the wall's components of the given types, sorted by location
	/// in the wall; reverse bundle order subtracts it. Example: key 286120 and index 2 give 286122,
	/// or 286118 in reverse.
	/// </summary>
	public static void GetBundleInfo(IWoodWallComponent component, Type[] componentTypes, out string bundleName, out int countInBundle, PanelSortOrder sortOrder, Units units, out string bundleID)
	{
		string countInBundleString = string.Empty;
		IWoodWall wall = ((IBelongInWall)component).ParentWall as IWoodWall;
		GetBundleInfo(wall, out bundleName, out countInBundleString, sortOrder, units, out bundleID);
		countInBundle = int.Parse(countInBundleString);
		if (sortOrder == PanelSortOrder.AlphaNumeric)
		{
			return;
		}
		EntityCollection entityCollection = new EntityCollection();
		foreach (Type entityType in componentTypes)
		{
			entityCollection.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(((IEntityParent)wall).Entities, entityType, false));
		}
		// A lone component adds nothing and keeps the wall's key.
		if (entityCollection.Count > 1)
		{
			entityCollection.Sort(new WallComponentComparer(WallComponentComparer.SortType.ByLocationInWall, null));
			countInBundle += ((sortOrder != PanelSortOrder.ReverseBundle) ? entityCollection.IndexOf(component) : (-entityCollection.IndexOf(component)));
		}
	}

	public static void GetBundleInfo(IWoodWall panel, EntityCollection reportPanels, out string bundleName, out string overallBundleLevel, out string countInBundleString, PanelSortOrder panelOrder, Units units, out string bundleID)
	{
		GetBundleInfo(panel, reportPanels, out bundleName, out overallBundleLevel, out countInBundleString, out var _, panelOrder, units, out bundleID);
	}

	public static void GetBundleInfo(IWoodWall panel, out string bundleName, out string countInBundleString, PanelSortOrder panelOrder, Units units, out string bundleID)
	{
		GetBundleInfo(panel, out bundleName, out countInBundleString, out var _, panelOrder, units, out bundleID);
	}

	/// <summary>
	/// An empty panel collection is passed because the overall level it feeds is discarded here.
	/// </summary>
	public static void GetBundleInfo(IWoodWall panel, out string bundleName, out string countInBundleString, out int bundleRow, PanelSortOrder panelOrder, Units units, out string bundleID)
	{
		EntityCollection reportPanels = new EntityCollection();
		GetBundleInfo(panel, reportPanels, out bundleName, out var _, out countInBundleString, out bundleRow, panelOrder, units, out bundleID);
	}

	/// <summary>
	/// For a stacked panel, builds a ten digit key ordering panels within their bundle, plus the
	/// bundle's name, ID, row index and overall level. Non-stacked panels get "&lt;None&gt;" for
	/// name and ID, row 0 and key "0000000000", with the overall level taken from the non-stacked
	/// panels in reportPanels.
	/// </summary>
	public static void GetBundleInfo(IWoodWall panel, EntityCollection reportPanels, out string bundleName, out string overallBundleLevel, out string countInBundleString, out int bundleRow, PanelSortOrder panelOrder, Units units, out string bundleID)
	{
		int num;
		if (panel.IsStacked)
		{
			IStackedPanelEx associatedStackedPanel = panel.AssociatedStackedPanel;
			IBundleEx parentBundleEx = associatedStackedPanel.ParentBundleEx;
			bundleName = parentBundleEx.EntityName;
			if (panelOrder == PanelSortOrder.AlphaNumeric)
			{
				num = 0;
				bundleRow = 0;
			}
			else
			{
				// The row index is the position of the panel's row among the bundle's internal
				// entities.
				bundleRow = ((IEntityContainer)parentBundleEx).InternalEntities.IndexOf(((IEntity)associatedStackedPanel).Parent as IEntity);
				int num2 = (int)Math.Round(units.InternalToDistance(associatedStackedPanel.BundleElevationLocation.Right(), Units.LengthUnits.Inches));
				int num3 = (int)Math.Round(units.InternalToDistance(associatedStackedPanel.BundlePlanViewDepth, Units.LengthUnits.Inches));
				// Both distances are rounded to whole inches. Row dominates, a deeper plan depth
				// sorts before a shallower one, then the right edge decides. Example: row 2, depth
				// 4, right edge 120 give 200000 + 86000 + 120 = 286120; reverse bundle turns it
				// into 10000000 − 286120 = 9713880.
				num = 100000 * bundleRow + (90000 - num3 * 1000) + num2;
				if (panelOrder == PanelSortOrder.ReverseBundle)
				{
					num = 10000000 - num;
				}
			}
			bundleID = ((IEntityID)parentBundleEx).ID.ToString();
			overallBundleLevel = GetBundleOverallLevel(parentBundleEx);
		}
		else
		{
			overallBundleLevel = GetBundleOverallLevel(reportPanels);
			bundleName = "<None>";
			num = 0;
			bundleRow = 0;
			bundleID = "<None>";
		}
		countInBundleString = num.ToString();
		// Zero padding to ten characters makes string order match numeric order for non-negative
		// keys, for example "0000286120".
		countInBundleString = countInBundleString.PadLeft(10, '0');
	}

	/// <summary>
	/// Level name shared by every stacked panel in the bundle, "&lt;Multiple&gt;" as soon as two
	/// differ, and an empty string for a bundle with no stacked panels.
	/// </summary>
	public static string GetBundleOverallLevel(IBundleEx bundle)
	{
		string text = string.Empty;
		foreach (IEntity item in EntityEnumerableUtilities.Filter(((IEntityParent)(bundle as IEntityContainer)).Entities, subfilter: true, typeof(IStackedPanel)))
		{
			IStackable entity = ((IStackedPanel)item).Entity;
			if (text.CompareTo(string.Empty) == 0)
			{
				text = ((IEntity)((IEntity)entity).ContainingLevel).EntityName;
				continue;
			}
			if (((IEntity)((IEntity)entity).ContainingLevel).EntityName.CompareTo(text) == 0)
			{
				continue;
			}
			text = "<Multiple>";
			break;
		}
		return text;
	}

	/// <summary>
	/// Same rule over the non-stacked panels in the collection; stacked panels are skipped, and an
	/// empty or all-stacked collection gives an empty string.
	/// </summary>
	public static string GetBundleOverallLevel(EntityCollection reportPanels)
	{
		string text = string.Empty;
		foreach (IWoodWall item in reportPanels)
		{
			if (!item.IsStacked)
			{
				if (text.CompareTo(string.Empty) == 0)
				{
					text = ((IEntity)item.ContainingLevel).EntityName;
				}
				else if (text.CompareTo(((IEntity)item.ContainingLevel).EntityName) != 0)
				{
					text = "<Multiple>";
					break;
				}
			}
		}
		return text;
	}

	/// <summary>
	/// Bundle name and ID for a stacked panel, "&lt;None&gt;" for both otherwise.
	/// </summary>
	public static string GetBundleName(IWoodWall panel, out string bundleID)
	{
		string result;
		if (panel.IsStacked)
		{
			IBundleEx parentBundleEx = panel.AssociatedStackedPanel.ParentBundleEx;
			result = ((IEntity)parentBundleEx).EntityName;
			bundleID = ((IEntityID)parentBundleEx).ID.ToString();
		}
		else
		{
			result = "<None>";
			bundleID = "<None>";
		}
		return result;
	}

	/// <summary>
	/// Summarises a panel set as one level name or "&lt;Multiple&gt;" and one bundle name or
	/// "&lt;Multiple&gt;", with "&lt;None&gt;" for an empty set. The bundle ID comes from the first
	/// panel and stays fixed, so a later panel turns the name into "&lt;Multiple&gt;" only when
	/// both its bundle name and its bundle ID differ from the first ones. The loop stops once both
	/// are "&lt;Multiple&gt;".
	/// </summary>
	public static void GetBundleAndLevelNames(EntityCollection panels, out string bundleName, out string levelName)
	{
		levelName = "<None>";
		bundleName = "<None>";
		string bundleID = string.Empty;
		if (panels.Count > 0)
		{
			GetBundleName(panels[0] as IWoodWall, out bundleID);
		}
		foreach (IWoodWall item in panels)
		{
			if (levelName != "<None>" && ((IEntity)item.ContainingLevel).EntityName != levelName)
			{
				levelName = "<Multiple>";
			}
			else if (levelName == "<None>")
			{
				levelName = ((IEntity)item.ContainingLevel).EntityName;
			}
			string bundleID2;
			string bundleName2 = GetBundleName(item, out bundleID2);
			if (bundleName != "<None>" && bundleName2 != bundleName && bundleID != bundleID2)
			{
				bundleName = "<Multiple>";
			}
			else if (bundleName == "<None>")
			{
				bundleName = bundleName2;
			}
			if (levelName == "<Multiple>" && bundleName == "<Multiple>")
			{
				break;
			}
		}
	}

	/// <summary>
	/// Distinct parent bundles of the stacked panels; non-stacked panels add nothing.
	/// </summary>
	public static EntityCollection GetBundles(EntityCollection panels)
	{
		EntityCollection entityCollection = new EntityCollection();
		foreach (IWoodWall panel in panels)
		{
			if (panel.IsStacked)
			{
				IStackedPanelEx associatedStackedPanel = panel.AssociatedStackedPanel;
				entityCollection.AddUnique(associatedStackedPanel.ParentBundleEx);
			}
		}
		return entityCollection;
	}

	/// <summary>
	/// Sum of TotalBoardFootage over the wall's sheathing groups, built by AddSheathingInfoForWall
	/// with no cost type.
	/// </summary>
	public static float GetWallBoardFootage_Sheathing(IWoodWall wall)
	{
		float num = 0f;
		List<SheathingInfo> list = new List<SheathingInfo>();
		AddSheathingInfoForWall(list, wall);
		foreach (SheathingInfo item in list)
		{
			num += item.TotalBoardFootage;
		}
		return num;
	}

	public static float GetWallBoardFootage_ActualLength(IWoodWall wall)
	{
		return GetWallBoardFootage(wall, useStockLengths: false);
	}

	/// <summary>
	/// Board footage from nominal sizes for dimension lumber, odd size and user defined materials,
	/// and from actual sizes for anything else: width times depth times length, divided by
	/// Units.TolInchToInternal.
	/// </summary>
	public static float GetMemberBoardFootage(MaterialSelectionBase matBase, float length)
	{
		IMaterial selectedInstanceMaterial = matBase.SelectedInstanceMaterial;
		float num = (float)selectedInstanceMaterial.ActualDepth;
		float num2 = (float)selectedInstanceMaterial.ActualWidth;
		if (selectedInstanceMaterial is IDimensionLumber)
		{
			num = (float)(selectedInstanceMaterial as IDimensionLumber).NominalDepth;
			num2 = (float)(selectedInstanceMaterial as IDimensionLumber).NominalWidth;
		}
		else if (selectedInstanceMaterial is IOddSizeMaterial)
		{
			num = (float)(selectedInstanceMaterial as IOddSizeMaterial).NominalDepth;
			num2 = (float)(selectedInstanceMaterial as IOddSizeMaterial).NominalWidth;
		}
		else if (selectedInstanceMaterial is IUserDefinedMaterial)
		{
			num = (float)(selectedInstanceMaterial as IUserDefinedMaterial).NominalDepth;
			num2 = (float)(selectedInstanceMaterial as IUserDefinedMaterial).NominalWidth;
		}
		return num2 * num * length / Units.TolInchToInternal;
	}

	public static float GetMemberBoardFootage_ActualLength(MaterialSelectionBase matBase, float length, out InventoryCost costInfo, IJob curJob, CostingType? costType)
	{
		return GetMemberBoardFootage(matBase, length, out costInfo, useStockLength: false, curJob, costType);
	}

	public static float GetWallBoardFootage(IWoodWall wall)
	{
		return GetWallBoardFootage(wall, useStockLengths: true);
	}

	/// <summary>
	/// Totals board footage for the non-loose wall members plus Sheet class strip braces, at stock
	/// length when useStockLengths is set.
	/// </summary>
	private static float GetWallBoardFootage(IWoodWall wall, bool useStockLengths, CostingType? costType = null)
	{
		float num = 0f;
		foreach (IWoodWallMember item in ((IEntityParent)wall).Entities.Filter(subfilter: true, new Type[1] { typeof(IWoodWallMember) }).Where((IEntity x) => !((IWoodWallMember)x).IsLooseMember))
		{
			num += GetMemberBoardFootage(((IWallMember)item).Properties.MaterialPicker, ((IWallMember)item).LongestLength(), out var costInfo, useStockLengths, ((IEntity)wall).ContainingJob, costType);
		}
		foreach (IStripBraceMember item2 in ((IEntityParent)wall).GetAllEntitiesOfType(typeof(IStripBraceMember), true))
		{
			if (item2.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Sheet)
			{
				num += GetMemberBoardFootage(item2.Properties.StripMaterialSelector, item2.GetStripLength(), out var costInfo, useStockLengths, ((IEntity)wall).ContainingJob, costType);
			}
		}
		return num;
	}

	public static float GetMemberBoardFootage(MaterialSelectionBase matBase, float length, out InventoryCost costInfo, IJob curJob, CostingType? costType)
	{
		return GetMemberBoardFootage(matBase, length, out costInfo, useStockLength: true, curJob, costType);
	}

	/// <summary>
	/// Uses the inventory stock length in place of the member length when useStockLength is set and
	/// the length does not exceed the longest stock length; otherwise the given length stays.
	/// costInfo returns the looked up cost either way.
	/// </summary>
	private static float GetMemberBoardFootage(MaterialSelectionBase matBase, float length, out InventoryCost costInfo, bool useStockLength, IJob curJob, CostingType? costType)
	{
		costInfo = null;
		float num = length;
		InventoryCost inventoryCost = GetInventoryCost(matBase, length, curJob, costType);
		if (inventoryCost != null)
		{
			costInfo = inventoryCost;
			if (useStockLength && !inventoryCost.OverLengthDefault)
			{
				num = inventoryCost.StockLength;
			}
			else
			{
				num = length;
			}
		}
		return GetMemberBoardFootage(matBase, num);
	}

	public static InventoryCost GetInventoryCost(MaterialSelectionBase matBase, IJob curJob, CostingType? costType)
	{
		return GetInventoryCost(matBase, 0f, curJob, costType);
	}

	/// <summary>
	/// Looks up cost method, unit cost or price and stock length for a material selection at a
	/// given length. The cost category comes from the job's configured material cost scheme, or
	/// from the organisation default when none is set. Every path returns the object created at the
	/// top, so the result is never null; when the consider list's application category has no suite
	/// mapping it comes back with none of its fields set here.
	/// </summary>
	public static InventoryCost GetInventoryCost(MaterialSelectionBase matBase, float length, IJob curJob, CostingType? costType)
	{
		InventoryCost inventoryCost = new InventoryCost();
		Guid suiteAppCat = default(Guid);
		if (!matBase.SelectedInventoryConsiderList.ApplicationCategory.MapToSuiteAppCat(out suiteAppCat))
		{
			return inventoryCost;
		}
		MaterialHandle suiteMaterial = matBase.SelectedInventoryMaterial.SuiteMaterial;
		CostCategoryHandle costCategoryHandle = null;
		DisplayLengthRoundingSettings displayLengthRoundingSettings = ((IPropertiesContainer<ICommonJobSettings>)curJob).CreatePropertiesType<DisplayLengthRoundingSettings>();
		// A configured scheme that cannot be found leaves the cost category null.
		if (displayLengthRoundingSettings.Props.MaterialManagementCostSchemeId.HasValue)
		{
			MaterialCostSchemeHandle materialCostScheme = LormeNix.Materials.API.MaterialApi.Costs.GetMaterialCostScheme(displayLengthRoundingSettings.Props.MaterialManagementCostSchemeId.Value);
			if (materialCostScheme != null)
			{
				costCategoryHandle = LormeNix.Materials.API.MaterialApi.Costs.GetCostCategory(((DisplayPropertiesBase)displayLengthRoundingSettings).FacilityAccessor.Organization, materialCostScheme.MaterialCostCategoryId);
			}
		}
		else
		{
			costCategoryHandle = LormeNix.Materials.API.MaterialApi.Costs.GetDefaultMaterialCostCategory(((DisplayPropertiesBase)displayLengthRoundingSettings).FacilityAccessor.Organization);
		}
		float suiteLength = UnitsFactory.DefaultInstance.DistanceToSuite(length);
		CostMethod costMethod = CostMethod.Piece;
		float itemCost = 0f;
		float stockLength = 0f;
		// Sheets, user defined sheets, fasteners and angles and straps are costed as products
		// without a length, so stockLength stays 0 for them.
		if (suiteMaterial is SheetHandle || suiteMaterial is UDMSheetHandle || suiteMaterial is FastenerHandle || suiteMaterial is AngleAndStrapHandle)
		{
			SuiteMaterialSettings settings = null;
			if (curJob != null)
			{
				// Product type is Wood unless the job uses a material management costing scheme
				// and the material is a fastener or angle and strap, which makes it Sheet; without
				// such a scheme no settings are passed.
				Daldaren.SuiteHelpers.Costing.MaterialProductType productType = Daldaren.SuiteHelpers.Costing.MaterialProductType.Wood;
				DisplayLengthRoundingSettings displayLengthRoundingSettings2 = ((IPropertiesContainer<ICommonJobSettings>)curJob).CreatePropertiesType<DisplayLengthRoundingSettings>();
				if (displayLengthRoundingSettings2 != null && displayLengthRoundingSettings2.UsesMaterialManagementCostingScheme)
				{
					if (suiteMaterial is FastenerHandle || suiteMaterial is AngleAndStrapHandle)
					{
						productType = Daldaren.SuiteHelpers.Costing.MaterialProductType.Sheet;
					}
					settings = new SuiteMaterialSettings
					{
						CostingWastageSchemeID = displayLengthRoundingSettings2.MaterialManagementCostingScheme.Id,
						ProductType = productType,
						MaterialCategoryID = suiteMaterial.MaterialCategoryID
					};
				}
			}
			IProductCosting costing = Daldaren.SuiteHelpers.Costing.GetCosting(suiteMaterial, costCategoryHandle, settings, LormeNix.Materials.Common.StockLengthUsageTypes.Assigned, null);
			costMethod = costing.CostMethod;
			// Price selects the unit price and Cost the unit cost; a null cost type leaves
			// ItemCost at 0 while method and stock length are still filled.
			if (costType.HasValue)
			{
				CostingType? costingType = costType;
				CostingType? costingType2 = CostingType.Price;
				if ((costingType.GetValueOrDefault() == costingType2) & costingType.HasValue)
				{
					itemCost = costing.UnitPrice;
				}
				else if (costType == CostingType.Cost)
				{
					itemCost = costing.UnitCost;
				}
			}
		}
		else if (suiteMaterial != null)
		{
			// Other materials are costed by stock length: the requested length, in suite units,
			// picks the stock length and its rates.
			IStockLengthProductCosting stockLengthCosting = Daldaren.SuiteHelpers.Costing.GetStockLengthCosting(suiteMaterial, suiteLength, LormeNix.Materials.Common.StockLengthUsageTypes.Assigned, costCategoryHandle, null, null);
			costMethod = stockLengthCosting.CostMethod;
			stockLength = stockLengthCosting.Length;
			if (costType.HasValue)
			{
				CostingType? costingType = costType;
				CostingType? costingType2 = CostingType.Price;
				if ((costingType.GetValueOrDefault() == costingType2) & costingType.HasValue)
				{
					itemCost = stockLengthCosting.UnitPrice;
				}
				else if (costType == CostingType.Cost)
				{
					itemCost = stockLengthCosting.UnitCost;
				}
			}
		}
		inventoryCost.ItemCost = itemCost;
		inventoryCost.Name = matBase.SelectedMaterialName;
		inventoryCost.Method = costMethod;
		inventoryCost.StockLength = stockLength;
		LormeNix.Materials.ModelAccess.ConsiderGroupHandle considerList = LormeNix.Materials.API.MaterialApi.MaterialLists.GetConsiderList(matBase.SelectedInventoryConsiderList.ID, suiteAppCat, true);
		float materialMaxStockLength = LormeNix.Materials.API.MaterialApi.Costs.GetMaterialMaxStockLength(suiteMaterial, considerList, LormeNix.Materials.Common.StockLengthUsageTypes.Assigned, curJob.FacilityAccessor.Organization);
		float num2 = UnitsFactory.DefaultInstance.DistanceFromSuite(materialMaxStockLength);
		// OverLengthDefault is set when the requested length exceeds the material's maximum stock
		// length by more than ToleranceDistance; the board footage helpers then keep the actual
		// length instead of the stock length. Length 0 from the short overload is not over length
		// for any non-negative maximum.
		inventoryCost.OverLengthDefault = length > num2 + Units.ToleranceDistance;
		return inventoryCost;
	}

	/// <summary>
	/// Brings the wall's primary fabricated segment into elevation coordinates and measures how far
	/// the wall regions reach past it at the start end, the right end mirrored for walls that start
	/// there. The result is that start edge position minus the distance.
	/// </summary>
	public static float WallExtraComponentDistance(IWoodWall wall)
	{
		LineSeg lineSeg = wall.PlanViewTransformer.Reverse(wall.PrimaryFabricatedLineSegment);
		float num = Math.Abs(wall.StartsAtRightEnd ? (wall.WallRegions.EndMostX - lineSeg.EndPoint.X) : (wall.WallRegions.StartMostX - lineSeg.StartPoint.X));
		return (wall.StartsAtRightEnd ? wall.MirrorElevation(wall.WallRegions.EndMostX) : wall.WallRegions.StartMostX) - num;
	}

	public static float AreaOfFullSheet(SheetZones.ISheetMember sheet)
	{
		return AreaOfFullSheet(sheet.MaterialSelection);
	}

	/// <summary>
	/// Full sheet area is inventory length times actual width for sheet and user defined flat
	/// materials and 0 for anything else; HeightOfFullSheet and WidthOfFullSheet return the two
	/// factors separately.
	/// </summary>
	public static float AreaOfFullSheet(MaterialSelectionBase matbase)
	{
		float result = 0f;
		if (matbase.SelectedInventoryMaterial is IInventorySheetMaterial inventorySheetMaterial)
		{
			result = (float)(inventorySheetMaterial.Length * inventorySheetMaterial.ActualWidth);
		}
		else if (matbase.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial inventoryUserDefinedFlatMaterial)
		{
			result = (float)(inventoryUserDefinedFlatMaterial.Length * inventoryUserDefinedFlatMaterial.ActualWidth);
		}
		return result;
	}

	public static float HeightOfFullSheet(SheetZones.ISheetMember sheet)
	{
		return HeightOfFullSheet(sheet.MaterialSelection);
	}

	public static float HeightOfFullSheet(MaterialSelectionBase matbase)
	{
		float result = 0f;
		if (matbase.SelectedInventoryMaterial is IInventorySheetMaterial)
		{
			result = (float)(matbase.SelectedInventoryMaterial as IInventorySheetMaterial).Length;
		}
		else if (matbase.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial)
		{
			result = (float)(matbase.SelectedInventoryMaterial as IInventoryUserDefinedFlatMaterial).Length;
		}
		return result;
	}

	public static float WidthOfFullSheet(SheetZones.ISheetMember sheet)
	{
		return WidthOfFullSheet(sheet.MaterialSelection);
	}

	public static float WidthOfFullSheet(MaterialSelectionBase matbase)
	{
		float result = 0f;
		if (matbase.SelectedInventoryMaterial is IInventorySheetMaterial)
		{
			result = (float)(matbase.SelectedInventoryMaterial as IInventorySheetMaterial).ActualWidth;
		}
		else if (matbase.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial)
		{
			result = (float)(matbase.SelectedInventoryMaterial as IInventoryUserDefinedFlatMaterial).ActualWidth;
		}
		return result;
	}

	/// <summary>
	/// Locates a stacked panel in its bundle row: the 1-based row number, and how far its left edge
	/// sits from the reference it is laid against, labelled "Hold", "Extend" or "Gap". A panel
	/// flush with its reference returns an empty type and 0 offset.
	/// </summary>
	public static void FindPlaceInBundle(IBundleRowMember stackedMember, out int containedRow, out float wallOffset, out string wallGapType)
	{
		// Row members are the stacked and dummy panels of the same row, sorted left to right.
		EntityCollection entityCollection = ((IEntity)stackedMember).Parent.Entities.GetAllEntitiesOfType(typeof(IStackedPanelEx), false);
		entityCollection.Add(((IEntity)stackedMember).Parent.Entities.GetAllEntitiesOfType(typeof(IDummyPanel), false));
		// RowNumber is reduced by one to index the bundle's internal entities and raised again at
		// the end.
		containedRow = ((IBundleEntity)stackedMember).ParentBundle.RowNumber(((IEntity)stackedMember).Parent as IBundleRow) - 1;
		entityCollection.Sort(new PanelRowSorter());
		float start = 0f;
		// For rows above the first, the reference start comes from the nearest earlier entry that
		// is a bundle row but neither an empty row nor banding; when none exists the panel's own
		// row start is used.
		if (containedRow > 0)
		{
			int num = 1;
			bool flag = false;
			while (containedRow - num >= 0)
			{
				if (((IEntityContainer)((IBundleEntity)stackedMember).ParentBundle).InternalEntities[containedRow - num] is IBundleRow bundleRow && !(bundleRow is IEmptyRow) && !(bundleRow is IBanding))
				{
					start = ((IBundleEntity)bundleRow).Start;
					flag = true;
					break;
				}
				num++;
			}
			if (!flag)
			{
				start = ((IBundleEntity)((IEntity)stackedMember).Parent as IBundleRow).Start;
			}
		}
		else
		{
			start = ((IBundleEntity)((IEntity)stackedMember).Parent as IBundleRow).Start;
		}
		string text = string.Empty;
		float num2 = 0f;
		// start moves to each member's right edge as the walk goes, so when the panel is reached
		// it holds the previous member's right edge, or the row reference for the first member.
		for (int i = 0; i < entityCollection.Count; i++)
		{
			if (!(entityCollection[i] is IBundleRowMember bundleRowMember))
			{
				continue;
			}
			if (bundleRowMember == stackedMember)
			{
				if (Math.Abs(((IBundleEntity)stackedMember).BundleElevationPolygon.Left() - start) <= Units.ToleranceDistance)
				{
					break;
				}
				// The first member is measured against the row reference: right of it is "Hold",
				// left of it is "Extend", both as positive distances. Example: reference 0 and
				// left edge 2 give "Hold" 2.
				if (i == 0)
				{
					if (((IBundleEntity)stackedMember).BundleElevationPolygon.Left() > start)
					{
						text = "Hold";
						num2 = ((IBundleEntity)stackedMember).BundleElevationPolygon.Left() - start;
					}
					else
					{
						text = "Extend";
						num2 = start - ((IBundleEntity)stackedMember).BundleElevationPolygon.Left();
					}
				}
				else
				{
					// Later members report the space from the previous member's right edge;
					// example: previous right 96 and left edge 100 give "Gap" 4, and an overlap
					// gives a negative gap.
					text = "Gap";
					num2 = ((IBundleEntity)stackedMember).BundleElevationPolygon.Left() - start;
				}
			}
			start = ((IBundleEntity)bundleRowMember).BundleElevationPolygon.Right();
		}
		containedRow++;
		wallOffset = num2;
		wallGapType = text;
	}

	/// <summary>
	/// Case-insensitive: any value containing "bundle" picks a bundle order, reversed when it also
	/// contains "reverse"; anything else, "reverse" alone included, is alphanumeric.
	/// </summary>
	public static PanelSortOrder GetPanelSortOrder(string parameterVal)
	{
		string text = parameterVal.ToLower();
		if (text.Contains("bundle"))
		{
			if (text.Contains("reverse"))
			{
				return PanelSortOrder.ReverseBundle;
			}
			return PanelSortOrder.Bundle;
		}
		return PanelSortOrder.AlphaNumeric;
	}

	/// <summary>
	/// Holdbacks are read only when auto sheathing is active and stay 0 otherwise; an attached
	/// outer top or bottom plate adds its material width to that edge. All four come back in report
	/// units, and the return value says whether auto sheathing was active.
	/// </summary>
	public static bool GetSheathingHoldbacks(IWoodWall wall, out float leftHoldback, out float rightHoldback, out float topHoldback, out float bottomHoldback)
	{
		leftHoldback = (rightHoldback = (topHoldback = (bottomHoldback = 0f)));
		bool autoSheathingActive = wall.Properties.SheathingProps.AutoSheathingActive;
		if (autoSheathingActive)
		{
			leftHoldback = wall.Properties.SheathingProps.LeftEdgePanelHoldback;
			rightHoldback = wall.Properties.SheathingProps.RightEdgePanelHoldback;
			topHoldback = wall.Properties.SheathingProps.TopEdgePanelHoldback;
			bottomHoldback = wall.Properties.SheathingProps.BottomEdgePanelHoldback;
			if (wall.Properties.TopPlateProps.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
			{
				topHoldback += wall.Properties.MaterialProperties.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
			}
			if (wall.Properties.BottomPlateProps.OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
			{
				bottomHoldback += wall.Properties.MaterialProperties.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
			}
		}
		topHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, topHoldback);
		bottomHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, bottomHoldback);
		leftHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, leftHoldback);
		rightHoldback = ConvertUtils.ConvertDistanceToReportInternal(units, rightHoldback);
		return autoSheathingActive;
	}

	/// <summary>
	/// Bundle grouping when groupByBundle is set, otherwise one list for everything.
	/// </summary>
	public static Dictionary<string, Dictionary<string, List<SheathingInfo>>> PopulateSheathingInfo(EntityCollection reportWalls, EntityCollection reportBeams, bool groupByBundle, CostingType? costType)
	{
		SheathingGroupingMethod method = (groupByBundle ? SheathingGroupingMethod.Bundle : SheathingGroupingMethod.None);
		return PopulateSheathingInfo(reportWalls, reportBeams, method, costType);
	}

	/// <summary>
	/// Adds area members of the beams to the "&lt;None&gt;"/"&lt;None&gt;" sheathing list, creating
	/// either dictionary level when missing. Each area is multiplied by the beam's ply, so a two
	/// ply beam counts its area twice. A null collection adds nothing.
	/// </summary>
	private static void PopulateSheathingInfoForBeams(Dictionary<string, Dictionary<string, List<SheathingInfo>>> bundleSheathing, EntityCollection reportBeams, CostingType? costType)
	{
		if (reportBeams == null)
		{
			return;
		}
		bool flag = false;
		Dictionary<string, List<SheathingInfo>> dictionary2;
		if (bundleSheathing.ContainsKey("<None>"))
		{
			dictionary2 = bundleSheathing["<None>"];
			flag = true;
		}
		else
		{
			dictionary2 = new Dictionary<string, List<SheathingInfo>>();
		}
		List<SheathingInfo> list = new List<SheathingInfo>();
		bool flag2 = false;
		if (dictionary2.ContainsKey("<None>"))
		{
			flag2 = true;
			list = dictionary2["<None>"];
		}
		foreach (IBeam reportBeam in reportBeams)
		{
			IEnumerable<IEntity> obj = (reportBeam as EntityBase).Entities.Filter(subfilter: false, new Type[1] { typeof(ICustomLinearMember) });
			if (obj == null || obj.Count() <= 0)
			{
				continue;
			}
			foreach (ICustomLinearMember item in obj)
			{
				if (item.IsArea)
				{
					InventoryCost inventoryCost = GetInventoryCost(item.Material, ((IEntity)reportBeam).ContainingJob, costType);
					float actualArea = ((IReportInMaterialTakeoffArea)item).Area;
					UnitBaseHandle suiteCostMethod = Daldaren.SuiteHelpers.Costing.GetSuiteCostMethod(item.Material.MaterialSelection, ((IEntity)item).FacilityAccessor);
					actualArea *= ((IExposesMemberProblem)reportBeam).Ply;
					float actualDepth = item.Material.SelectedInstanceMaterial.ActualDepth;
					AddToSheathingInfo(list, inventoryCost, item.Material.SelectedInstanceMaterial.ProductName, actualArea, suiteCostMethod.Type, actualDepth);
				}
			}
		}
		if (!flag2)
		{
			dictionary2.Add("<None>", list);
		}
		else
		{
			dictionary2["<None>"] = list;
		}
		if (!flag)
		{
			bundleSheathing.Add("<None>", dictionary2);
		}
	}

	/// <summary>
	/// Builds sheathing totals keyed as SheathingGroupingMethod describes, then adds beam sheathing
	/// under "&lt;None&gt;"/"&lt;None&gt;". In Bundle and Level mode each grouped wall is removed
	/// from reportWalls, so the caller's collection comes back empty.
	/// </summary>
	public static Dictionary<string, Dictionary<string, List<SheathingInfo>>> PopulateSheathingInfo(EntityCollection reportWalls, EntityCollection reportBeams, SheathingGroupingMethod method, CostingType? costType)
	{
		Dictionary<string, Dictionary<string, List<SheathingInfo>>> dictionary = new Dictionary<string, Dictionary<string, List<SheathingInfo>>>();
		if (method == SheathingGroupingMethod.Bundle)
		{
			// Each pass takes the first remaining wall's bundle name and ID and sweeps out every
			// wall with the same pair. Non-stacked walls share "<None>"/"<None>", the same list
			// beam sheathing joins.
			while (reportWalls.Count > 0)
			{
				string bundleID = "";
				string bundleName2 = GetBundleName(reportWalls[0] as IWoodWall, out bundleID);
				List<SheathingInfo> list = new List<SheathingInfo>();
				for (int i = 0; i < reportWalls.Count; i++)
				{
					IWoodWall w = reportWalls[i] as IWoodWall;
					string bundleID2 = "";
					if (GetBundleName(w, out bundleID2).CompareTo(bundleName2) == 0 && bundleID2 == bundleID)
					{
						AddSheathingInfoForWall(list, w, costType);
						reportWalls.Remove(w);
						// Stepping i back after Remove keeps the next wall, now at the same index,
						// from being skipped.
						i--;
					}
				}
				Dictionary<string, List<SheathingInfo>> dictionary2;
				// Two bundles with the same name but different IDs share one outer entry with
				// separate inner lists; the inner dictionary is taken out and re-added with the
				// new ID.
				if (dictionary.ContainsKey(bundleName2))
				{
					dictionary2 = dictionary[bundleName2];
					dictionary.Remove(bundleName2);
				}
				else
				{
					dictionary2 = new Dictionary<string, List<SheathingInfo>>();
				}
				dictionary2.Add(bundleID, list);
				dictionary.Add(bundleName2, dictionary2);
			}
		}
		else if (method == SheathingGroupingMethod.Level)
		{
			while (reportWalls.Count > 0)
			{
				// Walls are grouped by level name, with every level under the single outer key
				// "<None>".
				string levelName = reportWalls[0].ContainingLevel.Properties.LevelName;
				List<SheathingInfo> list = new List<SheathingInfo>();
				for (int i = 0; i < reportWalls.Count; i++)
				{
					IWoodWall iWoodWall = reportWalls[i] as IWoodWall;
					if (levelName == ((IEntity)iWoodWall).ContainingLevel.Properties.LevelName)
					{
						AddSheathingInfoForWall(list, iWoodWall, costType);
						reportWalls.Remove(iWoodWall);
						i--;
					}
				}
				Dictionary<string, List<SheathingInfo>> dictionary2;
				if (dictionary.ContainsKey("<None>"))
				{
					dictionary2 = dictionary["<None>"];
					dictionary.Remove("<None>");
				}
				else
				{
					dictionary2 = new Dictionary<string, List<SheathingInfo>>();
				}
				dictionary2.Add(levelName, list);
				dictionary.Add("<None>", dictionary2);
			}
		}
		else
		{
			// Without grouping the walls stay in the collection.
			List<SheathingInfo> list = new List<SheathingInfo>();
			foreach (IWoodWall reportWall in reportWalls)
			{
				AddSheathingInfoForWall(list, reportWall, costType);
			}
			Dictionary<string, List<SheathingInfo>> value = new Dictionary<string, List<SheathingInfo>>
			{
				{ "<None>", list }
			};
			dictionary.Add("<None>", value);
		}
		PopulateSheathingInfoForBeams(dictionary, reportBeams, costType);
		return dictionary;
	}

	/// <summary>
	/// Adds one wall's sheathing to the list. Elevation identifiers are regenerated first, then
	/// each material list item shown in the cutlist is matched to its entity. Sheet members
	/// contribute their bounding box area times the item quantity. Non-loose wall members and Sheet
	/// class strip braces contribute only when their material is a sheet or user defined flat
	/// material.
	/// </summary>
	private static void AddSheathingInfoForWall(List<SheathingInfo> bundleSheathingList, IWoodWall wallToAddInfoFor, CostingType? costType = null)
	{
		((ICommonWall)wallToAddInfoFor).GenerateElevationViewIdentifiers(force: true);
		for (int i = 0; i < ((CollectionBase)wallToAddInfoFor.MaterialListItems).Count; i++)
		{
			ConsolidatedMaterialListItem consolidatedMaterialListItem = wallToAddInfoFor.MaterialListItems[i];
			IEntity entity = ((IEntityParent)wallToAddInfoFor).Entities.FindChildEntity(((MaterialListItem)consolidatedMaterialListItem).ID, true);
			if (!wallToAddInfoFor.IsDisplayedInCutlist(entity))
			{
				continue;
			}
			if (entity is SheetZones.ISheetMember)
			{
				SheetZones.ISheetMember sheetMember = entity as SheetZones.ISheetMember;
				InventoryCost inventoryCost = GetInventoryCost(sheetMember.MaterialSelection, ((IEntity)wallToAddInfoFor).ContainingJob, costType);
				// Bounding box of the sheet polygon, so a cut or shaped sheet counts as its full
				// rectangle.
				float num = (sheetMember.SheetPolygon.Right() - sheetMember.SheetPolygon.Left()) * (sheetMember.SheetPolygon.Top() - sheetMember.SheetPolygon.Bottom());
				UnitBaseHandle suiteCostMethod = Daldaren.SuiteHelpers.Costing.GetSuiteCostMethod(sheetMember.MaterialSelection.MaterialSelection, ((IEntity)sheetMember).FacilityAccessor);
				num *= (float)((MaterialListItem)consolidatedMaterialListItem).quantity;
				float thickness = sheetMember.Thickness;
				AddToSheathingInfo(bundleSheathingList, inventoryCost, sheetMember.MaterialSelection.SelectedMaterialName, num, suiteCostMethod.Type, thickness);
				continue;
			}
			MaterialSelectionBase matBase = null;
			float length = 0f;
			if (entity is IWoodWallMember woodWallMember && !((IWoodWallMember)entity).IsLooseMember)
			{
				matBase = woodWallMember.Properties.MaterialPicker;
				length = ((IWallMember)woodWallMember).LongestLength();
			}
			else if (entity is IStripBraceMember stripBraceMember && stripBraceMember.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Sheet)
			{
				matBase = stripBraceMember.Properties.StripMaterialSelector;
				length = stripBraceMember.GetStripLength();
			}
			if (matBase == null || (!(matBase.SelectedInstanceMaterial is ISheetMaterial) && !(matBase.SelectedInstanceMaterial is IUserDefinedFlatMaterial)))
			{
				continue;
			}
			InventoryCost inventoryCost2 = GetInventoryCost(matBase, ((IEntity)wallToAddInfoFor).ContainingJob, costType);
			// Example: length 96, flat orientation, width 48, depth 0.5 and quantity 2 give area
			// 9216 and thickness 0.5; on edge, depth and width swap roles.
			float materialArea = length * (float)((((MaterialListItem)consolidatedMaterialListItem).orientation == MemberOrientation.Flat) ? ((MaterialListItem)consolidatedMaterialListItem).width : ((MaterialListItem)consolidatedMaterialListItem).depth) * (float)((MaterialListItem)consolidatedMaterialListItem).quantity;
			float materialThickness = ((((MaterialListItem)consolidatedMaterialListItem).orientation == MemberOrientation.Flat) ? ((MaterialListItem)consolidatedMaterialListItem).depth : ((MaterialListItem)consolidatedMaterialListItem).width);
			UnitBaseHandle suiteCostMethod2 = Daldaren.SuiteHelpers.Costing.GetSuiteCostMethod(matBase.MaterialSelection, ((IEntity)wallToAddInfoFor).FacilityAccessor);
			AddToSheathingInfo(bundleSheathingList, inventoryCost2, matBase.SelectedMaterialName, materialArea, suiteCostMethod2.Type, materialThickness);
		}
	}

	/// <summary>
	/// Merges area into the first entry with the exact same item cost, material name and costing
	/// unit type, or starts a new entry. Thickness is taken only when an entry is created, so later
	/// additions with another thickness keep the first. Item costs are compared with exact float
	/// equality.
	/// </summary>
	private static void AddToSheathingInfo(List<SheathingInfo> bundleSheathingList, InventoryCost costInfo, string materialName, float materialArea, LormeNix.Materials.Common.CostingUnitBaseType costingMethodType, float thickness)
	{
		bool flag = false;
		foreach (SheathingInfo bundleSheathing in bundleSheathingList)
		{
			if (bundleSheathing.SheathingCost.ItemCost == costInfo.ItemCost && bundleSheathing.SheathingName == materialName && bundleSheathing.CostingMethodType == costingMethodType)
			{
				bundleSheathing.AddSheathingArea(materialArea);
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			SheathingInfo sheathingInfo = new SheathingInfo(costInfo, materialName, costingMethodType, thickness);
			sheathingInfo.AddSheathingArea(materialArea);
			bundleSheathingList.Add(sheathingInfo);
		}
	}

	/// <summary>
	/// For each notch on the member, marks the template row as notched and adds a copied row with
	/// the notch's bottom, width, depth, angle and side. The unique notch number is looked up once,
	/// on the first notch, and set on the template before each copy is made. A member with no
	/// notches leaves the template untouched.
	/// </summary>
	public static void CreateNotchRows(List<WallNotching.NotchData> wallNotchInfo, IWoodWallMember memberToGetDataFor, IReportOnNotchingRow originalRow, ICreateNotchingRows table, IWoodWall wall)
	{
		int num = -1;
		foreach (WallNotching.NotchData wallNotchInfo2 in wallNotchInfo)
		{
			if (wallNotchInfo2.NotchedMember != memberToGetDataFor)
			{
				continue;
			}
			originalRow.MemberContainsNotch = true;
			if (num < 0)
			{
				num = UniqueNotchingChecker.GetNotchingNumber(wallNotchInfo, memberToGetDataFor);
			}
			originalRow.UniqueNotchNumber = num;
			originalRow.NotchedMemberID = ((IEntityID)memberToGetDataFor).ID.ToString();
			// Bottom is measured from the member's bottom height, as in NotchInfo.
			float num2 = wallNotchInfo2.Start - memberToGetDataFor.BottomHeight;
			if (!(table.GetNewCopiedRow(originalRow) is IReportOnNotchingRow reportOnNotchingRow))
			{
				continue;
			}
			reportOnNotchingRow.ContainsNotchInfo = true;
			reportOnNotchingRow.BottomOfNotch = ConvertUtils.ConvertDistanceToReportInternal(units, num2);
			reportOnNotchingRow.NotchWidth = ConvertUtils.ConvertDistanceToReportInternal(units, Math.Abs(wallNotchInfo2.Start - wallNotchInfo2.End));
			reportOnNotchingRow.NotchDepth = ConvertUtils.ConvertDistanceToReportInternal(units, wallNotchInfo2.Depth);
			reportOnNotchingRow.NotchAngle = NotchAngleDegrees(wallNotchInfo2.NotchingMember);
			string notchSide = string.Empty;
			// Views other than Interior, Exterior and Plan leave the side empty.
			switch (wallNotchInfo2.View)
			{
			case WallNotching.NotchData.NotchView.Interior:
				notchSide = "Primary";
				break;
			case WallNotching.NotchData.NotchView.Exterior:
				notchSide = "Secondary";
				break;
			case WallNotching.NotchData.NotchView.Plan:
				notchSide = "Top";
				break;
			}
			reportOnNotchingRow.NotchSide = notchSide;
		}
	}

	/// <summary>
	/// Angle to the horizontal of the notching member's elevation line, or of a sheet zone's plan
	/// line, converted from radians to degrees and folded into 0 to 180. Example: −30 becomes 150
	/// and 200 becomes 20. Any other entity gives 0.
	/// </summary>
	public static float NotchAngleDegrees(IEntity member)
	{
		float num = 0f;
		if (member is WallNotching.IWallNotchingMember wallNotchingMember)
		{
			num = (float)(57.29577951308232 * wallNotchingMember.WallElevationLine(((IEntity)wallNotchingMember).FindParent<ICommonWall>()).FindAngleToHorizontal());
		}
		else if (member is SheetZones.ISheetZone sheetZone)
		{
			num = (float)(57.29577951308232 * new LineEq(sheetZone.PlanLineSeg).FindAngleToHorizontal());
		}
		if (num < 0f)
		{
			num += 180f;
		}
		else if (num > 180f)
		{
			num -= 180f;
		}
		return num;
	}

	/// <summary>
	/// Fills ripped stud details for ripped stud placeholders whose polygon has exactly four
	/// points. The first two distinct parallel sides of the plan polygon give the short and long
	/// widths, and a third side gives the rip angle, reported between 0 and 90 degrees.
	/// </summary>
	public static void AddRippedStudInfo(IWoodWallMember member, IReportOnRippedStudRow row)
	{
		if (member.Type != MemberType.RippedStudPlaceholder && member.Type != MemberType.RippedTHDStudPlaceholder)
		{
			return;
		}
		int num = member.Poly.Points.Length;
		if (num != 4)
		{
			return;
		}
		// IsRippedStud is set before the geometry checks, so it stays true even when no widths or
		// angle can be found.
		row.IsRippedStud = true;
		LineSeg seg = null;
		LineSeg seg2 = null;
		PolygonN localPlanPolygon = member.LocalPlanPolygon;
		foreach (LineSeg side in localPlanPolygon.Sides)
		{
			foreach (LineSeg side2 in localPlanPolygon.Sides)
			{
				if (!side.EquivalentSegment(side2, Units.ToleranceDistance) && side.IsParallel(side2, Units.ToleranceAngle))
				{
					seg = side;
					seg2 = side2;
					break;
				}
			}
			if (seg != null)
			{
				break;
			}
		}
		if (seg == null || seg2 == null)
		{
			return;
		}
		float num2 = seg.Length();
		float num3 = seg2.Length();
		row.RippedStudShortWidth = ConvertUtils.ConvertDistanceToReportInternal(units, (num2 < num3) ? num2 : num3);
		row.RippedStudLongWidth = ConvertUtils.ConvertDistanceToReportInternal(units, (num2 < num3) ? num3 : num2);
		// Picks a side that is neither parallel side, stopping at the first one not perpendicular
		// to them; if all are perpendicular the last one checked is kept.
		LineSeg perpendicularLine = null;
		foreach (LineSeg side3 in localPlanPolygon.Sides)
		{
			if (!side3.EquivalentSegment(seg, Units.ToleranceDistance) && !side3.EquivalentSegment(seg2, Units.ToleranceDistance))
			{
				perpendicularLine = side3;
				if (!side3.IsPerpendicular(seg, Units.ToleranceAngle))
				{
					break;
				}
			}
		}
		if (perpendicularLine == null)
		{
			return;
		}
		// The angle is measured between that side and the line perpendicular to the longer
		// parallel side at their intersection. A rectangle gives 0; a side leaning 10 degrees
		// gives 10.
		LineEq lineEq = new LineEq((num2 > num3) ? seg : seg2);
		LineEq lineEq2 = new LineEq(perpendicularLine);
		FPoint fp = lineEq.Intersect(lineEq2);
		LineEq lineEq3 = lineEq.Perpendicular(fp);
		row.RippedStudAngle = (float)(57.29577951308232 * lineEq3.Angle(lineEq2));
		if ((double)row.RippedStudAngle < 0.0)
		{
			row.RippedStudAngle += 180f;
		}
		else if ((double)row.RippedStudAngle > 180.0)
		{
			row.RippedStudAngle -= 180f;
		}
		// Folding above 90 makes 100 degrees read as 80.
		if (!(row.RippedStudAngle > 90f))
		{
			return;
		}
		row.RippedStudAngle = 180f - row.RippedStudAngle;
	}

	/// <summary>
	/// Thickness of the first sheet zone with rebate bracing, in report units; 0 when none has it.
	/// </summary>
	public static float GetRebateThickness(IWoodWall wall)
	{
		foreach (SheetZones.ISheetZone item in ((IEntityParent)wall).Entities.Filter(subfilter: true, new Type[1] { typeof(SheetZones.ISheetZone) }))
		{
			if (item.Properties.RebateBracing)
			{
				return ConvertUtils.ConvertDistanceToReportInternal(units, item.Properties.SheetZoneThickness);
			}
		}
		return 0f;
	}

	/// <summary>
	/// Fills material details on a row: panel type when a wall is given, the actual length
	/// converted with the job's unit converter, and stock length, material ID and precut flag when
	/// a material selection is given. The cost lookup runs with no cost type, so only its stock
	/// length is used.
	/// </summary>
	public static void PopulateMaterialInfo(this IReportOnMaterialInfoRow rowToPopulate, float length, IWoodWall wall, MaterialSelectionBase matSelection, IJob job)
	{
		if (wall != null)
		{
			rowToPopulate.MaterialInfo_PanelType = (wall.IsFieldFramed ? "fieldframe" : "panelized");
		}
		rowToPopulate.MaterialInfo_ActualBoardLength = ConvertUtils.ConvertDistanceToReportInternal(job.UnitConvert, length);
		if (matSelection != null)
		{
			InventoryCost inventoryCost = GetInventoryCost(matSelection, length, job, null);
			if (inventoryCost != null)
			{
				rowToPopulate.MaterialInfo_StockLength = ConvertUtils.ConvertDistanceToReportInternal(job.UnitConvert, inventoryCost.StockLength);
				rowToPopulate.MaterialInfo_MaterialID = matSelection.SelectedInventoryMaterial.ID;
				rowToPopulate.MaterialInfo_IsPrecut = Daldaren.SuiteHelpers.Materials.IsPrecutInStock(matSelection.SelectedInstanceMaterial, length, matSelection.SelectedInventoryConsiderList, job.FacilityAccessor);
			}
		}
	}

	/// <summary>
	/// Stock length cost is the item cost times the stock length in report units; nothing is set
	/// when matSelection is null.
	/// </summary>
	public static void PopulateMaterialCostingInfo(IReportOnWallMemberMaterialCostingInfoRow rowToPopulate, float length, IWoodWall wall, MaterialSelectionBase matSelection, IJob job)
	{
		if (matSelection != null)
		{
			InventoryCost inventoryCost = GetInventoryCost(matSelection, length, job, CostingType.Cost);
			if (inventoryCost != null)
			{
				float num = ConvertUtils.ConvertDistanceToReportInternal(units, inventoryCost.StockLength);
				rowToPopulate.MaterialInfo_StockLength_Cost = inventoryCost.ItemCost * num;
			}
		}
	}

	/// <summary>
	/// Computes a volume from rounded dimensions. Nominal sizes are used unless calcActual is set,
	/// which defaults to false; depth, width and length are each converted to report units and
	/// rounded to whole numbers, halves away from zero. Length is the stock length or the given
	/// length according to the flag for the chosen kind.
	/// </summary>
	public static void CalculateActualAndNominalVolumes(MaterialSelectionBase matSelection, float length, IWoodWall wall, IJob job, bool isStockLengthUsedForActualVolumeCalculation, bool isStockLengthUsedForNominalVolumeCalculation, bool isRoundedNominalSizesUsedForNominalVolumeCalculation, out float volume, bool calcActual = false)
	{
		InventoryCost inventoryCost = GetInventoryCost(matSelection, length, job, null);
		IMaterial selectedInstanceMaterial = matSelection.SelectedInstanceMaterial;
		IInventoryDimensionLumber inventoryDimensionLumber = matSelection.SelectedInventoryMaterial as IInventoryDimensionLumber;
		float num = selectedInstanceMaterial.ActualDepth;
		float num2 = selectedInstanceMaterial.ActualWidth;
		if (!calcActual)
		{
			if (selectedInstanceMaterial is IDimensionLumber)
			{
				num = (float)(selectedInstanceMaterial as IDimensionLumber).NominalDepth;
				num2 = (float)(selectedInstanceMaterial as IDimensionLumber).NominalWidth;
			}
			else if (selectedInstanceMaterial is IOddSizeMaterial)
			{
				num = (float)(selectedInstanceMaterial as IOddSizeMaterial).NominalDepth;
				num2 = (float)(selectedInstanceMaterial as IOddSizeMaterial).NominalWidth;
			}
			else if (selectedInstanceMaterial is IUserDefinedMaterial)
			{
				num = (float)(selectedInstanceMaterial as IUserDefinedMaterial).NominalDepth;
				num2 = (float)(selectedInstanceMaterial as IUserDefinedMaterial).NominalWidth;
			}
		}
		num = ConvertUtils.ConvertDistanceToReportInternal(units, num);
		float num3 = (float)Math.Round(num, MidpointRounding.AwayFromZero);
		num2 = ConvertUtils.ConvertDistanceToReportInternal(units, num2);
		float num4 = (float)Math.Round(num2, MidpointRounding.AwayFromZero);
		float num5;
		if (!calcActual)
		{
			num5 = (isStockLengthUsedForNominalVolumeCalculation ? inventoryCost.StockLength : length);
		}
		else
		{
			num5 = (isStockLengthUsedForActualVolumeCalculation ? inventoryCost.StockLength : length);
		}
		num5 = (float)Math.Round(ConvertUtils.ConvertDistanceToReportInternal(units, num5), MidpointRounding.AwayFromZero);
		// When rounded nominal sizes are requested and the material is inventory dimension lumber
		// whose condition starts with "D" in any case, width and depth are replaced by stepped
		// values built from 1, 25, 38 and 42 in Units.LengthUnits.SxthInch, converted to report
		// units.
		if (isRoundedNominalSizesUsedForNominalVolumeCalculation && inventoryDimensionLumber != null && !string.IsNullOrWhiteSpace(inventoryDimensionLumber.Condition) && inventoryDimensionLumber.Condition.Length > 0 && inventoryDimensionLumber.Condition.ToUpper()[0] == 'D')
		{
			float num6 = (float)Math.Round(num2, MidpointRounding.AwayFromZero);
			float num7 = (float)Math.Round(num, MidpointRounding.AwayFromZero);
			float num8 = ConvertUtils.ConvertDistanceToReportInternal(units, UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.SxthInch));
			float num9 = ConvertUtils.ConvertDistanceToReportInternal(units, UnitsFactory.DefaultInstance.DistanceToInternal(25f, Units.LengthUnits.SxthInch));
			float num10 = ConvertUtils.ConvertDistanceToReportInternal(units, UnitsFactory.DefaultInstance.DistanceToInternal(38f, Units.LengthUnits.SxthInch));
			float num11 = ConvertUtils.ConvertDistanceToReportInternal(units, UnitsFactory.DefaultInstance.DistanceToInternal(42f, Units.LengthUnits.SxthInch));
			// Widths up to the 38 value become that value, widths between the 38 and 42 values
			// keep their rounding, and wider ones go through the stepping formula used for depth.
			if (num6 <= num10)
			{
				num4 = num10;
			}
			else if (num10 < num6 && num6 < num11)
			{
				num4 = num6;
			}
			else if (num11 <= num6)
			{
				// Stepping formula: ((int)((w − a) / b) + a) × b, with a the 1 value and b the 25
				// value.
				num4 = ((int)((num6 - num8) / num9) + num8) * num9;
			}
			num3 = ((int)((num7 - num8) / num9) + num8) * num9;
		}
		volume = num3 * num4 * num5;
	}

	/// <summary>
	/// Collects loose items from the walls: loose wall members, gang boxes that are not attached,
	/// and any other loose reporting entity the wall does not show in its cutlist, skipping ones
	/// already collected.
	/// </summary>
	private static List<ILooseMemberReporting> GetLooseMaterials(IEnumerable<IWoodWall> wallsReporting)
	{
		List<ILooseMemberReporting> list = new List<ILooseMemberReporting>();
		foreach (IWoodWall item in wallsReporting)
		{
			foreach (IWoodWallMember item2 in ((IEntityParent)item).Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
			{
				if (((IWoodWallMember)item2).IsLooseMember)
				{
					list.Add((ILooseMemberReporting)item2);
				}
			}
			foreach (IGangBox item3 in ((IEntityParent)item).Entities.GetAllEntitiesOfType(typeof(IGangBox), true))
			{
				if (!item3.Properties.Attached)
				{
					list.Add(item3 as ILooseMemberReporting);
				}
			}
			foreach (ILooseMemberReporting item4 in ((IEntityParent)item).Entities.GetAllEntitiesOfType(typeof(ILooseMemberReporting), true))
			{
				if (!item.IsDisplayedInCutlist((IEntity)item4) && !list.Contains(item4))
				{
					list.Add(item4);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// First-fit grouping: each member joins the first group that accepts it or starts a new one,
	/// so input order decides each group's first member and with it the group's name, material and
	/// cost.
	/// </summary>
	private static List<LooseMemberInfo> SeparateLooseMemberInfo(List<ILooseMemberReporting> looseMembers, LengthRoundingSettings roundingSettings, CostingType? costType)
	{
		List<LooseMemberInfo> list = new List<LooseMemberInfo>();
		foreach (ILooseMemberReporting looseMember in looseMembers)
		{
			bool flag = false;
			foreach (LooseMemberInfo item in list)
			{
				if (item.AddMember(item, looseMember, roundingSettings.LoosePlateAccumulation, costType))
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				LooseMemberInfo item2 = new LooseMemberInfo(looseMember, costType);
				list.Add(item2);
			}
		}
		return list;
	}

	/// <summary>
	/// Writes one loose member row per group, using the job's rounding settings for accumulation
	/// and waste.
	/// </summary>
	public static void AddLooseMemberInformation(IEnumerable<IWoodWall> wallsAddingFor, IJob job, IReportOnLooseMembersRow originalRow, ICreateLooseMemberRows table, bool includeWasteFactor, CostingType? costType)
	{
		List<ILooseMemberReporting> looseMaterials = GetLooseMaterials(wallsAddingFor);
		LengthRoundingSettings roundingSettings = GetRoundingSettings(job);
		List<LooseMemberInfo> list = SeparateLooseMemberInfo(looseMaterials, roundingSettings, costType);
		foreach (LooseMemberInfo item in list)
		{
			if (!(table.GetNewCopiedRow(originalRow) is IReportOnLooseMembersRow reportOnLooseMembersRow))
			{
				continue;
			}
			reportOnLooseMembersRow.RowContainsLooseInfo = true;
			reportOnLooseMembersRow.LooseMaterialName = item.MaterialName;
			reportOnLooseMembersRow.LooseEntityName = item.FirstMember.LooseReportingEntityName;
			reportOnLooseMembersRow.OriginalMaterialName = GeneralUtils.GetMaterialName(item.Material.MaterialSelection.SelectedInventoryMaterial);
			string costingMethod;
			int quantity;
			float stockLength;
			float totalCost;
			float unitCost;
			float boardFootage;
			float sqFootage;
			bool isSheathing;
			float memberCost = item.GetMemberCost(roundingSettings, out costingMethod, out quantity, out stockLength, out totalCost, out unitCost, out boardFootage, out sqFootage, out isSheathing, includeWasteFactor, costType);
			reportOnLooseMembersRow.LooseCostingMethod = costingMethod;
			reportOnLooseMembersRow.LoosePriceEach = memberCost;
			reportOnLooseMembersRow.LooseStockLength = ConvertUtils.ConvertDistanceToReportInternal(units, stockLength);
			reportOnLooseMembersRow.LooseTotalCost = totalCost;
			reportOnLooseMembersRow.LooseTotalQuantity = quantity;
			reportOnLooseMembersRow.LooseUnitPrice = unitCost;
			// Linear and board footage cover whole stock pieces: quantity times stock length, and
			// quantity times board footage at that stock length. Example: 3 pieces of 144 give a
			// linear figure of 432 before conversion.
			reportOnLooseMembersRow.LooseLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, quantity * stockLength);
			reportOnLooseMembersRow.LooseBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, quantity * GetMemberBoardFootage(item.Material, stockLength, out var _, ((IEntity)item.FirstMember).ContainingJob, null));
			reportOnLooseMembersRow.LooseActualBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, item.ActualVolume);
			reportOnLooseMembersRow.LooseActualLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, item.ActualLength);
			reportOnLooseMembersRow.LooseSheathingBoardFootage = boardFootage;
			reportOnLooseMembersRow.LooseSheathingSqFootage = sqFootage;
			reportOnLooseMembersRow.LooseIsSheathing = isSheathing;
			if (isSheathing)
			{
				// The sheet count converts the total and the single sheet area the same way,
				// so the units cancel.
				float areaOfOneSheet = ConvertUtils.ConvertDistanceToReportInternal(units, AreaOfFullSheet(item.Material));
				reportOnLooseMembersRow.NumberOfSheets = CalculateNumberOfSheets(sqFootage, areaOfOneSheet);
			}
		}
	}

	/// <summary>
	/// For each wall, totals fastener counts by fastener material name over the nailing lines of
	/// loose sheets in sheet zones that specify fasteners, and writes one row per material. The
	/// first selection seen for a name becomes the dictionary key. Prices are filled only when a
	/// job is given.
	/// </summary>
	public static void AddLooseFastenerInfo(IEnumerable<IWoodWall> wallsAddingFor, IJob job, IReportOnLooseMembersRow originalRow, ICreateLooseMemberRows table, CostingType? costType)
	{
		foreach (IWoodWall item in wallsAddingFor)
		{
			Dictionary<NonDesignMaterialSelection, int> dictionary = new Dictionary<NonDesignMaterialSelection, int>();
			foreach (SheetZones.ISheetZone item2 in ((IEntityParent)item).Entities.Filter(subfilter: false, new Type[1] { typeof(SheetZones.ISheetZone) }))
			{
				if (!item2.Properties.SpecifyFasteners)
				{
					continue;
				}
				foreach (SheetZones.ISheetMember item3 in ((IEntityParent)item2).Entities.Filter(subfilter: false, new Type[1] { typeof(SheetZones.ISheetMember) }))
				{
					if (!item3.IsLooseMember)
					{
						continue;
					}
					foreach (NailingLine nailingLine in item3.NailingLines)
					{
						NonDesignMaterialSelection fastenerMaterial = nailingLine.Properties.FastenerMaterial;
						bool flag = false;
						foreach (NonDesignMaterialSelection key in dictionary.Keys)
						{
							if (((MaterialSelectionBase)key).SelectedMaterialName == ((MaterialSelectionBase)fastenerMaterial).SelectedMaterialName)
							{
								dictionary[key] += nailingLine.FastenerCount;
								flag = true;
								break;
							}
						}
						if (!flag)
						{
							dictionary.Add(fastenerMaterial, nailingLine.FastenerCount);
						}
					}
				}
			}
			foreach (KeyValuePair<NonDesignMaterialSelection, int> item4 in dictionary)
			{
				if (!(table.GetNewCopiedRow(originalRow) is IReportOnLooseMembersRow reportOnLooseMembersRow))
				{
					continue;
				}
				reportOnLooseMembersRow.RowContainsLooseInfo = true;
				reportOnLooseMembersRow.LooseEntityName = "Fasteners";
				reportOnLooseMembersRow.LooseMaterialName = ((MaterialSelectionBase)item4.Key).SelectedMaterialName;
				reportOnLooseMembersRow.LooseCostingMethod = "Piece";
				reportOnLooseMembersRow.LooseTotalQuantity = item4.Value;
				if (job != null)
				{
					float itemCost = GetInventoryCost(item4.Key, job, costType).ItemCost;
					reportOnLooseMembersRow.LoosePriceEach = itemCost;
					reportOnLooseMembersRow.LooseUnitPrice = itemCost;
					reportOnLooseMembersRow.LooseTotalCost = (float)item4.Value * itemCost;
				}
			}
		}
	}

	/// <summary>
	/// Sheet count is the area ratio rounded up; a sheet area within the squared distance tolerance
	/// of zero gives 0 instead of dividing by it. Example: 100 over 32 gives 4.
	/// </summary>
	internal static int CalculateNumberOfSheets(float totalArea, float areaOfOneSheet)
	{
		if (FloatingPointExtensions.IsZero(areaOfOneSheet, Daldaren.Shared.Units.ToleranceDistance * Daldaren.Shared.Units.ToleranceDistance))
		{
			return 0;
		}
		return (int)Math.Ceiling(totalArea / areaOfOneSheet);
	}

	/// <summary>
	/// One costing row per sheathing fastener entry of the wall; the price each comes from the
	/// zone's primary fastener material.
	/// </summary>
	public static void AddSheathingFastenerCostingInfo(IWoodWall wallReportingOn, IReportOnSheathingFastenerCosting baseRow, ICreateSheathingFastenerCostingRows table, CostingType? costType)
	{
		foreach (SheetZones.SheathingFastenerInfo sheathingFastenerInfo in wallReportingOn.GetSheathingFastenerInfo())
		{
			if (!(table.GetNewCopiedRow(baseRow) is IReportOnSheathingFastenerCosting reportOnSheathingFastenerCosting))
			{
				continue;
			}
			reportOnSheathingFastenerCosting.RowContainsSheathingFastenerCostingInfo = true;
			reportOnSheathingFastenerCosting.FastenerCosting_Quantity = sheathingFastenerInfo.GetAttachedFastenerQuantity();
			reportOnSheathingFastenerCosting.FastenerCosting_MaterialName = sheathingFastenerInfo.PrimaryFastenerMaterialName;
			reportOnSheathingFastenerCosting.FastenerCosting_IsLooseFasteners = sheathingFastenerInfo.IsLooseFasteners;
			reportOnSheathingFastenerCosting.FastenerCosting_PriceEach = GetInventoryCost(sheathingFastenerInfo.Zone.Properties.FastenerPrimary, ((IEntity)wallReportingOn).ContainingJob, costType).ItemCost;
		}
	}

	public static void AddSheathingFastenerGeneralInfo(IWoodWall wallReportingOn, IReportOnSheathingFastenerGeneral baseRow, ICreateSheathingFastenerGeneralRows table)
	{
		foreach (SheetZones.SheathingFastenerInfo sheathingFastenerInfo in wallReportingOn.GetSheathingFastenerInfo())
		{
			if (!(table.GetNewCopiedRow(baseRow) is IReportOnSheathingFastenerGeneral reportOnSheathingFastenerGeneral))
			{
				continue;
			}
			reportOnSheathingFastenerGeneral.RowContainsSheathingFastenerGeneralInfo = true;
			reportOnSheathingFastenerGeneral.FastenerGeneral_ZoneName = sheathingFastenerInfo.SheetZoneName;
			reportOnSheathingFastenerGeneral.FastenerGeneral_MaterialName = sheathingFastenerInfo.PrimaryFastenerMaterialName;
			reportOnSheathingFastenerGeneral.FastenerGeneral_IsLooseFasteners = sheathingFastenerInfo.IsLooseFasteners;
			reportOnSheathingFastenerGeneral.FastenerGeneral_Layer = "Primary";
			reportOnSheathingFastenerGeneral.FastenerGeneral_FieldSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, sheathingFastenerInfo.Zone.Properties.InteriorSpacingPrimary);
			reportOnSheathingFastenerGeneral.FastenerGeneral_EdgeSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, sheathingFastenerInfo.Zone.Properties.PerimeterSpacingPrimary);
			// Row counts of 1 and 2 read "Single" and "Double"; any other count leaves the field
			// unset.
			if (sheathingFastenerInfo.Zone.Properties.RowCount == 1)
			{
				reportOnSheathingFastenerGeneral.FastenerGeneral_PerimeterRows = "Single";
			}
			else if (sheathingFastenerInfo.Zone.Properties.RowCount == 2)
			{
				reportOnSheathingFastenerGeneral.FastenerGeneral_PerimeterRows = "Double";
			}
			reportOnSheathingFastenerGeneral.FastenerGeneral_EndGap = ConvertUtils.ConvertDistanceToReportInternal(units, sheathingFastenerInfo.Zone.Properties.FastenerEndGapPrimary);
		}
	}

	/// <summary>
	/// Measures a sheet in its own orientation: horizontal sheets are turned a quarter turn about
	/// their first point so height runs along the sheet length. Height and width are bounding
	/// extents; each edge length comes from the segment at the matching extreme point and stays 0
	/// when that segment is missing or not axis aligned.
	/// </summary>
	public static void GetSheetDimensions(SheetZones.ISheetMember sheet, out float height, out float width, out float leftHeight, out float topWidth, out float rightHeight, out float bottomWidth, out bool isVertical)
	{
		float toleranceDistance = Daldaren.Shared.Units.ToleranceDistance;
		PolygonN polygonN = sheet.ElevationViewPolygon;
		isVertical = sheet.Orientation == SheetZoneProperties.SheetOrientationType.Vertical;
		if (sheet.Orientation == SheetZoneProperties.SheetOrientationType.Horizontal)
		{
			Transform transform = new Transform();
			transform.Rotate(polygonN[0], 1.5707964f);
			polygonN = transform.TransformPolygon(polygonN);
		}
		height = Math.Abs(polygonN.Top() - polygonN.Bottom());
		width = Math.Abs(polygonN.Right() - polygonN.Left());
		leftHeight = 0f;
		topWidth = 0f;
		rightHeight = 0f;
		bottomWidth = 0f;
		LineSeg leftMostSegment = GetLeftMostSegment(polygonN);
		if (leftMostSegment != null && (leftMostSegment.IsVertical(toleranceDistance) || leftMostSegment.IsHorizontal(toleranceDistance)))
		{
			leftHeight = leftMostSegment.Length();
		}
		LineSeg topMostSegment = GetTopMostSegment(polygonN);
		if (topMostSegment != null && (topMostSegment.IsVertical(toleranceDistance) || topMostSegment.IsHorizontal(toleranceDistance)))
		{
			topWidth = topMostSegment.Length();
		}
		LineSeg rightMostSegment = GetRightMostSegment(polygonN);
		if (rightMostSegment != null && (rightMostSegment.IsVertical(toleranceDistance) || rightMostSegment.IsHorizontal(toleranceDistance)))
		{
			rightHeight = rightMostSegment.Length();
		}
		LineSeg bottomMostSegment = GetBottomMostSegment(polygonN);
		if (bottomMostSegment != null && (bottomMostSegment.IsVertical(toleranceDistance) || bottomMostSegment.IsHorizontal(toleranceDistance)))
		{
			bottomWidth = bottomMostSegment.Length();
		}
		// Shaped sheets with more than four points take a missing edge from the opposite one; when
		// both opposite edges are missing both stay 0.
		if (polygonN.NumPoints > 4)
		{
			if (leftHeight == 0f)
			{
				leftHeight = rightHeight;
			}
			if (rightHeight == 0f)
			{
				rightHeight = leftHeight;
			}
			if (topWidth == 0f)
			{
				topWidth = bottomWidth;
			}
			if (bottomWidth == 0f)
			{
				bottomWidth = topWidth;
			}
		}
	}

	/// <summary>
	/// Edge at the leftmost point: of its two neighbours it takes the one further left, the one
	/// running along the left side. It returns null when both neighbours lie within
	/// ToleranceDistance of the same x, as at a pointed end. The other three finders apply the same
	/// rule toward their own side.
	/// </summary>
	private static LineSeg GetLeftMostSegment(PolygonN poly)
	{
		LineSeg result = null;
		int num = poly.iIndexOfLeftMostPoint();
		int num2 = ((num > 0) ? (num - 1) : (poly.NumPoints - 1));
		int num3 = (num + 1) % poly.NumPoints;
		FPoint point = poly[num2];
		FPoint point2 = poly[num3];
		if ((double)point.X < (double)point2.X - (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(point, poly[num]);
		}
		else if ((double)point2.X < (double)point.X - (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(poly[num], point2);
		}
		return result;
	}

	private static LineSeg GetRightMostSegment(PolygonN poly)
	{
		LineSeg result = null;
		int num = poly.iIndexOfRightMostPoint();
		int num2 = ((num > 0) ? (num - 1) : (poly.NumPoints - 1));
		int num3 = (num + 1) % poly.NumPoints;
		FPoint point = poly[num2];
		FPoint point2 = poly[num3];
		if ((double)point.X > (double)point2.X + (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(point, poly[num]);
		}
		else if ((double)point2.X > (double)point.X + (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(poly[num], point2);
		}
		return result;
	}

	private static LineSeg GetBottomMostSegment(PolygonN poly)
	{
		LineSeg result = null;
		int num = poly.iIndexOfLowestPoint();
		int num2 = ((num > 0) ? (num - 1) : (poly.NumPoints - 1));
		int num3 = (num + 1) % poly.NumPoints;
		FPoint point = poly[num2];
		FPoint point2 = poly[num3];
		if ((double)point.Y < (double)point2.Y - (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(point, poly[num]);
		}
		else if ((double)point2.Y < (double)point.Y - (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(poly[num], point2);
		}
		return result;
	}

	private static LineSeg GetTopMostSegment(PolygonN poly)
	{
		LineSeg result = null;
		int num = poly.iIndexOfHighestPoint();
		int num2 = ((num > 0) ? (num - 1) : (poly.NumPoints - 1));
		int num3 = (num + 1) % poly.NumPoints;
		FPoint point = poly[num2];
		FPoint point2 = poly[num3];
		if ((double)point.Y > (double)point2.Y + (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(point, poly[num]);
		}
		else if ((double)point2.Y > (double)point.Y + (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			result = new LineSeg(poly[num], point2);
		}
		return result;
	}

	/// <summary>
	/// Bottom lap of the sheathing: with auto sheathing the bottom holdback is used; otherwise the
	/// wall's lowest point at its start x minus the sheet's lowest point at its own start x.
	/// Negative reads "Hold", positive "Extend", within tolerance "Flush", and the value is
	/// returned as a magnitude. Example: wall bottom 0 and sheet bottom −0.5 give "Extend" 0.5.
	/// </summary>
	public static void GetSheathingBottomLap(SheetZones.ISheetMember bottomLeftSheathing, IWoodWall panel, out string holdExtend, out float extendValue)
	{
		holdExtend = string.Empty;
		extendValue = 0f;
		if (panel.Properties.SheathingProps.AutoSheathingActive)
		{
			extendValue = panel.Properties.SheathingProps.BottomEdgePanelHoldback;
		}
		else
		{
			Region2DCollection region2DCollection = new Region2DCollection(bottomLeftSheathing.ElevationViewPolygon);
			FPoint btmMostPoint = region2DCollection.GetBtmMostPoint(region2DCollection.StartMostX);
			FPoint btmMostPoint2 = panel.WallRegions.GetBtmMostPoint(panel.WallRegions.StartMostX);
			extendValue = btmMostPoint2.Y - btmMostPoint.Y;
		}
		if ((double)extendValue + (double)Daldaren.Shared.Units.ToleranceDistance < 0.0)
		{
			holdExtend = "Hold";
		}
		else if ((double)extendValue - (double)Daldaren.Shared.Units.ToleranceDistance > 0.0)
		{
			holdExtend = "Extend";
		}
		else
		{
			holdExtend = "Flush";
		}
		extendValue = Math.Abs(extendValue);
	}

	/// <summary>
	/// Actual board footage uses the given length; stock board footage uses lengthToUseForStock
	/// when given, otherwise the inventory stock length unless the length is over the longest stock
	/// length.
	/// </summary>
	public static void PopulateBoardFootage(this IReportOnBoardFootage boardFootageRow, MaterialSelectionBase matBase, float length, IJob job, CostingType? cost, float? lengthToUseForStock = null)
	{
		boardFootageRow.ActualBoardFootage = GetMemberBoardFootage(matBase, length);
		float length2 = length;
		if (lengthToUseForStock.HasValue)
		{
			length2 = lengthToUseForStock.Value;
		}
		else
		{
			InventoryCost inventoryCost = GetInventoryCost(matBase, length2, job, cost);
			if (inventoryCost != null && !inventoryCost.OverLengthDefault)
			{
				length2 = inventoryCost.StockLength;
			}
		}
		boardFootageRow.StockBoardFootage = GetMemberBoardFootage(matBase, length2);
	}

	/// <summary>
	/// Decides whether the sheet is first or last along its course. A horizontal line through the
	/// sheet's lowest point, offset by ToleranceDistance, is crossed with every other sheet on the
	/// same layer, where layers split on whether Offset is below ToleranceDistance. For each
	/// crossing sheet the intersection farthest from that point decides: left of it clears
	/// isStartSheet, otherwise isEndSheet. A sheet with no crossing neighbours is both.
	/// </summary>
	public static void IsEndSheathing(SheetZones.ISheetMember sheetMem, EntityCollection allSheetMembers, out bool isStartSheet, out bool isEndSheet)
	{
		isStartSheet = true;
		isEndSheet = true;
		FPoint p = sheetMem.ElevationViewPolygon.Points[sheetMem.ElevationViewPolygon.iIndexOfLowestPoint()];
		LineEq l = p.HorizontalLine().ParallelDis(Daldaren.Shared.Units.ToleranceDistance);
		int num = ((sheetMem.Offset < Daldaren.Shared.Units.ToleranceDistance) ? 1 : 2);
		foreach (SheetZones.ISheetMember allSheetMember in allSheetMembers)
		{
			int num2 = ((allSheetMember.Offset < Daldaren.Shared.Units.ToleranceDistance) ? 1 : 2);
			if (allSheetMember == sheetMem || num != num2)
			{
				continue;
			}
			FPoint[] intersectPoints = allSheetMember.ElevationViewPolygon.GetIntersectPoints(l);
			if (intersectPoints.Length != 0)
			{
				FPoint fPoint = intersectPoints[0];
				float num3 = Math.Abs(p.X - fPoint.X);
				for (int i = 1; i < intersectPoints.Length; i++)
				{
					FPoint fPoint2 = intersectPoints[i];
					float num4 = Math.Abs(fPoint2.X - p.X);
					if (num4 > num3)
					{
						fPoint = fPoint2;
						num3 = num4;
					}
				}
				if (fPoint.X < p.X)
				{
					isStartSheet = false;
				}
				else
				{
					isEndSheet = false;
				}
			}
			if (!isStartSheet && !isEndSheet)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Takes the left holdback for the start and the right for the end: within tolerance of 0 reads
	/// "Flush", positive "Extend", negative "Hold", and the distance is returned as a magnitude.
	/// </summary>
	public static void GetSheathingHoldInformation(IWoodWall panel, bool toStart, out string modifier, out float distanceFromWallEnd)
	{
		distanceFromWallEnd = (toStart ? panel.LeftSheathingHoldback : panel.RightSheathingHoldback);
		if ((double)Math.Abs(distanceFromWallEnd) < (double)Daldaren.Shared.Units.ToleranceDistance)
		{
			modifier = "Flush";
		}
		else if ((double)distanceFromWallEnd > 0.0)
		{
			modifier = "Extend";
		}
		else
		{
			modifier = "Hold";
		}
		distanceFromWallEnd = Math.Abs(distanceFromWallEnd);
	}

	/// <summary>
	/// Splits the panel's non-loose members into top plates (duplicated top and very top) and
	/// bottom plates (duplicated bottom and very bottom); other members go in neither.
	/// </summary>
	public static void GetPlates(IWoodWall panel, out List<IWoodWallMember> topPlates, out List<IWoodWallMember> bottomPlates)
	{
		topPlates = new List<IWoodWallMember>();
		bottomPlates = new List<IWoodWallMember>();
		foreach (IWoodWallMember item in ((IEntityParent)panel).Entities.Filter(subfilter: true, new Type[1] { typeof(IWoodWallMember) }).Where((IEntity x) => !((IWoodWallMember)x).IsLooseMember))
		{
			if (item.Properties.MaterialMemberType == MemberType.DuplicatedTop || item.Properties.MaterialMemberType == MemberType.VeryTopPlate)
			{
				topPlates.Add(item);
			}
			else if (item.Properties.MaterialMemberType == MemberType.DuplicatedBottom || item.Properties.MaterialMemberType == MemberType.VeryBottomPlate)
			{
				bottomPlates.Add(item);
			}
		}
	}

	/// <summary>
	/// Only FTAO strapping fills the row; other strip braces leave it unchanged.
	/// </summary>
	public static void AddFTAOMemberInfo(IStripBraceMember stripMem, IReportOnFTAOMemberInfo row)
	{
		if (stripMem.Properties.IsFTAOStrapping)
		{
			row.FTAOStripBracingReferenceSide = EnumDataExtractor.ExtractDisplayName(stripMem.Properties.PlacementReferenceSide);
			row.FTAOStripBracingAttachment = EnumDataExtractor.ExtractDisplayName(stripMem.Properties.Attachment);
			row.FTAOStripBracingMaterial = stripMem.StripMaterialName;
			row.FTAOStripBracingAppliedAgainst = EnumDataExtractor.ExtractDisplayName(stripMem.Properties.AppliedAgainst);
		}
	}

	/// <summary>
	/// "Top Plate" is shown when the holdown is inverted. Pricing is added only when the row
	/// supports it and a job and cost type are given. The install dimension is the plan distance to
	/// the holdown from the start point of the wall's centre segment, or its end point when the
	/// wall starts at the right end.
	/// </summary>
	public static void AddHoldownInfo(HoldownComponentProperties holdownCompProps, HoldownProperties holdownEntityProps, IReportOnHoldownInfo row, IJob containingJob, IHoldownEntity holdownEntity, CostingType? costType)
	{
		row.IsHoldown = true;
		row.HoldownMaterial = holdownEntityProps.HoldownMaterialList.SelectedMaterialName;
		row.HoldownMirrored = holdownCompProps.Mirrored;
		row.HoldownLocation = (holdownEntityProps.Inverted ? "Top Plate" : "Bottom Plate");
		row.HoldownVerticalOffset = ConvertUtils.ConvertDistanceToReportInternal(units, holdownEntityProps.VerticalOffset);
		row.HoldownMinimumClearance = ConvertUtils.ConvertDistanceToReportInternal(units, holdownCompProps.MinimumClearance);
		row.HoldownPlaceAdjacentStuds = holdownCompProps.PlaceAdjacentStuds;
		row.HoldownAdjacentStudPlies = holdownCompProps.AdjacentStudPly;
		row.HoldownAdjacentStudMaterial = (holdownCompProps.UseCustomAdjacentStudMaterial ? holdownCompProps.AdjacentStudMaterial.SelectedMaterialName : holdownCompProps.WallStudMaterial.SelectedMaterialName);
		row.HoldownPlaceOppositeStuds = holdownCompProps.PlaceOppositeStuds;
		row.HoldownOppositeStudPlies = holdownCompProps.OppositeStudPly;
		if (row is IReportOnHoldownPricingInfo reportOnHoldownPricingInfo && containingJob != null && costType.HasValue)
		{
			InventoryCost inventoryCost = GetInventoryCost(holdownEntityProps.HoldownMaterialList, containingJob, costType);
			reportOnHoldownPricingInfo.HoldownPieceCostPrice = inventoryCost.ItemCost;
		}
		if (row is IReportOnHoldownInstallDimensionInfo reportOnHoldownInstallDimensionInfo && holdownEntity != null)
		{
			FPoint wallEndPoint = (((IExternalWoodWallMember)holdownEntity).ContainingWall.StartsAtRightEnd ? ((IExternalWoodWallMember)holdownEntity).ContainingWall.CenterSegment.EndPoint : ((IExternalWoodWallMember)holdownEntity).ContainingWall.CenterSegment.StartPoint);
			float distance = wallEndPoint.Distance(holdownEntity.Location.Point2D());
			reportOnHoldownInstallDimensionInfo.HoldownInstallDimension = ConvertUtils.ConvertDistanceToReportInternal(units, distance);
		}
	}

	/// <summary>
	/// Reads the component's first child as the gang box. Install location is the plan distance
	/// from the wall's start point to the placement, moved by half the box width, added for the
	/// Right dimension side and subtracted otherwise; install height is the vertical offset less
	/// half the box height for Top justification or plus half for Bottom.
	/// </summary>
	public static void AddReceptacleInfo(IGangBoxComponent component, IReportOnReceptacleInfo row, CostingType? costType)
	{
		IGangBox gangBox = (IGangBox)((IEntityParent)component).Entities.FirstOrDefault();
		if (gangBox != null)
		{
			row.ReceptacleInfo_PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(gangBox.Properties.GangBoxMaterialList.SelectedInventoryMaterial, gangBox.ContainingJob.FacilityAccessor, 0f);
			row.ReceptacleInfo_Attachment = (gangBox.Properties.Attached ? Attachment.Member.ToString() : Attachment.Free.ToString());
			row.ReceptacleInfo_PartTypeName = MemberType.GangBoxMember.ToString();
			row.ReceptacleInfo_PartTypeDisplayName = gangBox.EntityTypeName;
			row.ReceptacleInfo_Material = gangBox.Properties.GangBoxMaterialList.SelectedMaterialName;
			row.ReceptacleInfo_ShiftToNearestMember = gangBox.Properties.ShouldSnapToMember;
			row.ReceptacleInfo_ShiftTolerance = gangBox.Properties.SnapToMemberTolerance;
		}
		if (row is IReportOnReceptacleInstallDimensionInfo reportOnReceptacleInstallDimensionInfo && gangBox != null)
		{
			float num = gangBox.Properties.VerticalOffset;
			float val = (component.InteractiveWall.StartsAtRightEnd ? component.InteractiveWall.CenterSegment.EndPoint : component.InteractiveWall.CenterSegment.StartPoint).Distance(gangBox.PlacementLocation.Point2D());
			if (gangBox.Properties.VerticalJustification.Equals(Daldaren.Shared.DisplayProperties.VerticalJustification.Top))
			{
				num -= gangBox.Properties.GangBoxMaterialHeight / 2f;
			}
			else if (gangBox.Properties.VerticalJustification.Equals(Daldaren.Shared.DisplayProperties.VerticalJustification.Bottom))
			{
				num += gangBox.Properties.GangBoxMaterialHeight / 2f;
			}
			if (gangBox.Properties.DimensionSide.Equals(Daldaren.Shared.DisplayProperties.GangBoxMemberPlacement.Right))
			{
				val += gangBox.Properties.GangBoxMaterialWidth / 2f;
			}
			else
			{
				val -= gangBox.Properties.GangBoxMaterialWidth / 2f;
			}
			reportOnReceptacleInstallDimensionInfo.ReceptacleInstallLocation = ConvertUtils.ConvertDistanceToReportInternal(units, val);
			reportOnReceptacleInstallDimensionInfo.ReceptacleInstallHeight = ConvertUtils.ConvertDistanceToReportInternal(units, num);
			reportOnReceptacleInstallDimensionInfo.ReceptacleWallSide = gangBox.Properties.WallFace.ToString();
		}
		if (row is IReportOnReceptaclePricingInfo reportOnReceptaclePricingInfo && gangBox != null)
		{
			InventoryCost inventoryCost = GetInventoryCost(gangBox.Properties.GangBoxMaterialList, ((IEntity)gangBox).ContainingJob, costType);
			reportOnReceptaclePricingInfo.PricingMethod = inventoryCost.Method.ToString();
			reportOnReceptaclePricingInfo.PriceEach = inventoryCost.ItemCost;
			reportOnReceptaclePricingInfo.PricePerCostMethod = inventoryCost.ItemCost;
		}
	}

	/// <summary>
	/// The replacement name changes only the displayed material; pricing still uses the top or
	/// bottom selector picked by elevationLocation, and needs a supporting row, a job and a cost
	/// type.
	/// </summary>
	public static void AddAutoStudTieInfo(StudTieAutomaticPlacementProperties studTieAutoCompProps, int quantity, StudTieProperties.ZLocationReference elevationLocation, IReportOnStudTieInfo row, IJob currentJob, CostingType? costType, string replaceStudTieMaterialName = null)
	{
		row.IsStudTie = true;
		row.StudTieGenerateAutomatic = EnumDataExtractor.ExtractDisplayName(studTieAutoCompProps.PlacementLocation);
		row.StudTieSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, studTieAutoCompProps.Spacing);
		row.StudTieElevationLocation = EnumDataExtractor.ExtractDisplayName(elevationLocation);
		row.StudTieQuantity = quantity;
		if (elevationLocation == StudTieProperties.ZLocationReference.Top)
		{
			row.StudTieMaterial = replaceStudTieMaterialName ?? studTieAutoCompProps.TopStudTieMaterialSelector.SelectedMaterialName;
			row.StudTieAttachment = EnumDataExtractor.ExtractDisplayName(studTieAutoCompProps.TopAttachment);
		}
		else
		{
			row.StudTieMaterial = replaceStudTieMaterialName ?? studTieAutoCompProps.BottomStudTieMaterialSelector.SelectedMaterialName;
			row.StudTieAttachment = EnumDataExtractor.ExtractDisplayName(studTieAutoCompProps.BottomAttachment);
		}
		if (row is IReportOnStudTiePricingInfo reportOnStudTiePricingInfo && currentJob != null && costType.HasValue)
		{
			InventoryCost inventoryCost = ((elevationLocation != StudTieProperties.ZLocationReference.Top) ? GetInventoryCost(studTieAutoCompProps.BottomStudTieMaterialSelector, currentJob, costType) : GetInventoryCost(studTieAutoCompProps.TopStudTieMaterialSelector, currentJob, costType));
			reportOnStudTiePricingInfo.StudTiePieceCostPrice = inventoryCost.ItemCost;
		}
	}

	/// <summary>
	/// Counts only Top and BottomOfStud ties; ties at any other elevation location are in neither
	/// count, whereas GetTopBottomStudTieCountsByName counts every non-Top tie as bottom.
	/// </summary>
	public static void GetTopBottomStudTieCounts(IEnumerable<IEntity> allMembers, out int topCount, out int bottomCount)
	{
		topCount = allMembers.Count((IEntity x) => x is IStudTieMember studTieMember && studTieMember.Properties.ElevationLocation == StudTieProperties.ZLocationReference.Top);
		bottomCount = allMembers.Count((IEntity x) => x is IStudTieMember studTieMember && studTieMember.Properties.ElevationLocation == StudTieProperties.ZLocationReference.BottomOfStud);
	}

	/// <summary>
	/// Counts ties per entity name for top and bottom, then reports the most frequent name of each.
	/// </summary>
	public static void GetTopBottomStudTieCountsByName(IEnumerable<IEntity> allMembers, out int topCount, out int bottomCount, out string bottomStudTieMaterialName, out string topStudTieMaterialName)
	{
		topCount = (bottomCount = 0);
		bottomStudTieMaterialName = "";
		topStudTieMaterialName = "";
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
		foreach (IStudTieMember item in from x in allMembers
			where x is IStudTieMember
			select x)
		{
			string entityName = ((IEntity)item).EntityName;
			if (item.Properties.ElevationLocation == StudTieProperties.ZLocationReference.Top)
			{
				topCount++;
				if (dictionary2.ContainsKey(entityName))
				{
					dictionary2[entityName]++;
				}
				else
				{
					dictionary2.Add(entityName, 1);
				}
			}
			else
			{
				bottomCount++;
				if (dictionary.ContainsKey(entityName))
				{
					dictionary[entityName]++;
				}
				else
				{
					dictionary.Add(entityName, 1);
				}
			}
		}
		topStudTieMaterialName = GetKeyFromGreatestValue(dictionary2);
		bottomStudTieMaterialName = GetKeyFromGreatestValue(dictionary);
	}

	/// <summary>
	/// Returns the key with the largest count, keeping the earliest in enumeration order on a tie,
	/// with " *" appended when more than one name was found; null for an empty dictionary.
	/// Examples: {A: 3, B: 5} gives "B *"; {A: 4} gives "A".
	/// </summary>
	private static string GetKeyFromGreatestValue(Dictionary<string, int> dictionary)
	{
		if (dictionary.Any())
		{
			KeyValuePair<string, int> keyValuePair = dictionary.ElementAt(0);
			string text = keyValuePair.Key;
			if (dictionary.Count > 1)
			{
				for (int i = 1; i < dictionary.Count; i++)
				{
					KeyValuePair<string, int> keyValuePair2 = dictionary.ElementAt(i);
					if (keyValuePair.Value < keyValuePair2.Value)
					{
						keyValuePair = keyValuePair2;
					}
				}
				text = keyValuePair.Key + " *";
			}
			return text;
		}
		return null;
	}

	/// <summary>
	/// Manual ties are reported one per row and shown as not automatically generated; the install
	/// dimension is the centre x of the elevation polygon in report units when the row supports it
	/// and a polygon is given.
	/// </summary>
	public static void AddManualStudTieInfo(StudTieProperties studTieMemberProps, IReportOnStudTieInfo row, IJob currentJob, CostingType? costType, PolygonN elevPoly = null)
	{
		row.IsStudTie = true;
		row.StudTieGenerateAutomatic = EnumDataExtractor.ExtractDisplayName(StudTieAutomaticPlacementProperties.Location.None);
		if (row is IReportOnStudTieInstallDimensionInfo reportOnStudTieInstallDimensionInfo && elevPoly != null)
		{
			reportOnStudTieInstallDimensionInfo.StudTieInstallDimension = ConvertUtils.ConvertDistanceToReportInternal(units, elevPoly.Centre().X);
		}
		row.StudTieMaterial = studTieMemberProps.StudTieMaterialSelector.SelectedMaterialName;
		row.StudTieElevationLocation = EnumDataExtractor.ExtractDisplayName(studTieMemberProps.ElevationLocation);
		row.StudTieAttachment = EnumDataExtractor.ExtractDisplayName(studTieMemberProps.Attachment);
		row.StudTieQuantity = 1;
		if (row is IReportOnStudTiePricingInfo reportOnStudTiePricingInfo && currentJob != null && costType.HasValue)
		{
			InventoryCost inventoryCost = GetInventoryCost(studTieMemberProps.StudTieMaterialSelector, currentJob, costType);
			reportOnStudTiePricingInfo.StudTiePieceCostPrice = inventoryCost.ItemCost;
		}
	}

	/// <summary>
	/// The 26 capital letters A to Z, in order.
	/// </summary>
	public static List<string> GetNailingRegionLabelStrings()
	{
		List<string> list = new List<string>();
		for (char c = 'A'; c <= 'Z'; c++)
		{
			list.Add(c.ToString());
		}
		return list;
	}

	/// <summary>
	/// Uses "NR-" unless the report environment provides an "AdvancedNailingPrefix" setting.
	/// </summary>
	public static string GetNailingRegionLabelPrefix(IReportEnvironmentService reportEnvironmentService)
	{
		string result = "NR-";
		string text = "AdvancedNailingPrefix";
		if (reportEnvironmentService.AvailableReportSettingNames.Contains(text))
		{
			result = reportEnvironmentService.GetSettingValueAsString(text);
		}
		return result;
	}

	/// <summary>
	/// False unless the report environment provides an "ANColor" setting.
	/// </summary>
	public static bool GetNailingRegionLegendUseColor(IReportEnvironmentService reportEnvironmentService)
	{
		bool result = false;
		string text = "ANColor";
		if (reportEnvironmentService.AvailableReportSettingNames.Contains(text))
		{
			result = reportEnvironmentService.GetSettingValueAsType<bool>(text);
		}
		return result;
	}

	public static void AddNailingRegionInfo(NailingRegionProperties props, IReportOnNailingRegionInfo row)
	{
		row.NailingRegionName = EnumDataExtractor.ExtractDisplayName(props.RegionType);
		row.NailingRegionMaxFieldSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, props.FastenerNailSpacing.Field);
		row.NailingRegionFieldRows = props.FastenerRowCount.Field;
		row.NailingRegionRowSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, props.RowSpacing);
		row.NailingRegionFastenerMaterial = props.FieldFastenerMaterial.SelectedMaterialName;
		row.NailingRegionLabel = props.HatchingLabel;
	}
}
