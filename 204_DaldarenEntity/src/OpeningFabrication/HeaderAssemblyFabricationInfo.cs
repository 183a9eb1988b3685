/*
 * Carries the inputs for building a header assembly as one read-only value: the opening assembly
 * properties, the regions where the header may be fabricated, its start and end, and an offset for
 * the assembly members. The only constructor sets createHeaderAssembly to true, so a default
 * instance, with every field zeroed, reads as false.
 */
using Daldaren.BusinessManagers;
using Daldaren.FabricatedItems;
using Daldaren.Fabrication;
using Daldaren.Geometry;
using Daldaren.Map2D;
using Daldaren.Member;
using Daldaren.Shared.Util;
using Daldaren.Shared.Woodwall;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.OpeningFabrication
{
  struct HeaderAssemblyFabricationInfo
  {
    public readonly bool createHeaderAssembly;
    public readonly OpeningAssemblyProperties mainHdrProps;
    public readonly Region2DCollection availableRegionsForHeaderFabrication;
    public readonly float headerStart;
    public readonly float headerEnd;
    public readonly float assemblyMembersOffset;

    public HeaderAssemblyFabricationInfo(OpeningAssemblyProperties props, Region2DCollection regions, float start, float end,
      float offset)
    {
      createHeaderAssembly = true;
      mainHdrProps = props;
      availableRegionsForHeaderFabrication = regions;
      headerStart = start;
      headerEnd = end;
      assemblyMembersOffset = offset;
    }
  }
}
