/*
 * Holds the placement values shared by nail and screw rows: four integer dimensions and two float
 * dimensions. Each is a plain read-write property over a private field, with no validation. The
 * class is marked for runtime and persistent serialization, so the private fields are the stored
 * state.
 */
using System;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public class FastenerPropertyValues : IFastenerPropertyValues
   {
      #region IFastenerPropertyValues Members


      public int Across
      {
         get { return _across; }
         set { _across = value; }
      }

      public int Along
      {
         get { return _along; }
         set { _along = value; }
      }

      public float Depth
      {
         get { return _depth; }
         set { _depth = value; }
      }

      public int Edge
      {
         get { return _edge; }
         set { _edge = value; }
      }

      public int End
      {
         get { return _end; }
         set { _end = value; }
      }

      public float Thickness
      {
         get { return _thickness; }
         set { _thickness = value; }
      }

      #endregion



      /// <summary>
      /// NailPropertyValues and ScrewPropertyValues clone these six values through the public
      /// properties.
      /// </summary>
      private float _thickness;
      private float _depth;
      private int _edge;
      private int _end;
      private int _across;
      private int _along;
   }
}
