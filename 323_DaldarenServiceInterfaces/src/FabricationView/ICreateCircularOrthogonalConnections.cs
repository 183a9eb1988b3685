/*
 * Extends orthogonal connection creation with a flag for circular connections and a solid built
 * from a given diameter.
 */
using System;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface ICreateCircularOrthogonalConnections : ICreateOrthogonalConnections, IEntity, ICloneable, ISupportedModes, IEntityID, IDraw
   {
      bool IsCircularConnection {get;}
      Solid3D GetCircularSolid(float diameter);
   }
}
