using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.UI.PopUps
{
    /// <summary>
    /// A dialog in which the user puts the items of a list in order (part 020's order of the
    /// visibility switch categories): each selected item moves up or down, the default order is
    /// asked of the owner (DefaultSortHandler, with the dialog as sender), and OK keeps the order
    /// the list then shows.
    /// </summary>
    public class ListSequencePopUp : Form
    {
        private readonly Button defaultButton = new Button { Text = "Default", AutoSize = true };

        public ListSequencePopUp(string caption)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(320, 400);

            ListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.List,
                MultiSelect = false,
                HideSelection = false,
                FullRowSelect = true
            };

            var upButton = new Button { Text = "Up", AutoSize = true };
            var downButton = new Button { Text = "Down", AutoSize = true };
            upButton.Click += (sender, args) => MoveSelected(-1);
            downButton.Click += (sender, args) => MoveSelected(1);
            defaultButton.Click += (sender, args) => DefaultSortHandler?.Invoke(this, EventArgs.Empty);
            var moveButtons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            moveButtons.Controls.Add(upButton);
            moveButtons.Controls.Add(downButton);
            moveButtons.Controls.Add(defaultButton);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(ListView);
            Controls.Add(moveButtons);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The list the user orders; its items' order is the sequence.
        /// </summary>
        public ListView ListView { get; }

        /// <summary>
        /// Puts the list back in its default order (the Default button shows only when one is given).
        /// </summary>
        public EventHandler DefaultSortHandler { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            defaultButton.Visible = DefaultSortHandler != null;
            base.OnLoad(e);
        }

        /// <summary>
        /// Moves the selected item the given number of places (negative: up), within the list.
        /// </summary>
        private void MoveSelected(int places)
        {
            if (ListView.SelectedItems.Count == 0)
                return;
            ListViewItem item = ListView.SelectedItems[0];
            int index = item.Index + places;
            if (index < 0 || index >= ListView.Items.Count)
                return;
            ListView.BeginUpdate();
            ListView.Items.Remove(item);
            ListView.Items.Insert(index, item);
            item.Selected = true;
            ListView.EndUpdate();
            item.EnsureVisible();
        }
    }

    /// <summary>
    /// A dialog that asks the user for one line of text (part 020's name of a new visibility
    /// favourite).
    /// </summary>
    public static class InputBox
    {
        /// <summary>
        /// Asks for a text under the caption, with the prompt above the box and the default text in
        /// it; the text typed, or null when the user cancels.
        /// </summary>
        public static string GetString(string caption, string prompt, string defaultText)
        {
            return Daldaren.Shared.DisplayProperties.DisplayPropertiesBaseMessaging.ShowInputBox(caption, prompt, defaultText, 0);
        }
    }
}
