using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace Lormenix.PanelReports.MemberAssemblies
{
	/// <summary>
	/// This class groups wall members into multi-ply objects that overlap and are the same size. This
	/// information is used on multi-ply callouts.
	/// </summary>
	public class MemberAssemblyUtility
	{
		//-----------------------------------------------
		/// <summary>
		/// Gets all the sub-components of the wall that are assemblies of multi ply members
		/// </summary>
		/// <param name="wall"></param>
		/// <returns></returns>
		public static MemberAssemblyList GetMultiPlyStudSubcomponents(IWoodWall wall, bool ignoreMemberLengths)
		{
			List<MemberAssembly> assemblies = new List<MemberAssembly>();

			// Only these component kinds contribute studs.
			Type[] studTypes = { typeof(CommonStuds), typeof(OuterStudAssembly), typeof(PitchBreak), typeof(CriticalStuds) };
			EntityCollection components = new EntityCollection(wall.Entities.Filter(false, studTypes));
			foreach (IWoodWallComponent component in components)
			{
				// don't use outer stud unless it is an outer stud assembly
				if ((component is OuterStudAssembly) && ((OuterStudAssembly)component).IsSubcomponent)
				{
					continue;
				}

				// get all your full-length studs
				EntityCollection members = component.GetAllEntitiesOfType(typeof(IWoodWallMember), true);
				// put them or order by X so we don't have to keep going back and forth to cancel out (optimization)
				members.Sort(new WallMemberComparerAscendingSmallestX());

				foreach (IWoodWallMember mbr in members)
				{
					// don't check cripple or loose blocking
					if (mbr.IsLooseMember == true) continue;
					if (!WallUtils.IsFullLengthStudType(mbr.Type)) continue;

					// see if this relates to any of your existing assemblies
					bool addedMember = false;
					// Assemblies persist across components, so studs from different components can
					// join one assembly; the first match wins and assemblies are never merged with
					// each other afterwards.
					foreach (MemberAssembly mbrAssembly in assemblies)
					{
						if (mbrAssembly.CanMergeWith(mbr, ignoreMemberLengths))
						{
							mbrAssembly.Add(mbr);
							addedMember = true;
							break;
						}
					}

					if (addedMember == false)
					{
						assemblies.Add(new MemberAssembly(mbr));
					}
				}
			}

			// remove any with ply < 2
			for (int index = assemblies.Count - 1; index >= 0; index--)
			{
				if (assemblies[index].Ply < 2)
				{
					assemblies.RemoveAt(index);
				}
			}

			return new MemberAssemblyList(assemblies);
		}
	}
}
