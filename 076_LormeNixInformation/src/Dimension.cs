using System;
using LormeNix.TrussBase;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for Dimension.
   /// </summary>
   [Serializable]
   public class Dimension : AlmedexDimension
   {
      /// <summary>
      /// Adds no state; all behavior comes from AlmedexDimension.
      /// </summary>
      public Dimension()
         : base()
      { }
   }
}
