/*
 * Serializable value type pairing a 2D polygon with a connection face.
 */
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.ConnectionDesign.Objects
{
  [System.Serializable]
  public struct ExcludedPolygon
  {
    public Polygon2D Polygon;
    public ConnectionFace ConnectionFace;
  }
}
