using System.Collections.Generic;
using LormeNix.Foundation.UI.ViewModel;
namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The non window AD users view model.
    /// </summary>
    public class NonWindowADUsersViewModel : EmptyViewModel
    {
        #region Members

        /// <summary>
        /// The user names.
        /// </summary>
        private List<string> _usernames;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NonWindowADUsersViewModel" /> class.
        /// </summary>
        public NonWindowADUsersViewModel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the user names.
        /// </summary>
        /// <value>
        /// The user names.
        /// </value>
        public List<string> UserNames
        {
            // Null until Initialize gets a non-null sequence.
            get { return _usernames; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the specified enumerabledata.
        /// </summary>
        /// <param name="enumerable">The enumerable.</param>
        public void Initialize(IEnumerable<string> enumerable)
        {
            if (enumerable != null)
            {
                // A copy is taken, so later changes to the source do not reach the view; a null
                // argument keeps the previous list.
                _usernames = new List<string>(enumerable);
            }
        }

        #endregion
    }
}
