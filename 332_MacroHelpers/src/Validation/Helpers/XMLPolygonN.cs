/*
 * Serializable wrapper for a PolygonN that writes its vertices as XMLFPoint elements and rebuilds
 * the polygon from them when read back.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Daldaren.Geometry;

namespace MacroHelpers.Validation.Helpers
{
   public class XMLPolygonN
   {
      private PolygonN _polygon;

      [XmlElement]
      public XMLFPoint[] PolygonPoints
      {
         get
         {
            // Builds a new array on each read, empty when no polygon is set, so editing the
            // returned array leaves the polygon unchanged.
            List<XMLFPoint> points = new List<XMLFPoint>();
            if ( _polygon != null )
            {
               foreach ( var point in _polygon.Points )
               {
                  points.Add( new XMLFPoint( point ) );
               }
            }

            return points.ToArray();
         }
         set
         {
            // Replaces the polygon with one built from the given points in order.
            List<FPoint> points = new List<FPoint>();
            foreach(var point in value )
            {
               points.Add( point.Point );
            }
            _polygon = new PolygonN( points.ToArray() );
         }
      }
      
      [XmlIgnore]
      public PolygonN Polygon => _polygon;

      private XMLPolygonN() { }
      public XMLPolygonN( PolygonN poly )
      {
         _polygon = poly;
      }
   }
}
