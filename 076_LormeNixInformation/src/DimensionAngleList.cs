using System;
using LormeNix.Defaults;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for DimensionAngleList.
   /// </summary>
   /// 
   [Serializable]
   public class DimensionAngleList : ExtendedList<DimensionAngle>
   {
      /// <summary>
      /// Adds no members; exists as a named serializable list type.
      /// </summary>
      public DimensionAngleList()
      {
      }
   }
}
