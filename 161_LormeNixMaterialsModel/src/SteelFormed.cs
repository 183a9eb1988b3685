/*
 * Describes a formed steel material by its manufacturer and an outline Shape, with the identity
 * fields handed to SystemMaterial and MaterialType fixed to SteelFormed.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public class SteelFormed : SystemMaterial
   {
      public override MaterialType MaterialType
      {
         get { return MaterialType.SteelFormed; }
      }

      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      public Shape Shape
      {
         get { return _shape; }
      }

      public SteelFormed(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId, Shape shape)
         : base (key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         // The Shape reference is kept as given. A null shape is accepted here and fails only
         // where a caller uses it.
         _shape = shape;
      }

      readonly Guid _manufacturerId;
      readonly Shape _shape;
   }
}
