using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
    public partial class ExplorerControl
    {
        private partial class ExplorerListView
        {
            /// <summary>
            /// Shows the design summary of the active member (the row last clicked): each column of
            /// the list beside the member's value in it, results in their pass or fail colour,
            /// titled with the member's label. Nothing is shown without an active member.
            /// </summary>
            public void ShowDesignSummary()
            {
                var item = _activeItem?.Tag as MemberItem;
                if (item == null)
                    return;

                using (var form = new Form())
                {
                    form.Text = item.Label;
                    form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowInTaskbar = false;
                    form.Size = new Size(360, 420);

                    var summary = new ListView
                    {
                        Dock = DockStyle.Fill,
                        View = View.Details,
                        FullRowSelect = true,
                        HeaderStyle = ColumnHeaderStyle.None
                    };
                    summary.Columns.Add(string.Empty, 170);
                    summary.Columns.Add(string.Empty, 150);

                    for (int i = 0; i < Columns.Count && i < _activeItem.SubItems.Count; i++)
                    {
                        ListViewItem.ListViewSubItem value = _activeItem.SubItems[i];
                        var row = new ListViewItem(Columns[i].Text.Trim()) { UseItemStyleForSubItems = false };
                        row.SubItems.Add(value.Text, value.ForeColor, summary.BackColor, summary.Font);
                        summary.Items.Add(row);
                    }

                    form.Controls.Add(summary);
                    form.ShowDialog(this);
                }
            }
        }
    }
}
