using System.Windows.Forms;
using LormeNix.UI.Grids;
using Daldaren.Shared;

namespace Daldaren.UI
{
    // The property pane's buttons of the truss member query commands (part 020's CommandInterface
    // hands it the query bar's command when its sub-commands change): written from that caller.
    public partial class ModelessPropertyGrid
    {
        /// <summary>
        /// Shows a button on the pane's toolbar for each sub-command of the command: a button the
        /// toolbar lacks is added (after the pane's own buttons, in the commands' order, running
        /// its command when clicked); one it has takes the command's state.
        /// </summary>
        public void UpdateToolbar(Command cmd)
        {
            if (cmd == null)
                return;
            foreach (Command subCmd in cmd.SubCommands)
            {
                SortedToolStripButton button = null;
                foreach (ToolStripItem item in toolBarGrid.Items)
                {
                    if (item is SortedToolStripButton sorted && sorted.Tag is int id && id == subCmd.CommandID)
                    {
                        button = sorted;
                        break;
                    }
                }

                if (button == null)
                {
                    button = new SortedToolStripButton(100 + subCmd.OrderMajor * 100 + subCmd.OrderMinor);
                    button.Tag = subCmd.CommandID;
                    button.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    button.Image = RuntimeResourceManager.GetImage(subCmd.CommandIconName);
                    button.ToolTipText = subCmd.DisplayNameWithoutHotkey;
                    button.Click += toolBarButtonCustomHandler;
                    int index = 0;
                    while (index < toolBarGrid.Items.Count &&
                        !(toolBarGrid.Items[index] is SortedToolStripButton other && other.SortOrder > button.SortOrder))
                        index++;
                    toolBarGrid.Items.Insert(index, button);
                }

                button.Enabled = subCmd.Enabled;
                button.Visible = subCmd.Visible;
            }
        }
    }
}
