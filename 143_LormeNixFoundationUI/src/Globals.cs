/*
 * Holds process-wide static settings for a message box title and an application icon; the title
 * setter trims its input and turns null into an empty string, so readers never get null.
 */
namespace LormeNix.Foundation.UI
{
    using System.Drawing;

    public static class Globals
    {
        private static string _messageBoxTitle = string.Empty;
        private static Icon _applicationIcon;

        public static string MessageBoxTitle
        {
            get { return _messageBoxTitle; }
            set { _messageBoxTitle = (value == null) ? string.Empty : value.Trim(); }
        }

        public static Icon ApplicationIcon
        {
            get { return _applicationIcon; }
            set { _applicationIcon = value; }
        }
    }
}
