/*
 * Writes a filler member as one CDT line. This class only sets its marker and the record layout;
 * the length, width, thickness, minimum coordinates and Quality all come from the CDTWoodMember
 * base.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;

namespace LormeNix.Production.Output.Sections.Members
{
    /// <summary>
    /// A member's CDT Representation
    /// </summary>
    public class CDTFiller : CDTWoodMember
    {
        private const string MARKER = "BOP";

        public CDTFiller(IOutputMemberRecord memberRecord, IOutputWallPanelRecord panelRecord, CDTValue spacingValue, CDTValidator validator, CDTScheme scheme) 
            : base(memberRecord, panelRecord, spacingValue, validator, scheme)
        {
            Marker = MARKER;
        }

        /// <summary>
        /// Unlike the decking and layer records, this line has no version-dependent tool index or
        /// end line: six 8-wide fields each followed by a colon, then Quality right-aligned in 20
        /// characters and a semicolon.
        /// </summary>
        public override void Write(CDTWriter writer)
        {
            writer.Write(Marker + ":");
            writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinZValue.ConvertedValue, "{0,8}:");
            writer.Write($"{Quality,20};");
            writer.WriteLine("");
        }
    }
}
