using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   /// <summary>
   /// Invariant 20200417 StripBracings cannot be part of a predefined user.
   /// 
   /// This is the reason that StripBracings are not specialized using
   /// PredefinedUserMaterial.
   /// 
   /// ExpirableMaterials guarantee that two predefined user materials
   /// manufactured by the same manufacturer are not <see cref="SameAfterExpiringIsIgnored"/>.
   /// That simplifies handling both by software and for people.
   /// 
   /// In other words, if a manufacturer creates a new standard material
   /// where the thickness changes but the name remains the same, either a new
   /// name must be supplied or the predefined user material is also replaced.
   /// If this were not done, a user could select a material that
   /// automatically becomes a different material to which the user objects.
   /// 
   /// Thus, ExpirableMaterial.SameAfterExpiringIsIgnored guarantees that
   /// the same name implies the same material even for predefined user materials.
   /// </summary>
   public sealed class RolledStripBracing : StripBracing
   {
      /// <summary>
      /// Overrides the Unknown type from StripBracing so a rolled strap reports its own material
      /// type.
      /// </summary>
      public override MaterialType MaterialType
      {
         get { return MaterialType.RolledStripBracing; }
      }

      /// <summary>
      /// Passes every value straight to StripBracing, which stores them unchanged.
      /// </summary>
      public RolledStripBracing(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
         float gauge, float length, float massPerLength, StrapShapeType strapShape, float thickness, float width, string series)
         : base (key, name, description, alias, applicationGroup, isObsolete, manufacturerId, gauge, length, massPerLength, strapShape, thickness, width, series)
      {}
   }
}
