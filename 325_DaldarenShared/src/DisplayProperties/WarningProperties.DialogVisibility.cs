using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class WarningProperties
    {
        private List<string> dialogVisibilityPreferences;

        /// <summary>
        /// The dialog types (by name) the user left on to be shown (part 020's window manager reads
        /// it at start and writes it back on close); empty until set.
        /// </summary>
        public List<string> DialogVisibilityPreferences
        {
            get { return dialogVisibilityPreferences ?? (dialogVisibilityPreferences = new List<string>()); }
            set { dialogVisibilityPreferences = value; }
        }
    }
}
