/*
 * Common base for the reporting view models. It raises property-change notifications and manages a
 * three-state close result that subclasses can veto through CanClose. It also keeps a parent and
 * child tree of view models: children added to Children get this model as parent, and their error
 * changes are relayed into the parent's Errors. The constructor queues any load methods a subclass
 * returns at background dispatcher priority. A static customization helper, when set, loads and
 * saves layout for UI containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged, IParent, IChildren, IActiveView
    {
        private bool? _closeResult; //null=>open, false=>cancel, true=>close
        private ICommand _closeCommand;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Entity-related changes go through this virtual method and other changes through
        /// OnNonEntityPropertyChanged. Both end in the same private raise, so subscribers see no
        /// difference, but subclasses can treat the two kinds separately.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Update property if it has changed and raise the OnPropertyChanged event
        /// </summary>
        /// <typeparam name="T">data type of the property</typeparam>
        /// <param name="propertyName">name of the changed property</param>
        /// <param name="currentValue">the field holding the current value</param>
        /// <param name="newValue">the value to be set</param>
        /// <returns>whether a change was done or not</returns>
        protected virtual bool UpdateProperty<T>(string propertyName, ref T currentValue, T newValue)
        {
            // object.Equals treats two nulls as equal and compares boxed value types by value, so
            // assigning the value already held raises nothing.
            if (Equals(currentValue, newValue))
                return false;

            currentValue = newValue;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnNonEntityPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Same as UpdateProperty, but the notification goes through OnNonEntityPropertyChanged.
        /// </summary>
        protected virtual bool UpdateNonEntityProperty<T>(string propertyName, ref T currentValue, T newValue)
        {

            if (Equals(currentValue, newValue))
                return false;

            currentValue = newValue;

            OnNonEntityPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #endregion INotifyPropertyChanged Members

        #region X Button Clicked Command
        /// <summary>
        /// Closes its view model with false, so CanClose can still prompt and veto the close.
        /// </summary>
        private class XButtonClickedCommand : AlwaysCanExecuteCommand
        {
            BaseViewModel _closeViewModel;
            public override void Execute(object parameter)
            {
                _closeViewModel.Close(false);
            }

            #region Constructor
            internal XButtonClickedCommand(BaseViewModel viewModel) : base()
            {
                _closeViewModel = viewModel;
            }
            #endregion Constructor
        }
        #endregion X Button Clicked Command

        /// <summary>
        /// A new command object is created on every read.
        /// </summary>
        public virtual ICommand XClickedCommand
        {
            get
            {
                return new XButtonClickedCommand(this);
            }
        }

        /// <summary>
        /// Setting a different value asks CanClose first. Null or a veto resets the field to null
        /// without notifying, and the window stays open; otherwise the value is stored and
        /// "CloseResult" raised through OnNonEntityPropertyChanged. Example: Close(false) answered
        /// with Cancel leaves the field null, so a later Close(false) prompts again. Setting the
        /// value already held does nothing.
        /// </summary>
        public virtual bool? CloseResult
        {
            get { return _closeResult; }
            set
            {
                if (_closeResult != value)
                {
                    if (!value.HasValue || !CanClose(value.Value))
                    {
                        _closeResult = null;
                        return;
                    }
                    _closeResult = value;
                    OnNonEntityPropertyChanged("CloseResult");
                }
            }
        }

        /// <summary>
        /// Allows every close by default; an override returns false to keep the window open.
        /// </summary>
        public virtual bool CanClose(bool closeResult)
        {
            return true;
        }

        /// <summary>
        /// Clears the result without calling CanClose or notifying, so the same close value can be
        /// set again.
        /// </summary>
        public virtual void ResetCloseResult()
        {
            _closeResult = null;
        }

        public virtual bool IsAssociatedWith(BaseEntity entity)
        {
            return false;
        }

        /// <summary>
        /// OnChildrenCollectionChanged acts only on Add actions of this collection.
        /// </summary>
        private readonly ObservableCollection<BaseViewModel> _children = new ObservableCollection<BaseViewModel>();

        #region CloseCommand

        public virtual ICommand CloseCommand
        {
            get { return _closeCommand; }
            protected set { _closeCommand = value; }
        }

        public virtual void Close(bool closeResult)
        {
            CloseResult = closeResult;
        }

        public void Close()
        {
            CloseResult = false;
        }

        /// <summary>
        /// True for either close result; false only while CloseResult is null.
        /// </summary>
        public bool IsWindowClosed
        {
            get { return CloseResult.HasValue; }
        }

        #endregion CloseCommand

        #region ShowErrorMessage

        public virtual void ShowErrorMessage(BrokenRule brokenRule)
        {
        }

        public virtual void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
        }

        /// <summary>
        /// Being static, it can be called without an instance. The exception goes to
        /// ExceptionHelper first, then its message appears in a modal error box owned by the active
        /// window.
        /// </summary>
        public static void ReportExceptionMessage(Exception ex)
        {
            ExceptionHelper.Instance.ProcessException(ex);
            MessageBox.Show(WindowHelper.GetActiveWindow(), ex.Message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public virtual void ShowExceptionMessage(Exception ex)
        {
            ReportExceptionMessage(ex);
        }
        #endregion

        protected delegate void LoadDataDelegate();

        #region Constructor

        /// <summary>
        /// GetAsyncLoadDataMethods is virtual and called here, so a subclass override runs before
        /// the subclass constructor body and cannot rely on state that body sets. Each delegate is
        /// queued at Background priority and runs after construction, once higher-priority
        /// dispatcher work is done. Without a WPF Application nothing is queued.
        /// </summary>
        public BaseViewModel()
        {
            _closeCommand = new CloseCmd(this);
            _children.CollectionChanged += OnChildrenCollectionChanged;
            // A view model starts as its own active view.
            _activeViewModel = this;

            if (Application.Current != null)
            {
                IList<LoadDataDelegate> asyncLoadDataMethods = GetAsyncLoadDataMethods();
                if (asyncLoadDataMethods != null && asyncLoadDataMethods.Count > 0)
                {
                    foreach (LoadDataDelegate asyncDelegate in asyncLoadDataMethods)
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, asyncDelegate);
                    }
                }
            }
        }

        #endregion Constructor

        #region Default Behavior

        /// <summary>
        /// Exposed as a plain IList; items added through it land in the observable collection and
        /// trigger the parent and error wiring.
        /// </summary>
        public IList Children
        {
            get
            {
                return _children;
            }
        }

        private BaseViewModel _parent;
        /// <summary>
        /// Values that are not a BaseViewModel are stored as null.
        /// </summary>
        public object Parent
        {
            get { return _parent; }
            set { _parent = value as BaseViewModel; }
        }

        /// <summary>
        /// Each added child gets this model as its Parent. If it validates and has an error
        /// collection, the child's own OnChildErrorCollectionChanged is subscribed to it, so the
        /// child pushes its error changes into this model.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                for (int index = 0; index < e.NewItems.Count; index++)
                {
                    IChildren parent = e.NewItems[index] as IChildren;
                    if (parent != null)
                        parent.Parent = this;
                    IValidate childValidate = e.NewItems[index] as IValidate;
                    if (childValidate != null)
                    {
                        INotifyCollectionChanged errors = childValidate.Errors;
                        if (errors != null)
                        {
                            errors.CollectionChanged += (e.NewItems[index] as BaseViewModel).OnChildErrorCollectionChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the child and copies error changes into its parent's Errors. Only Add and Remove
        /// are handled, and it returns early without a validating parent or its error list. Added
        /// rules with an empty message, or whose key the parent already holds, are skipped. When
        /// the parent is itself a child, its own relay fires on this change, so errors travel up
        /// the tree.
        /// </summary>
        internal void OnChildErrorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
                return;
            IValidate parent = Parent as IValidate;
            if (parent == null)
                return;
            ErrorCollection errors = parent.Errors;
            if (errors == null)
                return;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (BrokenRule errorItem in e.NewItems)
                {
                    if (!string.IsNullOrEmpty(errorItem.MessageOrMessageID) && !errors.Contains(ValidationHelper.GetErrorKey(errorItem)))
                        errors.Add(errorItem);
                }
            }
            else
            {
                IList removeErrors = e.OldItems;
                // A removal whose single old item is itself a list counts as a batch, and each
                // member is removed by its error key.
                if (e.OldItems.Count == 1 && e.OldItems[0] is IList)
                    removeErrors = e.OldItems[0] as IList;
                foreach (BrokenRule errorItem in removeErrors)
                {
                    errors.Remove(ValidationHelper.GetErrorKey(errorItem));
                }
            }
        }

        private object _activeViewModel;
        /// <summary>
        /// Notifies through the virtual OnPropertyChanged only when a different object is assigned.
        /// </summary>
        public object ActiveViewModel
        {
            get { return _activeViewModel; }
            set
            {
                if (_activeViewModel != value)
                {
                    _activeViewModel = value;
                    OnPropertyChanged("ActiveViewModel");
                }
            }
        }

        #endregion Default Behavior


        #region ICustomization Members

        /// <summary>
        /// Static, so one helper serves every view model; loading and saving do nothing while it is
        /// null.
        /// </summary>
        private static ICustomization _customizationHelper;

        /// <summary>
        /// Gets or sets the customization helper.
        /// </summary>
        /// <value>
        /// The customization helper.
        /// </value>
        public static ICustomization CustomizationHelper
        {
            get { return _customizationHelper; }
            set { _customizationHelper = value; }

        }

        /// <summary>
        /// Loads the container customization.
        /// </summary>
        /// <param name="container">The container.</param>
        public void LoadContainerCustomization(UIElement container)
        {
            if (_customizationHelper != null)
            {
                _customizationHelper.LoadContainerCustomization(container);
            }
        }

        /// <summary>
        /// Saves the container customization.
        /// </summary>
        /// <param name="container">The container.</param>
        public void SaveContainerCustomization(UIElement container)
        {
            if (_customizationHelper != null)
            {
                _customizationHelper.SaveContainerCustomization(container);
            }

        }
        #endregion

        /// <summary>
        /// By default there are no background loads.
        /// </summary>
        protected virtual IList<LoadDataDelegate> GetAsyncLoadDataMethods()
        {
            return null;
        }

        /// <summary>
        /// Useful if you are deferring a long procedure so the UI will still be responsive.
        /// To do this, create a method that contains the long procedure and call this method
        /// to run the method asynchronously.  For example:
        /// private void LongSubprocess()
        /// {
        ///    foreach (object item in _entityListView)
        ///    {
        ///       RegisterEventHandler((BaseEntity)item, true);
        ///    }
        /// }
        /// RunMethodAsync(LongSubprocess);
        /// </summary>
        /// <param name="lazyMethod"></param>
        protected void RunMethodAsync(LoadDataDelegate lazyMethod)
        {
            // Queued at Background priority on the application dispatcher and run later on its
            // thread; without a WPF Application the method never runs.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, lazyMethod);
            }
        }
    }
}
