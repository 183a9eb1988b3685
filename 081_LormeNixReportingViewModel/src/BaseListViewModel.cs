/*
 * Base view model for screens that edit a list of entities of type T through a WPF
 * ListCollectionView. InitializeEntityListView hooks the view's source collection and each entity.
 * Through reflection it also hooks each entity's nested child collections. After that, every
 * property edit is re-validated through RuleManager into the shared error collection, and every
 * add or remove moves the current item. Error and entity notifications pass through the overridden
 * OnPropertyChanged, which sets the dirty flag read by HasChanges. CanClose uses that flag to
 * offer a save before closing, and once CloseResult is set the next non-entity notification
 * detaches all handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using MessageBoxResult = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;

namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// T decides which added items become the current item, and it is passed to the SaveAs, Copy,
    /// Paste and Cut commands. Nested entities of other types are still watched but never selected.
    /// </summary>
    public class BaseListViewModel<T> : BaseViewModel, IValidate, ISave, ICustomization, IContextMenuData
        where T : BaseEntity
    {
        #region Protected Properties

        /// <summary>
        /// Set only by InitializeEntityListView and null until then; UnRegisterHandlers checks for
        /// that null.
        /// </summary>
        protected ListCollectionView _entityListView;
        /// <summary>
        /// Created empty in the constructor and exposed through RequiredReasons; nothing in this
        /// class reads or fills it.
        /// </summary>
        protected Dictionary<object, object> _requiredReasons;

        #endregion

        public ListCollectionView EntityListView { get { return _entityListView; } }
        public Dictionary<object, object> RequiredReasons { get { return _requiredReasons; } }

        #region Constructor

        public BaseListViewModel()
            : base()
        {
            // Any add, remove or clear on the error collection is re-raised as an "Errors"
            // notification, which can then set the dirty flag in OnPropertyChanged.
            _errors.CollectionChanged += ErrorCollectionChangedHandler;
            _requiredReasons = new Dictionary<object, object>();
        }

        #endregion Constructor

        /// <summary>
        /// Raises "ListViewModel" through the base method, which reaches neither the dirty-flag
        /// logic of OnPropertyChanged nor the closed-window cleanup below. Moving the selection
        /// therefore neither marks changes nor detaches handlers.
        /// </summary>
        protected virtual void EntityListViewCurrentChangedHandler(object sender, EventArgs e)
        {
            base.OnNonEntityPropertyChanged("ListViewModel");
        }

        #region Notification and Validation Methods

        /// <summary>
        /// Dirty flag behind HasChanges; this class sets it in OnPropertyChanged, and only the
        /// HasChanges setter clears it.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// An "Errors" notification sets the flag only while the flag is still clear and at least
        /// one error has a non-empty message. For example, Validate's Clear raises "Errors" on an
        /// empty collection, the loop finds nothing, and the flag stays false. Every other name
        /// except "ListViewModel" and "EntityListView" sets the flag, including the "HasChanges"
        /// raised by the entity handlers.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (!_hasChanges && "Errors".Equals(propertyName))
            {
                foreach (BrokenRule error in _errors)
                {
                    if (!string.IsNullOrEmpty(error.MessageOrMessageID))
                    {
                        _hasChanges = true;
                        break;
                    }
                }
            }
            else if (!propertyName.Equals("ListViewModel") && !propertyName.Equals("EntityListView"))
            {
                _hasChanges = true;
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// CloseResult raises its notification through this method after storing a value. Any
        /// accepted close, true or false, makes IsWindowClosed true, so all collection and entity
        /// subscriptions are removed at that point.
        /// </summary>
        protected override void OnNonEntityPropertyChanged(string propertyName)
        {
            base.OnNonEntityPropertyChanged(propertyName);
            if (IsWindowClosed)
            {
                // cleanup event handlers
                UnRegisterHandlers();
            }
        }

        #endregion

        /// <summary>
        /// Shared by Validate, the entity handlers, ShowErrorMessages and CanClose. Errors are
        /// keyed through ValidationHelper, so re-validating a property replaces its earlier entry.
        /// </summary>
        protected ErrorCollection _errors = new ErrorCollection();

        /// <summary>
        /// Replaced by a new empty collection on each read of Items.
        /// </summary>
        ObservableCollection<ContextMenuItem> _contextMenuItems;

        #region Delete

        /// <summary>
        /// Null unless a subclass or caller assigns it.
        /// </summary>
        public virtual ICommand DeleteCommand { get; set; }

        #endregion

        #region New

        /// <summary>
        /// Null here; subclasses override it to supply a command.
        /// </summary>
        public virtual ICommand NewCommand
        {
            get { return null; }
        }

        #endregion

        #region Save

        /// <summary>
        /// Null until a subclass assigns it.
        /// </summary>
        public virtual ICommand SaveCommand { get; protected set; }

        #endregion



        #region Validate

        #region Validated

        public event ValidatedEventHandler Validated;

        /// <summary>
        /// True when at least one handler is subscribed to Validated.
        /// </summary>
        public bool IsValidatedEventRegistered()
        {
            return Validated != null;
        }

        /// <summary>
        /// Passes the whole error collection to subscribers, and does nothing when there are none.
        /// </summary>
        protected void OnValidated(ErrorCollection errors)
        {
            if (IsValidatedEventRegistered())
                Validated(this, errors);
        }

        #endregion

        #region HasErrors

        /// <summary>
        /// Counts every entry, including rules with an empty message that ShowErrorMessages and the
        /// dirty check ignore. CanClose relies on this count after a save.
        /// </summary>
        public virtual bool HasErrors
        {
            get { return _errors.Count != 0; }
        }

        #endregion

        #region Errors

        public ErrorCollection Errors { get { return _errors; } }

        #endregion

        #region Validate

        /// <summary>
        /// Clearing first raises an "Errors" notification for the empty collection, and then
        /// ViewValidator.Validate runs against this view model, so no error from an earlier run is
        /// kept.
        /// </summary>
        public virtual void Validate()
        {
            _errors.Clear();
            ViewValidator.Validate(this);
        }

        #endregion

        #endregion Validate

        /// <summary>
        /// Runs for each property change of any registered entity, top-level or nested. The key
        /// built from the entity Id and property name removes the old error for that property.
        /// RuleManager then re-checks the property, with the list view as context, so fixing a
        /// value clears its error. A new broken rule is added and "Errors" raised. "HasChanges" is
        /// raised in every case, which sets the dirty flag.
        /// </summary>
        protected virtual void EntityPropertyChangedHandler(Object sender, PropertyChangedEventArgs args)
        {
            var entity = sender as BaseEntity;
            string key = ValidationHelper.CreateErrorKey(entity.Id, args.PropertyName);
            if (_errors.Contains(key))
                _errors.Remove(key);

            BrokenRule brokenRule = RuleManager.Instance.ValidateProperty(entity, args.PropertyName, _entityListView);
            if (brokenRule != null)
            {
                _errors.Add(brokenRule);
                OnPropertyChanged("Errors");
            }

            OnPropertyChanged("HasChanges");
        }

        /// <summary>
        /// Serves both the top-level source collection and every nested child collection found by
        /// RegisterEventHandler.
        /// </summary>
        protected virtual void EntityCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                // New entities and their own child collections are subscribed, so later edits to
                // them are validated.
                foreach (BaseEntity newEntity in args.NewItems)
                {
                    RegisterEventHandler(newEntity, true);
                }

                // From WPF docs:
                //   Events that occur before the visual has been initialized may be ignored. 
                if (args.NewItems.Count > 0 && args.NewItems[0] is T)
                {
                    _entityListView.MoveCurrentTo(args.NewItems[0]);
                }
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                // Handlers come off each removed entity, and removing any item, of type T or not,
                // ends with the first item current.
                foreach (BaseEntity oldEntity in args.OldItems)
                {
                    RegisterEventHandler(oldEntity, false);
                    if (oldEntity is T)
                        _entityListView.MoveCurrentToFirst();
                }
                _entityListView.MoveCurrentToFirst();
            }

            // Raised for every action, including Replace, Move and Reset, even though those change
            // no subscriptions here.
            OnPropertyChanged("HasChanges");
        }

        private void ErrorCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Errors");
        }

        /// <summary>
        /// Uses the same condition as InitializeEntityListView, so it detaches what that method
        /// attached; without a view it does nothing.
        /// </summary>
        private void UnRegisterHandlers()
        {
            if (_entityListView != null && _entityListView.SourceCollection is INotifyCollectionChanged)
            {
                _entityListView.CurrentChanged -= EntityListViewCurrentChangedHandler;
                RegisterEventHandler(_entityListView, false);
            }
        }

        /// <summary>
        /// When the view's source raises change events, the source, all its entities and their
        /// nested collections are subscribed, along with CurrentChanged. Calling this again does
        /// not detach handlers from an earlier view. The first item, if any, is made current at the
        /// end in every case.
        /// </summary>
        protected void InitializeEntityListView(ListCollectionView collectionView)
        {
            _entityListView = collectionView;
            if (_entityListView.SourceCollection is INotifyCollectionChanged)
            {
                _entityListView.CurrentChanged += EntityListViewCurrentChangedHandler;
                RegisterEventHandler(_entityListView, true);
            }
            _entityListView.MoveCurrentToFirst();
        }

        /// <summary>
        /// Adds or removes the handler on the view's source collection, then walks the view itself.
        /// Enumerating a ListCollectionView yields only the items that pass its filter, so
        /// unregistering must walk the same view that registered.
        /// </summary>
        protected void RegisterEventHandler(ListCollectionView collectionView, bool isRegister)
        {
            if (isRegister)
                (collectionView.SourceCollection as INotifyCollectionChanged).CollectionChanged += EntityCollectionChangedHandler;
            else
                (collectionView.SourceCollection as INotifyCollectionChanged).CollectionChanged -= EntityCollectionChangedHandler;

            foreach (BaseEntity entity in collectionView)
            {
                RegisterEventHandler(entity, isRegister);
            }
        }

        /// <summary>
        /// Recursive. After the entity's own PropertyChanged, each field accepted by
        /// ManagerBCHelper.IsEntityCollectionField is read by reflection. A collection that raises
        /// change events gets the collection handler, and every element of a list is registered the
        /// same way, so nested entities are covered to any depth. The += operator adds a second
        /// subscription when registering twice, so every true call needs a matching false call.
        /// </summary>
        protected void RegisterEventHandler(BaseEntity entity, bool isRegister)
        {
            if (isRegister)
                entity.PropertyChanged += EntityPropertyChangedHandler;
            else
                entity.PropertyChanged -= EntityPropertyChangedHandler;

            foreach (FieldInfo field in ReflectionHelper.GetFields(entity.GetType(), field => ManagerBCHelper.IsEntityCollectionField(entity, field)))
            {
                var collection = field.GetValue(entity);
                var notifiableCollection = collection as INotifyCollectionChanged;
                if (notifiableCollection != null)
                {
                    if (isRegister)
                        notifiableCollection.CollectionChanged += EntityCollectionChangedHandler;
                    else
                        notifiableCollection.CollectionChanged -= EntityCollectionChangedHandler;
                }

                var listCollection = collection as IList;
                if (listCollection != null)
                    for (int index = 0; index < listCollection.Count; index++)
                        RegisterEventHandler(listCollection[index] as BaseEntity, isRegister);
            }
        }

        #region ShowErrorMessages

        /// <summary>
        /// Uses the same non-empty-message test as the dirty check in OnPropertyChanged. The
        /// remaining rules are shown together in one dialog headed by the GenericViewModelErrorText
        /// resource.
        /// </summary>
        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            IList<BrokenRule> errors = new List<BrokenRule>();  // Only show errors which match what we'd give in the DialogMessageWindow in HasChanges
            foreach (BrokenRule br in brokenRules)
            {
                if (!string.IsNullOrEmpty(br.MessageOrMessageID))
                {
                    errors.Add(br);
                }
            }

            if (errors.Count == 0)  // Nothing to show
                return;

            MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("GenericViewModelErrorText"), errors);
        }
        #endregion ShowErrorMessages

        #region SaveAs

        /// <summary>
        /// The defaults disable Save As. SaveAsCommand builds a new command on every read, whereas
        /// Copy, Paste and Cut are created once and reused.
        /// </summary>
        public virtual bool CanExecuteSaveAs()
        {
            return false;
        }

        public virtual bool InitializeSaveAs()
        {
            return true;
        }

        public ICommand SaveAsCommand
        {
            get { return new SaveAsInListScreenCmd<T>(this); }
        }

        #endregion SaveAs

        #region Copy

        /// <summary>
        /// Copy, Paste and Cut follow one pattern. CanExecute returns false, so the commands stay
        /// disabled until a subclass overrides it, and Execute returns true without doing anything.
        /// </summary>
        public virtual bool CanExecuteCopy(object parameter)
        {
            return false;
        }

        public virtual bool ExecuteCopy(object parameter)
        {
            return true;
        }

        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new CopyInListScreenCmd<T>(this);
                }
                return _copyCommand;
            }
        }

        private ICommand _copyCommand;
        #endregion Copy

        #region Paste

        public virtual bool CanExecutePaste(object parameter)
        {
            return false;
        }

        public virtual bool ExecutePaste(object parameter)
        {
            return true;
        }

        public ICommand PasteCommand
        {
            get
            {
                if (_pasteCommand == null)
                {
                    _pasteCommand = new PasteInListScreenCmd<T>(this);
                }
                return _pasteCommand;
            }
        }

        private ICommand _pasteCommand;

        #endregion Paste

        #region Cut
        public virtual bool CanExecuteCut(object parameter)
        {
            return false;
        }

        public virtual bool ExecuteCut(object parameter)
        {
            return true;
        }

        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = new CutInListScreenCmd<T>(this);
                }
                return _cutCommand;
            }
        }

        private ICommand _cutCommand;

        #endregion Cut

        #region CanClose
        /// <summary>
        /// Only a false result, as sent by the X button, is checked; a true result closes without
        /// prompting. ViewValidator.UpdateAllSources runs before HasChanges is read. On Yes, a
        /// failed Save first shows the errors that have a message. In either case the window closes
        /// only when no error of any kind remains. Any dialog result other than the three handled
        /// falls through and allows the close.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            if (!closeResult)
            {
                ViewValidator.UpdateAllSources(this);

                if (HasChanges)
                {
                    switch (MessageBoxEx.ShowSaveConfirmationMessage(Resource.MessageBox_Save_Confirm))
                    {
                        case MessageBoxResult.Cancel:
                            // A Cancel answer returns false, which keeps the window open.
                            return false;

                        case MessageBoxResult.Yes:
                            if (!Save())
                            {
                                ShowErrorMessages(_errors);

                            }
                            return !HasErrors;

                        case MessageBoxResult.No:
                            // Answering No discards the edits and lets the close go ahead.
                            return true;
                    }
                }
            }

            return true;
        }
        #endregion CanClose

        #region ISave Members

        /// <summary>
        /// CanDelete and CanSave return true, and Delete and Save do nothing and report success,
        /// until a subclass replaces them.
        /// </summary>
        public virtual bool CanDelete
        {
            get { return true; }
        }

        public virtual bool CanSave
        {
            get { return true; }
        }

        public virtual bool Delete()
        {
            return true;
        }

        /// <summary>
        /// The setter is the only way to clear the dirty flag.
        /// </summary>
        public virtual bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        public virtual bool Save()
        {
            return true;
        }

        #endregion

        #region IContextMenuData Members

        /// <summary>
        /// Each read returns a new empty collection, so no context menu items appear unless a
        /// subclass overrides this.
        /// </summary>
        public virtual ObservableCollection<ContextMenuItem> Items
        {
            get
            {
                _contextMenuItems = new ObservableCollection<ContextMenuItem>();

                return _contextMenuItems;
            }


        }
        #endregion IContextMenuData Members
    }
}
