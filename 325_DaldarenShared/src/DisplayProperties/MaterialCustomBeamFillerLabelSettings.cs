using DaldaRen.ImageLibrary;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Contains the label settings for custom beam fillers.
    /// </summary>
    [Serializable]
    public class MaterialCustomBeamFillerLabelSettings : LabelSettingsBase, Interfaces.IPersist, ISerializable
    {
        #region Constructor(s)
        /// <summary>
        /// Creates a new instance of <see cref="MaterialCustomBeamFillerLabelSettings"/>
        /// </summary>
        public MaterialCustomBeamFillerLabelSettings()
        {
            // Only this constructor applies defaults; the copy and deserialization constructors
            // take their values from the source object or stream.
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// Creates a new instance of <see cref="MaterialCustomBeamFillerLabelSettings"/> using the specified settings.
        /// </summary>
        /// <param name="settings">The settings to use.</param>
        public MaterialCustomBeamFillerLabelSettings(MaterialCustomBeamFillerLabelSettings settings)
          : base(settings)
        { }
        #endregion

        #region public override methods
        /// <summary>
        /// Initializes the default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Base defaults run first so the template and font set below replace whatever the base
            // assigns.
            base.InitializeDefaultValues();
            // The FIL prefix separates filler labels from packer labels, which use the same
            // sequence suffix.
            this.Template = "FIL" + InternalLabelingConstants.ConsolidatedSequence;
            // Five inches is converted to internal distance units before the font is built.
            this.Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(5, Units.LengthUnits.Inches));
        }

        #endregion
        #region protected methods
        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialCustomBeamFillerLabelSettings"/> class.
        /// </summary>
        protected MaterialCustomBeamFillerLabelSettings(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
        #endregion
    }
}
