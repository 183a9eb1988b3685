/*
 * Stores the five beam pocket settings (bearing gap, pocket type, vertical style, overlap distance
 * and maximum pocket width) and gives them defaults, a copy path and a serialization path.
 * Distances are kept in internal units. They are converted from feet by
 * UnitsFactory.DefaultInstance when defaults are set. DisplayBeamPocketSettingsBase edits an
 * instance of this class.
 */
using System;


using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using LormeNix.ModeledTruss.Details;
using LormeNix.DisplayProperties;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class BeamPocketSettings : PropertiesBase, IPersist, ISerializable
    {
        //members
        private float bearingGapDistance;
        private AdditionalVerticalStyleType verticalStyle;
        private RoofBeamPocketTypes beamPocketType;
        private float overlapDistance;
        private float beamPocketMaximumWidth;

        //Properties
        public float BearingGapDistance
        {
            get { return bearingGapDistance; }
            set { bearingGapDistance = value; }
        }
        public AdditionalVerticalStyleType VerticalStyle
        {
            get { return verticalStyle; }
            set { verticalStyle = value; }
        }
        
        public RoofBeamPocketTypes BeamPocketType
        {
            get { return beamPocketType; }
            set { beamPocketType = value; }
        }

        public float OverlapDistance
        {
            get { return overlapDistance; }
            set { overlapDistance = value; }
        }
        public float BeamPocketMaximumWidth
        {
            get { return beamPocketMaximumWidth; }
            set { beamPocketMaximumWidth = value; }
        }


        public BeamPocketSettings()
            : base()
        {
            InitializeDefaultValues();
        }
        /// <summary>
        /// Chains to this() so the defaults run first, then overwrites every field from src. src
        /// must not be null, because its properties are read directly.
        /// </summary>
        public BeamPocketSettings(BeamPocketSettings src)
            : this()
        {
            bearingGapDistance = src.BearingGapDistance;
            beamPocketType = src.BeamPocketType;
            verticalStyle = src.VerticalStyle;
            overlapDistance = src.OverlapDistance;
            beamPocketMaximumWidth = src.BeamPocketMaximumWidth;
        }

        /// <summary>
        /// Distances are given in feet and converted to internal units, so the stored floats depend
        /// on the units factory in effect. The defaults are a Telescopic pocket with Segmented
        /// verticals, a 1 ft overlap and a 1 ft maximum width.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            bearingGapDistance = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.0416666675f, Daldaren.Shared.Units.LengthUnits.Feet);
            beamPocketType = RoofBeamPocketTypes.Telescopic;
            verticalStyle = AdditionalVerticalStyleType.Segmented;
            overlapDistance = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1f, Daldaren.Shared.Units.LengthUnits.Feet);
            beamPocketMaximumWidth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1f, Daldaren.Shared.Units.LengthUnits.Feet);
        }

        /// <summary>
        /// This is the deserialization constructor. It chains to base() rather than this(), so it
        /// does not call InitializeDefaultValues itself, and the field values are left to
        /// SerializeHelper.DataIn.
        /// </summary>
        protected BeamPocketSettings(SerializationInfo info, StreamingContext context)
            : base()
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// This is the counterpart of the deserialization constructor. It is virtual so a subclass
        /// can extend what gets written.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
