using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public static partial class ComponentsHelper
	{
		/// <summary>
		/// The logical components of a wall, in the order its components stand in the wall: each
		/// opening assembly (when includeOpenings), each subassembly and other member-holding
		/// component (when includeSubassemblies), the studs of each pitch break (raked studs, when
		/// includeRakedStuds), each manually added piece on its own (when
		/// includeManuallyAddedPieces), and the wall's common studs (when includeStuds): each
		/// stud on its own, or, when forceStudsToBeMultiPly, the studs that touch one another taken
		/// together as one multi-ply stud. Loose members are not components; a component with no
		/// wall members is left out.
		/// </summary>
		/// <param name="wall">The wall whose components are made.</param>
		/// <param name="includeSubassemblies">A flag to tell the system to include the Subassemblies.</param>
		/// <param name="includeOpenings">A flag to tell the system to include the Openings.</param>
		/// <param name="includeRakedStuds">A flag to tell the system to include the RakedStuds.</param>
		/// <param name="includeManuallyAddedPieces">A flag to tell the system to include the Manually Added Pieces.</param>
		/// <param name="includeStuds">A flag to tell the system to include the Studs.</param>
		/// <param name="forceStudsToBeMultiPly">A flag to tell the system to force the Wall Studs to be multi-ply.</param>
		/// <returns>The wall's components.</returns>
		public static List<WallComponent> CreateComponents(IWoodWall wall, bool includeSubassemblies, bool includeOpenings, bool includeRakedStuds, bool includeManuallyAddedPieces, bool includeStuds, bool forceStudsToBeMultiPly)
		{
			List<WallComponent> components = new List<WallComponent>();

			foreach (IWoodWallComponent wallComponent in wall.Entities.OfType<IWoodWallComponent>())
			{
				if (wallComponent is OpeningAssembly)
				{
					if (includeOpenings)
					{
						components.Add(new OpeningComponent(wallComponent as OpeningAssembly));
					}
				}
				else if (wallComponent is ManuallyAddedPieces)
				{
					if (includeManuallyAddedPieces)
					{
						foreach (IWoodWallMember member in WallMembers(wallComponent))
						{
							components.Add(new NonOpeningComponent(member));
						}
					}
				}
				else if (wallComponent is PitchBreak)
				{
					if (includeRakedStuds)
					{
						StudComponent rakedStuds = new StudComponent(EntityEnumerableUtilities.GetAllEntitiesOfType(wallComponent.Entities, typeof(IWoodWallMember), true));
						if (rakedStuds.Entities.Count > 0)
						{
							components.Add(rakedStuds);
						}
					}
				}
				else if (wallComponent is CommonStuds)
				{
					if (includeStuds)
					{
						components.AddRange(CreateStudComponents(WallMembers(wallComponent), forceStudsToBeMultiPly));
					}
				}
				else if (includeSubassemblies && WallMembers(wallComponent).Count > 0)
				{
					components.Add(new NonOpeningComponent(wallComponent));
				}
			}

			return components;
		}

		/// <summary>The wall members of the component (those in its child components too) that are
		/// not loose.</summary>
		private static List<IWoodWallMember> WallMembers(IWoodWallComponent wallComponent)
		{
			return EntityEnumerableUtilities.GetAllEntitiesOfType(wallComponent.Entities, typeof(IWoodWallMember), true)
				.OfType<IWoodWallMember>().Where(member => !member.IsLooseMember).ToList();
		}

		/// <summary>
		/// The common studs as stud components, from left to right: each stud on its own, or, when
		/// multiPly, each run of studs that touch one another (one's left face within tolerance of
		/// the run's right face) as one stud of that many plies.
		/// </summary>
		private static List<WallComponent> CreateStudComponents(List<IWoodWallMember> studs, bool multiPly)
		{
			List<WallComponent> studComponents = new List<WallComponent>();
			StudComponent current = null;

			foreach (IWoodWallMember stud in studs.OrderBy(member => member.SmallestX))
			{
				if (current == null || !multiPly || stud.SmallestX - current.EndX > Units.ToleranceDistance)
				{
					current = new StudComponent();
					studComponents.Add(current);
				}
				current.Add(stud);
			}

			return studComponents;
		}
	}
}
