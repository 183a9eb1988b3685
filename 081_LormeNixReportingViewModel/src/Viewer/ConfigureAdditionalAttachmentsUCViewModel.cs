/*
 * View model for editing the extra attachments of a delivery definition. The constructor parses
 * the definition's AdditionalAttachments XML into wrapper objects and builds the list of path
 * symbols: UserFolderSymbol first, then every supplied symbol except Text runtime symbols. The add
 * and remove commands change the observable collection and the current selection. Validate
 * serializes the wrappers back onto the entity, runs the business-rule check, and then adds an
 * error for each prompted attachment whose path embeds a runtime symbol. Each inner wrapper pairs
 * one attachment with a text helper for its Path property and with file and folder browse commands
 * that overwrite that path.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Edits the DeliveryDefinition passed to the constructor in Edit mode; the attachment list
    /// lives here as wrappers until Validate writes it back to the entity.
    /// </summary>
    public class ConfigureAdditionalAttachmentsUCViewModel : BaseViewModel<DeliveryDefinition>
    {
        /// <summary>
        /// Working copy of the attachments; it holds the only record of edits until Validate
        /// serializes it into Entity.AdditionalAttachments.
        /// </summary>
        private ObservableCollection<AdditionalAttachmentWrapper> _attachments;
        private AdditionalAttachmentWrapper _selectedAttachment;

        /// <summary>
        /// Shared by all instances and filled once by the static constructor, so the enum-to-text
        /// table is built a single time per process.
        /// </summary>
        private static Dictionary<MissingAttachmentAction, string> _missingAttachmentActionDictionary;

        /// <summary>
        /// Built once in the constructor and also used by Validate to find the runtime symbols that
        /// prompted attachments may not reference.
        /// </summary>
        private List<DataContextSymbol> _pathContextSymbols;

        static ConfigureAdditionalAttachmentsUCViewModel()
        {
            _missingAttachmentActionDictionary = EnumHelper<MissingAttachmentAction>.ValueTextMapping;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ConfigureAdditionalAttachmentsUCViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> contextSymbols)
            : base(deliveryDefinition, EditMode.Edit)
        {
            // The definition stores its attachments as an XML string, so they are parsed into
            // wrapper objects before the view can bind to them.
            _attachments = LoadAttachments(deliveryDefinition.AdditionalAttachments);

            // Create commands.
            AddAttachmentCommand = new DelegateCommand(AddAttachment);
            // Remove is enabled only while a selected attachment is still in the collection.
            RemoveAttachmentCommand = new DelegateCommand(RemoveAttachment, CanRemoveAttachment);

            // Copy all the symbols not of type RuntimeSymbolType.Text with the UserFolderSymbol appended at
            // the beginning.
            _pathContextSymbols = new List<DataContextSymbol>();
            // UserFolderSymbol is always at index 0 and is added even when contextSymbols is null,
            // so the list is never empty.
            _pathContextSymbols.Add(new UserFolderSymbol());
            if (contextSymbols != null)
            {
                foreach (DataContextSymbol contextSymbol in contextSymbols)
                {
                    RuntimeSymbol runtimeSymbol = contextSymbol as RuntimeSymbol;
                    // Symbols that are not RuntimeSymbol are kept as they are; among runtime
                    // symbols only the Text type is filtered out.
                    if (runtimeSymbol == null || runtimeSymbol.Type != RuntimeSymbolType.Text)
                    {
                        _pathContextSymbols.Add(contextSymbol);
                    }
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets the collection of AdditionalAttachments.
        /// </summary>
        public ObservableCollection<AdditionalAttachmentWrapper> Attachments
        {
            get { return _attachments; }
        }

        /// <summary>
        /// Gets or sets the selected attachment.
        /// </summary>
        public AdditionalAttachmentWrapper SelectedAttachment
        {
            get { return _selectedAttachment; }
            set
            {
                // Raising the notification only on a real change avoids redundant UI updates when
                // the same item is set again.
                if (_selectedAttachment != value)
                {
                    _selectedAttachment = value;
                    OnPropertyChanged("SelectedAttachment");
                }
            }
        }

        /// <summary>
        /// Gets the _pathContextSymbols, all the symbols not of type RuntimeSymbolType.Text with the UserFolderSymbol appended at the beginning.
        /// </summary>
        public List<DataContextSymbol> PathContextSymbols
        {
            get { return _pathContextSymbols; }
        }

        /// <summary>
        /// Static so the view can bind the enum choices without an instance; the same dictionary
        /// object is shared by every instance.
        /// </summary>
        public static Dictionary<MissingAttachmentAction, string> MissingAttachmentActions
        {
            get { return _missingAttachmentActionDictionary; }
        }

        #endregion

        #region Commands 

        public ICommand AddAttachmentCommand { get; private set; }

        public ICommand RemoveAttachmentCommand { get; private set; }

        #endregion

        #region Command Handler Methods

        private void AddAttachment(object parameter)
        {
            // A new attachment starts from a default AdditionalAttachment and is selected at once,
            // so the editor shows it for input.
            AdditionalAttachmentWrapper additionalAttachment = new AdditionalAttachmentWrapper(new AdditionalAttachment());
            Attachments.Add(additionalAttachment);
            SelectedAttachment = additionalAttachment;

            // Raised explicitly because the property returns the same collection instance even
            // though its contents have changed.
            OnPropertyChanged("Attachments");
        }

        private bool CanRemoveAttachment(object parameter)
        {
            // The Contains check stops Remove from acting on a selection that no longer belongs to
            // the list.
            return SelectedAttachment != null && Attachments != null && Attachments.Contains(SelectedAttachment);
        }

        private void RemoveAttachment(object parameter)
        {
            Attachments.Remove(SelectedAttachment);
            // Clearing the selection after removal leaves the view with no stale item selected.
            SelectedAttachment = null;

            OnPropertyChanged("Attachments");
        }

        #endregion

        #region Private Helper Methods

        private ObservableCollection<AdditionalAttachmentWrapper> LoadAttachments(string attacmentsXML)
        {
            ObservableCollection<AdditionalAttachmentWrapper> attachments = new ObservableCollection<AdditionalAttachmentWrapper>();
            // An attachment list that parses to nothing gives an empty collection, so Attachments
            // is never null after construction.
            foreach (AdditionalAttachment additionalAttachment in DeliveryDefinition.AdditionalAttachmentsFromXml(attacmentsXML))
            {
                attachments.Add(new AdditionalAttachmentWrapper(additionalAttachment));
            }

            return attachments;
        }

        #endregion

        #region Validation methods

        public override void Validate()
        {
            // Errors are cleared first so each call reports only the current state and does not
            // pile up errors from earlier runs.
            Errors.Clear();
            base.Validate();

            // Validate the entity attachments.
            List<AdditionalAttachment> attachments = new List<AdditionalAttachment>();
            foreach (AdditionalAttachmentWrapper attachment in _attachments)
            {
                attachments.Add(attachment.AdditionalAttachment);
            }

            // Validation has a side effect: the current wrapper contents are written back to the
            // entity as XML before the business check reads them.
            Entity.AdditionalAttachments = DeliveryDefinition.AdditionalAttachmentsToXml(attachments);
            // The business component returns the base rule violations; the prompt check below
            // appends to this same list.
            List<BrokenRule> detectedErrors = BusinessLogic.Output.DeliveryDefinitionBC.ValidateAdditionalAttachments(Entity, Entity, null);

            // Create a list of all the RuntimeSymbols in PathContextSymbols.
            List<RuntimeSymbol> runtimeSymbols = new List<RuntimeSymbol>();
            // Only RuntimeSymbol entries matter for the prompt check; UserFolderSymbol and other
            // symbol kinds are skipped unless they are RuntimeSymbol instances.
            foreach (DataContextSymbol dataContextSymbol in _pathContextSymbols)
            {
                RuntimeSymbol runtimeSymbol = dataContextSymbol as RuntimeSymbol;

                if (runtimeSymbol != null)
                {
                    runtimeSymbols.Add(runtimeSymbol);
                }
            }

            // Verify that for each attachment:
            // - If "PromptForAttachments" is true the path does not contain any runtime symbol.
            string symbolToken = '%'.ToString();
            foreach (AdditionalAttachmentWrapper attachment in _attachments)
            {
                if (attachment.AdditionalAttachment.PromptForAttachments)
                {
                    foreach (RuntimeSymbol runtimeSymbol in runtimeSymbols)
                    {
                        // A symbol counts as used when its name appears wrapped in percent signs;
                        // for example, with a symbol named Customer, a path of
                        // C:\out\%Customer%.pdf matches and gives one error.
                        if (attachment.PathField.FieldValue.Contains(symbolToken + runtimeSymbol.Name + symbolToken))
                        {
                            string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_AdditionalAttachments_PromptForAttachmentsWithRuntimeSymbol"), attachment.PathField.FieldValue);
                            // One error is added for each matching symbol, so a path that embeds
                            // two runtime symbols reports two errors.
                            detectedErrors.Add(new BrokenRule(Entity, "AdditionalAttachments", errorMessage));
                        }
                    }
                }
            }

            // Errors receives detected items only when at least one rule was broken.
            if (detectedErrors != null && detectedErrors.Count > 0)
            {
                Errors.AddRange(detectedErrors.ToArray());
            }
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Adapts one AdditionalAttachment for the view by exposing its Path through a text input
        /// helper and adding browse commands.
        /// </summary>
        public class AdditionalAttachmentWrapper
        {
            /// <summary>
            /// A text helper that inserts the token for a chosen symbol at the cursor and then
            /// moves the cursor past it.
            /// </summary>
            private class ContextSymbolInputFieldHelper : TextInputFieldHelper
            {
                public ContextSymbolInputFieldHelper(AdditionalAttachment source, string property)
                    : base(source, property, TextInsertionMode.InsertAtCursorAndAdvance)
                {
                }

                /// <summary>
                /// Turns the command parameter into the text to insert; any parameter that is not a
                /// DataContextSymbol gives null.
                /// </summary>
                protected override string TextFromInsertCommandParameter(object parameter)
                {
                    DataContextSymbol contextSymbol = parameter as DataContextSymbol;

                    if (contextSymbol == null)
                    {
                        return null;
                    }

                    // The token text comes from the delivery definition manager, so inserted
                    // tokens follow the same format it uses.
                    return BusinessManagers.Output.DeliveryDefinitionManagerBC.CreateSymbolToken(contextSymbol);
                }
            }

            private AdditionalAttachment _additionalAttachment;
            /// <summary>
            /// Edits go through this helper, which is bound to the attachment's "Path" property, so
            /// the attachment itself holds the value.
            /// </summary>
            private TextInputFieldHelper _pathField;

            public AdditionalAttachmentWrapper(AdditionalAttachment additionalAttachment)
            {
                _additionalAttachment = additionalAttachment;

                // Create the TextInputFieldHelpers.
                _pathField = new ContextSymbolInputFieldHelper(additionalAttachment, "Path");

                // Create the new commands.
                SelectFileCommand = new DelegateCommand(SelectFilePath);
                SelectFolderCommand = new DelegateCommand(SelectFolderPath);
            }

            #region Properties

            public AdditionalAttachment AdditionalAttachment
            {
                get { return _additionalAttachment; }
            }

            /// <summary>
            /// Gets the TextInputFieldHelper that manages the Path field.
            /// </summary>
            public TextInputFieldHelper PathField
            {
                get { return _pathField; }
            }

            #endregion

            #region Commands

            public ICommand SelectFileCommand { get; private set; }

            public ICommand SelectFolderCommand { get; private set; }

            #endregion

            #region Command handler methods

            private void SelectFilePath(object parameter)
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                try
                {
                    // A path that is already a folder opens the dialog there with no preselected
                    // file.
                    if (Directory.Exists(_pathField.FieldValue))
                    {
                        openFileDialog.InitialDirectory = _pathField.FieldValue;
                        openFileDialog.FileName = null;
                    }
                    else
                    {
                        // When the path is not a folder, it is split into a folder and a file name
                        // so that an existing file can be preselected.
                        string directoryPath = Path.GetDirectoryName(_pathField.FieldValue);
                        string fileName = Path.GetFileName(_pathField.FieldValue);

                        if (Directory.Exists(directoryPath))
                        {
                            openFileDialog.InitialDirectory = directoryPath;
                            // The file name is preselected only if that file exists in the folder.
                            if (File.Exists(Path.Combine(directoryPath, fileName)))
                            {
                                openFileDialog.FileName = fileName;
                            }
                            else
                            {
                                openFileDialog.FileName = null;
                            }
                        }
                        else
                        {
                            openFileDialog.InitialDirectory = null;
                            openFileDialog.FileName = null;
                        }
                    }
                }
                catch
                {
                    // Any exception while inspecting a malformed path falls back to a dialog with
                    // no starting folder or file.
                    openFileDialog.InitialDirectory = null;
                    openFileDialog.FileName = null;
                }

                openFileDialog.Filter = null;

                // The path changes only when the user confirms; a cancel leaves it as it was.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // OverwriteField replaces the whole value, unlike symbol insertion, which
                    // inserts at the cursor.
                    _pathField.OverwriteField(openFileDialog.FileName);
                }

                openFileDialog.Dispose();
            }

            private void SelectFolderPath(object parameter)
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

                // Blank paths and paths with invalid characters skip the lookup, so the dialog
                // opens at its default location.
                if (!string.IsNullOrWhiteSpace(_pathField.FieldValue) && _pathField.FieldValue.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                {
                    try
                    {
                        if (Directory.Exists(_pathField.FieldValue))
                        {
                            folderBrowserDialog.SelectedPath = _pathField.FieldValue;
                        }
                        else if (Directory.Exists(Path.GetDirectoryName(_pathField.FieldValue)))
                        {
                            // When the path is not a folder but its parent is, the browser starts
                            // at the parent, as when the path names a file.
                            folderBrowserDialog.SelectedPath = Path.GetDirectoryName(_pathField.FieldValue);
                        }
                        else
                        {
                            folderBrowserDialog.SelectedPath = null;
                        }
                    }
                    catch
                    {
                        folderBrowserDialog.SelectedPath = null;
                    }
                }

                // The chosen folder replaces the path only on OK.
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _pathField.OverwriteField(folderBrowserDialog.SelectedPath);
                }

                folderBrowserDialog.Dispose();
            }

            #endregion
        }

        #endregion
    }
}
