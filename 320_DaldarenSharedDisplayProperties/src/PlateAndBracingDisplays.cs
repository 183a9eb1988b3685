using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A row of plates' settings as the property grid shows them (part 204's TopPlates and
    /// BottomPlates, and the wall's plan checker view): the plate settings, the wall they belong
    /// to, the plates' header settings with the supports the wall lets it show, and whether the
    /// grid conceals them (a stacked wall's).
    /// </summary>
    [Serializable]
    public abstract class DisplayPlatePropertiesBase : DisplayPropertiesBase
    {
        private readonly string displayName;

        protected DisplayPlatePropertiesBase(PlateProperties properties, DisplayWoodWallProperties wallProperties,
            bool displayStartSupportProperties, bool displayEndSupportProperties, string displayName)
        {
            ContainedProperties = properties;
            WallProperties = wallProperties;
            this.displayName = displayName;
            DispPlateHeaderProps = new DisplayHeaderProperties(HeaderProperties.NewInstance(properties?.WallHeaderProperties), null,
                BrowsableWallHeaderProps, displayStartSupportProperties, displayEndSupportProperties);
        }

        [Browsable(false)]
        public PlateProperties ContainedProperties { get; }

        /// <summary>The wall the plates belong to (null for settings outside a wall).</summary>
        [Browsable(false)]
        public DisplayWoodWallProperties WallProperties { get; }

        /// <summary>The plates' header settings as the grid edits them.</summary>
        [Browsable(false)]
        public DisplayHeaderProperties DispPlateHeaderProps { get; }

        /// <summary>True when the plates make a header (they have header plates), so its settings show.</summary>
        [Browsable(false)]
        public bool BrowsableWallHeaderProps => ContainedProperties != null && ContainedProperties.HeaderPlateCount > 0;

        /// <summary>True when the grid shows none of the settings (the wall conceals its settings).</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => displayName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>The top plates' settings in the grid.</summary>
    [Serializable]
    public class DisplayTopPlateProperties : DisplayPlatePropertiesBase
    {
        /// <summary>The settings of a wall's top plates, with the header supports the wall lets it show.</summary>
        public DisplayTopPlateProperties(TopPlateProperties properties, DisplayWoodWallProperties wallProperties,
            bool displayStartSupportProperties, bool displayEndSupportProperties)
            : base(properties, wallProperties, displayStartSupportProperties, displayEndSupportProperties, null)
        {
        }

        /// <summary>The settings under another name (the plan checker's), with both supports shown.</summary>
        public DisplayTopPlateProperties(TopPlateProperties properties, DisplayWoodWallProperties wallProperties, Strings.ID name)
            : base(properties, wallProperties, true, true, Strings.Text(name))
        {
        }
    }

    /// <summary>The bottom plates' settings in the grid.</summary>
    [Serializable]
    public class DisplayBottomPlateProperties : DisplayPlatePropertiesBase
    {
        /// <summary>The settings of a wall's bottom plates, with both header supports shown.</summary>
        public DisplayBottomPlateProperties(BottomPlateProperties properties, DisplayWoodWallProperties wallProperties)
            : base(properties, wallProperties, true, true, null)
        {
        }

        /// <summary>The settings under another name (the plan checker's).</summary>
        public DisplayBottomPlateProperties(BottomPlateProperties properties, DisplayWoodWallProperties wallProperties, Strings.ID name)
            : base(properties, wallProperties, true, true, Strings.Text(name))
        {
        }
    }

    /// <summary>
    /// A strip brace's settings in the grid (part 204's StripBracingComponent), with what the
    /// brace works out: its horizontal length, the reduction for its height and its shear
    /// resistance; the stud ties placed with it are added as composite views.
    /// </summary>
    [Serializable]
    public class DisplayStripBracingProperties : CompositeDisplayProperties
    {
        public DisplayStripBracingProperties(StripBracingProperties properties, Daldaren.ServiceInterfaces.IJob job)
        {
            Properties = properties;
            Job = job;
        }

        [Browsable(false)]
        public StripBracingProperties Properties { get; }

        /// <summary>The job the brace is in, whose settings the grid reads.</summary>
        [Browsable(false)]
        public Daldaren.ServiceInterfaces.IJob Job { get; }

        /// <summary>True when the brace's settings may not be edited here.</summary>
        [Browsable(false)]
        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        [Browsable(false)]
        public float BraceHorizontalLength { get; set; }

        [Browsable(false)]
        public float HeightReductoniFactor { get; set; }

        [Browsable(false)]
        public float ShearResistance { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName => Properties?.Label ?? DisplayPropertyTypeName;

        /// <summary>
        /// Joins the views added to the brace's grid (its stud ties) to it: their changes are
        /// handed on as the brace's, they take the brace's facility and its read-only state, and
        /// the grid sorts their categories.
        /// </summary>
        public void SetupCompositeProperties()
        {
            foreach (LormeNix.DisplayProperties.IDisplayProperties composite in CompositeProperties)
            {
                RegisterDelegates(composite as LormeNix.DisplayProperties.IDisplayPropertiesBase);
                if (composite is LormeNix.DisplayProperties.DisplayPropertiesBase display)
                {
                    display.RecursivelySetFacilityAccessor(FacilityAccessor);
                    if (ReadOnly)
                        display.ReadOnly = true;
                }
            }
            ForceSortCompositeProperties = true;
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
