/*
 * Creates junctions through one static method that passes its arguments, unchanged and in order,
 * to the Junction constructor.
 */
using System;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
   [Serializable]
   public class SubcomponentFactory
   {
      /// <summary>
      /// The return type is IJunction, so callers work only with the interface and not with the
      /// concrete Junction.
      /// </summary>
      public static IJunction NewInstance(Region2D regionPri, Region2D regionSec, Region2D regionAll, JunctionType type, JunctionProperties props, InputJustificationEnum justEnum)
      {
         return new Junction(regionPri, regionSec, regionAll, type, props, justEnum);
      }
   }
}
