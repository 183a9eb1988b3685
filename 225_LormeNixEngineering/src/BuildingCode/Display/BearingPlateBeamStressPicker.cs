using System;
using System.ComponentModel;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.Engineering.BuildingCode.Display
{
   /// <summary>
   /// The bearing plate stress of a beam (SCL, dimension lumber or user defined material) shown as a
   /// pressure with its limits; BearingPlateBeamStressPickerConverter reads typed values into it.
   /// </summary>
   [Serializable]
   [TypeConverter(typeof(BearingPlateBeamStressPickerConverter))]
   public class BearingPlateBeamStressPicker : Pressure
   {
      /// <summary>
      /// Creates a picker of the given value and limits, with the change callback and the
      /// descriptions of the three beam materials.
      /// </summary>
      public BearingPlateBeamStressPicker(float value, float minValue, float maxValue, EventHandler beamStressValueChanged,
         string bearingPlateBeamSCLDescription, string bearingPlateBeamDimensionDescription, string bearingPlateBeamUDMDescription)
         : base(value, minValue, maxValue)
      {
         BeamStressValueChanged = beamStressValueChanged;
         BearingPlateBeamSCLDescription = bearingPlateBeamSCLDescription;
         BearingPlateBeamDimensionDescription = bearingPlateBeamDimensionDescription;
         BearingPlateBeamUDMDescription = bearingPlateBeamUDMDescription;
      }

      /// <summary>
      /// Creates a copy of the given picker.
      /// </summary>
      public BearingPlateBeamStressPicker(BearingPlateBeamStressPicker source)
         : this(source.Value, source.MinValue, source.MaxValue, source.BeamStressValueChanged,
              source.BearingPlateBeamSCLDescription, source.BearingPlateBeamDimensionDescription, source.BearingPlateBeamUDMDescription)
      {
      }

      /// <summary>
      /// Called by the owner when the stress value changes.
      /// </summary>
      [Browsable(false)]
      public EventHandler BeamStressValueChanged { get; }

      [Browsable(false)]
      public string BearingPlateBeamSCLDescription { get; }

      [Browsable(false)]
      public string BearingPlateBeamDimensionDescription { get; }

      [Browsable(false)]
      public string BearingPlateBeamUDMDescription { get; }
   }
}
