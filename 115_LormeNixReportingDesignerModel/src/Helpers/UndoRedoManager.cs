namespace LormeNix.Reporting.DesignerModel.Helpers
{
   using LormeNix.Reporting.DesignerModel.Layout;
   using LormeNix.Reporting.Helper;
   using LormeNix.Reporting.Resources;
   using LormeNix.Reporting.SystemHelper;
   using System;
   using System.Collections.Generic;
   using System.Reflection;
   using System.Text;
   using System.Threading;
   using System.Xml;

   /// <summary>
   /// Manages undo and redo actions that can be applied to a designer document.
   /// </summary>
   /// <remarks>
   /// This undo/redo implementation is primarily based on cloning that latest state
   /// of a design report that has been changed and comparing it against the previous
   /// version. Any differences are recorded so that they can be rolled union by restoring
   /// the ealier version of the report when an 'undo' is requested.
   /// 
   /// As this approach requires the clone of the document, which can become prohibitive
   /// on large and complex documents, it is necessary to restrict which areas of the report
   /// can change. This is done through the use of the RecordChange (and related) methods.
   /// In addition to defining the boundaries of the change, each UndoRedoAction records additional
   /// information associated with the change (such as the currently selected items) which can
   /// be used be the calling code to restore its state when the undo/redo action is performed.
   /// 
   /// This class also supports memento based changes. A memento supports the Ctrl+Z 
   /// 'stepwise' undo capability by constructing a simple serialized snapshot of the node.
   /// This is a much cheaper and more efficient way of recording state changes and should be
   /// supported in all nodes that can be directly edited by the user.
   /// </remarks>
   public class UndoRedoManager : BaseObservable
   {
      #region -- Public nested classes --

      /// <summary>
      /// Provides access to a 'change context' for the specified UndoRedoManager that is returned
      /// by one of the RecordChange overloads.
      /// </summary>
      private class DocumentChangeContext : BaseDisposable, IDocumentChangeContext
      {
         #region -- Private fields --

         private UndoRedoManager _parent;
         private int _nestingLevel;

         #endregion
         #region -- Public properties --

         /// <summary>
         /// Gets or sets the amount of time that is allowed to pass before two 
         /// sequential changes can no longer be merged.
         /// </summary>
         public TimeSpan MergeTimeout
         {
            get => _parent._changeMergeTimeout;
            set
            {
               // Callers can only shorten the merge timeout, never lengthen it. A nested context
               // asking for a longer timeout than the outer one leaves the outer value in place,
               // so one non-mergeable inner change (MinMergeTimeout) keeps the whole change from
               // merging.
               if (_parent._changeMergeTimeout.Ticks > value.Ticks)
               {
                  _parent._changeMergeTimeout = value;
               }
            }
         }

         #endregion
         #region -- Constructors and finalizers --

         /// <summary>
         /// Initializes a new instance of the DocumentChangeContext class.
         /// </summary>
         /// <param name="parent">The parent that this context relates to.</param>
         /// <param name="nestingLevel">The level of nesting of this context.</param>
         public DocumentChangeContext(UndoRedoManager parent, int nestingLevel)
         {
            _parent = parent;
            _nestingLevel = nestingLevel;
         }

         #endregion
         #region -- Public methods --

         /// <summary>
         /// Adds the specified node to the change source.
         /// </summary>
         /// <param name="node">The node to add.</param>
         public void AddChangeSource(IDocumentPathNode node)
         {
            if (node != null)
            {
               _parent.AddNodeChangeSource(node);
            }
         }

         /// <summary>
         /// Adds the specified memento change source to the change.
         /// </summary>
         /// <param name="parent">The parent of the memento property to add.</param>
         /// <param name="memento">The memento to add.</param>
         /// <remarks>
         /// This method is used to record the state of a specific property of an item that implements
         /// the IDocumentMemento interface. Unlike nodes, which are the 'target' of the change, the
         /// memento property is defined by its parent owner and the name that property is exposed
         /// through.
         /// </remarks>
         public void AddMementoChangeSource(IDocumentPathNode parent, IDocumentMemento memento)
         {
            if (parent != null && memento != null)
            {
               _parent.AddChangeSource(new MementoChangeSource(parent, memento, null));
            }
         }

         public void AddMementoChangeSource(IDocumentPathNode parent, IDocumentMemento memento, object context)
         {
            if ((parent != null) && (memento != null))
            {
               _parent.AddChangeSource(new MementoChangeSource(parent, memento, context));
            }
         }

         /// <summary>
         /// Adds the specified property on the specified node the change source.
         /// </summary>
         /// <param name="node">The node to get the property from.</param>
         /// <param name="propertyName">The property name to copy, including any dotted names to access properties on linked children.</param>
         /// <remarks>
         /// This method is used to record the state of a specific property on a node.
         /// </remarks>
         public void AddPropertyChangeSource(ObservableItem node, string propertyName)
         {
            if (node != null && !string.IsNullOrWhiteSpace(propertyName))
            {
               _parent.AddPropertyChangeSource(node, propertyName);
            }
         }

         /// <summary>
         /// Adds the specified named collection change source to the change.
         /// </summary>
         /// <param name="collection">The collection to add.</param>
         public void AddNamedCollectionChangeSource(IDocumentNamedCollection collection)
         {
            if (collection != null)
            {
               _parent.AddChangeSource(new NamedCollectionChangeSource(collection));
            }
         }

         /// <summary>
         /// Adds the specified indexed collection change source to the change.
         /// </summary>
         /// <param name="collection">The collection to add.</param>
         public void AddIndexedCollectionChangeSource(IDocumentNodeCollection collection)
         {
            if (collection != null)
            {
               _parent.AddChangeSource(new IndexedCollectionChangeSource(collection));
            }
         }

         /// <summary>
         /// Processes the recorded changes.
         /// </summary>
         public void ProcessChanges()
         {
            // Only the outermost context flushes, so nested contexts fold into one undo action.
            // A change that cannot merge clears _changes here, so the same sources are not
            // measured again when the outermost context is disposed. A mergeable change keeps
            // them, and the flush on dispose merges the rest of the change into this action.
            if (_nestingLevel == 1)
            {
               _parent.FlushChanges();
               if (_parent._changeMergeTimeout == MinMergeTimeout)
               {
                  _parent._changes.Clear();
               }
            }
         }

         #endregion
         #region -- Protected methods --

         /// <summary>
         /// Releases managed resources used by this instance.
         /// </summary>
         protected override void DisposeOfManagedResources()
         {
            _parent.EndChange();
         }

         #endregion
      }

      #endregion
      #region -- Constants --
      #region -- Public constants --

      /// <summary>
      /// The maximum merge timeout for consecutive changes.
      /// </summary>
      public static readonly TimeSpan MaxMergeTimeout = TimeSpan.FromDays(7);

      /// <summary>
      /// The minimum merge timeout for consecutive changes.
      /// </summary>
      public static readonly TimeSpan MinMergeTimeout = TimeSpan.FromTicks(0);

      /// <summary>
      /// The TypingMergeTimeout is the recommend timeout for typing actions.
      /// </summary>
      public static readonly TimeSpan TypingMergeTimeout = TimeSpan.FromSeconds(1);

      #endregion
      #endregion
      #region -- Data members --
      #region -- Private fields --

      private readonly DesignReport _report;

      private readonly Stack<UndoRedoAction> _undoActions;
      private readonly Stack<UndoRedoAction> _redoActions;
      /// <summary>
      /// These are the change sources for the change currently being recorded, keyed by document
      /// path. The dictionary is cleared when an outermost change starts and again when it ends.
      /// </summary>
      private readonly Dictionary<string, BaseChangeSource> _changes;

      private IUiState _state;

      // Variables relating to the current change
      private string _changeDescription;
      private TimeSpan _changeMergeTimeout;
      private bool _wasModifiedBeforeChange;
      private int _changeNestingLevel;

      // Whether we're performing an undo/redo action.
      private bool _isUpdating;

      #endregion
      #endregion
      #region -- Constructors and finalizers --

      /// <summary>
      /// Initializes a new instance of the UndoRedoManager class.
      /// </summary>
      /// <param name="report">The report to record and track changes on.</param>
      internal UndoRedoManager(DesignReport report)
      {
         _report = report;

         _undoActions = new Stack<UndoRedoAction>();
         _redoActions = new Stack<UndoRedoAction>();
         _changes = new Dictionary<string, BaseChangeSource>();
         _isUpdating = false;

         ResetState();
      }

      #endregion
      #region -- Public methods --

      /// <summary>
      /// Begins recording changes to the document.
      /// </summary>
      /// <param name="descriptionKey">The resources key containing the description for the change.</param>
      /// <param name="state">The UI state data that is associated with the change.</param>
      /// <param name="isMergable">True if this action can be merge with another one of the same time
      /// that happened in quick succession, or false to not merge the change.</param>
      /// <returns>
      /// An IDocumentChangeContext that is used to specify which areas of the report are subject to change.
      /// </returns>
      /// <remarks>
      /// After the specified description string, which is exposed through the NextUndoAction property,
      /// all changes are applied directly to the report until the returned monitor is disposed. Only
      /// changes to specific areas of the report can be changes in this manner - these areas are
      /// specified by adding object data under the IDocumentChangeContext context.
      /// </remarks>
      public IDocumentChangeContext RecordChangeResource(string descriptionKey, IUiState state, bool isMergable = false)
      {
         // A mergeable change is given MaxMergeTimeout and a non-mergeable one MinMergeTimeout
         // (zero).
         return RecordChange(ReportingResourceHelper.GetResourceString(descriptionKey), state, isMergable ? MaxMergeTimeout : MinMergeTimeout);
      }

      /// <summary>
      /// Begins recording changes to the document.
      /// </summary>
      /// <param name="descriptionKey">The resources key containing the description for the change.</param>
      /// <param name="state">The UI state data that is associated with the change.</param>
      /// <param name="mergeTimeout">The amount of time that is allowed to pass before two 
      /// sequential changes can no longer be merged.</param>
      /// <returns>
      /// An IDocumentChangeContext that is used to specify which areas of the report are subject to change.
      /// </returns>
      /// <remarks>
      /// After the specified description string, which is exposed through the NextUndoAction property,
      /// all changes are applied directly to the report until the returned monitor is disposed. Only
      /// changes to specific areas of the report can be changes in this manner - these areas are
      /// specified by adding object data under the IDocumentChangeContext context.
      /// </remarks>
      public IDocumentChangeContext RecordChangeResource(string descriptionKey, IUiState state, TimeSpan mergeTimeout)
      {
         return RecordChange(ReportingResourceHelper.GetResourceString(descriptionKey), state, mergeTimeout);
      }

      /// <summary>
      /// Begins recording a change with no UI state, not merged with the change before it.
      /// </summary>
      public IDocumentChangeContext RecordChange(string description)
      {
         return RecordChange(description, null, MinMergeTimeout);
      }

      /// <summary>
      /// Begins recording changes to the document.
      /// </summary>
      /// <param name="description">The description of the change.</param>
      /// <param name="state">The ui state data that is associated with the change.</param>
      /// <param name="isMergable">True if this action can be merge with another one of the same time
      /// that happened in quick succession, or false to not merge the change.</param>
      /// <returns>
      /// An IDocumentChangeContext that is used to specify which areas of the report are subject to change.
      /// </returns>
      /// <remarks>
      /// After the specified description string, which is exposed through the NextUndoAction property,
      /// all changes are applied directly to the report until the returned monitor is disposed. Only
      /// changes to specific areas of the report can be changes in this manner - these areas are
      /// specified by adding object data under the IDocumentChangeContext context.
      /// </remarks>
      public IDocumentChangeContext RecordChange(string description, IUiState state, bool isMergable = false)
      {
         return RecordChange(description, state, isMergable ? MaxMergeTimeout : MinMergeTimeout);
      }

      /// <summary>
      /// Begins recording changes to the document.
      /// </summary>
      /// <param name="description">The description of the change.</param>
      /// <param name="state">The UI state data that is associated with the change.</param>
      /// <param name="mergeTimeout">The amount of time that is allowed to pass before two 
      /// sequential changes can no longer be merged.</param>
      /// <returns>
      /// An IDocumentChangeContext that is used to specify which areas of the report are subject to change.
      /// </returns>
      /// <remarks>
      /// After the specified description string, which is exposed through the NextUndoAction property,
      /// all changes are applied directly to the report until the returned monitor is disposed. Only
      /// changes to specific areas of the report can be changes in this manner - these areas are
      /// specified by adding object data under the IDocumentChangeContext context.
      /// </remarks>
      public IDocumentChangeContext RecordChange(string description, IUiState state, TimeSpan mergeTimeout)
      {
         // The first RecordChange opens a new change and captures description, timeout, UI state
         // and the modified flag. Nested calls only add sources, and can fill in the UI state if
         // the outer call passed none.
         int nestingLevel = Interlocked.Increment(ref _changeNestingLevel);
         if (nestingLevel == 1)
         {
            _changeDescription = description;
            _changeMergeTimeout = mergeTimeout;
            _state = state;
            _changes.Clear();
            // Captured before any edit so that undo can restore the modified flag to its value
            // before the whole change.
            _wasModifiedBeforeChange = _report.IsModified;
         }
         else if ((_state == null) && (state != null))
         {
            _state = state;
         }

         return new DocumentChangeContext(this, nestingLevel);
      }

      /// <summary>
      /// Clears the undo/redo actions.
      /// </summary>
      public void Clear()
      {
         _redoActions.Clear();
         _undoActions.Clear();
         OnPropertyChanged(nameof(NextUndoAction));
         OnPropertyChanged(nameof(NextRedoAction));
      }

      /// <summary>
      /// Marks all existing actions as being before the current state.
      /// </summary>
      /// <remarks>
      /// This method can be used when the document has been saved to make it appear
      /// as though a save has been done before all the existing actions.
      /// </remarks>
      public void MarkSavedState()
      {
         foreach (UndoRedoAction action in _undoActions)
         {
            // After a save, every undo step leads back to a state that differs from the saved
            // file, so undoing any of them must leave the report modified.
            action.WasModifiedBeforeChange = true;
         }

         bool modified = false;

         // The redo stack enumerates from the top, so the first redo action starts from the saved
         // state (false) and every later one starts from an unsaved state (true).
         foreach (UndoRedoAction action in _redoActions)
         {
            action.WasModifiedBeforeChange = modified;
            modified = true;
         }
      }

      /// <summary>
      /// Indicates whether a change is being performed.
      /// </summary>
      public bool IsRecording => _changeNestingLevel > 0;

      /// <summary>
      /// Indicates whether a current action has a restorable UI state defined.
      /// </summary>
      public bool HasRecordingState => (_changeNestingLevel > 0) && (_state != null);

      /// <summary>
      /// Gets the history of undo/redo actions.
      /// </summary>
      public Stack<UndoRedoAction> UndoActions => _undoActions;

      /// <summary>
      /// Gets the history of redo actions.
      /// </summary>
      public Stack<UndoRedoAction> RedoActions => _redoActions;

      /// <summary>
      /// Gets the next action that will be undone.
      /// </summary>
      public UndoRedoAction NextUndoAction => (_undoActions.Count <= 0) ? null : _undoActions.Peek();

      /// <summary>
      /// Gets the next action that will be redone.
      /// </summary>
      public UndoRedoAction NextRedoAction => (_redoActions.Count <= 0) ? null : _redoActions.Peek();

      /// <summary>
      /// Executes the next undo action.
      /// </summary>
      /// <returns>A DocumentUpdateResult that specifies the results of the action,
      /// or null if there was no action to undo.</returns>
      public DocumentUpdateResult Undo()
      {
         if (_undoActions.Count > 0)
         {
            bool wasUpdating = _isUpdating;

            try
            {
               _isUpdating = true;

               UndoRedoAction action = _undoActions.Pop();
               DocumentUpdateResult result = action.Undo(_report);

               _redoActions.Push(action);
               // After an undo the report returns to the state before the action, so its modified
               // flag is restored from the value captured when the change began.
               _report.IsModified = action.WasModifiedBeforeChange;
               _report.RefreshPageLayout();

               OnPropertyChanged(nameof(NextUndoAction));
               OnPropertyChanged(nameof(NextRedoAction));

               return result;
            }
            finally
            {
               _isUpdating = wasUpdating;
            }
         }

         return null;
      }

      /// <summary>
      /// Executes the next redo action.
      /// </summary>
      /// <returns>A DocumentUpdateResult that specifies the results of the action,
      /// or null if there was no action to redo.</returns>
      public DocumentUpdateResult Redo()
      {
         if (_redoActions.Count > 0)
         {
            bool wasUpdating = _isUpdating;

            try
            {
               _isUpdating = true;

               UndoRedoAction action = _redoActions.Pop();
               IUiState nextState = null;
               bool wasModified;

               // IsModified after a redo comes from the next redo action's
               // WasModifiedBeforeChange, because that action's "before" state is exactly the
               // state this redo produces. Its UI state is passed along for the same reason.
               if (_redoActions.Count > 0)
               {
                  UndoRedoAction nextAction = _redoActions.Peek();
                  wasModified = nextAction.WasModifiedBeforeChange;
                  nextState = nextAction.State;
               }
               else
               {
                  // With no further redo action, the state after this redo is the latest recorded
                  // one, so the report is always flagged as modified.
                  wasModified = true;
               }

               DocumentUpdateResult result = action.Redo(_report, nextState);

               _undoActions.Push(action);
               _report.IsModified = wasModified;
               _report.RefreshPageLayout();

               OnPropertyChanged(nameof(NextUndoAction));
               OnPropertyChanged(nameof(NextRedoAction));

               return result;
            }
            finally
            {
               _isUpdating = wasUpdating;
            }
         }

         return null;
      }

      /// <summary>
      /// Returns the description of the change being recorded, or "Idle" when no change is recorded.
      /// </summary>
      public override string ToString()
      {
         if (_changeNestingLevel > 0)
         {
            return _changeDescription;
         }

         return "Idle";
      }

      #endregion
      #region -- Private methods --

      private void EndChange()
      {
         // Only the disposal that brings nesting back to zero ends the change. Every RecordChange
         // needs a matching dispose, or the change stays open and IsRecording stays true.
         if (Interlocked.Decrement(ref _changeNestingLevel) == 0)
         {
            FlushChanges();
            // Reset happens after the flush so the description, timeout and UI state are still
            // available when the action is built.
            ResetState();
         }
      }

      private void ResetState()
      {
         _changeDescription = string.Empty;
         _changeMergeTimeout = MaxMergeTimeout;
         _changes.Clear();
         _state = null;
      }

      private void AddNodeChangeSource(IDocumentPathNode node)
      {
         // Nodes that are not ObservableItem cannot be serialized into a snapshot, so they are
         // silently ignored.
         if ((node is ObservableItem item) == true)
         {
            AddChangeSource(new NodeChangeSource(item));
         }
      }

      private void AddPropertyChangeSource(ObservableItem node, string propertyName)
      {
         Type nodeType = node.GetType();
         Type observableType = typeof(ObservableItem);

         // GetProperty returns null for an unknown name, and the next line then throws, so
         // propertyName must name a public property on the node's runtime type. The XML comment
         // mentions dotted names, but this lookup works on a single name only.
         PropertyInfo property = nodeType.GetProperty(propertyName);
         // A property holding a child node is recorded as a full snapshot of that child rather
         // than as a reference comparison. A null child value records nothing.
         if (observableType.IsAssignableFrom(property.PropertyType))
         {
            if ((property.GetValue(node, null) is ObservableItem childNode) == true)
            {
               AddNodeChangeSource(childNode);
            }
         }
         else
         {
            AddChangeSource(new PropertyChangeSource(node, propertyName));
         }
      }

      /// <summary>
      /// Sources are keyed by document path, so the first snapshot of a path wins and later
      /// registrations of the same path during one change are ignored. Nothing is recorded while an
      /// undo or redo is being applied, so replaying history never creates new history.
      /// </summary>
      private bool AddChangeSource(BaseChangeSource source)
      {
         if (!_isUpdating)
         {
            if (_changes.ContainsKey(source.SourcePath))
            {
               return false;
            }

            _changes.Add(source.SourcePath, source);
            return true;
         }

         return false;
      }

      private void FlushChanges()
      {
         // Each source compares its snapshot against the report as it is now; sources with no
         // difference return null and are dropped. If no source changed, no action is pushed and
         // the redo stack is left alone.
         if (!_isUpdating && (_changes.Count > 0))
         {
            List<BaseDocumentChange> changes = new List<BaseDocumentChange>(_changes.Count);

            foreach (BaseChangeSource source in _changes.Values)
            {
               BaseDocumentChange change = source.CalculateChanges(_report);
               if (change != null)
               {
                  changes.Add(change);
               }
            }

            if (changes.Count > 0)
            {
               // The name restriction suspension flags are captured with the action so the same
               // suspension state can be applied again when it is undone or redone.
               UndoRedoAction action = new UndoRedoAction(_changeDescription, changes, _state, _wasModifiedBeforeChange, _changeMergeTimeout,
                                                   _report.DesignItemNames.AreNameRestrictionsSuspended, _report.DesignGroupingNames.AreNameRestrictionsSuspended);

               PushAction(action);
            }
         }
      }

      private void PushAction(UndoRedoAction action)
      {
         // A new action is folded into the top undo action when that action accepts it, which is
         // how rapid edits such as typing become one undo step.
         if ((_undoActions.Count > 0) && _undoActions.Peek().CanMerge(action))
         {
            _undoActions.Peek().Merge(action);
         }
         else
         {
            _undoActions.Push(action);
            OnPropertyChanged(nameof(NextUndoAction));
         }

         // Any newly recorded change, merged or not, invalidates the redo history.
         _redoActions.Clear();
         OnPropertyChanged(nameof(NextRedoAction));
      }

      #endregion
      #region -- Private classes --

      /// <summary>
      /// A snapshot of one area of the report, taken when it is added to a change and identified by
      /// its document path. CalculateChanges compares the snapshot with the current report and
      /// returns null when nothing differs or when the path can no longer be found.
      /// </summary>
      private abstract class BaseChangeSource
      {
         private string _sourcePath;

         public BaseChangeSource(IDocumentPathNode source)
         {
            _sourcePath = DocumentPathHelper.GetNodePath(source);
         }

         public BaseChangeSource(IDocumentPathNode node, string propertyName)
         {
            _sourcePath = DocumentPathHelper.GetPropertyPath(node, propertyName);
         }

         public abstract BaseDocumentChange CalculateChanges(DesignReport report);

         public string SourcePath => _sourcePath;

         public override string ToString() => _sourcePath;
      }

      private class NodeChangeSource : BaseChangeSource
      {
         private Type _nodeType;
         private string _originalValueXml;

         public NodeChangeSource(ObservableItem item)
            : base(item)
         {
            _nodeType = item.GetType();
            _originalValueXml = RdlPersistenceHelper.SerializeNode(item);
         }

         public override BaseDocumentChange CalculateChanges(DesignReport report)
         {
            // The source is found again by path rather than by the original object, so the
            // comparison follows whatever object now sits at that path in the report.
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out IDocumentPathNode parent, out string name))
            {
               if ((parent.GetNamedProperty(name) is ObservableItem newValue) == true)
               {
                  string newXmlValue = RdlPersistenceHelper.SerializeNode(newValue);
                  // Change is detected by comparing serialized XML strings, so only differences
                  // that show up in the serialized form are recorded.
                  if (newXmlValue != _originalValueXml)
                  {
                     return new NodeDocumentChange(_nodeType, SourcePath, _originalValueXml, newXmlValue);
                  }
               }
            }

            return null;
         }
      }

      private class PropertyChangeSource : BaseChangeSource
      {
         private object _originalValue;
         private IDocumentPathNode _originalNode;

         public PropertyChangeSource(ObservableItem node, string propertyName)
            : base(node, propertyName)
         {
            PropertyInfo property = node.GetType().GetProperty(propertyName);
            _originalNode = node;
            // The original value is held by reference; a mutable value changed in place would
            // compare equal to itself and produce no change.
            _originalValue = property.GetValue(node, null);
         }

         public override BaseDocumentChange CalculateChanges(DesignReport report)
         {
            // Check that the path is still valid
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out IDocumentPathNode parent, out string name))
            {
               // Check whether the value has changed
               object value = parent.GetNamedProperty(name);
               if (!Equals(value, _originalValue))
               {
                  return new PropertyDocumentChange(SourcePath, _originalValue, value);
               }
            }
            else
            {
               // Check whether the node still exists
               string originalPath = DocumentPathHelper.GetNodePath(_originalNode);
               // The property path no longer resolves, for example because the node was renamed or
               // moved. If the node itself now lives at a different path, its property is read
               // from the original object and the change is recorded against both the old and new
               // paths.
               if ((originalPath != SourcePath) && DocumentPathHelper.TryGetPropertyName(SourcePath, out name))
               {
                  object value = _originalNode.GetNamedProperty(name);
                  if (!Equals(value, _originalValue))
                  {
                     string originalName = DocumentPathHelper.Combine(originalPath, name);
                     return new PropertyDocumentChange(SourcePath, originalName, _originalValue, value);
                  }
               }
            }

            return null;
         }
      }

      private class MementoChangeSource : BaseChangeSource
      {
         private string _originalValue;
         private object _mementoContext;

         public MementoChangeSource(IDocumentPathNode parent, IDocumentMemento memento, object context)
            : base(parent, DocumentPathHelper.GetChildPropertyName(parent, memento))
         {
            _mementoContext = context;
            _originalValue = memento.BuildMemento(context);
         }

         public override BaseDocumentChange CalculateChanges(DesignReport report)
         {
            // Check that the path is still valid
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out IDocumentPathNode parent, out string name))
            {
               if ((parent.GetNamedProperty(name) is IDocumentMemento newValue) == true)
               {                  
                  // The memento is rebuilt with the same context it was first built with, so the
                  // two strings are comparable.
                  string originalValue = newValue.BuildMemento(_mementoContext);
                  if (_originalValue != originalValue)
                  {
                     return new MementoDocumentChange(SourcePath, _originalValue, originalValue);
                  }
               }
            }

            return null;
         }
      }

      private class NamedCollectionChangeSource : BaseChangeSource
      {
         private List<IDocumentPathNode> _originalCollection;
         private Dictionary<string, string> _idToOriginalItem;

         public NamedCollectionChangeSource(IDocumentNamedCollection collection)
            : base(collection)
         {
            _idToOriginalItem = new Dictionary<string, string>();

            // If the collection does not enumerate as IEnumerable<IDocumentPathNode>,
            // _originalCollection stays null and is passed to CreateChange as null.
            if ((collection is IEnumerable<IDocumentPathNode> parent) == true)
            {
               _originalCollection = new List<IDocumentPathNode>(parent);

               foreach (IDocumentPathNode node in _originalCollection)
               {
                  if ((node is ObservableItem item) == true)
                  {
                     string itemName = node.DocumentNodeName;
                     string itemXml = RdlPersistenceHelper.SerializeNode(item);

                     // Items without a name or with empty XML are left out of the lookup. Add
                     // throws if two items share a name.
                     if (!string.IsNullOrWhiteSpace(itemName) && !string.IsNullOrWhiteSpace(itemXml))
                     {
                        _idToOriginalItem.Add(itemName, itemXml);
                     }
                  }
               }
            }
         }

         public override BaseDocumentChange CalculateChanges(DesignReport report)
         {
            // Check that the path is still valid
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out IDocumentPathNode parent, out string name))
            {
               if ((parent.GetNamedProperty(name) is IDocumentNamedCollection collection) == true)
               {
                  return NamedCollectionChange.CreateChange(collection, _originalCollection, new List<IDocumentPathNode>(collection as IEnumerable<IDocumentPathNode>), _idToOriginalItem);
               }
            }

            return null;
         }
      }

      private class IndexedCollectionChangeSource : BaseChangeSource
      {
         private IList<IDocumentPathNode> _originalNodes;
         private IList<string> _originalNodeByIndex;

         public IndexedCollectionChangeSource(IDocumentNodeCollection collection)
            : base(collection.DocumentParent, DocumentPathHelper.GetChildPropertyName(collection.DocumentParent, collection))
         {
            _originalNodes = EnumerateItems(collection);

            _originalNodeByIndex = new string[_originalNodes.Count];
            for (int i = 0; i < _originalNodes.Count; i++)
            {
               // Entries for nodes that are not ObservableItem stay null. Because EnumerateItems
               // skips null nodes, the indexes follow the compacted list, not the collection's raw
               // positions.
               if ((_originalNodes[i] is ObservableItem item) == true)
               {
                  string xml = RdlPersistenceHelper.SerializeNode(item);
                  _originalNodeByIndex[i] = xml;
               }
            }
         }

         private static IList<IDocumentPathNode> EnumerateItems(IDocumentNodeCollection collection)
         {
            int count = collection.NodeCount;
            List<IDocumentPathNode> nodes = new List<IDocumentPathNode>(count);

            for (int i = 0; i < count; i++)
            {
               IDocumentPathNode node = collection.GetDocumentNodeAt(i);
               if (node != null)
               {
                  nodes.Add(node);
               }
            }

            return nodes;
         }

         public override BaseDocumentChange CalculateChanges(DesignReport report)
         {
            // Check that the path is still valid
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out IDocumentPathNode parent, out string name))
            {
               if ((parent.GetNamedProperty(name) is IDocumentNodeCollection collection) == true)
               {
                  IList<IDocumentPathNode> newNodes = EnumerateItems(collection);
                  return IndexedCollectionChange.CreateChange(SourcePath, _originalNodes, newNodes, _originalNodeByIndex);
               }
            }

            return null;
         }
      }

      #endregion
   }

   /// <summary>
   /// Builds an RDL fragment for a new container panel that holds clones of the selected items,
   /// along with the point at which the fragment should be inserted.
   /// </summary>
   internal static class WrappingHelper
   {
      /// <summary>
      /// The placeholders are filled in the order Left, Top, Width, Height. Values are already
      /// formatted with their units.
      /// </summary>
      private const string _sizeAndPositionRdlFormat =
@"<Left>{0}</Left>
        <Top>{1}</Top>
        <Width>{2}</Width>
        <Height>{3}</Height>";

      /// <summary>
      /// In each panel format, {0} is the panel name, {1} is the size and position RDL, and {2} is
      /// the wrapped items' ReportItems block.
      /// </summary>
      private const string _wrapWithRectangleRdlFormat =
@"<ReportItems>
         <Rectangle Name=""{0}"">
            {1}
            {2}
         </Rectangle>
      </ReportItems>";

      private const string _wrapWithStackPanelRdlFormat =
@"<ReportItems>
         <FlowPanel Name=""{0}"">
            {1}
            <Direction>Vertical</Direction>
            {2}
         </FlowPanel>
      </ReportItems>";

      private const string _wrapWithScalingPanelRdlFormat =
@"<ReportItems>
         <LormeNixExPanel Name=""{0}"">
            {1}
            <AutoSize>True</AutoSize>
            {2}
         </LormeNixExPanel>
      </ReportItems>";

      private const string _wrapWithMultiColumnPanelRdlFormat =
@"<ReportItems>
         <MultiColumnPanel Name=""{0}"">
            {1}
            <Columns>2</Columns>
            {2}
         </MultiColumnPanel>
      </ReportItems>";

      /// <summary>
      /// The position and size written into the panel are relative to the first item's visual
      /// parent. insertionPoint is the selection's top-left corner in canvas pixels. The method
      /// returns false, leaving rdlFragment null, for a null or empty list, an unsupported panel
      /// type or a missing size scope.
      /// </summary>
      public static bool TryBuildRdlFragment(Type panelType, string panelName, List<VisualDesignItem> items, out XmlDocument rdlFragment, out System.Windows.Point insertionPoint, out bool isCellReplacement)
      {
         insertionPoint = new System.Windows.Point();
         rdlFragment = null;

         isCellReplacement = false;
         if ((items != null) && (items.Count > 0))
         {
            VisualDesignItem firstItem = items[0];
            VisualDesignItem visualParent = firstItem.DesignParent as VisualDesignItem;

            // Work out if this operation is replacing a row or column cell being wrapped
            isCellReplacement = (items.Count == 1) && ((firstItem as LayoutDesignItem)?.IsArrangedByParent == true);

            string wrappingPanelRdlFormat;
            // The fragment is built only for the four supported panel types and when the first
            // item has a size scope. Otherwise rdlFragment stays null and false is returned.
            if (TryGetPanelRdlFormat(panelType, out wrappingPanelRdlFormat) && firstItem.Link.TryGetSizeScope(out LormeNix.Reporting.ReportEngine.Core.ISizeScope sizeScope))
            {                  
               System.Windows.Rect newParentBounds;
               double parentWidth = sizeScope.GetScopeWidth(firstItem.Link);
               double parentHeight = sizeScope.GetScopeHeight(firstItem.Link);
               System.Windows.Size parentSize = new System.Windows.Size(parentWidth, parentHeight);

               // The bounds are taken from every selected item, but the scope size and the visual
               // parent come from the first item only, so all items are expected to share that
               // parent.
               CalculateItemBounds(visualParent, items, out insertionPoint, out newParentBounds);

               string newItemSizeAndPositionRdl = BuildSizeAndPositionRdl(parentSize, newParentBounds, panelType, isCellReplacement);
               string wrappedItemsRdl = BuildItemsRdl(items, newParentBounds, isCellReplacement, newItemSizeAndPositionRdl);

               string wrappedRdl = string.Format(wrappingPanelRdlFormat, panelName, newItemSizeAndPositionRdl, wrappedItemsRdl);
               rdlFragment = new XmlDocument();
               rdlFragment.LoadXml(wrappedRdl);
            }
         }

         return rdlFragment != null;
      }

      private static bool TryGetPanelRdlFormat(Type panelType, out string wrappingPanelRdlFormat)
      {
         if (panelType == typeof(DesignRectangle))
         {
            wrappingPanelRdlFormat = _wrapWithRectangleRdlFormat;
         }
         else if (panelType == typeof(DesignStackPanel))
         {
            wrappingPanelRdlFormat = _wrapWithStackPanelRdlFormat;
         }
         else if (panelType == typeof(DesignScalingPanel))
         {
            wrappingPanelRdlFormat = _wrapWithScalingPanelRdlFormat;
         }
         else if (panelType == typeof(DesignMultiColumnPanel))
         {
            wrappingPanelRdlFormat = _wrapWithMultiColumnPanelRdlFormat;
         }
         else
         {
            wrappingPanelRdlFormat = null;
            return false;
         }

         return true;
      }

      /// <summary>
      /// Bounds are the union of all item rectangles in canvas pixels. The result is relative to
      /// the visual parent's canvas origin and converted to centimetres. For example, items
      /// spanning 100 to 300 px under a parent at 40 px give a Left equal to 60 px and a Width
      /// equal to 200 px, both converted to centimetres.
      /// </summary>
      private static void CalculateItemBounds(VisualDesignItem visualParent, List<VisualDesignItem> items, out System.Windows.Point topLeft, out System.Windows.Rect newParentBounds)
      {
         // The running minima and maxima start at the extreme double values, so an empty item list
         // would produce an invalid rectangle; the caller passes at least one item.
         double newLeft = double.MaxValue;
         double newTop = double.MaxValue;
         double newRight = double.MinValue;
         double newBottom = double.MinValue;

         foreach (VisualDesignItem item in items)
         {
            newLeft = Math.Min(newLeft, item.CanvasLeft);
            newTop = Math.Min(newTop, item.CanvasTop);
            // CanvasExtents is read as the right and bottom edges of the item.
            newRight = Math.Max(newRight, item.CanvasExtents.X);
            newBottom = Math.Max(newBottom, item.CanvasExtents.Y);
         }

         topLeft = new System.Windows.Point(newLeft, newTop);                     
         newParentBounds = new System.Windows.Rect(LormeNix.Reporting.ReportEngine.Core.RSize.ConvertDouble(newLeft - visualParent.CanvasLeft,
                                                                      LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Pixels, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres),
                                                   LormeNix.Reporting.ReportEngine.Core.RSize.ConvertDouble(newTop - visualParent.CanvasTop,
                                                                      LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Pixels, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres),
                                                   LormeNix.Reporting.ReportEngine.Core.RSize.ConvertDouble(newRight - newLeft,
                                                                      LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Pixels, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres),
                                                   LormeNix.Reporting.ReportEngine.Core.RSize.ConvertDouble(newBottom - newTop,
                                                                      LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Pixels, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres));
      }

      private static string BuildSizeAndPositionRdl(System.Windows.Size parentSize, System.Windows.Rect newParentBounds, Type wrappingType, bool isCellReplacement)
      {
         // The designer settings choose whether the position and size are written as a percentage
         // of the scope or in absolute centimetres, separately for each axis.
         ReportDesignerSettings.Instance.GetInsertionDetails(false, out bool isHorizontalRelative, out bool isVerticalRelative);

         // A multi-column panel wrapping free items is made twice as wide as the selection,
         // presumably so the items fit in one of its two columns. A cell replacement keeps the
         // cell's width.
         double spanFactor = 1;
         if (!isCellReplacement && (wrappingType == typeof(DesignMultiColumnPanel)))
         {
            spanFactor = 2;
         }

         string left, width;
         if (isHorizontalRelative)
         {
            // Percentages come from the bounds divided by the scope size. For example, Left 3 cm
            // in a 12 cm wide scope gives 25%. A zero scope size would divide by zero.
            left = LormeNix.Reporting.ReportEngine.Core.RSize.Format((newParentBounds.Left / parentSize.Width) * 100, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Percent);
            width = LormeNix.Reporting.ReportEngine.Core.RSize.Format(((newParentBounds.Width * spanFactor) / parentSize.Width) * 100, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Percent);
         }
         else
         {
            left = LormeNix.Reporting.ReportEngine.Core.RSize.Format(newParentBounds.Left, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres);
            width = LormeNix.Reporting.ReportEngine.Core.RSize.Format(newParentBounds.Width * spanFactor, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres);
         }

         string top, height;
         if (isVerticalRelative)
         {
            top = LormeNix.Reporting.ReportEngine.Core.RSize.Format((newParentBounds.Top / parentSize.Height) * 100, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Percent);
            height = LormeNix.Reporting.ReportEngine.Core.RSize.Format((newParentBounds.Height / parentSize.Height) * 100, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Percent);
         }
         else
         {
            top = LormeNix.Reporting.ReportEngine.Core.RSize.Format(newParentBounds.Top, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres);
            height = LormeNix.Reporting.ReportEngine.Core.RSize.Format(newParentBounds.Height, LormeNix.Reporting.ReportEngine.Core.RSizeUnit.Centimetres);
         }

         return string.Format(_sizeAndPositionRdlFormat, left, top, width, height);
      }

      private static string BuildItemsRdl(List<VisualDesignItem> items, System.Windows.Rect newParentBounds, bool isCellReplacement, string sizeAndPositionRdl)
      {
         DesignReport report = items[0].GetDesignReport();

         // Clone the selected items to ensure the original objects are not changed
         List<VisualDesignItem> cloneItemList = new List<VisualDesignItem>(items.Count);
         string returnString;
         // Name restrictions are suspended while cloning, presumably so the clones can keep names
         // that duplicate the originals without being rejected or renamed.
         using (report.DesignItemNames.SuspendNamespaceRestrictions())
         using (report.DesignGroupingNames.SuspendNamespaceRestrictions())
         {
            foreach (VisualDesignItem item in items)
            {
               VisualDesignItem clone = item.Clone() as VisualDesignItem;
               // Relative sizes are set up on the clone before it is moved into the new panel's
               // coordinate space.
               clone.InitialiseRelativeSizes();

               // Adjust the coordinates to match the new panel
               clone.AdjustForNewParent(newParentBounds);

               cloneItemList.Add(clone);
            }

            // Output the XML containing the cloned (adjusted) items
            returnString = WriteToRdl(cloneItemList);
         }

         // If this is a cell replacement, the size and position needs to be applied to the outer-most item
         if (isCellReplacement)
         {
            // Assumes the RDL starts with a ReportItems element holding at least one item; if
            // WriteToRdl produced an empty string, IndexOf returns -1 and the later Substring
            // calls do not land on a tag boundary.
            int pos = returnString.IndexOf('>');

            // Item is now at the correct nesting level. Calculate position to insert (after the closing bracket)
            pos = returnString.IndexOf('>', pos + 1);
            pos++;

            // For a single arranged cell, the panel's Left/Top/Width/Height are also written into
            // the wrapped item itself, just after the opening tag of the first element inside
            // ReportItems. The first '>' closes the ReportItems start tag and the second closes
            // the item's start tag, so pos lands on the first child position of that item.
            returnString = returnString.Substring(0, pos) + sizeAndPositionRdl + returnString.Substring(pos, returnString.Length - pos);
         }

         return returnString;
      }

      /// <summary>
      /// Writes all layout items inside a single ReportItems element, leaving out the XML
      /// declaration so the text can be placed inside a panel template. Non-layout items are
      /// skipped, and if there are none the result is an empty string.
      /// </summary>
      private static string WriteToRdl(List<VisualDesignItem> items)
      {
         bool reportItemsStarted = false;

         StringBuilder sb = new StringBuilder();
         XmlWriterSettings settings = new XmlWriterSettings();
         settings.OmitXmlDeclaration = true;
         using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
         {
            foreach (VisualDesignItem item in items)
            {
               LayoutDesignItem layoutItem = item as LayoutDesignItem;
               if (layoutItem != null)
               {
                  if (!reportItemsStarted)
                  {
                     xmlWriter.WriteStartElement("ReportItems");
                     reportItemsStarted = true;
                  }

                  layoutItem.ToXml(xmlWriter);
               }
            }

            // End report items if required (any LayoutItems were found)
            if (reportItemsStarted)
            {
               xmlWriter.WriteEndElement();
            }
         }

         return sb.ToString();
      }
   }
}
