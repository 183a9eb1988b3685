/*
 * Mirrors a thumbnail presenter's model into a ThumbnailListView and sends the user's edits back
 * to it. AttachPresenter subscribes to the presenter's added, removed and updated events, then
 * builds the items, the groups and the Group By menu entries. DeattachPresenter unsubscribes and
 * empties the list. List view events such as group add, remove and rename and item moves are
 * forwarded to the presenter while one is attached. Check changes push entity visibility to the
 * parent's ViewRouter and to the drawing views. InvalidateView flushes and clears the list and
 * sets a flag, so the next UpdateData rebuilds every group. The track bar sets the square
 * thumbnail size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.UI.ThumbnailListView;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ThumbnailView;

namespace Daldaren.UI
{
    /// <summary>Shows all (or some) visible Thumbnails in a viewport</summary>
    public class ThumbnailViewControl : UserControl
    {
        /// <summary>
        /// Private constructor that wires the designer controls; the public constructor chains to
        /// it and supplies the parent.
        /// </summary>
        ThumbnailViewControl()
        {
            InitializeComponent();
            _btnCreateGroup.Text = Strings.Text(Strings.ID.idtString_4409);
            _btnGroupBy.Text = Strings.Text(Strings.ID.idtString_4410);
            _btnMinus.Image = ImageArchiveCustom.GetCommonImage("ui.zoomout.ico");
            _btnPlus.Image = ImageArchiveCustom.GetCommonImage("ui.zoomin.ico");
            // The track bar starts at 64, so this overrides the designer's 96x96 size and
            // thumbnails open at 64x64.
            _listView.ImageSize = new System.Drawing.Size(_trackBarImageSize.Value, _trackBarImageSize.Value);
            _listView.ItemCheckStateChanged += ListView_ItemCheckStateChanged;
            _listView.ItemMouseDoubleClick += ListView_ItemMouseDoubleClick;
            _listView.ItemInsertedIntoGroup += ListView_ItemInsertedIntoGroup;
            _listView.ItemRemovedFromGroup += ListView_ItemRemovedFromGroup;
            _listView.GroupAdded += ListView_GroupAdded;
            _listView.GroupRemoved += ListView_GroupRemoved;
            _listView.GroupTextChanged += ListView_GroupTextChanged;
            // Group By stays hidden until GenerateGroupByButtons has added at least one rule
            // entry.
            _btnGroupBy.Visible = false;
            // These context menu entries pass the list's current selection to the presenter, one
            // entry with true and one with false.
            _listView.AdditionalMenuItems.Add(new MenuItem(Strings.Text(Strings.ID.idtString_4418), new EventHandler(ListView_EnableSelectability)));
            _listView.AdditionalMenuItems.Add(new MenuItem(Strings.Text(Strings.ID.idtString_4419), new EventHandler(ListView_DisableSelectability)));
            _trackBarImageSize.ValueChanged += new EventHandler(TrackBarImageSize_ValueChanged);
            // The control stays disabled until AttachPresenter enables it; DeattachPresenter
            // disables it again.
            Enabled = false;
        }

        /// <summary>
        /// The parent must be non-null, because the MainFrame property, the ViewRouter calls and
        /// SelectEntity all dereference it.
        /// </summary>
        public ThumbnailViewControl(ThumbnailView parentView) : this()
        {
            _parent = parentView;
        }

        /// <summary>
        /// These group handlers use ?. so edits made while no presenter is attached are dropped
        /// rather than forwarded.
        /// </summary>
        void ListView_GroupTextChanged(object sender, ThumbnailGroupData data)
        {
            _presenter?.HandleGroupTextChanged(new ModelThumbnailGroup(data.ID, data.Text));
        }

        void ListView_GroupRemoved(object sender, ThumbnailGroupData data)
        {
            _presenter?.HandleGroupRemoved(data.ID);
        }

        void ListView_GroupAdded(object sender, ThumbnailGroupData data)
        {
            _presenter?.HandleGroupAdded(new ModelThumbnailGroup(data.ID, data.Text));
        }

        void ListView_ItemRemovedFromGroup(object sender, ThumbnailListView.ItemMovedEventArgs e)
        {
            // The item Tag holds the model thumbnail, as set in CreateThumbnail, and the cast
            // relies on that.
            _presenter?.HandleItemRemoveFromGroup((IModelThumbnail)e.Item.Tag, e.Group.ID);
        }

        void ListView_ItemInsertedIntoGroup(object sender, ThumbnailListView.ItemMovedEventArgs e)
        {
            _presenter?.HandleItemAddedIntoGroup((IModelThumbnail)e.Item.Tag, e.Group.ID);
        }

        void ListView_EnableSelectability(object sender, EventArgs e)
        {
            _presenter?.ItemContext_EnableDisableSelectability(_listView.SelectedItems, true);
        }

        void ListView_DisableSelectability(object sender, EventArgs e)
        {
            _presenter?.ItemContext_EnableDisableSelectability(_listView.SelectedItems, false);
        }

        /// <summary>
        /// The router call sits inside the loop, so it runs once for each open DrawingView; each
        /// view is then updated and refreshed.
        /// </summary>
        void ListView_ItemCheckStateChanged(ThumbnailItemData item)
        {
            foreach (DrawingView view in MainFrame.ChildViews.OfType<DrawingView>())
            {
                _parent.ViewRouter.SetEntityVisibility(item.ID, item.Checked);
                view.SetEntityVisibility(item.ID, item.Checked);
                view.DoRefresh();
            }
        }

        /// <summary>
        /// Double-clicking a trace that has a containing level checks exactly the items in that
        /// level and unchecks the rest. For example, with A and B in level L and C in level M,
        /// double-clicking A leaves A and B checked and C unchecked. It then selects the level and
        /// runs the command with the fixed GUID.
        /// </summary>
        void ListView_ItemMouseDoubleClick(object sender, ThumbnailListView.ItemMouseEventArgs e)
        {
            var item = (IModelThumbnail)e.Item.Tag;
            if(item is IPDFTrace trace)
            {
                var level = trace.ContainingLevel;
                if (level != null)
                {
                    foreach (var listItem in _listView.Items.Values)
                    {
                        listItem.Checked = ((IModelThumbnail)listItem.Tag).ContainingLevel == level;
                        (MainFrame.ActiveView as DrawingView)?.SetEntityVisibility(listItem.ID, listItem.Checked);
                    }
                    _parent.SelectEntity(level.ID);
                    MainFrame.DoCommand(new Guid("E24438B0-3381-4CBD-AF80-9321C746F3DC"));
                }
            }            
        }

        /// <summary>
        /// The new drawing buffer and name are applied only when an item with that ID exists;
        /// updates for unknown IDs are ignored.
        /// </summary>
        void Presenter_ThumbnailUpdated(object sender, ThumbnailViewPresenter.ModelThumbnailEventArgs e)
        {
            if (_listView.Items.TryGetValue(e.Thumbnail.ID, out var itemData))
            {
                itemData.Primitives = e.Thumbnail.GetDrawingBuffer(e.Thumbnail.ViewTypeCreatedIn, DrawingBufferArgs.Default);
                itemData.Text = e.Thumbnail.EntityName;
            }
        }

        void Presenter_ThumbnailRemoved(object sender, ThumbnailViewPresenter.ModelThumbnailEventArgs e)
        {
            _listView.Items.Remove(e.Thumbnail.ID);
        }

        void Presenter_ThumbnailAdded(object sender, ThumbnailViewPresenter.ModelThumbnailEventArgs e)
        {
            CreateThumbnail(e.Thumbnail);
        }

        /// <summary>
        /// The clicked entry's text is the rule name, which works because GenerateGroupByButtons
        /// creates each entry with that name as its text. CreateGroup merges into any group that
        /// already has the same ID.
        /// </summary>
        void GroupByItem_Click(object sender, EventArgs e)
        {
            var tsItem = (ToolStripMenuItem)sender;
            foreach(var group in _presenter.GroupByRule(tsItem.Text))
            {
                CreateGroup(group);
            }
        }

        void TrackBarImageSize_ValueChanged(object sender, EventArgs e)
        {
            _listView.ImageSize = new System.Drawing.Size(_trackBarImageSize.Value, _trackBarImageSize.Value);
        }

        void BtnMinus_Click(object sender, EventArgs e)
        {
            // The clamp matters because TrackBar.Value throws outside Minimum to Maximum. With
            // range 64 to 256 and step 64, minus at 64 stays at 64 and plus at 256 stays at 256.
            _trackBarImageSize.Value = Math.Max(_trackBarImageSize.Value - _trackBarImageSize.SmallChange, _trackBarImageSize.Minimum);
        }

        void BtnPlus_Click(object sender, EventArgs e)
        {
            _trackBarImageSize.Value = Math.Min(_trackBarImageSize.Value + _trackBarImageSize.SmallChange, _trackBarImageSize.Maximum);
        }

        void BtnCreateGroup_Click(object sender, EventArgs e)
        {
            // Adds an empty group with the default localized title.
            var group = new ThumbnailGroupData(Strings.Text(Strings.ID.idtString_4411));
            _listView.Groups.Add(group);
        }

        /// <summary>
        /// Only adds names that are not already keys, so repeated calls do not duplicate entries.
        /// Each entry's Name is set to its text so that ContainsKey can find it. Entries are
        /// removed only by ClearGroupByButtons or InvalidateView.
        /// </summary>
        void GenerateGroupByButtons(IEnumerable<string> names)
        {
            // Add new items
            foreach (var name in names)
            {
                if (!_btnGroupBy.DropDownItems.ContainsKey(name))
                {
                    var item = new ToolStripMenuItem(name)
                    {
                        Name = name //Key
                    };
                    item.Click += GroupByItem_Click;
                    _btnGroupBy.DropDownItems.Add(item);
                }
            }
            // This only ever shows the button; hiding it is left to ClearGroupByButtons.
            if (_btnGroupBy.DropDownItems.Count > 0)
            {
                _btnGroupBy.Visible = true;
            }
        }

        void ClearGroupByButtons()
        {
            _btnGroupBy.DropDownItems.Clear();
            _btnGroupBy.Visible = false;
        }

        /// <summary>
        /// Gets or creates the group by ID. An existing group keeps its current text, and only
        /// thumbnails missing from it are added.
        /// </summary>
        ThumbnailGroupData CreateGroup(ModelThumbnailGroup group)
        {
            if (!_listView.Groups.TryGetValue(group.ID, out var item))
            {
                item = new ThumbnailGroupData(group.ID, group.Text);
                _listView.Groups.Add(item);
            }

            // Add any items not already in it.
            foreach (var mt in new List<IModelThumbnail>(group.Thumbnails))
            {
                if (!item.Items.ContainsKey(mt.ID))
                {
                    // CreateThumbnail returns the list's existing item when one with that ID is
                    // already present.
                    item.Items.Add(CreateThumbnail(mt));
                }
            }

            return item;
        }

        /// <summary>
        /// Gets or creates the list item keyed by entity ID. A new item gets the entity as its Tag
        /// and takes its checked state from the router's visibility after it has been added.
        /// </summary>
        ThumbnailItemData CreateThumbnail(IModelThumbnail entity)
        {
            if (!_listView.Items.TryGetValue(entity.ID, out var item))
            {
                item = new ThumbnailItemData(entity.ID, entity.EntityName, entity.GetDrawingBuffer(entity.ViewTypeCreatedIn, DrawingBufferArgs.Default));
                item.Tag = entity;
                _listView.Items.Add(item);
                item.Checked = _parent.ViewRouter.GetEntityVisibility(entity.ID);
            }
            return item;
        }

        /// <summary>
        /// Re-attaching the same presenter returns early, so its handlers are not subscribed twice.
        /// Switching presenters relies on DeattachPresenter to remove the old handlers.
        /// </summary>
        internal void AttachPresenter(ThumbnailViewPresenter presenter)
        {
            if (_presenter == presenter)
            {
                return;
            }
            
            _presenter = presenter;
            _presenter.ThumbnailAdded += Presenter_ThumbnailAdded;
            _presenter.ThumbnailRemoved += Presenter_ThumbnailRemoved;
            _presenter.ThumbnailUpdated += Presenter_ThumbnailUpdated;
            // Items are built before groups so that CreateGroup finds them already present;
            // BeginUpdate and EndUpdate batch the list changes.
            _listView.BeginUpdate();
            foreach (var mt in _presenter.Items)
            {
                CreateThumbnail(mt);
            }
            foreach (var group in _presenter.Groups)
            {
                 CreateGroup(group);
            }
            GenerateGroupByButtons(_presenter.GetGroupByRules(false));
            Enabled = true;
            _listView.EndUpdate();
            
        }

        /// <summary>
        /// Pushes every item's checked state to the router and the active drawing view, then
        /// refreshes once. It does nothing without a presenter or when the active view is not a
        /// DrawingView, and items whose Tag is not an IEntityID are skipped.
        /// </summary>
        internal void SyncVisibilityData()
        {
            if(_presenter != null)
            {
                if (MainFrame.ActiveView is DrawingView drawingView)
                {
                    foreach (var item in _listView.Items)
                    {
                        if (item.Tag is IEntityID tag)
                        {
                            _parent.ViewRouter.SetEntityVisibility(tag, item.Checked);
                            drawingView.SetEntityVisibility(tag, item.Checked);
                        }
                    }
                    drawingView.DoRefresh();
                }                              
            }
        }

        /// <summary>
        /// Also works with no presenter attached; only the unsubscribe step is skipped.
        /// </summary>
        internal void DeattachPresenter()
        {
            _listView.BeginUpdate();
            if (_presenter != null)
            {
                _presenter.ThumbnailAdded -= Presenter_ThumbnailAdded;
                _presenter.ThumbnailRemoved -= Presenter_ThumbnailRemoved;
                _presenter.ThumbnailUpdated -= Presenter_ThumbnailUpdated;
            }
            _presenter = null;
            _listView.Items.Clear();
            _listView.Groups.Clear();
            _listView.EndUpdate();
            ClearGroupByButtons();
            Enabled = false;
        }

        /// <summary>
        /// Clears the Group By entries but leaves the button's visibility unchanged. The flag makes
        /// the next UpdateData recreate all of the presenter's groups.
        /// </summary>
        internal void InvalidateView()
        {
            if(_presenter != null)
            {
                _listView.BeginUpdate();
                _presenter.Flush();
                _listView.Items.Clear();
                _listView.Groups.Clear();
                _listView.EndUpdate();
                _btnGroupBy.DropDownItems.Clear();
                _updateAllGroups = true;
            }
            
        }

        /// <summary>
        /// The presenter's Update runs between BeginUpdate and EndUpdate, so any list changes made
        /// during it are batched. Groups are rebuilt only after an InvalidateView.
        /// </summary>
        internal void UpdateData()
        {
            if(_presenter != null)
            {
                _listView.BeginUpdate();
                _presenter.Update();
                _listView.EndUpdate();
                GenerateGroupByButtons(_presenter.GetGroupByRules(true));
                if (_updateAllGroups)
                {
                    foreach (var group in _presenter.Groups)
                    {
                        CreateGroup(group);
                    }
                    _updateAllGroups = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThumbnailViewControl));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._btnCreateGroup = new System.Windows.Forms.ToolStripButton();
            this._btnGroupBy = new System.Windows.Forms.ToolStripDropDownButton();
            this._panelFooter = new System.Windows.Forms.Panel();
            this._btnMinus = new System.Windows.Forms.Button();
            this._btnPlus = new System.Windows.Forms.Button();
            this._trackBarImageSize = new System.Windows.Forms.TrackBar();
            this._listView = new Daldaren.Shared.UI.ThumbnailListView.ThumbnailListView();
            this._toolStrip.SuspendLayout();
            this._panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._trackBarImageSize)).BeginInit();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnCreateGroup,
            this._btnGroupBy});
            this._toolStrip.Location = new System.Drawing.Point(0, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new System.Drawing.Size(353, 25);
            this._toolStrip.TabIndex = 0;
            this._toolStrip.Text = "Tool Strip";
            // 
            // _btnCreateGroup
            // 
            this._btnCreateGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._btnCreateGroup.Image = ((System.Drawing.Image)(resources.GetObject("_btnCreateGroup.Image")));
            this._btnCreateGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnCreateGroup.Name = "_btnCreateGroup";
            this._btnCreateGroup.Size = new System.Drawing.Size(81, 22);
            this._btnCreateGroup.Text = "Create Group";
            this._btnCreateGroup.Click += new System.EventHandler(this.BtnCreateGroup_Click);
            // 
            // _btnGroupBy
            // 
            this._btnGroupBy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._btnGroupBy.Image = ((System.Drawing.Image)(resources.GetObject("_btnGroupBy.Image")));
            this._btnGroupBy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnGroupBy.Name = "_btnGroupBy";
            this._btnGroupBy.Size = new System.Drawing.Size(69, 22);
            this._btnGroupBy.Text = "Group By";
            // 
            // _panelFooter
            // 
            this._panelFooter.BackColor = System.Drawing.SystemColors.Control;
            this._panelFooter.Controls.Add(this._btnMinus);
            this._panelFooter.Controls.Add(this._btnPlus);
            this._panelFooter.Controls.Add(this._trackBarImageSize);
            this._panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelFooter.Location = new System.Drawing.Point(0, 511);
            this._panelFooter.Name = "_panelFooter";
            this._panelFooter.Size = new System.Drawing.Size(353, 39);
            this._panelFooter.TabIndex = 1;
            // 
            // _btnMinus
            // 
            this._btnMinus.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this._btnMinus.FlatAppearance.BorderSize = 0;
            this._btnMinus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnMinus.Location = new System.Drawing.Point(3, 14);
            this._btnMinus.Name = "_btnMinus";
            this._btnMinus.Padding = new System.Windows.Forms.Padding(0, 0, 2, 1);
            this._btnMinus.Size = new System.Drawing.Size(16, 16);
            this._btnMinus.TabIndex = 2;
            this._btnMinus.UseVisualStyleBackColor = true;
            this._btnMinus.Click += new System.EventHandler(this.BtnMinus_Click);
            // 
            // _btnPlus
            // 
            this._btnPlus.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this._btnPlus.FlatAppearance.BorderSize = 0;
            this._btnPlus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnPlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnPlus.Location = new System.Drawing.Point(129, 14);
            this._btnPlus.Name = "_btnPlus";
            this._btnPlus.Padding = new System.Windows.Forms.Padding(0, 0, 2, 1);
            this._btnPlus.Size = new System.Drawing.Size(16, 16);
            this._btnPlus.TabIndex = 1;
            this._btnPlus.UseVisualStyleBackColor = true;
            this._btnPlus.Click += new System.EventHandler(this.BtnPlus_Click);
            // 
            // _trackBarImageSize
            // 
            this._trackBarImageSize.BackColor = System.Drawing.SystemColors.Control;
            this._trackBarImageSize.LargeChange = 64;
            this._trackBarImageSize.Location = new System.Drawing.Point(22, 3);
            this._trackBarImageSize.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._trackBarImageSize.Maximum = 256;
            this._trackBarImageSize.Minimum = 64;
            this._trackBarImageSize.Name = "_trackBarImageSize";
            this._trackBarImageSize.Size = new System.Drawing.Size(104, 45);
            this._trackBarImageSize.SmallChange = 64;
            this._trackBarImageSize.TabIndex = 0;
            this._trackBarImageSize.TickFrequency = 64;
            this._trackBarImageSize.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this._trackBarImageSize.Value = 64;
            // 
            // _listView
            // 
            this._listView.AutoScroll = true;
            this._listView.AutoSort = true;
            this._listView.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._listView.BorderWidth = 6;
            this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listView.ImageSize = new System.Drawing.Size(96, 96);
            this._listView.ItemPadding = 2;
            this._listView.ItemSpacing = 24;
            this._listView.Location = new System.Drawing.Point(0, 25);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(353, 486);
            this._listView.TabIndex = 0;
            // 
            // ThumbnailViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._listView);
            this.Controls.Add(this._panelFooter);
            this.Controls.Add(this._toolStrip);
            this.Name = "ThumbnailViewControl";
            this.Size = new System.Drawing.Size(353, 550);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._panelFooter.ResumeLayout(false);
            this._panelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._trackBarImageSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Source of MainFrame and of the ViewRouter.
        /// </summary>
        ThumbnailView _parent;
        ThumbnailViewPresenter _presenter;
        private MainFrame MainFrame => _parent.MainFrm;

        internal ThumbnailViewPresenter Presenter => _presenter;

        /// <summary>
        /// Set by InvalidateView and cleared by UpdateData once it has rebuilt the groups.
        /// </summary>
        bool _updateAllGroups;
        
        System.ComponentModel.IContainer components;
        ToolStrip _toolStrip;
        ToolStripButton _btnCreateGroup;
        ToolStripDropDownButton _btnGroupBy;
        Panel _panelFooter;
        /// <summary>
        /// Range 64 to 256 in steps of 64 gives thumbnail sizes of 64, 128, 192 or 256.
        /// </summary>
        TrackBar _trackBarImageSize;
        Daldaren.Shared.UI.ThumbnailListView.ThumbnailListView _listView;
        Button _btnMinus;
        Button _btnPlus;
    }
}
