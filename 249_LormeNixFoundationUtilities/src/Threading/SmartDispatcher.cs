/*
 * Runs actions for the UI dispatcher. An action runs directly when the caller already has access,
 * when no dispatcher is known, or when running in a designer; otherwise it is marshalled through
 * the dispatcher. The dispatcher comes from Initialize or, on first use, from the current WPF
 * Application. Both the dispatcher and the designer check are cached in static fields shared by
 * every caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace LormeNix.Foundation.Utilities.Threading
{
    public static class SmartDispatcher
    {
        private static Dispatcher _dispatcher;
        private static Boolean? _isDesignTimeEnvironment;

        private static Boolean IsDesignTimeEnvironment
        {
            get
            {
                if (!_isDesignTimeEnvironment.HasValue)
                {
                    // Reads the default of IsInDesignMode, which is true when running inside a
                    // designer; the result is kept after the first read. Mono has no WPF (no
                    // FrameworkElement, no property descriptors), so no designer either.
                    try
                    {
                        _isDesignTimeEnvironment = IsInDesignModeByDefault();
                    }
                    catch (Exception e) when (e is TypeLoadException || e is NotImplementedException)
                    {
                        _isDesignTimeEnvironment = false;
                    }
                }

                return _isDesignTimeEnvironment.Value;
            }
        }

        /// <summary>
        /// Kept out of line so the WPF types it touches are resolved only when it is called, which
        /// lets the caller's filtered catch see a type load failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean IsInDesignModeByDefault()
        {
            return (Boolean)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty,
                typeof(FrameworkElement)).Metadata.DefaultValue;
        }

        // Apart, so that where WPF's Application is missing (Mono) the lookup fails inside the try.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dispatcher ApplicationDispatcher()
        {
            return Application.Current?.Dispatcher;
        }

        private static Dispatcher Dispatcher
        {
            get
            {
                // A null result is not cached, so later calls retry until an Application exists.
                // In design mode no lookup is made, and the dispatcher stays null unless
                // Initialize set it.
                if ((_dispatcher == null) && (!IsDesignTimeEnvironment))
                {
                    try
                    {
                        _dispatcher = ApplicationDispatcher();
                    }
                    catch
                    {
                        _dispatcher = null;
                    }
                }

                return _dispatcher;
            }
        }

        private static Boolean CanSafelyInvoke
        {
            // True means run inline: there is no dispatcher, this is the designer, or the calling
            // thread owns the dispatcher.
            get { return (Dispatcher == null) || IsDesignTimeEnvironment || Dispatcher.CheckAccess(); }
        }

        /// <summary>
        /// Replaces any dispatcher found automatically; needed when Application.Current is null,
        /// otherwise every action runs inline on the caller's thread.
        /// </summary>
        public static void Initialize(Dispatcher dispatcher)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Runs the action synchronously whenever CanSafelyInvoke is true; only calls from another
        /// thread are queued without waiting.
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            if (CanSafelyInvoke)
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// From another thread, this blocks the caller until the dispatcher has run the action.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (CanSafelyInvoke)
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        public static T Invoke<T>(Func<T> func)
        {
            // Same rule as Invoke, but hands back the function's result from whichever thread ran
            // it.
            return CanSafelyInvoke ? func() : Dispatcher.Invoke(func);
        }
    }
}
