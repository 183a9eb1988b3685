/*
 * Builds report components from wall members. A WallComponent records its member entities, its
 * horizontal extent (StartX to EndX) and whether it holds a header. Its virtual properties default
 * to an empty string or -1, and the stud, non-opening and opening subclasses override the ones
 * they can fill. ComponentsHelper groups components by ComponentName, entity count and member
 * material, length and orientation. OpeningComponent takes left and right shoulder group numbers
 * from ShoulderAssemblyUtility, so the shoulder groups must be built first. WallComponentComparer
 * orders IWoodWallComponent objects by bundle, then sort hint, then position along the wall.
 */
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Serializables;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// A class that groups wall members into discrete logical Structure provider components, i.e. shoulders, openings, 
	/// braces, studs.
	/// </summary>
	public class WallComponent
	{
		#region Public Properties

		public bool IsStudComponent
		{
			get { return isStudComponent; }
		}

		public EntityCollection Entities
		{
			get { return entities; }
		}

		public float StartX
		{
			get { return startX; }
		}

		public float EndX
		{
			get { return endX; }
		}

		public bool ContainsHeader
		{
			get { return containsHeader; }
		}

		/// <summary>
		/// Empty whenever the component contains a header. Otherwise only horizontal members are
		/// checked: FabricateFromPrimarySide true counts as "Up" and false counts as "Down". Having
		/// both gives "Up &amp; Down", and having no horizontal members gives an empty string.
		/// </summary>
		public string ComponentUpDown
		{
			get
			{
				string upDown = string.Empty;

				if (!containsHeader)
				{
					bool containsUp = false;
					bool containsDown = false;
					foreach (IWoodWallMember member in entities)
					{
						if (member.Properties.ActualOrientation == MemberOrientation.Horizontal)
						{
							containsUp |= member.Properties.FabricateFromPrimarySide;
							containsDown |= !member.Properties.FabricateFromPrimarySide;
						}
					}
					if (containsUp && containsDown)
					{
						upDown = "Up & Down";
					}
					else if (containsUp)
					{
						upDown = "Up";
					}
					else if (containsDown)
					{
						upDown = "Down";
					}
				}
				return upDown;
			}
		}

		/// <summary>
		/// The base returns an empty name. ComponentsAreEquivalent compares this value, so
		/// components that do not override it can only be told apart by their members.
		/// </summary>
		public virtual string ComponentName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// In the base, this and the following numeric properties return -1 to mean "not
		/// applicable". OpeningComponent overrides them with real values.
		/// </summary>
		public virtual float FirstHeaderCripple
		{
			get { return -1; }
		}

		public virtual float FirstFiller
		{
			get { return -1; }
		}

		public virtual float FirstSill
		{
			get { return -1; }
		}

		public virtual float OpeningWidth
		{
			get { return -1; }
		}

		public virtual float OpeningHeight
		{
			get { return -1; }
		}

		public virtual float HeaderHeight
		{
			get { return -1; }
		}

		public virtual int LeftShoulderID
		{
			get { return -1; }
		}

		public virtual int RightShoulderID
		{
			get { return -1; }
		}
		public virtual string ComponentTypeName
		{
			get { return string.Empty; }
		}

		#endregion Public Properties
		#region Public Methods

		/// <summary>
		/// This function finds the lowest Y vertical offset between this component and its closest
		/// "non-loose" member in the list.  Currently this is used to find common wall components
		/// that are above the bottom plate.  Return -1 if the component extends below the bottom plate.
		/// </summary>
		/// <param name="bottomPlates">The bottom plate members list for this panel.</param>
		/// <returns>The smallest vertical offset found, or -1 if the component intersects a bottom plate.</returns>
		public float VerticalOffset(List<IWoodWallMember> bottomPlates)
		{
			// Stays float.MaxValue and is returned unchanged if no non-loose bottom plate rises
			// above zero at the member's X. For example, a member starting at Y 10 over a plate
			// 1.5 high at that X gives 8.5.
			float smallest = float.MaxValue;
			foreach (IWoodWallMember member in entities)
			{
				// Chooses the side segment that starts further left, then takes that segment's
				// lower end point as the reference point.
				LineSeg memSeg = (member.LeftSegment.StartPoint.X < member.RightSegment.StartPoint.X) ? member.LeftSegment : member.RightSegment;
				FPoint startPoint = (memSeg.StartPoint.Y < memSeg.EndPoint.Y) ? memSeg.StartPoint : memSeg.EndPoint;
				foreach (IWoodWallMember bp in bottomPlates)
				{
					// Loose plates are ignored, both for the intersection test and for the offset.
					if (!bp.IsLooseMember)
					{
						if (member.Regions.Intersects(bp.Regions))
						{
							// One intersecting member ends the search at once with -1, whatever
							// offsets the other members would give.
							return -1;
						}
						else
						{
							float bpHeightAtX = (float)bp.Regions.GetHeightAtX(startPoint.X);
							// Plates whose height at this X is within tolerance of zero or below
							// it are left out of the minimum.
							if (bpHeightAtX - Units.ToleranceDistance > 0)
							{
								smallest = System.Math.Min((startPoint.Y - bpHeightAtX), smallest);
							}
						}
					}
				}
			}
			return smallest;
		}

		#endregion Public Methods

		#region Protected Members

		/// <summary>
		/// startX begins at MaxValue and endX at MinValue, so a component with no members keeps
		/// StartX greater than EndX.
		/// </summary>
		protected EntityCollection entities = new EntityCollection();
		protected float startX = float.MaxValue;
		protected float endX = float.MinValue;
		protected bool isStudComponent = false;
		protected bool containsHeader = false;
		#endregion
	}

	#region Nested Classes
	/// <summary>
	/// This class stores component information for studs.  Each individual stud will be added to the StudComponent.
	/// </summary>
	class StudComponent : WallComponent
	{
		#region Public Properties
		public override string ComponentName
		{
			// Loose members never reach entities, so they are not counted. One stud gives "S",
			// three studs give "3S", and an empty component also gives "S".
			get { return (entities.Count > 1 ? entities.Count.ToString() : "") + "S"; }
		}

		public override string ComponentTypeName
		{
			get { return componentTypeName; }
		}
		#endregion
		#region Private Members
		private string componentTypeName = string.Empty;
		#endregion

		#region Public Methods
		public StudComponent()
		{
			isStudComponent = true;
		}

		/// <summary>
		/// Does not chain to the default constructor, so the stud flag is set again at the end.
		/// </summary>
		public StudComponent(EntityCollection col)
		{
			foreach (IWoodWallMember member in col)
			{
				Add(member);
			}

			// The type name comes from the first entry of the collection, even if Add skipped that
			// member as loose.
			if (col != null && col.Count > 0)
			{
				IWoodWallMember theMem = col[0] as IWoodWallMember;
				if (theMem != null)
				{
					this.componentTypeName = theMem.ParentComponent.ComponentTypeName.ToString();
				}
			}
			isStudComponent = true;
		}

		public void Add(IWoodWallMember member)
		{
			if (member.IsLooseMember)
			{
				return;
			}

			entities.Add(member);

			// The first kept member sets the extent directly, and later members widen it. For
			// example, studs spanning 0 to 1.5 and 16 to 17.5 give StartX 0 and EndX 17.5.
			if (entities.Count > 1)
			{
				startX = System.Math.Min(member.SmallestX, startX);
				endX = System.Math.Max(member.GreatestX, endX);
			}
			else
			{
				startX = member.SmallestX;
				endX = member.GreatestX;
			}
		}

		#endregion Public Methods   
	}
	/// <summary>
	/// A component that is a child of an OpeningAssembly, 
	/// or a subassembly with an Opening subtype
	/// </summary>
	class NonOpeningComponent : WallComponent
	{
		#region Public Properties
		public override string ComponentName
		{
			get { return componentName; }
		}

		public override string ComponentTypeName
		{
			get { return componentTypeName; }
		}
		#endregion Public Properties
		#region Private members

		private string componentName = string.Empty;
		private string componentTypeName = string.Empty;
		#endregion

		#region Public Methods
		/// <summary>
		/// Uses the component's entity name. It collects every nested wall member recursively and
		/// sets the header flag if any nested IHeader exists.
		/// </summary>
		public NonOpeningComponent(IWoodWallComponent woodWallComp)
		{
			componentName = woodWallComp.EntityName;
			componentTypeName = woodWallComp.ComponentTypeName.ToString();

			containsHeader = EntityEnumerableUtilities.GetAllEntitiesOfType(woodWallComp.Entities, typeof(IHeader), true).Count > 0;

			woodWallComp.Extents(out startX, out endX);
			entities = EntityEnumerableUtilities.GetAllEntitiesOfType(woodWallComp.Entities, typeof(IWoodWallMember), true);
		}

		/// <summary>
		/// Wraps one member, named by its MemberType text. ComponentTypeName stays empty here.
		/// </summary>
		public NonOpeningComponent(IWoodWallMember wallMem)
		{
			entities.Add(wallMem);
			startX = wallMem.SmallestX;
			endX = wallMem.GreatestX;
			containsHeader = (wallMem) is IHeader;
			componentName = wallMem.Type.ToString();
		}

		#endregion Public Methods   

	}
	/// <summary>
	/// A component that is an openingAssembly (cripples, headers, sills, shoulders)
	/// </summary>
	public class OpeningComponent : WallComponent
	{
		#region Public Properties
		public override string ComponentName
		{
			get { return componentName; }
		}
		public override float FirstFiller
		{
			get { return firstFiller; }
		}
		public override float FirstHeaderCripple
		{
			get { return firstHeader; }
		}
		public override float FirstSill
		{
			get { return firstSill; }
		}
		public override float HeaderHeight
		{
			get { return headerHeight; }
		}
		public override float OpeningHeight
		{
			get { return openingHeight; }
		}
		public override float OpeningWidth
		{
			get { return openingWidth; }
		}
		public override int LeftShoulderID
		{
			get { return leftShoulderID; }
		}
		public override int RightShoulderID
		{
			get { return rightShoulderID; }
		}
		public override string ComponentTypeName
		{
			get { return componentTypeName; }
		}
		#endregion
		#region Private Members
		private OpeningAssembly thisOpening;
		private string componentName = string.Empty;
		private float firstFiller = -1;
		private float firstHeader = -1;
		private float firstSill = -1;
		private float headerHeight = -1;
		private float openingHeight = -1;
		private float openingWidth = -1;
		private int leftShoulderID = -1;
		private int rightShoulderID = -1;
		private string componentTypeName = string.Empty;

		#endregion Private Variables

		#region Public Methods

		/// <summary>
		/// Shoulder IDs and first-cripple values stay -1 unless AddOpeningInformation runs, which
		/// the second constructor does.
		/// </summary>
		public OpeningComponent(OpeningAssembly oa)
		{
			thisOpening = oa;
			componentName = oa.EntityName;
			componentTypeName = oa.ComponentTypeName.ToString();
			containsHeader = EntityEnumerableUtilities.GetAllEntitiesOfType(oa.Entities, typeof(IHeader), true).Count > 0;

			OpeningMaterialData omd = oa.GetOpeningData();
			openingWidth = omd.Width;
			openingHeight = omd.Height;
			headerHeight = omd.HeaderHeight;

			entities = EntityEnumerableUtilities.GetAllEntitiesOfType(oa.Entities, typeof(IWoodWallMember), true);

			oa.Extents(out startX, out endX);
		}

		public OpeningComponent(OpeningAssembly oa, List<ShoulderAssemblyGroup> shoulderGroups)
			: this(oa)
		{
			AddOpeningInformation(shoulderGroups);
		}

		/// <summary>
		/// Returns the length of the first-cripple dimension segment, measured by the parent wall's
		/// auto-dimension settings, or -1 when no segment exists for that member type.
		/// </summary>
		private float GetNonFlushCrippleLocation(OpeningAssembly oa, MemberType typeToGet)
		{
			LineSeg locationLine = oa.FirstCrippleDimensionSeg(typeToGet,
				oa.ParentWall.AutoDimensionProps.DimensionFirstCrippleFrom, oa.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
			if (locationLine != null)
			{
				return locationLine.Length();
			}

			return -1;
		}

		/// <summary>
		/// Expects groups from ShoulderAssemblyUtility.GetShoulderAssemblyGroups, whose GroupNum
		/// values run from 1 in sorted order. A side with no shoulder keeps -1.
		/// GetLeftAndRightShoulders already swaps sides for walls that start at the right end.
		/// Without an opening, nothing is set.
		/// </summary>
		public void AddOpeningInformation(List<ShoulderAssemblyGroup> shoulders)
		{
			if (thisOpening != null)
			{
				ShoulderAssemblyGroup leftShoulder;
				ShoulderAssemblyGroup rightShoulder;
				ShoulderAssemblyUtility.GetLeftAndRightShoulders(shoulders, thisOpening, out leftShoulder, out rightShoulder);
				if (leftShoulder != null)
				{
					leftShoulderID = leftShoulder.GroupNum;
				}

				if (rightShoulder != null)
				{
					rightShoulderID = rightShoulder.GroupNum;
				}

				firstFiller = GetNonFlushCrippleLocation(thisOpening, MemberType.Cripple_King_OpeningFiller);
				firstHeader = GetNonFlushCrippleLocation(thisOpening, MemberType.Cripple_King_Vertical);
				firstSill = GetNonFlushCrippleLocation(thisOpening, MemberType.Cripple_King_Sill);
			}
		}
		#endregion
	}


	/// <summary>
	/// This class represents the ability to compare one Wall Component equally against another.
	/// </summary>
	public class WallComponentComparer : System.Collections.IComparer
	{
		#region Nested Classes

		/// <summary>
		/// This enum represents the sort by type in the comparer.
		/// </summary>
		public enum SortType
		{
			ByBundle,
			ByLocationInWall
		}

		#endregion Nested Classes

		#region Private Members

			/// <summary>
			/// Selects which branch of Compare runs. ByBundle falls through to ByLocationInWall
			/// when it cannot decide by bundle or hint.
			/// </summary>
			private SortType sortType;

		/// <summary>
		/// Optional map from component to sort hint. It may be null, and components missing from it
		/// are ordered by location.
		/// </summary>
		private Dictionary<IWoodWallComponent, int> sortHintLookup;

		#endregion Private Members
		/// <summary>
		/// Construct a comparer.
		/// </summary>
		/// <param name="theSortType">The type of compartison to make.</param>
		public WallComponentComparer(SortType theSortType, Dictionary<IWoodWallComponent, int> sortHintLookupTable)
		{
			sortType = theSortType;
			sortHintLookup = sortHintLookupTable;
		}

		#region IComparer Members

		/// <summary>
		/// Basic compare between two components.  Sorting will occur left to right.
		/// </summary>
		public int Compare(object x, object y)
		{
			// If either argument is not an IWoodWallComponent, the result is 0, so such items
			// count as equal.
			IWoodWallComponent mX = x as IWoodWallComponent;
			IWoodWallComponent mY = y as IWoodWallComponent;
			if (mX != null && mY != null)
			{
				switch (sortType)
				{
					case SortType.ByBundle:
						{
							string nameX, nameY;
							string firstBundleX = WallUtils.GetBundleName((mX.ParentWall as IWoodWall), out nameX);
							string firstBundleY = WallUtils.GetBundleName((mY.ParentWall as IWoodWall), out nameY);
							// Bundle names decide the order only when both the bundle name and the
							// out name differ. Otherwise the sort hints are tried, and equal hints
							// fall back to entity name.
							if ((firstBundleX != firstBundleY) && (nameX != nameY))
							{
								return firstBundleX.CompareTo(firstBundleY);
							}
							else if (sortHintLookup != null && sortHintLookup.ContainsKey(mX) && sortHintLookup.ContainsKey(mY))
							{
								int x1 = sortHintLookup[mX];
								int y1 = sortHintLookup[mY];
								if (x1 != y1)
								{
									return x1.CompareTo(y1);
								}
								else
								{
									return mX.EntityName.CompareTo(mY.EntityName);
								}
							}
							goto case SortType.ByLocationInWall; // Drop down to ByLocationInWall if we can't find our bundle hints.
						}
					case SortType.ByLocationInWall:
						{
							#region ByLocationInWall

							float xStart, xEnd;
							IWoodWallComponent wwcX = mX;
							wwcX.Extents(out xStart, out xEnd);
							float yStart, yEnd;
							IWoodWallComponent wwcY = mY;
							wwcY.Extents(out yStart, out yEnd);

							float xMin;
							float xMax;
							// For walls that start at the right end, both ends are mirrored and
							// swapped, so the mirrored end becomes the minimum. This keeps xMin as
							// the leading edge in reading order.
							if ((wwcX.ParentWall as ISimpleWall).StartsAtRightEnd)
							{
								xMin = (wwcX.ParentWall as ISimpleWall).MirrorElevation(xEnd);
								xMax = (wwcX.ParentWall as ISimpleWall).MirrorElevation(xStart);
							}
							else
							{
								xMin = xStart;
								xMax = xEnd;
							}
							float yMin;
							float yMax;
							if ((wwcY.ParentWall as ISimpleWall).StartsAtRightEnd)
							{
								yMin = (wwcY.ParentWall as ISimpleWall).MirrorElevation(yEnd);
								yMax = (wwcY.ParentWall as ISimpleWall).MirrorElevation(yStart);
							}
							else
							{
								yMin = yStart;
								yMax = yEnd;
							}

							// Minimum edges that differ by more than the tolerance decide first,
							// then maximum edges, then entity name. For example, two components
							// both starting at 10 but ending at 20 and 24 sort by their ends.
							if (System.Math.Abs(xMin - yMin) > Units.ToleranceDistance)
							{
								return xMin.CompareTo(yMin);
							}
							else if (System.Math.Abs(xMax - yMax) > Units.ToleranceDistance)
							{
								return xMax.CompareTo(yMax);
							}
							else
							{
								return mX.EntityName.CompareTo(mY.EntityName);
							}
							#endregion ByLocationInWall
						}
				}
			}

			return 0;
		}

		#endregion
	}
	#endregion
}
