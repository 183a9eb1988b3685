/*
 * Wraps a profile of roof truss properties for display, placing one
 * DisplayDescriptiveRoofTrussProperties child in CompositeProperties. The child is built from the
 * profile's basics and descriptive properties when the wrapper is constructed. Reading Properties
 * checks whether the child's persisted basics are a different object from the contained ones. If
 * they are, it copies the child's edited roof properties back and replaces the contained profile
 * with a new one that uses those basics.
 */
using System.Collections.Generic;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    public class DisplayDescriptiveProfileRoofTrussProperties : DisplayTrussProfileProperties
    {
        private LormeNix.Settings.ILibrarySettingsAccessor _librarySettingsAccessor;

        private DisplayDescriptiveRoofTrussProperties displayDescriptiveRoofTrussProperties;

        /// <summary>
        /// _librarySettingsAccessor must be assigned before UpdateComposites runs, because
        /// UpdateComposites passes it to the child display object.
        /// </summary>
        public DisplayDescriptiveProfileRoofTrussProperties(DescriptiveTrussProfileProperties<DescriptiveRoofTrussProperties> profileProperties, IDescriptiveTrussHelper helper, 
            ILibrarySettingsAccessor librarySettingsAccessor,
            IFacilityAccessor facilityAccessor,
            string defaultJobLumberSchemeName)
            : base(profileProperties, helper)
        {
            this._librarySettingsAccessor = librarySettingsAccessor;
            UpdateComposites(facilityAccessor, defaultJobLumberSchemeName);
        }

        private DescriptiveTrussProfileProperties<DescriptiveRoofTrussProperties> ContainedProfileProperties
        {
            // This is an explicit cast, so it throws InvalidCastException if ContainedProperties
            // holds any other type.
            get { return (DescriptiveTrussProfileProperties<DescriptiveRoofTrussProperties>)ContainedProperties; }
        }

        /// <summary>
        /// Builds the basics display properties for a roof and wraps them in edit-profile display
        /// data. It then creates the roof display child over the contained descriptive properties.
        /// The child is built with no entries in its TrussShapeType list and with the facility's
        /// ID.
        /// </summary>
        protected void UpdateComposites(IFacilityAccessor facilityAccessor, string defaultJobLumberSchemeName)
        {
            IDisplayProperties basicsDisplayProperties = Helper.GetBasicsDisplayProperties(DescriptiveBuildType.Roof, false, ContainedProfileProperties.Basics, false, false, false);
            IDescriptiveDisplayData displayData = new EditProfileDescriptiveDisplayData(Helper, basicsDisplayProperties);

            this.displayDescriptiveRoofTrussProperties = new DisplayDescriptiveRoofTrussProperties(ContainedProfileProperties.DescriptiveProperties, displayData, null, _librarySettingsAccessor, new List<TrussShapeType>(), facilityAccessor.FacilityID, false, false, defaultJobLumberSchemeName);

            // The list is cleared first so that the new roof display object is the only composite,
            // which the Properties getter reads at index 0.
            CompositeProperties.Clear();
            CompositeProperties.Add(displayDescriptiveRoofTrussProperties);
        }

        /// <summary>
        /// Browsable(false) keeps this property out of property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override TrussProfileProperties Properties
        {
            get
            {
                if (CompositeProperties.Count > 0 && CompositeProperties[0] is DisplayDescriptiveRoofTrussProperties)
                {
                    LormeNix.Defaults.IBasics basics = ((DisplayDescriptiveRoofTrussProperties)CompositeProperties[0]).BasicsDisplayProperties.GetPersistedProperties() as LormeNix.Defaults.IBasics;
                    // A reference comparison: an equal but separate basics object still counts as
                    // a change and causes the profile to be rebuilt.
                    if (!ReferenceEquals(basics, ContainedProperties.Basics))
                    {
                        // If no display child exists, the existing descriptive properties are kept
                        // as they are.
                        if (this.displayDescriptiveRoofTrussProperties != null)
                            ContainedProfileProperties.DescriptiveProperties = (DescriptiveRoofTrussProperties)this.displayDescriptiveRoofTrussProperties.GetBaseProperties();
                        DescriptiveRoofTrussProperties descriptiveRoofTrussProperties = ContainedProfileProperties.DescriptiveProperties;
                        // Builds a new profile object instead of editing the old one, pairing the
                        // current roof properties with the persisted basics.
                        ContainedProperties = new DescriptiveTrussProfileProperties<DescriptiveRoofTrussProperties>(descriptiveRoofTrussProperties, basics);
                    }
                }
                return ContainedProperties;
            }
        }

        public override string ToString()
        {
            // Returns the localized text for Strings.ID.Roof, which becomes this object's label
            // wherever it is shown as text.
            return Strings.Text(Strings.ID.Roof);
        }
    }
}
