/*
 * Backs the dialog that adds or edits a shortcut that runs either a program path or a logical
 * output program with a command line. The entity keeps tokens and metadata fields in a system
 * form, with fields tagged by property id. The user edits LocalizedCommandLine instead, and two
 * translate methods convert between the forms. Validate writes the system form back before the
 * base rules run. A handler on the entity's PropertyChanged keeps the image and localized text in
 * step with Program, OutputLogicalProgramId and CommandLine, so Cleanup must detach it. Commands
 * insert text at the caret the view reports, pick images and build a highlighted preview.
 */
using LormeNix.Administration.BusinessManagers.OutputPrograms;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessManagers.Shortcuts;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using ListCollectionView = System.Windows.Data.ListCollectionView;

namespace LormeNix.Projects.UI.Dialogs
{
    public class AddEditShortcutViewModel : SavableBaseViewModel, ICleanupable
    {
        #region Private Fields

        /// <summary>
        /// Matches a field in localized form: the start tag, then the shortest text up to the next
        /// end tag (captured as the property's long name), then the end tag.
        /// </summary>
        private static readonly Regex _metadataLocalizedRegex = new Regex(ShortcutEntity.MetadataStartTag + "(?<BusinessProperty>.*?)" + ShortcutEntity.MetadataEndTag);
        /// <summary>
        /// Matches a field in system form: 32 lowercase hex digits as written by
        /// Guid.ToString("N"), a dot, a dynamic id, and an optional dot plus type name. For
        /// example, id + ".Cost." between the tags yields dynamic id "Cost" and an empty type name.
        /// </summary>
        private static readonly Regex _metadataSystemRegex = new Regex(ShortcutEntity.MetadataStartTag +
            "(?<BusinessPropertyId>[0-9a-f]{32})\\." +
            "(?<BusinessPropertyDynamicId>.*?)" +
            "(\\.(?<DynamicDataBusinessObjectTypeName>.*?))?" +
            ShortcutEntity.MetadataEndTag);

        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsController _controller;
        private readonly DelegateCommand _browseCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _changeImageCommand;
        private readonly DelegateCommand _closedPreviewCommand;
        private readonly DelegateCommand _defaultImageCommand;
        private readonly DelegateCommand _insertFieldCommand;
        private readonly DelegateCommand<string> _insertTokenCommand;
        private readonly DelegateCommand _previewCommand;
        private readonly ListCollectionView _businessObjectMetadataItems;
        /// <summary>
        /// Loaded once in the constructor and sorted by Name, for the logical program choice.
        /// </summary>
        private readonly List<OutputLogicalProgram> _logicalPrograms;
        private readonly FlowDocument _previewCommandLine;
        private readonly ShortcutEntity _shortcut;
        /// <summary>
        /// These three names are compared against PropertyChangedEventArgs.PropertyName in
        /// ShortcutPropertyChanged to pick the reaction.
        /// </summary>
        private readonly string _shortcutCommandLinePropertyName;
        private readonly string _shortcutLogicalProgramPropertyName;
        private readonly string _shortcutProgramPropertyName;
        private readonly string _title;

        /// <summary>
        /// True when the shortcut runs a logical output program rather than a direct Program path.
        /// It is seeded from OutputLogicalProgramId and changed only through
        /// IsShortcutUsingLogicalProgram.
        /// </summary>
        private bool _isShortcutUsingLogicalProgram;
        private string _localizedCommandLine;
        private bool _showPreview;
        /// <summary>
        /// Index into LocalizedCommandLine where InsertStringAtCaret puts text. The view writes it
        /// while the command-line box has focus.
        /// </summary>
        private int _commandLineCaretPosition;

        #endregion

        #region Constructor

