using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExFilterControl
    {

        private FilterControl _wrappedFilterControl;
        private LormeNixDevExCustomBeforeShowValueEditorEventHandler _customBeforeShowValueEditor;

        /// <summary>
        /// Provides the wrapped FilterControl object.
        /// </summary>
        internal FilterControl WrappedFilterControl
        {
            get { return _wrappedFilterControl; }
        }

        /// <summary>
        /// Creates a new LormeNixFilterControl from a DevExpress FilterControl
        /// </summary>
        /// <param name="cntrl"></param>
        internal LormeNixDevExFilterControl(FilterControl cntrl)
        {
            _wrappedFilterControl = cntrl;
            // Subscribed once per wrapper; creating a second wrapper for the same FilterControl
            // adds a second subscription, and both wrappers raise their own handler.
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            _wrappedFilterControl.BeforeShowValueEditor += WrappedFilterControl_BeforeShowValueEditor;
        }

        /// <summary>
        /// Allows LormeNix to answer the query on what editor we want to use for a control. Calls the Lormenix Handler.
        /// </summary>
        public LormeNixDevExCustomBeforeShowValueEditorEventHandler CustomBeforeShowValueEditor
        {
            get
            {
                return _customBeforeShowValueEditor;
            }
            set
            {
                _customBeforeShowValueEditor = value;
            }
        }

        private void WrappedFilterControl_BeforeShowValueEditor(object sender, ShowValueEditorEventArgs e)
        {
            if (CustomBeforeShowValueEditor != null)
            {
                // A new args wrapper is made for each event. While no handler is set, DevExpress
                // keeps its default editor choice.
                CustomBeforeShowValueEditor(this, new LormeNixDevExShowValueEditorEventArgs(e));
            }
        }
    }
}
