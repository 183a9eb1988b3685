// Stand-in for more of ActiproSoftware.Windows.Controls.Ribbon.Controls.Button (ActiproSoftware.Ribbon.Wpf),
// as the projects shell's update group (part 182) uses it: a button made for a command.
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public partial class Button
    {
        public Button()
        {
        }

        /// <summary>A button that runs the command when clicked.</summary>
        public Button(ICommand command)
        {
            Command = command;
        }
    }
}
