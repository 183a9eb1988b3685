/*
 * Adds row-count and spacing ranges for screws to the shared fastener values, with the same layout
 * as the nail values class.
 */
using System;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public sealed class ScrewPropertyValues : FastenerPropertyValues, IScrewPropertyValues
   {
      #region IScrewPropertyValues Members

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
      /// Creates the independent copy used by the ScrewProperties copy constructor, copying the six
      /// inherited values and the four declared here. Any new field must be added to this
      /// initializer, or the copy keeps its default.
      /// </summary>
      public object Clone()
      {
         return new ScrewPropertyValues
                   {Thickness = Thickness,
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
