/*
 * A container entity that creates or looks up a fabrication view from any number of entities, and
 * lists the entities belonging to a given view.
 */
using System;
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IFabricationViewContainer : IEntity, ICloneable, ISupportedModes, IEntityID, IEntityParent, IEntityContainer
   {
      IFabricationViewEntity CreateFabricationView(params IEntity[] entities);
      IFabricationViewEntity GetFabricationView(params IEntity[] entities);
      IEnumerable<IEntity> GetFabricationEntities(IFabricationViewEntity pve);
   }
}
