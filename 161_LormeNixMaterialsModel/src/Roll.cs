/*
 * Describes a roll material as an immutable record of manufacturer, product type, weight and
 * dimensions, with the identity fields handed to SystemMaterial; MaterialType is fixed to Roll.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public class Roll : SystemMaterial
   {
      /// <see cref="SystemMaterial.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.Roll; }
      }

      /// <see cref="Roll.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      public RollProductType ProductType
      {
         get { return _productType; }
      }

      public float Weight
      {
         get { return _weight; }
      }

      public float Length
      {
         get { return _length; }
      }

      public float Width
      {
         get { return _width; }
      }

      public float Thickness
      {
         get { return _thickness; }
      }

      /// <summary>
      /// The parameter order is irregular: manufacturerId and productType come before name, weight
      /// sits between description and alias, and width comes before length. The body assigns each
      /// field by name, so the stored values follow the parameters. Callers must still match this
      /// order, because swapped floats compile silently.
      /// </summary>
      public Roll(MaterialKey key, Guid manufacturerId, RollProductType productType, string name, string description, float weight,
         string alias, ApplicationGroup applicationGroup, bool isObsolete,
         float width, float length, float thickness)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _productType = productType;
         _weight = weight;
         _length = length;
         _width = width;
         _thickness = thickness;
      }

      readonly Guid _manufacturerId;
      readonly RollProductType _productType;
      readonly float _weight;
      readonly float _length;
      readonly float _width;
      readonly float _thickness;
   }
}
