/*
 * Holds the identity and data-selection state shared by collation instructions: a Guid id, an
 * optional original instruction index, and two lists of data context parts, the current selection
 * and the original user selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    [Serializable]
    public abstract class BaseInstruction
    {
        /// <summary>
        /// A new instruction gets a fresh Guid and leaves both selections null.
        /// </summary>
        protected BaseInstruction()
        {
            _id = Guid.NewGuid();
        }

        protected BaseInstruction(IList<DataContextPart> currentDataSelection)
        {
            _id = Guid.NewGuid();
            // The list is copied, so later changes to the caller's list do not alter this
            // instruction; a null argument leaves the selection null.
            if (currentDataSelection != null)
                _currentDataSelection = new List<DataContextPart>(currentDataSelection);
        }

        /// <summary>
        /// Unlike the other constructors, it keeps the given id instead of generating one, and
        /// copies each selection that is not null.
        /// </summary>
        protected BaseInstruction(Guid id, int? originalInstructionIndex, IList<DataContextPart> currentDataSelection, IList<DataContextPart> originalUserDataSelection)
        {
            _id = id;
            _originalInstructionIndex = originalInstructionIndex;
            if (currentDataSelection != null)
                _currentDataSelection = new List<DataContextPart>(currentDataSelection);
            if (originalUserDataSelection != null)
                _originalUserDataSelection = new List<DataContextPart>(originalUserDataSelection);
        }

        /// <summary>
        /// Replaces any earlier original selection with a copy; a null argument leaves the existing
        /// value in place.
        /// </summary>
        public void InitializeOriginalUserDataSelection(ReadOnlyCollection<DataContextPart> originalUserDataSelection)
        {
            if (originalUserDataSelection != null)
                _originalUserDataSelection = new List<DataContextPart>(originalUserDataSelection);
        }

        protected Guid _id;
        public Guid Id
        {
            get { return _id; }
        }

        private List<DataContextPart> _currentDataSelection;
        public ReadOnlyCollection<DataContextPart> CurrentDataSelection
        {
            // Returns a read-only view of the internal list, or null when no selection was given.
            get { return _currentDataSelection?.AsReadOnly(); }
        }

        public ReadOnlyCollection<DataContextPart> OriginalUserDataSelection
        {
            get { return _originalUserDataSelection?.AsReadOnly(); }
        }
        private List<DataContextPart> _originalUserDataSelection;

        private int? _originalInstructionIndex;
        public int? OriginalInstructionIndex
        {
            get { return _originalInstructionIndex; }
            set { _originalInstructionIndex = value; }
        }

        /// <summary>
        /// Null unless a derived class overrides it.
        /// </summary>
        public virtual string RootElementName
        {
            get { return null; }
        }
    }
}
