/*
 * Backs a dialog that edits an ordered list of design styles. The constructor clones every style
 * of the given DesignStyles into a DesignStyleDescriptor, so edits stay on copies until OK is
 * pressed. Each descriptor holds a working style and a reference copy. When the selection changes,
 * the outgoing descriptor's edits are folded into its reference and the list is flagged as
 * modified. The add, delete, move and save-as commands keep each style's OrderSequence equal to
 * its index in CurrentDescriptors, and the move and delete code indexes by it. OkCmd runs Validate
 * and, only when there are no errors, rebuilds the caller's DesignStyles from the edited list;
 * CanClose asks for confirmation before a cancel drops changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The entity is an empty ReportStyleSheet that serves only as the owner of validation broken
    /// rules; the styles themselves live in the descriptor collection.
    /// </summary>
    public class LocalStylesViewModel : BaseViewModel<ReportStyleSheet>
    {
        private readonly DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// This is the caller's style collection. It stays untouched until CommitChanges clears and
        /// refills it.
        /// </summary>
        private readonly DesignStyles _originalStyles;
        private ObservableCollection<DesignStyleDescriptor> _styleDescriptors;
        private DesignStyleDescriptor _selectedStyleDescriptor;
        private readonly DesignItemDataFactory _designFactory;
        private bool _enableMoveUpStyle;
        private bool _enableMoveDownStyle;
        private bool _isEditNameEnabled;
        private ICommand _AddLocalStyleCommand;
        private ICommand _DeleteLocalStyleCommand;
        private ICommand _OkCommand;
        private ICommand _MoveStyleDownCommand;
        private ICommand _MoveStyleUpCommand;
        private ICommand _BorderEditorCommand;
        private readonly string _title;
        private readonly string _helpContext;
        /// <summary>
        /// Set by add, delete, move, and by leaving a descriptor whose style changed. CanClose
        /// treats it as proof of changes without comparing any styles.
        /// </summary>
        private bool _isStyleListModified;

        /// <summary>
        /// When isLocalStylesWindow is true, every cloned style is marked user defined, so each
        /// descriptor allows changes and deletion. The flag also picks the window title and help
        /// context.
        /// </summary>
        public LocalStylesViewModel( DesignerMainViewModel designerMainViewModel, DesignStyles styles, bool isLocalStylesWindow)
            : base( new ReportStyleSheet(), EditMode.None)
        {
            _designerMainViewModel = designerMainViewModel;
            _designFactory = new DesignItemDataFactory(null, true);
            _originalStyles = styles;
            _styleDescriptors = new ObservableCollection<DesignStyleDescriptor>();
            _isStyleListModified = false;

            int orderToAssign = 0;
            // Styles are read in user order and renumbered 0, 1, 2 and so on, so each
            // OrderSequence matches the descriptor's index whatever sequence values the source
            // held.
            foreach (DesignStyle designStyle in _originalStyles.GetUserOrderedStyles() )
            {
                // Clone the style so we don't modify the style definition until requested
                DesignStyle clonedStyle = designStyle.Clone() as DesignStyle;
                if (isLocalStylesWindow)
                    clonedStyle.IsUserDefined = true;
                else
                    clonedStyle.IsUserDefined = designStyle.IsUserDefined;

                clonedStyle.OrderSequence = orderToAssign++;
                // Passing false marks the style as existing, so the descriptor's
                // ResetToOriginalStyle works on a further clone and its reference stays separate
                // from its working copy.
                _styleDescriptors.Add( new DesignStyleDescriptor(clonedStyle, false));
            }

            // Select first one in the list
            if (_styleDescriptors.Count > 0)
            {
                // Going through the setter runs CheckEnableButton. With a single style, sequence 0
                // is both first and last, so both move buttons end up disabled.
                SelectedStyleDescriptor = _styleDescriptors[0];
            }

            if (isLocalStylesWindow)
            {
                _title = ReportingResourceHelper.GetResourceString("WindowTitle_LocalStyles");
                _helpContext = "Local";
            }
            else
            {
                _title = ReportingResourceHelper.GetResourceString("WindowTitle_CommonStyles");
                _helpContext = "Shared";
            }

            SaveAsStyleCommand = new DelegateCommand(OnSaveAsStyleCommand, CanExecuteSaveAsStyleCommand);
        }

        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }

        public DesignStyles OriginalStyles
        {
            get
            {
                return _originalStyles;
            }
        }

        public ObservableCollection<DesignStyleDescriptor> CurrentDescriptors
        {
            get
            {
                return _styleDescriptors;
            }
            set
            {
                // Replacing the collection neither renumbers OrderSequence nor resets the
                // selection, so the new descriptors need sequences that match their positions for
                // the move and delete commands to index correctly.
                if (_styleDescriptors != value)
                {
                    _styleDescriptors = value;
                    OnPropertyChanged("CurrentDescriptors");
                }
            }
        }
        
        public string WindowTitle
        {
            get
            {
                return _title;
            }
        }

        public bool EnableMoveUpStyle
        {
            get
            {
                return _enableMoveUpStyle;
            }
            // Raises PropertyChanged on every assignment, even when the value is unchanged;
            // IsEditNameEnabled raises it only on a real change.
            set
            {
                _enableMoveUpStyle = value;
                OnPropertyChanged("EnableMoveUpStyle");
            }
        }

        public bool EnableMoveDownStyle
        {
            get
            {
                return _enableMoveDownStyle;
            }
            set
            {
                _enableMoveDownStyle = value;
                OnPropertyChanged("EnableMoveDownStyle");
            }
        }

        public DesignItemDataFactory DesignFactory
        {
            get
            {
                return _designFactory;
            }
        }

        public DesignStyleDescriptor SelectedStyleDescriptor
        {
            get
            {
                return _selectedStyleDescriptor;
            }
            set
            {
                // The order of steps matters. Unset expressions on the outgoing style are blanked
                // before HasChanged compares it. UpdateOriginalStyle then makes the edited style
                // the new reference, so a later reset of that descriptor keeps these edits.
                if (_selectedStyleDescriptor != value)
                {
                    // We always clean unused fields, when doing drag, left property are
                    // there until update is finish
                    CleanPropertyNotUsed();

                    // Indicate we are no longer editing this one, keep changes in original definition
                    if (_selectedStyleDescriptor != null)
                    {
                        if (_selectedStyleDescriptor.HasChanged())
                        {
                            _isStyleListModified = true;
                        }
                        // From here on the descriptor's reference matches its working copy, so
                        // CanClose depends on the flag set just above to know this descriptor was
                        // edited.
                        _selectedStyleDescriptor.UpdateOriginalStyle();
                    }
                    // The value may be null, as delete does for an emptied list; CheckEnableButton
                    // then disables all three buttons.
                    _selectedStyleDescriptor = value;

                    CheckEnableButton();
                    OnNonEntityPropertyChanged("SelectedStyleDescriptor");
                }
            }
        }

        public bool IsEditNameEnabled
        {
            get
            {
                return _isEditNameEnabled;
            }
            set
            {
                if (_isEditNameEnabled != value)
                {
                    _isEditNameEnabled = value;
                    OnPropertyChanged("IsEditNameEnabled");
                }
            }
        }

        public string HelpContext
        {
            get
            {
                return _helpContext; 
            }
        }

        /// <summary>
        /// Button states come from OrderSequence, not from the list index, so they are correct only
        /// while the two agree. For example, with 3 styles, sequence 0 disables Up, sequence 2
        /// disables Down, and sequence 1 enables both.
        /// </summary>
        private void CheckEnableButton()
        {
            if (_selectedStyleDescriptor == null)
            {
                EnableMoveDownStyle = false;
                EnableMoveUpStyle = false;
                IsEditNameEnabled = false;
                return;
            }

            EnableMoveDownStyle = true;
            EnableMoveUpStyle = true;
            IsEditNameEnabled = true;

            if (_selectedStyleDescriptor.DesignStyle.OrderSequence == 0)
            {
                EnableMoveUpStyle = false;
            }

            if (_selectedStyleDescriptor.DesignStyle.OrderSequence == (CurrentDescriptors.Count - 1))
            {
                EnableMoveDownStyle = false;
            }

        }

        /// <summary>
        /// For every DesignExpression or DesignStyleBorderStyle property of the selected style
        /// whose IsValueSet is false, empties the stored expression text. Nothing happens when
        /// there is no selection.
        /// </summary>
        private void CleanPropertyNotUsed()
        {
            if (_selectedStyleDescriptor != null)
            {
                foreach (DesignProperty property in _selectedStyleDescriptor.DesignStyle.GetDesignProperties())
                {
                    PropertyDescriptor pd = property.Property;
                    if (pd.PropertyType == typeof(DesignExpression))
                    {
                        DesignExpression designExpression = pd.GetValue(property.Reference) as DesignExpression;
                        if (!designExpression.IsValueSet)
                        {
                            designExpression.Expression = string.Empty;
                        }
                    }
                    else if (pd.PropertyType == typeof(DesignStyleBorderStyle))
                    {
                        DesignStyleBorderStyle designBorder = pd.GetValue(property.Reference) as DesignStyleBorderStyle;
                        if (!designBorder.IsValueSet)
                        {
                            // Borders are merge for a style (top, left, right and bottom) so we need to 
                            // go through individual component and clean them
                            foreach (DesignExpression design in _selectedStyleDescriptor.DesignStyle.BorderSettings)
                            {
                                design.Expression = string.Empty;
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Picks the lowest free numeric suffix for the localized new-style prefix by walking the
        /// suffixes already in use, in sorted order. For example, names prefix1, prefix2 and
        /// prefix4 sort to 1, 2, 4. The suffix goes 1 to 2 to 3, 4 does not match 3, and the result
        /// is prefix3. A duplicate such as 1, 1, 2 still yields prefix3.
        /// </summary>
        private string DefineNameNewDesignStyle()
        {
            string namePrefix = ReportingResourceHelper.GetResourceString("DesignStyle_NewName");
            int suffix = 1;
            List<int> suffixes = new List<int>();
            foreach (DesignStyleDescriptor design in CurrentDescriptors)
            {
                DesignStyle styleCandidate = design.DesignStyle;
                int suffixNumber;
                // A name equal to the prefix alone leaves an empty remainder that TryParse
                // rejects. Zero or negative suffixes are collected but never match, since the
                // suffix starts at 1.
                if (styleCandidate.Name.StartsWith(namePrefix) &&
                        int.TryParse(styleCandidate.Name.Replace(namePrefix, ""), out suffixNumber))
                {
                    suffixes.Add(suffixNumber);
                }
            }
            suffixes.Sort();


            foreach (int anyNumber in suffixes)
            {
                if (anyNumber == suffix)
                {
                    suffix++;
                }
            }
            return namePrefix + suffix.ToString();
        }

        /// <summary>
        /// Rebuilds the caller's DesignStyles in list order, keyed by name, from each descriptor's
        /// working style rather than its reference copy, so the selected descriptor's edits are
        /// included. It runs only after Validate finds no errors, so the names are non-blank and
        /// unique when they become keys.
        /// </summary>
        private void CommitChanges()
        {
            _originalStyles.Clear();
            foreach (DesignStyleDescriptor descriptor in CurrentDescriptors)
            {
                DesignStyle style = descriptor.DesignStyle;
                _originalStyles.Add(style.Name, style);
            }
        }

        #region AddLocalStyleCommand Command

        public ICommand AddLocalStyleCommand
        {
            get
            {
                if (_AddLocalStyleCommand == null)
                {
                    _AddLocalStyleCommand = new AddLocalStyleCmd(this);
                }
                return _AddLocalStyleCommand;
            }
        }

        internal class AddLocalStyleCmd : BaseCommand<LocalStylesViewModel>
        {
            public AddLocalStyleCmd(LocalStylesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// The new descriptor is marked as new, so it uses the created style itself rather than
            /// a clone, and Save As stays disabled for it. Selecting it first folds the previous
            /// selection's edits into that descriptor's reference.
            /// </summary>
            public override void Execute(object parameter)
            {                
                DesignStyle newDesignStyle = ViewModel.DesignerMainViewModel.DesignStyleManager.CreateDesignStyle(ViewModel.DefineNameNewDesignStyle());
                // This has to run before the Add, so that the last descriptor is still the
                // previous tail. For example, sequences 0, 1, 2 give 3.
                newDesignStyle.OrderSequence = ViewModel.CalculateNextOrderSequence();
                DesignStyleDescriptor newDesign = new DesignStyleDescriptor(newDesignStyle, true);
                ViewModel.CurrentDescriptors.Add(newDesign);
                ViewModel.SelectedStyleDescriptor = newDesign;
                ViewModel.UpdateStateListModified();
            }
        }

        #endregion AddLocalStyleCommand Command

        #region DeleteLocalStyleCommand Command

        public ICommand DeleteLocalStyleCommand
        {
            get
            {
                if (_DeleteLocalStyleCommand == null)
                {
                    _DeleteLocalStyleCommand = new DeleteLocalStyleCmd(this);
                }
                return _DeleteLocalStyleCommand;
            }
        }

        internal class DeleteLocalStyleCmd : BaseCommand<LocalStylesViewModel>
        {
            public DeleteLocalStyleCmd(LocalStylesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Deletion needs a selection that is user defined, or a user with IsLormeNixUser.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                DesignStyleDescriptor current = ViewModel.SelectedStyleDescriptor;
                return (current != null && current.AreChangesAllowed);
            }

            /// <summary>
            /// Relies on OrderSequence equalling the index. Descriptors after the deleted one shift
            /// down by one, then the style now at the deleted index is selected, or the one before
            /// it when the last was removed. For example, deleting sequence 2 of 3 leaves Count 2,
            /// which equals 2, so index 1 is selected. Deleting sequence 0 of 3 selects the former
            /// second style, now at index 0.
            /// </summary>
            public override void Execute(object parameter)
            {
                // Readjust other sequences numbers
                int deletedOrderSequence = ViewModel.SelectedStyleDescriptor.DesignStyle.OrderSequence;
                for(int i = deletedOrderSequence + 1; i < ViewModel.CurrentDescriptors.Count; i++)
                {
                    ViewModel.CurrentDescriptors[i].DesignStyle.OrderSequence -= 1;
                }

                // The removed descriptor is still the selection at this point, so the setter below
                // still cleans it and folds its edits, even though it has left the list.
                ViewModel.CurrentDescriptors.Remove(ViewModel.SelectedStyleDescriptor);

                // Select a descriptor
                if (ViewModel.CurrentDescriptors.Count > 0)
                {
                    if (ViewModel.CurrentDescriptors.Count == deletedOrderSequence)
                    {
                        deletedOrderSequence--;
                    }

                    ViewModel.SelectedStyleDescriptor = ViewModel.CurrentDescriptors[deletedOrderSequence];
                }
                else
                {
                    ViewModel.SelectedStyleDescriptor = null;
                }

                ViewModel.CheckEnableButton();
                ViewModel.UpdateStateListModified();
            }
        }

        #endregion DeleteLocalStyleCommand Command

        #region OkCommand Command

        public ICommand OkCommand
        {
            get
            {
                if (_OkCommand == null)
                {
                    _OkCommand = new OkCmd(this);
                }
                return _OkCommand;
            }
        }

        internal class OkCmd : BaseCommand<LocalStylesViewModel>
        {
            public OkCmd(LocalStylesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Validate may move the selection to the first faulty style. If errors remain, the
            /// dialog stays open and nothing is copied back.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.Validate();
                if (!ViewModel.HasErrors)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
            }
        }

        #endregion OkCommand Command

        #region MoveStyleUpCommand Command

        public ICommand MoveStyleUpCommand
        {
            get
            {
                if (_MoveStyleUpCommand == null)
                {
                    _MoveStyleUpCommand = new MoveStyleUpCmd(this);
                }
                return _MoveStyleUpCommand;
            }
        }

        internal class MoveStyleUpCmd : BaseCommand<LocalStylesViewModel>
        {
            public MoveStyleUpCmd(LocalStylesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Swaps the selected descriptor with its predecessor in both OrderSequence and list
            /// position, so the two stay equal. For example, a selection at 2 swaps with index 1
            /// and ends at 1. Sequence 0 has no predecessor, and CheckEnableButton disables Up
            /// there.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedStyleDescriptor != null)
                {
                    int selectedSequence = ViewModel.SelectedStyleDescriptor.DesignStyle.OrderSequence;
                    DesignStyleDescriptor toConvert =
                        ViewModel.CurrentDescriptors[ selectedSequence - 1];

                    ViewModel.SelectedStyleDescriptor.DesignStyle.OrderSequence = selectedSequence - 1;
                    toConvert.DesignStyle.OrderSequence = selectedSequence;

                    // ObservableCollection.Move raises a single Move notification, so a bound list
                    // reorders its items without removing and re-adding them.
                    ViewModel.CurrentDescriptors.Move(selectedSequence, selectedSequence-1);
                    ViewModel.CheckEnableButton();
                    ViewModel.UpdateStateListModified();
                }
            }
        }

        #endregion MoveStyleUpCommand Command

        #region MoveStyleDownCommand Command

        public ICommand MoveStyleDownCommand
        {
            get
            {
                if (_MoveStyleDownCommand == null)
                {
                    _MoveStyleDownCommand = new MoveStyleDownCmd(this);
                }
                return _MoveStyleDownCommand;
            }
        }

        internal class MoveStyleDownCmd : BaseCommand<LocalStylesViewModel>
        {
            public MoveStyleDownCmd(LocalStylesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Mirrors MoveStyleUpCmd using the next descriptor. For example, a selection at 1 of 3
            /// swaps with index 2. The last position is excluded because CheckEnableButton disables
            /// Down there.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedStyleDescriptor != null)
                {
                    int selectedSequence = ViewModel.SelectedStyleDescriptor.DesignStyle.OrderSequence;
                    DesignStyleDescriptor toConvert = 
                        ViewModel.CurrentDescriptors[ selectedSequence +1 ];

                    ViewModel.SelectedStyleDescriptor.DesignStyle.OrderSequence = selectedSequence + 1;
                    toConvert.DesignStyle.OrderSequence = selectedSequence;

                    ViewModel.CurrentDescriptors.Move(selectedSequence, selectedSequence+1);
                    ViewModel.CheckEnableButton();
                    ViewModel.UpdateStateListModified();
                }
            }
        }

        #endregion MoveStyleDownCommand Command

        #region BorderEditorCommand Command

        public ICommand BorderEditorCommand
        {
            get
            {
                if (_BorderEditorCommand == null)
                {
                    // Reuses the designer's border editor command, constructed on the main view
                    // model rather than on this one.
                    _BorderEditorCommand = new DesignerMainViewModel.BorderEditorCmd(DesignerMainViewModel);
                }
                return _BorderEditorCommand;
            }
        }

        #endregion BorderEditorCommand Command


        #region SaveAsStyleCommand Command

        public DelegateCommand SaveAsStyleCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Save As is offered only for styles that existed when the dialog opened, not for styles
        /// added or saved-as in this session.
        /// </summary>
        private bool CanExecuteSaveAsStyleCommand(object parameter)
        {
            DesignStyleDescriptor selection = SelectedStyleDescriptor;
            return (selection != null && !selection.IsNewStyle);
        }

        /// <summary>
        /// Copies the selection's current edits into a new user-defined style at the end of the
        /// list, then reverts the selection to its reference, so the edits move to the copy instead
        /// of changing the source style.
        /// </summary>
        private void OnSaveAsStyleCommand(object parameter)
        {
            DesignStyleDescriptor selection = SelectedStyleDescriptor;
            if (selection != null)
            {
                CleanPropertyNotUsed();
                DesignStyle sourceStyle = selection.DesignStyle;
                DesignStyle saveAsStyle = sourceStyle.Clone() as DesignStyle;
                saveAsStyle.OrderSequence = CalculateNextOrderSequence();
                saveAsStyle.IsUserDefined = true;

                // A name is generated only while the copy still carries the reference name; a name
                // the user already typed is kept as is. For example, a source named Heading with
                // the localized copy word C gives Heading_C, then Heading_C2, then Heading_C3
                // while each is taken, because the suffix goes straight to 2.
                if (saveAsStyle.Name == selection.OriginalDesignStyle.Name)
                {
                    String suggestedName = sourceStyle.Name + "_" + ReportingResourceHelper.GetResourceString("DesignStyle_SaveAsName_Copy");

                    String candidateName = suggestedName;
                    int suffix = 1;
                    bool hasUniqueName = false;
                    // Each time a match is found, the scan restarts over the whole list with the
                    // next suffix. It ends when a full pass finds no match.
                    while (!hasUniqueName)
                    {
                        hasUniqueName = true;
                        foreach (DesignStyleDescriptor designStyle in CurrentDescriptors)
                        {
                            if (designStyle.DesignStyle.Name == candidateName)
                            {
                                suffix++;
                                candidateName = suggestedName + suffix.ToString();
                                hasUniqueName = false;
                                break;
                            }
                        }
                    }
                    saveAsStyle.Name = candidateName;
                }

                // Revert changes from original
                selection.ResetToOriginalStyle();

                // Create a new descriptor with that style
                DesignStyleDescriptor descriptorSaveAs = new DesignStyleDescriptor(saveAsStyle, true);
                // Adding before selecting lets the setter fold the reverted source descriptor into
                // its reference. UpdateStateListModified is not called here, but CanClose still
                // sees the extra descriptor through its count check.
                CurrentDescriptors.Add(descriptorSaveAs);
                SelectedStyleDescriptor = descriptorSaveAs;
            }
        }
        #endregion // SaveAsStyleCommand Command



        /// <summary>
        /// Returns the last descriptor's sequence plus one, or 0 for an empty list. While sequences
        /// match indices this equals Count; for example, sequences 0, 1, 2 give 3.
        /// </summary>
        private int CalculateNextOrderSequence()
        {
            int orderNextSequence = CurrentDescriptors.Count;

            if (CurrentDescriptors.Count > 0)
            {
                orderNextSequence = (CurrentDescriptors[CurrentDescriptors.Count - 1].DesignStyle.OrderSequence + 1);
            }

            return orderNextSequence;
        }

        /// <summary>
        /// The flag is never reset after the constructor, so one structural edit keeps cancel
        /// asking for confirmation even if the edit is later undone by hand.
        /// </summary>
        private void UpdateStateListModified()
        {
            _isStyleListModified = true;
        }

        #region DesignStyleDescriptor Class

        /// <summary>
        /// DesignStyleDescriptor wraps a DesignStyle and monitors changes made on it.
        /// </summary>
        public class DesignStyleDescriptor 
        {
            private DesignStyle _designStyle;
            /// <summary>
            /// This is the reference that HasChanged compares against and ResetToOriginalStyle
            /// restores. UpdateOriginalStyle replaces it with a clone of the working style when the
            /// descriptor is unselected.
            /// </summary>
            private DesignStyle _originalDesignStyle;
            private readonly bool _isNewStyle;
            private bool _areChangesAllowed = false;
            
            /// <summary>
            /// The original design style that remains unchanged as long as
            /// no validation of a different descriptor was done.
            /// </summary>
            public DesignStyle OriginalDesignStyle
            {
                get { return _originalDesignStyle; }
            }

            /// <summary>
            /// The current design style reflecting the changes that were made 
            /// so far. Is the same as OriginalStyle as long as no validation 
            /// of a different descriptor was done.
            /// </summary>
            public DesignStyle DesignStyle
            {
                get { return _designStyle; }
            }

            /// <summary>
            /// Flag indicating whether this style is new
            /// </summary>
            public bool IsNewStyle
            {
                get { return _isNewStyle; }
            }

            /// <summary>
            /// Gets whether changes to this design style are allowed.
            /// This depends on the style being user defined or a master style 
            /// being edited by a LormeNix user. 
            /// </summary>
            public bool AreChangesAllowed
            {
                get { return _areChangesAllowed; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="originalStyle">Source object</param>
            /// <param name="isNewStyle"></param>
            public DesignStyleDescriptor(DesignStyle originalStyle, bool isNewStyle)
            {
                // For a new style, the working style and the reference are the same object until
                // UpdateOriginalStyle clones the working style.
                _originalDesignStyle = originalStyle;
                _isNewStyle = isNewStyle;
                ResetToOriginalStyle();

                // Both Master and Local styles can be edited with changes to master styles saved as local.
                _areChangesAllowed =  _originalDesignStyle.IsUserDefined || SecurityContext.Instance.IsLormeNixUser;
            }

            /// <summary>
            /// Reset the style to its original definition, discarding all modifications
            /// </summary>
            public void ResetToOriginalStyle()
            {
                // An existing style keeps its current OrderSequence, because moves and deletes
                // renumber only the working style while the reference keeps its old number. For
                // example, after a move from 0 to 1, the reset clones a reference with sequence 0
                // and then writes back 1. A new style is set only on the first call; later calls
                // leave its edits in place.
                if (!IsNewStyle)
                {
                    int sequence = _designStyle == null ? _originalDesignStyle.OrderSequence : _designStyle.OrderSequence;
                    _designStyle = _originalDesignStyle.Clone() as DesignStyle;
                    _designStyle.IsUserDefined = _originalDesignStyle.IsUserDefined;
                    _designStyle.OrderSequence = sequence;
                }
                else
                {
                    if (_designStyle == null)
                    {
                        _designStyle = _originalDesignStyle;
                    }
                }
            }

            /// <summary>
            /// Make the current state of the designstyle as the 
            /// new reference for the the next revert operation. 
            /// Also called when a descriptor will be unselected.
            /// </summary>
            public void UpdateOriginalStyle()
            {
                // Once this has run, a new style's reference is a separate clone, but
                // ResetToOriginalStyle still leaves a new style's working copy untouched.
                _originalDesignStyle = _designStyle.Clone() as DesignStyle;
            }

            /// <summary>
            ///  Indicates whether the style has changed compared to the original one.
            /// </summary>
            /// <returns>True if the style was changed, otherwise false.</returns>
            public bool HasChanged()
            {
                return (! _originalDesignStyle.IsSameStyle(_designStyle));
            }

        }
        #endregion
        #region Validation

        /// <summary>
        /// A closeResult of true, as passed by OK, closes without any checks. On cancel, changes
        /// are looked for in this order: the modified flag, a count that differs from the caller's
        /// styles, and then HasChanged on each descriptor. Any change leads to a Yes/No warning
        /// whose default button is No.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            bool canClose = closeResult;
            
            if (canClose == false)
            {
                // Nothing changed
                bool hasChanged = _isStyleListModified;
                if (hasChanged == false)
                {
                    // Check if we have at least one different descriptor
                    if (_styleDescriptors.Count != _originalStyles.Count)
                    {
                        hasChanged = true;
                    }
                    else
                    {
                        // Review all the style. Most of them were not modified
                        // unless there was a validation done on them
                        foreach (DesignStyleDescriptor descriptor in _styleDescriptors)
                        {
                            if (descriptor.HasChanged())
                            {
                                hasChanged = true;
                                break;
                            }
                        }
                    }
                }

                canClose = (! hasChanged);
            }

            if (canClose == false)
            {
                // Ask user confirmation
                canClose = (MessageBox.Show(ReportingResourceHelper.GetResourceString("MessageBox_DesignStyle_ConfirmCancel"),
                        ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                        MessageBoxButton.YesNo, MessageBoxImage.Warning,
                        MessageBoxResult.No) == MessageBoxResult.Yes);
            }

            return canClose;
        }

        /// <summary>
        /// Adds a broken rule for every blank or duplicate name, where the first occurrence wins
        /// and later ones are flagged. It also adds one for every DesignExpression property whose
        /// ValidateExpression returns non-blank text. It then selects the first faulty descriptor.
        /// A run without errors leaves Errors empty and the selection unchanged.
        /// </summary>
        public override void Validate()
        {
            // Remove unused field in editors.
            CleanPropertyNotUsed();

            Errors.Clear();
            DesignStyleDescriptor firstDescriptorWithErrors = null;
            List<LormeNix.Foundation.Validation.BrokenRule> errors = new List<LormeNix.Foundation.Validation.BrokenRule>();
            HashSet<string> names = new HashSet<string>();
            // The rules start out attached to this view model's Entity. After each faulty style,
            // the target is replaced by a fresh ReportStyleSheet, so the rules of different styles
            // are attached to different objects.
            ReportStyleSheet entity = Entity;

            foreach (DesignStyleDescriptor descriptor in CurrentDescriptors)
            {
                DesignStyle style = descriptor.DesignStyle;
                bool errorOnStyle = false;

                // Check if style name is valid
                if (string.IsNullOrWhiteSpace(style.Name))
                {
                    errors.Add(new LormeNix.Foundation.Validation.BrokenRule(entity, "Name", "DesignStyle_NameRequired"));
                    errorOnStyle = true;
                }
                else if (names.Contains(style.Name))
                {
                    string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DesignStyle_NameNotUnique"), style.Name);
                    errors.Add(new LormeNix.Foundation.Validation.BrokenRule(entity, "Name", errorMessage));
                    errorOnStyle = true;
                }
                else
                {
                    names.Add(style.Name);
                }

                foreach (DesignProperty property in style.GetDesignProperties())
                {
                    PropertyDescriptor pd = property.Property;
                    if (pd.PropertyType == typeof(DesignExpression))
                    {
                        DesignExpression designExpression = pd.GetValue(property.Reference) as DesignExpression;
                        string errorMessage = designExpression.ValidateExpression();
                        if (string.IsNullOrWhiteSpace(errorMessage) == false )
                        {
                            errorOnStyle = true;
                            // The label comes from a resource key built from the property name;
                            // for example, a property named FontSize looks up
                            // DesignerModel_PropertyName_FontSize.
                            string propertyResourceName = string.Format("DesignerModel_PropertyName_{0}", pd.Name);
                            string errorMessageText = string.Format(ReportingResourceHelper.GetResourceString("DesignStyle_PropertyError_Format"),
                                style.Name,
                                ReportingResourceHelper.GetResourceString(propertyResourceName),
                                errorMessage);
                            errors.Add(new LormeNix.Foundation.Validation.BrokenRule(entity, pd.Name, errorMessageText ));
                        }
                    }
                }

                // Remember first descriptor with error.
                if (errorOnStyle)
                {
                    if (firstDescriptorWithErrors == null)
                    {
                        firstDescriptorWithErrors = descriptor;
                    }
                    entity = new ReportStyleSheet();
                }
            }

            // Request selection on the first descriptor with a problem.
            if (errors != null && errors.Count > 0)
            {
                // Selecting goes through the setter, which cleans the previously selected
                // descriptor and folds its edits into its reference before the errors are
                // published.
                SelectedStyleDescriptor = firstDescriptorWithErrors;
                Errors.AddRange(errors.ToArray());
            }
        }
        #endregion // Validation
    }
}
