/*
 * Defines the tensioner fastener. It adds nothing to Fastener except reporting
 * FastenerType.Tensioner, and the constructor passes every argument through unchanged.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public class Tensioner : Fastener
   {
      /// <summary>
      /// A public constant, so the kind can be tested without an instance; FastenerType returns
      /// this same value.
      /// </summary>
      public const FastenerType KindId = FastenerType.Tensioner;

      public Tensioner(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId, float diameter, float length, float weight)
         : base(key, name, description, alias, applicationGroup, isObsolete, manufacturerId, diameter, length, weight)
      {
      }

      public override FastenerType FastenerType
      {
         get { return KindId; }
      }
   }
}
