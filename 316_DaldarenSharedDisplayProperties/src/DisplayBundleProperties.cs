/*
 * Shows a bundle's BundleProperties in a property grid and writes edits straight back into that
 * contained object. Each Display property turns stored floats into Distance, Mass, StringPicker or
 * string values, and its attributes set the sort order, the category, the localized text, and when
 * it is read-only or hidden. Those read-only and hidden states depend on ViewedAsProperties and on
 * the IsReadOnly check of the panel stacking input mode. The label is held on this wrapper itself,
 * and a new label is taken only if it is absent from BundleList, which the caller must assign for
 * the check to apply. Driver instructions are trimmed and capped at 20 characters, and the banding
 * row count is offered as a picker over the values 1 to 20.
 */
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.SecureLicense;

using LengthUnits = Daldaren.Shared.Units.LengthUnits;
using MassUnits = Daldaren.Shared.Units.MassUnits;

namespace Daldaren.Shared.DisplayProperties
{
    using DisplayProperties = LormeNix.DisplayProperties;

    [System.Serializable]
    [LicensedReadOnlyPropertyAttribute(LicenseCategory.Feat_PanelStacking)]
    public class DisplayBundleProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// The wrapped model that every Display property reads from and writes to. Both
        /// constructors assign it, so the getters assume it is not null.
        /// </summary>
        private BundleProperties containedProperties;
        [Browsable(false)]
        public BundleProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }

        /// <summary>
        /// Labels already in use by other bundles. DisplayBundleLabel checks new labels against
        /// this list, and while it is null any label is accepted.
        /// </summary>
        private List<string> bundleList;
        /// <summary>
        /// Starts as an empty string rather than null, so a new wrapper shows an empty label
        /// instead of a null one.
        /// </summary>
        private string label = string.Empty;

        [Browsable(false)]
        public bool IsReadOnly
        {
            // Read-only when viewed as properties outside the panel stacking input mode.
            get { return ViewedAsProperties && !ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking); }
        }

        /// <summary>
        /// Compares with string equality, so matching is exact and case-sensitive: with bundles
        /// {"B1","B2"}, "B2" returns false while "b2" returns true. A null or empty list always
        /// returns true, and the scan stops at the first match.
        /// </summary>
        public static bool IsBundleLabelUnique(string text, List<string> bundles)
        {
            if (bundles != null)
                foreach (string obj in bundles)
                {
                    if (text == obj) return false;
                }

            return true;
        }

        //////////////////////////////////////


        private int[] bandingRowNumbers = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };

        //////////////////////////////////////


        [DisplayProperties.SortHint(20)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18477)]       // Height
        [DisplayProperties.LocDescription(Strings.ID.STRING18478)]       // This is the distance from the top to the bottom of the bundle.
        public Distance DisplayHeight
        {
            get
            {
                // The 1 ft and 20 ft values go through UnitsFactory so they are in the same
                // internal units as the stored height. A new Distance is built on every read, so
                // changes only come back through the setter.
                return new Distance(ContainedProperties.Height, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet),
                                        UnitsFactory.DefaultInstance.DistanceToInternal(20f, LengthUnits.Feet));
            }
            // Stores only the Distance's Value, already in internal units; this setter does no
            // range check of its own.
            set { ContainedProperties.Height = value.Value; }
        }

        [DisplayProperties.SortHint(30)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18491)]       // Width
        [DisplayProperties.LocDescription(Strings.ID.STRING18492)]       // This is the distance from side to side of the bundle.
        public Distance DisplayWidth
        {
            get
            {
                // Same pattern as height, but the upper value is 53 ft, so width spans far more
                // than height or depth.
                return new Distance(ContainedProperties.Width, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet),
                                        UnitsFactory.DefaultInstance.DistanceToInternal(53f, LengthUnits.Feet));
            }
            set { ContainedProperties.Width = value.Value; }
        }

        [DisplayProperties.SortHint(40)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18479)]       // Depth
        [DisplayProperties.LocDescription(Strings.ID.STRING18480)]       // This is the distance from top of truss to the lowest point on the truss.
        public Distance DisplayDepth
        {
            get
            {
                // Depth uses the same 1 ft and 20 ft pair as height.
                return new Distance(ContainedProperties.Depth, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet),
                                        UnitsFactory.DefaultInstance.DistanceToInternal(20f, LengthUnits.Feet));
            }
            set { ContainedProperties.Depth = value.Value; }
        }

        [DisplayProperties.SortHint(44)]
        [DisplayProperties.DynamicReadOnly("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18481)]       // Total Weight
        [DisplayProperties.LocDescription(Strings.ID.STRING18482)]       // This is the weight of the bundle.
        public Mass DisplayWeight
        {
            // Read-only sum of the base weight and the extra weight. For example, 2000 plus 500
            // internal mass units shows 2500, so editing DisplayAdditionalWeight changes this
            // total. Unlike the other getters, no range values are passed here.
            get { return new Mass(ContainedProperties.Weight + ContainedProperties.AdditionalWeight); }
        }

        [DisplayProperties.SortHint(46)]
        [DisplayProperties.DynamicBrowsable("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18483)]       // Additional Weight
        [DisplayProperties.LocDescription(Strings.ID.STRING18484)]       // This is an additional amount that the bundle weighs, like plywood on top.
        public Mass DisplayAdditionalWeight
        {
            get
            {
                // The 0 lb and 10000 lb values are converted to internal mass units. The zero
                // lower value lets a bundle have no extra weight.
                return new Mass(ContainedProperties.AdditionalWeight, UnitsFactory.DefaultInstance.MassToInternal(0.0f, MassUnits.lb), 
                                                                      UnitsFactory.DefaultInstance.MassToInternal(10000f, MassUnits.lb));
            }
            set { ContainedProperties.AdditionalWeight = value.Value; }
        }

        [DisplayProperties.SortHint(50)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)]  // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18487)]        // Maximum Overhang
        [DisplayProperties.LocDescription(Strings.ID.STRING18488)]        // Maximum amount of any truss in this bundle that overhangs a support on either side.
        public Distance DisplayMaximumOverhang
        {
            get
            {
                // Overhang runs from 0 ft to 100 ft, so zero overhang can be entered, unlike
                // height, width and depth, whose lower value is 1 ft.
                return new Distance(ContainedProperties.MaximumOverhang, UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, LengthUnits.Feet),
                                        UnitsFactory.DefaultInstance.DistanceToInternal(100f, LengthUnits.Feet));
            }
            set { ContainedProperties.MaximumOverhang = value.Value; }
        }

        [DisplayProperties.SortHint(55)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)]  // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18489)]        // Maximum Row Gap
        [DisplayProperties.LocDescription(Strings.ID.STRING18490)]        // Maximum distance between two adjacent chords in horizontal axis.
        public Distance DisplayMaximumRowGap
        {
            get
            {
                // The two values use different units, 1 inch and 10 ft, and each is converted to
                // internal units separately before being passed.
                return new Distance(ContainedProperties.MaximumRowGap, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches),
                                        UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Feet));
            }
            set { ContainedProperties.MaximumRowGap = value.Value; }
        }

        [DisplayProperties.SortHint(75)]
        [DisplayProperties.DynamicBrowsable("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.DISPLAY_BUNDLE_LABEL)]       // Bundle Label
        [DisplayProperties.LocDescription(Strings.ID.DISPLAY_BUNDLE_LABEL_DESC)]  // This is the label of the bundle
        public string DisplayBundleLabel
        {
            get { return Label; }
            // A duplicate label is dropped without any error, so the old label stays. If
            // BundleList also holds this bundle's own label, re-entering that same label is
            // dropped too, which leaves it unchanged.
            set { if (IsBundleLabelUnique(value, BundleList))Label = value; }
        }

        //////////////////////////////////////

        [Browsable(false)]
        public List<string> BundleList
        {
            get { return bundleList; }
            set { bundleList = value; }
        }

        [Browsable(false)]
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        //////////////////////////////////////

        [DisplayProperties.SortHint(80)]
        [DisplayProperties.DynamicBrowsable("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18468, 10)] // Settings Properties
        [DisplayProperties.LocDisplayName(Strings.ID.DRIVER_INSTRUCTIONS)]       // Driver Instructions
        [DisplayProperties.LocDescription(Strings.ID.DRIVER_INSTRUCTIONS_DESC)]  // Custom instructions to the driver of the truck.  Printed on the packing list.
        public string DisplayDriverInstructions
        {
            get { return ContainedProperties.DriverInstructions; }
            set
            {
                // Trim runs before the length check, so "  Call ahead  " is stored as "Call ahead"
                // and outer spaces never count toward the limit. The value must not be null, since
                // Trim is called on it.
                string driverInstructions = value.Trim();
                // The limit applies after trimming: 20 characters are stored, while 21 throws and
                // keeps the previous instructions.
                if (driverInstructions.Length <= 20) ContainedProperties.DriverInstructions = driverInstructions;
                else
                {
                    // The limit 20 is written into the localized message, so it must be kept equal
                    // to the check above.
                    string message = string.Format(Strings.Text(Strings.ID.MAX_LENGTH_EXCEEDED_MSG), 20);
                    throw new System.Exception(message);
                }
            }
        }

        [DisplayProperties.SortHint(20)]
        [DisplayProperties.DynamicReadOnly("IsReadOnly")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18547, 15)]    // Banding Properties
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18553)]	// Number of Banding Rows
        [DisplayProperties.LocDescription(Strings.ID.STRING18554)]	// The number of rows that will include banding in forming the bundle.
        public StringPicker DisplayNumBandingRows
        {
            // Index equals stored count minus one only because bandingRowNumbers holds 1 to 20 in
            // order. A stored count of 5 selects index 4, whose entry is 5, while a stored count
            // outside 1..20 gives an index outside the array.
            get { return new StringPicker(bandingRowNumbers, ContainedProperties.NumBandingRows - 1); }  // Adjusted down by one so that the user selects between 0-19 but the backing property stores the value between 1-20.
            // No +1 is applied here, unlike the -1 in the getter, so the round trip relies on
            // CurrentData giving the selected entry of bandingRowNumbers.
            set { ContainedProperties.NumBandingRows = (int)value.CurrentData; }
        }

        //////////////////////////////////////


        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Name and type name return the same localized text.
            get { return Strings.Text(Strings.ID.BUNDLE_PROPERTIES_NAME); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.BUNDLE_PROPERTIES_NAME); }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the contained BundleProperties itself, so changes made through the returned
            // object appear in these display properties.
            return (PropertiesBase)ContainedProperties;
        }

        //////////////////////////////////////

        public DisplayBundleProperties()
        {
            // Creates a new BundleProperties so every Display getter has an object to read.
            ContainedProperties = new BundleProperties();
        }

        public DisplayBundleProperties(BundleProperties p)
        {
            // Wraps a new BundleProperties built from p, not p itself.
            ContainedProperties = new BundleProperties(p);
        }

        /// <summary>
        /// Reports both standard and panel stacking input modes as one combined flag value.
        /// </summary>
        public override InputMode SupportedInputModes { get { return InputMode.Standard | StructureInputMode.Panel_Stacking; } }
    }
}
