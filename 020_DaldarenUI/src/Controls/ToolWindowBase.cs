/*
 * Gives tool windows their default behaviour, which derived windows override: no window type, a
 * fixed name, and ToolWindowChange returning false to mean the update was not handled.
 */
using System.Windows.Forms;

using Daldaren.Shared;

namespace Daldaren.UI.Controls
{
    public class ToolWindowBase : UserControl, IToolWindow
    {
        Daldaren.UI.MainFrame mainForm;

        public virtual ToolWindowTypes WindowType
        {
            get { return ToolWindowTypes.None; }
        }

        public virtual string WindowName
        {
            get { return "ToolWindowBase"; }
        }

        public virtual bool ToolWindowChange(ToolWindowUpdate windowUpdate)
        {
            return false;
        }

        public Daldaren.UI.MainFrame MainForm
        {
            get { return this.mainForm; }
        }

        public ToolWindowBase(Daldaren.UI.MainFrame mainForm)
            : base()
        {
            this.mainForm = mainForm;
            // WindowName is virtual, so a derived override runs here before the derived
            // constructor body; Name becomes, for example, ToolWindow_MemberProfile.
            this.Text = WindowName;
            this.Name = "ToolWindow_" + this.GetType().Name;
        }

        public ToolWindowBase()
            : this(null)
        {
        }
    }
}
