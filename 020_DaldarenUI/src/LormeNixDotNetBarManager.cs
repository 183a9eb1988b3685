using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Daldaren.UI
{
    /// <summary>
    /// The frame's bar manager: a DotNetBarManager that belongs to the frame it is created for. CommandInterface
    /// creates one per frame and sets it up (dock sites, styles, layout events). It also knows the key codes the
    /// program's own Alt shortcuts use (OfsShortcutKeyCodes, loaded when an Alt press reaches the frame unhandled), so
    /// that with InitializeCallBacks done, Alt with one of those keys goes to the program and closes any open bar popup
    /// instead of being taken by the bars.
    /// </summary>
    public class LormeNixDotNetBarManager : DotNetBarManager
    {
        private readonly HashSet<Keys> ofsShortcutKeyCodes = new HashSet<Keys>();
        private Form callbackForm;

        public LormeNixDotNetBarManager(Form parentForm)
        {
            ParentForm = parentForm;
        }

        /// <summary>The keys that, with Alt, are the program's own shortcuts.</summary>
        public IEnumerable<Keys> OfsShortcutKeyCodes
        {
            get { return ofsShortcutKeyCodes; }
            set
            {
                ofsShortcutKeyCodes.Clear();
                if (value != null)
                    ofsShortcutKeyCodes.UnionWith(value);
            }
        }

        /// <summary>Hooks the manager's key callback to the parent form; calling it again changes nothing.</summary>
        public void InitializeCallBacks()
        {
            if (callbackForm == ParentForm || ParentForm == null)
                return;
            if (callbackForm != null)
                callbackForm.KeyDown -= ParentForm_KeyDown;
            callbackForm = ParentForm;
            callbackForm.KeyDown += ParentForm_KeyDown;
        }

        private void ParentForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt && ofsShortcutKeyCodes.Contains(e.KeyCode))
                ClosePopups();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && callbackForm != null)
            {
                callbackForm.KeyDown -= ParentForm_KeyDown;
                callbackForm = null;
            }
            base.Dispose(disposing);
        }
    }
}
