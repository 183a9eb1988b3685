/*
 * Builds one multiple-stud section from an assembly's members and writes it as a block between
 * begin and end markers. The constructor keeps members not placed in the parent wall and derives a
 * bounding box from them. Write converts that box through the writer, emits a header line, then
 * writes each kept member in sorted order. Write overwrites the stored box values and Name in
 * place, so each call starts from the previous call's results.
 */
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
	public class CDTMultipleStud:CDTComponent
	{
		const string MULTIPLE_STUD_BEGIN_MARKER = "MSB";
        const string MULTIPLE_STUD_END_MARKER = "MSE";

        public CDTMultipleStud(IOutputAssemblyRecord assemblyRecord,IOutputWallPanelRecord panelRecord,CDTScheme scheme,CDTValidator validator)
        {
			var members = CDTHelper.CreateMembers(assemblyRecord.GetAssemblyAllMemberList(), panelRecord, scheme, validator);
			_members = new List<CDTMember>();
			_excludedMembers = new List<CDTMember>();
			foreach (var member in members)
			{
				if (member.IsPlaceInParentWall)
				{
					_excludedMembers.Add(member);
				}
				else
				{
					_members.Add(member);
				}
			}
			// With no kept members the origin is zero and Length, Width and Thickness are not set
			// here.
			if (_members.Count == 0)
			{
				MinX = 0;
				MinY = 0;
				MinZ = 0;
			}
			else
			{
				MinX = _members.Min(m => m.MinX);
				MinY = _members.Min(m => m.MinY);
				MinZ = _members.Min(m => m.MinZ);
				// Members with MinX 10 and 50 and largest MaxX 90 give MinX 10 and Length 80.
				Length = _members.Max(m => m.MaxX) - MinX;
				Width = _members.Max(m => m.MaxY) - MinY;
				Thickness = _members.Max(m => m.MaxZ) - MinZ;
			}
			Name = assemblyRecord.NameExternal+"#"+((IOutputAssemblyRecord)panelRecord).NameExternal;
        }

        public override void Write( int index,CDTWriter writer)
        {
			Length = writer.ConvertValue(Length);
			Width = writer.ConvertValue(Width);
			Thickness = writer.ConvertValue(Thickness);
			MinX = writer.ConvertValue(MinX);
			MinY = writer.ConvertValue(MinY);
			MinZ = writer.ConvertValue(MinZ);
			writer.Write(MULTIPLE_STUD_BEGIN_MARKER + ":");
			writer.Write(string.Format("{0,8}:", Length));
			writer.Write(string.Format("{0,8}:", Width));
			writer.Write(string.Format("{0,8}:", Thickness));
			writer.Write(string.Format("{0,8}:", MinX));
			writer.Write(string.Format("{0,8}:", MinY));
			writer.Write(string.Format("{0,8}:", MinZ));
			// Index 3 turns Name into its value plus "-3", right-aligned in a 20-character field.
			Name = Name+"-"+index.ToString();
            writer.Write(string.Format("{0,20};",Name));
            writer.WriteLine("");
			_members = CDTHelper.SortMember(_members, writer);
			foreach (var member in _members)
			{
				member.Write(writer);
			}
			writer.WriteLine(MULTIPLE_STUD_END_MARKER +";");

		}

    }
}
