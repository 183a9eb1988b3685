/*
 * Wraps a LowEndTopChordBearingDetailProperties object as a display property. Its two copying
 * constructors also pass their argument to the base constructor. The body then replaces
 * containedProperties with a freshly built inner object and calls SetupCompositeProperties, so the
 * last step always sees the new object. The overrides expose that object, localized names, a
 * category ID, sort hint 1, the low-end default setting category and a constant settings ID.
 */
using System;

using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayLowEndTopChordBearingDetailProperties : DisplayTopChordBearingDetailProperties
    {
        #region Contained Value Access
        /// <summary>
        /// The as-cast makes the getter return null, not throw, if the base field holds a different
        /// type.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public LowEndTopChordBearingDetailProperties ContainedProperties
        {
            get { return this.containedProperties as LowEndTopChordBearingDetailProperties; }
            set { this.containedProperties = value; }
        }

        #endregion // Contained Value Access

        #region Constructor
        /// <summary>
        /// Inner object built with defaults before SetupCompositeProperties runs.
        /// </summary>
        public DisplayLowEndTopChordBearingDetailProperties()
        {
            this.containedProperties = new LowEndTopChordBearingDetailProperties();
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// The base constructor receives dispProps first. Afterwards the body sets
        /// containedProperties to a new copy of dispProps' inner object, so that copy is what the
        /// wrapper holds.
        /// </summary>
        public DisplayLowEndTopChordBearingDetailProperties(DisplayLowEndTopChordBearingDetailProperties dispProps)
            : base(dispProps)
        {
            this.containedProperties = new LowEndTopChordBearingDetailProperties(dispProps.ContainedProperties);
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// The base constructor runs with props first. The body then stores a new object built from
        /// props, replacing anything the base put in the field.
        /// </summary>
        public DisplayLowEndTopChordBearingDetailProperties(LowEndTopChordBearingDetailProperties props)
            : base(props)
        {
            this.containedProperties = new LowEndTopChordBearingDetailProperties(props);
            this.SetupCompositeProperties();
        }

        #endregion // Constructor

        #region Display Property
        /// <summary>
        /// Interface-typed view of the same inner object, null whenever ContainedProperties is.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override IRoofTrussDetailProperty ContainedDetailProperties
        {
            get
            {
                return ContainedProperties;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndTopChordBearing); }
        }

        /// <summary>
        /// PropType text unless viewed as properties. In that view, the same text as
        /// DisplayPropertyName.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                if (!ViewedAsProperties)
                { 
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.PropType_DetailLowEndTopChordBearing);
                }
                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndTopChordBearing);
            }
        }

        #endregion // Display Property

        #region CategoryName
		
        /// <summary>
        /// ID matching the one DisplayPropertyName looks up.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.ID.DetailLowEndTopChordBearing;
			}
        }

        #endregion // CategoryName

       

        #region CategorySortHint

        /// <summary>
        /// Fixed sort hint 1, shared with the other detail wrappers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int CategorySortHint
        {
            get { return 1; }
        }
        #endregion // CategorySortHint

        #region SettingCategory

        /// <summary>
        /// Low-end default setting category, the same as the other low-end wrappers.
        /// </summary>
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get { return Daldaren.Shared.DefaultSettingCategories.PosiStrutLowEndDetail; }
        }

        #endregion // SettingCategory

        #region ID

        /// <summary>
        /// Parsed from a constant on each read, so equal values come back every time.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            get { return new Guid("{34C8740A-D087-4803-A6FF-DB836C02AFE8}"); }
        }

        #endregion // ID

       
    }
}
