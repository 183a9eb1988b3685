/*
 * Holds the general shear panel label display settings, derived from the wall component label
 * settings; the defaults match the framed variants except that the template holds just the entity
 * label, with no length.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
   [Serializable]
   public class ShearPanelLabelSettings : WallComponentLabelSettings
   {
      public ShearPanelLabelSettings()
      {
         // Fills in the defaults on each new blank instance, while copied and deserialized
         // instances keep their base-class state instead.
         InitializeDefaultValues();
      }

      public ShearPanelLabelSettings(ShearPanelLabelSettings spls)
         : base(spls)
      {
      }

      private ShearPanelLabelSettings(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }

      /// <summary>
      /// Initialize default values
      /// </summary>
      public override void InitializeDefaultValues()
      {
         Symbol = LabelSymbol.None;
         Font = new OptiFont("Arial", Units.TolSixInchToInternal);
         LabelWallSide = ComponentLabelWallSide.Outside;
         LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Units.LengthUnits.Inches);   // distance

         // A lone token, so the label shows no length.
         Template = InternalLabelingConstants.EntityLabel;
      }
   }//ShearPanelLabelSettings
}//Daldaren.Shared.DisplayProperties
