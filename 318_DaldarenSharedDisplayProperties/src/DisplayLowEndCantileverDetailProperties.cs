/*
 * Wraps a LowEndCantileverDetailProperties object so it can appear as a display property. The
 * three constructors differ only in where the inner object's values come from: its defaults,
 * another wrapper, or a detail-properties object. Each assigns the new inner object to the
 * inherited containedProperties field and then calls SetupCompositeProperties, in that order. The
 * read-only overrides give the names, category, sort hint, default setting category and settings
 * ID used for this detail.
 */
using System;

using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayLowEndCantileverDetailProperties : DisplayCantileverDetailProperties
    {
        #region Contained Value Access
        /// <summary>
        /// The getter casts the base field with as, returning null if it holds another type. The
        /// setter takes only this concrete type.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public LowEndCantileverDetailProperties ContainedProperties
        {
            get { return this.containedProperties as LowEndCantileverDetailProperties; }
            set { containedProperties = value; }
        }

        #endregion // Contained Value Access

        #region Constructor
        /// <summary>
        /// Default inner object, followed by SetupCompositeProperties once the field is in place.
        /// </summary>
        public DisplayLowEndCantileverDetailProperties()
        {
            this.containedProperties = new LowEndCantileverDetailProperties();
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Takes the inner object of dispProps and builds a separate copy of it. Passing null
        /// throws NullReferenceException on the property read.
        /// </summary>
        public DisplayLowEndCantileverDetailProperties(DisplayLowEndCantileverDetailProperties dispProps)
        {
            this.containedProperties = new LowEndCantileverDetailProperties(dispProps.ContainedProperties);
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Builds its own inner object from props instead of storing the caller's reference.
        /// </summary>
        public DisplayLowEndCantileverDetailProperties(LowEndCantileverDetailProperties props)
        {
            this.containedProperties = new LowEndCantileverDetailProperties(props);
            this.SetupCompositeProperties();
        }

        #endregion // Constructor

        #region Display Property
        /// <summary>
        /// Returns ContainedProperties through the shared interface, null in the same cases.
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
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndCantilever); }
        }

        /// <summary>
        /// Chooses the PropType text when ViewedAsProperties is false. Otherwise it uses the
        /// detail's own name text.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.PropType_DetailLowEndCantilever);
                }

                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndCantilever);
            }
        }

        #endregion // Display Property


        #region CategoryName
        
        /// <summary>
        /// Category ID equals the ID used for DisplayPropertyName.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.ID.DetailLowEndCantilever;
			}
        }

        #endregion // CategoryName

       

        #region CategorySortHint

        /// <summary>
        /// Same fixed sort hint of 1 as the other detail wrappers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int CategorySortHint
        {
            get { return 1; }
        }
        #endregion // CategorySortHint

        #region SettingCategory

        /// <summary>
        /// Low-end default setting category, the same one the other low-end wrappers return.
        /// </summary>
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get { return Daldaren.Shared.DefaultSettingCategories.PosiStrutLowEndDetail; }
        }

        #endregion // SettingCategory

        #region ID

        /// <summary>
        /// The constant has no braces; Guid's string constructor accepts both this form and the
        /// braced one. The result is the same on every read.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            get { return new Guid("39707626-F588-4977-BA1A-247FCD547A33"); }
        }

        #endregion // ID

       
    }
}
