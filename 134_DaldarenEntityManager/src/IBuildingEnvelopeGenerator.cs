using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Makes the building's envelope polygons (roof, overhang, vertical, internal) from the
    /// job's structurals.
    /// </summary>
    internal interface IBuildingEnvelopeGenerator
    {
        void GenerateEnvelopes(IJobPortalEx jobPortal, EntityCollection structurals,
            float horizontalSliceOffset, float horizontalSliceMaxDistBetween, bool createScripts,
            Hashtable specialSurfaces, Dictionary<IStructural, ContactSurfaceCollection> abstractEnvelopeSurfaces,
            ArrayList heightArrays, Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary,
            out List<IStructureOverhangEnvelopePolygon> structureOverhangList,
            out List<IVerticalEnvelopePolygon> verticalList, out List<IHorizontalEnvelopePolygon> horizontalList,
            out List<IInternalVerticalEnvelopePolygon> internalVerticalList);

        void GenerateParapetEnvelopes(IJobPortalEx jobPortal, EntityCollection parapetStructurals,
            float horizontalSliceOffset, float horizontalSliceMaxDistBetween, EntityCollection parapetAttachments,
            ArrayList heightArrays, bool createScripts, List<IVerticalEnvelopePolygon> verticalList);

        void FixupOverhangList(List<IStructureOverhangEnvelopePolygon> structureOverhangList,
            Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesDictionary);

        IList<PolygonN> RemoveMultiplePolygons(PolygonN poly, IList<PolygonN> removalPolygons);

        IList<PolygonN> RemoveMultiplePolygons(PolygonN poly, IList<PolygonN> removalPolygons, bool checkForValidArea, float requiredArea);

        void CreateRoofEnvelopeInformation(IJobPortalEx jobPortal, EntityCollection structurals,
            Hashtable specialSurfaces, ArrayList heightArrays, out List<IRoofEnvelopePolygon> roofList,
            out List<IRoofPlaneOverhangEnvelopePolygon> overhangList, out List<IInternalEnvelopePolygon> internalList,
            out Dictionary<IHaveRoofDecking, LineSeg3DCollection> overhangEdgesList, bool createScripts,
            float overhangOverlapTolerance);
    }
}
