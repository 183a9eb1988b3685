/*
 * Describes one connection shown on a fabrication view: its identity and name, local center and
 * size, output kind, penetration sizes, primary and circular flags, attached face, and the entity
 * behind it.
 */
using System;
using System.Drawing;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces.FabricationView
{
   public interface IFabricationViewConnection : IEntity, ICloneable, ISupportedModes, IEntityID
   {
      Guid ConnectionId {get;}
      string Name {get;set;}
      FPoint LocalCenterPt {get;}
      SizeF LocalSize {get;}
      FabricationConnectionOutputType OutputType {get;}
      float PenetrationDiameter {get;}
      float PenetrationClearance {get;}
      bool IsPrimaryConnection {get;}
      bool IsCircular {get;}
      FabricationAttachedFaceType AttachedFace {get;}
      IEntity GetConnectionEntity();
   }
}
