/*
 * Drives the designer's home ribbon tab: it mirrors the formatting of the current selection into
 * toggle flags, a font size, a font family, colour-bar images and style gallery selections, and it
 * writes button clicks back to the report through undoable commands. After each selection change,
 * RequestInvalidateRequery("PropertyModelItemsChanged") fetches the property models again from
 * DesignerMainViewModel. It detaches the handlers from the old models and attaches them to the new
 * ones, so later edits made elsewhere also flow back into the flags. The nested command classes
 * read and write those private model fields and flags directly, so until the models are fetched
 * most formatting commands report that they cannot execute. The class also handles clipboard copy,
 * cut and paste of layout items as ReportItems XML, deletion, single and multi-step undo and redo,
 * mode switching and two delivery-definition dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.Views;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.ViewModel.Viewer.Design;
using System.Xml;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Output;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DesignerHomeTabViewModel : BaseViewModel
    {

        /// <summary>
        /// Set once by the constructor and never replaced. Every report, selection, style-manager
        /// and property-model lookup in this class goes through it.
        /// </summary>
        DesignerMainViewModel _designerMainViewModel;

        #region undoredopopupviewmodel

        /// <summary>
        /// Created on first read of UndoPopupViewModel or RedoPopupViewModel. Each is bound to the
        /// matching multi-step command, which accepts only an int parameter giving the number of
        /// steps.
        /// </summary>
        UndoRedoPopupUCViewModel _undoPopupViewModel;
        UndoRedoPopupUCViewModel _redoPopupViewModel;

        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
        }

        /// <summary>
        /// Built lazily together with its link to UndoMultipleCommand. OnDesignReportChanged reads
        /// this property, so the first DesignReport change is enough to create the popup model.
        /// </summary>
        public UndoRedoPopupUCViewModel UndoPopupViewModel
        {
            get
            {
                if (_undoPopupViewModel == null)
                {
                    _undoPopupViewModel = new UndoRedoPopupUCViewModel(UndoRedoPopupUCViewModel.UndoRedoTypes.Undo, this.UndoMultipleCommand);
                }

                return _undoPopupViewModel;
            }
        }

        public UndoRedoPopupUCViewModel RedoPopupViewModel
        {
            get
            {
                if (_redoPopupViewModel == null)
                {
                    _redoPopupViewModel = new UndoRedoPopupUCViewModel(UndoRedoPopupUCViewModel.UndoRedoTypes.Redo, this.RedoMultipleCommand);
                }

                return _redoPopupViewModel;
            }
        }

        #endregion

        #region Button images

        /// <summary>
        /// Each holds the DrawingImage built in the constructor. UpdateColourBar edits its
        /// DrawingGroup in place instead of replacing the image, which is why these getters have no
        /// setter and raise no change notification.
        /// </summary>
        ImageSource _foregroundButtonImageSource;
        ImageSource _backgroundButtonImageSource;

        public ImageSource ForegroundButtonImageSource
        {
            get { return _foregroundButtonImageSource; }
        }

        public ImageSource BackgroundButtonImageSource
        {
            get { return _backgroundButtonImageSource; }
        }

        #endregion

        #region Home Tab Commands

        /// <summary>
        /// Each command field is filled on first read of its property and then reused, so every
        /// binding to the same property shares one command instance.
        /// </summary>
        ICommand _copyCommand;
        ICommand _cutCommand;
        ICommand _pasteCommand;
        ICommand _deleteCommand;
        ICommand _undoCommand;
        ICommand _redoCommand;
        ICommand _undoMultipleCommand;
        ICommand _redoMultipleCommand;
        ICommand _boldCommand;
        ICommand _italicCommand;
        ICommand _underlinCommand;
        ICommand _strikethroughCommand;
        ICommand _textToLeftCommand;
        ICommand _textToRightCommand;
        ICommand _textToCenterCommand;
        ICommand _changeFontSizeCommand;
        ICommand _changeFontFamilyCommand;
        ICommand _applyForegroundColourCommand;
        ICommand _applyBackgroundColourCommand;
        ICommand _textToTopCommand;
        ICommand _textToBottomCommand;
        ICommand _textToMiddleCommand;
        ICommand _textShrinkFontCommand;
        ICommand _textGrowFontCommand;
        ICommand _editLocalStylesCommand;
        ICommand _editSharedStylesCommand;
        ICommand _closeDesignerCommand;
        #endregion

        #region Button states

        /// <summary>
        /// Toggle flags for the ribbon buttons. The handlers and the Define methods set them from
        /// the selection's property models. The toggle commands read them both to report IsChecked
        /// and to decide whether a click turns the format on or off.
        /// </summary>
        bool _isBoldButtonChecked;
        bool _isItalicButtonChecked ;
        bool _isUnderlineButtonChecked;
        bool _isStrikethroughButtonChecked;

        bool _isTextLeftButtonChecked;
        bool _isTextCenterButtonChecked;
        bool _isTextRightButtonChecked;

        bool _isTextToTopButtonChecked;
        bool _isTextToBottomButtonChecked;
        bool _isTextToMiddleButtonChecked;


        /// <summary>
        /// Raises a change notification only when the value differs. The other checked-state
        /// properties below follow the same pattern, so setting a flag to its current value is
        /// silent.
        /// </summary>
        public bool IsBoldButtonChecked
        {
            get { return _isBoldButtonChecked; }
            set
            {
                if (_isBoldButtonChecked != value)
                {
                    _isBoldButtonChecked = value;
                    OnPropertyChanged("IsBoldButtonChecked");
                }
            }
        }
        public bool IsItalicButtonChecked
        {
            get { return _isItalicButtonChecked; }
            set
            {
                if (_isItalicButtonChecked != value)
                {
                    _isItalicButtonChecked = value;
                    OnPropertyChanged("IsItalicButtonChecked");
                }
            }
        }
        public bool IsUnderlineButtonChecked
        {
            get { return _isUnderlineButtonChecked; }
            set
            {
                if (_isUnderlineButtonChecked != value)
                {
                    _isUnderlineButtonChecked = value;
                    OnPropertyChanged("IsUnderlineButtonChecked");
                }
            }
        }
        public bool IsStrikethroughButtonChecked
        {
            get { return _isStrikethroughButtonChecked; }
            set
            {
                if (_isStrikethroughButtonChecked != value)
                {
                    _isStrikethroughButtonChecked = value;
                    OnPropertyChanged("IsStrikethroughButtonChecked");
                }
            }
        }

        public bool IsTextLeftButtonChecked
        {
            get { return _isTextLeftButtonChecked; }
            set
            {
                if (_isTextLeftButtonChecked != value)
                {
                    _isTextLeftButtonChecked = value;
                    OnPropertyChanged("IsTextLeftButtonChecked");
                }
            }
        }
        public bool IsTextRightButtonChecked
        {
            get { return _isTextRightButtonChecked; }
            set
            {
                if (_isTextRightButtonChecked != value)
                {
                    _isTextRightButtonChecked = value;
                    OnPropertyChanged("IsTextRightButtonChecked");
                }
            }
        }
        public bool IsTextCenterButtonChecked
        {
            get { return _isTextCenterButtonChecked; }
            set
            {
                if (_isTextCenterButtonChecked != value)
                {
                    _isTextCenterButtonChecked = value;
                    OnPropertyChanged("IsTextCenterButtonChecked");
                }
            }
        }

        public bool IsTextToTopButtonChecked
        {
            get { return _isTextToTopButtonChecked; }
            set
            {
                if (_isTextToTopButtonChecked != value)
                {
                    _isTextToTopButtonChecked = value;
                    OnPropertyChanged("IsTextToTopButtonChecked");
                }
            }
        }
        public bool IsTextToBottomButtonChecked
        {
            get { return _isTextToBottomButtonChecked; }
            set
            {
                if (_isTextToBottomButtonChecked != value)
                {
                    _isTextToBottomButtonChecked = value;
                    OnPropertyChanged("IsTextToBottomButtonChecked");
                }
            }
        }
        public bool IsTextToMiddleButtonChecked
        {
            get { return _isTextToMiddleButtonChecked; }
            set
            {
                if (_isTextToMiddleButtonChecked != value)
                {
                    _isTextToMiddleButtonChecked = value;
                    OnPropertyChanged("IsTextToMiddleButtonChecked");
                }
            }
        }


        #endregion

        #region Button property models

        /// <summary>
        /// Property models for the current selection, replaced on every PropertyModelItemsChanged
        /// request. Any of them can be null when the lookup finds no such property for the
        /// selection, and the commands' CanExecute methods test these fields for null to disable
        /// their buttons.
        /// </summary>
        DesignItemPropertyModel _fontStyle;
        DesignItemPropertyModel _foregroundColour;
        DesignItemPropertyModel _backgroundColour;
        DesignItemPropertyModel _fontWeight;
        DesignItemPropertyModel _textDecoration;
        DesignItemPropertyModel _verticalAlignment;
        DesignItemPropertyModel _textAlignment;
        DesignItemPropertyModel _fontSize;
        DesignItemPropertyModel _fontFamily;
        DesignItemPropertyModel _namedStylePropertyModel;

        /// <summary>
        /// Colour names shown on the colour buttons. A null name means no colour and is drawn as a
        /// white bar with a black outline.
        /// </summary>
        string _currentForegroundColourName;
        string _currentBackgroundColourName;
        string _selectedFontFamily;

        /// <summary>
        /// Value shown in the font-size box, in points. UpdateFontSizeValue puts 0 here when the
        /// model is missing or its text is empty or whitespace.
        /// </summary>
        double _currentFontSizeInPoints;
        /// <summary>
        /// Size that grow, shrink and the shrink CanExecute work from. It equals
        /// CurrentFontSizeInPoints unless that value is 0, in which case the setter fills it from
        /// the selection's resolved style instead.
        /// </summary>
        double _resolvedFontSize;


        #endregion

        #region Named Style items

        /// <summary>
        /// Smallest result the grow step returns for small inputs. It is also the bound that
        /// _resolvedFontSize must exceed before the shrink command is enabled.
        /// </summary>
        const int minimumFontSizeValue = 4;

        DesignStyle _currentLocalStyle;
        DesignStyle _currentSharedStyle;
        /// <summary>
        /// Re-entrancy guard for UpdateStyleSelections. That method is reached again from the
        /// CurrentLocalStyle and CurrentSharedStyle setters, and from OnNamedStyleChanged, while it
        /// is already running.
        /// </summary>
        bool _updatingStyleSelections;
        /// <summary>
        /// Holds one placeholder style with a null name. LocalStyles and SharedStyles store this
        /// list in place of an empty one, so a gallery given an empty list still has one item.
        /// </summary>
        List<DesignStyle> _noDefinitionStyles;
        List<DesignStyle> _localStyles;
        List<DesignStyle> _sharedStyles;
        /// <summary>
        /// Column counts for the two galleries, set to the stored list lengths by the list setters.
        /// </summary>
        int _maximumLocalStylesColumns;
        int _maximumSharedStylesColumns;

        public string SelectedFontFamily
        {
            get { return _selectedFontFamily; }
            set
            {
                if (_selectedFontFamily != value)
                {
                    _selectedFontFamily = value;
                    OnPropertyChanged("SelectedFontFamily");
                }
            }
        }

        /// <summary>
        /// Besides the displayed value, the setter recomputes _resolvedFontSize on every call, even
        /// when the displayed value does not change and no notification is raised.
        /// </summary>
        public double CurrentFontSizeInPoints
        {
            get { return _currentFontSizeInPoints; }
            set
            {
                // Assigned first so grow and shrink see the new size. A nonzero value is used
                // unchanged as the resolved size.
                _resolvedFontSize = value;

                // A zero means the selection gives no explicit size, so the size is taken from the
                // resolved style of the item that owns the expression. The chain expects RawValue
                // to be a DesignExpression whose parent is a DesignStyle, whose own parent is a
                // VisualDesignItem.
                if (_resolvedFontSize == 0 && _fontSize != null)
                {
                    DesignExpression expression = _fontSize.RawValue as DesignExpression;
                    DesignStyle designStyle = expression.DesignParent as DesignStyle;
                    VisualDesignItem designItem = designStyle.DesignParent as VisualDesignItem;
                    ReportEngine.Core.StyleInfo si = designItem.ResolvedStyle;
                    // Rounded up to a whole point. A resolved style size of 10.5 gives 11, and a
                    // grow step from there yields 12.
                    _resolvedFontSize = Math.Ceiling(si.FontSize);
                }

                if (_currentFontSizeInPoints != value)
                {
                    _currentFontSizeInPoints = value;
                    OnPropertyChanged("CurrentFontSizeInPoints");
                }
            }
        }

        /// <summary>
        /// Stores the given list itself, unlike SharedStyles, which stores a copy.
        /// UpdateLocalSyles, the only caller in this class, passes either a freshly built list or
        /// null.
        /// </summary>
        public List<DesignStyle> LocalStyles
        {
            get { return _localStyles; }
            set
            {
                if (_localStyles != value)
                {
                    // Null and empty lists are replaced with the placeholder list. The replacement
                    // happens only when the new value differs from the field, so assigning null
                    // while the field is still null leaves it null.
                    if (value == null || value.Count == 0)
                    {
                        _localStyles = _noDefinitionStyles;
                    }
                    else
                    {
                        _localStyles = value;
                    }

                    // The column count follows the stored list. Three local styles give 3, and the
                    // placeholder list gives 1.
                    this.MaximumLocalStylesColumns = _localStyles.Count;

                    OnPropertyChanged("LocalStyles");
                }
            }
        }

        public int MaximumLocalStylesColumns
        {
            get { return _maximumLocalStylesColumns; }
            set
            {
                if (_maximumLocalStylesColumns != value)
                {
                    _maximumLocalStylesColumns = value;
                    OnPropertyChanged("MaximumLocalStylesColumns");
                }
            }
        }
        

        /// <summary>
        /// A selection made in the local gallery lands here. It is passed on to
        /// UpdateStyleSelections, which clears the shared selection and may write the style name to
        /// the selection's named-style model.
        /// </summary>
        public DesignStyle CurrentLocalStyle
        {
            get { return _currentLocalStyle; }
            set
            {
                if (_currentLocalStyle != value)
                {
                    _currentLocalStyle = value;
                    OnPropertyChanged("CurrentLocalStyle");
                    // A null selection passes a null name. That clears both gallery selections but
                    // writes nothing to the named-style model.
                    UpdateStyleSelections(value == null ? null : value.Name);
                }
            }
        }

        public List<DesignStyle> SharedStyles
        {
            get { return _sharedStyles; }
            set
            {
                if (_sharedStyles != value)
                {
                    if (value == null || value.Count == 0)
                    {
                        _sharedStyles = _noDefinitionStyles;
                    }
                    else
                    {
                        // A copy is stored, so later changes to the caller's list do not reach the
                        // gallery.
                        _sharedStyles = value.ToList();
                    }

                    this.MaximumSharedStylesColumns = _sharedStyles.Count;

                    OnPropertyChanged("SharedStyles");
                }
            }
        }

        public int MaximumSharedStylesColumns
        {
            get { return _maximumSharedStylesColumns; }
            set
            {
                if (_maximumSharedStylesColumns != value)
                {
                    _maximumSharedStylesColumns = value;
                    OnPropertyChanged("MaximumSharedStylesColumns");
                }
            }
        }

        /// <summary>
        /// Same flow as CurrentLocalStyle. A name found in both dictionaries resolves to the local
        /// style, so picking a shared style whose name is also a local style ends with the local
        /// gallery selected and the shared selection cleared.
        /// </summary>
        public DesignStyle CurrentSharedStyle
        {
            get { return _currentSharedStyle; }
            set
            {
                if (_currentSharedStyle != value)
                {
                    _currentSharedStyle = value;
                    OnPropertyChanged("CurrentSharedStyle");
                    UpdateStyleSelections(value == null ? null : value.Name);
                }
            }
        }

        /// <summary>
        /// Set by InitializeNamedStylePropertyModel. OnNamedStyleChanged is attached to whichever
        /// model is current, and UpdateNamedStylePropertyGridItemAvailableStyles rebuilds that
        /// model's list of available styles.
        /// </summary>
        public DesignItemPropertyModel NamedStylePropertyModel
        {
            get { return _namedStylePropertyModel; }
            set
            {
                if (_namedStylePropertyModel != value)
                {
                    _namedStylePropertyModel = value;
                    OnNonEntityPropertyChanged("NamedStylePropertyModel");
                }
            }
        }

        

        #endregion

        #region Colour items

        /// <summary>
        /// Redraws the bar on the shared foreground image before notifying. This name is also what
        /// ApplyForegroundColourCommand writes to the selection when it runs.
        /// </summary>
        public string CurrentForegroundColourName
        {
            get { return _currentForegroundColourName; }
            set
            {
                if (value != _currentForegroundColourName)
                {
                    _currentForegroundColourName = value;
                    UpdateColourBar(_foregroundButtonImageSource, _currentForegroundColourName);
                    OnPropertyChanged("CurrentForegroundColourName");
                }
            }
        }

        /// <summary>
        /// Same as the foreground setter, but for the background image. A null name leaves a white
        /// bar with a black outline.
        /// </summary>
        public string CurrentBackgroundColourName
        {
            get { return _currentBackgroundColourName; }
            set
            {
                if (value != _currentBackgroundColourName)
                {
                    _currentBackgroundColourName = value;
                    UpdateColourBar(_backgroundButtonImageSource, _currentBackgroundColourName);
                    OnPropertyChanged("CurrentBackgroundColourName");
                }
            }
        }

        #endregion

        #region Clipboard items

        /// <summary>
        /// Clipboard text seen on the last IsRdlPasteAvailable read. ResetPasteCommand and entry
        /// into design mode overwrite it, so the next read parses the clipboard again.
        /// </summary>
        string _currentClipboardDataText;
        bool _isRdlPasteAvailable;

        /// <summary>
        /// Reports whether the clipboard holds pasteable XML. The text is parsed again only when it
        /// differs from the text seen on the last call; unchanged text returns the cached answer.
        /// When no report is open, or the designer is not in design mode, the result is false.
        /// </summary>
        public bool IsRdlPasteAvailable
        {
            get
            {
                bool pasteAvailable = false;
                if (this.DesignerMainViewModel.ReportOpen && this.DesignerMainViewModel.InDesignMode)
                {
                    try
                    {
                        if (Clipboard.ContainsText())
                        {
                            DataObject dataObject = (DataObject)Clipboard.GetDataObject();
                            // XML is parsed only for new text, because PasteCmd.CanExecute reads
                            // this getter each time the command state is queried.
                            if (dataObject.GetText() != _currentClipboardDataText)
                            {
                                _currentClipboardDataText = dataObject.GetText();
                                // Only text that starts with an XML declaration is parsed.
                                // ExportItems writes one, because XmlWriter emits a declaration by
                                // default, so copied items pass this test. New text without a
                                // declaration leaves the result false.
                                if (_currentClipboardDataText.StartsWith("<?xml"))
                                {
                                    // Malformed text makes LoadXml throw XmlException, which skips
                                    // the assignment below and leaves the result false. The root
                                    // element name is checked later, by PasteCmd.
                                    new XmlDocument().LoadXml(Clipboard.GetText());
                                    pasteAvailable = true;
                                }
                            }
                            else
                            {
                                // The text is the same as last time, so the earlier answer is
                                // reused without parsing.
                                pasteAvailable = _isRdlPasteAvailable;
                            }
                        }
                    }
                    catch (COMException ex)
                    {
                        // Clipboard access errors are logged, and the result for this call stays
                        // false.
                        LogClipboardError(ex);
                    }
                    catch (XmlException ex)
                    {
                        Trace.WriteLine(ex);
                    }
                }

                // The cache takes this call's answer, which the next call returns if the clipboard
                // text has not changed.
                if (_isRdlPasteAvailable != pasteAvailable)
                {
                    _isRdlPasteAvailable = pasteAvailable;
                }

                return _isRdlPasteAvailable;
            }
        }

        #endregion


        /// <summary>
        /// Parent types whose child is replaced by a textbox, instead of removed, when it is
        /// deleted. The lookup in DeleteItems compares exact runtime types, so a subclass of these
        /// types is not matched.
        /// </summary>
        static HashSet<Type> _replacebleParentTypes;
        static DesignerHomeTabViewModel()
        {
            _replacebleParentTypes = new HashSet<Type>();
            _replacebleParentTypes.Add(typeof(DesignStaticRow));
            _replacebleParentTypes.Add(typeof(DesignStaticColumn));
            _replacebleParentTypes.Add(typeof(DesignSubtotal));
            _replacebleParentTypes.Add(typeof(DesignCorner));
            _replacebleParentTypes.Add(typeof(DesignMatrixCell));
            _replacebleParentTypes.Add(typeof(DesignDynamicColumns));
            _replacebleParentTypes.Add(typeof(DesignDynamicRows));
        }

        /// <summary>
        /// Order matters here. The colour names must be set before BuildColourButtonImages reads
        /// the foreground name, and the placeholder list must exist before the style updates,
        /// because the list setters fall back to it.
        /// </summary>
        public DesignerHomeTabViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;

            // No background colour at the start, so the background button shows the outlined white
            // bar; the foreground starts black.
            _currentBackgroundColourName = null; 
            _currentForegroundColourName = "Black";
            BuildColourButtonImages();

            // Placeholder with no name and an empty engine style. Selecting it passes a null name
            // to UpdateStyleSelections, which clears both gallery selections.
            var noDefinition = new DesignStyle(null, new ReportEngine.Core.Style(null, null, null));

            _noDefinitionStyles = new List<DesignStyle>();
            _noDefinitionStyles.Add(noDefinition);
            
            // The galleries are filled once here from the style manager. Later refreshes come
            // through RequestInvalidateRequery with "LocalStyles" or "GlobalStyles".
            UpdateGlobalSyles();
            UpdateLocalSyles();

            // These commands are built eagerly as DelegateCommands; the ribbon formatting commands
            // further down are created lazily.
            this.ToggleModeCommand = new DelegateCommand(ToggleMode, CanToggleMode);
            this.DesignModeCommand = new DelegateCommand(SelectDesignMode, CanSelectDesignMode);
            this.LivePreviewModeCommand = new DelegateCommand(SelectLivePreviewMode, CanSelectLivePreviewMode);
            this.PrintPreviewModeCommand = new DelegateCommand(PrintPreview, CanPrintPreview);
            this.F5Command = new DelegateCommand(ProcessF5Key);
            this.EmptyPopupCommand = new DelegateCommand(DoNothing);
            this.EditDefaultDeliveryDefinitionCommand = new DelegateCommand(EditDefaultDeliveryDefinition);
            this.ConfigureLivePreviewCommand = new DelegateCommand(ConfigureLivePreview);

            // From here on, each DesignReport change on the main view model points the undo and
            // redo popups at the new report's stacks.
            _designerMainViewModel.PropertyChanged += OnDesignReportChanged;

        }

        #region public commands

        /// <summary>
        /// Built on first read and cached. When it runs, the command reads the foreground colour
        /// name and the foreground model from this view model.
        /// </summary>
        public ICommand ApplyForegroundColourCommand
        {
            get
            {
                if (_applyForegroundColourCommand == null)
                {
                    _applyForegroundColourCommand = new ApplyForegroundColourCmd(this);
                }
                return _applyForegroundColourCommand;
            }
        }

        public ICommand ApplyBackgroundColourCommand
        {
            get
            {
                if (_applyBackgroundColourCommand == null)
                {
                    _applyBackgroundColourCommand = new ApplyBackgroundColourCmd(this);
                }
                return _applyBackgroundColourCommand;
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the private setters keep them fixed for the view
        /// model's lifetime.
        /// </summary>
        public ICommand ToggleModeCommand { get; private set; }
        public ICommand DesignModeCommand { get; private set; }
        public ICommand LivePreviewModeCommand { get; private set; }
        public ICommand PrintPreviewModeCommand { get; private set; }
        public ICommand F5Command { get; private set; }
        public ICommand EmptyPopupCommand { get; private set; }
        public ICommand EditDefaultDeliveryDefinitionCommand { get; private set; }
        public ICommand ConfigureLivePreviewCommand { get; private set; }

        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = new CutCmd(this);
                }
                return _cutCommand;
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new CopyCmd(this);
                }
                return _copyCommand;
            }
        }

        public ICommand PasteCommand
        {
            get
            {
                if (_pasteCommand == null)
                {
                    _pasteCommand = new PasteCmd(this);
                }
                return _pasteCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DeleteCmd(this);
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Undo has no count of its own. It undoes one step through OnUndoMultiple and is enabled
        /// when a report is open and at least one undo action exists.
        /// </summary>
        public ICommand UndoCommand
        {
            get
            {
                if (_undoCommand == null)
                {
                    _undoCommand = new DelegateCommand(OnUndo, CanExecuteUndo);
                }
                return _undoCommand;
            }
        }

        /// <summary>
        /// Same as UndoCommand for a single redo step.
        /// </summary>
        public ICommand RedoCommand
        {
            get
            {
                if (_redoCommand == null)
                {
                    _redoCommand = new DelegateCommand(OnRedo, CanExecuteRedo);
                }
                return _redoCommand;
            }
        }

        /// <summary>
        /// Expects an int parameter giving how many actions to undo. Any other parameter type
        /// disables the command.
        /// </summary>
        public ICommand UndoMultipleCommand
        {
            get
            {
                if (_undoMultipleCommand == null)
                {
                    _undoMultipleCommand = new DelegateCommand(OnUndoMultiple, CanExecuteUndoMultiple);
                }
                return _undoMultipleCommand;
            }
        }

        public ICommand RedoMultipleCommand
        {
            get
            {
                if (_redoMultipleCommand == null)
                {
                    _redoMultipleCommand = new DelegateCommand(OnRedoMultiple, CanExecuteRedoMultiple);
                }
                return _redoMultipleCommand;
            }
        }

        public ICommand BoldCommand
        {
            get
            {
                if (_boldCommand == null)
                {
                    _boldCommand = new BoldCmd(this);
                }
                return _boldCommand;
            }
        }

        public ICommand ItalicCommand
        {
            get
            {
                if (_italicCommand == null)
                {
                    _italicCommand = new ItalicCmd(this);
                }
                return _italicCommand;
            }
        }

        public ICommand UnderlineCommand
        {
            get
            {
                if (_underlinCommand == null)
                {
                    _underlinCommand = new UnderlineCmd(this);
                }
                return _underlinCommand;
            }
        }

        public ICommand StrikethroughCommand
        {
            get
            {
                if (_strikethroughCommand == null)
                {
                    _strikethroughCommand = new StrikethroughCmd(this);
                }
                return _strikethroughCommand;
            }
        }

        public ICommand TextToLeftCommand
        {
            get
            {
                if (_textToLeftCommand == null)
                {
                    _textToLeftCommand = new TextToLeftCmd(this);
                }
                return _textToLeftCommand;
            }
        }

        public ICommand TextToRightCommand
        {
            get
            {
                if (_textToRightCommand == null)
                {
                    _textToRightCommand = new TextToRightCmd(this);
                }
                return _textToRightCommand;
            }
        }

        public ICommand TextToCenterCommand
        {
            get
            {
                if (_textToCenterCommand == null)
                {
                    _textToCenterCommand = new TextToCenterCmd(this);
                }
                return _textToCenterCommand;
            }
        }

        public ICommand ChangeFontSizeCommand
        {
            get
            {
                if (_changeFontSizeCommand == null)
                {
                    _changeFontSizeCommand = new ChangeFontSizeCmd(this);
                }
                return _changeFontSizeCommand;
            }
        }

        public ICommand ChangeFontFamilyCommand
        {
            get
            {
                if (_changeFontFamilyCommand == null)
                {
                    _changeFontFamilyCommand = new ChangeFontFamilyCmd(this);
                }
                return _changeFontFamilyCommand;
            }
        }

        public ICommand TextToTopCommand
        {
            get
            {
                if (_textToTopCommand == null)
                {
                    _textToTopCommand = new TextToTopCmd(this);
                }
                return _textToTopCommand;
            }
        }

        public ICommand TextToMiddleCommand
        {
            get
            {
                if (_textToMiddleCommand == null)
                {
                    _textToMiddleCommand = new TextToMiddleCmd(this);
                }
                return _textToMiddleCommand;
            }
        }

        public ICommand TextToBottomCommand
        {
            get
            {
                if (_textToBottomCommand == null)
                {
                    _textToBottomCommand = new TextToBottomCmd(this);
                }
                return _textToBottomCommand;
            }
        }

        public ICommand TextShrinkFontCommand
        {
            get
            {
                if (_textShrinkFontCommand == null)
                {
                    _textShrinkFontCommand = new TextShrinkFontCmd(this);
                }
                return _textShrinkFontCommand;
            }
        }

        public ICommand TextGrowFontCommand
        {
            get
            {
                if (_textGrowFontCommand == null)
                {
                    _textGrowFontCommand = new TextGrowFontCmd(this);
                }
                return _textGrowFontCommand;
            }
        }

        /// <summary>
        /// Both style-editor commands are separate instances of the main view model's
        /// DesignStylesEditorCmd, created with the same argument.
        /// </summary>
        public ICommand EditLocalStylesCommand
        {
            get
            {
                if (_editLocalStylesCommand == null)
                {
                    _editLocalStylesCommand = new DesignerMainViewModel.DesignStylesEditorCmd(this.DesignerMainViewModel);
                }
                return _editLocalStylesCommand;
            }
        }

        public ICommand EditSharedStylesCommand
        {
            get
            {
                if (_editSharedStylesCommand == null)
                {
                    _editSharedStylesCommand = new DesignerMainViewModel.DesignStylesEditorCmd(this.DesignerMainViewModel);
                }
                return _editSharedStylesCommand;
            }
        }

        /// <summary>
        /// Closing the designer is delegated to the main view model's ExitApplicationCmd.
        /// </summary>
        public ICommand CloseDesignerCommand
        {
            get
            {
                if (_closeDesignerCommand == null)
                {
                    _closeDesignerCommand = new DesignerMainViewModel.ExitApplicationCmd(this.DesignerMainViewModel);
                }
                return _closeDesignerCommand;
            }
        }

        #endregion

        #region Process viewmodel searches

        /// <summary>
        /// Entry point called with a change name. Each known name refreshes its own part of the
        /// tab. Every name, known or not, is then passed on to OnNonEntityPropertyChanged.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            switch (propertyName)
            {
                case "PropertyModelItemsChanged":
                    // A selection change replaces every property model. Each button state is
                    // rebuilt from the new models, and each handler is detached from the previous
                    // model first. The named-style model is handled last.
                    DefineFontStyleButtonState();
                    DefineForegroundButtonState();
                    DefineBackgroundButtonState();
                    DefineBoldButtonState();
                    DefineTextDecorationButtonsState();
                    DefineTextAlignmentButtonsState();
                    DefineVerticalAlignmentButtonsState();
                    DefineFontSizeButtonState();
                    DefineFontFamilyButtonState();
                    InitializeNamedStylePropertyModel();
                    break;

                // Rebuilds the local gallery from the style manager and refreshes the named-style
                // model's list of styles.
                case "LocalStyles":
                    UpdateLocalSyles();
                    break;
                case "GlobalStyles":
                    // Same refresh for the shared (global) styles.
                    UpdateGlobalSyles();
                    break;
                case "DesignerMode":
                    // Entering design mode clears the cached clipboard text. The next
                    // IsRdlPasteAvailable read then parses the clipboard instead of reusing an
                    // answer from before the mode change.
                    if (_designerMainViewModel.InDesignMode)
                    {
                        _currentClipboardDataText = string.Empty;
                    }
                    break;

            }

            OnNonEntityPropertyChanged(propertyName);
        }

        #region Toolbar Button Change processing

        /// <summary>
        /// Runs when the font-style model raises a Value change. Any raw value other than "Italic"
        /// clears the italic flag.
        /// </summary>
        public void OnFontStyleChange(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                if (propertyModel.RawValue.ToString() == "Italic")
                {
                    this.IsItalicButtonChecked = true;
                }
                else
                {
                    this.IsItalicButtonChecked = false;
                }
            }
        }

        // update CurrentForegroundColourName
        public void OnColourChange(object sender, PropertyChangedEventArgs e)
        {
            // A null value clears the name, which turns the foreground bar white with a black
            // outline. Any other value is shown through its text.
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                if (propertyModel.Value != null)
                {
                    this.CurrentForegroundColourName = propertyModel.Value.ToString();
                }
                else
                {
                    this.CurrentForegroundColourName = null;
                }
            }
        }
        
        /// <summary>
        /// Same handling as the foreground handler, but for the background model and name.
        /// </summary>
        public void OnBackgroundColourChange(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value" )
            {
                if (propertyModel.Value != null)
                {
                    this.CurrentBackgroundColourName = propertyModel.Value.ToString();
                }
                else
                {
                    this.CurrentBackgroundColourName = null;
                }
            }
        }

        /// <summary>
        /// Compares the raw value, not the displayed value, with "Bold". "Normal" or any other text
        /// clears the flag.
        /// </summary>
        public void OnFontWeightChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value" )
            {                
                if (propertyModel.RawValue.ToString() == "Bold")
                {
                    this.IsBoldButtonChecked = true;
                }
                else
                {
                    this.IsBoldButtonChecked = false;
                }
            }
        }

        /// <summary>
        /// Passes the raw text on, so both decoration flags are recomputed from scratch on every
        /// Value change.
        /// </summary>
        public void OnTextDecorationChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                UpdateTextDecorationButtonsState(propertyModel.RawValue.ToString());
            }
        }

        /// <summary>
        /// Passes the raw text on, so all three horizontal alignment flags are recomputed on every
        /// Value change.
        /// </summary>
        public void OnTextAlignmentChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                UpdateTextAlignmentButtonsState(propertyModel.RawValue.ToString());
            }
        }

        public void OnVerticalAlignmentChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                UpdateVerticalAlignmentButtonsState(propertyModel.RawValue.ToString());
            }
        }

        /// <summary>
        /// A null or empty value leaves the font-family box empty rather than showing an empty
        /// string.
        /// </summary>
        public void OnFontFamilyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                if (propertyModel.Value == null || string.IsNullOrEmpty(propertyModel.Value.ToString()))
                {
                    SelectedFontFamily = null;
                }
                else
                {
                    SelectedFontFamily =propertyModel.Value.ToString();
                }
            }
        }
        
        /// <summary>
        /// A null or empty value becomes an empty string, which UpdateFontSizeValue turns into a
        /// size of 0.
        /// </summary>
        public void OnFontSizeChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                string fontsize = "";
                if (propertyModel.Value != null && !string.IsNullOrEmpty(propertyModel.Value.ToString()))
                {
                    // The text is read from the model that raised the event.
                    fontsize = propertyModel.Value.ToString();
                }

                UpdateFontSizeValue(fontsize);
                // Raised even when the setter saw no change, so the font-size box reads the stored
                // number again after every Value change.
                OnPropertyChanged("CurrentFontSizeInPoints");
            }
        }

        /// <summary>
        /// Null values are ignored, so a null named style on the selection does not clear the
        /// gallery selections through this handler.
        /// </summary>
        public void OnNamedStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignItemPropertyModel propertyModel = sender as DesignItemPropertyModel;
            if (propertyModel != null && e.PropertyName == "Value")
            {
                if (propertyModel.Value != null)
                {
                    this.UpdateStyleSelections(propertyModel.Value as string);
                }
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Only DesignReport changes matter here. The popups are pointed at the new report's undo
        /// and redo stacks, or cleared when no report is loaded.
        /// </summary>
        public void OnDesignReportChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DesignReport")
            {
                DesignerMainViewModel designerMainViewModel = sender as DesignerMainViewModel;
                if (designerMainViewModel != null && designerMainViewModel.DesignReport != null)
                {
                    this.UndoPopupViewModel.ItemsSource = designerMainViewModel.DesignReport.UndoRedo.UndoActions;
                    this.RedoPopupViewModel.ItemsSource = designerMainViewModel.DesignReport.UndoRedo.RedoActions;
                }
                else
                {
                    this.UndoPopupViewModel.ItemsSource = null;
                    this.RedoPopupViewModel.ItemsSource = null;
                }
            }
        }

        /// <summary>
        /// Deletes every layout item in the list as one undoable change. Other item types are
        /// skipped, and an empty list does nothing, not even the follow-up refreshes.
        /// </summary>
        public void DeleteItems(List<VisualDesignItem> items)
        {
            if (items.Count > 0)
            {
                // UI state is captured before the selection is cleared, so the state handed to the
                // change record reflects the selection when the delete started.
                IUiState uiState = DesignerUiState.Create(_designerMainViewModel);
                _designerMainViewModel.SelectionManager.ClearSelection();
                DesignerViewModel designerViewModel = _designerMainViewModel.DesignerViewModel;
                DesignReport designReport = _designerMainViewModel.DesignReport;
                // Tracks collections already registered with the change record, so a collection
                // shared by several deleted items is recorded once. HashSet.Add returns false on a
                // repeat.
                HashSet<DesignItems> namedSetsProcessed = new HashSet<DesignItems>();

                // One record wraps every deletion in the loop, so a single undo step covers them
                // all.
                using (IDocumentChangeContext change = designReport.UndoRedo.RecordChangeResource("UndoRedo_DeleteItems", uiState, false))
                {
                    foreach (VisualDesignItem item in items)
                    {
                        LayoutDesignItem itemToDelete = item as LayoutDesignItem;

                        if (itemToDelete != null)
                        {
                            // Three cases follow. An item in a table cell has its cell replaced in
                            // the row. An item whose parent is one of the replaceable types is
                            // swapped for a textbox. Any other item is deleted after its
                            // ancestor's child collection is recorded.
                            DesignTableCell cell = itemToDelete.DesignParent as DesignTableCell;
                            if (cell != null)
                            {
                                DesignTableRow row = cell.DesignParent as DesignTableRow;
                                // The row's cell list is registered with the change record before
                                // the replacement, so the record holds the list as it was.
                                change.AddMementoChangeSource(row, row.DesignTableCells);
                                row.ReplaceDeletedCell(cell);
                            }
                            else
                            {
                                // Exact-type lookup against the set built in the static
                                // constructor.
                                Type parentType = itemToDelete.DesignParent.GetType();
                                if (_replacebleParentTypes.Contains(parentType))
                                {
                                    ObservableItem parentDesignItem = (ObservableItem)itemToDelete.DesignParent;

                                    // Only a "DesignItems" named property that actually contains
                                    // the item is handled. Otherwise the item is left in place.
                                    DesignItems namedCollection = parentDesignItem.GetNamedProperty("DesignItems") as DesignItems;
                                    if (namedCollection != null && namedCollection.Contains(item))
                                    {
                                        if (namedSetsProcessed.Add(namedCollection))
                                        {
                                            change.AddNamedCollectionChangeSource(namedCollection);
                                        }
                                        namedCollection.ReplaceWithTextbox(itemToDelete);
                                    }
                                }
                                else
                                {
                                    VisualDesignItem parent;
                                    // The nearest VisualDesignItem ancestor's child collection is
                                    // registered before Delete runs. If no ancestor is found, or
                                    // it has no collection, the item is still deleted but no
                                    // collection is recorded.
                                    if (itemToDelete.TryFindAncestor<VisualDesignItem>(out parent))
                                    {
                                        DesignItems collection = parent.GetChildItemsCollection();
                                        if (collection != null && namedSetsProcessed.Add(collection))
                                        {
                                            change.AddNamedCollectionChangeSource(collection);
                                        }
                                    }

                                    itemToDelete.Delete();
                                }
                            }
                        }
                    }
                }

                // These refreshes run after the record is closed. The find view requeries design
                // items, pending settings changes are processed, the report is marked modified,
                // and the zoom state is updated.
                _designerMainViewModel.FindViewModel.RequestInvalidateRequery("DesignItems");

                _designerMainViewModel.DesignReport.ProcessAnySettingsChanges();
                _designerMainViewModel.DesignReport.IsModified = true;
                _designerMainViewModel.UpdateZoomState();
            }
        }

        /// <summary>
        /// Writes each layout item in the list under one ReportItems root and returns the indented
        /// XML; items of other types are skipped. When none are layout items the result is an empty
        /// string, which CopyCmd and CutCmd treat as nothing to copy.
        /// </summary>
        public string ExportItems(List<VisualDesignItem> items)
        {
            bool wroteReportItemsHeader = false;

            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                foreach (VisualDesignItem item in items)
                {
                    LayoutDesignItem layoutItem = item as LayoutDesignItem;

                    if (layoutItem != null)
                    {
                        // The root is opened at the first layout item, so a list without any
                        // layout item never produces an empty ReportItems element.
                        if (!wroteReportItemsHeader)
                        {
                            writer.WriteStartElement("ReportItems");
                            wroteReportItemsHeader = true;
                        }
                        layoutItem.ToXml(writer);
                    }
                }

                if (wroteReportItemsHeader)
                {
                    writer.WriteEndElement();
                }
            }

            // The builder is read only after the writer is disposed, because disposal flushes the
            // writer's output into it.
            return wroteReportItemsHeader? builder.ToString(): string.Empty;
        }

        /// <summary>
        /// Clearing the cached text forces the next IsRdlPasteAvailable read to parse the clipboard
        /// again, and the notification prompts that read.
        /// </summary>
        internal void ResetPasteCommand()
        {
            _currentClipboardDataText = null;
            OnPropertyChanged("IsRdlPasteAvailable");
        }

        #region private Methods

        #region build colour button imagery

        /// <summary>
        /// Needs _currentForegroundColourName to be set first. The background starts without a
        /// brush, so its bar is white with an outline.
        /// </summary>
        private void BuildColourButtonImages()
        {
            var converter = new BrushConverter();
            var colourBrush = converter.ConvertFromString(_currentForegroundColourName) as SolidColorBrush;
            _foregroundButtonImageSource = this.BuildColourButtonImage("pack://application:,,,/LormeNix.Reporting.View;component/Images/Commands/16/ColourForeground.png", colourBrush);
            _backgroundButtonImageSource = this.BuildColourButtonImage("pack://application:,,,/LormeNix.Reporting.View;component/Images/Commands/16/ColourBackground.png", null);
        }

        /// <summary>
        /// Builds a 16 by 16 image from two drawings: the icon at child index 0 and the colour bar
        /// at index 1. UpdateColourBar depends on that order.
        /// </summary>
        private DrawingImage BuildColourButtonImage(string imageUriString, Brush brush)
        {
            var drawingGroup = new DrawingGroup();
            var imageDrawing = new ImageDrawing(new BitmapImage(new Uri(SIReportingHelper.FixupPackUri(imageUriString))), new Rect(0, 0, 16, 16));
            drawingGroup.Children.Add(imageDrawing);

            drawingGroup.Children.Add(GenerateColourBar(brush));

            var result = new DrawingImage();
            result.Drawing = drawingGroup;
            return result;
        }

        // bottom row of button, colour bar across icon
        private static void UpdateColourBar(ImageSource imageSource, string brushName)
        {
            SolidColorBrush newBrush;
            // A null or empty name gives no brush, which GenerateColourBar draws as the white
            // outlined bar.
            if (string.IsNullOrEmpty(brushName))
            {
                newBrush = null;
            }
            else
            {
                var converter = new BrushConverter();

                try
                {
                    // An unknown colour name makes BrushConverter throw FormatException, which
                    // falls back to black. A result that is not a SolidColorBrush becomes null
                    // through the as-cast and draws the white bar.
                    newBrush = converter.ConvertFromString(brushName) as SolidColorBrush;
                }
                catch (FormatException)
                {
                    newBrush = Brushes.Black;
                }
            }

            // Expects the DrawingImage built by BuildColourButtonImage, with the bar at child
            // index 1.
            var drawingGroup = ((DrawingImage)imageSource).Drawing as DrawingGroup;

            // Remove the bar
            drawingGroup.Children.RemoveAt(1);

            // The new bar is appended, which puts it at index 1 again because only the icon
            // remains.
            drawingGroup.Children.Add(GenerateColourBar(newBrush));
        }

        /// <summary>
        /// A null brush is drawn as a white fill with a one-pixel black outline, so no colour looks
        /// different from a white colour, which has no outline.
        /// </summary>
        private static GeometryDrawing GenerateColourBar(Brush brush)
        {
            var drawing = new GeometryDrawing();

            if (brush == null)
            {
                drawing.Brush = Brushes.White;
                drawing.Pen = new Pen(Brushes.Black, 1);
                
            }
            else
            {
                drawing.Brush = brush;
            }

            // The bar covers the bottom quarter of the 16-pixel icon: 16 wide and 4 high, starting
            // at y = 12.
            drawing.Geometry = new RectangleGeometry(new Rect(0, 12, 16, 4));
            return drawing;
        }

        #endregion

        #region build Home tab buttons and fonts

        /// <summary>
        /// Each Define method follows the same steps: detach the handler from the previous model,
        /// fetch the new model, reset the button state, then attach the handler and read the
        /// current value. Detaching first stops a model from an earlier selection from changing
        /// this tab's buttons.
        /// </summary>
        void DefineFontStyleButtonState()
        {
            if (_fontStyle != null) _fontStyle.PropertyChanged -= OnFontStyleChange;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_FontStyle", typeof(DesignExpression), out _fontStyle);
            // Reset before the lookup result is checked, so a selection without a font-style
            // property shows italic off.
            this.IsItalicButtonChecked = false;
            if (_fontStyle != null)
            {
                _fontStyle.PropertyChanged += OnFontStyleChange;

                // Unlike OnFontStyleChange, this reads the displayed Value rather than RawValue.
                if (_fontStyle.Value != null && _fontStyle.Value.ToString() == "Italic")
                {
                    this.IsItalicButtonChecked = true;
                }
            }
        }

        /// <summary>
        /// Only attaches the handler. The foreground bar keeps its current colour until the new
        /// model raises a Value change.
        /// </summary>
        void DefineForegroundButtonState()
        {
            if (_foregroundColour != null) _foregroundColour.PropertyChanged -= OnColourChange;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_Color", typeof(DesignExpression), out _foregroundColour);
            
            if (_foregroundColour != null)
            {
                _foregroundColour.PropertyChanged += OnColourChange;
            }
        }

        void DefineBackgroundButtonState()
        {
            if (_backgroundColour != null) _backgroundColour.PropertyChanged -= OnBackgroundColourChange;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Background", "DesignerModel_PropertyName_BackgroundColor", typeof(DesignExpression), out _backgroundColour);
            
            if (_backgroundColour != null)
            {
                _backgroundColour.PropertyChanged += OnBackgroundColourChange;
            }
        }

        /// <summary>
        /// Starts with bold off. Only a non-null value whose raw text is "Bold" turns it on.
        /// </summary>
        void DefineBoldButtonState()
        {
            if (_fontWeight != null) _fontWeight.PropertyChanged -= OnFontWeightChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_FontWeight", typeof(DesignExpression), out _fontWeight);
            this.IsBoldButtonChecked = false;
            if (_fontWeight != null)
            {
                _fontWeight.PropertyChanged += OnFontWeightChanged;

                if (_fontWeight.Value != null && _fontWeight.RawValue.ToString() == "Bold")
                {
                    this.IsBoldButtonChecked = true;
                }
                else
                {
                    this.IsBoldButtonChecked = false;
                }
            }
        }

        void DefineTextDecorationButtonsState()
        {
            if (_textDecoration != null) _textDecoration.PropertyChanged -= OnTextDecorationChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_TextDecoration", typeof(DesignExpression), out _textDecoration);
            // Stays empty when the model or its value is missing, which clears both decoration
            // flags.
            string propertyValue = "";

            if (_textDecoration != null)
            {
                _textDecoration.PropertyChanged += OnTextDecorationChanged;

                if (_textDecoration.Value != null)
                {
                    propertyValue = _textDecoration.RawValue.ToString();
                }
            }

            UpdateTextDecorationButtonsState(propertyValue);
        }
        
        /// <summary>
        /// Same steps as the decoration method. An empty value clears all three alignment flags.
        /// </summary>
        void DefineTextAlignmentButtonsState()
        {
            if (_textAlignment != null) _textAlignment.PropertyChanged -= OnTextAlignmentChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_TextAlign", typeof(DesignExpression), out _textAlignment);
            string propertyValue = "";

            if (_textAlignment != null)
            {
                _textAlignment.PropertyChanged += OnTextAlignmentChanged;

                if (_textAlignment.Value != null)
                {
                    propertyValue = _textAlignment.RawValue.ToString();
                }
            }

            UpdateTextAlignmentButtonsState(propertyValue);
        }

        /// <summary>
        /// Same steps for vertical alignment, with the raw text passed to
        /// UpdateVerticalAlignmentButtonsState.
        /// </summary>
        void DefineVerticalAlignmentButtonsState()
        {
            if (_verticalAlignment != null) _verticalAlignment.PropertyChanged -= OnVerticalAlignmentChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_VerticalAlign", typeof(DesignExpression), out _verticalAlignment);
            string propertyValue = "";

            if (_verticalAlignment != null)
            {
                _verticalAlignment.PropertyChanged += OnVerticalAlignmentChanged;

                if (_verticalAlignment.Value != null)
                {
                    propertyValue = _verticalAlignment.RawValue.ToString();
                }
            }

            UpdateVerticalAlignmentButtonsState(propertyValue);
        }

        /// <summary>
        /// The family box is cleared first, so only a non-empty value from the new model fills it.
        /// </summary>
        void DefineFontFamilyButtonState()
        {
            if (_fontFamily != null) _fontFamily.PropertyChanged -= OnFontFamilyChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_FontFamily", typeof(DesignExpression), out _fontFamily);
            this.SelectedFontFamily = null;
            
            if (_fontFamily != null)
            {
                _fontFamily.PropertyChanged += OnFontFamilyChanged;

                if (_fontFamily.Value != null)
                {
                    if (!string.IsNullOrEmpty(_fontFamily.Value.ToString()))
                    {
                        this.SelectedFontFamily = _fontFamily.Value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the displayed value, not the raw one, as OnFontSizeChanged does, so both paths
        /// feed the same kind of text to UpdateFontSizeValue.
        /// </summary>
        void DefineFontSizeButtonState()
        {
            if (_fontSize != null) _fontSize.PropertyChanged -= OnFontSizeChanged;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Text", "DesignerModel_PropertyName_FontSize", typeof(DesignExpression), out _fontSize);
            string propertyValue = "";

            if (_fontSize != null)
            {
                _fontSize.PropertyChanged += OnFontSizeChanged;

                if (_fontSize.Value != null)
                {
                    propertyValue = _fontSize.Value.ToString();
                }
            }

            UpdateFontSizeValue(propertyValue);
        }

        /// <summary>
        /// Same detach, fetch and attach steps for the named-style model, which is looked up as a
        /// string in the Design category. Its value then drives the gallery selections.
        /// </summary>
        void InitializeNamedStylePropertyModel()
        {
            if (this.NamedStylePropertyModel != null)
            {
                this.NamedStylePropertyModel.PropertyChanged -= OnNamedStyleChanged;
            }

            DesignItemPropertyModel designItemPropertyModel;
            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_Design", "DesignerModel_PropertyName_NamedStyle", typeof(string), out designItemPropertyModel);
            // The property setter is used rather than the field, so NamedStylePropertyModel raises
            // its change.
            this.NamedStylePropertyModel = designItemPropertyModel;

            string propertyValue = null;

            if (this.NamedStylePropertyModel != null)
            {
                this.NamedStylePropertyModel.PropertyChanged += OnNamedStyleChanged;

                if (this.NamedStylePropertyModel.Value != null)
                {
                    propertyValue = this.NamedStylePropertyModel.Value as String;
                }
            }

            // A null value clears both galleries without writing to the model. A name already
            // equal to the model's value selects the matching style without recording an undo
            // step.
            this.UpdateStyleSelections(propertyValue);
        }

        /// <summary>
        /// Copies the style manager's local styles into a new list, or passes null when there is no
        /// style manager, then refreshes the named-style model's list of styles.
        /// </summary>
        void UpdateLocalSyles()
        {
            if (this.DesignerMainViewModel.DesignStyleManager != null)
            {
                this.LocalStyles = new List<DesignStyle>(this.DesignerMainViewModel.DesignStyleManager.LocalStyles.Values);
            }
            else
            {
                this.LocalStyles = null;
            }

            UpdateNamedStylePropertyGridItemAvailableStyles();
        }

        /// <summary>
        /// Same as UpdateLocalSyles, for the shared (global) styles.
        /// </summary>
        void UpdateGlobalSyles()
        {
            if (this.DesignerMainViewModel.DesignStyleManager != null)
            {
                this.SharedStyles = new List<DesignStyle>(this.DesignerMainViewModel.DesignStyleManager.GlobalStyles.Values);
            }
            else
            {
                this.SharedStyles = null;
            }

            UpdateNamedStylePropertyGridItemAvailableStyles();
        }

        /// <summary>
        /// The named-style model may be a merged model for a multi-item selection. In that case
        /// only its first inner model has its available styles rebuilt.
        /// </summary>
        void UpdateNamedStylePropertyGridItemAvailableStyles()
        {
            if (this.NamedStylePropertyModel != null)
            {                
                NamedStylePropertyModel propertyModel;
                MergedDesignItemPropertyModel merged = this.NamedStylePropertyModel as MergedDesignItemPropertyModel;
                if (merged != null)
                {
                    propertyModel = merged.PropertyModels[0] as NamedStylePropertyModel;
                }
                else
                {
                    propertyModel = this.NamedStylePropertyModel as NamedStylePropertyModel;
                }

                if (propertyModel != null)
                {
                    propertyModel.RebuildAvailableStyles();
                }
            }
        }

        /// <summary>
        /// Both flags are cleared first. "Underline" and "LineThrough" each set one flag, and any
        /// other text leaves both off.
        /// </summary>
        void UpdateTextDecorationButtonsState(string propertyValue)
        {
            this.IsStrikethroughButtonChecked = false;
            this.IsUnderlineButtonChecked = false;

            if (propertyValue == "Underline")
            {
                this.IsUnderlineButtonChecked = true;
                return;
            }
            else if (propertyValue == "LineThrough")
            {
                this.IsStrikethroughButtonChecked = true;
            }
        }

        /// <summary>
        /// All three flags are cleared, then at most one is set. Any text other than "Left",
        /// "Center" or "Right", including empty text, leaves none checked.
        /// </summary>
        void UpdateTextAlignmentButtonsState(string propertyValue)
        {
            this.IsTextCenterButtonChecked = false;
            this.IsTextLeftButtonChecked = false;
            this.IsTextRightButtonChecked = false;

            if (propertyValue == "Left")
            {
                this.IsTextLeftButtonChecked = true;
            }
            else if (propertyValue == "Center")
            {
                this.IsTextCenterButtonChecked = true;
            }
            else if (propertyValue == "Right")
            {
                this.IsTextRightButtonChecked = true;
            }
        }

        /// <summary>
        /// Same pattern for vertical alignment, with "Top", "Middle" and "Bottom".
        /// </summary>
        void UpdateVerticalAlignmentButtonsState(string propertyValue)
        {
            this.IsTextToTopButtonChecked = false;
            this.IsTextToBottomButtonChecked = false;
            this.IsTextToMiddleButtonChecked = false;

            if (propertyValue == "Top")
            {
                this.IsTextToTopButtonChecked = true;
            }
            else if (propertyValue == "Middle")
            {
                this.IsTextToMiddleButtonChecked = true;
            }
            else if (propertyValue == "Bottom")
            {
                this.IsTextToBottomButtonChecked = true;
            }
        }

        /// <summary>
        /// Turns the model's size text into points for the font-size box, with 0 for empty or
        /// whitespace text. The evaluated size is rounded to one decimal place, so 10.46 points
        /// shows as 10.5.
        /// </summary>
        void UpdateFontSizeValue(string propertyValue)
        {
            if (string.IsNullOrWhiteSpace(propertyValue))
            {
                this.CurrentFontSizeInPoints = 0;
                return;
            }

            propertyValue = RSize.ConvertSizeToInvariantFormat(propertyValue);
            // Setting the property also recomputes _resolvedFontSize. A result of exactly 0 takes
            // the resolved-style path in the setter.
            this.CurrentFontSizeInPoints = Math.Round(RSize.Evaluate(propertyValue, RSizeUnit.Points), 1);

        }
        
        /// <summary>
        /// Grow and shrink are allowed when a font-size model exists and, for a merged multi-item
        /// model, all items share one size. A selection of a 10pt item and a 12pt item disables
        /// both commands.
        /// </summary>
        bool GrowableFont()
        {
            if (_fontSize == null)
            {
                return false;
            }

            MergedDesignItemPropertyModel merged = _fontSize as MergedDesignItemPropertyModel;
            if (merged != null && !merged.AreAllTheSameValue)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Steps from the displayed size, or from the resolved size when the display is 0, and
        /// writes the result back to the selection as points text.
        /// </summary>
        void GrowOrShrinkFontSize(bool grow)
        {
            if (_fontSize == null)
            {
                return;
            }

            double currentSize = this.CurrentFontSizeInPoints;
            
            // A display of 0 means no explicit size, so the step starts from the style's resolved
            // size. With a resolved size of 11, growing writes "12pt".
            if (currentSize == 0)
            {
                currentSize = _resolvedFontSize;
            }

            if (grow)
            {
                currentSize = FindNextValueFontSize(currentSize);
            }
            else
            {
                currentSize = FindPreviusValueFontSize(currentSize);
            }

            // A size of 14 is written as "14pt". double.ToString uses the current culture.
            _fontSize.Value = currentSize.ToString() + "pt";
        }

        /// <summary>
        /// Grow steps: +1 below 12, +2 below 28, then 36, 48, 72 and 80, then the next multiple of
        /// 10. For example, 11 gives 12, 12 gives 14, 27 gives 29, 28 gives 36, 40 gives 48, 72
        /// gives 80 and 85 gives 90.
        /// </summary>
        double FindNextValueFontSize(double startValue)
        {
            if (startValue < 12)
            {
                // A start below 3 would step to under 4, so the result is raised to 4. For
                // example, 2.5 gives 4, and 3 gives 4 by the normal +1 step.
                if (startValue +1 < minimumFontSizeValue)
                {
                    return minimumFontSizeValue;
                }
                return startValue + 1;
            }
            if (startValue < 28)
            {
                return startValue + 2;
            }
            if (startValue < 36)
            {
                return 36;
            }
            if (startValue < 48)
            {
                return 48;
            }
            if (startValue < 72)
            {
                return 72;
            }
            // Exactly 72 goes to 80. Values between 72 and 80 fall through to the rounding step,
            // so 75 gives 80.
            if (startValue == 72)
            {
                return 80;
            }
            // Only the start is cast, then integer division drops the units digit. For example,
            // 85.5 becomes 85, then 80, then 90.
            return ((int)startValue / 10 * 10) + 10;
        }

        /// <summary>
        /// Shrink steps: -1 up to 12, -2 up to 28, then 28, 36, 48 and 72 for the bands above, then
        /// down by tens. For example, 12 gives 11, 14 gives 12, 28 gives 26, 30 gives 28, 36 gives
        /// 28, 48 gives 36, 72 gives 48 and 80 gives 72.
        /// </summary>
        double FindPreviusValueFontSize(double startValue)
        {
            // This method has no lower bound of its own. TextShrinkFontCmd.CanExecute stops
            // shrinking once the resolved size is not above 4.
            if (startValue <= 12)
            {
                return startValue - 1;
            }

            if (startValue <= 28)
            {
                return startValue - 2;
            }

            if (startValue <=36)
            {
                return 28;
            }

            if (startValue <= 48)
            {
                return 36;
            }

            if (startValue <= 72)
            {
                return 48;
            }
            if (startValue <= 80)
            {
                return 72;
            }

            // A multiple of 10 above 80 drops by 10, and any other value rounds down to its
            // multiple of 10. For example, 100 gives 90 and 97 gives 90.
            if (startValue %10 == 0)
            {
                return startValue -10;
            }

            return (int)startValue / 10 * 10;
        }

        #endregion

        /// <summary>
        /// Used by copy and cut. It tests only the first current selection, and only in design
        /// mode.
        /// </summary>
        private bool IsLayoutDesignItemSelected
        {
            get
            {
                return this.DesignerMainViewModel.InDesignMode
                    && this.DesignerMainViewModel.SelectionManager.CurrentSelections.Count > 0
                    && this.DesignerMainViewModel.SelectionManager.CurrentSelections[0] is LayoutDesignItem;
            }
        }

        /// <summary>
        /// Delete is enabled in design mode when something is selected and every top-level selected
        /// item is a layout item. One item of another type disables it.
        /// </summary>
        private bool IsSelectionDeletable
        {
            get
            {
                if (this.DesignerMainViewModel.InDesignMode)
                {
                    var selectionManager = _designerMainViewModel.SelectionManager;
                    if (selectionManager.CurrentSelections.Count > 0)
                    {
                        foreach (VisualDesignItem item in selectionManager.GetTopLevelSelection())
                        {
                            if (!(item is LayoutDesignItem))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Maps a style name to the gallery selections and, when needed, writes it to the
        /// selection's named-style model. A local style wins over a shared style with the same
        /// name, and a name found in neither clears both galleries. For example, choosing shared
        /// style "Heading" sets CurrentSharedStyle, which calls here. The local selection is
        /// cleared, and if the model's value differs, "Heading" is written inside an undo record.
        /// </summary>
        void UpdateStyleSelections(string newStyleName)
        {
            // Without a style manager nothing is selected or written, and the guard flag is left
            // untouched.
            if (this.DesignerMainViewModel.DesignStyleManager == null)
            {
                return;
            }

            // Setting CurrentLocalStyle, CurrentSharedStyle or the model's Value below can call
            // back into this method; the flag makes those nested calls return at once.
            if (_updatingStyleSelections)
            {
                return;
            }

            _updatingStyleSelections = true;


            DesignStyle newLocalStyle = null;
            DesignStyle newSharedStyle = null;
            if (newStyleName != null)
            {
                if (this.DesignerMainViewModel.DesignStyleManager.LocalStyles.ContainsKey(newStyleName))
                {
                    newLocalStyle = this.DesignerMainViewModel.DesignStyleManager.LocalStyles[newStyleName];
                }
                else if (this.DesignerMainViewModel.DesignStyleManager.GlobalStyles.ContainsKey(newStyleName))
                {
                    newSharedStyle = this.DesignerMainViewModel.DesignStyleManager.GlobalStyles[newStyleName];
                }
            }

            // Each setter that sees a change calls UpdateStyleSelections again, and the guard
            // stops that nested call.
            this.CurrentLocalStyle = newLocalStyle;
            this.CurrentSharedStyle = newSharedStyle;

            DesignReport designReport = _designerMainViewModel.DesignReport;
            // A write needs a model, a non-null name and an open report, so clearing the
            // selections never adds to the undo stack.
            if (this.NamedStylePropertyModel != null && newStyleName != null && designReport != null)
            {
                // Skipped when the model already holds the name, so reselecting the current style
                // adds no undo step.
                if (!object.Equals(this.NamedStylePropertyModel.Value, newStyleName))
                {
                    // The undo description is the resource string formatted with the style name.
                    string description = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("UndoRedo_SetStyle"), newStyleName);

                    using (this.DesignerMainViewModel.DesignReport.UndoRedo.RecordChange(
                        description, DesignerUiState.Create(this.DesignerMainViewModel), false))
                    {
                        this.NamedStylePropertyModel.Value = newStyleName;
                    }

                    // The main view model's property hint text is refreshed after the write.
                    _designerMainViewModel.UpdatePropertyHintText();
                }
            }

            // Cleared at the end, so later calls run again.
            _updatingStyleSelections = false;
        }
        
        #region Command CanExecute methods
        /// <summary>
        /// Checks for one step, whatever parameter the button passes.
        /// </summary>
        private bool CanExecuteUndo(object parameter)
        {
            return CanExecuteUndoMultiple(1);
        }

        /// <summary>
        /// True when a report is open and the parameter is an int no larger than the undo stack.
        /// For example, 3 with two undo actions is false, while zero or a negative count passes the
        /// test.
        /// </summary>
        private bool CanExecuteUndoMultiple(object parameter)
        {
            return _designerMainViewModel.DesignReport != null && parameter is int && ((int)parameter) <= _designerMainViewModel.DesignReport.UndoRedo.UndoActions.Count;
        }

        private bool CanExecuteRedo(object parameter)
        {
            return CanExecuteRedoMultiple(1);
        }

        private bool CanExecuteRedoMultiple(object parameter)
        {
            return _designerMainViewModel.DesignReport != null && parameter is int && ((int)parameter) <= _designerMainViewModel.DesignReport.UndoRedo.RedoActions.Count;
        }
        #endregion Command CanExecute methods
        #region Command Execute methods
        private void OnUndo(object parameter)
        {
            OnUndoMultiple(1);
        }

        /// <summary>
        /// Undoes count steps and refreshes the main view model after each one. The loop does not
        /// check the stack again, so it relies on CanExecuteUndoMultiple having bounded the count.
        /// </summary>
        private void OnUndoMultiple(object parameter)
        {
            DesignReport designReport = _designerMainViewModel.DesignReport;
            if (designReport != null && parameter is int)
            {
                int count = (int)parameter;

                // The selection manager is put in select mode before any step runs.
                _designerMainViewModel.SelectionManager.IsInSelectMode = true;
                System.Windows.Input.Cursor oldCursor = null;
                bool wasWaiting = false;
                try
                {
                    // The wait cursor decision looks only at the top action, before the first
                    // step.
                    wasWaiting = BeginApplyAction(true, out oldCursor);
                    for (int i = 0; i < count; i++)
                    {
                        DocumentUpdateResult result = designReport.UndoRedo.Undo();
                        _designerMainViewModel.UpdateAfterAction(result);
                    }

                    // Both next-action descriptions can change after an undo, so both are raised.
                    OnNonEntityPropertyChanged("NextUndoActionDescription");
                    OnNonEntityPropertyChanged("NextRedoActionDescription");
                }
                finally
                {
                    // In finally, so a failing step still restores the cursor.
                    EndApplyAction(oldCursor, wasWaiting);
                }
            }
        }

        private void OnRedo(object parameter)
        {
            OnRedoMultiple(1);
        }

        /// <summary>
        /// Same as OnUndoMultiple, but against the redo stack.
        /// </summary>
        private void OnRedoMultiple(object parameter)
        {
            DesignReport designReport = _designerMainViewModel.DesignReport;
            if (designReport != null && parameter is int)
            {
                int count = (int)parameter;

                _designerMainViewModel.SelectionManager.IsInSelectMode = true;
                System.Windows.Input.Cursor oldCursor = null;
                bool wasWaiting = false;
                try
                {
                    wasWaiting = BeginApplyAction(false, out oldCursor);
                    for (int i = 0; i < count; i++)
                    {
                        DocumentUpdateResult result = designReport.UndoRedo.Redo();
                        _designerMainViewModel.UpdateAfterAction(result);
                    }

                    OnNonEntityPropertyChanged("NextUndoActionDescription");
                    OnNonEntityPropertyChanged("NextRedoActionDescription");
                }
                finally
                {
                    EndApplyAction(oldCursor, wasWaiting);
                }
            }
        }

        /// <summary>
        /// Shows the wait cursor when the next action on the chosen stack is marked long-running.
        /// Returns whether it did, and puts the previous override cursor in oldCursor; that cursor
        /// may itself be null, meaning no override.
        /// </summary>
        private bool BeginApplyAction(bool isUndo, out System.Windows.Input.Cursor oldCursor)
        {
            UndoRedoManager undoRedo = _designerMainViewModel.DesignReport.UndoRedo;
            Stack<UndoRedoAction> stack = isUndo ? undoRedo.UndoActions : undoRedo.RedoActions;
            // Peek is called only on a non-empty stack, because Stack.Peek throws when the stack
            // is empty.
            if (stack.Count > 0 && stack.Peek().IsLongDuration)
            {
                oldCursor = System.Windows.Input.Mouse.OverrideCursor;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                return true;
            }
            else
            {
                oldCursor = null;
                return false;
            }
        }

        /// <summary>
        /// Restores the saved cursor only when BeginApplyAction set one, so an override set by
        /// other code is left alone otherwise.
        /// </summary>
        private void EndApplyAction(System.Windows.Input.Cursor oldCursor, bool wasWaiting)
        {
            if (wasWaiting)
            {
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Opens the signed-in user's default delivery definition in a dialog and saves it when the
        /// dialog returns true. Broken rules from the save are shown in their own dialog.
        /// </summary>
        private void EditDefaultDeliveryDefinition(object parameter)
        {
            Guid userId = LoggedInUserHelper.UserId;
            DeliveryDefinition definition = (ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerDefaultDeliveryDefinition(userId)).Clone() as DeliveryDefinition;

            var vm = new ConfigureDeliveryDefinitionViewModel(ConfigureDeliveryDefinitionViewModel.ConfigurationType.DefaultDeliveryDefinition, definition, null, null, false, false, false);
            var window = new LormeNix.Reporting.View.Viewer.ConfigureDeliveryDefinitionWindow() { DataContext = vm };

            // ShowDialog returns a nullable bool; only true saves, so closing the dialog without
            // confirming changes nothing.
            bool? result = window.ShowDialog();

            if (result == true)
            {
                // The edited object is saved through the static DeliveryDefinitionManagerBC
                // method. A null or empty result means no broken rules were reported.
                List<LormeNix.Foundation.Validation.BrokenRule> errors = DeliveryDefinitionManagerBC.UpdateDesignerDefaultDeliveryDefinition(userId, definition);
                if (errors != null && errors.Count > 0)
                {
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(errors, ReportingResourceHelper.GetResourceString("DesignerDefaultDeliveryDefinition_BrokenRulesHeading"));
                }
            }
        }

        //Just to make the toggle button enabled
        private void DoNothing(object parameter)
        {
        }
        #region Preview Commands

        /// <summary>
        /// Toggling and print preview are enabled exactly when the main view model says the report
        /// can be previewed.
        /// </summary>
        private bool CanToggleMode(object parameter)
        {
            return _designerMainViewModel.CanPreviewReport();
        }

        /// <summary>
        /// Flips between design and live preview. Any mode other than design goes back to design.
        /// </summary>
        private void ToggleMode(object parameter)
        {
            if (_designerMainViewModel.DesignerMode == DesignerMode.Design)
            {
                this._designerMainViewModel.SetDesignerMode(DesignerMode.LivePreview);
            }
            else
            {
                this._designerMainViewModel.SetDesignerMode(DesignerMode.Design);
            }
        }

        /// <summary>
        /// Also sets the ribbon button's checked state through the parameter. The button shows
        /// checked in design mode only when previewing is possible, and it is disabled while
        /// already in design mode, so the active mode cannot be reselected.
        /// </summary>
        private bool CanSelectDesignMode(object parameter)
        {
            ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;
            
            if (cmdParam != null)
            {
                cmdParam.Handled = true;
                cmdParam.IsChecked = CanToggleMode(null) && _designerMainViewModel.DesignerMode == DesignerMode.Design;
            }

            return _designerMainViewModel.ReportOpen && (_designerMainViewModel.DesignerMode != DesignerMode.Design);
        }

        private void SelectDesignMode(object parameter)
        {
            this._designerMainViewModel.SetDesignerMode(DesignerMode.Design);
        }

        /// <summary>
        /// Same rules as CanSelectDesignMode, for live preview mode.
        /// </summary>
        private bool CanSelectLivePreviewMode(object parameter)
        {
            ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

            if (cmdParam != null)
            {
                cmdParam.Handled = true;
                cmdParam.IsChecked = CanToggleMode(null) && _designerMainViewModel.DesignerMode == DesignerMode.LivePreview;
            }

            return _designerMainViewModel.ReportOpen && (_designerMainViewModel.DesignerMode != DesignerMode.LivePreview);
        }

        private void SelectLivePreviewMode(object parameter)
        {
            this._designerMainViewModel.SetDesignerMode(DesignerMode.LivePreview);
        }
        #endregion

        #region PrintPreview

        private bool CanPrintPreview(object parameter)
        {
            return _designerMainViewModel.CanPreviewReport();
        }

        private void PrintPreview(object parameter)
        {
            _designerMainViewModel.PreviewReport();
        }
        #endregion
        /// <summary>
        /// F5 opens a print preview in design mode. In any other mode it refreshes the live
        /// preview, if that refresh command can run.
        /// </summary>
        private void ProcessF5Key(object parameter)
        {
            if (_designerMainViewModel.InDesignMode)
            {
                if (CanPrintPreview(parameter))
                {
                    PrintPreview(parameter);
                }
            }
            else
            {
                if (_designerMainViewModel.LivePreviewViewModel.RefreshPreviewCommand.CanExecute(parameter))
                {
                    _designerMainViewModel.LivePreviewViewModel.RefreshPreviewCommand.Execute(parameter);
                }
            }
        }

        /// <summary>
        /// Same dialog flow as EditDefaultDeliveryDefinition, for the live-preview delivery
        /// definition.
        /// </summary>
        private void ConfigureLivePreview(object parameter)
        {
            Guid userId = LoggedInUserHelper.UserId;
            DeliveryDefinition definition = (ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().GetDesignerLivePreviewDeliveryDefinition(userId)).Clone() as DeliveryDefinition;

            var vm = new ConfigureLivePreviewViewModel(definition);
            var window = new LormeNix.Reporting.View.Designer.ConfigureLivePreviewWindow() { DataContext = vm };

            bool? result = window.ShowDialog();

            if (result == true)
            {
                List<LormeNix.Foundation.Validation.BrokenRule> errors = DeliveryDefinitionManagerBC.UpdateDesignerLivePreviewDeliveryDefinition(userId, definition);
                if (errors != null && errors.Count > 0)
                {
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(errors, ReportingResourceHelper.GetResourceString("DesignerLivePreviewDeliveryDefinition_BrokenRulesHeading"));
                }
                else
                {
                    // The preview is refreshed only after a save with no broken rules, and only
                    // while live preview is showing.
                    if (_designerMainViewModel.InLivePreviewMode)
                    {
                        _designerMainViewModel.RefreshLivePreview();
                    }
                }
            }

        }


        /// <summary>
        /// Clipboard failures are traced and handed to the shared exception helper instead of being
        /// rethrown.
        /// </summary>
        private void LogClipboardError(COMException ex)
        {
            Trace.WriteLine(ex);
            LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
        }
        #endregion

        #region Undoable commands

        /// <summary>
        /// Base for the ribbon commands whose change must appear as one undo step. Subclasses wrap
        /// their writes in RecordChange, and the resource key given to the constructor becomes the
        /// step's description.
        /// </summary>
        internal abstract class UndoableHomeTabCommand : BaseCommand<DesignerHomeTabViewModel>
        {
            string _descriptionKey;

            protected UndoableHomeTabCommand(DesignerHomeTabViewModel viewModel, string descriptionKey)
                : base(viewModel)
            {
                _descriptionKey = descriptionKey;
            }

            /// <summary>
            /// Returns null when no report is loaded. C# allows using (null), so the command still
            /// writes its change but records no undo step.
            /// </summary>
            protected IDisposable RecordChange()
            {
                DesignReport designReport = this.ViewModel.DesignerMainViewModel.DesignReport;
                if (designReport != null)
                {                    
                    return designReport.UndoRedo.RecordChangeResource(_descriptionKey, DesignerUiState.Create(this.ViewModel.DesignerMainViewModel),false);
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the colour currently shown on the foreground button to the selection. A null name
        /// is written as an empty string.
        /// </summary>
        internal class ApplyForegroundColourCmd : UndoableHomeTabCommand
        {
            public ApplyForegroundColourCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_ApplyForegroundColour")
            {
            }

            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._foregroundColour != null)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel._currentForegroundColourName == null)
                    {
                        this.ViewModel._foregroundColour.Value = string.Empty;
                    }
                    else
                    {                        
                        this.ViewModel._foregroundColour.Value = this.ViewModel._currentForegroundColourName;
                    }
                }
            }
        }

        /// <summary>
        /// Same as ApplyForegroundColourCmd, for the background model and background colour name.
        /// </summary>
        internal class ApplyBackgroundColourCmd : UndoableHomeTabCommand
        {
            public ApplyBackgroundColourCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_ApplyBackgroundColour")
            {
            }

            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._backgroundColour != null)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel._currentBackgroundColourName == null)
                    {
                        this.ViewModel._backgroundColour.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel._backgroundColour.Value = this.ViewModel._currentBackgroundColourName;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the top-level selection to the clipboard as Unicode ReportItems XML text. Nothing
        /// is placed on the clipboard when no layout item is exported.
        /// </summary>
        internal class CopyCmd : BaseCommand<DesignerHomeTabViewModel>
        {
            public CopyCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // Enabled when the first selected item is a layout item, even if later ones are
                // not; ExportItems skips those.
                return this.ViewModel.IsLayoutDesignItemSelected;
            }

            public override void Execute(object parameter)
            {
                List<VisualDesignItem> items = this.ViewModel.DesignerMainViewModel.SelectionManager.GetTopLevelSelection();
                string asText = this.ViewModel.ExportItems(items);
                if (!string.IsNullOrEmpty(asText))
                {
                    try
                    {
                        Clipboard.SetText(asText, TextDataFormat.UnicodeText);
                    }
                    catch (COMException ex)
                    {
                        this.ViewModel.LogClipboardError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Copies like CopyCmd, then deletes the same top-level items through DeleteItems as one
        /// undoable change.
        /// </summary>
        internal class CutCmd : BaseCommand<DesignerHomeTabViewModel>
        {
            public CutCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.IsLayoutDesignItemSelected;
            }

            public override void Execute(object parameter)
            {
                List<VisualDesignItem> items = this.ViewModel.DesignerMainViewModel.SelectionManager.GetTopLevelSelection();
                string asText = this.ViewModel.ExportItems(items);
                if (!string.IsNullOrEmpty(asText))
                {
                    try
                    {
                        Clipboard.SetText(asText, TextDataFormat.UnicodeText);
                        // Runs inside the try after SetText, so a clipboard failure throws before
                        // this line and the items are not deleted.
                        this.ViewModel.DeleteItems(items);
                    }
                    catch (COMException ex)
                    {
                        this.ViewModel.LogClipboardError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Reads ReportItems XML from the clipboard and hands its root element to the selection
        /// manager's PasteInsertion.
        /// </summary>
        internal class PasteCmd : BaseCommand<DesignerHomeTabViewModel>
        {
            public PasteCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // Uses the cached clipboard check, which tests only for well-formed text that
                // starts with an XML declaration.
                return this.ViewModel.IsRdlPasteAvailable;
            }

            public override void Execute(object parameter)
            {
                // The clipboard is parsed again here because its text may have changed since
                // CanExecute ran.
                try
                {
                    if (Clipboard.ContainsText())
                    {
                        XmlElement reportItemsElement = null;
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(Clipboard.GetText());
                            XmlElement root = doc.DocumentElement;
                            // The root must be named ReportItems, as ExportItems writes it.
                            // Well-formed XML with any other root is ignored.
                            if (root.LocalName == "ReportItems")
                            {
                                reportItemsElement = root;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any parse failure is only traced, so unreadable clipboard text
                            // pastes nothing.
                            Trace.WriteLine(ex);
                            reportItemsElement = null;
                        }

                        if (reportItemsElement != null)
                        {
                            // Format painting is stopped before the paste, and focus is moved to
                            // the design surface before the insertion.
                            if (this.ViewModel.DesignerMainViewModel.SelectionManager.IsInFormatPainterMode)
                            {
                                this.ViewModel.DesignerMainViewModel.StopFormatPainting();
                            }

                            this.ViewModel.DesignerMainViewModel.MoveFocusToDesignSurface();
                            this.ViewModel.DesignerMainViewModel.SelectionManager.PasteInsertion(reportItemsElement);
                        }
                    }
                }
                catch (COMException ex)
                {
                    this.ViewModel.LogClipboardError(ex);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, showing the count when more than one item is selected, then
        /// deletes the top-level selection.
        /// </summary>
        internal class DeleteCmd : BaseCommand<DesignerHomeTabViewModel>
        {
            public DeleteCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.IsSelectionDeletable;
            }

            public override void Execute(object parameter)
            {
                var selectionManager = this.ViewModel.DesignerMainViewModel.SelectionManager;
                // The count shown comes from CurrentSelections, while the items deleted come from
                // GetTopLevelSelection.
                int count = selectionManager.CurrentSelections.Count;
                if (count > 0)
                {
                    bool doDelete;
                    if (count > 1)
                    {
                        doDelete = ConfirmationViewModel.Show(ConfirmationUsage.ConfirmReportItemsDelete, count) == MessageBoxResult.Yes;
                    }
                    else
                    {
                        doDelete = ConfirmationViewModel.Show(ConfirmationUsage.ConfirmReportItemDelete) == MessageBoxResult.Yes;
                    }

                    if (doDelete)
                    {
                        // Any answer other than Yes leaves the selection unchanged.
                        this.ViewModel.DeleteItems(selectionManager.GetTopLevelSelection());
                    }
                }
            }
        }

        /// <summary>
        /// Toggles bold on the selection. The current flag decides the direction: a checked button
        /// writes "Normal" and an unchecked one writes "Bold".
        /// </summary>
        internal class BoldCmd : UndoableHomeTabCommand
        {
            public BoldCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_Bold")
            {
            }

            /// <summary>
            /// CanExecute also reports the checked state to the ribbon through an
            /// ICheckableCommandParameter; the other toggle commands below do the same.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsBoldButtonChecked;
                }

                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._fontWeight != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsBoldButtonChecked)
                    {
                        this.ViewModel._fontWeight.Value = "Normal";
                    }
                    else
                    {
                        this.ViewModel._fontWeight.Value = "Bold";
                    }
                }
            }
        }

        /// <summary>
        /// Toggles between "Italic" and "Normal". It is enabled whenever a font-style model exists,
        /// without the open-report test that the other toggles make.
        /// </summary>
        internal class ItalicCmd : UndoableHomeTabCommand
        {
            public ItalicCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_Italic")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsItalicButtonChecked;
                }


                if (this.ViewModel._fontStyle != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsItalicButtonChecked)
                    {
                        this.ViewModel._fontStyle.Value = "Normal";
                    }
                    else
                    {
                        this.ViewModel._fontStyle.Value = "Italic";
                    }
                }
            }
        }

        /// <summary>
        /// Underline and strikethrough share one decoration model. Turning underline on writes
        /// "Underline" and so replaces a strikethrough; turning it off writes an empty string.
        /// </summary>
        internal class UnderlineCmd : UndoableHomeTabCommand
        {
            public UnderlineCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_Underline")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsUnderlineButtonChecked;
                }

                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._textDecoration != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsUnderlineButtonChecked)
                    {
                        // Clears the strikethrough flag as well as writing empty text, so both
                        // buttons read off at once.
                        this.ViewModel.IsStrikethroughButtonChecked = false;
                        this.ViewModel._textDecoration.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel._textDecoration.Value = "Underline";
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors UnderlineCmd, using "LineThrough"; turning strikethrough on replaces an
        /// underline.
        /// </summary>
        internal class StrikethroughCmd : UndoableHomeTabCommand
        {
            public StrikethroughCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_Strikethrough")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsStrikethroughButtonChecked;
                }

                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._textDecoration != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsStrikethroughButtonChecked)
                    {
                        this.ViewModel.IsUnderlineButtonChecked = false;
                        this.ViewModel._textDecoration.Value = "";
                    }
                    else
                    {
                        this.ViewModel._textDecoration.Value = "LineThrough";
                    }
                }
            }
        }

        /// <summary>
        /// Clicking an already-checked alignment button clears the alignment to empty text.
        /// Otherwise it writes "Left" and unchecks the other two alignment flags.
        /// </summary>
        internal class TextToLeftCmd : UndoableHomeTabCommand
        {
            public TextToLeftCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_LeftAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextLeftButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._textAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextLeftButtonChecked)
                    {
                        this.ViewModel._textAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel._textAlignment.Value = "Left";
                        // The other two flags are cleared here directly rather than through a
                        // model change event.
                        this.ViewModel.IsTextRightButtonChecked = false;
                        this.ViewModel.IsTextCenterButtonChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same toggle rules as TextToLeftCmd, using "Right".
        /// </summary>
        internal class TextToRightCmd : UndoableHomeTabCommand
        {
            public TextToRightCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_RightAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextRightButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._textAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextRightButtonChecked)
                    {
                        this.ViewModel._textAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel._textAlignment.Value = "Right";
                        this.ViewModel.IsTextLeftButtonChecked = false;
                        this.ViewModel.IsTextCenterButtonChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same toggle rules as TextToLeftCmd, using "Center".
        /// </summary>
        internal class TextToCenterCmd : UndoableHomeTabCommand
        {
            public TextToCenterCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_CentreAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextCenterButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._textAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextCenterButtonChecked)
                    {
                        this.ViewModel._textAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel._textAlignment.Value = "Center";
                        this.ViewModel.IsTextLeftButtonChecked = false;
                        this.ViewModel.IsTextRightButtonChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Works only with a DoubleValueCommandParameter. CanExecute also sends the current size
        /// back to the control through UpdatedValue.
        /// </summary>
        internal class ChangeFontSizeCmd : UndoableHomeTabCommand
        {
            public ChangeFontSizeCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_SetFontSize")
            {
            }

            public override bool CanExecute(object parameter)
            {
                DoubleValueCommandParameter cmdParam = parameter as DoubleValueCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._fontSize != null)
                    {
                        // A size of 0 or less is sent as NaN, so the box shows no number when the
                        // selection gives no explicit size.
                        if (this.ViewModel.CurrentFontSizeInPoints <= 0)
                        {
                            cmdParam.UpdatedValue = Double.NaN;
                        }
                        else
                        {
                            cmdParam.UpdatedValue = this.ViewModel.CurrentFontSizeInPoints;
                        }
                        return true;
                    }
                    else
                    {
                        // The box also gets NaN when the command is disabled.
                        cmdParam.UpdatedValue = Double.NaN;
                    }
                }
                // Any other parameter type, a missing model or a closed report disables the
                // command.
                return false;
            }

            public override void Execute(object parameter)
            {
                DoubleValueCommandParameter cmdParam = parameter as DoubleValueCommandParameter;
                // Only the Execute action writes to the selection.
                if (cmdParam != null && cmdParam.Action == ValueCommandParameterAction.Execute)
                {
                    using (RecordChange())
                    {
                        // NaN, zero or negative input clears the size to an empty string. Other
                        // values get a points suffix, so 11.5 is written as "11.5pt".
                        if (double.IsNaN(cmdParam.Value) || cmdParam.Value <= 0)
                        {
                            this.ViewModel._fontSize.Value = string.Empty;
                        }
                        else
                        {
                            this.ViewModel._fontSize.Value = cmdParam.Value.ToString() + "pt";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the chosen family name, or an empty string when none is given. Execute expects a
        /// FontFamilyValueCommandParameter, and only its Execute action writes.
        /// </summary>
        internal class ChangeFontFamilyCmd : UndoableHomeTabCommand
        {
            public ChangeFontFamilyCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_SetFontFamily")
            {
            }

            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._fontFamily != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                FontFamilyValueCommandParameter cmdParam = parameter as FontFamilyValueCommandParameter;

                if (cmdParam.Action == ValueCommandParameterAction.Execute)
                {
                    using (RecordChange())
                    {
                        if (cmdParam.Value != null)
                        {
                            this.ViewModel._fontFamily.Value = cmdParam.Value.ToString();
                        }
                        else
                        {
                            this.ViewModel._fontFamily.Value = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical alignment toggles follow the horizontal rules. A checked button clears the
        /// value; otherwise the other two flags are cleared before "Top" is written.
        /// </summary>
        internal class TextToTopCmd : UndoableHomeTabCommand
        {
            public TextToTopCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_TopAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextToTopButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._verticalAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextToTopButtonChecked)
                    {
                        this.ViewModel._verticalAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel.IsTextToMiddleButtonChecked = false;
                        this.ViewModel.IsTextToBottomButtonChecked = false;
                        this.ViewModel._verticalAlignment.Value = "Top";
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as TextToTopCmd, using "Middle".
        /// </summary>
        internal class TextToMiddleCmd : UndoableHomeTabCommand
        {
            public TextToMiddleCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_MiddleAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextToMiddleButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._verticalAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextToMiddleButtonChecked)
                    {
                        this.ViewModel._verticalAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel.IsTextToTopButtonChecked = false;
                        this.ViewModel.IsTextToBottomButtonChecked = false;
                        this.ViewModel._verticalAlignment.Value = "Middle";
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as TextToTopCmd, using "Bottom".
        /// </summary>
        internal class TextToBottomCmd : UndoableHomeTabCommand
        {
            public TextToBottomCmd(DesignerHomeTabViewModel viewModel)
                : base(viewModel, "UndoRedo_BottomAlign")
            {
            }

            public override bool CanExecute(object parameter)
            {
                ICheckableCommandParameter cmdParam = parameter as ICheckableCommandParameter;

                if (cmdParam != null)
                {
                    cmdParam.Handled = true;
                    cmdParam.IsChecked = this.ViewModel.IsTextToBottomButtonChecked;
                }


                if (this.ViewModel.DesignerMainViewModel.ReportOpen && this.ViewModel._verticalAlignment != null)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    if (this.ViewModel.IsTextToBottomButtonChecked)
                    {
                        this.ViewModel._verticalAlignment.Value = string.Empty;
                    }
                    else
                    {
                        this.ViewModel.IsTextToTopButtonChecked = false;
                        this.ViewModel.IsTextToMiddleButtonChecked = false;
                        this.ViewModel._verticalAlignment.Value = "Bottom";
                    }
                }
            }
        }

        /// <summary>
        /// Enabled when a report is open and GrowableFont allows it. One grow step is recorded as
        /// one undo step.
        /// </summary>
        internal class TextGrowFontCmd : UndoableHomeTabCommand
        {
            public TextGrowFontCmd(DesignerHomeTabViewModel viewModel)
                :base(viewModel, "UndoRedo_IncreaseTextSize")
            {
            }
            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.DesignerMainViewModel.ReportOpen
                    && this.ViewModel.GrowableFont())                    
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    this.ViewModel.GrowOrShrinkFontSize(true);
                }
            }
        }

        /// <summary>
        /// Also needs the resolved size to be above 4. A 5-point font can shrink to 4, after which
        /// this test fails once the new size has been read back into _resolvedFontSize.
        /// </summary>
        internal class TextShrinkFontCmd : UndoableHomeTabCommand
        {
            public TextShrinkFontCmd(DesignerHomeTabViewModel viewModel)
                :base(viewModel, "UndoRedo_DecreaseTextSize")
            {
            }
            public override bool CanExecute(object parameter)
            {                
                if (this.ViewModel.DesignerMainViewModel.ReportOpen
                    && this.ViewModel.GrowableFont()
                    && this.ViewModel._resolvedFontSize > minimumFontSizeValue)
                {
                    return true;
                }

                return false;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    this.ViewModel.GrowOrShrinkFontSize(false);
                }
            }
        }

        #endregion
        #endregion
    }
}
