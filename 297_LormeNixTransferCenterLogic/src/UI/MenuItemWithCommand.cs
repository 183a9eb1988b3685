using System;
using System.Windows.Input;

using LormeNix.Foundation.Utilities;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Class MenuItemWithCommand.
    /// </summary>
    /// <typeparam name="TIdentifier">The type of the identifier.</typeparam>
    internal sealed class MenuItemWithCommand<TIdentifier> : ObservableObject
    {
        /// <summary>
        /// The Identifier
        /// </summary>
        private readonly TIdentifier _identifier;

        /// <summary>
        /// The Text
        /// </summary>
        private string _text;

        /// <summary>
        /// The IsSelected
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// The Command
        /// </summary>
        private ICommand _command;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemWithCommand{TIdentifier}" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <exception cref="ArgumentNullException">identifier</exception>
        public MenuItemWithCommand(TIdentifier identifier)
        {
            // When TIdentifier is a value type this comparison is always false, so only null
            // references or empty nullables are rejected.
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            // The identifier is fixed for the item's lifetime, which is why it has no setter and
            // raises no change notification.
            _identifier = identifier;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public TIdentifier Identifier
        {
            get
            {
                return _identifier;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                // Null is stored as empty, so once Text has been assigned, a bound view never
                // reads null. Before the first assignment the getter still returns null.
                Set(ref _text, value ?? string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                Set(ref _isSelected, value);
            }
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public ICommand Command
        {
            get
            {
                return _command;
            }

            set
            {
                // A null command is accepted as is.
                Set(ref _command, value);
            }
        }
    }
}
