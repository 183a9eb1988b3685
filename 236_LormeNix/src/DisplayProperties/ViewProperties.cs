using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's view settings (see ProgramSettings.ViewProperties): whether the property grid
    /// shows a material's own properties.
    /// </summary>
    [Serializable]
    public partial class ViewProperties : PropertiesBase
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
        /// The text shown when hovering over a wall brace and a wall lintel (part 204), with the
        /// hover tokens (%Name%) that the brace's shear resistance and the lintel's dead load
        /// deflection replace.
        /// </summary>
        public string WallBraceHoverOverTemplate { get; set; }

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
            WallBraceHoverOverTemplate = "Shear Resistance: %ShearRes%";
            WallLintelHoverOverTemplate = "Dead Load Deflection: %DeadLoadDeflection%";
            DrawAnalysisIssueIcon = true;
        }
    }
}
