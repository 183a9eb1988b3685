/*
 * Describes a stabilizer as an immutable record of manufacturer, depth, length, thickness, weight
 * and width, with the identity fields handed to SystemMaterial; MaterialType is fixed to
 * Stabilizer.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public class Stabilizer : SystemMaterial
   {
      public override MaterialType MaterialType
      {
         get { return MaterialType.Stabilizer; }
      }

      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      public float Depth
      {
         get { return _depth; }
      }

      public float Length
      {
         get { return _length; }
      }

      public float Thickness
      {
         get { return _thickness; }
      }

      /// <summary>
      /// Weight is stored as given, not derived from the dimensions.
      /// </summary>
      public float Weight
      {
         get { return _weight; }
      }

      public float Width
      {
         get { return _width; }
      }

      /// <summary>
      /// The five trailing floats are positional in the order depth, length, thickness, weight,
      /// width. A swapped pair compiles and is stored silently, since nothing is validated.
      /// </summary>
      public Stabilizer(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete,
         Guid manufacturerId, float depth, float length, float thickness, float weight, float width)
         : base (key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _depth = depth;
         _length = length;
         _thickness = thickness;
         _weight = weight;
         _width = width;
      }

      readonly Guid _manufacturerId;
      readonly float _depth;
      readonly float _length;
      readonly float _thickness;
      readonly float _weight;
      readonly float _width;
   }
}
