using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One model fixture template (a box of width, depth and height placed in the model), as
    /// DisplayModelFixtureProperties shows and edits it.
    /// </summary>
    [Serializable]
    public class ModelFixtureProperties : PropertiesBase
    {
        public ModelFixtureProperties()
        {
            InitializeDefaultValues();
        }

        private ModelFixtureProperties(ModelFixtureProperties src) : base(src)
        {
            Name = src.Name;
            SourceFileName = src.SourceFileName;
            IsSystem = src.IsSystem;
            IsLocked = src.IsLocked;
            Category = src.Category;
            AutoInterferenceGroup = src.AutoInterferenceGroup;
            Width = src.Width;
            Depth = src.Depth;
            Height = src.Height;
            AngleRadians = src.AngleRadians;
            BaseZElevation = src.BaseZElevation;
            ElevationMode = src.ElevationMode;
            ColorMode = src.ColorMode;
            CustomColorStyle = src.CustomColorStyle == null ? null : new ColorLineStyle(src.CustomColorStyle);
            IsObstruction = src.IsObstruction;
            ContactSurfaceShape = src.ContactSurfaceShape;
            ContactSurfacesTolWidth = src.ContactSurfacesTolWidth;
            ContactSurfacesTolDepth = src.ContactSurfacesTolDepth;
            ContactSurfacesTolTop = src.ContactSurfacesTolTop;
            ContactSurfacesTolBottom = src.ContactSurfacesTolBottom;
        }

        public string Name { get; set; }
        public string SourceFileName { get; set; }
        public bool IsSystem { get; set; }
        public bool IsLocked { get; set; }
        public ModelFixtureCategory Category { get; set; }
        public AutoInterferenceModelFixtureGroup AutoInterferenceGroup { get; set; }
        public float Width { get; set; }
        public float Depth { get; set; }
        public float Height { get; set; }
        public float AngleRadians { get; set; }
        public float BaseZElevation { get; set; }
        public ModelFixtureElevationMode ElevationMode { get; set; }
        public ModelFixtureColorMode ColorMode { get; set; }
        public ColorLineStyle CustomColorStyle { get; set; }
        public bool IsObstruction { get; set; }
        public ContactSurfaceShape ContactSurfaceShape { get; set; }
        public float ContactSurfacesTolWidth { get; set; }
        public float ContactSurfacesTolDepth { get; set; }
        public float ContactSurfacesTolTop { get; set; }
        public float ContactSurfacesTolBottom { get; set; }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            CustomColorStyle = new ColorLineStyle();
        }

        /// <summary>
        /// A separate copy: the colour style is copied too, so edits to the copy leave the source.
        /// </summary>
        public override object Clone()
        {
            return new ModelFixtureProperties(this);
        }
    }
}
