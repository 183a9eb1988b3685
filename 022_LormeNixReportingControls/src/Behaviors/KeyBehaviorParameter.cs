/*
 * Parameter handed to key commands: KeyUpBehavior builds one from the element's DataContext as
 * Tag, the modifier keys read when the key was released, and the event args. Key, IsKeyDown,
 * IsKeyUp and IsHandled read the args live, and setting IsHandled writes back into them. Because
 * DispatchCommand queues Execute for later, only CanExecute, which runs inside the event handler,
 * can mark the event handled while it is still being routed.
 */
using System.Windows.Input;

namespace LormeNix.Reporting.Controls.Behaviors
{
    internal class KeyBehaviorParameter : IKeyBehaviorParameter
    {
        #region Data

        private object _tag;
        /// <summary>
        /// Snapshot passed in by the creator, not taken from the args.
        /// </summary>
        private System.Windows.Input.ModifierKeys _modifiers;
        private KeyEventArgs _eventArgs;

        #endregion Data

        #region Constructor

        public KeyBehaviorParameter( object tag, ModifierKeys modifiers, KeyEventArgs eventArgs )
        {
            _tag = tag;
            _modifiers = modifiers;
            _eventArgs = eventArgs;
        }

        #endregion Constructor

        #region Key Property

        public System.Windows.Input.Key Key
        {
            get
            {
                return _eventArgs.Key;
            }
        }

        #endregion Key Property

        #region Modifiers Property

        public System.Windows.Input.ModifierKeys Modifiers
        {
            get
            {
                return _modifiers;
            }
        }

        #endregion Modifiers Property

        #region EventArgs Property

        public KeyEventArgs EventArgs
        {
            get
            {
                return _eventArgs;
            }
        }

        #endregion EventArgs Property

        #region IsHandled Property

        public bool IsHandled
        {
            get
            {
                return _eventArgs.Handled;
            }
            
            set
            {
                // Writes through to the shared event args.
                _eventArgs.Handled = value;
            }
        }

        #endregion IsHandled Property

        #region IsKeyDown Property

        public bool IsKeyDown
        {
            get
            {
                return _eventArgs.IsDown;
            }
        }

        #endregion IsKeyDown Property

        #region IsKeyUp Property

        public bool IsKeyUp
        {
            get
            {
                return _eventArgs.IsUp;
            }
        }

        #endregion IsKeyUp Property

        #region Tag Property

        public object Tag
        {
            get
            {
                return _tag;
            }
        }

        #endregion Tag Property
    }
}
