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
    /// outline, material, properties, problem type and report messages, the face it is built on,
    /// its fastener and the openings that share it.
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

        /// <summary>Whether the header is built on the wall's primary face.</summary>
        bool BuildOnPrimary { get; }

        /// <summary>The fastener the header's plies are joined with, and its maker.</summary>
        PreferredFastener Fastener { get; }

        PreferredManufacturer FastenerManufacturer { get; }

        /// <summary>The openings that share the header this one holds (none for a holder that is
        /// no opening).</summary>
        EntityCollection DependentOpenings { get; }
    }
}
