/*
 * A drawable fabrication view that also draws orthogonal connections and returns a primitive
 * buffer of detail markups for a requested view orientation.
 */
using System;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IDrawFabricationViewMarkups : IDrawFabricationView, IDrawOrthogonalConnections, IEntity, ICloneable, ISupportedModes, IEntityID, IDraw
   {
      PrimitiveBuffer GetFabricationViewDetailsBuffer(ViewOrientation orientation);
   }
}