        /// <summary>
        /// A null shortcut makes a new one owned by the current user (the add dialog); otherwise the
        /// given shortcut is edited. The controller is null outside a projects shell.
        /// </summary>
        public AddEditShortcutViewModel(ShortcutEntity shortcut, IProjectsController controller, ICommonDialogService commonDialogService, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _commonDialogService = commonDialogService;
            _controller = controller;
            // The title is chosen before the null is replaced, because afterwards _shortcut is
            // never null.
            _title = shortcut == null ? Resource.Shortcut_Title_New : Resource.Shortcut_Title_Edit;
            _shortcut = shortcut ?? new ShortcutEntity(LogonAPI.Instance.CurrentlyLoggedInUserId);

            _shortcutCommandLinePropertyName = nameof(ShortcutEntity.CommandLine);
            _shortcutLogicalProgramPropertyName = nameof(ShortcutEntity.OutputLogicalProgramId);
            _shortcutProgramPropertyName = nameof(ShortcutEntity.Program);

            // Only items that are OutputLogicalProgram instances are kept.
            _logicalPrograms = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>()
                .GetAllItems().OfType<OutputLogicalProgram>().OrderBy(x => x.Name).ToList();
            _businessObjectMetadataItems = MetadataHelper.GetAllBusinessObjectMetadata();
            _previewCommandLine = new FlowDocument();

            _browseCommand = new DelegateCommand(Browse);
            _closeCommand = new DelegateCommand(CloseWindow);
            _changeImageCommand = new DelegateCommand(ChangeImage);
            _closedPreviewCommand = new DelegateCommand(ClosePreview);
            _defaultImageCommand = new DelegateCommand(ChangeImageToDefault);
            _insertFieldCommand = new DelegateCommand(InsertField);
            _insertTokenCommand = new DelegateCommand<string>(InsertStringAtCaret);
            _previewCommand = new DelegateCommand(Preview);

            // The mode follows the stored data: any logical program id means logical mode, even if
            // Program is also set.
            _isShortcutUsingLogicalProgram = _shortcut.OutputLogicalProgramId != null;
            // The localized text is built before the PropertyChanged handler is attached, so this
            // first translation goes through no handler.
            _localizedCommandLine = TranslateCommandLineToLocalized();

            ((Notifiable)_shortcut).PropertyChanged += this.ShortcutPropertyChanged;
        }

        #endregion

        #region Public Properties

        public ICommand BrowseCommand
        {
            get { return _browseCommand; }
        }

