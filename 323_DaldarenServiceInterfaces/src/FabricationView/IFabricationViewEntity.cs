/*
 * A drawable, selectable fabrication view entity that exposes its connections and whether they
 * need an update; LateModifyDrawingBuffer takes a group primitive together with drawing buffer
 * arguments.
 */
using System;
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IFabricationViewEntity : IEntity, ICloneable, ISupportedModes, IEntityID, IEntityParent, IDraw, ISelectable
   {
      IEnumerable<IFabricationViewConnection> FabricationViewConnections {get;}
      bool NeedsConnectionUpdate { get; }
      void LateModifyDrawingBuffer(GroupPrimitive gp, DrawingBufferArgs args);
   }
}
