/*
 * Exposes the two AutocutProgramSettings flags to a property grid as Yes/No rows, and hands the
 * edited instance back through ContainedProps, which AutocutProgramSettings.Update reads to copy
 * the values. Each row getter wraps the current bool in a new YesNo, and each setter unwraps
 * value.Value directly into containedProps, so the grid edits that one object in place. Row
 * visibility is resolved by name through DynamicBrowsable. The whole page depends on a static flag
 * that is read once. The vertical-plane row also needs the skeleton solver to be switched on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Core;
using Daldaren.LocalizedStrings;
using Daldaren.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Display bridge for editing <see cref="AutocutProgramSettings"/> in the
    /// AutocutProgramSettings Options dialog.
    /// </summary>
    [Serializable]
    public class DisplayAutocutProgramSettings : DisplayPropertiesBase, IProgramSettings
    {
        #region Public Methods & Properties
        /// <summary>
        /// Gets the <see cref="AutocutProgramSettings"/> associated with the instance.
        /// </summary>
        [Browsable(false)]
        public AutocutProgramSettings ContainedProps
        {
            // Returns the live instance, so a caller that changes it also changes what the rows
            // show.
            get { return (this.containedProps); }
        }

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of <see cref="DisplayAutocutProgramSettings"/>.
        /// </summary>
        public DisplayAutocutProgramSettings()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DisplayAutocutProgramSettings"/>.
        /// </summary>
        /// <param name="settings"><see cref="AutocutProgramSettings"/> source from which
        /// to populate the new instance.</param>
        public DisplayAutocutProgramSettings(AutocutProgramSettings settings)
            : base()
        {
            // Copies through the AutocutProgramSettings copy constructor, so grid edits change
            // only this instance and not the caller's object; Update on a settings object copies
            // them back from ContainedProps.
            this.containedProps = new AutocutProgramSettings(settings);
        }
        #endregion

        #region Display Properties
        /// <summary>
        /// RefreshProperties.All makes the grid re-query every row after this one changes, which
        /// lets AddVerticalRoofPlaneSetting appear or vanish because ShowAutoAddVerticalPlanes
        /// reads UseSkeletonPlaneSolver. Choosing No hides that row but keeps its stored value.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DynamicBrowsable("ShowAutocutProgramSettings")]
		[SortHint(80)]
        [CategorySortHint(Strings.ID.autocutProgramSettings_analysisSettings_name, 0)]
        [LocDisplayName(Strings.ID.autocutProgramSettings_useSkeletonPlaneSolver_name)]
        [LocDescription(Strings.ID.autocutProgramSettings_useSkeletonPlaneSolver_description)]
        public YesNo UseSkeletonPlaneSolverSetting
        {
            get
            {
                return (new YesNo(this.ContainedProps.UseSkeletonPlaneSolver));
            }
            set
            {
                this.ContainedProps.UseSkeletonPlaneSolver = value.Value;
            }
        }

        /// <summary>
        /// Shown only when ShowAutoAddVerticalPlanes is true; SortHint 82 places it after the
        /// solver row (80) in the same category.
        /// </summary>
        [DynamicBrowsable("ShowAutoAddVerticalPlanes")]
		[SortHint(82)]
        [CategorySortHint(Strings.ID.autocutProgramSettings_analysisSettings_name, 0)]
        [LocDisplayName(Strings.ID.autocutProgramSettings_addVerticalRoofPlaneToTrussHighHeel_name)]
        [LocDescription(Strings.ID.autocutProgramSettings_addVerticalRoofPlaneToTrussHighHeel_description)]
        public YesNo AddVerticalRoofPlaneSetting
        {
            get
            {
                return (new YesNo(this.ContainedProps.AddVerticalRoofPlaneToTrussHighHeelRegion));
            }
            set
            {
                this.ContainedProps.AddVerticalRoofPlaneToTrussHighHeelRegion = value.Value;
            }
        }
        #endregion

        #region PropertiesBase

        [Browsable(false)]
        public override bool Browsable
        {
			// Depends only on the static flag and never on the contained values.
			get { return this.ShowAutocutProgramSettings; }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the contained instance itself, not a copy.
            return (this.containedProps);
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // The display name and the type name resolve the same localized string.
            get { return (Strings.Text(Strings.ID.type_autocutProgramSettings)); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return (Strings.Text(Strings.ID.type_autocutProgramSettings)); }
        }
        #endregion

        #region DisplayPropertiesBase

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetImage("Properties.Images", typeof(PropertiesPlane), "planes.autoCutRoofPlane.ico");
        }

		/// <summary>
		/// A static initializer, evaluated once for the type, so every instance shares one value
		/// and later changes in RuntimeEnvironment are not seen.
		/// </summary>
		private static bool showAutocutProgramSettings = RuntimeEnvironment.Instance.IsLormeNixUser;

        private bool ShowAutoAddVerticalPlanes
        {
            get
            {
                // Example: with the page visible but UseSkeletonPlaneSolver false, this is false
                // and the vertical-plane row is hidden.
                return (this.ShowAutocutProgramSettings && this.ContainedProps.UseSkeletonPlaneSolver);
            }
        }

        private bool ShowAutocutProgramSettings
        {
            get { return showAutocutProgramSettings; }
        }

        #endregion

        #region IProgramSettings

        [Browsable(false)]
        public System.Guid SettingsID
        {
            // A new Guid is parsed from the same fixed string on each read, so every instance
            // reports an equal ID.
            get { return (new System.Guid("{278BAECA-58C4-4F6C-90BF-8853866BA3A3}")); }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The field initializer keeps containedProps non-null after the parameterless constructor;
        /// the copying constructor replaces it after this runs.
        /// </summary>
        private AutocutProgramSettings containedProps = new AutocutProgramSettings();

        #endregion
    }
}
