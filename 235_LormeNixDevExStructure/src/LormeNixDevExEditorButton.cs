using System.Drawing;
using DevExpress.XtraEditors.Controls;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// provides an interface for LormeNix to access the DevExpress EditorButton.
    /// </summary>
    public class LormeNixDevExEditorButton
    {
        private EditorButton _wrappedEditorButton;

        /// <summary>
        /// Returns the wrapped button.
        /// </summary>
        internal EditorButton WrappedEditorButton
        {
            get { return _wrappedEditorButton; }
        }

        /// <summary>
        /// creates a new button using the passed in predefined type.
        /// </summary>
        /// <param name="preDefs"></param>
        public LormeNixDevExEditorButton(LormeNixDevExButtonPredefines preDefs)
        {
            // The kind is translated to the DevExpress enum through the converter, so only values
            // that ButtonPredefinesEnumConverter handles are valid here.
            _wrappedEditorButton = new EditorButton(ButtonPredefinesEnumConverter.ConvertFromLormeNix(preDefs));
        }

        /// <summary>
        /// Wraps an existing button without copying it, so every property setter changes the
        /// original DevExpress button.
        /// </summary>
        internal LormeNixDevExEditorButton(EditorButton button)
        {
            _wrappedEditorButton = button;
        }

        /// <summary>
        /// Provides the Kind of button it is.
        /// </summary>
        public LormeNixDevExButtonPredefines Kind 
        {
            get
            {
                // Kind is converted on every read and write; no LormeNix-side copy is kept.
                return ButtonPredefinesEnumConverter.ConvertFromDevExpress(_wrappedEditorButton.Kind);
            }
            set
            {
                _wrappedEditorButton.Kind = ButtonPredefinesEnumConverter.ConvertFromLormeNix(value);
            }
        }
        
        /// <summary>
        /// Gets and Sets the buttons image
        /// </summary>
        public Image Image 
        { 
            get 
            {
                return _wrappedEditorButton.Image;
            }
            set
            {
                _wrappedEditorButton.Image = value;
            }
        }
        /// <summary>
        /// gets and sets the buttons width.
        /// </summary>
        public int Width 
        { 
            get 
            {
                return _wrappedEditorButton.Width;
            }
            set
            {
                _wrappedEditorButton.Width = value;
            }

        }

        /// <summary>
        /// Gets and sets the buttons tool tip.
        /// </summary>
        public string ToolTip
        {
            get 
            {
                return _wrappedEditorButton.ToolTip;
            }
            set
            {
                _wrappedEditorButton.ToolTip = value;
            }
        }
    }
}
