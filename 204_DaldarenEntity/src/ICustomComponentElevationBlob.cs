/*
 * Describes an elevation blob of a custom component. It is an entity with settable display
 * properties, its polygons, used regions and member name, plus a check for equivalent properties
 * and a FabricateMembers call that returns a bool.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Member;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public interface ICustomComponentElevationBlob : IEntity
    {
        DisplayPropertiesBase BlobDisplayProperties { get; set; }
        bool EquivalentProperties(PropertiesBase propsToCompare);
        List<PolygonN> BlobPolys { get; }
        Region2DCollection UsedRegions { get; }
        bool FabricateMembers(bool fabricateOnPrimary);
        string MemberName { get; }
    }
}
