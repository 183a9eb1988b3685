/*
 * Wraps a HighEndTopChordBearingDetailProperties object so it can be shown as a display property.
 * Each constructor first puts a newly built inner object into the inherited containedProperties
 * field and only then calls SetupCompositeProperties. The overrides below report that inner
 * object, its localized names, a category, a sort hint, a default setting category and a fixed
 * settings ID. No constructor keeps the object it is given; each builds a new inner object from
 * its argument.
 */
using System;

using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayHighEndTopChordBearingDetailProperties : DisplayTopChordBearingDetailProperties
    {
        #region Contained Value Access
        /// <summary>
        /// Typed view of the inherited containedProperties field. The as-cast gives null instead of
        /// throwing when the field holds an object of some other type.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public HighEndTopChordBearingDetailProperties ContainedProperties
        {
            get { return containedProperties as HighEndTopChordBearingDetailProperties; }
            set { this.containedProperties = value; }
        }

        #endregion // Contained Value Access

        #region Constructor
        /// <summary>
        /// Defaults come from the inner type's parameterless constructor. SetupCompositeProperties
        /// is called after the field is assigned, so it sees the new inner object and not an empty
        /// field.
        /// </summary>
        public DisplayHighEndTopChordBearingDetailProperties()
        {
            containedProperties = new HighEndTopChordBearingDetailProperties();
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Copies the other wrapper's inner object rather than sharing it. A null dispProps throws
        /// NullReferenceException when its ContainedProperties is read.
        /// </summary>
        public DisplayHighEndTopChordBearingDetailProperties(DisplayHighEndTopChordBearingDetailProperties dispProps)
        {
            containedProperties = new HighEndTopChordBearingDetailProperties(dispProps.ContainedProperties);
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Stores a new object built from props, not props itself, so the caller keeps its own
        /// instance.
        /// </summary>
        public DisplayHighEndTopChordBearingDetailProperties(HighEndTopChordBearingDetailProperties props)
        {
            containedProperties = new HighEndTopChordBearingDetailProperties(props);
            this.SetupCompositeProperties();
        }

        #endregion // Constructor

        #region Display Property
        /// <summary>
        /// Returns the same object as ContainedProperties through the shared detail interface, so
        /// it is null whenever that typed getter is.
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
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailHighEndTopChordBearing); }
        }

        /// <summary>
        /// Outside the properties view the type-specific PropType text is returned. Inside that
        /// view the text is the same as DisplayPropertyName.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                if (!ViewedAsProperties)
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.PropType_DetailHighEndTopChordBearing);
                else
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailHighEndTopChordBearing);
                
            }
        }

        #endregion // Display Property

        #region CategoryName
		
        /// <summary>
        /// Unlike DisplayPropertyName, this returns the string ID itself rather than the looked-up
        /// text.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.ID.DetailHighEndTopChordBearing;
			}
        }

        #endregion // CategoryName

       

        #region CategorySortHint

        /// <summary>
        /// Fixed at 1, the same value the low-end detail wrappers return.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int CategorySortHint
        {
            get { return 1; }
        }
        #endregion // CategorySortHint

        #region SettingCategory

        /// <summary>
        /// Files this detail under the high-end default setting category, while the low-end
        /// wrappers use the low-end one.
        /// </summary>
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.PosiStrutHighEndDetail; }
        }

        #endregion // SettingCategory

        #region ID

        /// <summary>
        /// A Guid is parsed from the same constant text on every read, so every instance and every
        /// call reports an equal value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            get { return new Guid("{A54FE8BA-D1A1-4aef-8784-C01386B7666C}"); }
        }

        #endregion // ID
    }
}
