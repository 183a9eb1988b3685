using LormeNix.Common.BusinessEntities;

namespace Daldaren.Serialization
{
    /// <summary>
    /// This class is used to contain the not readily serializable parts of the model object that should be attached to any
    /// deserialized object after the process completes.
    /// </summary>
    public class AdditionalContext
    {
        /// <summary>
        /// The write mode (Instance or File) that was used when writing the model
        /// </summary>
        private WriteContextMode _mode;

        /// <summary>
        /// Gets the write mode (Instance or File) that was used when writing the model
        /// </summary>
        public WriteContextMode Mode { get { return _mode; } }

        /// <summary>
        /// Constructor that initializes values
        /// </summary>
        /// <param name="mode">The write mode (Instance or File) that was used when writing the model</param>
        public AdditionalContext(WriteContextMode mode)
        {
            // The mode is fixed at construction and cannot be changed afterwards. Readers use it
            // to tell whether the model was written as an Instance or to a File before
            // re-attaching the parts that could not be serialized.
            _mode = mode;
        }
    }
}
