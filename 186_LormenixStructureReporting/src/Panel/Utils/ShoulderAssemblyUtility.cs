using System;
using System.Collections.Generic;
using Lormenix.PanelReports.MemberAssemblies;
using Lormenix.PanelReports.MemberAssemblies.Helpers;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Persistence.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// Static utility class that finds the Shoulder Assemblies and their Groupings for opening components.
	/// </summary>
	public class ShoulderAssemblyUtility
	{
		#region Nested Classes

		/// <summary>
		/// Orders groups by their first contained shoulder assembly only; a group with no
		/// assemblies compares equal to every other group, so its place after sorting is not fixed.
		/// </summary>
		private class ShoulderAssemblyGroupComparer : IComparer<ShoulderAssemblyGroup>
		{

			public int Compare(ShoulderAssemblyGroup x, ShoulderAssemblyGroup y)
			{
				List<ShoulderAssembly> xAssemblies = x.ContainedShoulderAssemblies;
				List<ShoulderAssembly> yAssemblies = y.ContainedShoulderAssemblies;

				if (xAssemblies.Count > 0 && yAssemblies.Count > 0)
				{
					ShoulderAssembly s1 = xAssemblies[0];
					ShoulderAssembly s2 = yAssemblies[0];

					return s1.CompareTo(s2);
				}
				return 0;
			}
		}

		#endregion Nested Classes

		/// <summary>
		/// This method finds all of the Shoulder assemblies/groups within a EntityCollections 
		/// containing IWoodWall's. Search all of it's sub-components for all shoulder members.
		/// </summary>
		/// <param name="reportPanels">A EntityCollection of IWoodWall's to search.</param>
		/// <returns>A list of ShoulderAssemblyGroup's containing all of the groups found.</returns>
		public static List<ShoulderAssemblyGroup> GetShoulderAssemblyGroups(EntityCollection reportPanels)
		{
			// One list is shared across all walls, so identical shoulders on different walls can
			// consolidate into the same group.
			List<ShoulderAssemblyGroup> shoulderGroups = new List<ShoulderAssemblyGroup>();

			foreach (IWoodWall theWall in reportPanels)
			{
				List<ShoulderAssembly> shoulders = new List<ShoulderAssembly>();

				// We do not need to find all member deep within the wall.  The Member should be a:
				//	an OpeningAssembly
				//	a CustomComponent
				//	a Subassembly
				foreach (IWoodWallComponent theComponent in theWall.Entities.Filter(false, new Type[] { typeof(OpeningAssembly), typeof(CustomComponent), typeof(Subassembly) }))
				{
					// Shoulders are joined only within one component; pieces from different
					// openings are never chained together here.
					List<ShoulderAssembly> opShoulders = new List<ShoulderAssembly>();

					// Skip if it is a Subassembly and it is not an Opening Subassembly.
					if (!(theComponent is Subassembly theSubassembly) || theSubassembly.Template.Properties.IsOpening)
					{
						foreach (IWoodWallMember theWallMember in theComponent.Entities.Filter(true, new Type[] { typeof(IWoodWallMember) }))
						{
							MemberType memberType = theWallMember.Type;
							if (memberType == MemberType.ShoulderBeam_UnknownUse || memberType == MemberType.ShoulderTruss)
							{
								// Only shoulder beams and shoulder trusses count as shoulder
								// members; every other member type in the opening is ignored.
								ProcessShoulderAssembly(theWallMember, opShoulders);
							}
						}
						shoulders.AddRange(opShoulders);
					}
				}

				// Merging happens once per wall, after all of that wall's components have been
				// collected, so group numbers follow the order walls are visited until the final
				// sort.
				MergeShoulderAssemblies(shoulderGroups, shoulders);
			}

			// Renumbering after the sort keeps GroupNum equal to the 1-based position in the
			// returned list, replacing the numbers given during merging.
			SortAndResetGroupNum(shoulderGroups);

			return shoulderGroups;
		}

		/// <summary>
		/// This method takes a list of new shoulder assemblies and merges them into a list of existing shoulder assemblies if they overlap for the same Opening Material.  If an existing
		/// shoulder group is not found, create one.
		/// </summary>
		/// <param name="shoulderGroups">Existing list of shoulder assembly groups.</param>
		/// <param name="newShoulders">The new itmes to add the the shoulderGroups list.</param>
		private static void MergeShoulderAssemblies(List<ShoulderAssemblyGroup> shoulderGroups, List<ShoulderAssembly> newShoulders)
		{
			// Each new shoulder joins the first existing group it consolidates with; later groups
			// it would also match are not checked.
			foreach (ShoulderAssembly shoulder in newShoulders)
			{
				ShoulderAssemblyGroup foundGroup = null;
				foreach (ShoulderAssemblyGroup group in shoulderGroups)
				{
					if (group.ConsolidatesWith(shoulder))
					{
						foundGroup = group;
						break;
					}
				}

				if (foundGroup != null)
				{
					foundGroup.Add(shoulder);
				}
				else
				{
					// Create a New Group
					foundGroup = new ShoulderAssemblyGroup();
					foundGroup.Add(shoulder);
					// A provisional number, count plus one, so a new group never repeats an
					// existing number before SortAndResetGroupNum renumbers them.
					foundGroup.GroupNum = shoulderGroups.Count + 1;
					shoulderGroups.Add(foundGroup);
				}
			}
		}

		/// <summary>
		/// Chains touching shoulder members into one assembly by X extent. For example, a member
		/// spanning 10 to 20 joins a shoulder starting at 20, which then starts at 10.
		/// </summary>
		private static void ProcessShoulderAssembly(IWoodWallMember entity, IList<ShoulderAssembly> shoulders)
		{
			IMaterialListEntry materialEntry = entity.MaterialListEntry;

			MemberAssembly memberAssembly = new MemberAssembly(entity);

			float smallestX = entity.SmallestX;
			float greatestX = entity.GreatestX;

			ShoulderAssembly foundShoulder = null;

			foreach (ShoulderAssembly shoulder in shoulders)
			{
				// Ends that meet within Units.ToleranceDistance count as touching; only the first
				// matching shoulder is extended.
				if (System.Math.Abs(shoulder.StartX - greatestX) < Units.ToleranceDistance)
				{
					shoulder.StartX = smallestX;

					foundShoulder = shoulder;
					break;
				}
				else if (System.Math.Abs(shoulder.EndX - smallestX) < Units.ToleranceDistance)
				{
					shoulder.EndX = greatestX;

					foundShoulder = shoulder;
					break;
				}
			}

			if (foundShoulder == null)
			{
				foundShoulder = new ShoulderAssembly();
				foundShoulder.StartX = smallestX;
				foundShoulder.EndX = greatestX;
				foundShoulder.MemberAssemblies.Add(memberAssembly);
				shoulders.Add(foundShoulder);
			}
			else
			{
				MergeMemberAssembly(foundShoulder.MemberAssemblies, memberAssembly);

				// Now check to see if we need to merge more than one shoulder if they joined together.
				ShoulderAssembly matchedShoulder = null;
				foreach (ShoulderAssembly shoulder in shoulders)
				{
					if (shoulder != foundShoulder)
					{
						// Does it match on the start.
						if (System.Math.Abs(shoulder.StartX - foundShoulder.EndX) < Units.ToleranceDistance)
						{
							matchedShoulder = shoulder;
							foundShoulder.EndX = shoulder.EndX;
							break;
						}

						// Does it match on the end.
						if (System.Math.Abs(shoulder.EndX - foundShoulder.StartX) < Units.ToleranceDistance)
						{
							matchedShoulder = shoulder;
							foundShoulder.StartX = shoulder.StartX;
							break;
						}
					}
				}

				if (matchedShoulder != null)
				{
					foreach (MemberAssembly memberAss in matchedShoulder.MemberAssemblies)
					{
						MergeMemberAssembly(foundShoulder.MemberAssemblies, memberAss);
					}
					// Only one neighbour is absorbed per call, so at most two existing shoulders
					// are joined by a single new member.
					shoulders.Remove(matchedShoulder);
				}
			}
		}

		/// <summary>
		/// Keeps one entry per type, length and material name, so identical pieces add to one count
		/// instead of being listed again.
		/// </summary>
		private static void MergeMemberAssembly(IList<MemberAssembly> memberAssemblies, MemberAssembly memberAssembly)
		{
			MemberAssembly foundMemberAssembly = null;

			foreach (MemberAssembly memAssembly in memberAssemblies)
			{
				// Is the shoulder assembly for the material we are looking for.
				if (memAssembly.Type == memberAssembly.Type && memAssembly.Length == memberAssembly.Length && memAssembly.MaterialName == memberAssembly.MaterialName)
				{
					foundMemberAssembly = memAssembly;
					break;
				}
			}

			if (foundMemberAssembly == null)
			{
				memberAssemblies.Add(memberAssembly);
			}
			else
			{
				foundMemberAssembly.Add(memberAssembly); // This will make sure that we only have one entry in the Member assembly for each material.
			}
		}

		/// <summary>
		/// This method sorts the shoulder groups and renumbers them in their new order.
		/// </summary>
		/// <param name="shoulderGroups">The shoulder groups to sort and renumber.</param>
		private static void SortAndResetGroupNum(List<ShoulderAssemblyGroup> shoulderGroups)
		{
			shoulderGroups.Sort(new ShoulderAssemblyGroupComparer());

			int groupNum = 1;
			foreach (ShoulderAssemblyGroup shoulderGroup in shoulderGroups)
			{
				shoulderGroup.GroupNum = groupNum;
				groupNum++;
			}
		}

		/// <summary>
		/// This method will find the left and right shoulder assemblies for an opening.  It returns null if they
		/// do not exist.
		/// </summary>
		/// <param name="shoulderGroups">All of the shoulders assemblies for a panel.</param>
		/// <param name="opening">The Opening we want to find the shoulders for.</param>
		/// <param name="leftShoulder">The left shoulder assembly or null if not found.</param>
		/// <param name="rightShoulder">The right shoulder assembly or null if not found.</param>
		public static void GetLeftAndRightShoulders(List<ShoulderAssemblyGroup> shoulderGroups, OpeningAssembly opening, out ShoulderAssemblyGroup leftShoulder, out ShoulderAssemblyGroup rightShoulder)
		{
			leftShoulder = rightShoulder = null;

			// Figure out which shoulders locations on the opening (left/right).
			Dictionary<ShoulderAssembly, ShoulderAssemblyGroup> shoulders = new Dictionary<ShoulderAssembly, ShoulderAssemblyGroup>();
			foreach (ShoulderAssemblyGroup shoulderGroup in shoulderGroups)
			{
				foreach (ShoulderAssembly shoulder in shoulderGroup.ContainedShoulderAssemblies)
				{
					if (shoulder.ParentComponent == opening)
					{
						// Dictionary.Add throws if the same assembly appears in two groups, so
						// each assembly must belong to one group only.
						shoulders.Add(shoulder, shoulderGroup);
					}
				}
			}

			ShoulderAssembly leftMostShoulder = null;
			ShoulderAssembly rightMostShoulder = null;

			foreach (ShoulderAssembly assembly in shoulders.Keys)
			{
				if (leftMostShoulder == null || assembly.StartX < leftMostShoulder.StartX)
				{
					leftMostShoulder = assembly;
				}
				if (rightMostShoulder == null || assembly.EndX > rightMostShoulder.EndX)
				{
					rightMostShoulder = assembly;
				}
			}

			opening.Extents(out float left, out float right);
			float mid = (right + left) * 0.5f;

			// If an opening has only one shoulder, it counts as left when it starts before the
			// opening's midpoint and as right otherwise, so it is never reported on both sides.
			if (leftMostShoulder != null && leftMostShoulder == rightMostShoulder)
			{
				if (leftMostShoulder.StartX < mid)
				{
					rightMostShoulder = null;
				}
				else
				{
					leftMostShoulder = null;
				}
			}

			if (leftMostShoulder != null)
			{
				// On walls that start at the right end, left and right are swapped, so sides are
				// reported from the wall's own viewing direction.
				if (opening.ParentWall.StartsAtRightEnd)
				{
					rightShoulder = shoulders[leftMostShoulder];
				}
				else
				{
					leftShoulder = shoulders[leftMostShoulder];
				}
			}

			if (rightMostShoulder != null)
			{
				if (opening.ParentWall.StartsAtRightEnd)
				{
					leftShoulder = shoulders[rightMostShoulder];
				}
				else
				{
					rightShoulder = shoulders[rightMostShoulder];
				}
			}
		}

	}
}
