using DaldaRen.ImageLibrary;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Contains the label settings for individual custom beam packers.
    /// </summary>
    [Serializable]
    public class MaterialCustomBeamPackerLabelSettings : LabelSettingsBase, Interfaces.IPersist, ISerializable
    {
        #region Constructor(s)
        /// <summary>
        /// Creates a new instance of <see cref="MaterialCustomBeamPackerLabelSettings"/>
        /// </summary>
        public MaterialCustomBeamPackerLabelSettings()
        {
            // Defaults are applied here only; copied or deserialized instances keep the values
            // they were given.
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// Creates a new instance of <see cref="MaterialCustomBeamPackerLabelSettings"/> using the specified settings.
        /// </summary>
        /// <param name="settings">The settings to use.</param>
        public MaterialCustomBeamPackerLabelSettings(MaterialCustomBeamPackerLabelSettings settings)
          : base(settings)
        { }
        #endregion

        #region public override methods
        /// <summary>
        /// Initializes the default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // The base call must come first, or it could overwrite the packer template and font.
            base.InitializeDefaultValues();
            // The PAC prefix is all that distinguishes these labels from filler labels.
            this.Template = "PAC" + InternalLabelingConstants.ConsolidatedSequence;
            // The 5-inch height goes through UnitsFactory so the font holds internal units, not
            // inches.
            this.Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(5, Units.LengthUnits.Inches));
        }

        #endregion
        #region protected methods
        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialCustomBeamPackerLabelSettings"/> class.
        /// </summary>
        protected MaterialCustomBeamPackerLabelSettings(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
        #endregion
    }
}
