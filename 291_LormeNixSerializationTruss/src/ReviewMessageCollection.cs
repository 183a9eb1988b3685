/*
 * Holds a list of review messages with a program name and a batch-mode flag; the constructor only
 * stores them.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ReviewMessageCollection
    {
        public ReviewMessageCollection()
        { }

        public ReviewMessageCollection(List<ReviewMessage> generalList, string programName, bool? isInBatchMode)
        {
            GeneralList = generalList;
            ProgramName = programName;
            IsInBatchMode = isInBatchMode;
        }

        public List<ReviewMessage> GeneralList { get; set; }
        public string ProgramName { get; set; }
        /// <summary>
        /// Nullable, so an unknown batch mode (null) stays distinct from false.
        /// </summary>
        public bool? IsInBatchMode { get; set; }
    }
}
