/*
 * Pairs a plate outline with its holes and decides whether two pieces match exactly.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
   public class PlatePiece
   {
      public Shape Shape
      {
         get { return _shape; }
      }

      public IEnumerable<Hole> Holes
      {
         get { return _holes; }
      }

      public PlatePiece(Shape shape, Hole[] holes) 
      {
         _shape = shape;
         _holes = holes;
      }

      public bool Same(PlatePiece piece)
      {
         if  (ReferenceEquals(this, piece))
            return true;

         // Tolerance 0 requires identical coordinates. Holes are compared by index, so the same
         // holes listed in another order make the pieces differ. A null piece throws here, because
         // only the reference check runs before piece._shape is read.
         if ((_shape.Same(piece._shape, 0)) && (_holes.Length == piece._holes.Length))
         {
            for (int i = 0; i < _holes.Length; i++)
            {
               if (!(_holes[i].Same(piece._holes[i], 0)))
               {
                  return false;
               }
            }
            return true;
         }
         return false;
      }

      readonly Shape _shape;
      readonly Hole[] _holes;
   }
}
