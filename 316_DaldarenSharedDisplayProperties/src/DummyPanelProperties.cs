/*
 * Holds a dummy panel's name, sizes and auto-add flag as plain fields, plus a display wrapper that
 * shows them in a property grid. DummyPanelProperties fills defaults on construction, copies field
 * by field in its copy constructor, and moves serialized data through SerializeHelper. The wrapper
 * turns the stored floats into Distance and YesNo values, each with its own unit range, and writes
 * edits straight back. CreateCompositeDisplayProperty wraps the same instance, so grid edits
 * change it, while the wrapper's copy constructor wraps a separate copy.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.SecureLicense;
using Daldaren.Serialization;

using Daldaren.Shared;

using LengthUnits = Daldaren.Shared.Units.LengthUnits;

namespace Daldaren.Shared.DisplayProperties
{
    using DisplayProperties = LormeNix.DisplayProperties;

    [Serializable]
    public class DummyPanelProperties : PropertiesBase, IPersist, ISerializable
    {
        private string name;
        /// <summary>
        /// Sizes are kept in internal units from UnitsFactory, so raw assignments must convert from
        /// feet or inches first.
        /// </summary>
        private float width, thickness, depth;
        private bool autoAdd;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public bool AutoAdd
        {
            get { return autoAdd; }
            set { autoAdd = value; }
        }

        public DummyPanelProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copies every field one by one, so later edits to either object do not affect the other.
        /// A new field must be added here as well as in InitializeDefaultValues. No defaults are
        /// set here, and src must not be null.
        /// </summary>
        public DummyPanelProperties(DummyPanelProperties src)
        {
            Name = src.Name;
            Width = src.Width;
            Thickness = src.Thickness;
            Depth = src.Depth;
            autoAdd = src.AutoAdd;
        }

        /// <summary>
        /// Wraps this instance itself rather than a copy, so grid edits through the wrapper change
        /// this object. The wrapper's default constructor first creates its own
        /// DummyPanelProperties, which is then replaced.
        /// </summary>
        public DisplayDummyPanelProperties CreateCompositeDisplayProperty()
        {
            DisplayDummyPanelProperties displayProperties = new DisplayDummyPanelProperties();
            displayProperties.ContainedProperties = this;
            return displayProperties;
        }

        /// <summary>
        /// Sets defaults of 4 ft width, 4 in thickness and a depth of 80102 in the TenThousanthInch
        /// unit, each converted to internal units, plus a localized name and auto-add off.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Name = Strings.Text(Strings.ID.STRING18534);
            Width = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Feet);
            Thickness = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Inches);
            Depth = UnitsFactory.DefaultInstance.DistanceToInternal(80102, LengthUnits.TenThousanthInch);
            AutoAdd = false;
        }

        #region ISerializable Members
        /// <summary>
        /// The serializer calls this private constructor when reading. SerializeHelper.DataIn fills
        /// the fields, and InitializeDefaultValues is not called.
        /// </summary>
        private DummyPanelProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Called when writing serialized data. SerializeHelper.DataOut is the counterpart of
        /// DataIn in the private constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }

    [Serializable]
    [LicensedReadOnlyPropertyAttribute(LicenseCategory.Feat_PanelStacking)]
    public class DisplayDummyPanelProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// The wrapped model. The default constructor sets it, and CreateCompositeDisplayProperty
        /// replaces it with the calling instance.
        /// </summary>
        private DummyPanelProperties containedProperties;
        [Browsable(false)]
        public DummyPanelProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }

        [DisplayProperties.SortHint(10)]
        [DisplayProperties.DynamicBrowsable("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18533, 40)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18537)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18538)] // "A name for the dummy panel."
        public string DisplayName
        {
            get { return ContainedProperties.Name; }
            set
            {
                // Trims before the length check, so outer spaces neither count toward the limit
                // nor get stored. A null value throws from Trim.
                string name = value.Trim();
                if (name.Length <= 20) ContainedProperties.Name = name;
                else
                {
                    // A name longer than 20 characters after trimming, such as 21, throws this
                    // message filled with 20 and keeps the old name.
                    string message = string.Format(Strings.Text(Strings.ID.MAX_LENGTH_EXCEEDED_MSG), 20);
                    throw new System.Exception(message);
                }
            }
        }

        /// <summary>
        /// Unlike DisplayName, this property and the ones below carry no DynamicBrowsable
        /// attribute.
        /// </summary>
        [DisplayProperties.SortHint(20)]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18533, 40)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18539)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18540)] // "The thickness (parallel to the plane of truss) of the dummy panel."
        public Distance DisplayThickness
        {
            // The lower value, Units.TolSixteenthInchToInternal, is already in internal units,
            // while the 3 ft upper value is converted.
            get { return new Distance(ContainedProperties.Thickness, Units.TolSixteenthInchToInternal,
                                                                      UnitsFactory.DefaultInstance.DistanceToInternal(3, LengthUnits.Feet)); }
            set { ContainedProperties.Thickness = value.Value; }
        }

        [DisplayProperties.SortHint(30)]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18533, 40)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18543)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18544)] // "The width (parallel to the plane of truss) of the dummy panel."
        public Distance DisplayWidth
        {
            // Width uses Units.TolThreeHalfInchToInternal as the lower value and 50 ft as the
            // upper one.
            get { return new Distance(ContainedProperties.Width, Units.TolThreeHalfInchToInternal,
                                                                  UnitsFactory.DefaultInstance.DistanceToInternal(50, LengthUnits.Feet)); }
            set { ContainedProperties.Width = value.Value; }
        }

        [DisplayProperties.SortHint(40)]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18533, 40)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18541)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18542)] // "The depth (perpendicular to the plane of truss) of the dummy panel."
        public Distance DisplayDepth
        {
            // Depth runs from 1 ft to 40 ft, both converted to internal units.
            get { return new Distance(ContainedProperties.Depth, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet),
                                                                  UnitsFactory.DefaultInstance.DistanceToInternal(40, LengthUnits.Feet)); }
            set { ContainedProperties.Depth = value.Value; }
        }

        [DisplayProperties.SortHint(50)]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18533, 40)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18545)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18546)] // "Automatically add this dummy panel to each truss that is added to the bundle."
        public YesNo DisplayAutoAdd
        {
            // Wraps the bool in a YesNo for the grid, and the setter casts it back to bool.
            get { return new YesNo(ContainedProperties.AutoAdd); }
            set { ContainedProperties.AutoAdd = (bool)value; }
        }

        //////////////////////////////////////

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Name and type name return the same localized text.
            get { return Strings.Text(Strings.ID.STRING18536); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.STRING18536); }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the contained object itself, not a copy.
            return (PropertiesBase)ContainedProperties;
        }

        //////////////////////////////////////

        public DisplayDummyPanelProperties()
        {
            ContainedProperties = new DummyPanelProperties();
        }

        public DisplayDummyPanelProperties(DummyPanelProperties p)
        {
            // Wraps a field-by-field copy of p, so edits here do not reach p, unlike
            // CreateCompositeDisplayProperty, which wraps the original.
            ContainedProperties = new DummyPanelProperties(p);
        }

        public override InputMode SupportedInputModes { get { return InputMode.Standard | StructureInputMode.Panel_Stacking; } }
    }
}
