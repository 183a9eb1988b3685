using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.UI.Views.SearchAndView;

namespace Daldaren.UI
{
    /// <summary>
    /// The search-and-view's choice of the groups it shows: the groups in a tree of check boxes
    /// (core, custom, component, member and other groups), each checked as the map given says. After
    /// OK the caller reads each group's choice with GetGroupVisibility.
    /// </summary>
    internal class GroupChooserDialog : Form
    {
        private readonly GroupChooserTreeView _tree;

        public GroupChooserDialog(Dictionary<ModelDataGroupKey, bool> groupVisibilityMap)
        {
            Text = Strings.Text(Strings.ID.SearchAndView_GroupView);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(320, 420);

            _tree = new GroupChooserTreeView { Dock = DockStyle.Fill };
            _tree.PopulateTree(groupVisibilityMap ?? new Dictionary<ModelDataGroupKey, bool>());

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            Controls.Add(_tree);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Whether the group is checked in the tree (shown); the group is one of those the dialog was
        /// given (the concrete group is never shown).
        /// </summary>
        public bool GetGroupVisibility(ModelDataGroupKey groupKey)
        {
            return _tree.GetGroupVisibility(groupKey);
        }
    }
}
