using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// Generic edit view model for one root entity. It tracks changes through PropertyChanged and
    /// CollectionChanged handlers on the entity graph, keeps broken rules in _errors, and saves or
    /// deletes through the manager registered under the entity type's name.
    /// </summary>
    public class BaseViewModel<TEntity> : BaseViewModel, ISave
                    where TEntity : BaseEntity
    {
        #region Fields

        protected ErrorCollection _errors = new ErrorCollection();
        private List<Type> _excludeTypesForValidation = new List<Type>();

        /// <summary>
        /// Static cache shared by every instance, keyed by the concrete type's simple Name. Two
        /// view model types with the same Name in different namespaces would share one entry. This
        /// is a plain Dictionary, so it is only used from the thread that builds view models.
        /// </summary>
        private static Dictionary<String, List<FieldInfo>> _childViewModelProperties = new Dictionary<string, List<FieldInfo>>();

        #endregion Fields

        #region Properties

        private EditMode _mode;

        public EditMode Mode
        {
            get { return _mode; }
            set 
            {
                _mode = value;
                OnNonEntityPropertyChanged("Mode");
            }
        }

        protected TEntity _entity;

        public TEntity Entity
        {
            get { return _entity; }
            set
            {
                // Detach handlers from the old graph before attaching to the new one, or the old
                // entity would keep raising change notifications into this view model.
                if (_entity != null) RegisterEventHandler(_entity, false);
                _entity = value;
                // This is registered even in ViewOnly mode, unlike the constructor.
                // _excludeTypeNamesForHandler may be null here, and RegisterEventHandler treats
                // null as "exclude nothing".
                if (_entity != null) RegisterEventHandler(_entity, true);
                OnPropertyChanged("Entity");
                // Cleared after OnPropertyChanged, because that call itself sets _hasChanges to
                // true. Swapping these two lines would mark every freshly assigned entity as
                // dirty.
                _hasChanges = false;
            }
        }

        /// <summary>
        /// Hides the base class field, so code in the base type reads a different flag from the one
        /// this class maintains.
        /// </summary>
        protected new bool _hasChanges = false;

        public virtual bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        public virtual string ObjectName
        {
            get { return Resource.System_Defualt_ObjectName; }
        }

        /// <summary>
        /// This property returns the list of Types that shouldn't be validated.
        /// </summary>
        protected List<Type> ExcludeTypesForValidation
        {
            get { return (_excludeTypesForValidation); }
        }

        private List<Type> _excludeTypeNamesForHandler;

        /// <summary>
        /// This property return the list of Type Names that EntityCollectionChangedHandler shouldn't be handled.
        /// </summary>
        protected List<Type> ExcludeTypeNamesForHandler
        {
            get { return (_excludeTypeNamesForHandler); }
        }
    
        /// <summary>
        /// This virtual method is to be overridden in the Derived classes. It would provide the implementation 
        /// to populate the _excludeTypesForValidation that shoudn't be validated.
        /// </summary>
        protected virtual void GetExcludeTypes()
        {
        }

        #endregion Properties

        #region Constructors

        private BaseViewModel(){}
        public BaseViewModel(TEntity entity, EditMode mode)
        {
            // Set the _childViewModelProperties so those fields can easily be iterated over again later.
            GetChildViewModels();

            _entity = entity;
            _mode = mode;

            // In ViewOnly mode no handlers are attached, so edits are neither validated nor
            // tracked, and _excludeTypeNamesForHandler stays null. UnregisterHandlers applies the
            // same Mode check so that attach and detach stay paired.
            if (_mode != EditMode.View)
            {
                _excludeTypeNamesForHandler = new List<Type>();
                // Derived overrides run here, from the base constructor, before the derived
                // constructor body has run. Derived fields are not yet initialized at this point.
                GetExcludeTypes();
                RegisterEventHandler(entity, true);
            }

            _errors.CollectionChanged += new NotifyCollectionChangedEventHandler(ErrorCollectionChangedHandler);
            _saveCommand = new SaveCmd<TEntity>(this);
            _saveAndCloseCommand = new SaveAndCloseCmd<TEntity>(this);
            _deleteCommand = new DeleteCmd<TEntity>(this);
            _deleteAndCloseCommand = new DeleteAndCloseCmd<TEntity>(this);
        }
        #endregion

        #region Common behavior for all forms
        
        /// <summary>
        /// This is the validated event
        /// </summary>
        public event ValidatedEventHandler Validated;

        private void DoValidation(object sender, PropertyChangedEventArgs args)
        {
            BaseEntity entity = sender as BaseEntity;
            // The key combines entity Id and property name, so at most one broken rule is kept per
            // property per entity. The old rule is removed first so a fixed value clears its
            // error. A sender that is not a BaseEntity throws here.
            String key = ValidationHelper.CreateErrorKey(entity.Id, args.PropertyName);

            if (_errors.Contains(key))
            {
                _errors.Remove(key);
            }

            BrokenRule brokenRule = RuleManager.Instance.ValidateProperty(entity, args.PropertyName);
            
            if (brokenRule != null)
            {
                _errors.Add(brokenRule);
            }
        }
        private void NotifyViewModelChange()
        {
            OnPropertyChanged("HasChanges");
        }
        /// <summary>
        /// The parameter shadows the property of the same name. Callers pass the list to check
        /// against.
        /// </summary>
        private void HandlePropertyChange(object sender, PropertyChangedEventArgs args,
            List<Type> ExcludeTypesForValidation)
        {
            if (!ExcludeTypesForValidation.Contains(sender.GetType()))
            {
                DoValidation(sender, args);
            }
            NotifyViewModelChange();
        }
        /// <summary>
        /// This method has to deal the possibility where RelatedEntities may be defined recursively 
        /// across entity types
        /// e.g: StreetSetupOption -> RelatedEntities ( collection of entities ) 
        /// StreetSetupOptionRelation -> EntityA , EntityB ( entities ) 
        /// 
        /// This would result in an infinite loop so this method should protect against this scenario
        /// </summary>
        /// <param name="entity"></param>
        protected void RegisterEventHandler(BaseEntity entity, Boolean IsRegister)
        {
            if (IsRegister)
            {
                entity.PropertyChanged += EntityPropertyChangedHandler;
            }
            else
            {
                entity.PropertyChanged -= EntityPropertyChangedHandler;
            }

            var fields = ReflectionHelper.GetFields(entity.GetType(),
                                                    field => ManagerBCHelper.IsEntityCollectionField(entity, field));

            foreach (FieldInfo field in fields)
            {
                object obj = field.GetValue(entity);
                INotifyCollectionChanged iNc = obj as INotifyCollectionChanged;

                if (iNc != null)
                {
                    if (IsRegister)
                    {
                        // Excluded field types are skipped when attaching but not when detaching.
                        // Removing a handler that was never added has no effect.
                        if (_excludeTypeNamesForHandler == null || !_excludeTypeNamesForHandler.Contains(field.FieldType))
                        {
                            iNc.CollectionChanged += EntityCollectionChangedHandler;
                        }
                    }
                    else
                    {
                        iNc.CollectionChanged -= EntityCollectionChangedHandler;
                    }
                }

                if (_excludeTypeNamesForHandler == null || !_excludeTypeNamesForHandler.Contains(field.FieldType))
                {
                    IList objects = obj as IList;
                    if (objects != null)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            RegisterEventHandler(objects[i] as BaseEntity, IsRegister);
                        }
                    }
                }
            }
        }

        private bool FilterChildViewModels(FieldInfo field, Type type)
        {
            // Only fields declared directly on the concrete type are cached. Child view model
            // fields inherited from an intermediate base class are not closed.
            if (field.FieldType.IsSubclassOf(typeof(BaseViewModel)) && field.DeclaringType == type)
            {
                return true;
            }

            return false;
        }
        private void GetChildViewModels()
        {
            String key = this.GetType().Name;
            // Reflection runs once per type name. Later instances reuse the cached FieldInfo list
            // and read values from their own instance.
            if (_childViewModelProperties.ContainsKey(key))
            {
                return;
            }

            Type viewModelType = this.GetType();
            var childViewModels = ReflectionHelper.GetFields(viewModelType,
               new ReflectionHelper.FilterFields<Type>(FilterChildViewModels), viewModelType);

            _childViewModelProperties.Add(key, new List<FieldInfo>(childViewModels));
        }

        private void CloseChildViewModels()
        {
            String key = this.GetType().Name;

            if (!_childViewModelProperties.ContainsKey(key))
            {
                return;
            }

            foreach (FieldInfo child in _childViewModelProperties[key])
            {
                BaseViewModel viewModel = (BaseViewModel)child.GetValue(this);

                if (viewModel == null)
                {
                    continue;
                }

                viewModel.Close(true);
            }
        }

        private void UnregisterHandlers()
        {
            if (Mode != EditMode.View)
            {
                RegisterEventHandler(_entity, false);
            }
        }

        protected override void OnNonEntityPropertyChanged(string propertyName)
        {
            base.OnNonEntityPropertyChanged(propertyName);

            // Closing the window is signalled through a non-entity property change. Children are
            // closed first, then this graph is detached.
            if (IsWindowClosed)
            {
                CloseChildViewModels();
                UnregisterHandlers();
            }
           
        }
        protected override void OnPropertyChanged(string propertyName)
        {
            // An Errors notification marks the view dirty only when some rule carries a message.
            // Every other property except ActiveViewModel marks it dirty, including HasChanges
            // itself. So any entity edit sets _hasChanges through NotifyViewModelChange.
            if (!_hasChanges && string.Equals("Errors", propertyName))
            {
                foreach (BrokenRule rule in _errors)
                {
                    if (!string.IsNullOrEmpty(rule.MessageOrMessageID))
                    {
                        _hasChanges = true;
                        break;
                    }
                }
            }
            else if (!(string.Equals("ActiveViewModel", propertyName)))
            {
                _hasChanges = true;
            }
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// This is being used for update the UI to get the calculated/derived values in the Entity base
        /// on the data entered by a user on the UI.
        /// Note: mostly this is being used as a last resort.
        /// </summary>
        public void RaiseEntityPropertyChanged()
        {
            OnPropertyChanged("Entity");
        }
        protected virtual void EntityPropertyChangedHandler(object sender, PropertyChangedEventArgs args)
        {
            HandlePropertyChange(sender, args, _excludeTypesForValidation);            
        }

        protected virtual void EntityCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                // NewItems and OldItems are enumerated as BaseEntity. A non-entity item throws an
                // InvalidCastException. Reset and Replace actions attach and detach nothing.
                foreach (BaseEntity entity in args.NewItems)
                {
                    RegisterEventHandler(entity, true);
                }
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (BaseEntity entity in args.OldItems)
                {
                    RegisterEventHandler(entity, false);
                }
            }
            OnPropertyChanged("HasChanges");
        }
        private void ErrorCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Errors");
        }

        /// <summary>
        /// The Validated event can be used by any subscribers that are interested in validation results.
        /// </summary>
        /// <param name="errors"></param>
        protected void OnValidated(ErrorCollection errors)
        {
            if (IsValidatedEventRegistered())
            {
                Validated(this, errors);
            }
        }
        public bool IsValidatedEventRegistered()
        {
            return Validated != null;
        }


        /// <summary>
        /// This method will validate for rule violations.  It does not check the entity for changes.
        /// It just check for rule violations.
        /// </summary>
        
        public virtual void Validate()
        {
            // Clearing raises CollectionChanged, so observers see Errors change before
            // revalidation refills it.
            _errors.Clear();
            ViewValidator.Validate(this);
        }

        /// <summary>
        /// This method will tell if there are any broken rule violations
        /// It doesn't check to see of any changes were made.
        /// </summary>
        public virtual bool HasErrors
        {
            get { return (_errors.Count != 0); }
        }

        /// <summary>
        /// This collection will hold any broken rule violations
        /// </summary>
        public ErrorCollection Errors
        {
            get { return (_errors); }
        }

        /// <summary>
        /// This method tells if the view can be deleted.
        /// </summary>
        public virtual bool CanDelete { get { return true; } }
        public virtual bool Delete()
        {
            // If no manager is registered under the type name, the as-cast yields null and this
            // call throws.
            List<BrokenRule> errors = (ManagerBCMapper.Instance.GetManagerBC(typeof(TEntity).Name) as IRootEntityManagerBC<TEntity>).Delete(Entity);
            if (errors != null && errors.Count > 0)
            {
                // Errors are appended, not cleared first, so rules from earlier actions remain.
                _errors.AddRange(errors.ToArray());
                return false;
            }
            else
            {
                _hasChanges = false;
                return true;
            }
        }

        /// <summary>
        /// This virtual method tells if the entity can be saved.
        /// Defaults to true because saving isn't dependent on anything
        /// but validation.
        /// </summary>
        public virtual bool CanSave { get { return true; } }
        public virtual bool Save()
        {

            Validate();
            if (!HasErrors)
            {
                IRootEntityManagerBC<TEntity> manager = ManagerBCMapper.Instance.GetManagerBC(typeof(TEntity).Name) as IRootEntityManagerBC<TEntity>;

                List<BrokenRule> errors = null;

                // A ViewOnly mode skips all branches with errors left null, and still clears
                // _hasChanges and reports success.
                if (Mode == EditMode.Edit)
                {
                    errors = manager.Update(_entity, System.Linq.Enumerable.Empty<HistoryRecord>());
                }
                else if (Mode == EditMode.AddNew)
                {
                    errors = manager.Insert(_entity, System.Linq.Enumerable.Empty<HistoryRecord>());
                    if (errors == null || errors.Count == 0)
                    {
                        // After the first successful insert, later saves become updates of the
                        // same entity.
                        Mode = EditMode.Edit;
                    }
                }
                else if (this.Mode == EditMode.SaveAs)
                {                    
                    if (this.ReadyToSaveAs(_entity))
                    {
                        errors = manager.Insert(_entity,System.Linq.Enumerable.Empty<HistoryRecord>());
                        if (errors == null || errors.Count == 0)
                        {
                            Mode = EditMode.Edit;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (errors != null && errors.Count > 0)
                {
                    ViewValidator.AddDatabaseValidationErrorsToErrorCollection(this, errors.ToArray());
                    return false;
                }

                _hasChanges = false;
                return true;
            }
            
            return false;
        }

        public virtual void ShowMessage(BrokenRule brokenRule)
        {
            MessageBoxEx.ShowErrorMessage(GlobalResources.GetString(brokenRule.MessageOrMessageID), null);
        }

        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            IList<BrokenRule> rules = new List<BrokenRule>();

            foreach (var item in brokenRules)
            {
                if (!string.IsNullOrEmpty(item.MessageOrMessageID))
                {
                    rules.Add(item);
                }
            }
            
            if (rules.Count == 0)
            {
                return;
            }

            MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("GenericViewModelErrorText"), rules);
        }

        private ICommand _deleteCommand;
        public virtual ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            protected set { _deleteCommand = value; }
        }

        /// <summary>
        /// Derived classes can OverRide and return a Command for new functionality
        /// </summary>
        public virtual ICommand NewCommand
        {
            get { return (null); }
        }

        
        private ICommand _saveCommand;
        public virtual ICommand SaveCommand 
        {
            get { return (_saveCommand); }
            protected set { _saveCommand = value; }
        }

        private ICommand _saveAndCloseCommand;
        public virtual ICommand SaveAndCloseCommand 
        {
            get { return (_saveAndCloseCommand); }
            protected set { _saveAndCloseCommand = value; }
        }

        
        private ICommand _deleteAndCloseCommand;
        /// <summary>
        /// Delete the current entity and close it.
        /// </summary>
        public ICommand DeleteAndCloseCommand 
        {
            get { return (_deleteAndCloseCommand); }
            protected set { _deleteAndCloseCommand = value; }
        }

        

        public override bool CanClose(bool closeResult)
        {
            // Don't need to do anything if Close was called by
            // the CloseCmd.
            if (!closeResult)
            {
                ViewValidator.UpdateAllSources(this);
                if (HasChanges)
                {
                    // Errors are cleared before prompting, so HasErrors afterwards reflects only
                    // this Save. A false return cancels the close: Cancel keeps the window open,
                    // Yes closes only if Save left no errors, and No closes.
                    Errors.Clear();
                    switch (MessageBoxEx.ShowSaveConfirmationMessage(Resource.MessageBox_Save_Confirm))
                    {
                        case MessageBoxEx.ResultValue.Cancel:
                            return (false);
                        case MessageBoxEx.ResultValue.Yes:
                            // Don't close if errors occurred saving.
                            if (Save()) 
                            {
                                Mode = EditMode.Edit;
                            }
                            else
                            {
                                ShowErrorMessages(_errors);
                            }
                            return (!HasErrors);
                        case MessageBoxEx.ResultValue.No:
                            if (HasErrors)
                            {
                                // Revalidation restores the rule list that was cleared above, for
                                // the discarded edits.
                                Validate();
                            }
                            return (true);
                    }
                }
            }
            return (true);
        }

        public override bool IsAssociatedWith(BaseEntity entity)
        {
            return ManagerBCHelper.HasSameIdentity(entity, Entity);
        }



        public bool IsPermittedSave()
        {
            return true;
        }

        public bool IsPermittedCreate()
        {
            return true;
        }

        public bool IsPermittedDelete()
        {
            return true;
        }


        public virtual bool CanExecuteSaveAs() 
        {
            return false;
        }


        /// <summary>
        /// Check for validity of HasSaveAs function from ReportingBaseViewModel
        /// Derived class can be overridden this method for save authorization check 
        /// </summary>
        /// <param name="newlyEntity"></param>
        /// <returns></returns>
        public virtual bool ReadyToSaveAs(BaseEntity newlyEntity)
        {           
            return true;
        }

        /// <summary>
        /// Sets the stage for Save As. This method should be overridden by the entities that supports Save As feature.
        /// </summary>
        public virtual bool InitializeSaveAs()
        {
            return true;
        }

        public virtual bool InitializeSaveAs(bool resetSourceEntity)
        {
            return true;
        }

        /// <summary>
        /// Derived classes must implement this method if they want Save As to work.
        /// </summary>
        public virtual ICommand SaveAsCommand
        {
            // A new command instance is created on every read, unlike Copy, Paste and Cut, which
            // are created once.
            get { return new SaveAsCmd<TEntity>(this); }
        }

        /// <summary>
        /// This method will be overriden by the class that  needs to implement copy command,
        /// and will return true if the command can be executed 
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public virtual bool CanExecuteCopy(object parameter)
        {
            return false;
        }

        /// <summary>
        /// This method should be overridden by the class implementing the copy command
        /// </summary>
        /// <returns></returns>
        public virtual bool ExecuteCopy(object parameter)
        {
            return false;
        }

        /// <summary>
        /// This property will provide a reference for the Copy Command.
        /// This should not be overridden, new commands will be added under the 
        /// same name but with different parameters.  They may also be overridden by
        /// overriding the ExecuteCopy and CanExecuteCopy functions
        /// </summary>
        ICommand _copyCommand = null;
        public ICommand CopyCommand
        {
            get
            {
                if (this._copyCommand == null)
                {
                    this._copyCommand = new CopyCmd<TEntity>(this);
                }
                return _copyCommand;
            }
        }

        /// <summary>
        /// This method will be overriden by the class that  needs to implement paste command,
        /// and will return true if the command can be executed 
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public virtual bool CanExecutePaste(object parameter)
        {
            return false;
        }

        /// <summary>
        /// This method should be overridden by the class implementing the paste command
        /// </summary>
        /// <returns></returns>
        public virtual bool ExecutePaste(object parameter)
        {
            return true;
        }

        /// <summary>
        /// This property will provide a reference for the Paste  Command.
        /// This should not be overridden, new commands will be added under the 
        /// same name but with different parameters.  They may also be overridden by
        /// overriding the ExecutePaste and CanExecutePaste functions
        /// </summary>
        ICommand _pasteCommand = null;
        public ICommand PasteCommand
        {
            get
            {
                if (this._pasteCommand == null)
                {
                    this._pasteCommand = new PasteCmd<TEntity>(this);
                }
                return _pasteCommand;
            }
        }
        /// <summary>
        /// This method will be overriden by the class that  needs to implement cut command,
        /// and will return true if the command can be executed 
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public virtual bool CanExecuteCut(object parameter)
        {
            return false;
        }

        /// <summary>
        /// This method should be overridden by the class implementing the cut command
        /// </summary>
        /// <returns></returns>
        public virtual bool ExecuteCut(object parameter)
        {
            return true;
        }
        /// <summary>
        /// This property will provide a reference for the Cut Command.
        /// This should not be overridden, new commands will be added under the 
        /// same name but with different parameters.  They may also be overridden by
        /// overriding the ExecuteCut and CanExecuteCut functions
        /// </summary>
        ICommand _cutCommand = null;
        public ICommand CutCommand
        {
            get
            {
                if (this._cutCommand == null)
                {
                    this._cutCommand = new CutCmd<TEntity>(this);
                }
                return _cutCommand;
            }
        }
        #endregion

        #region ContextMenu Setup
        ObservableCollection<ContextMenuItem> _contextMenuItems = null;
        /// <summary>
        /// This will return the ContextMenu Items for the view on a right click.
        /// This default implementation returns nothing, make the method virtual
        /// so that derived classes can override it and add their specific context menu items
        /// </summary>
        public virtual ObservableCollection<ContextMenuItem> Items
        {
            get 
            {
                // Each read returns a fresh empty collection and replaces the stored one.
                _contextMenuItems = new ObservableCollection<ContextMenuItem>();
                return _contextMenuItems;
            }
        }
        #endregion ContextMenu Setup
    }
}
