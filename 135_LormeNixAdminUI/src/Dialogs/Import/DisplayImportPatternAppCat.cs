using LormeNix.Foundation.Utilities;
using System;

namespace LormeNix.Admin.UI.Dialogs.Import
{
    /// <summary>
    /// Object to used store an application category so that we get it localized for the ui.
    /// </summary>
    public class DisplayImportPatternAppCat : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Id is what identifies the category when a node is created; two entries may share a name
        /// but not an id.
        /// </summary>
        private Guid _id;
        private string _name;

        #endregion    // Fields

        #region Constructor

        /// <summary>
        /// Constructs a DisplayImportPatternAppCat.
        /// </summary>
        /// <param name="id">Id of application category.</param>
        /// <param name="name">Localized name of application category.</param>
        public DisplayImportPatternAppCat(Guid id, string name)
        {
            // The name is stored as given; the dialog fills it with the localized category name
            // from the manager.
            _id = id;
            _name = name;
        }

        #endregion  // Constructor

        #region Properties

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets or sets the localized Name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Name is writable but raises no change notification, so a bound list does not refresh
            // after it is set.
            set { _name = value; }
        }

        #endregion  // Properties
    }
}
