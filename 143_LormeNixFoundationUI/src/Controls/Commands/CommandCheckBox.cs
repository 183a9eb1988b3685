using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls.Commands
{
    /// <summary>
    /// A check box that runs its command when clicked; the query builder (part 109) and the
    /// reporting views (part 100) know their command check boxes by this type.
    /// </summary>
    public class CommandCheckBox : CheckBox
    {
    }
}
