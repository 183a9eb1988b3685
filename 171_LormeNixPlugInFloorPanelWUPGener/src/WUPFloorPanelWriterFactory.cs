/*
 * Exposes an ObjectWriterFactory for WUP floor panel writers.
 */
using LormeNix.PlugIn.PanelExportShared;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    public sealed class WUPFloorPanelWriterFactory : ObjectWriterFactory<WUPFloorPanelWriterBase>
    {
    }
}
