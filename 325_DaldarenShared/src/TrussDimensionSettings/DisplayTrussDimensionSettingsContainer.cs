using LormeNix.DisplayProperties;
using Daldaren.Shared.TrussDimensionSettings;
using Daldaren.LocalizedStrings;
using System.ComponentModel;
using Daldaren.Interfaces;
using Daldaren.IconLibrary;
using Daldaren.Security;

namespace Daldaren.Shared.TrussDimensionSettings
{
    /// <summary>
    /// Class to take a TrussDimensionSettingsPicker class 
    /// and attach it to the DisplayProperties mechanism
    /// of the system. Must derive from DisplayPropertiesBase
    /// to make use of framework.
    /// </summary>
    public class DisplayTrussDimensionSettingsContainer :
        DisplayPropertiesBase,
        IJobSettings
    {

        #region Properties
        /// <summary>
        /// Container that this class is implementing DisplayProperties against.
        /// </summary>
        [Browsable(false)]
        public  TrussDimensionSettingsContainer ContainedProperties
        {
            get { return this._containedProperties; }
            set { this._containedProperties = value; }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Builds a container with default groups for every family, then wraps each group for
        /// display.
        /// </summary>
        public DisplayTrussDimensionSettingsContainer()
        {
            this._containedProperties = new TrussDimensionSettingsContainer();
            this.RefreshDisplayChildren();
        }

        public DisplayTrussDimensionSettingsContainer(TrussDimensionSettingsContainer settings)
        {
            if (settings == null)
            {
                throw new System.ArgumentNullException("settings");
            }

            // Works on a remapped copy, so edits in the grid do not touch the caller's container
            // until GetBaseProperties is read back.
            this._containedProperties = new TrussDimensionSettingsContainer(settings);
            this.RefreshDisplayChildren();
        }
        #endregion

        #region Abstract Members

        [Browsable(false)]
        public System.Guid SettingsID
        {
            // Fixed identity for this settings type; changing it would stop stored job settings
            // from being matched to this class.
            get { return new System.Guid("A68BB678-BFF0-4AEF-BF2E-10911C66F0DB"); }
        }

        /// <summary>
        ///   Default category that the property attached to this
        ///   container will show up in.
        /// </summary>
        [Browsable(false)]
        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.DrawingAndMarkup; }
        }

        /// <summary>
        ///  String value to determine the type of collection of
        ///  this class will show up in 
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.TrussDimensionGroup); }
        }

        /// <summary>
        /// Display name of the container in the grid.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return this.DisplayPropertyTypeName; }
        }

        /// <summary>
        /// Stamp out a copy of our display class
        /// </summary>
        /// <returns></returns>
        public override PropertiesBase GetBaseProperties()
        {
            // Starts empty so the result holds exactly the displayed groups, not the defaults plus
            // the displayed ones.
            TrussDimensionSettingsContainer settingsContainer = TrussDimensionSettingsContainer.CreateEmptyContainer();
            // Every child must be a DisplayTrussDimensionSettingsGroup; any other item makes the
            // foreach cast throw.
            foreach(DisplayTrussDimensionSettingsGroup dimensionSettingGroup in this)
            {
                settingsContainer.Add(dimensionSettingGroup.GetBaseProperties());
            }

            return settingsContainer;
        }

        public override System.Drawing.Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("dimension.inputSingleDimension.ico");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to refresh display properties underneath this class.
        /// </summary>
        /// <remarks>
        /// The base display properties class will take care of garbage collection etc.
        /// when we clear a properties based collection.
        /// </remarks>
        public void RefreshDisplayChildren()
        {
            // Clearing first drops the old wrappers so each refresh rebuilds one wrapper per
            // contained group with no duplicates.
            this.Clear();

            foreach (TrussDimensionSettingsGroup tdsSetting in this.ContainedProperties)
            {
                this.Add(new DisplayTrussDimensionSettingsGroup(tdsSetting));
            }
        }

        public override bool ViewedAsProperties
        {
            get
            {
                
                return base.ViewedAsProperties;
            }
            // The display children are rebuilt from the contained settings, which drops any
            // display-only state the old wrappers held, such as matched schemes.
            set
            {
                base.ViewedAsProperties = value;
                this._containedProperties = (TrussDimensionSettingsContainer)this.GetBaseProperties();
                this.RefreshDisplayChildren();
            }
        }
        #endregion

        #region Private Members
        // Get the truss dimension settings information
        private TrussDimensionSettingsContainer _containedProperties;

        #endregion
    }
}
