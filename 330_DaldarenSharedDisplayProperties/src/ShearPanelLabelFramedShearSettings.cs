/*
 * Keeps the label display settings for framed-shear panels, with the same defaults as the
 * framed-brace settings: no symbol, Arial text, labels on the outside wall face, and a label
 * reading the entity label followed by its exact length.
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
   public class ShearPanelLabelFramedShearSettings : WallComponentLabelSettings
   {
      public ShearPanelLabelFramedShearSettings()
      {
         InitializeDefaultValues();
      }

      /// <summary>
      /// Copies from spls through the base class without reapplying the defaults.
      /// </summary>
      public ShearPanelLabelFramedShearSettings(ShearPanelLabelFramedShearSettings spls)
         : base(spls)
      {
      }

      /// <summary>
      /// Private constructor in the form the .NET serialization runtime calls when deserializing;
      /// it restores state through the base class.
      /// </summary>
      private ShearPanelLabelFramedShearSettings(SerializationInfo info, StreamingContext context)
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

         Template = InternalLabelingConstants.EntityLabel + " " + InternalLabelingConstants.ExactLength;
      }
   }//ShearPanelLabelFramedShearSettings
}//Daldaren.Shared.DisplayProperties