        public IEnumerable<BusinessObjectMetadata> BusinessObjectMetadataItems
        {
            get { return _businessObjectMetadataItems.OfType<BusinessObjectMetadata>(); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }

        public ICommand ChangeImageCommand
        {
            get { return _changeImageCommand; }
        }

        public ICommand ClosePreviewCommand
        {
            get { return _closedPreviewCommand; }
        }

        public int CommandLineCaretPosition
        {
            get { return _commandLineCaretPosition; }
            // Set raises the change notification only when the value differs.
            set { this.Set(ref _commandLineCaretPosition, value, () => this.CommandLineCaretPosition); }
        }

        public ICommand DefaultImageCommand
        {
            get { return _defaultImageCommand; }
        }

        public ICommand InsertFieldCommand
        {
            get { return _insertFieldCommand; }
        }

        public ICommand InsertTokenCommand
        {
            get { return _insertTokenCommand; }
        }

        public bool IsShortcutUsingLogicalProgram
        {
            get { return _isShortcutUsingLogicalProgram; }
            set
            {
                // Switching mode clears the other choice, so the entity never keeps both a Program
                // and a logical id set through this property. The ShortcutPropertyChanged handler
                // reacts to either property name and refreshes the image.
                if (value != _isShortcutUsingLogicalProgram)
                {
                    _isShortcutUsingLogicalProgram = value;

                    // Clear the program if Logical is selected
                    if (_isShortcutUsingLogicalProgram)
                    {
                        Shortcut.Program = null;
                    }
                    else
                    {
                        // Clear the logical program id if Program is selected
                        Shortcut.OutputLogicalProgramId = null;
                    }

                    this.OnPropertyChanged(() => this.IsShortcutUsingLogicalProgram);
                }
            }
        }

        public bool IsShortcutPrivate
        {
            get
            {
                return Shortcut.IsPrivate;
            }
            set
            {
                // Making the shortcut private takes ownership for the current user. Making it
                // public leaves OwnerUserId as it was. No change notification is raised here.
                if (value != Shortcut.IsPrivate)
                {
                    Shortcut.IsPrivate = value;
                    if (Shortcut.IsPrivate)
                    {
                        Shortcut.OwnerUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;
                    }
                }
            }
        }

        /// <summary>
        /// This is the user-editable text. Shortcut.CommandLine gets it back only through
        /// TranslateLocalizedCommandLineToSystem, in Validate.
        /// </summary>
        public string LocalizedCommandLine
        {
            get { return _localizedCommandLine; }
            set
            {
                if (value != _localizedCommandLine)
                {
                    _localizedCommandLine = value;
                    this.OnPropertyChanged(() => this.LocalizedCommandLine);
                }
            }
        }

        public IEnumerable<OutputLogicalProgram> LogicalPrograms
        {
            // Skip(0) hands out a sequence over the list rather than the list object, so consumers
            // cannot add to or remove from it.
            get { return _logicalPrograms.Skip(0); }
        }

        public FlowDocument PreviewCommandLine
        {
            get { return _previewCommandLine; }
        }

        public ICommand PreviewCommand
        {
            get { return _previewCommand; }
        }

        public ShortcutEntity Shortcut { get { return _shortcut; } }

        public bool ShowPreview
        {
            get { return _showPreview; }
            // Only Preview sets this to true and ClosePreview sets it to false.
            private set
            {
                if (value != _showPreview)
                {
                    _showPreview = value;
                    this.OnPropertyChanged(() => this.ShowPreview);
                }
            }
        }

        public string Title { get { return _title; } }

        public IEnumerable<string> Tokens
        {
            // Token buttons receive the localized value. The system value is substituted on
            // translation.
            get { return ShortcutEntityManagerBC.Tokens.Select(x => x.LocalizedValue); }
        }

        #endregion

        #region Protected Methods

        protected override object GetModel()
        {
            // The shortcut entity is the model the base class works with.
            return this.Shortcut;
        }

        #endregion Protected Methods
        
        #region Public Methods

        /// <summary>
        /// Detaches the handler added in the constructor. Without it, the entity keeps a reference
        /// to this view model and keeps driving it after the dialog closes.
        /// </summary>
        public void Cleanup()
        {
            ((Notifiable)this.Shortcut).PropertyChanged -= this.ShortcutPropertyChanged;
        }

        /// <summary>
        /// The command line is written in system form first, so the base rules and the length check
        /// see what will be stored. That assignment raises CommandLine's change, and the handler
        /// re-derives LocalizedCommandLine from the stored text.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            // Set the command line after converting it to the correct Tags
            Shortcut.CommandLine = TranslateLocalizedCommandLineToSystem();

            var brokenRules = base.Validate();

            // The limit applies to the system form. GUID-tagged fields are longer than their
            // localized names, so text that looks short can still exceed 1000.
            if (Shortcut.CommandLine.Length > 1000)
            {
                brokenRules.Add(new BrokenRule("Shortcut_CommandLineError"));
            }

            return brokenRules;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// A cancelled dialog leaves Program unchanged. Setting it triggers the handler, which
        /// extracts the new program's icon.
        /// </summary>
        private void Browse()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = @"Program files (*.exe)|*.exe|All files (*.*)|*.*"
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Shortcut.Program = openFileDialog.FileName;
            }
        }

