using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.UI;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI.Controls
{
    /// <summary>
    /// Long form of a dockable control.
    /// </summary>
    public class MemberProfile : ToolWindowBase
    {
        /// <summary>
        /// 2D drawing component used primarily to display the device exploded view.
        /// </summary>
        private BufferDraw2D drawArea;
        /// <summary>
        /// Text area used to display information about the Device just selected.
        /// </summary>
        private TextBox textArea;
        /// <summary>
        /// The splitter holds drawArea and textArea. It is hidden whenever there is no information,
        /// and drawArea then sits directly in this control.
        /// </summary>
        private BladeSplitter bladeSplit;
        /// <summary>
        /// Geometry to display in the preview area.
        /// </summary>
        private PrimitiveBuffer primitives;
        /// <summary>
        /// Information to display in the information area.
        /// </summary>
        private string information;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These are taken from the last non-reset update. Mouse clicks read them to decide whether
        /// and how to forward selections.
        /// </summary>
        private ToolWindowFlags currentDisplayOptions;
        private ViewType currentDisplayType;

        /// <summary>
        /// Primitives to display in the drawing area.
        /// Sets a link to the preview area.
        /// </summary>
        public PrimitiveBuffer Primitives
        {
            set
            {
                primitives = value;
                // The same buffer goes to the drawing area. Null is passed on a Reset.
                drawArea.DrawingPrimitives = primitives;
            }
            get { return primitives; }
        }

        /// <summary>
        /// True if there are primitives to draw.
        /// </summary>
        public bool HasPrimitives
        {
            // A null or empty buffer counts as nothing to draw, and clicks are then ignored.
            get { return primitives != null && primitives.Count > 0; }
        }

        /// <summary>
        /// Information to display in the information area.
        /// </summary>
        public string Information
        {
            set
            {
                information = value;
                // Null or empty information clears the text and hides the text area.
                if (HasInformation)
                {
                    // Each '\n'-separated piece becomes one line.
                    textArea.Lines = information.Split(new char[] { '\n' });
                    ToggleTextAreaDisplay(true);
                }
                else
                {
                    textArea.Text = string.Empty;
                    ToggleTextAreaDisplay(false);
                }
            }
            get { return information; }
        }

        /// <summary>
        /// True if there is information to display.
        /// </summary>
        public bool HasInformation
        {
            get { return information != null && information.Length > 0; }
        }

        /// <summary>
        /// Type of this window.  This must match what is put in the
        /// Options.xml file and is a way to identify this tool window.
        /// </summary>
        public override ToolWindowTypes WindowType
        {
            get { return ToolWindowTypes.Profile; }
        }

        /// <summary>
        /// The actual window name as it shows up on top of the window.
        /// </summary>
        public override string WindowName
        {
            get { return Strings.Text(Strings.ID.TxtMemeberProfile); }
        }

        /// <summary>
        /// Called when something changes to the active view or file or
        /// view visibility changes and any tool windows showing 2D may
        /// need to be updated.
        /// </summary>    
        public override bool ToolWindowChange(ToolWindowUpdate windowUpdate)
        {
            bool handled = false;
            // This handles updates addressed to this window and broadcast sync updates, returning
            // true for both. Any other update returns false untouched.
            if (WindowType == windowUpdate.WindowType || windowUpdate.WindowType == ToolWindowTypes.SyncViewWindows)
            {
                // A Reset clears the content but keeps the previous display options, view type,
                // highlights and zoom.
                if ((windowUpdate.DisplayFlags & ToolWindowFlags.Reset) == ToolWindowFlags.Reset)
                {
                    Primitives = null;
                    Information = null;
                }
                else
                {
                    Primitives = windowUpdate.DisplayPrimitives;
                    Information = windowUpdate.DisplayInformation;

                    currentDisplayOptions = windowUpdate.DisplayFlags;
                    currentDisplayType = windowUpdate.ViewType;
                    // Highlights and masking are cleared on every update and are restored only for
                    // sync updates.
                    drawArea.HighlightPrimitiveIDs = null;
                    drawArea.SecondaryHighlightPrimitiveIDs = null;
                    drawArea.VisibilityMaskEnable = false;

                    if (windowUpdate.WindowType == ToolWindowTypes.SyncViewWindows)
                    {
                        Mask visibilityMask;
                        // The mask comes from the design view of the same job. If no such view
                        // exists, masking is disabled and the mask is a fresh Mask.
                        drawArea.VisibilityMaskEnable = GetActiveJobVisibiltyMask(ViewType.Design, out visibilityMask);
                        drawArea.VisibilityMask = visibilityMask;
                        drawArea.HighlightPrimitiveIDs = new System.Guid[] { MainForm.ActiveViewRouter.ViewedEntityID };
                        drawArea.SecondaryHighlightPrimitiveIDs = ((IViewRouterEx)MainForm.ActiveViewRouter).AlternateEntityIDs;
                    }

                    // BestFit takes precedence over ZoomRect. With neither set, the current view
                    // is kept.
                    if ((windowUpdate.DisplayFlags & ToolWindowFlags.BestFit) == ToolWindowFlags.BestFit)
                    {
                        drawArea.BestFitView();
                    }
                    else
                    {
                        if (!windowUpdate.ZoomRect.IsEmpty)
                        {
                            // IsBestFitted is cleared before fitting to the rectangle.
                            drawArea.IsBestFitted = false;
                            drawArea.BestFitView(windowUpdate.ZoomRect);
                        }
                    }
                }
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// This returns the mask of the first child view on the active job with the given view
        /// type. It returns false with a new Mask when there is no active router or no match.
        /// </summary>
        private bool GetActiveJobVisibiltyMask(ViewType viewType, out Mask visibilityMask)
        {
            bool rdval = false;
            visibilityMask = new Mask();
            IViewRouter activeRouter = MainForm.ActiveViewRouter;
            if (activeRouter != null)
            {
                foreach (BaseView view in MainForm.ChildViews)
                {
                    if (activeRouter.HasSameUnderlyingJob(view.ViewRouter) && view.ViewType == viewType)
                    {
                        visibilityMask = view.ViewRouter.VisibiltyMask;
                        rdval = true;
                        break;
                    }
                }
            }
            return rdval;
        }


        /// <summary>
        /// Construction of the <see cref="MemberProfile"/>.
        /// </summary>
        /// <param name="mainForm">Reference to the main application.</param>
        public MemberProfile(Daldaren.UI.MainFrame mainForm)
            : base(mainForm)
        {
            InitializeComponent();

            Size = new System.Drawing.Size(250, 200);
            drawArea = new BufferDraw2D();
            drawArea.Dock = DockStyle.Fill;
            // Both left and middle buttons navigate. A left click is also turned into a selection
            // in DrawArea_MouseClick.
            drawArea.MouseNavigationButton = MouseButtons.Left | MouseButtons.Middle;
            drawArea.HighlightAnimate = true;
            // A double-click goes through the same handler, and Clicks > 1 then adds DbClick.
            drawArea.MouseDoubleClick += new MouseEventHandler(DrawAreaMouseDoubleClick);
            drawArea.MouseClick += new MouseEventHandler(DrawArea_MouseClick);

            textArea = new TextBox();
            textArea.Multiline = true;
            textArea.ReadOnly = true;
            textArea.ScrollBars = ScrollBars.Vertical;
            textArea.BackColor = Color.White;
            textArea.Dock = DockStyle.Fill;

            bladeSplit = new BladeSplitter();
            bladeSplit.BladeSplitAlignment = BladeSplitter.SplitType.Horizontal;
            bladeSplit.BladeSplitValue = 0.8f;
            bladeSplit.Dock = DockStyle.Fill;
            bladeSplit.SplitControlPrimary = drawArea;
            bladeSplit.SplitControlSecondary = textArea;
            Controls.Add(bladeSplit);

            // The window starts without the text area, so drawArea is placed directly in this
            // control.
            ToggleTextAreaDisplay(false);
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Toggle display of the Information Area dependent upon <paramref name="enableTextArea"/>.
        /// </summary>
        /// <param name="enableTextArea">True will display the information area, false will hide it.</param>
        private void ToggleTextAreaDisplay(bool enableTextArea)
        {
            // drawArea is either inside the splitter or a direct child of this control, never
            // both. Dock is reset to Fill when it moves back.
            SuspendLayout();
            bladeSplit.Visible = enableTextArea;
            if (bladeSplit.Visible)
			{
				bladeSplit.SplitControlPrimary = drawArea;
				if (Controls.Contains(drawArea))
				{
					Controls.Remove(drawArea);
				}
			}
			else
			{
				bladeSplit.SplitControlPrimary = null;
				drawArea.Dock = DockStyle.Fill;
				if (!Controls.Contains(drawArea))
				{
					Controls.Add(drawArea);
				}
			}
			ResumeLayout();
        }

        /// <summary>
        /// Get the current view aperture used to select things.
        /// </summary>
        /// <returns>The aperture or 0.0 if the value is not available.</returns>
        private float GetViewSelectionTolerance()
        {
            // This converts the aperture radius from pixels to world units by mapping (0,0) and
            // (radius,0) and taking the X distance. For example, 5 px at 0.2 world units per pixel
            // gives 1.0. It returns 0 without view properties.
            float tolerance = 0f;
            if (MainForm.ViewProperties != null)
            {
                int apertureRadius = MainForm.ViewProperties.ApertureSize;
                PointF pOrigin = drawArea.DPtoWP(new Point(0, 0));
                tolerance = Math.Abs(drawArea.DPtoWP(new Point(apertureRadius, 0)).X - pOrigin.X);
            }
            return tolerance;
        }

        private void DrawArea_MouseClick(object sender, MouseEventArgs e)
        {
            if (!HasPrimitives)
            {
                return;
            }
            
            // A selection is forwarded only if the last update enabled mouse input and the left
            // button was used.
            if ((currentDisplayOptions & ToolWindowFlags.MouseInputEnabled) > 0 && e.Button == MouseButtons.Left)
            {
                UserInput ui = new UserInput();
                ui.Details = UserInput.InputDetails.Select;
                if (e.Clicks > 1)
                {
                    ui.Details |= UserInput.InputDetails.DoubleClick;
                }
                ui.Point = drawArea.DPtoWP(e.Location);
                // One synthetic event reports down, up and click together.
                ui.EventDetails |= UserInput.InputEvent.ButtonDown | UserInput.InputEvent.UpEvent | UserInput.InputEvent.ClickEvent ;
                ui.ViewType = currentDisplayType;
                ui.Tolerance = GetViewSelectionTolerance();

                if ((Control.ModifierKeys & Keys.Control) > 0) // add this item to current selection
                {
                    ui.Details |= UserInput.InputDetails.ControlIsDown;
                }

                // ui is passed by ref, so the processor may change it.
                Program.AppPortal.ProcessMouseButton(ref ui, MainForm.ActiveViewRouter);
            }
        }

        private void DrawAreaMouseDoubleClick(object sender, MouseEventArgs e)
        {
            DrawArea_MouseClick(sender, e);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
