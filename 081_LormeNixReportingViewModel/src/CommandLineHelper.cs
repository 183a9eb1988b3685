using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Viewer;


namespace LormeNix.Reporting.ViewModel
{

    /// <summary>
    /// This class is here to help make managing the command line easier.
    /// </summary>
    public static class CommandLineHelper
    {
        const string _usernameArgumentName = "-USERNAME";
        const string _passwordArgumentName = "-PASSWORD";

        /// <summary>
        /// This method will look for the values of the username and password credentials
        /// out of a command line string.
        /// It is ok if neither are used.  If the caller wants to know if
        /// credentials were found that is up to them.  The caller will use the 
        /// default information of neither value is found.
        /// If one of the two are used, but not both the user will get a warning and this will
        /// return false.  This also returns false if the user indicates the option but 
        /// doesn't provide the value.
        /// </summary>
        /// <param name="tokens">Command line tokens</param>
        /// <param name="username">Username found in credentials</param>
        /// <param name="password">Password found in credentials</param>
        /// <returns>bool indicating success or failure
        /// out of the two credential items</returns>
        public static bool TryGetAuthenticationValues(string[] tokens, out string username, out string password)
        {
            //setup return values
            username = null;
            password = null;

            if (tokens != null)
            {
                //where the real parsing takes place
                for (int i = 0; i < tokens.Length; i++)
                {

                    // Names match case-insensitively and exactly. "-username" matches, but "-USER"
                    // does not.
                    if (IsArgumentToken(tokens[i], _usernameArgumentName))
                    {
                        // An empty token is taken as a value and then rejected below. If the next
                        // token starts with '-', it is not consumed, username stays null, and the
                        // error is shown.
                        if (IsParameterTokenOrEmpty(tokens, i + 1))
                        { username = tokens[++i]; }

                        if (string.IsNullOrEmpty(username))
                        {
                            DisplayError(ReportingResourceHelper.GetResourceString("AppArgument_BadCredentials_NoUsernameValue"));
                            return false;
                        }
                    }
                    else if (IsArgumentToken(tokens[i], _passwordArgumentName))
                    {
                        // Unlike username, an empty password token is accepted as a value, so
                        // "-PASSWORD" followed by "" yields an empty password and not an error.
                        if (IsParameterTokenOrEmpty(tokens, i + 1))
                        { password = tokens[++i]; }
                        else
                        {
                            DisplayError(ReportingResourceHelper.GetResourceString("AppArgument_BadCredentials_NoPasswordValue"));
                            return false;
                        }
                    }
                }
            }

            //if neither have been set then its ok, just record the choice and leave.  This will tell the parser 
            //that we found nothing either way.
            if (username == null && password == null)
                { return true; }

            //if either one has been set then this is an error, however
            //we will stop execution because the flag was unspecific.  We will let 
            //the user know so they can correct it.
            if ((username == null || password == null))
            {
                DisplayError(ReportingResourceHelper.GetResourceString("AppArgument_BadCredentials_NotBoth"));
                return false;
            }
            return true;
        }



        public static void DisplayError(string message)
        {
            //setup a default trustable display
            string title = ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title");
            // A hidden, transparent, topmost owner window keeps the warning in front even before
            // any application window exists.
            Window messageBoxWindowLocator = CreateTopmostWindowHost(title);

            //display the message
            ReportingMessageBox.Show(messageBoxWindowLocator, message, title, MessageBoxButton.OK, MessageBoxImage.Warning);

            //get rid of the window
            messageBoxWindowLocator.Close();
        }

        internal static bool IsCommonCommand(string token)
        {
            return
                IsArgumentToken(token, _usernameArgumentName) ||
                IsArgumentToken(token, _passwordArgumentName);
        }

        internal static bool IsParameterToken(string[] tokens, int tokenIndex)
        {
            return
                (tokenIndex < tokens.Length) &&
                (!String.IsNullOrEmpty(tokens[tokenIndex])) &&
                (tokens[tokenIndex][0] != '-');
        }

        internal static bool IsParameterTokenOrEmpty(string[] tokens, int tokenIndex)
        {
            // The end of the array counts as no value. An empty token counts as a value. Only a
            // leading '-' marks the next option.
            return
                (tokenIndex < tokens.Length) &&
                ((String.IsNullOrEmpty(tokens[tokenIndex])) || tokens[tokenIndex][0] != '-');
        }

        private static bool IsArgumentToken(string token, string argumentName)
        {
            return string.Compare(token, argumentName, CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) == 0;
        }

        private static Window CreateTopmostWindowHost(string title)
        {
            Window locatorWindow = new Window
            {
                WindowStyle = WindowStyle.None,
                SizeToContent = SizeToContent.WidthAndHeight,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Title = title,
                Topmost = true                
            };
            locatorWindow.Show();
            return locatorWindow;
        }
    }
}
