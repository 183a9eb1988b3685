/*
 * A drawable fabrication view that also draws orthogonal connections and supplies its projection
 * as a drawing buffer.
 */
using System;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IDrawFabricationViewProjection : IDrawFabricationView, IDrawOrthogonalConnections, IEntity, ICloneable, ISupportedModes, IEntityID, IDraw
   {
      DrawingBuffer GetFabricationViewProjectionBuffer();
   }
}
