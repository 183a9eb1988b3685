/*
 * Holds the editable values of a vertical pitch break end detail: offsets, step style, slope
 * method, pitch, run and whether a filler plate is shown. The parameterless constructor and
 * InitializeDefaultValues set the same defaults. The copy constructor and Copy duplicate every
 * field along with the base data. SameProperties compares two instances field by field, using
 * unit-aware tolerances for the numeric values.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Infrastructure.Resources;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using LormeNix.Materials.ModelAccess;
using LormeNix.TrussBase.Interfaces;
using Daldaren.Interfaces;
using Shared;

namespace Daldaren.Shared.DisplayProperties
{
    #region VerticalPitchBreakDetailSettings
    [Serializable]
    public class VerticalPitchBreakDetailSettings : CustomizableDetailSettings, IEndDetailSettings, IPersist, ISerializable
    {
        private VerticalPitchBreakDetailTypes _verticalPitchBreakDetailType;           // end detail type
        float _verticalOffset;
        float _bottomChordAdjustment;
        VerticalStepStyle _style; // style of end detail
        VerticalStepSlopeMethod _slopeMethod; // method to determine slope
        float _pitch;
        float _run;
        bool _includeFiller; // show filler plate

        public VerticalPitchBreakDetailTypes EndDetailType
        {
            get => _verticalPitchBreakDetailType;
            set => _verticalPitchBreakDetailType = value;
        }

        /// <summary>
        /// Only the Custom detail type counts as custom; every other enum value reports false.
        /// </summary>
        public override bool IsCustomDetail => EndDetailType == VerticalPitchBreakDetailTypes.Custom;

        public override CustomDetailCondition DetailConditionType => CustomDetailCondition.VerticalPitchBreak;

        public float VerticalOffset
        {
            get => _verticalOffset;
            set => _verticalOffset = value;
        }
        public float BottomChordAdjustment
        {
            get => _bottomChordAdjustment;
            set => _bottomChordAdjustment = value;
        }
        public VerticalStepStyle Style
        {
            get => _style;
            set => _style = value;
        }
        public VerticalStepSlopeMethod SlopeMethod
        {
            get => _slopeMethod;
            set => _slopeMethod = value;
        }
        public float Pitch
        {
            get => _pitch;
            set => _pitch = value;
        }
        public float Run
        {
            get => _run;
            set => _run = value;
        }
        public bool IncludeFiller
        {
            get => _includeFiller;
            set => _includeFiller = value;
        }

        /// <summary>
        /// Resets the same defaults as the parameterless constructor but leaves the detail type
        /// untouched, so a chosen type survives a reset.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _verticalOffset = 0.0f;
            _bottomChordAdjustment = 0.0f;
            _style = VerticalStepStyle.Float;
            _slopeMethod = VerticalStepSlopeMethod.Run;
            // Run defaults to 4 inches, converted into the internal distance unit so it is on the
            // same scale as the other stored distances.
            _run = UnitsFactory.DefaultInstance.DistanceToInternal(4.0f, Units.LengthUnits.Inches);
            // Pitch is stored as an angle in radians: Math.Atan(0.25) gives about 0.245 rad (14.04
            // degrees), the slope of a rise of 1 over a run of 4.
            _pitch = (float)Math.Atan(0.25);
            _includeFiller = true;
        }
        #region Constructors

        #region Public
        /// <summary>
        /// Sets the same values as InitializeDefaultValues, so a changed default must be changed in
        /// both places. The detail type is not assigned here and keeps its enum default.
        /// </summary>
        public VerticalPitchBreakDetailSettings() 
        {
            _verticalOffset = 0.0f;
            _bottomChordAdjustment = 0.0f;
            _style = VerticalStepStyle.Float;
            _slopeMethod = VerticalStepSlopeMethod.Run;
            _run = UnitsFactory.DefaultInstance.DistanceToInternal(4.0f, Units.LengthUnits.Inches);
            _pitch = (float)Math.Atan(0.25);
            _includeFiller = true;
        }

        /// <summary>
        /// Copies every field after the base constructor copies its own state. All these fields are
        /// value types, so through them the new instance shares nothing mutable with src.
        /// </summary>
        public VerticalPitchBreakDetailSettings(
            VerticalPitchBreakDetailSettings src) : base(src)
        {
            _verticalPitchBreakDetailType = src.EndDetailType;
            _verticalOffset = src.VerticalOffset;
            _bottomChordAdjustment = src.BottomChordAdjustment;
            _style = src.Style;
            _slopeMethod = src.SlopeMethod;
            _run = src.Run;
            _pitch = src.Pitch;
            _includeFiller = src.IncludeFiller;
        }
        #endregion

        #region Protected/Private
        /// <summary>
        /// Called by the formatter during deserialization; it passes the stored data to the base
        /// constructor only.
        /// </summary>
        private VerticalPitchBreakDetailSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #endregion

        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Returns an independent duplicate built by the copy constructor, typed as the detail
        /// property interface.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new VerticalPitchBreakDetailSettings(this);
        }

        #region protected methods
        private protected override bool SameProperties(CustomizableDetailSettings other)
        {
            var o = other as VerticalPitchBreakDetailSettings;

            // False when other is null or of another type. Distances and the pitch angle are
            // compared within the tolerance Units gives for their kind, so tiny float rounding
            // does not make two settings differ. The enums and the filler flag must match exactly.
            return o != null
                && base.SameProperties(o)
                && Units.EqualWithinTolerance(_verticalOffset, o._verticalOffset, Units.Type.Distance)
                && Units.EqualWithinTolerance(_bottomChordAdjustment, o._bottomChordAdjustment, Units.Type.Distance)
                && _style == o._style
                && _slopeMethod == o._slopeMethod
                && Units.EqualWithinTolerance(_run, o._run, Units.Type.Distance)
                && Units.EqualWithinTolerance(_pitch, o._pitch, Units.Type.Angle)
                && _includeFiller == o._includeFiller;

        }
        #endregion
    }
    #endregion
}
