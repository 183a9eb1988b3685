/*
 * Keeps girder loads in an ExtendedList and reports an entry's index through Find.
 */
namespace LormeNix.Loading
{
   using LormeNix.Defaults;
   using System;

   [Serializable]
   public class GirderLoadList
      : ExtendedList<GirderLoad>
   {
      public int Find(GirderLoad m)
      {
         return IndexOf(m);
      }
   }
}
