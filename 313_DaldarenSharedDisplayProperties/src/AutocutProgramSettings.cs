using System;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Settings;
using Daldaren.Shared;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Contains settings associated with skeleton plane solvers in filling enclosed regions.
    /// </summary>
    [Serializable]
    public class AutocutProgramSettings : PropertiesBase, IPersist, ISerializable
    {
        private bool useSkeletonPlaneSolver = true;
        /// <summary>
        /// InitializeDefaultValues sets this to false. A newly constructed instance keeps true
        /// until that method is called.
        /// </summary>
        private bool addVerticalRoofPlaneToTrussHighHeelRegion = true;

        public AutocutProgramSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AutocutProgramSettings"/>.
        /// </summary>
        /// <param name="settings"><see cref="AutocutProgramSettings"/> instance from which to populate the new instance.</param>
        public AutocutProgramSettings(AutocutProgramSettings settings) : this()
        {
            // Copies values rather than sharing the source, so the dialog can edit a copy.
            Initialize(settings);
        }

        private void Initialize(AutocutProgramSettings settings)
        {
            this.UseSkeletonPlaneSolver = settings.UseSkeletonPlaneSolver;
            this.AddVerticalRoofPlaneToTrussHighHeelRegion = settings.AddVerticalRoofPlaneToTrussHighHeelRegion;
        }

        public override void Update(IDisplayPropertiesBase idp)
        {
            // Other display types are ignored, leaving the current values unchanged.
            if (idp is DisplayAutocutProgramSettings)
            {
                AutocutProgramSettings settings = ((DisplayAutocutProgramSettings)idp).ContainedProps;
                this.Initialize(settings);
            }
        }

        public override void InitializeDefaultValues()
        {
            UseSkeletonPlaneSolver = true;
            AddVerticalRoofPlaneToTrussHighHeelRegion = false;
        }

        #region Serialization

        private AutocutProgramSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the truss skeleton plane solver should be used or not.
        /// </summary>
        public bool UseSkeletonPlaneSolver
        {
            get { return this.useSkeletonPlaneSolver; }
            set { this.useSkeletonPlaneSolver = value; }
        }

        /// <summary>
        /// Gets or sets whether an RoofPlane with an orientation of Vertical should
        /// be created to fill the high heel region less any other planes that exist in the enclosed
        /// space.
        /// </summary>
        public bool AddVerticalRoofPlaneToTrussHighHeelRegion
        {
            get { return this.addVerticalRoofPlaneToTrussHighHeelRegion; }
            set { this.addVerticalRoofPlaneToTrussHighHeelRegion = value; }
        }

        /// <summary>
        /// The vertical-plane option only has meaning when the skeleton solver is on. The display
        /// hides it otherwise.
        /// </summary>
        public bool AddVerticalRoofPlaneOptionApplicable
        {
            get { return this.UseSkeletonPlaneSolver; }
        }
        #endregion
    }
}
