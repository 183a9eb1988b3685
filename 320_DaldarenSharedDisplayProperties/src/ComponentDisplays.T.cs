using System;
using System.ComponentModel;
using Daldaren.Commonwall.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A subassembly's settings in the grid (part 204's subassembly), edited on a copy: where it
    /// stands along the wall and how it is justified there are shown as the wall's elevation reads
    /// them (through the wall's elevation transformer, mirrored for a wall that starts at its
    /// right end) and stored back in the wall's own frame; without a wall they are shown as
    /// stored.
    /// </summary>
    [Serializable]
    public class DisplaySubassemblyProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly SubassemblyProperties properties;

        [NonSerialized]
        private readonly ElevViewTransformer transformer;

        public DisplaySubassemblyProperties(SubassemblyProperties properties, ElevViewTransformer transformer)
        {
            this.properties = properties == null ? new SubassemblyProperties() : new SubassemblyProperties(properties);
            this.transformer = transformer;
        }

        public float ReferenceLocation
        {
            get { return transformer == null ? properties.ReferenceLocation : transformer.Move(properties.ReferenceLocation); }
            set { properties.ReferenceLocation = transformer == null ? value : transformer.Reverse(value); }
        }

        public ComponentJustification Justification
        {
            get { return transformer == null ? properties.Justification : transformer.Move(properties.Justification); }
            set { properties.Justification = transformer == null ? value : transformer.Reverse(value); }
        }

        public string Label
        {
            get { return properties.Label; }
            set { properties.Label = value; }
        }

        public bool StartsOnPrimary
        {
            get { return properties.StartsOnPrimary; }
            set { properties.StartsOnPrimary = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Subassembly Properties";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => DisplayPropertyName;
    }

    /// <summary>
    /// A level's settings for sheet zones drawn in by hand (part 204's shear panels take their
    /// zone's settings from them): the sheet zone settings a new zone starts from.
    /// </summary>
    [Serializable]
    public class DisplayInputSheetZoneProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private SheetZoneProperties sheetZoneProps;

        public DisplayInputSheetZoneProperties()
            : this(new SheetZoneProperties())
        {
        }

        public DisplayInputSheetZoneProperties(SheetZoneProperties sheetZoneProps)
        {
            this.sheetZoneProps = sheetZoneProps ?? new SheetZoneProperties();
        }

        [Browsable(false)]
        public SheetZoneProperties SheetZoneProps
        {
            get { return sheetZoneProps; }
            set { sheetZoneProps = value ?? new SheetZoneProperties(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Input Sheet Zone Properties";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => DisplayPropertyName;
    }

    /// <summary>
    /// How far a job's model is simplified while it is worked on: whether walls fabricate their
    /// sheets (on unless turned off).
    /// </summary>
    [Serializable]
    public class ModelSimplificationProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public ModelSimplificationProperties()
        {
            InitializeDefaultValues();
        }

        public ModelSimplificationProperties(ModelSimplificationProperties source)
        {
            InitializeDefaultValues();
            if (source != null)
            {
                FabricateWallSheets = source.FabricateWallSheets;
            }
        }

        public bool FabricateWallSheets { get; set; }

        public override void InitializeDefaultValues()
        {
            FabricateWallSheets = true;
        }
    }

    /// <summary>
    /// A job's model simplification settings in the grid (part 204's sheet zones read whether to
    /// fabricate their sheets from them).
    /// </summary>
    [Serializable]
    public class DisplayModelSimplificationProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayModelSimplificationProperties()
            : this(new ModelSimplificationProperties())
        {
        }

        public DisplayModelSimplificationProperties(ModelSimplificationProperties properties)
        {
            Properties = properties ?? new ModelSimplificationProperties();
        }

        [Browsable(false)]
        public ModelSimplificationProperties Properties { get; }

        public bool FabricateWallSheets
        {
            get { return Properties.FabricateWallSheets; }
            set { Properties.FabricateWallSheets = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Model Simplification Properties";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => DisplayPropertyName;
    }
}
