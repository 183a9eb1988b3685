using System;
using System.Drawing;
using Daldaren.UI;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using LormeNix.DevEx.Structure;

namespace Daldaren.UI.Controls
{
    /// <summary>
    /// Long form of a dockable control.
    /// </summary>
    public partial class QuickInputControl : UserControl
    {
        private readonly Daldaren.UI.MainFrame _mainFrame;
        private readonly Control _containedAccordion;


        /// <summary>
        /// Construction of the <see cref="QuickInputControl"/>.
        /// </summary>
        /// <param name="accordion">Control to be displayed and used.</param>
        /// <param name="mainFrame">Reference to the main application.</param>
        public QuickInputControl(Control accordion, Daldaren.UI.MainFrame mainFrame)
        {
            InitializeComponent();

            _containedAccordion = accordion;
            // The wrapper takes the Name and Text of the control it hosts, so it is identified the
            // same way.
            Name = _containedAccordion.Name;
            Text = _containedAccordion.Text;
            _mainFrame = mainFrame;

            // This must run after _containedAccordion is assigned, because it docks and adds that
            // control.
            InitializeLocalizedResources();


            buttonCustomizeQuickInput.Click += OnCustomizeQuickInput_Click;
        }

        /// <summary>
        /// Set the button image and place the contained control in the main panel.
        /// </summary>
        private void InitializeLocalizedResources()
        {
            buttonCustomizeQuickInput.Image = ImageArchiveCustom.GetCommonImage("ui.HamburgerMenu.ico");

            panelMain.SuspendLayout();
            // The hosted control fills panelMain, which fills the space below the 34-pixel top
            // panel holding the button.
            _containedAccordion.Dock = DockStyle.Fill;
            panelMain.Controls.Add(_containedAccordion);
            panelMain.ResumeLayout();
        }


        /// <summary>
        /// Customize button was clicked.
        /// </summary>
        private void OnCustomizeQuickInput_Click(object sender, EventArgs e)
        {
            // Create the context sensitive menu to display below the hamburge button
            var popupMenu = new LormeNixDevExDXPopupMenu();
            // A new menu is built on every click.
            OnHamburgerMenuShowing(popupMenu);

            // Display the popup menu
            Rectangle buttonBounds = buttonCustomizeQuickInput.Bounds;
            // Bounds is relative to panelTop, which sits at 0,0 in this control, so the
            // bottom-left corner of the button is also a valid point in this control's
            // coordinates.
            Point menuLocation = new Point(buttonBounds.X, buttonBounds.Bottom);
            LormeNixDevExMenuManagerHelper.ShowMenu(popupMenu, LormeNixDevExUserLookAndFeel.Default, this, menuLocation);
        }

        /// <summary>
        /// Setup the context sensitive menu
        /// </summary>
        private void OnHamburgerMenuShowing(LormeNixDevExDXPopupMenu menu)
        {
            // Add a menu item to display and edit the Quick Input
            var editQuickInputMenu = new LormeNixDevExDXMenuItem(Strings.Text(Strings.ID.CmdEditQuickInputs));
            editQuickInputMenu.Image = ImageArchiveCustom.GetCommonImage("general.integratedEngineering.ico");
            editQuickInputMenu.Click += OnEditQuickInput_Click;
            menu.Items.Add(editQuickInputMenu);
        }

        private void OnEditQuickInput_Click(object sender, EventArgs e)
        {
            // The edit itself is left to the main frame's command.
            _mainFrame.StartCommand((int)LocalCommands.CustomizeQuickInput);
        }
    }
}
