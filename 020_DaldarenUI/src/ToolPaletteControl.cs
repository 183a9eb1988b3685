/*
 * Sets up a palette panel that lays its items out vertically, scrolls and shows tooltips. It uses
 * the localized tool palette string as both its name and its text.
 */
using DevComponents.DotNetBar;
using Daldaren.LocalizedStrings;
using Daldaren.SuiteHelpers;
using System.Windows.Forms;
namespace Daldaren.UI
{
    public class ToolPaletteControl : ItemPanel
    {
        public ToolPaletteControl(MainFrame parent)
            :
            base()
        {
            InitializeControl();
        }

        /// <summary>
        /// Initializes the user interface controls.
        /// </summary>
        private void InitializeControl()
        {
            // Layout is suspended while the properties are set, so the panel is laid out once, at
            // the final ResumeLayout(true), instead of after each change.
            this.SuspendLayout();

            // backgroundStyle. Class
            BackgroundStyle.Class = "ItemPanel";
            // backgroundStyle.CornerType
            BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ContainerControlProcessDialogKey = true;
            LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.Name = Strings.Text(Strings.ID.Main_Tool_Palette);
            this.Text = Strings.Text(Strings.ID.Main_Tool_Palette); // more detailed tool-tip
            // Items stay in one column and are not wrapped, and AutoScroll lets the panel scroll
            // when they overflow.
            MultiLine = false;
            AutoScroll = true;
            ResizeRedraw = true;
            ShowToolTips = true;

            this.Update();
            this.ResumeLayout(true);
        }
    }
}
