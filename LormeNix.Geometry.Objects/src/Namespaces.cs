// LormeNix.Geometry.Objects, which no part holds: the entity types (parts 239, 240) import the namespace and call none of its types; this class only lets it exist.
namespace LormeNix.Geometry.Objects
{
    public static class GeometryObjectsNamespace
    {
    }
}
