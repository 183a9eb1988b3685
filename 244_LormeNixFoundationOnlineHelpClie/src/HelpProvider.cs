/*
 * Lets WPF elements carry help information and answers the Help command with it. Three inheritable
 * string attached properties (FileName, HelpLink, HelpKeyword) are registered in the static
 * constructor together with one shared CommandBinding for ApplicationCommands.Help. When Help runs
 * on an element, the binding reads the link and file name from that element, where they may be
 * inherited from an ancestor. A non-empty link wins and is opened as an authorized support link in
 * a new process; otherwise the file under ProgramsPath\Help is shown, at the HelpKeyword topic
 * when one is set.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.OnlineHelpClient.UI;

namespace LormeNix.Foundation.OnlineHelpClient
{
    public static class HelpProvider
    {
        #region Constants

        /// <summary>
        /// Folder placed between ProgramsPath and the file name; for example, ProgramsPath "C:\App"
        /// and FileName "guide.chm" give "C:\App\Help\guide.chm".
        /// </summary>
        private static readonly string _helpFileLocation = "Help";

        #endregion

        #region Static Constructor

        ///<summary>
        /// Initializes the <see cref="HelpProvider"/> class.
        ///</summary>
        static HelpProvider()
        {
            // Inherits lets a value set on a window reach every descendant, so CanExecute on a
            // nested control still finds it; the empty-string default means "no help" to the
            // handlers below.
            FileNameProperty = DependencyProperty.RegisterAttached(
                "FileName",
                typeof(string),
                typeof(HelpProvider),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));

            HelpLinkProperty = DependencyProperty.RegisterAttached(
                "HelpLink",
                typeof(string),
                typeof(HelpProvider),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));

            HelpKeywordProperty = DependencyProperty.RegisterAttached(
                "HelpKeyword",
                typeof(string),
                typeof(HelpProvider),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));

            // A single binding instance shared by every element it is added to; the handlers are
            // static and get that element as sender.
            _commandBinding = new CommandBinding(
                ApplicationCommands.Help,
                Executed,
                CanExecute);
        }

        #endregion

        #region Public Members

        [Localizability(LocalizationCategory.NeverLocalize)]
        public static readonly DependencyProperty FileNameProperty;

        public static CommandBinding CommandBinding => _commandBinding;

        [Localizability(LocalizationCategory.NeverLocalize)]
        public static readonly DependencyProperty HelpLinkProperty;

        [Localizability(LocalizationCategory.NeverLocalize)]
        public static readonly DependencyProperty HelpKeywordProperty;

        #region FileName Attached Property

        public static void SetFileName(DependencyObject target, string value)
        {
            target.SetValue(FileNameProperty, value);
        }

        public static string GetFileName(DependencyObject target)
        {
            return (string)target.GetValue(FileNameProperty);
        }

        #endregion

        #region HelpLink Attached Property

        public static void SetHelpLink(DependencyObject target, string value)
        {
            target.SetValue(HelpLinkProperty, value);
        }

        public static string GetHelpLink(DependencyObject target)
        {
            return (string)target.GetValue(HelpLinkProperty);
        }

        #endregion

        #region HelpKeyword Attached Property

        public static void SetHelpKeyword(DependencyObject target, string value)
        {
            target.SetValue(HelpKeywordProperty, value);
        }

        public static string GetHelpKeyword(DependencyObject target)
        {
            return (string)target.GetValue(HelpKeywordProperty);
        }
        #endregion
        #endregion

        #region Helpers

        private static void GetHelpResources(
            DependencyObject target,
            out string fileName,
            out string link)
        {
            fileName = GetFileName(target);
            link = GetHelpLink(target);
        }

        #endregion

        #region Event Handlers, etc.

        /// <summary>
        /// Leaves CanExecute at its default of false unless a link or a file name is present; a
        /// HelpKeyword alone does not enable the command.
        /// </summary>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DependencyObject target = sender as DependencyObject;

            if (target == null)
                return;

            GetHelpResources(
                target, out string fileName, out string link);

            if (!string.IsNullOrEmpty(link) ||
                !string.IsNullOrEmpty(fileName))
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// The link is checked first, so an element with both a link and a file name always opens
        /// the link.
        /// </summary>
        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject target = sender as DependencyObject;

            if (target == null)
                return;

            GetHelpResources(
                target, out string fileName, out string link);

            if (!string.IsNullOrEmpty(link))
            {
                // Builds the link through the static overload, which creates and disposes a client
                // for UpdateURL on each call; RegionType is passed as its dataInstalled argument.
                Process.Start(
                    OnlineHelpClient.GetAuthorizedSupportLink(
                        OnlineHelpConfiguration.UpdateURL,
                        link,
                        OnlineHelpConfiguration.RegionType));
            }
            else if (!string.IsNullOrEmpty(fileName))
            {
                string path = Path.Combine(OnlineHelpConfiguration.ProgramsPath, _helpFileLocation, fileName);
                // The keyword comes from the element that raised the command, such as a focused
                // child, and falls back to the binding's element when the source is not a
                // DependencyObject.
                string helpKeyword = GetHelpKeyword(e.OriginalSource as DependencyObject ?? target);
                if (string.IsNullOrEmpty(helpKeyword))
                {
                    System.Windows.Forms.Help.ShowHelp(null, path);
                }
                else
                {
                    // Opens the help file at the topic named by the keyword; the null parent
                    // leaves the help window without an owner.
                    System.Windows.Forms.Help.ShowHelp(null, path, System.Windows.Forms.HelpNavigator.Topic, helpKeyword);
                }
            }
        }

        #endregion

        private static readonly CommandBinding _commandBinding;
    }
}
