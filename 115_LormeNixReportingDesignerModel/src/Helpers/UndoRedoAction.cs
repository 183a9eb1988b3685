/*
 * Records one undoable user action as an ordered array of document changes plus the UI state to
 * restore. Undo replays the changes in reverse and Redo in order, each optionally inside scopes
 * that suspend item or grouping name restrictions, collecting effects in a DocumentUpdateResult. A
 * newer action may be folded into this one, via CanMerge then Merge, while the merge deadline has
 * not passed and the change lists line up pair by pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public class UndoRedoAction
    {
        private Guid _id;
        /// <summary>
        /// Local wall-clock time after which CanMerge refuses; Merge moves it to the later action's
        /// deadline.
        /// </summary>
        private DateTime _mergeDeadline;
        private readonly string _description;
        private bool _wasModifiedBeforeChange;
        private readonly bool _isLongDuration;
        private readonly BaseDocumentChange[] _changes;
        private readonly IUiState _state;
        private readonly bool _itemNameRestrictionsSuspended;
        private readonly bool _groupingNameRestrictionsSuspended;

        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string Description 
        {
            get 
            {
                return _description;
            }
        }

        internal bool WasModifiedBeforeChange
        {
            get 
            {
                return _wasModifiedBeforeChange;
            }
            set 
            {
                _wasModifiedBeforeChange = value;
            }
        }

        public bool IsLongDuration 
        {
            get 
            {
                return _isLongDuration;
            }
        }
        public IUiState State 
        {
            get 
            {
                return _state;
            }
        }

        internal UndoRedoAction(string description, IList<BaseDocumentChange> changes, IUiState state, bool modifiedBeforeChange, TimeSpan mergeTimeout, bool itemNameRestrictionsSuspended, bool groupingNameRestrictionsSuspended)
        {
            _id = Guid.NewGuid();
            _mergeDeadline = DateTime.Now + mergeTimeout;
            _description = description;
            _wasModifiedBeforeChange = modifiedBeforeChange;
            _state = state;
            // Copies the list so later edits to the caller's list do not alter this action.
            _changes = changes.ToArray();
            _itemNameRestrictionsSuspended = itemNameRestrictionsSuspended;
            _groupingNameRestrictionsSuspended = groupingNameRestrictionsSuspended;
            // The action counts as long-duration if any of its changes is.
            foreach (BaseDocumentChange change in _changes)
            {
                if (change.IsLongDuration)
                {
                    _isLongDuration = true;
                    break;
                }
            }
        }

        // Execute undo and keeps track of impacts
        internal DocumentUpdateResult Undo(DesignReport report)
        {
            DocumentUpdateResult result = new DocumentUpdateResult(_state);

            // A using statement accepts null and then does nothing, so a scope is opened only when
            // its flag is set; both scopes close after all changes have run.
            using (_itemNameRestrictionsSuspended ? report.DesignItemNames.SuspendNamespaceRestrictions() : null)
            using (_groupingNameRestrictionsSuspended ? report.DesignGroupingNames.SuspendNamespaceRestrictions() : null)
            {
                // Counts down so the last change is undone first; e.g. changes A, B, C are undone
                // as C, B, A.
                for (int changeIndex = _changes.Length; changeIndex > 0; changeIndex--)
                {
                    _changes[changeIndex - 1].Undo(report, result);
                }
            }

            return result;
        }

        // Execute redo and keeps track of impacts
        internal DocumentUpdateResult Redo(DesignReport report, IUiState state)
        {
            // Redo reports the caller-supplied state, while Undo reports the one captured at
            // construction.
            DocumentUpdateResult result = new DocumentUpdateResult(state);

            using (_itemNameRestrictionsSuspended ? report.DesignItemNames.SuspendNamespaceRestrictions() : null)
            using (_groupingNameRestrictionsSuspended ? report.DesignGroupingNames.SuspendNamespaceRestrictions() : null)
            {
                for (int changeIndex = 0; changeIndex < _changes.Length; changeIndex++)
                {
                    _changes[changeIndex].Redo(report, result);
                }
            }

            return result;
        }

        internal bool CanMerge(UndoRedoAction laterAction)
        {
            // Only this action's suspension flags are checked; an action that suspended either
            // restriction is never merged into.
            if (_itemNameRestrictionsSuspended || _groupingNameRestrictionsSuspended)
            {
                return false;
            }

            // Requires equal change counts and a check made before the deadline, then pairwise
            // compatibility: change i here must accept change i of the later action.
            if (_changes.Length == laterAction._changes.Length && DateTime.Now < _mergeDeadline)
            {
                // Check for matching change sets
                for (int changeIndex = 0; changeIndex < _changes.Length; changeIndex++)
                {
                    if (!_changes[changeIndex].CanMerge(laterAction._changes[changeIndex]))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks only the change counts; mismatched counts make it a no-op, and the deadline and
        /// pairwise compatibility are tested by CanMerge, not here.
        /// </summary>
        internal void Merge(UndoRedoAction laterAction)
        {
            if (_changes.Length == laterAction._changes.Length)
            {
                // Merge the individual changes
                for (int changeIndex = 0; changeIndex < _changes.Length; changeIndex++)
                {
                    // Id, description and state stay those of this earlier action.
                    _changes[changeIndex].Merge(laterAction._changes[changeIndex]);
                }

                // Extend the merge deadline
                _mergeDeadline = laterAction._mergeDeadline;
            }
        }

        public override string ToString()
        {
            return _description;
        }
    }
}
