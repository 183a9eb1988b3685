/*
 * A user control that shows details as generated thumbnails in a ListView, filters them by a text
 * pattern and records the one the user clicks or confirms with Return. The host builds it with the
 * current detail and list and reads Detail after it closes. Because the form keeps no copy of the
 * list, the host refills it through SetDetailsToControls whenever FormRequiresReset fires. Typing
 * in the filter box or toggling the name checkbox raises that event, and eventsDisabled stops
 * those handlers from firing while the code itself sets the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Daldaren.LocalizedStrings;
using System.Linq;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;

namespace Daldaren.Shared.DisplayProperties {
    public class DetailPickerForm : UserControl {

        /// <summary>
        /// Set while code assigns control values, so the CheckedChanged and TextChanged handlers
        /// don't treat the assignment as a user edit.
        /// </summary>
        private bool eventsDisabled;
        private ListView detailListView;
        private CheckBox chkShowDetailNames;
        private TextBox txtFilter;
        private Label lbl_Filter;
        private Button buttonCancel;
        private ImageList detailImageList;
        private IContainer components;

        private IWindowsFormsEditorService service;

        /// <summary>
        /// Starts as the detail passed in, may be replaced by SetDetailsToControls when the filter
        /// hides it, and is overwritten when a pick is committed.
        /// </summary>
        private DetailIdentifier _detail;

        /// <summary>
        /// Starts as Cancel and becomes OK only in CommitDetailSelection.
        /// </summary>
        private DialogResult dialogResult;

        private string filterPattern = string.Empty;

        public DetailPickerForm(DetailIdentifier detail, List<DetailIdentifier> detailList, IWindowsFormsEditorService edService) {
            _detail = detail;
            InitializeComponent();
            service = edService;

            // Checked starts false, so without the guard, loading a true setting would fire the
            // handler, which flips the stored setting back.
            this.eventsDisabled = true;
            chkShowDetailNames.Checked = DoShowDetailNames;
            this.eventsDisabled = false;

            buttonCancel.Text = Strings.Text(Strings.ID.Cancel);
            chkShowDetailNames.Text = Strings.Text(Strings.ID.ShowDetailNames);

            // The filter is still empty here, so the full list is shown.
            SetDetailsToControls(detailList);

            dialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The setter mirrors the pattern into the text box with events suppressed, so TextChanged
        /// doesn't set it again, and then asks the host to refill the list.
        /// </summary>
        public string FilterPattern {
            get { return filterPattern ?? string.Empty; }
            set {
                filterPattern = value;
                eventsDisabled = true;
                txtFilter.Text = filterPattern;
                eventsDisabled = false;
                ResetForm();
            }
        }

        public DetailIdentifier Detail {
            get { return _detail; }
            set { _detail = value; }
        }

        // Event definition  
        private event Action formRequiresReset;

        // Event accessor  
        public event Action FormRequiresReset {
            //The += operator used to register with an event  
            add {
                formRequiresReset += value;
            }
            //The -= operator used to unregister with an event  
            remove {
                formRequiresReset -= value;
            }
        }

        /// <summary>
        /// Backed by ProgramSettings rather than a field, so every instance reads and writes the
        /// same value.
        /// </summary>
        public static bool DoShowDetailNames {
            get { return ProgramSettings.ViewProperties.DoShowNamesOnDetailDialog; }
            set { ProgramSettings.ViewProperties.DoShowNamesOnDetailDialog = value; }
        }

        public DialogResult DialogResult {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        /// <summary>
        /// Rebuilds the view from scratch: LargeIcon when names are shown and Tile otherwise, then
        /// clears the items, applies the trimmed, lower-cased filter and adds one image and one
        /// item for each matching detail. A null list leaves the view untouched.
        /// </summary>
        public void SetDetailsToControls(List<DetailIdentifier> detailList) {
            if (detailList != null) {
                this.detailListView.View = DoShowDetailNames ? System.Windows.Forms.View.LargeIcon : View.Tile;
                detailListView.Clear();
                string pattern = this.FilterPattern.Trim().ToLower();
                IEnumerable<DetailIdentifier> filterList = FilterDetails(detailList, pattern);
                
                // If the filter hides the current detail, the first visible one becomes current;
                // with no matches, or no current detail, _detail stays as it is. Contains uses the
                // detail's Equals, while the selection below compares names.
                if (_detail != null && !filterList.Contains(_detail) && filterList.Any()){
                    _detail = filterList.First();
                }

                // filterList is a lazy iterator, so each pass over it, here and above, reruns the
                // filter over detailList.
                foreach (var detail in filterList) {
                    Image currentImage = null;

                    // The key joins the runtime type name and the detail name, so equal names from
                    // different identifier types get separate images.
                    string imageKey = detail.GetType().ToString() + detail.DetailName;
                    DetailPicker.DetailImageMap.TryGetValue(imageKey, out currentImage);
                    if (currentImage == null) { // image does not exist
                        currentImage = GenerateDetailImage(detail, detailImageList.ImageSize.Width, detailImageList.ImageSize.Height);
                        DetailPicker.DetailImageMap[imageKey] = currentImage;
                    }

                    // The item below takes the index of the image just appended, Images.Count - 1.
                    detailImageList.Images.Add(currentImage);
                    String detailName = detail.DetailName?? string.Empty;
                    // With names hidden, the item text is empty and the name appears only in the
                    // tooltip.
                    String detailDisplayName = DoShowDetailNames ? detailName : string.Empty;
                    ListViewItem item = detailListView.Items.Add(detailDisplayName, detailImageList.Images.Count - 1);
                    item.ToolTipText = detailName;
                    // Tag carries the identifier back to the click and Return handlers.
                    item.Tag = detail;
                    // Selection is by name, so any detail whose name equals the current one is
                    // highlighted.
                    if (_detail?.DetailName == detail.DetailName) {
                        item.Selected = true;
                    }

                }
            }
        }

        /// <summary>
        /// A blank filter yields every detail; otherwise a detail matches when its trimmed,
        /// lower-cased name contains the filter, which the caller must already have lower-cased.
        /// Example: filter "cut" matches a name " Double Cut ".
        /// </summary>
        public IEnumerable<DetailIdentifier> FilterDetails(List<DetailIdentifier> detailList, string filter) {
            if (string.IsNullOrWhiteSpace(filter)) {
                foreach (DetailIdentifier detail in detailList) {
                    yield return detail;
                }
            } else {
                foreach (DetailIdentifier detail in detailList) {
                    if ((detail.DetailName ?? string.Empty).Trim().ToLower().Contains(filter)) {
                        yield return detail;
                    }
                }
            }
        }

        /// <summary>
        ///  Generate the detail image.
        /// </summary>
        /// <param name="currentDetail">Detail to use while generating image.</param>
        /// <param name="width">Width of image</param>
        /// <param name="height">Height of image</param>
        private Bitmap GenerateDetailImage(DetailIdentifier currentDetail, int width, int height) {

            Bitmap img = new Bitmap(width, height);
            using (Graphics gfx = Graphics.FromImage(img)) {
                Pen pen = new Pen(Color.Black, 1);

                // A detail with no polygons gets an "N/A" label instead, and that branch doesn't
                // clear the background.
                if (currentDetail.PolygonList != null && currentDetail.PolygonList.Any()) {
                    gfx.Clear(SystemColors.Window);
                    // bounding box
                    float xMax = float.MinValue, xMin = float.MaxValue, yMax = float.MinValue, yMin = float.MaxValue;
                    List<PolygonN> polygonList = currentDetail.PolygonList;
                    // The extremes are folded over all polygons, so every shape is drawn in one
                    // shared frame.
                    foreach (PolygonN polygon in polygonList) {
                        xMax = polygon.Points.Max(pt => pt.X) > xMax ? polygon.Points.Max(pt => pt.X) : xMax;
                        xMin = polygon.Points.Min(pt => pt.X) < xMin ? polygon.Points.Min(pt => pt.X) : xMin;
                        yMax = polygon.Points.Max(pt => pt.Y) > yMax ? polygon.Points.Max(pt => pt.Y) : yMax;
                        yMin = polygon.Points.Min(pt => pt.Y) < yMin ? polygon.Points.Min(pt => pt.Y) : yMin;
                    }

                    float gap = 6;
                    // The scale is set by whichever axis needs more shrinking to fit inside a
                    // 6-pixel margin. Example: a 75x52 image and Plumb's box (x -4..4, y -2..3)
                    // give 8/63 ≈ 0.127 and 5/40 = 0.125, so the width limits the fit and scale =
                    // 63/8 = 7.875.
                    float scale = 1 / Math.Max(Math.Abs(xMax - xMin) / (width - 2 * gap), Math.Abs(yMax - yMin) / (height - 2 * gap));
                    // Y is flipped so that larger Y is drawn higher. Example: with scale 7.875,
                    // the point (-4, -2) maps to (6, 46), the bottom-left corner inside the
                    // margin.
                    foreach (PolygonN polygon in polygonList) {
                        // polygon coordinates scaled onto the drawing
                        var points = polygon.Points.Select(pt => new PointF(gap + scale * (pt.X - xMin), height - gap - scale * (pt.Y - yMin))).ToList();

                        // Standard overhang details are filled light blue and all others light
                        // gray. Antialiasing is switched on after the first fill, so only the
                        // outlines and later fills use it.
                        Brush fillBrush = currentDetail is StandardOverhangDetailIdentifier ?
                             new SolidBrush(Color.LightBlue) : new SolidBrush(Color.LightGray);

                        gfx.FillPolygon(fillBrush, points.ToArray());
                        gfx.SmoothingMode = SmoothingMode.AntiAlias;
                        gfx.DrawPolygon(pen, points.ToArray());
                        fillBrush.Dispose();
                    }
                } else {

                    gfx.SmoothingMode = SmoothingMode.AntiAlias;
                    using (Font font = new Font(FontFamily.GenericSansSerif, 8.0f))
                    using (SolidBrush textBrush = new SolidBrush(Color.Black)) {
                        // The label sits at fixed coordinates 35, 25 and isn't scaled to the image
                        // size.
                        gfx.DrawString("N/A", font, textBrush, (PointF)new FPoint(35, 25));
                    }
                }
                pen.Dispose();
            }
            // The caller stores the bitmap in the shared cache, so it outlives this form.
            return img;
        }

        /// <summary>
        /// Tile size and image size are both 75x52, the size that SetDetailsToControls passes to
        /// GenerateDetailImage.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.detailListView = new System.Windows.Forms.ListView();
            this.detailImageList = new System.Windows.Forms.ImageList(this.components);
            this.chkShowDetailNames = new System.Windows.Forms.CheckBox();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.lbl_Filter = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // detailListView
            // 
            this.detailListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.detailListView.FullRowSelect = true;
            this.detailListView.GridLines = true;
            this.detailListView.HideSelection = false;
            this.detailListView.LargeImageList = this.detailImageList;
            this.detailListView.Location = new System.Drawing.Point(3, 2);
            this.detailListView.Margin = new System.Windows.Forms.Padding(2);
            this.detailListView.MultiSelect = false;
            this.detailListView.Name = "detailListView";
            this.detailListView.ShowItemToolTips = true;
            this.detailListView.Size = new System.Drawing.Size(542, 264);
            this.detailListView.SmallImageList = this.detailImageList;
            this.detailListView.TabIndex = 2;
            this.detailListView.TileSize = new System.Drawing.Size(75, 52);
            this.detailListView.UseCompatibleStateImageBehavior = false;
            this.detailListView.Click += new System.EventHandler(this.detailListView_Click);
            // 
            // detailImageList
            // 
            this.detailImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.detailImageList.ImageSize = new System.Drawing.Size(75, 52);
            this.detailImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // chkShowDetailNames
            // 
            this.chkShowDetailNames.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowDetailNames.AutoSize = true;
            this.chkShowDetailNames.Location = new System.Drawing.Point(3, 277);
            this.chkShowDetailNames.Name = "chkShowDetailNames";
            this.chkShowDetailNames.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowDetailNames.Size = new System.Drawing.Size(119, 17);
            this.chkShowDetailNames.TabIndex = 4;
            this.chkShowDetailNames.TabStop = false;
            this.chkShowDetailNames.Text = "Show Detail Names";
            this.chkShowDetailNames.UseVisualStyleBackColor = true;
            this.chkShowDetailNames.CheckedChanged += new System.EventHandler(this.chkShowDetailNames_CheckedChanged);
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilter.Location = new System.Drawing.Point(205, 271);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(201, 20);
            this.txtFilter.TabIndex = 5;
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // lbl_Filter
            // 
            this.lbl_Filter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Filter.AutoSize = true;
            this.lbl_Filter.Location = new System.Drawing.Point(170, 274);
            this.lbl_Filter.Name = "lbl_Filter";
            this.lbl_Filter.Size = new System.Drawing.Size(29, 13);
            this.lbl_Filter.TabIndex = 6;
            this.lbl_Filter.Text = "Filter";
            this.lbl_Filter.Click += new System.EventHandler(this.lbl_Filter_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(470, 271);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DetailPickerForm
            // 
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.lbl_Filter);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.chkShowDetailNames);
            this.Controls.Add(this.detailListView);
            this.Name = "DetailPickerForm";
            this.Size = new System.Drawing.Size(548, 297);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void detailListView_Click(object sender, EventArgs e) {
            // A click that leaves nothing selected is ignored.
            if (detailListView.SelectedIndices.Count == 0) {
                return;
            }
            // MultiSelect is off, so the first selected index is the only one.
            int itemIndex = detailListView.SelectedIndices[0];
            DetailIdentifier detail = detailListView.Items[itemIndex].Tag as DetailIdentifier;
            if (detail != null) {
                CommitDetailSelection(detail);
            }
        }

        /// <summary>
        /// Records the pick and OK, then closes the dropdown when an editor service hosts the form,
        /// or the parent form otherwise; the editor reads Detail once the dropdown returns.
        /// </summary>
        private void CommitDetailSelection(DetailIdentifier selectedDetail) {
            _detail = selectedDetail;
            dialogResult = DialogResult.OK;
            if (service != null) {
                service.CloseDropDown();
            } else {
                this.ParentForm.Close();
            }
        }

        /// <summary>
        /// Cancel leaves _detail and dialogResult untouched, so the host sees whatever detail was
        /// current.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) {
            if (service != null) {
                service.CloseDropDown();
            } else {
                this.ParentForm.Close();
            }
        }

        /// <summary>
        /// Raises FormRequiresReset; with no subscriber, nothing is refilled and filter or name
        /// changes have no visible effect.
        /// </summary>
        private void ResetForm() {
            if (formRequiresReset != null) {
                formRequiresReset();
            }
        }

        private void chkShowDetailNames_CheckedChanged(object sender, EventArgs e) {
            if (!eventsDisabled) {
                // The setting is toggled rather than read from Checked; the two stay in step
                // because the constructor loads Checked with events suppressed.
                DoShowDetailNames = !DoShowDetailNames;
                ResetForm();
            }
        }

        private void txtFilter_TextChanged(object sender, EventArgs e) {
            if (!eventsDisabled) {
                // Goes through FilterPattern, whose setter writes the same text back with events
                // disabled and requests a refill.
                FilterPattern = txtFilter.Text;
            }
        }

        /// <summary>
        /// Return commits the selected item just as a click does; it is consumed even with nothing
        /// selected, so it never reaches the base handling.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys key) {
            if (key == Keys.Return) {
                if (detailListView.SelectedItems.Count > 0 && (detailListView.SelectedItems[0].Tag is DetailIdentifier)) {
                    CommitDetailSelection((DetailIdentifier)detailListView.SelectedItems[0].Tag);
                }
                return true; // Indicate that the key was processed
            }
            return base.ProcessDialogKey(key); // Call the base class version as a catch-all
        }

        private void lbl_Filter_Click(object sender, EventArgs e) {

        }
    }
}
