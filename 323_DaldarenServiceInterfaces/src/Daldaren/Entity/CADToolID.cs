// The line ids of the CAD tools' entities (written from part 193's callers; 328's map puts
// Daldaren.Entity.CADToolID in ServiceInterfaces).
namespace Daldaren.Entity
{
    public enum CADToolID
    {
        Prism,
        // The CAD tools' lines that part 186's reports switch: the floor panel report's shapes and
        // texts, and the wall elevation's CAD family lines.
        Circle,
        Ellipse,
        Oval,
        GeneralPolygon,
        Text,
        JoistMagicLine,
        Line,
        PolyLine,
        Rectangle,
        CADTool_Line,
        CADTool_Label,
        CADTool_DropLine,
        CADTool_Arrow,
        CADTool_Image,
        CADTool_Rectangle,
        CADTool_CircleEllipse,
        CADTool_Polygon,
        CADTool_PenScribble
    }
}
