using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   /// <summary>
   /// Invariant 20200417 Plates cannot be part of a predefined user.
   /// 
   /// This is the reason that Plates are not specialized using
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
   /// <remarks>
   /// Plates are the same if the location of every hole is the same
   /// and the shape of the plate is the same. If this test is to change,
   /// <see cref="PlateCachedService.GetItemHashCodeForExpiringPurposes"/> needs
   /// to change also to have the same semantic for <see cref="Plate"/>.
   /// </remarks>
   public class RegularPlate : Plate
   {
      /// <summary>
      /// Unlike SideStepPlate, the kind is chosen by the caller rather than fixed by the class.
      /// </summary>
      public override PlateKinds Kind
      {
         get { return _kind; }
      }

      /// <summary>
      /// Area is always width times length, so a 100 by 200 plate gets an area of 20000 in the same
      /// units squared.
      /// </summary>
      public RegularPlate(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
                     float length, float massPerArea, string plateType, string size, float weight, float width, PlateKinds kind, string coating) 
         : base(key, name, description, alias, applicationGroup, isObsolete, manufacturerId, length, massPerArea, plateType, size, weight, width, width*length, coating)
      {
         _kind = kind;
      }

      readonly PlateKinds _kind;
   }
}
