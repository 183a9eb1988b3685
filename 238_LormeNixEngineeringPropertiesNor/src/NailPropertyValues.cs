/*
 * Extends the shared fastener values with row-count and spacing ranges for nails, stored as four
 * integer fields. It also provides the cloning method used when NailProperties is copied.
 */
using System;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public sealed class NailPropertyValues : FastenerPropertyValues, INailPropertyValues, ICloneable
   {
      #region INailPropertyValues Members

      public int MinRows
      {
         get { return _minRows; }
         set { _minRows = value; }
      }

      public int MaxRows
      {
         get { return _maxRows; }
         set { _maxRows = value; }
      }

      public int MinSpacing
      {
         get { return _minSpacing; }
         set { _minSpacing = value; }
      }

      public int MaxSpacing
      {
         get { return _maxSpacing; }
         set { _maxSpacing = value; }
      }

      #endregion

      #region IClonable Members

      /// <summary>
      /// Builds an independent copy of all ten values: the six inherited from
      /// FastenerPropertyValues and the four declared here. A field added to either class but not
      /// to this initializer is left at its default in the copy.
      /// </summary>
      public object Clone()
      {
         return new NailPropertyValues
                   {
                      Thickness = Thickness,
                      Depth = Depth,
                      MinRows = MinRows,
                      MaxRows = MaxRows,
                      MinSpacing = MinSpacing,
                      MaxSpacing = MaxSpacing,
                      Edge = Edge,
                      End = End,
                      Across = Across,
                      Along = Along
                   };
      }

      #endregion

      private int _minRows;
      private int _maxRows;
      private int _minSpacing;
      private int _maxSpacing;
   }
}
