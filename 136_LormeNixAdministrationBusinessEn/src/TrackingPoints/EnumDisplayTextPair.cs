/*
 * Holds two strings, a name and its display text, set once by the constructor and read back
 * through get-only properties; nothing is checked, so either value may be null or empty.
 */
namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    public class EnumDisplayTextPair
    {
        #region Private Fields
        private string _enumName;
        private string _displayText;
        #endregion

        #region Constructor
        public EnumDisplayTextPair(string enumName, string displayText)
        {
            _enumName = enumName;
            _displayText = displayText;
        }
        #endregion

        #region Public Properties
        public string EnumName
        {
            get { return _enumName; }
        }
        public string DisplayText
        {
            get { return _displayText; }
        }
        #endregion
    }
}
