/*
 * An entity that returns, as an enumerable, the entities it treats as orthogonal connections.
 */
using System;
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IOrthogonalConnectionsProvider : IEntity, ICloneable, ISupportedModes, IEntityID
   {
      IEnumerable<IEntity> GetOrthogonalConnections();
   }
}
