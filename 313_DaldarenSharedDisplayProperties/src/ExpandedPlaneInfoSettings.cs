namespace Daldaren.Shared.DisplayProperties
{
    using System;

    /// <summary>
    /// The plane label's expanded information: whether plane notes are made, what they hold
    /// (the plan label, material, spacing, pitch) and their font.
    /// </summary>
    [Serializable]
    public class ExpandedPlaneInfoSettings
    {
        public ExpandedPlaneInfoSettings()
        {
            Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.General);
        }

        public ExpandedPlaneInfoSettings(ExpandedPlaneInfoSettings source)
        {
            CreatePlaneNotes = source.CreatePlaneNotes;
            IncludePlanLabel = source.IncludePlanLabel;
            IncludeMaterial = source.IncludeMaterial;
            IncludeSpacing = source.IncludeSpacing;
            IncludeRoofPitch = source.IncludeRoofPitch;
            Font = source.Font == null ? null : new OptiFont(source.Font);
        }

        public bool CreatePlaneNotes { get; set; }

        public bool IncludePlanLabel { get; set; }

        public bool IncludeMaterial { get; set; }

        public bool IncludeSpacing { get; set; }

        public bool IncludeRoofPitch { get; set; }

        public OptiFont Font { get; set; }
    }
}
