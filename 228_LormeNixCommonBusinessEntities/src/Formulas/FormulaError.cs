/*
 * Immutable record of one problem found while computing an instruction: the instruction that
 * raised it, a required short summary and optional details.
 */
#region

using System;
using LormeNix.Foundation.Utilities.Diagnostics;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Represents an error that occurred during instruction computation.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class FormulaError
    {
        private Instruction _instruction;
        private string _summary;
        private string _details;

        public FormulaError(Instruction instruction, string summary) : this(instruction, summary, null) { }

        public FormulaError(Instruction instruction, string summary, string details)
        {
            // Both checks run before any field is set, so a constructed error always has an
            // instruction and a summary with visible text. A summary of only spaces is rejected
            // just like null.
            if (instruction == null)
            {
                throw new System.ArgumentNullException("instruction");
            }
            if (String.IsNullOrWhiteSpace(summary))
            {
                throw new ArgumentNullOrWhiteSpaceException("summary");
            }
            _instruction = instruction;
            _summary = summary;
            _details = details;
        }

        public Instruction Instruction
        {
            get { return _instruction; }
        }

        public string Summary
        {
            get { return _summary; }
        }

        public string Details
        {
            // Details may be stored as null but are read back as an empty string, so callers need
            // no null check.
            get { return _details ?? string.Empty; }
        }
    }
}
