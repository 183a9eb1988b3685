/*
 * Keeps the label display settings for framed-brace shear panels on top of the wall component
 * label settings; the default constructor applies fixed defaults, while the copy and serialization
 * constructors leave all values to the base class.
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
   public class ShearPanelLabelFramedBraceSettings : WallComponentLabelSettings
   {
      public ShearPanelLabelFramedBraceSettings()
      {
         InitializeDefaultValues();
      }

      /// <summary>
      /// Skips InitializeDefaultValues, so the values come only from the base copy constructor.
      /// </summary>
      public ShearPanelLabelFramedBraceSettings(ShearPanelLabelFramedBraceSettings spls)
         : base(spls)
      {
      }

      private ShearPanelLabelFramedBraceSettings(SerializationInfo info, StreamingContext context) : base(info, context)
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
         // The 1.25 inch offset is stored after conversion to internal length units.
         LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Units.LengthUnits.Inches);   // distance

         Template = InternalLabelingConstants.EntityLabel + " " + InternalLabelingConstants.ExactLength;
      }
   }//ShearPanelLabelFramedBraceSettings
}//Daldaren.Shared.DisplayProperties
