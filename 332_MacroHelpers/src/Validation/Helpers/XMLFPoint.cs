/*
 * Serializable copy of an FPoint, with its two coordinates as XML elements; Point builds a new
 * FPoint from them on each read.
 */
using System.Xml.Serialization;
using Daldaren.Geometry;

namespace MacroHelpers.Validation.Helpers
{
   public class XMLFPoint
   {
      private float x;
      private float y;

      [XmlElement]
      public float X
      {
         get { return x; }
         set { x = value; }
      }

      [XmlElement]
      public float Y
      {
         get { return y; }
         set { y = value; }
      }

      [XmlIgnore]
      public FPoint Point => new FPoint(x, y);

      private XMLFPoint() { }

      public XMLFPoint( FPoint point )
      {
         x = point.X;
         y = point.Y;
      }
   }
}
