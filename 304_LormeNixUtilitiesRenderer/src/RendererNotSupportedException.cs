/*
 * Exception raised when a requested renderer cannot be used; its message combines a fixed
 * explanation with caller-supplied type and details.
 */
using System;

namespace LormeNix.Utilities.Renderer
{
    [Serializable]
    public class RendererNotSupportedException : Exception
    {
        /// <summary>
        /// The message puts the renderer type and then the error details each on a separate line
        /// after the fixed sentence.
        /// </summary>
        public RendererNotSupportedException(string rendererType, string errorDetails)
            : base(String.Format("The requested renderer is currently not supported or unavailable due to device and/or driver limitations.\nRenderer Type: {0}\n{1}", rendererType, errorDetails))
        {
        }
    }
}
