/*
 * Describes a side-step hinge plate. The shared plate data goes to Plate, and this class adds nail
 * positions, a perpendicular offset and an outline shape. Kind is fixed through the KindId
 * constant.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Engineering;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   /// <summary>
   /// Create a material that represents a SideStepPlate.
   /// </summary>
   public class SideStepPlate : Plate
   {
      public const PlateKinds KindId = PlateKinds.SideStepHingePlate;

      /// The nails connecting the plate to the members.
      public NailPosition[] NailPositions
      {
         // Returns the stored array itself, so a caller that writes into it changes this plate's
         // data.
         get { return _nailPositions; }
      }


      /// <summary>
      /// The offset of the sidestep.
      /// </summary>
      public float PerpOffset
      {
         get { return _perpOffset; }
      }

      /// <summary>
      /// The shape of the plate.
      /// </summary>
      public Shape Shape
      {
         get { return _shape; }
      }

      public override PlateKinds Kind
      {
         get { return KindId; }
      }

      /// <summary>
      /// Area is passed in and forwarded as is, unlike RegularPlate, which derives width times
      /// length. Nothing here checks it against Shape.Area().
      /// </summary>
      public SideStepPlate(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
                      float area, float length, float massPerArea, NailPosition[] nailPositions, float perpOffset, string plateType, Shape shape, string size, float weight, float width, string coating)
         : base (key, name, description, alias, applicationGroup, isObsolete, manufacturerId, length, massPerArea, plateType, size, weight, width, area, coating)
      {
         _nailPositions = nailPositions;
         _perpOffset = perpOffset;
         _shape = shape;
      }

      readonly NailPosition[] _nailPositions;
      readonly float _perpOffset;
      readonly Shape _shape;
   }
}
