/*
 * Wraps an InteriorPeakDetailProperties so a property grid can show and edit an interior peak's
 * style, and exposes the same data through the roof peak interfaces. The grid reads and writes the
 * style through DisplayInteriorPeakStyle, which goes straight to the contained object. Both
 * GetProperties overloads fill CompositeProperties on demand, adding the engineering display
 * properties when they are set. Setting EngineeringDisplayProperties empties that list, so the
 * next GetProperties call rebuilds it. Whether the grid shows anything also depends on Browsable,
 * which combines the job-properties flag from construction with the current program configuration.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public class DisplayInteriorPeakDetailProperties : CompositeDisplayProperties, IRoofInteriorPeakData, ITrussDetailData, IDisplayRoofTrussDetailProperty
    {
        /// <summary>
        /// Contained detail properties.
        /// </summary>
        protected InteriorPeakDetailProperties containedProperties;

        /// <summary>
        /// Gets or sets the contained interior peak detail properties.
        /// </summary>
        [Browsable(false)]
        public InteriorPeakDetailProperties ContainedProperties
        {
            get
            {
                return containedProperties;
            }
            set
            {
                // Stores the given object as it is, with no copy, so later style edits made
                // through this wrapper change that object.
                containedProperties = value;
            }
        }

        /// <summary>
        /// The localized text is looked up once, when the object is built; the three-argument
        /// constructor replaces it with the caller's string.
        /// </summary>
        private String categoryName = Strings.Text(Strings.ID.DisplayRoofTrussInteriorPeakDetailCategory);

        [Browsable(false)]
        public string CategoryName
        {
            get
            {
                return categoryName;
            }
        }

        private int categorySortHint = 1;

        [Browsable(false)]
        public int CategorySortHint
        {
            get
            {
                return categorySortHint;
            }
        }

        bool inEditMode;

        [Browsable(false)]
        public bool InEditMode
        {
            get
            {
                return inEditMode;
            }
            set
            {
                inEditMode = value;
            }
        }

        private IDisplayProperties engineeringDisplayProperties;

        /// <summary>
        /// engineering display properties
        /// </summary>
        [Browsable(false)]
        public IDisplayProperties EngineeringDisplayProperties
        {
            get
            {
                return engineeringDisplayProperties;
            }
            set
            {
                //	Set value of EngineeringDisplayProperties
                engineeringDisplayProperties = value;
                // Emptying the list forces the next GetProperties call to rebuild it through
                // SetCompositeProperties. Without this, the previous engineering properties would
                // keep showing.
                CompositeProperties.Clear();
            }
        }

        /// <summary>
        /// Only the four-argument constructor sets this, and the one-argument constructor reaches
        /// it passing true.
        /// </summary>
        private bool jobProps = false;

        /// <summary>
        /// True if these display properties are accessed from the settings dialog.
        /// </summary>
        [Browsable(false)]
        public bool ShowingAsJobProperties
        {
            get { return jobProps; }
        }

        /// <summary>
        /// Indicates if this object could actually display its properties.
        /// </summary>
        [Browsable(false)]
        public bool DisplayInteriorPeakProperties
        {
            get
            {
                // This is always true, so the DynamicBrowsable test on DisplayInteriorPeakStyle
                // that names this property never hides it.
                return true;
            }
        }

        /// <summary>
        /// Determines whether the Peak Style combo box is to be shown as read only or not
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyPeakStyle
        {
            get
            {
                // This is always false, so the DynamicReadOnly test on DisplayInteriorPeakStyle
                // never locks the peak style.
                return false;
            }
        }

        public DisplayInteriorPeakDetailProperties()
        {
            containedProperties = new InteriorPeakDetailProperties();
        }

        /// <summary>
        /// Chains with inJobProperties set to true, so instances made this way report
        /// ShowingAsJobProperties and can be hidden by Browsable.
        /// </summary>
        public DisplayInteriorPeakDetailProperties(InteriorPeakDetailProperties props)
            : this(props, true, new Point3D())
        {
        }

        public DisplayInteriorPeakDetailProperties(InteriorPeakDetailProperties props, string categoryName, int categorySortHint)
        {
            // Unlike the other constructors that take props, this one keeps the caller's object
            // instead of copying it, so edits reach that object directly.
            containedProperties = props;
            this.categoryName = categoryName;
            this.categorySortHint = categorySortHint;
        }

        /// <param name="inJobProperties">Indicates if these props are shown in the job properties settings dialog.</param>
        public DisplayInteriorPeakDetailProperties(InteriorPeakDetailProperties props, bool inJobProperties, Point3D connectionPoint)
        {
            // Builds a copy, so edits made through this wrapper never reach props.
            containedProperties = new InteriorPeakDetailProperties(props);
            jobProps = inJobProperties;
        }

        /// <summary>
        /// Determines if the properties should be browsable.
        /// </summary>
        [Browsable(false)]
        public override bool Browsable
        {
            get
            {
                // The result is false only when jobProps is true and the configuration check also
                // holds. An object made with new(props) has jobProps true, so the configuration
                // alone decides. An object made with the default constructor always returns true.
                return (!jobProps || !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobPropertiesSettingsContainer | LormeNix.Settings.Configuration.RoofTrussSettingsContainer));
            }
        }

        private void SetCompositeProperties()
        {
            //  Clear out existing
            CompositeProperties.Clear();

            // When no engineering properties are set, the list stays empty, and every
            // GetProperties call comes back here to try again.
            if (EngineeringDisplayProperties != null)
            {
                //	Make sure the engineering properties are shown even though they aren't settable here.
                CompositeProperties.Add(EngineeringDisplayProperties);
            }
        }

        /// <summary>
        /// GetProperties override
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            // The list is built lazily, so it picks up EngineeringDisplayProperties as they stand
            // at the first call after construction or after a reset.
            if (CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            return base.GetProperties();
        }

        /// <summary>
        /// GetProperties override.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (CompositeProperties.Count == 0)
            {
                SetCompositeProperties();
            }

            // This overload follows the same lazy rebuild as the parameterless one, so the
            // attribute filter always sees the engineering properties when they are set.
            return base.GetProperties(attributes);
        }
        /// <summary>
        /// The attribute strings match the names CategoryName, CategorySortHint,
        /// DisplayInteriorPeakProperties and ReadOnlyPeakStyle. Renaming any of those properties
        /// means changing the strings to match.
        /// </summary>
        [SortHint((ushort)1)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.DisplayInteriorPeakStyle)]
        [LocDescription(Strings.ID.DisplayInteriorPeakStyleDesc)]
        [DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.JobPropertiesSettingsContainer | LormeNix.Settings.Configuration.RoofTrussSettingsContainer))]
        [DynamicBrowsable("DisplayInteriorPeakProperties")]
        [DynamicReadOnly("ReadOnlyPeakStyle")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayInteriorPeakStyle
        {
            get 
            { 
                // A new picker is built from the current PeakStyle on each read, so the grid never
                // holds a live reference into containedProperties.
                return new EnumPicker(containedProperties.PeakStyle); 
            }
            set 
            {
                // The chosen value is cast back to InteriorPeakStyle. RefreshProperties.All on
                // this property asks the grid to re-read every property after the change.
                containedProperties.PeakStyle = (InteriorPeakStyle)value.CurrentData; 
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(Strings.ID.DisplayRoofTrussInteriorPeakDetailCategory);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.DisplayRoofTrussInteriorPeakDetail);
            }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        /// <summary>
        /// Gets the DisplayProperties default setting category
        /// </summary>
        public override SettingCategory SettingDefaultCategory
        {
            get { return Daldaren.Shared.DefaultSettingCategories.RoofTrussDetail; }
        }

        /// <summary>
        /// Gets the unique identifier of these properties.
        /// </summary>
        [Browsable(false)]
        public System.Guid SettingsID
        {
            // The value is parsed from the same literal on every call, so callers get an identical
            // Guid each time.
            get { return new Guid("2CB4F257-148E-4BCC-850E-4629B7AF0CD4"); }
        }

        #region IDisplayRoofTrussDetailProperty implementation

        /// <summary>
        /// The contained peak properties.
        /// </summary>
        [Browsable(false)]
        public IRoofTrussDetailProperty ContainedDetailProperties
        {
            get
            {
                // The cast succeeds because InteriorPeakDetailProperties implements
                // IRoofTrussDetailProperty. The result is null only when containedProperties is
                // null.
                return GetBaseProperties() as IRoofTrussDetailProperty;
            }
        }

        #endregion

        #region IRoofInteriorPeakData implementation

        [Browsable(false)]
        public bool IsBottomChord
        {
            // This reads from the contained object at call time, so it reflects edits made through
            // DisplayInteriorPeakStyle immediately.
            get { return ContainedProperties.IsBottomChord; }
        }

        [Browsable(false)]
        public InteriorPeakStyle PeakStyle
        {
            get { return ContainedProperties.PeakStyle; }
        }

        #endregion
    }
}
