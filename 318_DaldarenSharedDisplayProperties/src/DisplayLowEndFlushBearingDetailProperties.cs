/*
 * Wraps a LowEndFlushBearingDetailProperties object as a display property. An inner object is
 * always created inside the constructor and placed in the inherited containedProperties field,
 * after which SetupCompositeProperties is called. The typed ContainedProperties and the
 * interface-typed ContainedDetailProperties both read that one field. The remaining overrides
 * return localized texts, a category ID, sort hint 1, the low-end default setting category and a
 * constant Guid.
 */
using System;

using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayLowEndFlushBearingDetailProperties : DisplayFlushBearingDetailProperties
    {
        #region Contained Value Access
        /// <summary>
        /// Typed access to the base field; the as-cast yields null instead of an exception when the
        /// stored object is not a LowEndFlushBearingDetailProperties.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public LowEndFlushBearingDetailProperties ContainedProperties
        {
            get { return this.containedProperties as LowEndFlushBearingDetailProperties; }
            set { containedProperties = value; }
        }

        #endregion // Contained Value Access

        #region Constructor
        /// <summary>
        /// New inner object with its own defaults. It is assigned before SetupCompositeProperties
        /// runs.
        /// </summary>
        public DisplayLowEndFlushBearingDetailProperties()
        {
            this.containedProperties = new LowEndFlushBearingDetailProperties();
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Makes an independent inner object from the other wrapper's one. A null dispProps throws
        /// NullReferenceException.
        /// </summary>
        public DisplayLowEndFlushBearingDetailProperties(DisplayLowEndFlushBearingDetailProperties dispProps)
        {
            this.containedProperties = new LowEndFlushBearingDetailProperties(dispProps.ContainedProperties);
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Copies props into a new inner object instead of keeping the reference.
        /// </summary>
        public DisplayLowEndFlushBearingDetailProperties(LowEndFlushBearingDetailProperties props)
        {
            this.containedProperties = new LowEndFlushBearingDetailProperties(props);
            this.SetupCompositeProperties();
        }

        #endregion // Constructor

        #region Display Property
        /// <summary>
        /// Same object as ContainedProperties, typed as the shared detail interface.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override IRoofTrussDetailProperty ContainedDetailProperties
        {
            get
            {
                return this.ContainedProperties;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndFlushBearing); }
        }

        /// <summary>
        /// PropType text outside the properties view. Inside it, the detail's name text, identical
        /// to DisplayPropertyName.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.PropType_DetailLowEndFlushBearing);
                }

                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndFlushBearing);
            }
        }

        #endregion // Display Property


        #region CategoryName
		
        /// <summary>
        /// The ID whose text DisplayPropertyName returns.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.ID.DetailLowEndFlushBearing;
			}
        }

        #endregion // CategoryName

       

        #region CategorySortHint

        /// <summary>
        /// Constant 1, as in the sibling detail wrappers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int CategorySortHint
        {
            get { return 1; }
        }
        #endregion // CategorySortHint

        #region SettingCategory

        /// <summary>
        /// Uses the same low-end default setting category as the other low-end wrappers.
        /// </summary>
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get { return Daldaren.Shared.DefaultSettingCategories.PosiStrutLowEndDetail; }
        }

        #endregion // SettingCategory

        #region ID

        /// <summary>
        /// A fresh Guid parsed from one braced constant, equal on every read and for every
        /// instance.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            get { return new Guid("{1EBA580F-B7F1-4e74-82C4-E98712990876}"); }
        }

        #endregion // ID

       
    }
}
