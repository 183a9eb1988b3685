/*
 * Hosts the Transfer Center in a stand-alone ribbon window whose central content is a view
 * resolved from the Unity container by type. Setting MainWorkingViewType runs
 * OnMainWorkingViewTypeChanged, which resolves the view with this shell's id as the "shellId"
 * argument and stores it in MainWorkingRegion. That setter then rebinds the Ctrl+Alt+S and
 * Ctrl+Alt+C shortcuts to the new view's save and cancel commands. A failed resolve is logged and
 * the injected view model is pointed at ConfigurationShell, while a failure resolving
 * ConfigurationShell itself is rethrown. On load the window is shrunk by the taskbar size and its
 * handle is recorded as the parent window.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using Unity;
using Unity;
using Unity.Resolution;

namespace LormeNix.TransferCenter.Logic.UI
{
    using System;
    using System.Windows;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Foundation.Core.Logging;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.TransferCenter.Logic;
    using Unity;
    using Unity.Resolution;

    /// <summary>
    /// Interaction logic for StandAloneShell.xaml
    /// </summary>
    public sealed partial class StandAloneShell : RibbonWindow, IShellView, INotifyPropertyChanged
    {
        /// <summary>
        /// Kept so that views can be resolved each time the view type changes, long after
        /// construction.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Passed to every resolved view as its "shellId" constructor parameter.
        /// </summary>
        private readonly Guid _shellId;

        /// <summary>
        /// These fields hold the shortcuts added for the current view so they can be removed from
        /// InputBindings when the region changes. Both stay null when the view is not savable.
        /// </summary>
        private KeyBinding _saveKeyBinding;
        private KeyBinding _cancelKeyBinding;
        private FrameworkElement _mainWorkingRegion;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandAloneShell"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="shellId">The shell identifier.</param>
        /// <exception cref="ArgumentNullException">container</exception>
        public StandAloneShell(IUnityContainer container, Guid shellId)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
            _shellId = shellId;
            this.InitializeComponent();

            Loaded += this.OnLoaded;
            Closing += this.OnClosing;
        }

        /// <summary>
        /// Registered with a change callback, so any change of the value, whether from code or a
        /// binding, goes through OnMainWorkingViewTypeChanged. The default of null means no view is
        /// shown.
        /// </summary>
        private static readonly DependencyProperty MainWorkingViewTypeProperty =
            DependencyProperty.RegisterAttached(nameof(MainWorkingViewType), typeof(Type), typeof(StandAloneShell),
                new PropertyMetadata(null, OnMainWorkingViewTypeChanged));

        /// <summary>
        /// Gets the main Working View Type.
        /// </summary>
        /// <param name="obj">The object.</param>
        public static Type GetMainWorkingViewType(DependencyObject obj) => (Type)obj.GetValue(MainWorkingViewTypeProperty);

        /// <summary>
        /// Sets the type of the main Working View.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetMainWorkingViewType(DependencyObject obj, Type value) => obj.SetValue(MainWorkingViewTypeProperty, value);

        /// <summary>
        /// Gets the shell identifier.
        /// </summary>
        public Guid ShellId => _shellId;

        /// <summary>
        /// Gets the shell name.
        /// </summary>
        public string ShellName => ShellNames.TransferCenterShell;

        /// <summary>
        /// Gets or sets the type of the main Working View.
        /// </summary>
        /// <value>The type of the main Working View.</value>
        public Type MainWorkingViewType
        {
            get => (Type)GetValue(MainWorkingViewTypeProperty);
            set => SetValue(MainWorkingViewTypeProperty, value);
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        internal StandAloneShellViewModel ViewModel
        {
            // Yields null when DataContext is not a StandAloneShellViewModel.
            get => DataContext as StandAloneShellViewModel;
            set
            {
                // Assigning the same value is ignored, so the current view model is not disposed
                // while still in use. Otherwise the old data context is disposed before being
                // replaced, which for a StandAloneShellViewModel drops its switch-view
                // subscription.
                if (DataContext != value)
                {
                    (DataContext as IDisposable)?.Dispose();
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// Gets the main Working Region.
        /// </summary>
        /// <value>The main Working Region.</value>
        public FrameworkElement MainWorkingRegion
        {
            get => _mainWorkingRegion;
            private set
            {
                if (_mainWorkingRegion != value)
                {
                    // Shortcuts of the previous view are removed first, so its commands cannot
                    // fire once another view, or none, is shown.
                    if (_saveKeyBinding != null)
                    {
                        this.InputBindings.Remove(_saveKeyBinding);
                        _saveKeyBinding = null;
                    }

                    if (_cancelKeyBinding != null)
                    {
                        this.InputBindings.Remove(_cancelKeyBinding);
                        _cancelKeyBinding = null;
                    }

                    if (value != null)
                    {
                        // Invoke runs the delegate synchronously on the window's dispatcher
                        // thread. The bindings therefore exist before the field is updated and
                        // PropertyChanged is raised.
                        this.Dispatcher.Invoke(() =>
                        {
                            // Only views whose DataContext implements ISavableViewModel get
                            // shortcuts; for any other view both binding fields stay null.
                            var vm = value.DataContext as ISavableViewModel;
                            if (vm != null)
                            {
                                _saveKeyBinding = new KeyBinding(vm.SaveCommand, new KeyGesture(Key.S,
                                    ModifierKeys.Alt | ModifierKeys.Control));
                                this.InputBindings.Add(_saveKeyBinding);

                                _cancelKeyBinding = new KeyBinding(vm.CancelChangesCommand, new KeyGesture(Key.C,
                                    ModifierKeys.Alt | ModifierKeys.Control));
                                this.InputBindings.Add(_cancelKeyBinding);
                            }
                        });
                    }

                    _mainWorkingRegion = value;
                    // Raised as "MainWorkingRegion" through CallerMemberName, and only when the
                    // region actually changed.
                    OnPropertyChanged();
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Defect fix for accounting the Taskbar in the StandAlone Shell.
            Rect screenSize = SystemParameters.WorkArea;
            // The work area excludes the taskbar, so the difference is its thickness. For example,
            // a primary screen 1080 units high with a 1040-unit work area gives 40, which lowers
            // MinHeight by 40 and sets Height to the new minimum. A taskbar docked at the side
            // gives a width difference instead.
            var taskBarHeight = SystemParameters.PrimaryScreenHeight - screenSize.Height;
            var taskBarWidth = SystemParameters.PrimaryScreenWidth - screenSize.Width;

            if (taskBarHeight > 0)
            {
                MinHeight -= taskBarHeight;
                Height = MinHeight;
            }

            if (taskBarWidth > 0)
            {
                MinWidth -= taskBarWidth;
                Width = MinWidth;
            }

            // Need initialize handle parent window
            if (TransferCenterUI.Instance.ParentWindow == IntPtr.Zero)
            {
                // Only the first shell to load sets the handle; an existing non-zero value is
                // kept.
                TransferCenterUI.Instance.ParentWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Removes every input binding, including the save and cancel shortcuts, as the window
            // closes.
            this.InputBindings.Clear();
        }

        private static void OnMainWorkingViewTypeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var control = (StandAloneShell)dependencyObject;

            try
            {
                // A null type clears the region. Otherwise the container builds the type with the
                // shell id overriding the "shellId" parameter, and a result that is not a
                // FrameworkElement also yields null.
                control.MainWorkingRegion = e.NewValue == null ? null
                        : control._container.Resolve((Type)e.NewValue, new ParameterOverride("shellId", control._shellId)) as FrameworkElement;
            }
            catch (Exception ex)
            {
                // Write the error to the log and fall back to the configuration view
                if ((Type)e.NewValue != typeof(ConfigurationShell))
                {
                    // For example, if resolving JobsShell throws, the error is logged and the view
                    // model's type becomes ConfigurationShell. If ConfigurationShell itself fails,
                    // the exception is rethrown, so the fallback cannot repeat endlessly.
                    SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex), null);
                    control.ViewModel.MainWorkingViewType = typeof(ConfigurationShell);
                }
                else throw;
            }
        }

        private void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Copying the handler to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            var handler = this.PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // explicit interface definitions

        void IShellView.Show() => this.Show();

        /// <summary>
        /// The explicit IShellView members forward to the Window methods of the same name.
        /// </summary>
        bool IShellView.Activate() => this.Activate();

        void IShellView.Close() => this.Close();
    }
}
