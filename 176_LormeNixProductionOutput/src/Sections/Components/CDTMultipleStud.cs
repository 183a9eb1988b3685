/*
 * Models an assembly that is written to CDT output as a multiple-stud block. The constructor
 * converts the assembly's members through CDTHelper.CreateMembers into two sets: members not in
 * the wall become the block's members, and in-wall members are kept apart as excluded. The name
 * joins the assembly's and the panel's external names with '#'. Write emits one header line of
 * dimensions and name between the MSB and MSE markers, then each sorted member. IsMultiSizeStud
 * decides whether an assembly qualifies for this form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.Sections.Components
{
	public class CDTMultipleStud : CDTComponent
	{
		private const string MULTIPLE_STUD_BEGIN_MARKER = "MSB";
		private const string MULTIPLE_STUD_END_MARKER = "MSE";


		public CDTMultipleStud(IOutputAssemblyRecord assemblyRecord, IOutputWallPanelRecord panelRecord, CDTValue spacingValue, CDTScheme scheme, CDTValidator validator)
			: base(assemblyRecord)
		{
			IEnumerable<IOutputMemberRecord> allMembers = assemblyRecord.GetAssemblyAllMemberList();
			this._members = CDTHelper.CreateMembers(allMembers.Where(m => !m.InWall), panelRecord, assemblyRecord, spacingValue, scheme, validator);
			this._excludedMembers = CDTHelper.CreateMembers(allMembers.Where(m => m.InWall), panelRecord, assemblyRecord, spacingValue, scheme, validator);
			this.Name = $"{assemblyRecord.NameExternal}#{((IOutputAssemblyRecord)panelRecord).NameExternal}";
		}

		/// <summary>
		/// Each call appends "-index" to Name and replaces _members with the sorted list, so
		/// writing twice yields a name such as "A#P-1-2". Numbers are right-aligned in 8 characters
		/// and the name in 20.
		/// </summary>
		public override void Write(int index, CDTWriter writer)
		{
			writer.Write(MULTIPLE_STUD_BEGIN_MARKER + ":");
			writer.Write($"{this.Length,8}:");
			writer.Write($"{this.Width,8}:");
			writer.Write($"{this.Thickness,8}:");
			writer.Write($"{this.MinX,8}:");
			writer.Write($"{this.MinY,8}:");
			writer.Write($"{this.MinZ,8}:");
			this.Name = this.Name + "-" + index.ToString();
			writer.Write($"{this.Name,20};");
			writer.WriteLine("");

			this._members = CDTHelper.SortMember(this._members, writer);
			foreach (var member in this._members)
			{
				member.Write(writer);
			}
			writer.WriteLine(MULTIPLE_STUD_END_MARKER + ";");
		}

		/// <summary>
		/// Counts only members that are not in the wall and whose type is in the scheme's included
		/// list. Combinability is checked before the count, and fewer than two members never
		/// qualify.
		/// </summary>
		public static bool IsMultiSizeStud(IOutputAssemblyRecord assemblyRecord, CDTScheme scheme)
		{
			IEnumerable<IOutputMemberRecord> assemblyMembers = assemblyRecord.GetAssemblyAllMemberList().Where(m => !m.InWall && m.MemberIsOfType(scheme.IncludedMemberList));
			var canBuildModule = CDTHelper.CanModuleCombine(assemblyMembers, false);
			if (!canBuildModule)
			{
				return false;
			}
			if (assemblyMembers.Count() <= 1)
			{
				return false;
			}
			// Top and base wall sections qualify as soon as they have two or more combinable
			// members.
			if (assemblyRecord.AssemblyType == OutputAssemblyType.WallTopSection ||
				assemblyRecord.AssemblyType == OutputAssemblyType.WallBaseSection)
			{
				return true;
			}

			if (assemblyRecord.AssemblyType == OutputAssemblyType.WallMultiStudAssembly)
			{
				// For example, three studs of equal overall length with no flat stud qualify; if
				// one stud is longer, or any is a flat stud, the result is false. Any other
				// assembly type gives false.
				bool lengthMatch = assemblyMembers.Select(m => m.OverallLength).Distinct().Count() == 1;
				List<OutputMemberType> flatStud = new List<OutputMemberType>
				{
					OutputMemberType.FlatStud
				};
				bool containsFlatStud = assemblyMembers.Any(m => m.MemberIsOfType(flatStud));
				return lengthMatch &&
					!containsFlatStud;
			}

			return false;
		}
	}
}
