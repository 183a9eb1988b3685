/*
 * Shows one material as a single row: the name, an optional flat check box and five ply cells,
 * each with an icon chosen by that ply's design status. The internal constructor stores the
 * caller's state, then builds every ply cell through EnablePly, which also attaches the shared
 * context menu. SetMenuItemEnableState runs after that, because it reads the icons EnablePly has
 * just set. Clicks, double-clicks, context-menu commands and check-box changes all turn into
 * PlyStateDelegate events carrying this control, the label involved and a ply number. The public
 * methods only recolour the ply cells; icons and menu state change only through the constructor
 * and OverrideDesign.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.MaterialManagement.BusinessEntities;
using Daldaren.EngineeringInterface;

namespace Daldaren.Materials
{
    public partial class PlyStateControl : UserControl
    {
        #region Private Fields

        private InventoryMaterial _material;
        private bool _isFlat;
        /// <summary>
        /// Status per ply, searched by GetDesignStatus; only read while the cells are built in the
        /// constructor.
        /// </summary>
        private PlyStatusPair[] _plyStatusPairs;
        /// <summary>
        /// Only read in the constructor, where false hides the flat column.
        /// </summary>
        private bool _showFlatBox;
        /// <summary>
        /// When true, both report menu items stay enabled even if no ply has a non-zero status
        /// icon.
        /// </summary>
        private bool _overrideDesign;

        #endregion

        #region Public Properties

        internal InventoryMaterial Material
        {
            get { return _material; }
        }

        public bool IsFlat
        {
            get { return _isFlat; }
        }

        public PlyStatusPair[] PlyStatusPairs
        {
            get { return _plyStatusPairs; }
        }

        /// <summary>
        /// Write-only; re-evaluates the menu items at once, so toggling it after construction takes
        /// effect without rebuilding the control.
        /// </summary>
        public bool OverrideDesign
        {
            set
            {
                _overrideDesign = value;
                SetMenuItemEnableState();
            }
        }
        #endregion

        #region Public Events

        /// <summary>
        /// The ply argument is 1 to 5 for ply events; FlatClickEvent passes 0 together with the
        /// material label.
        /// </summary>
        public delegate void PlyStateDelegate(PlyStateControl plyStateControl, Label labelControl, byte ply);
        public event PlyStateDelegate PlyShowReportEvent;
        public event PlyStateDelegate PlyShowSummaryEvent;
        public event PlyStateDelegate PlySingleClickEvent;
        public event PlyStateDelegate PlyDoubleClickEvent;
        public event PlyStateDelegate FlatClickEvent;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default and never calls EnablePly, so the ply cells get no
        /// icons or context menu.
        /// </summary>
        public PlyStateControl()
        {
            InitializeComponent();
        }

        private static void UnsubscribeEventHandlers( PlyStateDelegate plyStateDelegate)
        {
            if (plyStateDelegate == null)
                return;

            foreach (var temp in plyStateDelegate.GetInvocationList())
            {
                var target = temp as PlyStateDelegate;
                if (target != null)
                {
                    plyStateDelegate -= target;
                }
            }
        }

        /// <summary>
        /// The fields are assigned before InitializeComponent and the layout is suspended while the
        /// child controls are adjusted. Setting the check box here fires OnFlatCheckedChanged, but
        /// FlatClickEvent cannot have subscribers yet, so only _isFlat is rewritten.
        /// </summary>
        internal PlyStateControl(ImageList imageListMaterialSelector, InventoryMaterial material, bool isFlat, PlyStatusPair[] plyStatusPairs, PlyFlag selectedPlies, bool showFlatBox, bool overrideDesign)
        {
            _material = material;
            _isFlat = isFlat;
            _plyStatusPairs = plyStatusPairs;
            _showFlatBox = showFlatBox;
            _overrideDesign = overrideDesign;
            InitializeComponent();
            SuspendLayout();

            // One shared image list serves all five cells; each ImageIndex set in EnablePly points
            // into it.
            _labelPlyOne.ImageList = imageListMaterialSelector;
            _labelPlyTwo.ImageList = imageListMaterialSelector;
            _labelPlyThree.ImageList = imageListMaterialSelector;
            _labelPlyFour.ImageList = imageListMaterialSelector;
            _labelPlyFive.ImageList = imageListMaterialSelector;

            _labelMaterial.Text = _material.Name;
            // The tooltip repeats the full name.
            _toolTip.SetToolTip(_labelMaterial, material.Name);
            _checkBoxFlat.Checked = _isFlat;
            if (!_showFlatBox)
            {
                _panelFlat.Visible = false;
                // The name panel grows by the hidden panel's width (148 + 45 = 193) and takes its
                // height (18), filling the gap before the ply cells.
                _panelName.Size = new Size(_panelName.Size.Width + _panelFlat.Size.Width, _panelFlat.Size.Height);
            }
            else
                _checkBoxFlat.Checked = _isFlat;

            // Each bit of the flag picks the enabled state of one cell, e.g. One | Three enables
            // cells 1 and 3 and greys out 2, 4 and 5.
            EnablePly(_labelPlyOne, (selectedPlies & PlyFlag.One) == PlyFlag.One, 1);
            EnablePly(_labelPlyTwo, (selectedPlies & PlyFlag.Two) == PlyFlag.Two, 2);
            EnablePly(_labelPlyThree, (selectedPlies & PlyFlag.Three) == PlyFlag.Three, 3);
            EnablePly(_labelPlyFour, (selectedPlies & PlyFlag.Four) == PlyFlag.Four, 4);
            EnablePly(_labelPlyFive, (selectedPlies & PlyFlag.Five) == PlyFlag.Five, 5);

            // Must follow the five EnablePly calls, since it decides from the ImageIndex values
            // they set.
            SetMenuItemEnableState();
            ResumeLayout();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Linear search that returns the first pair whose Ply matches; a ply with no pair yields
        /// the enum's zero value. Expects _plyStatusPairs to be non-null.
        /// </summary>
        private Lormenix.Design.MaterialDesignStatus GetDesignStatus( byte ply)
        {
            for(int i = 0; i< _plyStatusPairs.Length; i++)
            {
                if (_plyStatusPairs[i].Ply == ply)
                    return _plyStatusPairs[i].Status;
            }
            return default(Lormenix.Design.MaterialDesignStatus);
        }

        /// <summary>
        /// Disabled cells still get the context menu and their status icon; only their colour and
        /// Enabled state differ.
        /// </summary>
        private void EnablePly(Label plyLabel, bool enabled, byte ply)
        {
            plyLabel.ContextMenu = _contextMenu;
            plyLabel.Enabled = enabled;
            plyLabel.BackColor = enabled ? Color.White : DesignSelectionControl.DisabledCell;

            Lormenix.Design.MaterialDesignStatus status = GetDesignStatus(ply);

            // The status value is used directly as the image index, so enum order must match the
            // image list order.
            plyLabel.ImageIndex = (int)status;
        }

        /// <summary>
        /// The two report items are enabled together when the override is on or any cell's icon
        /// index is non-zero. For example, with no status pairs all five indexes are 0, so both
        /// items stay disabled unless OverrideDesign is true.
        /// </summary>
        private void SetMenuItemEnableState()
        {
            bool designEnable = _overrideDesign || _labelPlyOne.ImageIndex != 0 || _labelPlyTwo.ImageIndex != 0 ||
                           _labelPlyThree.ImageIndex != 0 || _labelPlyFour.ImageIndex != 0 ||
                           _labelPlyFive.ImageIndex != 0;

            _menuItemDesignSummary.Enabled = designEnable;
            _menuItemShowReport.Enabled = designEnable;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Assigning Checked raises CheckedChanged only when the value actually changes, in which
        /// case FlatClickEvent fires as if the user had clicked.
        /// </summary>
        public void SetFlatCheckBox(bool isFlat)
        {
            _isFlat = isFlat;
            _checkBoxFlat.Checked = _isFlat;
        }

        /// <summary>
        /// Updates only Enabled and colour, not icons or menu state. Any clicked or selected
        /// highlight is overwritten by white or the disabled colour.
        /// </summary>
        public void SetSelectedPlies(PlyFlag selectedPlies)
        {
            _labelPlyOne.Enabled = (selectedPlies & PlyFlag.One) == PlyFlag.One;
            _labelPlyTwo.Enabled = (selectedPlies & PlyFlag.Two) == PlyFlag.Two;
            _labelPlyThree.Enabled = (selectedPlies & PlyFlag.Three) == PlyFlag.Three;
            _labelPlyFour.Enabled = (selectedPlies & PlyFlag.Four) == PlyFlag.Four;
            _labelPlyFive.Enabled = (selectedPlies & PlyFlag.Five) == PlyFlag.Five;

            _labelPlyOne.BackColor = _labelPlyOne.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
            _labelPlyTwo.BackColor = _labelPlyTwo.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
            _labelPlyThree.BackColor = _labelPlyThree.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
            _labelPlyFour.BackColor = _labelPlyFour.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
            _labelPlyFive.BackColor = _labelPlyFive.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
        }

        /// <summary>
        /// Only recolours; ply values outside 1 to 5 are ignored and no event is raised.
        /// </summary>
        public void PlySingleClick( byte ply)
        {
            switch (ply)
            {
                case 1:
                    _labelPlyOne.BackColor = DesignSelectionControl.ClickedColor;
                    break;
                case 2:
                    _labelPlyTwo.BackColor = DesignSelectionControl.ClickedColor;
                    break;
                case 3:
                    _labelPlyThree.BackColor = DesignSelectionControl.ClickedColor;
                    break;
                case 4:
                    _labelPlyFour.BackColor = DesignSelectionControl.ClickedColor;
                    break;
                case 5:
                    _labelPlyFive.BackColor = DesignSelectionControl.ClickedColor;
                    break;
            }
        }

        /// <summary>
        /// Same as PlySingleClick but with the selected colour.
        /// </summary>
        public void PlyDoubleClick( byte ply)
        {
            switch (ply)
            {
                case 1:
                    _labelPlyOne.BackColor = DesignSelectionControl.SelectedColor;
                    break;
                case 2:
                    _labelPlyTwo.BackColor = DesignSelectionControl.SelectedColor;
                    break;
                case 3:
                    _labelPlyThree.BackColor = DesignSelectionControl.SelectedColor;
                    break;
                case 4:
                    _labelPlyFour.BackColor = DesignSelectionControl.SelectedColor;
                    break;
                case 5:
                    _labelPlyFive.BackColor = DesignSelectionControl.SelectedColor;
                    break;
            }
        }

        /// <summary>
        /// Restores each cell to its resting colour, keeping disabled cells grey.
        /// </summary>
        public void Unselect()
        {
            Unselect(_labelPlyOne);
            Unselect(_labelPlyTwo);
            Unselect(_labelPlyThree);
            Unselect(_labelPlyFour);
            Unselect(_labelPlyFive);
        }

        private void Unselect(Label labelPly)
        {
            labelPly.BackColor = labelPly.Enabled ? Color.White : DesignSelectionControl.DisabledCell;
        }
        #endregion

        #region Private Events

        /// <summary>
        /// Works because EnablePly gives all five cells the same context menu. SourceControl is
        /// whichever cell the menu was opened on, and the casts hold for the three items added to
        /// that menu.
        /// </summary>
        private Label GetSourceLabel(object sender)
        {
            return (Label)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
        }

        /// <summary>
        /// Maps the cell the menu was opened on back to its ply number; a source that is none of
        /// the five cells raises nothing.
        /// </summary>
        private void OnShowDesignSummary(object sender, EventArgs e)
        {
            if (PlyShowSummaryEvent != null)
            {
                Label label = GetSourceLabel(sender);

                if (label == _labelPlyOne)
                    PlyShowSummaryEvent(this, _labelPlyOne, 1);
                else if (label == _labelPlyTwo)
                    PlyShowSummaryEvent(this, _labelPlyTwo, 2);
                else if (label == _labelPlyThree)
                    PlyShowSummaryEvent(this, _labelPlyThree, 3);
                else if (label == _labelPlyFour)
                    PlyShowSummaryEvent(this, _labelPlyFour, 4);
                else if (label == _labelPlyFive)
                    PlyShowSummaryEvent(this, _labelPlyFive, 5);
            }
        }

        private void OnShowReport(object sender, EventArgs e)
        {
            if (PlyShowReportEvent != null)
            {
                Label label = GetSourceLabel(sender);

                if (label == _labelPlyOne)
                    PlyShowReportEvent(this, _labelPlyOne, 1);
                else if (label == _labelPlyTwo)
                    PlyShowReportEvent(this, _labelPlyTwo, 2);
                else if (label == _labelPlyThree)
                    PlyShowReportEvent(this, _labelPlyThree, 3);
                else if (label == _labelPlyFour)
                    PlyShowReportEvent(this, _labelPlyFour, 4);
                else if (label == _labelPlyFive)
                    PlyShowReportEvent(this, _labelPlyFive, 5);
            }
        }

        /// <summary>
        /// Choosing Select Material raises PlyDoubleClickEvent, so subscribers see it exactly as a
        /// double-click on that cell.
        /// </summary>
        private void OnSelectMaterial(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
            {
                Label label = GetSourceLabel(sender);

                if (label == _labelPlyOne)
                    PlyDoubleClickEvent(this, _labelPlyOne, 1);
                else if (label == _labelPlyTwo)
                    PlyDoubleClickEvent(this, _labelPlyTwo, 2);
                else if (label == _labelPlyThree)
                    PlyDoubleClickEvent(this, _labelPlyThree, 3);
                else if (label == _labelPlyFour)
                    PlyDoubleClickEvent(this, _labelPlyFour, 4);
                else if (label == _labelPlyFive)
                    PlyDoubleClickEvent(this, _labelPlyFive, 5);
            }
        }

        /// <summary>
        /// Each cell handler passes its own label and fixed ply number, so subscribers never need
        /// to inspect the sender.
        /// </summary>
        private void OnPlyOneSingleClick(object sender, EventArgs e)
        {
            if (PlySingleClickEvent != null)
                PlySingleClickEvent(this, _labelPlyOne, 1);
        }

        private void OnPlyOneDoubleClick(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
                PlyDoubleClickEvent(this, _labelPlyOne, 1);
        }

        private void OnPlyTwoSingleClick(object sender, EventArgs e)
        {
            if (PlySingleClickEvent != null)
                PlySingleClickEvent(this, _labelPlyTwo, 2);
        }

        private void OnPlyTwoDoubleClick(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
                PlyDoubleClickEvent(this, _labelPlyTwo, 2);
        }

        private void OnPlyThreeSingleClick(object sender, EventArgs e)
        {
            if (PlySingleClickEvent != null)
                PlySingleClickEvent(this, _labelPlyThree, 3);
        }

        private void OnPlyThreeDoubleClick(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
                PlyDoubleClickEvent(this, _labelPlyThree, 3);
        }

        private void OnPlyFourSingleClick(object sender, EventArgs e)
        {
            if (PlySingleClickEvent != null)
                PlySingleClickEvent(this, _labelPlyFour, 4);
        }

        private void OnPlyFourDoubleClick(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
                PlyDoubleClickEvent(this, _labelPlyFour, 4);
        }

        private void OnPlyFiveSingleClick(object sender, EventArgs e)
        {
            if (PlySingleClickEvent != null)
                PlySingleClickEvent(this, _labelPlyFive, 5);
        }

        private void OnPlyFiveDoubleClick(object sender, EventArgs e)
        {
            if (PlyDoubleClickEvent != null)
                PlyDoubleClickEvent(this, _labelPlyFive, 5);
        }

        /// <summary>
        /// _isFlat is updated before the event so subscribers reading IsFlat see the new value.
        /// </summary>
        private void OnFlatCheckedChanged(object sender, EventArgs e)
        {
            _isFlat = _checkBoxFlat.Checked;
            if (FlatClickEvent != null)
                FlatClickEvent(this, _labelMaterial, 0);
        }

        #endregion Private Events

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Called once for each event, then PlyShowReportEvent a second time; the
                // assignments below are what leave the event fields empty.
                UnsubscribeEventHandlers(PlyShowReportEvent);
                UnsubscribeEventHandlers(PlyShowSummaryEvent);
                UnsubscribeEventHandlers(PlySingleClickEvent);
                UnsubscribeEventHandlers(PlyDoubleClickEvent);
                UnsubscribeEventHandlers(FlatClickEvent);
                UnsubscribeEventHandlers(PlyShowReportEvent);
                PlyShowReportEvent = null;
                PlyShowSummaryEvent = null;
                PlySingleClickEvent = null;
                PlyDoubleClickEvent = null;
                FlatClickEvent = null;

                // Runs backwards because disposing a child control removes it from its parent's
                // Controls collection, which would shift later indexes in a forward loop.
                for (int i = Controls.Count - 1; i >= 0; i--)
                {
                    Controls[i].Dispose();
                }
                Controls.Clear();

                // The container holds the tooltip, which was created with it.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
