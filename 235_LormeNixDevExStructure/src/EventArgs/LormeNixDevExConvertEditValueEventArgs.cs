using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx convert edit value event args.
    /// </summary>
    public class LormeNixDevExConvertEditValueEventArgs
    {
        private ConvertEditValueEventArgs _wrappedConvertEditValueEventArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExConvertEditValueEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExConvertEditValueEventArgs(ConvertEditValueEventArgs args)
        {
            _wrappedConvertEditValueEventArgs = args;
        }
        /// <summary>
        /// gets or sets a value that specifies whether the grid control should process the converting event, or a custom handler.
        /// When the Boolean value is true, indicates that the control does not process the converting event by itself; otherwise, it does.
        /// </summary>
        public bool Handled
        {
            // Handled and Value both write through to the editor's conversion args, so set them
            // inside the handler.
            get { return _wrappedConvertEditValueEventArgs.Handled; }
            set { _wrappedConvertEditValueEventArgs.Handled = value; }
        }
        /// <summary>
        /// Gets or sets a value to be converted.
        /// </summary>
        public object Value
        {
            get { return _wrappedConvertEditValueEventArgs.Value; }
            set { _wrappedConvertEditValueEventArgs.Value = value; }
        }
    }
}
