/*
 * Declares how output assembly records become layout parts. Truss and wall assemblies each yield a
 * sequence of parts, while a single member record converts on its own within its assembly. Every
 * conversion is shaped by a panel scheme and a material-ID flag.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.Messages.Responses;
using LormeNix.Production.Output.Enums;
using System.Collections.Generic;

namespace LormeNix.Production.Output.XML
{
	public interface ILayoutHelper
	{
		IEnumerable<LayoutPart> FillTrussMemberParts(IOutputTrussRecord trussAssembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, List<long> memberCutIds, bool includePartAssemblies, Dictionary<long, long> membersWithUniqueId);
		IEnumerable<LayoutPart> FillWallMemberParts(IOutputWallPanelRecord wallAssembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, List<long> memberCutIds, bool includePartAssemblies, Dictionary<long, long> membersWithUniqueId);
		/// <summary>
		/// The unique-id map defaults to null, so callers that convert one member may leave it out.
		/// </summary>
		LayoutPart ConvertIOutputCuttingMemberToLayoutPart(IOutputMemberRecord member, IOutputAssemblyRecord assembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, Dictionary<long, long> membersWithUniqueId = null);
	}
}
