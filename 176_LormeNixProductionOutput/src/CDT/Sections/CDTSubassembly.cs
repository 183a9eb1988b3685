/*
 * Groups the members of one assembly within a wall panel into a single SUB block. The constructor
 * turns the assembly's members into CDT members and moves those flagged IsPlaceInParentWall into
 * ExcludedMembers. It then sizes the block to the bounding box of the remaining members. Write
 * converts the box through the writer and emits the SUB header with the name suffixed by the
 * index. It then writes each kept member in the order CDTHelper.SortMember returns and closes with
 * SUE.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.MemberData;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
   public class CDTSubassembly : CDTComponent
   {
      private const string SUB_BEGIN_MARKER = "SUB";
      private const string SUB_END_MARKER = "SUE";

      private const string WINDOW_SILL = "WindowSill";
      private const string FILLER_BOTTOM_NAILER = "FillerBottomNailer";

      public override void Write(int index, CDTWriter writer)
      {
         Length = writer.ConvertValue(Length);
         Width = writer.ConvertValue(Width);
         Thickness = writer.ConvertValue(Thickness);

         MinX = writer.ConvertValue(MinX);
         MinY = writer.ConvertValue(MinY);
         MinZ = writer.ConvertValue(MinZ);

         writer.Write(SUB_BEGIN_MARKER + ":");
         writer.Write(string.Format("{0,8}:", Length));
         writer.Write(string.Format("{0,8}:", Width));
         writer.Write(string.Format("{0,8}:", Thickness));

         writer.Write(string.Format("{0,8}:", MinX));
         writer.Write(string.Format("{0,8}:", MinY));
         writer.Write(string.Format("{0,8}:", MinZ));

         // Example: a name "A#P" written with index 3 is output as "A#P-3", and the suffixed name
         // stays on the object.
         Name += "-" + index.ToString();
         // Unlike the sheathing name, this field pads to at least 20 characters but does not cut
         // longer names.
         writer.Write(string.Format("{0,20};", Name));
         writer.WriteLine("");

         // Members is replaced by the sorted list before writing. Excluded members are not written
         // here.
         Members = CDTHelper.SortMember(Members, writer);
         foreach (CDTMember member in Members)
         {
            member.Write(writer);
         }

         writer.WriteLine(SUB_END_MARKER + ";");
      }

      #region Constructors
      public CDTSubassembly(IOutputAssemblyRecord assemblyRecord, IOutputWallPanelRecord panelRecord, CDTScheme scheme, CDTValidator validator)
      {

         List<CDTMember> memberRecords = CDTHelper.CreateMembers(assemblyRecord.GetAssemblyAllMemberList(), panelRecord, scheme, validator);
         _members = new List<CDTMember>();
         _excludedMembers = new List<CDTMember>();

         foreach (CDTMember memberRecord in memberRecords)
         {
            if (memberRecord.IsPlaceInParentWall)
            {
               _excludedMembers.Add(memberRecord);
            }
            else
            {
               _members.Add(memberRecord);
            }
         }

         // With no kept members, the box keeps its zero size and origin.
         if (_members.Any())
         {
            MinX = _members.Min(m => m.MinX);
            MinY = _members.Min(m => m.MinY);
            MinZ = _members.Min(m => m.MinZ);
            // Extents run from the smallest minimum to the largest maximum. Members spanning X 0
            // to 40 and 38 to 92 give MinX 0 and Length 92.
            Length = _members.Max(m => m.MaxX) - MinX;
            Width = _members.Max(m => m.MaxY) - MinY;
            Thickness = _members.Max(m => m.MaxZ) - MinZ;
         }

         Name = assemblyRecord.NameExternal + "#" + panelRecord.NameExternal;
      }
      #endregion
   }
}
