/*
 * Dialog for picking, adding, renaming and deleting named filters, with a name text box and a
 * sorted list box kept in step. The caller fills FilterListItems before showing it, OnLoad copies
 * those items into the list box, and the state changes are made on the same objects. Typing
 * selects the matching list entry, and selecting an entry copies its name into the text box. A
 * shared flag stops the two handlers from feeding each other. On OK, items added during the
 * session are appended to FilterListItems, so the caller reads each item's State to see what
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.UI
{
    public partial class FilterEditDialog : Form
    {
        /// <summary>
        /// UpToDate means untouched, New means added in this dialog, Replaced means overwritten or
        /// renamed, and Deleted means removed from the list box.
        /// </summary>
        public enum FilterItemState
        {
            UpToDate,
            New,
            Replaced,
            Deleted
        }

        public class FilterListItem
        {
            public FilterListItem(string text, FilterItemState state, object tag)
            {
                DisplayText = text;
                State = state;
                Tag = tag;
            }

            public FilterListItem(string text)
            {
                DisplayText = text;
                State = UI.FilterEditDialog.FilterItemState.UpToDate;
            }

            public UI.FilterEditDialog.FilterItemState State { get; set; }
            public object Tag { get; set; }
            public string DisplayText { get; set; }
            public bool Selected { get; set; }

            /// <summary>
            /// Adds a marker for pending changes: "Daily" in state New shows as "Daily+", and in
            /// state Replaced as "Daily*". The list box shows and sorts items by this text.
            /// </summary>
            public override string ToString()
            {
                string tag = string.Empty;
                switch (State)
                {
                    case UI.FilterEditDialog.FilterItemState.New:
                        tag = "+";
                        break;
                    case UI.FilterEditDialog.FilterItemState.Replaced:
                        tag = "*";
                        break;
                }
                return string.Format("{0}{1}", DisplayText, tag);
            }
        }

        /// <summary>
        /// Fill before the dialog loads; later additions are not copied into the list box.
        /// </summary>
        public List<UI.FilterEditDialog.FilterListItem> FilterListItems
        {
            get { return filterListItems; }
        }

        public string SelectedFilterName
        {
            get { return textBoxFilterName.Text; }
        }

        /// <summary>
        /// Hiding Delete widens New by the delete width plus 6 px spacing: 64 + (23 + 6) = 93 px.
        /// Showing it again shrinks New back by the same amount.
        /// </summary>
        public bool AllowFilterNameDelete
        {
            get { return allowFilterNameDelete; }
            set
            {
                if (allowFilterNameDelete != value)
                {
                    allowFilterNameDelete = value;
                    buttonDelete.Visible = value;
                    int spacing = 6;
                    int widthChange = (buttonDelete.Width + spacing) * (value ? -1 : 1);
                    buttonNew.Size = new Size(buttonNew.Width + widthChange, buttonNew.Height);
                }
            }
        }

        private List<UI.FilterEditDialog.FilterListItem> filterListItems =
            new List<UI.FilterEditDialog.FilterListItem>();

        /// <summary>
        /// Set while one of the two sync handlers runs, so the change it makes to the other control
        /// does not echo back.
        /// </summary>
        private bool processsingUserEvent;
        /// <summary>
        /// Guards against re-entry while button states are being refreshed.
        /// </summary>
        private bool updatingActiveFilterControls;
        private bool allowFilterNameDelete = true;

        /// <summary>
        /// The two label texts come from the caller; a null or empty default name falls back to a
        /// localized default.
        /// </summary>
        public FilterEditDialog(string labelFilterName, string labelFilters, string defaultFilterName = null)
        {
            InitializeComponent();
            WindowSaver.RegisterWindow(this);

            Icon = ImageArchiveCustom.GetCommonIcon("app.ico");
            Text = Strings.Text(Strings.ID.FilterEditDialog_Title);
            this.labelFilterName.Text = labelFilterName;
            this.labelFilters.Text = labelFilters;
            buttonOk.Text = Strings.Text(Strings.ID.Common_Ok);
            buttonCancel.Text = Strings.Text(Strings.ID.Cancel);
            buttonDelete.Image = ImageArchiveCustom.GetCommonImage("general.delete.ico");

            listBoxFilters.SelectedIndexChanged += ListBoxFilters_SelectedIndexChanged;
            listBoxFilters.DrawMode = DrawMode.OwnerDrawFixed;
            listBoxFilters.DrawItem += ListBoxFilters_DrawItem;
            // Sorting is by ToString, so pending markers like "+" take part in the order.
            listBoxFilters.Sorted = true;
            // Nothing is selected yet, so this puts New into Add mode and disables Delete.
            UpdateActiveFilterControls();

            textBoxFilterName.Text = string.IsNullOrEmpty(defaultFilterName)
                ? Strings.Text(Strings.ID.FilterEditDialog_NameDefault)
                : defaultFilterName;
            // Attached only after the initial text is set, so that assignment does not run a
            // search against the still-empty list.
            textBoxFilterName.TextChanged += TextBoxFilterName_TextChanged;
            textBoxFilterName.HideSelection = false;
            textBoxFilterName.KeyPress += TextBoxFilterName_KeyPress;
            buttonNew.Click += Button_Click;
            buttonDelete.Click += Button_Click;
            buttonOk.Click += Button_Click;
            buttonCancel.Click += Button_Click;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Fills the list box from the caller's items and selects the entry whose shown text
        /// exactly matches the starting name, if any.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            listBoxFilters.BeginUpdate();
            foreach (UI.FilterEditDialog.FilterListItem filter in filterListItems)
            {
                listBoxFilters.Items.Add(filter);
            }
            int index = listBoxFilters.FindStringExact(textBoxFilterName.Text);
            if (index >= 0)
            {
                listBoxFilters.SetSelected(index, true);
            }
            listBoxFilters.EndUpdate();
            base.OnLoad(e);
        }

        #region Event/Interface Functions

        private void ListBoxFilters_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 is drawn for an empty list and has no item to paint.
            if (e.Index < 0) return;

            FilterListItem item = (UI.FilterEditDialog.FilterListItem)listBoxFilters.Items[e.Index];
            using (SolidBrush backBrush = new SolidBrush(e.BackColor))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }
            using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(item.ToString(), e.Font, textBrush, e.Bounds, StringFormat.GenericDefault);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Selects the entry whose name equals the typed text, trimmed and ignoring case, or clears
        /// the selection when none matches.
        /// </summary>
        private void TextBoxFilterName_TextChanged(object sender, EventArgs e)
        {
            if (processsingUserEvent) return;
            processsingUserEvent = true;

            string searchString = textBoxFilterName.Text.ToLower().Trim();
            int foundItemIndex = -1;
            for (int i = 0; i < listBoxFilters.Items.Count; i++)
            {
                string itemText = ((FilterEditDialog.FilterListItem)listBoxFilters.Items[i]).DisplayText.ToLower();
                if (searchString == itemText)
                {
                    foundItemIndex = i;
                    break;
                }
            }

            var originalSelectedIndex = listBoxFilters.SelectedIndex;
            // Setting the index raises SelectedIndexChanged, but the flag makes that handler
            // return without overwriting the text being typed.
            listBoxFilters.SelectedIndex = foundItemIndex;
            if (originalSelectedIndex != foundItemIndex)
            {
                listBoxFilters.Invalidate();
            }

            UpdateActiveFilterControls();

            processsingUserEvent = false;
        }

        /// <summary>
        /// Enter acts like clicking Add/Update when that button is enabled, and '&lt;' and '&gt;'
        /// are refused as name characters.
        /// </summary>
        private void TextBoxFilterName_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\r':
                    if (buttonNew.Enabled)
                    {
                        Button_Click(buttonNew, new EventArgs());
                    }
                    e.Handled = true;
                    break;
                case '<':
                case '>':
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen entry's name into the text box, selects it all and focuses it; the
        /// TextChanged this assignment raises returns early because of the flag.
        /// </summary>
        private void ListBoxFilters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (processsingUserEvent) return;
            processsingUserEvent = true;

            if (listBoxFilters.SelectedIndex != -1)
            {
                textBoxFilterName.Text = ((UI.FilterEditDialog.FilterListItem)listBoxFilters.SelectedItem).DisplayText;
                textBoxFilterName.Select(0, textBoxFilterName.TextLength);
                textBoxFilterName.Select();
            }
            UpdateActiveFilterControls();

            processsingUserEvent = false;
        }

        /// <summary>
        /// With a selection, New reads Update and works only on UpToDate items, so an item already
        /// marked Replaced cannot be updated again. Without a selection, it reads Add.
        /// </summary>
        private void UpdateActiveFilterControls()
        {
            if (updatingActiveFilterControls) return;
            updatingActiveFilterControls = true;

            SuspendLayout();
            listBoxFilters.SuspendLayout();

            FilterListItem selItem = (FilterListItem)listBoxFilters.SelectedItem;
            if (selItem != null)
            {
                buttonNew.Text = Strings.Text(Strings.ID.FilterEditDialog_Update);
                buttonDelete.Enabled = true;
                buttonNew.Enabled = (selItem.State == UI.FilterEditDialog.FilterItemState.UpToDate);
            }
            else
            {
                buttonNew.Text = Strings.Text(Strings.ID.FilterEditDialog_Add);
                buttonDelete.Enabled = false;
                buttonNew.Enabled = true;
            }

            // OK is enabled once any caller item has left UpToDate or the list box holds a New
            // item; otherwise there is nothing to save.
            bool okState = false;
            foreach (FilterListItem f in filterListItems)
            {
                if (f.State != FilterItemState.UpToDate)
                {
                    okState = true;
                    break;
                }
            }
            foreach (FilterListItem item in listBoxFilters.Items)
            {
                if (item.State == FilterItemState.New)
                {
                    okState = true;
                }
                // Keeps each item's Selected flag matching the list box's selection.
                item.Selected = (selItem == item);
            }
            buttonOk.Enabled = okState;

            listBoxFilters.ResumeLayout();
            ResumeLayout();

            updatingActiveFilterControls = false;
        }

        /// <summary>
        /// Handles all four buttons and always refreshes the button states at the end.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            FilterListItem selItem = (FilterListItem)listBoxFilters.SelectedItem;
            if (sender == buttonNew)
            {
                if (selItem == null)
                {
                    string newName = textBoxFilterName.Text.Trim();
                    // For example, " <Daily> " becomes "Daily"; typed angle brackets are blocked,
                    // but this also strips pasted ones.
                    newName = newName.Trim('<', '>');
                    FilterItemState itemState = UI.FilterEditDialog.FilterItemState.New;
                    // A name matching a caller item exactly, including case, marks that item
                    // Replaced; if it was earlier removed from the list box, that same object is
                    // re-added.
                    foreach (FilterListItem item in filterListItems)
                    {
                        if (item.DisplayText == newName)
                        {
                            itemState = UI.FilterEditDialog.FilterItemState.Replaced;
                            item.State = itemState;
                            if (!listBoxFilters.Items.Contains(item))
                            {
                                selItem = item;
                            }
                            break;
                        }
                    }
                    if (selItem == null)
                    {
                        // Otherwise a fresh item is created, in state New or Replaced depending on
                        // whether a caller item had that name.
                        selItem = new FilterListItem(newName, itemState, null);
                    }
                    listBoxFilters.Items.Add(selItem);
                    listBoxFilters.SelectedItem = selItem;
                }
                else
                {
                    // Update renames the selected item to the raw text box contents, without
                    // trimming, and marks it Replaced.
                    selItem.DisplayText = textBoxFilterName.Text;
                    selItem.State = UI.FilterEditDialog.FilterItemState.Replaced;
                    listBoxFilters.Invalidate();
                }
                // Focus moves to OK, since a change now exists to confirm.
                ActiveControl = buttonOk;
            }
            else if (sender == buttonDelete)
            {
                if (selItem != null)
                {
                    // The state lands on the object itself, so a deleted caller item stays in
                    // FilterListItems marked Deleted while leaving the list box.
                    selItem.State = UI.FilterEditDialog.FilterItemState.Deleted;
                    selItem.Selected = false;
                    listBoxFilters.Items.RemoveAt(listBoxFilters.SelectedIndex);
                }
            }
            else if (sender == buttonOk)
            {
                // Only New items are appended; Replaced and Deleted changes to caller items were
                // already made in place.
                foreach (UI.FilterEditDialog.FilterListItem item in listBoxFilters.Items)
                {
                    if (item.State == UI.FilterEditDialog.FilterItemState.New)
                    {
                        filterListItems.Add(item);
                    }
                }
                DialogResult = DialogResult.OK;
            }
            else if (sender == buttonCancel)
            {
                DialogResult = DialogResult.Cancel;
            }

            UpdateActiveFilterControls();
        }
        #endregion

    }
}
