/*
 * Wraps a LowEndBottomChordBearingDetailProperties object for display. Every constructor assigns a
 * fresh inner object to the inherited containedProperties field before calling
 * SetupCompositeProperties. The overrides then expose that object, its localized name and type
 * name, a category ID, a sort hint, the low-end default setting category and a constant settings
 * ID. The wrapper never holds the caller's own inner object, because each constructor goes through
 * a constructor of the inner type.
 */
using System;

using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayLowEndBottomChordBearingDetailProperties : DisplayBottomChordBearingDetailProperties
    {
        #region Contained Value Access
        /// <summary>
        /// Reads the base field through an as-cast, so a field holding an unrelated detail type
        /// reads back as null. The setter stores the given reference directly without copying.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public LowEndBottomChordBearingDetailProperties ContainedProperties
        {
            get { return this.containedProperties as LowEndBottomChordBearingDetailProperties; }
            set { containedProperties = value; }
        }

        #endregion // Contained Value Access

        #region Constructor
        /// <summary>
        /// The inner object starts with whatever defaults its parameterless constructor applies.
        /// SetupCompositeProperties needs the field already set, hence the order.
        /// </summary>
        public DisplayLowEndBottomChordBearingDetailProperties()
        {
            this.containedProperties = new LowEndBottomChordBearingDetailProperties();
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Builds a new inner object from dispProps.ContainedProperties, so the two wrappers do not
        /// share one inner instance. A null dispProps throws NullReferenceException.
        /// </summary>
        public DisplayLowEndBottomChordBearingDetailProperties(DisplayLowEndBottomChordBearingDetailProperties dispProps)
        {
            this.containedProperties = new LowEndBottomChordBearingDetailProperties(dispProps.ContainedProperties);
            this.SetupCompositeProperties();
        }

        /// <summary>
        /// Wraps a copy of props; later assignments to props through its own setters do not change
        /// this wrapper's object.
        /// </summary>
        public DisplayLowEndBottomChordBearingDetailProperties(LowEndBottomChordBearingDetailProperties props)
        {
            this.containedProperties = new LowEndBottomChordBearingDetailProperties(props);
            this.SetupCompositeProperties();
        }

        #endregion // Constructor

        #region Display Property
        /// <summary>
        /// Interface-typed access to the same inner object as ContainedProperties.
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
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndBottomChordBearing); }
        }

        /// <summary>
        /// When not viewed as properties this is the PropType text. Otherwise it falls through to
        /// the same text DisplayPropertyName gives.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.PropType_DetailLowEndBottomChordBearing);
                }

                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DetailLowEndBottomChordBearing);
            }
        }

        #endregion // Display Property


        #region CategoryName
		
        /// <summary>
        /// Returns the same string ID that DisplayPropertyName turns into text.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.ID.DetailLowEndBottomChordBearing;
			}
        }

        #endregion // CategoryName

       

        #region CategorySortHint

        /// <summary>
        /// Constant 1, matching the other detail wrappers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int CategorySortHint
        {
            get { return 1; }
        }
        #endregion // CategorySortHint

        #region SettingCategory

        /// <summary>
        /// Shares the low-end default setting category with the other low-end detail wrappers.
        /// </summary>
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get { return Daldaren.Shared.DefaultSettingCategories.PosiStrutLowEndDetail; }
        }

        #endregion // SettingCategory

        #region ID

        /// <summary>
        /// Parses the same braced constant on each read, giving equal Guid values every time.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override  Guid SettingsID
        {
            get { return new Guid("{43B1FAD4-77F4-4964-BC10-71E52409BAD6}"); }
        }

        #endregion // ID

       
    }
}
