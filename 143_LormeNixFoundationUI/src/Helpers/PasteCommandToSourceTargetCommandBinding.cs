/*
 * Lets a paste be handled by a command object on the element's attached command handler, choosing
 * a copy-paste or cut-paste command by the mode marker CopyCutPasteHelper stores on the clipboard.
 * For a routed command matching SourceCommand, both handlers take the target from the sender or
 * the routed parameter and the source from the clipboard in SourceDataFormat, and pass both to the
 * chosen ISourceTargetCommand.
 */
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Helpers
{
    public class PasteCommandToSourceTargetCommandBinding : StaticCommandBinding
    {
        private string _sourceDataFormat = string.Empty;
        /// <summary>
        /// Names of public properties looked up by reflection on the handler; this one is used when
        /// the clipboard marker says Copy, the next when it says Cut.
        /// </summary>
        private string _copyPasteExecutedCommandName = string.Empty;
        private string _cutPasteExecutedCommandName = string.Empty;
        /// <summary>
        /// Null passes the routed command's parameter as the target; SelfParameterProperty passes
        /// the sender itself.
        /// </summary>
        private DependencyProperty _targetDataFromSenderProperty;

        /// <summary>
        /// Property to be read from sender for the command target data parameter
        /// </summary>
        public DependencyProperty TargetDataFromSenderProperty
        {
            get { return _targetDataFromSenderProperty; }
            set { _targetDataFromSenderProperty = value; }
        }


        public string SourceDataFormat
        {
            get { return _sourceDataFormat; }
            set { _sourceDataFormat = value; }
        }

        public string CopyPasteExecutedCommandName
        {
            get { return _copyPasteExecutedCommandName; }
            set { _copyPasteExecutedCommandName = value; }
        }

        public string CutPasteExecutedCommandName
        {
            get { return _cutPasteExecutedCommandName; }
            set { _cutPasteExecutedCommandName = value; }
        }

        #region methods

        internal override bool HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            // With no clipboard data in the source format, pasting is disabled and the clipboard
            // is not read.
            if (dependencyObject != null && Clipboard.ContainsData(_sourceDataFormat))
            {
                //Read the target data parameter from the sender
                object targetData = CommandBindingHelper.GetParameter(sender, _targetDataFromSenderProperty, e.Parameter);
                object sourceData = Clipboard.GetData(_sourceDataFormat);
                // With no handler on the sender, or no copy or cut marker on the clipboard, the
                // command stays disabled.
                object handler = CommandBindingHelper.GetCommandHandler(dependencyObject);
                if (handler != null)
                {
                    // look for Copy-Paste ISourceTargetCommand if copying. Otherwise look for Cut-Paste ISourceTargetCommand.
                    ISourceTargetCommand executedISourceTargetCommand = CopyCutPasteHelper.IsCopying() ? CommandBindingHelper.GetSourceTargetExecutedCommand(handler, _copyPasteExecutedCommandName) : CopyCutPasteHelper.IsCutting() ? CommandBindingHelper.GetSourceTargetExecutedCommand(handler, _cutPasteExecutedCommandName) : null;
                    if (executedISourceTargetCommand != null)
                    {
                        // Example: marker Cut and CutPasteExecutedCommandName "MoveItems"; the
                        // handler's MoveItems value, if it is an ISourceTargetCommand, decides
                        // from (target, clipboard data).
                        return executedISourceTargetCommand.CanExecute(targetData, sourceData);
                    }

                }
            }
            return false;

        }

        internal override void HandleExecute(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject dependencyObject = sender as DependencyObject;
            if (dependencyObject != null)
            {
                //Read the target data parameter from the sender
                object targetData = CommandBindingHelper.GetParameter(sender, _targetDataFromSenderProperty, e.Parameter);
                object sourceData = Clipboard.GetData(_sourceDataFormat);
                object handler = CommandBindingHelper.GetCommandHandler(dependencyObject);
                if (handler != null)
                {

                    // look for Copy-Paste ISourceTargetCommand if copying. Otherwise look for Cut-Paste ISourceTargetCommand.
                    ISourceTargetCommand executedISourceTargetCommand = CopyCutPasteHelper.IsCopying() ? CommandBindingHelper.GetSourceTargetExecutedCommand(handler, _copyPasteExecutedCommandName) : CopyCutPasteHelper.IsCutting()?CommandBindingHelper.GetSourceTargetExecutedCommand(handler, _cutPasteExecutedCommandName):null;
                    // If no command is found nothing runs, yet CommandBindingHelper.OnExecute
                    // still marks the event handled.
                    if (executedISourceTargetCommand != null)
                    {
                        executedISourceTargetCommand.Execute(targetData, sourceData);
                        //indication remove after Cut-Paste
                        if (CopyCutPasteHelper.IsCutting())
                        {
                            // Clearing after a cut-paste removes the data and marker, so the same
                            // cut cannot be pasted twice, and the clipboard change lets an
                            // attached CopyCutPasteHelper viewer clear the being-cut flags.
                            Clipboard.Clear();
                        }
                    }

                }
            }

        }

        #endregion
    }
}
