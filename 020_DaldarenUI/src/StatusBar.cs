/*
 * Builds the main window's status bar on a DotNetBar Bar: a command/progress area, absolute and
 * relative position boxes, a stretching entity info box, and autosave, idle and runtime timer
 * boxes. The parameterless constructor sets fixed docking and the font; Initialize must then be
 * called with the main frame to create the items, compute a DPI scale ratio and subscribe to
 * progress messages. On resize, each fixed item gets the smaller of a scaled pixel width and a
 * share of the bar width. Position text is formatted through the shared Units converter, and
 * progress messages from any thread are moved to the UI thread and drawn as a bar inside the
 * command area.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LormeNix.UI;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;
using LormeNixUIStyle = LormeNix.DisplayProperties.LormeNixUIStyle;

namespace Daldaren.UI
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// Status bar for the main Daldaren window.  Will need to be created in the MainFrame.
    /// </summary>
    public class StatusBar : Bar
    {
        // Labels and such on the status bar:  created in 
        // the Initialize method
        LabelProgressItem commandArea;
        /// <summary>
        /// Like commandArea, these items stay null until Initialize creates them.
        /// </summary>
        LabelItemSimpleBorder absolutePositionArea;
        LabelItemSimpleBorder relativePositionArea;
        TextWrapLabelItem entityInfoArea;
        TextWrapLabelItem runtimeTimerArea;
        TextWrapLabelItem idleTimerArea;
        TextWrapLabelItem autosaveTimerArea;

        MainFrame mainfrm;
        Units converter;
        /// <summary>
        /// Ratio of the current to the design auto-scale dimensions, used to scale the fixed item
        /// widths.
        /// </summary>
        SizeF scaleRatio;

        /// <summary>
        /// Last cursor position from SetRelativeXY. float.MinValue means none has been set, and the
        /// position displays stay blank until one is.
        /// </summary>
        float currentX;
        float currentY;

        MenuItem timerTextItem = new MenuItem();

        /// <summary>
        /// Default constructor for StatusBar.
        /// </summary>
        public StatusBar() 
        {
            this.Name = "statusBar";
            this.Text = "Status Bar";

            this.CanUndock = false;
            this.CanHide = false;
            this.CanCustomize = false;
            this.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.None;

            this.Stretch = true;
            this.Visible = true;
            this.ItemSpacing = 2;

            // these can't be changed w/o risk of crashing
            this.LockDockPosition = true;
            
            this.Font = UIStyle.DialogFont;            
        }

        /// <summary>
        /// Creates all of the status bar subcomponents
        /// </summary>
        public void Initialize(MainFrame frm)
        {
            this.mainfrm = frm;

            this.converter = Daldaren.UI.Program.Services.Units;

            // Items are added in display order: command area, absolute position, relative position
            // and entity info, then the autosave, idle and runtime timers.
            commandArea = new LabelProgressItem("commandArea", "");
            absolutePositionArea = new LabelItemSimpleBorder("absolutePositionArea", "");            
            relativePositionArea = new LabelItemSimpleBorder("relativePositionArea", "");
            entityInfoArea = new TextWrapLabelItem("entityInfoArea", "");

            this.Items.Add(commandArea);
            this.Items.Add(absolutePositionArea);
            this.Items.Add(relativePositionArea);
            this.Items.Add(entityInfoArea);

            this.scaleRatio = new SizeF(1.0f, 1.0f);
            // Compares the frame's design-time and current auto-scale dimensions. For example, 96
            // designed against 144 current gives a ratio of 1.5, so a 560-pixel cap becomes 840.
            SizeF designRatio = ((ContainerControl)mainfrm).AutoScaleDimensions;
            SizeF currentRatio = ((ContainerControl)mainfrm).CurrentAutoScaleDimensions;
            if (designRatio != currentRatio)
            {
                scaleRatio = new SizeF(currentRatio.Width / designRatio.Width, currentRatio.Height / designRatio.Height);
            }

            // Entity info stretches instead of being given a width in SizeSubAreas; 10 is only its
            // starting width.
            entityInfoArea.Stretch = true;
            entityInfoArea.Width = 10;

            currentX = currentY = float.MinValue;

            this.autosaveTimerArea = new TextWrapLabelItem("autosaveTimerArea", "");
            this.Items.Add(this.autosaveTimerArea);

           idleTimerArea = new TextWrapLabelItem("idleTimerArea", "");
           this.Items.Add(idleTimerArea);

            runtimeTimerArea = new TextWrapLabelItem("runtimeTimerArea", "");
            this.Items.Add(runtimeTimerArea);

            // The handler may be called from other threads; OnProgressMessageRecieved moves the
            // work onto the UI thread.
            AppMessageService.Subscribe_ProgressMessages(OnProgressMessageRecieved);
        }       

        /// <summary>
        /// Recalculates the bar size once the handle has been created.
        /// </summary>
        [DebuggerStepThrough]
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.RecalcSize();
        }
        
        /// <summary>
        /// Handler for the forms OnResize.  Resizes subitems along with parent resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {           
            // Item widths are updated before the base resize handling runs.
            SizeSubAreas();
            
            base.OnResize(e);
        }

        /// <summary>
        /// Assigns widths to each of the subitems.
        /// </summary>
        private void SizeSubAreas()
        {
            // Each fixed area takes the smaller of a DPI-scaled width and a fraction of the bar.
            // With a scale of 1.0 and a 1000-pixel bar, the command area gets min(560, 400) = 400
            // and each position box gets min(150, 140) = 140. These lines dereference the items,
            // so Initialize must have run before the first resize.
            commandArea.Width = (int)Math.Min(560 * this.scaleRatio.Width, this.Width * 0.4);
            absolutePositionArea.Width = (int)Math.Min(150 * this.scaleRatio.Width, this.Width * 0.14);
            relativePositionArea.Width = (int)Math.Min(150 * this.scaleRatio.Width, this.Width * 0.14);
            if (autosaveTimerArea != null)
            {
                autosaveTimerArea.Width = (int)Math.Min(90 * this.scaleRatio.Width, this.Width * 0.09);
            }

            if (idleTimerArea != null)
            {
                idleTimerArea.Width = (int)Math.Min(90 * this.scaleRatio.Width, this.Width * 0.09);
            }

            runtimeTimerArea.Width = (int)Math.Min(90 * this.scaleRatio.Width, this.Width * 0.09);
        }

        /// <summary>
        /// Clears the status bar text fields
        /// </summary>
        public void ClearAll()
        {
            // Only the command, position and entity texts are cleared; the three timer boxes keep
            // their text and the stored prompts p1 to p3 are left as they are.
            commandArea.Text = "";
            absolutePositionArea.Text = "";
            relativePositionArea.Text = "";
            entityInfoArea.Text = "";
        }

        /// <summary>
        /// Last command name, prompt and relative-position text passed to SetCommandPrompts,
        /// returned by GetCommandPrompts.
        /// </summary>
        string p1;
        string p2;
        string p3;
        const string readyPrompt = "Ready";

        public void ResetCommandPromptToReady()
        {
            // While a progress value is set the command area is showing progress, so Ready is not
            // written; the stored prompts are still cleared.
            if (commandArea.ProgressBarStatus == -1)
                commandArea.Text = readyPrompt;

            p1 = string.Empty;
            p2 = string.Empty;
            p3 = string.Empty;
        }

        public void SetCommandPrompts(string commandName, string commandPrompt, string relativePositionText)
        {
            // Null name and prompt become empty strings so they compare equal to stored empties;
            // relativePositionText is stored exactly as given, null included.
            if (commandName == null)
                commandName = string.Empty;
            if (commandPrompt == null)
                commandPrompt = string.Empty;

            // Computed before the new values are stored, so it tells whether this call differs
            // from the previous one.
            bool anyChange =
                p1 != commandName ||
                p2 != commandPrompt ||
                p3 != relativePositionText;

            p1 = commandName;
            p2 = commandPrompt;
            p3 = relativePositionText;

            // The prompts are always stored but only shown when no progress value is set (-1).
            // Example: name "Move" and prompt "Pick point" show "Move: Pick point"; an empty name
            // shows just the prompt.
            if (commandArea.ProgressBarStatus == -1)
            {
                if (commandName == string.Empty && commandPrompt == string.Empty)
                {
                    commandArea.Text = string.Empty;
                }
                else if (commandName == string.Empty)
                {
                    commandArea.Text = commandPrompt;
                }
                else
                {
                    commandArea.Text = String.Format("{0}: {1}", commandName, commandPrompt);
                }

                if (!string.IsNullOrEmpty(relativePositionText))
                {
                    relativePositionArea.Text = relativePositionText;
                }
                else
                {
                    relativePositionArea.Text = string.Empty;
                }

                // Update repaints immediately, and only when something changed since the last
                // call.
                if(anyChange)
                    this.Update();
            }
        }

        public string[] GetCommandPrompts()
        {
            return new string[] { p1, p2, p3 };
        }

        /// <summary>
        /// Stores entity info for the current entity.  Strings might be passed in as
        /// "Bridge" "Width=12'2 1/3 5/6"" "Offset=19'5"" for example.
        /// </summary>
        public void SetEntityInfoStrings(string entityName, string entityShortInfo, string entityLongInfo)
        {
            // The parts are joined with single spaces; a null argument formats as empty text and
            // leaves an extra space.
            this.entityInfoArea.Text = String.Format("{0} {1} {2}", entityName,
                entityShortInfo, entityLongInfo);            
        }
        
        /// <summary>
        /// handler for updating the runtime since it took to load everything.
        /// </summary>
        public void SetRuntimeTimerStrings(string message)
        {
            // Does nothing before Initialize has created the item; the tooltip mirrors the text.
            if (this.runtimeTimerArea != null)
            {
                runtimeTimerArea.Tooltip = runtimeTimerArea.Text = message;
            }
        }

        /// <summary>
        /// Store time since user has been active in the status bar.
        /// </summary>
        /// <param name="message"></param>
        public void SetIdleTimerString(string message)
        {
            if (this.idleTimerArea != null)
            {
                idleTimerArea.Tooltip = message;
                idleTimerArea.Text = message;
            }
        }

        public void SetAutosaveTimerString(string message, bool blocked)
        {
            if (this.autosaveTimerArea != null)
            {
                // The border line is red when blocked and green otherwise. The item draws a
                // single-line border, so SingleLineColor is that border's colour.
                if (blocked)
                {
                    autosaveTimerArea.SingleLineColor = Color.Red;
                }
                else
                {
                    autosaveTimerArea.SingleLineColor = Color.Green;
                }
                autosaveTimerArea.Tooltip = message;
                autosaveTimerArea.Text = message;
            }
        }
        
        ///<summary>
        /// Stores the X,Y cursor position in the main window.
        /// </summary>
        public void SetRelativeXY(float x, float y)
        {
            // Storing the position also clears the float.MinValue sentinel that GetLineLengthXY
            // and SetCursorPositionRelativeXY check.
            this.currentX = x;
            this.currentY = y;

            // also update the absolute display
            absolutePositionArea.Text = GetLineLengthXY(0.0f, 0.0f, currentX, currentY);
        }

        public void SetCursorPositionRelativeXY(float startX, float startY, float endX,
            float endY)
        {
            // Nothing changes until SetRelativeXY has supplied a position. After that the relative
            // box shows RefreshCalculatedDisplays' result, which is empty while relative display
            // is off.
            if (currentX > float.MinValue && currentY > float.MinValue)
            {
                string posText = RefreshCalculatedDisplays(startX, startY, endX, endY);
                this.relativePositionArea.Text = posText;
            }
        }

        public void SetLineLengthXY(float startX, float startY, float endX, float endY)
        {
            // Unlike SetCursorPositionRelativeXY, this ignores relativeDisplay and always uses
            // GetLineLengthXY's format.
            this.relativePositionArea.Text = GetLineLengthXY(startX, startY, endX, endY);
        }

        #region Helpers

        public string GetLineLengthXY(float startX, float startY, float endX, float endY)
        {
            
            // Returns "dx, dy" on one line and "length <angle" on the next, all formatted by the
            // Units converter, or empty text if no cursor position has been set. The angle is
            // taken from the absolute deltas, so it lies between 0 and a quarter turn, while the
            // shown deltas keep their signs. Example: from (0,0) to (3,-4) gives deltas 3 and -4,
            // length 5 and angle atan2(4,3) ≈ 0.927 rad.
            string posText = string.Empty;
            if (this.currentX > (float)float.MinValue && this.currentY > (float)float.MinValue)
            {
                float fromX = startX;
                float fromY = startY;
                float toX = endX;
                float toY = endY;
                float deltaX = toX - fromX;
                float deltaY = toY - fromY;
                float absX = Math.Abs(deltaX);
                float absY = Math.Abs(deltaY);
                float length = this.Length(absX, absY);
                // A zero length keeps this converted zero angle, since the direction is undefined.
                string angleString = this.converter.InternalToDisplayString(0f, Units.Type.Angle, true);
                if ((double)length != 0)
                {
                    float rads = (float)Math.Atan2((double)absY, (double)absX);
                    if ((double)rads < 0)
                    {
                        rads = rads + 6.2831854820251465f;
                    }
                    angleString = this.converter.InternalToDisplayString(rads, Units.Type.Angle, true);
                }

                string lengthString = this.converter.InternalToDisplayString(length, Units.Type.Distance, true);
                string deltaXString = this.converter.InternalToDisplayString(deltaX, Units.Type.Distance, true);
                string deltaYString = this.converter.InternalToDisplayString(deltaY, Units.Type.Distance, true);
                posText = string.Format("{0}, {1}\n{2} <{3}", new object[] { deltaXString, deltaYString, lengthString, angleString });
            }
            return posText;
        }

        float Length(float distX, float distY)
        {
            return (float)Math.Sqrt(Math.Pow((double)distX, (double)2) + Math.Pow((double)distY, (double)2));
        }

        // content for the 'relative' xy positions
        bool relativeDisplay = false;
        /// <summary>
        /// Origin recorded by RelativeDisplaysEnable. RefreshCalculatedDisplays has its own startX
        /// and startY parameters, which hide these fields inside it.
        /// </summary>
        float startX, startY;

        public void RelativeDisplaysEnable(float xOrigin, float yOrigin)
        {
            relativeDisplay = true;
            this.startX = xOrigin;
            this.startY = yOrigin;
        }

        public void RelativeDisplaysDisable()
        {
            relativeDisplay = false;
        }

        private string RefreshCalculatedDisplays(float startX, float startY, float endX, float endY)
        {
            // Stays empty unless relative display is enabled. Signed differences are used, and the
            // angle is normalised into 0 to 2π: from (0,0) to (0,-2), atan2 gives -π/2 and adding
            // 2π yields 3π/2.
            string posText = string.Empty;

            string angleString = this.converter.InternalToDisplayString(0.0f, Units.Type.Angle, true);
            string lhs_posString;
            string rhs_posString;
            
            float diffX = endX - startX;
            float diffY = endY - startY;

            if (this.relativeDisplay)
            {
                lhs_posString = this.converter.InternalToDisplayString(diffX, Units.Type.Distance, true);
                rhs_posString = this.converter.InternalToDisplayString(diffY, Units.Type.Distance, true);

                float length = Length(diffX, diffY);
                if (length != 0)
                {
                    float rads = (float)Math.Atan2(diffY, (double)diffX);
                    if (rads < 0)
                        rads += 2.0f * (float)Math.PI;

                    angleString = this.converter.InternalToDisplayString(rads, Units.Type.Angle, true);
                }

                string lengthString = this.converter.InternalToDisplayString(length, Units.Type.Distance, true);
                posText = String.Format("{0}, {1}\n{2} <{3}", lhs_posString, rhs_posString, lengthString, angleString);
            }

            return posText;
        }

        #endregion       

        #region Progress Bar

        private void SetProgressBar(int percentComplete, string updateText)
        {
            // True when either the percentage or the text differs from what is shown; only then is
            // Refresh forced.
            var barWasInactive = commandArea.ProgressBarStatus != percentComplete || commandArea.Text != updateText;
                        
            // Status is set before Text because the Text setter checks the current status to
            // decide whether the text goes to the label or is kept for drawing on the bar.
            commandArea.ProgressBarStatus = percentComplete;
            commandArea.Text = updateText;

            if(barWasInactive)
                this.Refresh();
        }

        public void OnProgressMessageRecieved(IProgressMessage msg)
        {                
            // Messages are ignored while the bar is disabled.
            if (this.Enabled)
            {
                // Off the UI thread, the update is queued with BeginInvoke, which does not wait,
                // so the sender is not held up by painting.
                if (this.InvokeRequired)
                {
                    Action action = () =>
                    {
                        this.SetProgressBar(msg.MajorPercent, msg.MajorMessage);
                    };
                    this.BeginInvoke(action);
                }
                else
                {
                    this.SetProgressBar(msg.MajorPercent, msg.MajorMessage);
                }
            }                
        }
        #endregion
        

        #region StatusBar Label Subitems        

        /// <summary>
        /// Label with a dark single-line border, a height of two and a half font lines and
        /// top-aligned text; its tooltip always mirrors its text.
        /// </summary>
        class LabelItemSimpleBorder : LabelItem
        {
            public LabelItemSimpleBorder(string s1, string s2)
                : base(s1, s2)
            {
                PaddingLeft = 2;
                Font font;
                bool systemFont;
                font = GetFont(out systemFont);
                this.Height = (int)(2.5 * font.Height);
                this.TextLineAlignment = StringAlignment.Near;
                this.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.SingleLineColor = System.Drawing.SystemColors.ControlDarkDark;
                CanCustomize = false;
            }

            public override string Text
            {
                get
                {
                    return base.Text;
                }
                set
                {
                    base.Text = value;
                    base.Tooltip = value;
                }
            }

            public override bool Displayed
            {
                get
                {
                    return base.Displayed;
                }
                set
                {
                    // A request to hide is refused while the item's left edge still lies within
                    // the parent's display width, so the item stays displayed, possibly clipped,
                    // instead of disappearing.
                    if(!value)
                    {
                        if(this.Parent.DisplayRectangle.Width > this.DisplayRectangle.X)
                        {
                            m_Displayed = true;
                            return;
                        }
                    }    
                    base.Displayed = value;
                }
            }

            public override void Paint(ItemPaintArgs p)
            {
                // The text is blanked during base painting so the base draws only the border and
                // background. It is then restored and drawn into the item rectangle with this
                // class's StringFormat.
                string text = m_Text;
                m_Text = string.Empty;
                base.Paint(p);
                m_Text = text;
                using (SolidBrush brush = new SolidBrush(p.Colors.ItemText))
                {
                    p.Graphics.DrawString(m_Text, p.Font, brush, m_Rect, StringFormat);
                }
            }

            StringFormat sf;
            protected virtual StringFormat StringFormat
            {
                get
                {
                    if(sf == null)
                    {
                        // NoWrap keeps the text on a single line.
                        sf = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
                        sf.LineAlignment = StringAlignment.Near;
                    }
                    return sf;
                }
            }
        }

        /// <summary>
        /// Same as the bordered label, except that the text wraps and only whole lines that fit are
        /// shown.
        /// </summary>
        class TextWrapLabelItem : LabelItemSimpleBorder
        {
            public TextWrapLabelItem(string s1, string s2)
                : base(s1, s2)
            {
            }

            /// <summary>
            /// A separate cache from the base class's, since that field is private to the base.
            /// </summary>
            StringFormat sf;
            protected override StringFormat StringFormat
            {
                get
                {
                    if(sf == null)
                    {
                        // LineLimit lets text wrap onto several lines while dropping any line that
                        // does not fit completely.
                        sf = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit);
                        sf.LineAlignment = StringAlignment.Near;
                    }
                    return sf;
                }
            }
        }

        /// <summary>
        /// Command area that shows either its text or, for a progress value from 1 to 100, a drawn
        /// progress bar with the text on it.
        /// </summary>
        class LabelProgressItem : TextWrapLabelItem
        {
            private const string readyPrompt = "Ready";
            private string progressText;
            /// <summary>
            /// -1 means no progress; values from 0 to 100 mean a progress run is active.
            /// </summary>
            private int progressBarStatus = -1;
            public LabelProgressItem(string s1, string s2)
                : base(s1, s2)
            {
            }
            public int ProgressBarStatus
            {
                get
                {
                    return progressBarStatus;
                }

                set
                {
                    this.progressBarStatus = value;
                    // Entering the 0 to 100 range clears the label text and tooltip underneath, so
                    // only the bar content is shown; values outside the range leave them as they
                    // are.
                    if (progressBarStatus >= 0 && progressBarStatus <= 100)
                    {
                        if (base.Text != null && base.Text != string.Empty)
                        {
                            base.Text = string.Empty;
                            base.Tooltip = string.Empty;
                        }
                    }
                }
            }
            /// <summary>
            /// Static, so one brush is shared by every instance.
            /// </summary>
            private static Brush metroBarColor = new SolidBrush(Color.FromArgb(0x00, 0x2e, 0x98));

            public override string Text
            {
                get
                {
                    return progressText;
                }
                set
                {
                    // The text is always remembered for drawing on the bar, but it is passed to
                    // the underlying label only when no progress value is active.
                    progressText = value;
                    if (progressBarStatus < 0 || progressBarStatus > 100)
                    {
                        base.Text = value;
                    }
                }
            }
            private void DrawProgress(Graphics paintGrfx)
            {
                if (progressBarStatus == 0)
                    progressBarStatus = 1;

                Font txtFont = (this.ContainerControl as StatusBar).Font;
                int entireBarWidth = this.Size.Width - 1;
                int entireBarHeight = this.Size.Height - 1;

                bool printReadyText = false;
                // With no text, the bar shows the percentage, for example "45%", and progressText
                // is reset to empty afterwards so the placeholder does not remain.
                if (this.progressText == string.Empty)
                {
                    progressText = String.Format("{0}%", progressBarStatus);
                    printReadyText = true;
                }

                // A status of 45 gives a ratio of 0.45.
                float completeRatio = progressBarStatus / 100.0f;

                // The outer rectangle is one pixel smaller than the item in each direction and the
                // inner one sits a further pixel inside it, leaving room for the gray outline.
                Rectangle barRectOuter = new Rectangle(1, 1, entireBarWidth, entireBarHeight);
                Rectangle barRectInner = barRectOuter;
                barRectInner.Inflate(-1, -1);
                paintGrfx.DrawRectangle(System.Drawing.Pens.DimGray, barRectOuter);

                // Gradient fills are used for the Standard UI style; any other style gets a flat
                // solid fill.
                bool useGradient = ProgramSettings.ViewProperties.UIStyle == LormeNixUIStyle.Standard;

                #region draw the bar (it could be one of two types)
                PaintProgressBar_Rect(barRectInner, completeRatio, this.progressText, paintGrfx, txtFont, useGradient);

                #endregion

                if (printReadyText)
                {
                    progressText = string.Empty;
                }
            }

            private void PaintProgressBar_Rect(Rectangle barRect, float completeRatio,
                string barText, Graphics grfx, Font font, bool useGradient)
            {

                // Splits the bar into a filled part and a remainder. A 200-pixel bar at 0.45 gives
                // a 90-pixel filled part and a 110-pixel remainder starting at its right edge.
                Rectangle completeRect = new Rectangle(barRect.Left, barRect.Top, (int)(barRect.Width * completeRatio), barRect.Height);
                Rectangle remWidth = new Rectangle(completeRect.Right, completeRect.Top, barRect.Width - completeRect.Width, completeRect.Height);

                if (!useGradient)
                {
                    grfx.FillRectangle(metroBarColor, completeRect);
                }
                else
                {
                    LinearGradientBrush gb = new LinearGradientBrush(barRect.Location, new Point(barRect.Top, barRect.Bottom), Color.Blue, Color.Black);
                    grfx.FillRectangle(gb, completeRect);
                    gb.Dispose();

                    LinearGradientBrush gb2 = new LinearGradientBrush(barRect.Location, new Point(barRect.Top, barRect.Bottom), Color.Azure, Color.Gray);
                    grfx.FillRectangle(gb2, remWidth);
                    gb2.Dispose();
                }

                // The text is drawn twice under different clips, light over the filled part and
                // black over the rest, so it stays readable where the fill edge crosses it. The
                // previous clip is restored afterwards.
                RectangleF clip = grfx.ClipBounds;
                grfx.SetClip(completeRect, CombineMode.Replace);
                grfx.DrawString(progressText, font, Brushes.Gainsboro, 2.0f, 2.0f);
                grfx.SetClip(remWidth, CombineMode.Replace);
                grfx.DrawString(progressText, font, Brushes.Black, 2.0f, 2.0f);
                grfx.SetClip(clip);
            }

            /// <summary>
            /// Draws an alternative bar: a black background and a row of yellow dots ahead of a
            /// blue pie shape. The pie's position follows completion, and its mouth opens and
            /// closes within each cell as wide as the bar is tall.
            /// </summary>
            private void PaintProgressBar_Paku(Rectangle barRect, float completeRatio,
                string barText, Graphics grfx, Font font)
            {
                grfx.FillRectangle(Brushes.Black, barRect);
                RectangleF clip = grfx.ClipBounds;
                grfx.SetClip(barRect, CombineMode.Replace);

                // draw some dis things
                int margin = 2;
                int height = barRect.Height - (margin * 2);

                // Cells are squares as tall as the bar minus the margins; numNodes is the number
                // of cells that fit, plus one.
                int numNodes = ((int)((double)barRect.Width / height)) + 1;
                int completeRectWidth = (int)(barRect.Width * completeRatio);
                Rectangle completeRect = new Rectangle(margin, margin, height, height);

                // actual is the progress within the current cell and pacmanCameraPos is the number
                // of cells passed plus one; dots are drawn only from that cell onward. Example:
                // height 16 and filled width 40 give actual 8 and pacmanCameraPos 3.
                int actual = (completeRectWidth % height);
                int pacmanCameraPos = (completeRectWidth / height) + 1;

                int numNodeDraws = numNodes - pacmanCameraPos;

                int circleSize = (int)(height / 4f);
                int circleOffset = circleSize / 2;
                Rectangle rr = new Rectangle(margin + height / 2 - circleOffset,
                    margin + height / 2 - circleOffset, circleSize, circleSize);
                rr.X += (pacmanCameraPos * height);

                for (int i = 0; i < numNodeDraws; i++)
                {
                    grfx.FillEllipse(System.Drawing.Brushes.Yellow, rr);
                    grfx.DrawEllipse(Pens.Silver, rr);
                    rr.X += height;

                }
                float completeRatio2 = ((float)actual / (float)height) * 2;

                // The mouth angle rises from 10 to 90 degrees over the first half of a cell and
                // falls back over the second half; with actual 8 of 16, completeRatio2 is 1 and
                // the angle is 90. The pie starts at half that angle and sweeps the rest of the
                // circle, leaving the gap centred on zero degrees.
                float rotAngle = 10 + (completeRatio2 > 1 ? 2 - completeRatio2 : completeRatio2) * 80;
                float rotAngle2 = rotAngle / 2;

                Rectangle pacman = new Rectangle(completeRectWidth, barRect.Top + margin, height, height);
                grfx.FillPie(System.Drawing.Brushes.DodgerBlue, pacman, rotAngle2, 360 - rotAngle);

                grfx.DrawString(this.progressText, font, System.Drawing.Brushes.Gainsboro, 2.0f, 2.0f);
                grfx.SetClip(clip);
            }

            public override void Paint(ItemPaintArgs p)
            {
                // A status of 0 and out-of-range values paint as an ordinary label; only 1 to 100
                // draw the bar.
                if (this.progressBarStatus > 0 && this.progressBarStatus <= 100)
                {
                    DrawProgress(p.Graphics);
                }
                else
                {
                    base.Paint(p);
                }
            }
        }
        #endregion
    }
}
