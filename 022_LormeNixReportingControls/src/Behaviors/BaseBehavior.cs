/*
 * Base for command behaviors exposed through static classes: each instance registers <Name>Command
 * and <Name>CommandParameter attached properties owned by the static class, with the name taken
 * from that class. Changes to registered command properties call the derived Attach when an
 * element gets its first command and Detach when its last one is cleared, so event hooks live only
 * while a command is set. A derived event handler reads the command, calls ResolveParameter, then
 * DispatchCommand, which tests CanExecute at once and queues Execute on the dispatcher. Exceptions
 * from CanExecute and Execute are caught and traced rather than passed on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Reporting.Controls.Behaviors
{
    internal abstract class BaseBehavior
    {
        #region Data

        /// <summary>
        /// Compared against the upper-cased type name, so the suffix is stripped whatever its
        /// casing; the spelling Behaviour does not match.
        /// </summary>
        private const string _typeSuffix = "BEHAVIOR";
        private const string _commandSuffix = "Command";
        private const string _commandParamSuffix = "CommandParameter";

        /// <summary>
        /// Owner type for every attached property this instance registers; WPF rejects a second
        /// registration of one name for the same owner, so a second instance with the same type and
        /// name would fail in its constructor.
        /// </summary>
        private Type _staticBehaviorType;
        private string _behaviorName;
        /// <summary>
        /// Every command property registered through RegisterCommandProperty;
        /// OnCommandPropertyChanged checks them all to decide on Attach and Detach.
        /// </summary>
        private HashSet<DependencyProperty> _commandProperties;
        /// <summary>
        /// Created on the first executable dispatch and reused after that.
        /// </summary>
        private DispatchCommandHandler _commandHandler;
        /// <summary>
        /// This and _parameterProperty are set only when properties are auto-registered.
        /// </summary>
        private DependencyProperty _commandProperty;
        private DependencyProperty _parameterProperty;

        #endregion Data

        #region Constructor

        /// <summary>
        /// Example: KeyUpBehavior upper-cases to KEYUPBEHAVIOR, which ends with the suffix, so the
        /// name is KeyUp and the properties become KeyUpCommand and KeyUpCommandParameter; a type
        /// name without the suffix is kept whole.
        /// </summary>
        public BaseBehavior( Type staticBehaviorType, bool autoRegisterProperties )
        {
            string tmp = staticBehaviorType.Name;
            string tmpUpper = tmp.ToUpperInvariant();
            string name;

            if( tmpUpper.EndsWith( _typeSuffix ) )
            {
                name = tmp.Substring( 0, tmp.Length - _typeSuffix.Length );
            }
            else
            {
                name = tmp;
            }

            Initialise( staticBehaviorType, name, autoRegisterProperties );
        }

        /// <summary>
        /// Takes the name as given and always registers both properties.
        /// </summary>
        public BaseBehavior( Type staticBehaviorType, string name )
        {
            Initialise( staticBehaviorType, name, autoRegisterProperties: true );
        }

        #endregion Constructor

        #region BehaviorName Property

        public string BehaviorName
        {
            get
            {
                return _behaviorName;
            }
        }

        #endregion BehaviorName Property

        #region CommandProperty Property

        public DependencyProperty CommandProperty
        {
            get
            {
                return _commandProperty;
            }
        }

        #endregion CommandProperty Property

        #region CommandParameterProperty Property

        public DependencyProperty CommandParameterProperty
        {
            get
            {
                return _parameterProperty;
            }
        }

        #endregion CommandParameterProperty Property

        #region Methods

        /// <summary>
        /// Gives null for a null target or for a stored value that is not an ICommand.
        /// </summary>
        public ICommand GetCommand( DependencyObject target )
        {
            if( target == null )
            {
                return null;
            }

            return target.GetValue( _commandProperty ) as ICommand;
        }

        /// <summary>
        /// A null target is ignored without error.
        /// </summary>
        public void SetCommand( DependencyObject target, ICommand value )
        {
            if( target != null )
            {
                target.SetValue( _commandProperty, value );
            }
        }

        public object GetCommandParameter( DependencyObject target )
        {
            if( target == null )
            {
                return null;
            }

            return target.GetValue( _parameterProperty );
        }

        public void SetCommandParameter( DependencyObject target, object value )
        {
            if( target != null )
            {
                target.SetValue( _parameterProperty, value );
            }
        }

        /// <summary>
        /// Abstract method, methods which implement this must initialise the attached behavior.
        /// </summary>
        /// <param name="target"></param>
        public abstract void Attach( DependencyObject target );

        /// <summary>
        /// Abstract method, methods which implement this must uninitialise the attached behavior.
        /// </summary>
        /// <param name="target"></param>
        public abstract void Detach( DependencyObject target );

        /// <summary>
        /// Called when the commands can-execute state is tested.
        /// Override in a derived class to preform extra feedback around the result.
        /// </summary>
        public virtual void OnPostCanExecute( DependencyObject target, object parameter )
        {
        }

        #endregion Methods

        #region Private

        /// <summary>
        /// Execute the command on the dependency objects dispatcher.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="command"></param>
        /// <param name="parameter"></param>
        /// <returns>True if the command can execute, otherwise false.</returns>
        protected bool DispatchCommand( DependencyObject source, ICommand command, object parameter )
        {
            // The result only reports CanExecute; Execute runs later through BeginInvoke, after
            // the calling event handler has returned, so its outcome is not known here. A null
            // source falls back to the current thread's dispatcher.
            bool isExecutable = false;

            if( command != null )
            {
                var dispatcher = ( source == null ) ? Dispatcher.CurrentDispatcher : source.Dispatcher;

                if( dispatcher != null )
                {
                    try
                    {
                        isExecutable = command.CanExecute( parameter );

                        // OnPostCanExecute runs whether CanExecute said yes or no; if it throws,
                        // the command is treated as not executable even after a true result.
                        OnPostCanExecute( source, parameter );
                    }
                    catch( Exception ex )
                    {
                        Trace.WriteLine( "Behavior command CanExecute() threw exception: ", ex.Message );
                        isExecutable = false;
                    }

                    if( isExecutable )
                    {
                        if( _commandHandler == null )
                        {
                            _commandHandler = new DispatchCommandHandler( OnDispatchCommand );
                        }

                        // Normal priority queues the call behind work already waiting on the
                        // dispatcher; command and parameter become the delegate's two arguments.
                        dispatcher.BeginInvoke( _commandHandler, DispatcherPriority.Normal, new object[] { command, parameter } );
                    }
                }
            }

            return isExecutable;
        }

        /// <summary>
        /// Same CanExecute test as DispatchCommand, but nothing is executed and the feedback hook
        /// runs only when asked for.
        /// </summary>
        protected bool TestCanExecute( DependencyObject source, ICommand command, object parameter, bool withFeedback )
        {
            var isExecutable = false;

            if( command != null )
            {
                try
                {
                    isExecutable = command.CanExecute( parameter );

                    if( withFeedback )
                    {
                        OnPostCanExecute( source, parameter );
                    }
                }
                catch( Exception ex )
                {
                    Trace.WriteLine( "Behavior command CanExecute() threw exception: ", ex.Message );
                    isExecutable = false;
                }
            }

            return isExecutable;
        }

        /// <summary>
        /// Each command property gets the shared change callback and joins _commandProperties, so a
        /// derived class may register several commands and Attach still runs once per element.
        /// </summary>
        protected DependencyProperty RegisterCommandProperty( string name )
        {
            var metaData = new FrameworkPropertyMetadata( null, OnCommandPropertyChanged );
            var property = DependencyProperty.RegisterAttached( name, typeof( ICommand ), _staticBehaviorType, metaData );

            _commandProperties.Add( property );

            return property;
        }

        /// <summary>
        /// No metadata and so no change callback: setting these never attaches or detaches.
        /// </summary>
        protected DependencyProperty RegisterAttributeProperty( string name, Type dataType )
        {
            return DependencyProperty.RegisterAttached( name, dataType, _staticBehaviorType );
        }

        /// <summary>
        /// Default when no parameter is set: the DataContext of a FrameworkElement, which may
        /// itself be null, or else the source object.
        /// </summary>
        protected virtual object CreateDefaultCommandParameter( DependencyObject source, EventArgs e )
        {
            if( source is FrameworkElement feSource )
            {
                return feSource.DataContext;
            }

            return source;
        }

        protected object ResolveParameter( DependencyObject source, EventArgs e )
        {
            object parameter = GetCommandParameter( source );

            // Null counts as not set, so a parameter bound to null falls back to the default.
            if( parameter == null )
            {
                parameter = CreateDefaultCommandParameter( source, e );
            }

            return parameter;
        }

        /// <summary>
        /// Initialises all the common aspects of the behavior.
        /// </summary>
        /// <param name="staticBehaviorType"></param>
        /// <param name="name"></param>
        /// <param name="autoRegisterProperties"></param>
        private void Initialise( Type staticBehaviorType, string name, bool autoRegisterProperties )
        {
            // These two must be set before the registration calls below, which use both.
            _staticBehaviorType = staticBehaviorType;
            _behaviorName = name;
            _commandProperties = new HashSet<DependencyProperty>();

            if( autoRegisterProperties )
            {
                _commandProperty = RegisterCommandProperty( _behaviorName + _commandSuffix );
                _parameterProperty = RegisterAttributeProperty( _behaviorName + _commandParamSuffix, typeof( object ) );
            }
        }

        /// <summary>
        /// Handles the Command variants of the behavior being registered
        /// Calls the Attach and Detach methods when a command has both
        /// been assigned and when it has lost that assignment.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void OnCommandPropertyChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            // Example with two command properties A and B on one element: setting A from null
            // attaches; setting B then finds A set and returns; clearing A finds B still set and
            // returns; clearing B detaches. Swapping one command for another, with old and new
            // both non-null, hits neither branch, so the hooks stay.
            if( target != null )
            {
                // Only attach on the first command.
                var property = e.Property;

                if( _commandProperties.Contains( property ) )
                {
                    if( ( e.OldValue != null ) && ( e.NewValue == null ) )
                    {
                        // A command is going away, but are there any others left?
                        foreach( var check in _commandProperties )
                        {
                            if( check != property )
                            {
                                var checkValue = target.GetValue( check );

                                if( checkValue != null )
                                {
                                    return;
                                }
                            }
                        }

                        Detach( target );
                    }
                    else if( ( e.OldValue == null ) && ( e.NewValue != null ) )
                    {
                        // A command is being added, but are there any others already set?
                        foreach( var check in _commandProperties )
                        {
                            if( check != property )
                            {
                                var checkValue = target.GetValue( check );

                                if( checkValue != null )
                                {
                                    return;
                                }
                            }
                        }

                        Attach( target );
                    }
                }
            }
        }

        /// <summary>
        /// Handles the actual command dispatching for all behaviors.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameter"></param>
        private void OnDispatchCommand( ICommand command, object parameter )
        {
            try
            {
                // Runs on the dispatcher; CanExecute is not tested again here, and an exception is
                // traced and swallowed so it does not reach the dispatcher.
                command.Execute( parameter );
            }
            catch( Exception ex )
            {
                Trace.WriteLine( "Behavior command execution threw exception: ", ex.Message );
            }
        }

        public override string ToString()
        {
            return _behaviorName;
        }

        #endregion Private

        #region DispatchCommandHandler delegate

        /// <summary>
        /// Delegate type that gives BeginInvoke a signature to bind the object[] arguments to.
        /// </summary>
        private delegate void DispatchCommandHandler( ICommand command, object parameter );

        #endregion DispatchCommandHandler delegate
    }
}
