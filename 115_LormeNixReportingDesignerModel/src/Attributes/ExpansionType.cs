using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Current mode of the designer
    /// </summary>
    public enum ExpansionType
    {
        /// <summary>
        /// Designer is viewing controls in design mode
        /// </summary>
        Design,
        /// <summary>
        /// Designer is viewing the controls in live preview mode
        /// </summary>
        LivePreview,
        /// <summary>
        /// Designer is comparing a live preview to design controls
        /// </summary>
        Comparison,
        /// <summary>
        /// Designer is painting formatting from one control to another
        /// </summary>
        FormatPainter
    }

}
