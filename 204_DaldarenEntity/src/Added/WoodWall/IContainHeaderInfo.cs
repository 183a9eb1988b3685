using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Lormenix.Design;

namespace Daldaren.Entity
{
    /// <summary>
    /// A component that holds a header (custom header components, openings): the header, its
    /// outline, material, properties, problem type and report messages.
    /// </summary>
    public interface IContainHeaderInfo
    {
        IHeader Header { get; }

        HeaderProperties HeaderProperties { get; }

        DesignMaterialSelection DesignMaterialForHeader { get; set; }

        Polygon4 HeaderCenter2DPoly { get; }

        FPoint[] HeaderPoly { get; }

        float HeaderWidth { get; }

        MemberProblemType HeaderProblemType { get; }

        UsageCategory UsageCategory { get; }

        IDisplayHeaderProperties GetHeaderDisplayProperties();

        void SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProps, EntityChangeType changeType, out bool refabricateWall);

        void SetHeaderLabelMask(ILabel label);

        string[] GetHeaderReportMessages();
    }
}
