using System;
using LormeNix.TrussBase;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for DimensionCollection.
   /// </summary>
   /// 
   [Serializable]
   public class DimensionCollection : AlmedexDimensionCollection
   {
      /// <summary>
      /// Adds no state beyond AlmedexDimensionCollection.
      /// </summary>
      public DimensionCollection()
      {
      }
   }
}
