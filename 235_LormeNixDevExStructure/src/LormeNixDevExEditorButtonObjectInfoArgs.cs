using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Provides an interface for LormeNix to access the Devexpress EditorButtonObjectInfoArgs
    /// </summary>
    public class LormeNixDevExEditorButtonObjectInfoArgs
    {
        private EditorButtonObjectInfoArgs _wrappedEditorButtonObjectInfoArgs;

        /// <summary>
        /// provides access to the wrapped args
        /// </summary>
        internal EditorButtonObjectInfoArgs WrappedArgs
        {
            get { return _wrappedEditorButtonObjectInfoArgs; }
        }
        /// <summary>
        /// Creates arguments from a LormeNix button.
        /// </summary>
        /// <param name="button"></param>
        public LormeNixDevExEditorButtonObjectInfoArgs(LormeNixDevExEditorButton button)
        {
            // Each set of args gets its own new, empty AppearanceObject; only the button is shared
            // with the wrapper passed in.
            _wrappedEditorButtonObjectInfoArgs = new EditorButtonObjectInfoArgs(button.WrappedEditorButton, new DevExpress.Utils.AppearanceObject());
        }

        /// <summary>
        /// Gets the button from the args.
        /// </summary>
        public LormeNixDevExEditorButton Button
        {
            get
            {
                // Returns a new wrapper around the same EditorButton each time, so changes made
                // through it reach the args' button.
                return new LormeNixDevExEditorButton(_wrappedEditorButtonObjectInfoArgs.Button);
            }
        }

        /// <summary>
        /// Sets the arguments Transparent value.
        /// </summary>
        public bool Transparent
        {
            get
            {
                return _wrappedEditorButtonObjectInfoArgs.Transparent;
            }
            set
            {
                _wrappedEditorButtonObjectInfoArgs.Transparent = value;
            }
        }

        /// <summary>
        /// Gets or Sets the state of the args.
        /// </summary>
        public LormeNixDevExObjectState State
        {
            get
            {
                // State is translated on each access by ObjectStateConverter in both directions.
                return ObjectStateConverter.ConvertFromDevExpress(
                    _wrappedEditorButtonObjectInfoArgs.State);
            }
            set
            {
                _wrappedEditorButtonObjectInfoArgs.State =
                    ObjectStateConverter.ConvertFromLormeNix(value);
            }
        }

        /// <summary>
        /// Gets or set the arguments Bounds
        /// </summary>
        public Rectangle Bounds
        { get { return _wrappedEditorButtonObjectInfoArgs.Bounds; }
            set { _wrappedEditorButtonObjectInfoArgs.Bounds = value; }
        }

        /// <summary>
        /// Gets or sets the arguments Cache.
        /// </summary>
        public LormeNixDevExGraphicsCache Cache
        {
            get { return new LormeNixDevExGraphicsCache(_wrappedEditorButtonObjectInfoArgs.Cache); }
            // Throws a NullReferenceException when value is null, because WrappedGraphicsCache is
            // read from it before the assignment.
            set { _wrappedEditorButtonObjectInfoArgs.Cache = value.WrappedGraphicsCache; }
        }
    }
}
