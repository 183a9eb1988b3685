using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's view settings (see ProgramSettings.ViewProperties): whether the property grid
    /// shows a material's own properties.
    /// </summary>
    [Serializable]
    public class ViewProperties : PropertiesBase
    {
        public bool DisplayIndividualMaterialProperties { get; set; }

        /// <summary>
        /// Whether the detail picker shows the details' names under their pictures (part 318).
        /// </summary>
        public bool DoShowNamesOnDetailDialog { get; set; }

        /// <summary>
        /// Whether members are drawn in plan as their ply center lines (read by part 080).
        /// </summary>
        public bool DrawMemberAsLine { get; set; }

        /// <summary>
        /// Whether point input offers the X-Y offset by default (read by part 190).
        /// </summary>
        public bool OffsetXYDefault { get; set; }

        /// <summary>
        /// Where dialogs open (read by the output plug-ins and the main frame).
        /// </summary>
        public Daldaren.Shared.DisplayProperties.DialogDisplaySetting DialogDisplaySetting { get; set; }

        /// <summary>
        /// The hover-over text of a designed wall lintel (header) in elevation, its tokens (%Name%,
        /// the hover tokens) replaced by the design's values (read by part 204's header).
        /// </summary>
        public string WallLintelHoverOverTemplate { get; set; }

        /// <summary>
        /// Whether a designed member that has analysis issues shows the issue icon in plan (read by
        /// part 204's header).
        /// </summary>
        public bool DrawAnalysisIssueIcon { get; set; }

        public override void InitializeDefaultValues()
        {
            DisplayIndividualMaterialProperties = false;
            DrawMemberAsLine = false;
            WallLintelHoverOverTemplate = "Deflection (dead load): %DeadLoadDeflection%";
            DrawAnalysisIssueIcon = true;
        }
    }
}
