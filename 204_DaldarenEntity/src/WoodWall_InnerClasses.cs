/*
 * Holds the private helper types that WoodWall uses for wall merging, component ordering,
 * elevation labels and auto-dimensioning. The merge distributor hands each entity its own merge
 * decision. ComponentSorter orders wall components by sort value and applies substitutions that
 * depend on the sort type. The remaining types are small records for dimension and blocking data,
 * and two of them define their own ordering. DimensionBlockingRow keeps state between calls: its
 * startmostX and endmostX stay at infinity sentinels until SortBlocksAndInitializeExtents runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.FabricatedItem;
using LormeNix.MaterialManagement.BusinessInterfaces.Layouts;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.TrussBase.Interfaces;
using LormeNix.BuildingCode;
using LormeNix.Materials.Common;
using LormeNix.Settings;
using LormeNix.SurfaceAndBLAutomation.Interfaces;

using Daldaren.Entity.AbstractClasses;
using Daldaren.Entity.Automation;
using Daldaren.Entity.Utilities;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Properties.CommonWall;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Units;
using Daldaren.Structural;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DesignerNote;
using Daldaren.ServiceInterfaces.FabricatedItems;
using Daldaren.ServiceInterfaces.WallNotching;
using Daldaren.Woodwall;
using Daldaren.Woodwall.ADD;
using Daldaren.Woodwall.Automation;
using Daldaren.Woodwall.Data;
using Daldaren.Woodwall.Utilities;
using Daldaren.Entity.SheetZones;
using Daldaren.Trusses;
using Daldaren.Woodwall.Dormer;
using LormeNix.Materials.API.Items.SubstructureSelection;
using Daldaren.Woodwall.Data.ProductionNotes;
using Daldaren.Entity.Wall.LumberGrading;
using LormeNix.Materials.API;
using Daldaren.Woodwall.Data.ProductionNotes.Messages;
using Daldaren.Entity.Wall.Data.PanelMaterialRestrictions;

namespace Daldaren.Entity
{
	/// <summary>
	/// This class represents a wood wall in the system.
	/// </summary>
	partial class WoodWall : CommonWall, IWoodWall
	{
		#region Inner classes

		/// <summary>
		/// Merge distributor for wood wall entities.
		/// </summary>
		public partial class WoodWallMergeDistributor : CommonWallMergeDistributor
		{
			#region Methods

			/// <summary>
			/// Apply the rules to a wood wall entity's distribution during wall merge.
			/// </summary>
			/// <param name="entity"></param>
			/// <param name="destination"></param>
			/// <param name="mergeData"></param>
			/// <param name="source"></param>
			/// <param name="reversed"></param>
			private bool DistributeEntityOnMerge(IEntity entity, IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
			{
				// Only entities that implement IDistributableOnWoodWallMerge take part in
				// distribution. Any other entity gets false and is left alone, and for the rest
				// the result is whatever the entity's own DistributeOnWoodWallMerge returns.
				bool bMove = false;
				IDistributableOnWoodWallMerge entityAsDistributable = entity as IDistributableOnWoodWallMerge;
				if (entityAsDistributable != null)
				{
					bMove = entityAsDistributable.DistributeOnWoodWallMerge(destination, source, mergeData, reversed);
				}
				return bMove;
			}

			#endregion Methods
		}

		/// <summary>
		/// Non-generic comparer for wall components. Its ordering depends on the SortType fixed at
		/// construction.
		/// </summary>
		private class ComponentSorter : IComparer
		{
			#region Fields

			private WoodWall.SortType sortType;

			#endregion Fields

			#region Constructors

			public ComponentSorter(WoodWall.SortType sortType)
			{
				this.sortType = sortType;
			}

			#endregion Constructors

			#region Methods

			public int Compare(object x, object y)
			{
				// When exactly one argument is a component, the non-component sorts after it. When
				// neither is a component, the outer test fails and the pair compares equal.
				IWoodWallComponent x_comp = x as IWoodWallComponent;
				IWoodWallComponent y_comp = y as IWoodWallComponent;
				if (x_comp != null || y_comp != null)
				{
					if (x_comp == null)
					{
						return 1;
					}
					else if (y_comp == null)
					{
						return -1;
					}

					int xSortValue = x_comp.SortValue;
					int ySortValue = y_comp.SortValue;

					// For fabrication sorting, a component flagged for late fabrication is ranked
					// by LateFabricationSortValue instead of SortValue. Each side is checked on
					// its own, so one late and one normal component can be compared.
					if (this.sortType == SortType.Fabrication)
					{
						if (x_comp.LateFabricationFlag)
						{
							xSortValue = x_comp.LateFabricationSortValue;
						}
						if (y_comp.LateFabricationFlag)
						{
							ySortValue = y_comp.LateFabricationSortValue;
						}
					}
					else if (this.sortType == SortType.MemberInterference)
					{
						// For member-interference sorting, components whose SortValue is 550 or
						// 575 are given -1, which puts them ahead of any component with a
						// non-negative sort value.
						if (x_comp.SortValue == 550 || x_comp.SortValue == 575)
						{
							xSortValue = -1;
						}
						if (y_comp.SortValue == 550 || y_comp.SortValue == 575)
						{
							ySortValue = -1;
						}
					}

					// Only equal sort values fall through to the opening check. If both are
					// OpeningAssembly, one with a shared header comes before one without, and two
					// with or two without compare equal.
					if (xSortValue < ySortValue)
					{
						return -1;
					}
					else if (xSortValue > ySortValue)
					{
						return 1;
					}
					//Should we ever get a case where a header component is not an openingAssembly?
					else if (x_comp is OpeningAssembly && y_comp is OpeningAssembly)
					{
						// The casts cannot give null here, because both types were just tested
						// with "is".
						OpeningAssembly x_opening = x_comp as OpeningAssembly;
						OpeningAssembly y_opening = y_comp as OpeningAssembly;

						//header check - if xOpening is header, we just want to be printed before y_opening
						if (x_opening.ContainSharedHeader)
						{
							if (y_opening.ContainSharedHeader)
							{
								return 0;
							}
							else
							{
								return -1;
							}
						}
						else if (y_opening.ContainSharedHeader)
						{
							return 1;
						}
					}
				}

				// Equal sort values between components that are not both openings compare as
				// equal.
				return 0;
			}

			#endregion Methods
		}

		/// <summary>
		/// Elevation label that copies an existing label but takes its settings from the owning
		/// wall.
		/// </summary>
		[Serializable()]
		private class SupportedTrussLabel : Label
		{
			#region Fields

			private WoodWall _woodWall;

			#endregion Fields

			#region Properties

			public override LabelSettingsBase LabelSettings
			{
				get
				{
					// Settings are read from the wall on each access rather than stored, so they
					// follow later changes to ElevPartLabelSettings.
					return _woodWall.ElevPartLabelSettings;
				}
			}

			/// <summary>
			/// The getter always returns true, so the design tag is suppressed for this label. The
			/// setter still passes the value to the base, but this getter never reads it back.
			/// </summary>
			public override bool SuppressDesignTag
			{
				get
				{
					return true;
				}
				set
				{
					base.SuppressDesignTag = value;
				}
			}

			#endregion Properties

			#region Constructors

			public SupportedTrussLabel(
				Label labelToCopy,
				WoodWall association,
				IJob job)
				: base(labelToCopy, association, job)
			{
				_woodWall = association;
			}

			#endregion Constructors
		}

		/// <summary>
		/// Dimension record that is ordered by offset, then member width, then member type.
		/// </summary>
		private class BPDimensionData : IComparable<BPDimensionData>
		{
			#region Fields

			private MemberType type = MemberType.All;
			private float dimensionOffset;      // distance to member face

			private float dimensionedMemberWidth;
			private LineSeg dimensionSegment;

			private Mask _mask;

			#endregion Fields

			#region Constructors

			public BPDimensionData(
				float dimOff,
				MemberType t,
				float originY,
				float memberWidth,
				Mask mask)
			{
				dimensionOffset = dimOff;
				type = t;
				// dimensionOffset is assigned before this line, so the DimensionOffset property
				// already returns the new value here. The segment is vertical at that x and runs
				// from originY down by one inch converted to internal units.
				dimensionSegment =
					new LineSeg(
						DimensionOffset,
						originY,
						DimensionOffset,
						originY - UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches),
						Units.ToleranceDistance);

				dimensionedMemberWidth = memberWidth;
				_mask = mask;
			}

			#endregion Constructors

			#region Properties

			public float DimensionOffset
			{
				get { return dimensionOffset; }
			}

			public float DimensionedMemberWidth
			{
				get { return dimensionedMemberWidth; }
			}

			public MemberType Type
			{
				get { return type; }
			}

			public LineSeg DimensionSegment
			{
				get { return dimensionSegment; }
			}

			public Mask Mask
			{
				get { return _mask; }
			}

			#endregion Properties

			#region Methods

			/// <summary>
			/// Two distances closer than Units.ToleranceDistance count as equal. Otherwise the
			/// plain float comparison decides.
			/// </summary>
			private int CompareDistances(float a, float b)
			{
				if (Math.Abs(a - b) < Units.ToleranceDistance)
				{
					return 0;
				}

				return a.CompareTo(b);
			}

			/// <summary>
			/// Example: offsets 12.0 and 12.0 within tolerance, widths 1.5 and 3.5, give -1 from
			/// the width step, and the member type is compared only when width also ties.
			/// </summary>
			public int CompareTo(BPDimensionData other)
			{
				int res = CompareDistances(this.dimensionOffset, other.dimensionOffset);
				if (res == 0)
				{
					res = CompareDistances(this.dimensionedMemberWidth, other.dimensionedMemberWidth);
				}
				if (res == 0)
				{
					res = this.type.CompareTo(other.type);
				}
				return res;
			}

			#endregion Methods
		}

		/// <summary>
		/// Mutable pairing of a leader line with its dimension text.
		/// </summary>
		private class SlopedDimension
		{
			#region Fields

			private Line leaderLine;
			private TextString dimensionText;

			#endregion Fields

			#region Constructors

			public SlopedDimension(Line leader, TextString text)
			{
				this.leaderLine = leader;
				this.dimensionText = text;
			}

			#endregion Constructors

			#region Properties

			public Line LeaderLine
			{
				get { return leaderLine; }
				set { leaderLine = value; }
			}

			public TextString DimensionText
			{
				get { return dimensionText; }
				set { dimensionText = value; }
			}

			#endregion Properties
		}

		/// <summary>
		/// Plain holder of a member type, a depth and a flag saying whether a trench is allowed.
		/// </summary>
		private sealed class TrenchData
		{
			public MemberType TrenchType;
			public float TrenchDepth;
			public bool AllowTrench;

			public TrenchData(MemberType type, float depth, bool allow)
			{
				TrenchType = type;
				TrenchDepth = depth;
				AllowTrench = allow;
			}

		}

		/// <summary>
		/// Chain-stud dimension record holding a left and right extent, an opening offset and
		/// flags. The value it reports depends on the auto-dimension settings passed to Offset.
		/// </summary>
		private class ChainStudDimensionData
		{
			#region Fields

			private float left;
			private float right;
			private bool isDimensioned;
			private WoodWallComponent componentType;
			private MemberType type = MemberType.All;
			private float openOffset;
			private bool isOpeningSide;

			#endregion Fields

			#region Constructors

			public ChainStudDimensionData(
				float left,
				float right,
				MemberType type,
				WoodWallComponent componentType,
				bool isOpeningSide,
				float openOffset)
			{
				this.left = left;
				this.right = right;
				this.type = type;
				// Every instance starts as dimensioned; callers clear the flag through
				// IsDimensioned.
				this.isDimensioned = true;
				this.componentType = componentType;
				this.isOpeningSide = isOpeningSide;
				this.openOffset = openOffset;
			}

			#endregion Constructors

			#region Properties

			public float Left
			{
				get { return left; }
				set { left = value; }
			}

			public float Right
			{
				get { return right; }
				set { right = value; }
			}

			/// <summary>
			/// Opening-side entries always report openOffset and ignore the chain-stud setting.
			/// Otherwise Left and ScissorsLeft, and any unlisted setting, give left, and Right
			/// gives right.
			/// </summary>
			public float Offset(WallAutoDimensionProperties dimProps)
			{
				if (IsOpeningSide)
				{
					return openOffset; //openings dimension is just its offset
				}

				switch (dimProps.AutodimChainStuds)
				{
					case ChainStudsDimension.Left:
					case ChainStudsDimension.ScissorsLeft:
						{ return left; }
					case ChainStudsDimension.Right:
						{ return right; }
					// Center gives the midpoint; for example, left 10 and right 11.5 give 10.75.
					case ChainStudsDimension.Center:
						{ return (right + left) / 2.0f; }
					default:
						{ return left; }
				}
			}

			public MemberType Type
			{
				get { return type; }
			}

			public bool IsDimensioned
			{
				get { return isDimensioned; }
				set { isDimensioned = value; }
			}

			public WoodWallComponent ComponentType
			{
				get { return componentType; }
			}

			public float OpenOffset
			{
				get { return openOffset; }
			}

			public bool IsOpeningSide
			{
				get { return isOpeningSide; }
				set { isOpeningSide = value; }
			}

			#endregion Properties

			#region Methods

			/// <summary>
			/// Compares by Left only, so it fits List.Sort as a Comparison delegate. Entries with
			/// equal Left compare equal whatever their other fields.
			/// </summary>
			public static int CompareDimensionData(ChainStudDimensionData data1, ChainStudDimensionData data2)
			{
				return data1.Left.CompareTo(data2.Left);
			}

			public override string ToString()
			{
				return "(left=" + left.ToString() + " right=" + right.ToString() + " openOffset=" + openOffset.ToString() + " type=" + type.ToString() + " isDim=" + isDimensioned.ToString() + " comp=" + componentType.ToString() + " isOpeningSide=" + isOpeningSide.ToString() + ")";
			}

			#endregion Methods
		}

		/// <summary>
		/// A row of blocking members that are dimensioned together. Its fields are public and are
		/// changed directly by callers.
		/// </summary>
		private class DimensionBlockingRow
		{
			#region Fields

			public List<IWoodWallMember> blocks;
			public float startmostX;
			public float endmostX;

			#endregion Fields

			#region Constructors

			public DimensionBlockingRow(List<IWoodWallMember> blocks)
			{
				this.blocks = blocks;
				// The infinity sentinels mark the extents as unset until
				// SortBlocksAndInitializeExtents overwrites them.
				this.startmostX = float.PositiveInfinity;
				this.endmostX = float.NegativeInfinity;
			}

			public DimensionBlockingRow(IWoodWallMember block)
			{
				this.blocks = new List<IWoodWallMember>();
				this.blocks.Add(block);
				this.startmostX = float.PositiveInfinity;
				this.endmostX = float.NegativeInfinity;
			}

			#endregion Constructors

			#region Methods

			/// <summary>
			/// A first member whose left segment is not horizontal gets dimensions at both ends.
			/// Otherwise only one end is dimensioned: the end side when the parent wall starts at
			/// its right end, else the start side. An empty row takes that one-end path.
			/// </summary>
			public void GetBlockingRowDimensionEnds(out bool dimStart, out bool dimEnd, IWall parentWall)
			{
				dimStart = false;
				dimEnd = false;
				if (this.blocks.Count > 0 && !this.blocks[0].LeftSegment.IsHorizontal(Units.ToleranceDistance)) //not a block
				{
					dimStart = true;
					dimEnd = true;
				}
				else if (parentWall.StartsAtRightEnd)
				{
					dimEnd = true;
				}
				else
				{
					dimStart = true;
				}
			}

			/// <summary>
			/// Keeps the first block found at each center height, in list order. A later block
			/// whose midpoint Y is within tolerance of a height already kept is dropped.
			/// </summary>
			public List<IWoodWallMember> GetUniqueHeightBlocks()
			{
				List<IWoodWallMember> unique = new List<IWoodWallMember>();
				List<float> heights = new List<float>();
				foreach (IWoodWallMember b in this.blocks)
				{
					float height = b.CenterSegment.MidPoint.Y;
					bool found = false;
					foreach (float h in heights)
					{
						found = h.IsEqual(height, Units.ToleranceDistance);
						if (found)
						{
							break;
						}
					}
					if (!found)
					{
						heights.Add(height);
						unique.Add(b);
					}
				}
				return unique;
			}

			public bool GetHeightsAtOffset(float offset, out float top, out float bottom)
			{
				top = float.MinValue;
				bottom = float.MaxValue;

				// The line is the vertical at x = offset. Both side segments of each block are
				// tested against it, and top and bottom track the highest and lowest hit.
				LineEq vertLine = new LineEq(1, 0, -offset);

				FPoint ptLeft, ptRight;
				foreach (IWoodWallMember b in this.blocks)
				{
					if (b.LeftSegment.Intersect(vertLine, out ptLeft))
					{
						top = Math.Max(top, ptLeft.Y);
						bottom = Math.Min(bottom, ptLeft.Y);
					}

					if (b.RightSegment.Intersect(vertLine, out ptRight))
					{
						top = Math.Max(top, ptRight.Y);
						bottom = Math.Min(bottom, ptRight.Y);
					}
				}

				// At least two hits at different heights are needed. For example, hits at y = 10
				// and y = 13.5 give true, while one hit, or none, leaves top at or below bottom
				// and gives false.
				return (top > bottom);
			}

			/// <summary>
			/// Blocks are ordered by the larger start X of their left and right segments.
			/// </summary>
			public void SortBlocksAndInitializeExtents()
			{
				this.blocks.Sort(delegate(IWoodWallMember b1, IWoodWallMember b2)
					{
						float x1 = Math.Max(b1.LeftSegment[0].X, b1.RightSegment[0].X);
						float x2 = Math.Max(b2.LeftSegment[0].X, b2.RightSegment[0].X);
						if (x1 < x2)
						{
							return -1;
						}
						if (x1 > x2)
						{
							return 1;
						}
						return 0;
					});

				// The row must not be empty here, because indexing an empty list throws.
				IWoodWallMember start = this.blocks[0];
				IWoodWallMember end = this.blocks[this.blocks.Count - 1];

				// The extents take the inner ends: the larger start X of the first block and the
				// smaller end X of the last block.
				this.startmostX = Math.Max(start.LeftSegment[0].X, start.RightSegment[0].X);
				this.endmostX = Math.Min(end.LeftSegment[1].X, end.RightSegment[1].X);
			}

			/// <summary>
			/// Walks the blocks inward from the given wall end. The first block visited is kept as
			/// a fallback, and any later block not overlapping a used stud bay replaces it. The
			/// walk stops at the first unused block at least minBayWidth wide, and an empty row
			/// returns null.
			/// </summary>
			public IWoodWallMember GetBestMeasureBlock(List<BlockingStudBay> usedStudBays, WallInputEnd wallEnd,
				float minBayWidth)
			{
				IWoodWallMember bestMeasure = null;

				int i = (wallEnd == WallInputEnd.Left) ? 0 : this.blocks.Count - 1;

				while (i >= 0 && i < this.blocks.Count)
				{
					bool usedByAnotherRow = false;
					foreach (BlockingStudBay bay in usedStudBays)
					{
						if (bay.Overlaps(this.blocks[i]))
						{
							usedByAnotherRow = true;
							break;
						}
					}

					// Trace from the left with A used, B unused and 10 wide, C unused and 20 wide,
					// minBayWidth 14.5: A is kept, then B replaces it but is too narrow, then C
					// replaces it and ends the walk.
					if (bestMeasure == null || !usedByAnotherRow)
					{
						bestMeasure = this.blocks[i];
						float blockWidth = bestMeasure.LeftSegment.Length();

						if (!usedByAnotherRow && blockWidth >= minBayWidth - Units.ToleranceDistance)
						{
							break;
						}
					}
					i += (wallEnd == WallInputEnd.Left) ? 1 : -1;
				}

				return bestMeasure;
			}

			#endregion Methods
		}

		/// <summary>
		/// A stud bay already claimed by a dimensioned blocking row, given by its x span and the
		/// height of its block.
		/// </summary>
		private struct BlockingStudBay
		{
			#region Fields

			public float xStart;
			public float xEnd;
			public float blockHeight;

			#endregion Fields

			#region Constructors

			public BlockingStudBay(float xStart, float xEnd, float blockHeight)
			{
				this.xStart = xStart;
				this.xEnd = xEnd;
				this.blockHeight = blockHeight;
			}

			#endregion Constructors

			#region Methods

			public bool Overlaps(IWoodWallMember block)
			{
				bool overlapsAndWithinHeight = false;
				// Both edges are laid at the bay's block height, so the overlap test compares only
				// x spans, using the start and end X of the block's left segment.
				LineSeg myEdgeLine = new LineSeg(this.xStart, this.blockHeight, this.xEnd, this.blockHeight, Units.ToleranceDistance);
				LineSeg overlap;

				LineSeg memberEdgeLine = new LineSeg(block.LeftSegment[0].X, this.blockHeight, block.LeftSegment[1].X, this.blockHeight, Units.ToleranceDistance);
				// An overlap counts only when it is longer than Units.TolInchToInternal, so spans
				// that merely touch do not match.
				if (myEdgeLine.Overlap(memberEdgeLine, Units.ToleranceDistance, out overlap) && overlap.Length() > Units.TolInchToInternal)
				{
					//overlaps really precisely, are the heights close enough to not call them different blockings?

					float memberBtm = block.LeftSegment[0].Y;
					float diff = Math.Abs(this.blockHeight - memberBtm);
					// The block's bottom must also lie within 2.5 times
					// Units.TolTwelveInchToInternal of the bay's block height for the two to count
					// as the same blocking.
					overlapsAndWithinHeight = (diff < Units.TolTwelveInchToInternal * 2.5f);
				}

				return overlapsAndWithinHeight;
			}

			#endregion Methods
		}

		/// <summary>
		/// Ordering key for auto-dimension entries: a position plus the index of its entry, with an
		/// optional opening marker.
		/// </summary>
		[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay}")]
		private struct AutodimOffset : IComparable<AutodimOffset>
		{
			public readonly int Index;
			public readonly float MinX;
			public readonly bool IsOpening;

			public string DebuggerDisplay
			{
				// Shows MinX followed by an asterisk for opening markers.
				get { return string.Format("Autodim - MinX={1}{0}", IsOpening ? "*" : "", MinX); }
			}

			public AutodimOffset(int index, float minX, bool isOpeningMarker = false)
			{
				this.Index = index;
				this.MinX = minX;
				this.IsOpening = isOpeningMarker;
			}

			/// <summary>
			/// Sorts by MinX and breaks ties by Index, so entries at the same position keep their
			/// index order.
			/// </summary>
			public int CompareTo(AutodimOffset other)
			{
				int compare = MinX.CompareTo(other.MinX);
				if (compare == 0)
				{
					compare = Index.CompareTo(other.Index);
				}
				return compare;
			}
		}

		#endregion Inner classes
	}
}