        private void ChangeImage()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                Filter = @"Image Files(*.bmp;*.jpg;*.jpeg;*.png))|*.bmp;*.jpg;*.jpeg;*.png|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Any format Image.FromFile can read is re-encoded to PNG, so Shortcut.Image
                    // always holds PNG bytes from this path.
                    using (System.Drawing.Image image = System.Drawing.Image.FromFile(openFileDialog.FileName))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Png);
                        Shortcut.Image = stream.ToArray();
                    }
                }
                catch (OutOfMemoryException)
                {
                    // Image.FromFile throws OutOfMemoryException for files it cannot decode as an
                    // image. The user is told, and the current image is kept.
                    MessageBoxEx.ShowErrorMessage(string.Format(Resource.Shortcut_ChangeImageError, openFileDialog.FileName));
                }
            }
        }

        /// <summary>
        /// Restores the image to the icon of the program the shortcut would run. That is the best
        /// mapped path for a logical program, or else Program.
        /// </summary>
        private void ChangeImageToDefault()
        {
            if (Shortcut.OutputLogicalProgramId != null)
            {
                string programPath;
                Guid currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

                // The mapping is resolved for the current user and that user's facility. The
                // Boolean result is ignored, so the returned path is used as is.
                ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>()
                    .TryGetBestProgramPath(
                        Shortcut.OutputLogicalProgramId.Value,
                        currentUserId,
                        LoggedInUserHelper.FacilityIdFromUserId(currentUserId),
                        out programPath);

                // A null path or a missing file clears the image rather than failing.
                ExtractIconFromFile(programPath);
            }
            else
            {
                ExtractIconFromFile(Shortcut.Program);
            }
        }

        private void CloseWindow()
        {
            this.OnRequestClose(false);
        }

        private void ClosePreview()
        {
            ShowPreview = false;
        }

        /// <summary>
        /// Replaces Shortcut.Image with the PNG form of the icon associated with the file, or sets
        /// it to null when there is no such file.
        /// </summary>
        private void ExtractIconFromFile(string fileName)
        {
            if (fileName != null && File.Exists(fileName))
            {
                using (var stream = new MemoryStream())
                {
                    // The icon and bitmap are disposed before the bytes are read.
                    // MemoryStream.ToArray still works, because the stream itself stays open until
                    // the outer using ends.
                    using (Icon icon = Icon.ExtractAssociatedIcon(fileName))
                    using (Bitmap bitmap = icon.ToBitmap())
                    {
                        bitmap.Save(stream, ImageFormat.Png);
                    }
                    Shortcut.Image = stream.ToArray();
                }
            }
            else
            {
                Shortcut.Image = null;
            }
        }

        /// <summary>
        /// Does nothing until the shortcut has a business object chosen, because the field picker
        /// lists that object's properties.
        /// </summary>
        private void InsertField()
        {
            if (_shortcut.BusinessObjectMetadataId.HasValue)
            {
                var businessObjectMetadata = Metadata.Instance.Entities[_shortcut.BusinessObjectMetadataId.Value] as BusinessObjectMetadata;

                BusinessPropertyMetadata businessPropertyMetadata;
                // The dialog returns a nullable bool, so both false and null mean cancelled.
                if (_commonDialogService.ShowAddFieldDialog(businessObjectMetadata, out businessPropertyMetadata) == true)
                {
                    // The field is inserted in localized form, with the long name between the
                    // tags. It becomes the id-based tag in TranslateLocalizedCommandLineToSystem.
                    var fieldToken = string.Format("{0}{1}{2}", ShortcutEntity.MetadataStartTag, MetadataHelper.GetBusinessPropertyLocalizedLongName(businessPropertyMetadata), ShortcutEntity.MetadataEndTag);

                    InsertStringAtCaret(fieldToken);
                }
            }
        }

        /// <summary>
        /// For "abc" with the caret at 1 and token "XY", the text becomes "aXYbc" and the caret
        /// moves to 3, so repeated inserts follow one another.
        /// </summary>
        private void InsertStringAtCaret(string token)
        {
            this.LocalizedCommandLine = this.LocalizedCommandLine.Insert(this.CommandLineCaretPosition, token);
            this.CommandLineCaretPosition += token.Length;
        }

        /// <summary>
        /// Resolves the system-form command line against the current selection and renders it into
        /// the shared FlowDocument, with each resolved token shown on a light blue background.
        /// </summary>
        private void Preview()
        {
            Dictionary<string, string> resolvedTokens;

            string commandLine = TranslateLocalizedCommandLineToSystem();

            // The old content is cleared first, so a resolving error leaves an empty preview
            // rather than a stale one.
            _previewCommandLine.Blocks.Clear();
            try
            {
                // Build a list of resolvedTokens
                ShortcutEntityManagerBC.ResolveTokensAndMetadata(
                                               commandLine,
                                               _controller?.SelectedTreeViewModel,
                                               ((ISelectionContainer)_controller)?.CachedSelectedObject as BaseEntity,
                                               _shortcut.BusinessObjectMetadataId,
                                               out resolvedTokens);

                var  paragraph = new Paragraph();
                if (resolvedTokens.Any())
                {
                    // Create regex of each token and process it
                    var resolvedTokensRegex = new Regex(String.Join("|", resolvedTokens.Keys));
                    // For "run A x B" with keys A→1 and B→2, the runs are "run ", 1 (highlighted),
                    // " x ", 2 (highlighted). The next search from the end fails only when text
                    // remains, otherwise the loop stops at the length check.
                    var currentIndex = 0;
                    while (currentIndex < commandLine.Length)
                    {
                        var match = resolvedTokensRegex.Match(commandLine, currentIndex);
                        if (match.Success)
                        {
                            paragraph.Inlines.Add(new Run (commandLine.Substring(currentIndex, match.Index - currentIndex)));
                            paragraph.Inlines.Add(new Run(resolvedTokens[match.Value]) { Background = System.Windows.Media.Brushes.LightBlue});
                            currentIndex = match.Index + match.Length;
                        }
                        else
                        {
                            // Whatever follows the last match is added as plain text, and the
                            // index jumps to the end to stop the loop.
                            paragraph.Inlines.Add(new Run(commandLine.Substring(currentIndex, commandLine.Length - currentIndex)));
                            currentIndex = commandLine.Length;
                        }
                    }
                }
                else
                {
                    // With nothing resolved, the whole line is shown without highlighting.
                    paragraph.Inlines.Add(commandLine);
                }

                _previewCommandLine.Blocks.Add(paragraph);
                // The preview is shown only after resolving succeeds.
                ShowPreview = true;
            }
            catch (ResolveShortcutCommandLineException ex)
            {
                // Only this exception type is reported as a message. The preview stays hidden.
                MessageBoxEx.ShowErrorMessages(Resource.Shortcut_ResolvingError, new[] { ex.Message });
            }
        }

        /// <summary>
        /// Keeps the view model's derived state in line with the entity, whether a change comes
        /// from bindings, commands or Validate.
        /// </summary>
        private void ShortcutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == _shortcutLogicalProgramPropertyName)
            {
                // A logical program takes its icon from the best mapped path. Clearing the logical
                // program clears the image outright.
                if (Shortcut.OutputLogicalProgramId != null)
                {
                    string programPath;
                    Guid  currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

                    ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>()
                        .TryGetBestProgramPath(
                            Shortcut.OutputLogicalProgramId.Value,
                            currentUserId,
                            LoggedInUserHelper.FacilityIdFromUserId(currentUserId),
                            out programPath);

                    ExtractIconFromFile(programPath);
                }
                else
                {
                    Shortcut.Image = null;
                }
            }
            else if (e.PropertyName == _shortcutProgramPropertyName)
            {
                // A null or missing program path clears the image inside ExtractIconFromFile.
                ExtractIconFromFile(Shortcut.Program);
            }
            else if (e.PropertyName == _shortcutCommandLinePropertyName)
            {
                // When CommandLine changes, the localized text is rebuilt from it, which replaces
                // any unsaved edits in LocalizedCommandLine.
                LocalizedCommandLine = TranslateCommandLineToLocalized();
            }
        }

        /// <summary>
        /// Turns the stored command line into editable text. Each token's SystemValue becomes its
        /// LocalizedValue, and each id-tagged field whose property can still be found becomes start
        /// tag + localized long name + end tag.
        /// </summary>
        private string TranslateCommandLineToLocalized()
        {
            StringBuilder localizedCommandLine = new StringBuilder(Shortcut.CommandLine);

            // Custom Tokens
            foreach (var token in ShortcutEntityManagerBC.Tokens)
            {
                // StringBuilder.Replace changes every occurrence, not only the first.
                localizedCommandLine.Replace(token.SystemValue, token.LocalizedValue);
            }

            // Metadata
            foreach (Match metadataRegexMatch in _metadataSystemRegex.Matches(Shortcut.CommandLine ?? string.Empty))
            {
                // Format "N" expects exactly 32 hex digits, which the system regex guarantees.
                var businessPropertyId = Guid.ParseExact(metadataRegexMatch.Groups["BusinessPropertyId"].Value, "N");
                var businessPropertyDynamicId = metadataRegexMatch.Groups["BusinessPropertyDynamicId"].Value;
                var dynamicDataBusinessObjectTypeName = metadataRegexMatch.Groups["DynamicDataBusinessObjectTypeName"].Value;

                var businessPropertyMetadata = ShortcutEntityManagerBC.GetBusinessPropertyMetadataById(businessPropertyId, businessPropertyDynamicId, dynamicDataBusinessObjectTypeName);
                // A field whose property is no longer found stays in its system form in the
                // editable text.
                if (businessPropertyMetadata != null)
                {
                    var metadataFieldToken = string.Format("{0}{1}{2}", ShortcutEntity.MetadataStartTag, MetadataHelper.GetBusinessPropertyLocalizedLongName(businessPropertyMetadata), ShortcutEntity.MetadataEndTag);
                    // Replace swaps every copy of this exact tag, so a later duplicate match finds
                    // nothing left to change.
                    localizedCommandLine.Replace(metadataRegexMatch.Value, metadataFieldToken);
                }
            }

            return localizedCommandLine.ToString();
        }

        /// <summary>
        /// Reverses TranslateCommandLineToLocalized for the current LocalizedCommandLine. Tokens go
        /// back to their system values, and each field name that resolves within the shortcut's
        /// business object becomes an id-tagged field.
        /// </summary>
        private string TranslateLocalizedCommandLineToSystem()
        {
            StringBuilder commandLine = new StringBuilder(LocalizedCommandLine);

            // Custom Tokens
            foreach (var token in ShortcutEntityManagerBC.Tokens)
            {
                commandLine.Replace(token.LocalizedValue, token.SystemValue);
            }

            // Metadata
            foreach (Match metadataRegexMatch in _metadataLocalizedRegex.Matches(LocalizedCommandLine))
            {
                var businessPropertyLocalizedLongName = metadataRegexMatch.Groups["BusinessProperty"].Value;

                // The lookup is scoped to the shortcut's business object. A name that is not found
                // stays in localized form.
                var businessPropertyMetadata = ShortcutEntityManagerBC.GetBusinessPropertyMetadataByLocalizedLongName(businessPropertyLocalizedLongName, _shortcut.BusinessObjectMetadataId);

                if (businessPropertyMetadata != null)
                {
                    var dynamicDataBusinessObjectTypeName = string.Empty;

                    // If this is a Variable BusinessObject, we need to add the BusinessObject type into the metadata tag
                    var businessObjectMetadata = Metadata.GetBusinessObjectMetadata(businessPropertyMetadata.BusinessObjectMetadataId);
                    // Only properties of the object named "Variable" carry a type name. For any
                    // other object, the third part is empty and the tag ends with a dot before the
                    // end tag.
                    if (businessObjectMetadata != null && businessObjectMetadata.Name == "Variable")
                    {
                        dynamicDataBusinessObjectTypeName = businessPropertyMetadata.DynamicDataBusinessObjectType.ToString();
                    }

                    // This writes start + id("N") + "." + dynamic id + "." + type name + end,
                    // which is the shape _metadataSystemRegex parses back.
                    var metadataFieldToken = string.Format("{0}{1}.{2}.{3}{4}"
                        , ShortcutEntity.MetadataStartTag
                        , businessPropertyMetadata.Id.ToString("N")
                        , businessPropertyMetadata.DynamicId
                        , dynamicDataBusinessObjectTypeName
                        , ShortcutEntity.MetadataEndTag);

                    // Every occurrence of this localized field is replaced at once.
                    commandLine.Replace(metadataRegexMatch.Value, metadataFieldToken);
                }
            }

            return commandLine.ToString();
        }

        #endregion Private Methods
    }
}
