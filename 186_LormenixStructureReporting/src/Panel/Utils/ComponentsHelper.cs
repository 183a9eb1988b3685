using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// This is a helper class that returns the groupings of WallComponents and an index of how each regions should be grouped.
	/// </summary>
	public static partial class ComponentsHelper
	{
		/// <summary>
		/// This method groups up all of the wall components for a list of common walls. Primarily, it's responsible for
		/// identifying equivalent components and putting them together.
		/// </summary>
		/// <param name="walls">A list of walls to search.</param>
		/// <param name="includeSubassemblies">A flag to tell the system to include the Subassemblies.</param>
		/// <param name="includeOpenings">A flag to tell the system to include the Openings.</param>
		/// <param name="includeRakedStuds">A flag to tell the system to include the RakedStuds.</param>
		/// <param name="includeManuallyAddedPieces">A flag to tell the system to include the Manually Added Pieces.</param>
		/// <param name="includeStuds">A flag to tell the system to include the Studs.</param>
		/// <param name="forceStudsToBeMultiPly">A flag to tell the system to force the Wall Studs to be multi-ply.</param>
		/// <param name="subCompSorting">A property to hold the sub component sorting options.</param>
		/// <returns>A dictionary containing all of the wall components for a list of common walls.</returns>
		public static Dictionary<WallComponent, int> GetWallComponentGroups(EntityCollection walls, bool includeSubassemblies, bool includeOpenings, bool includeRakedStuds, bool includeManuallyAddedPieces, bool includeStuds, bool forceStudsToBeMultiPly, SubcomponentSorting subCompSorting)
		{
			List<WallComponent> list = new List<WallComponent>();

			foreach (IWoodWall wall in walls)
			{
				foreach (WallComponent comp in CreateComponents(wall, includeSubassemblies, includeOpenings, includeRakedStuds, includeManuallyAddedPieces, includeStuds, forceStudsToBeMultiPly))
				{
					list.Add(comp);
				}
			}

			return GroupWallComponent(list, subCompSorting);
		}

		/// <summary>
		/// Maps each surviving reference component to a 0-based index in order of first appearance.
		/// Equivalent duplicates are dropped only for the NotSorted modes; other modes give every
		/// component its own index.
		/// </summary>
		private static Dictionary<WallComponent, int> GroupWallComponent(List<WallComponent> wallComponents, SubcomponentSorting subCompSorting)
		{
			Dictionary<WallComponent, int> foundComponents = new Dictionary<WallComponent, int>();

			List<WallComponent> compList = new List<WallComponent>(wallComponents);

			while (compList.Count > 0)
			{
				WallComponent referenceComp = compList[0];

				if ( subCompSorting == SubcomponentSorting.NotSorted_Grouped || subCompSorting == SubcomponentSorting.NotSorted_Ungrouped)
				{
					for (int idx = 1; idx < compList.Count; idx++)
					{
						WallComponent tryComp = compList[idx];

						if (ComponentsAreEquivalent(referenceComp, tryComp))
						{
							compList.RemoveAt(idx); //Remove the matched item.
							// Step back after RemoveAt so the item that moved into this slot is
							// still tested.
							idx--; // Backup one.
						}
					}
				}

				compList.Remove(referenceComp);
				foundComponents.Add(referenceComp, foundComponents.Count);
			}
			return foundComponents;
		}

		private static bool ComponentsAreEquivalent(WallComponent one, WallComponent two)
		{
			bool equivalent = false;

			// A matching name and member count is a cheap pre-check before comparing members one
			// by one.
			if (one.ComponentName == two.ComponentName && one.Entities.Count == two.Entities.Count)
			{
				EntityCollection twoComponentList = two.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), false);

				foreach (IWoodWallMember oneMem in one.Entities.Filter(false, new Type[] { typeof(IWoodWallMember) }))
				{
					foreach (IWoodWallMember twoMem in twoComponentList)
					{
						// Each member of one consumes at most one matching member of two. They are
						// equivalent when every member of two is consumed, matching on material,
						// on length within tolerance, and on orientation.
						if (oneMem.Properties.MaterialPicker.SelectedMaterialName.CompareTo(twoMem.Properties.MaterialPicker.SelectedMaterialName) == 0
							&& System.Math.Abs(oneMem.LongestLength() - twoMem.LongestLength()) <Units.ToleranceDistance
							&& oneMem.Properties.MaterialOrientation == twoMem.Properties.MaterialOrientation)
						{
							twoComponentList.Remove(twoMem);
							break;
						}
					}
				}
				equivalent = (twoComponentList.Count == 0);
			}

			return equivalent;
		}

		/// <summary>
		/// This routine finds the group number that a WallComponent belongs to from a Dictionary or returns -1
		/// if it cannot be found.
		/// </summary>
		/// <param name="componentGroups">A Dictionary to find the grouping number from.</param>
		/// <param name="componentToFind">The component in which to find the equivalent grouping from.</param>
		/// <returns>Returns a number equal to the group this WallComponent belongs to or -1 if it cannot be found</returns>
		public static int FindComponentGrouping(Dictionary<WallComponent, int> componentGroups, WallComponent componentToFind)
		{
			// An exact key hit is the fast path; otherwise the first equivalent key's group is
			// used, which depends on dictionary enumeration order.
			if (componentGroups.ContainsKey(componentToFind))
			{
				return componentGroups[componentToFind];
			}
			else
			{
				foreach (WallComponent comp in componentGroups.Keys)
				{
					if (ComponentsAreEquivalent(comp, componentToFind))
					{
						return componentGroups[comp];
					}
				}
			}

			return -1;
		}
	}
}
