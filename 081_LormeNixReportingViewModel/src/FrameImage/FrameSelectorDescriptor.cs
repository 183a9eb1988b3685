using LormeNix.Reporting.FrameImageHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// Describes an instance of a frame selector.
    /// Used by FrameSelectionHelper.
    /// </summary>
    public class FrameSelectorDescriptor
    {
        private string _assemblyPath;
        private IFrameSelector _instance;

        /// <summary>
        /// Gets the relative or absolute path to the assembly DLL.
        /// </summary>
        public string AssemblyPath
        {
            get { return _assemblyPath; }
        }

        /// <summary>
        /// Gets an instance of the frame selector, instantiated from DLL.
        /// </summary>
        public IFrameSelector SelectorInstance
        {
            get { return _instance; }
        }

        public FrameSelectorDescriptor(string assemblyPath, IFrameSelector instance)
        {
            // Stores the assembly name as given by the region mapping, not the combined full path.
            _assemblyPath = assemblyPath;
            _instance = instance;
        }

        public override string ToString()
        {
            // Example output: "Frames.dll: Wall frame - Selects a wall frame".
            return string.Format("{0}: {1} - {2}", _assemblyPath, _instance.DisplayName, _instance.Description);
        }
    }
}
