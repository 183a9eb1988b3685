/*
 * An abstract grid-hosting control builds grid columns from ColumnSetting records, picks an
 * in-cell editor for each one, and handles the grid's display, filter and group-row paint events.
 * A subclass supplies the view, the grid control and the frame. Initialize attaches the event
 * handlers, and CreateGridColumns then adds columns, passing each new one through
 * InitializeGridColumn for its summaries, sort and filter modes and edit flags. The group-row
 * paint handler branches on the grouped column's SummaryType to one of several custom painters. A
 * font cache shared by the row-style handler is disposed when the view raises CustomDisposed,
 * which also detaches all handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Enums;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Utilities;
namespace Daldaren.UI.Controls.DevEx
{
    using Structure = LormeNix.DevEx.Structure;
    /// <summary>
    /// Every member reaches the grid only through the three abstract properties, so they must
    /// return live objects before Initialize or CreateGridColumns runs.
    /// </summary>
    public abstract class ModelDataUserControl : UserControl
    {
        /// <summary>
        /// Height in pixels of the SteelBlue divider that AddColorDividersForExcludedCartGroup
        /// draws across the top of a shopping-cart group row.
        /// </summary>
        private const int LINE_THICKNESS = 4;

        #region Properties

        /// <summary>
        /// Tab kind passed to the material-group and shopping-cart colour updates, and used as the
        /// flag that a contained material's MaterialsTabTypes must carry for a material group to
        /// keep its expand button. Nothing in this class assigns it.
        /// </summary>
        internal BOMTabGroups _bomTabType;
        /// <summary>
        /// Fonts built by GetRowFont, keyed by base font and style so each pair is created once.
        /// This class owns them and disposes them all in GridView_Disposed.
        /// </summary>
        private readonly Dictionary<Tuple<System.Drawing.Font, System.Drawing.FontStyle>, System.Drawing.Font> _rowFonts = new Dictionary<Tuple<System.Drawing.Font, System.Drawing.FontStyle>, System.Drawing.Font>();
        internal abstract MainFrame ParentFrame { get; }
        internal abstract LormeNixDevExGridView GridView { get; }
        internal abstract LormeNixDevExGridControl Grid { get; }

        #endregion
        /// <summary>
        /// The constructor wires nothing; grid events are hooked only when a subclass calls
        /// Initialize.
        /// </summary>
        public ModelDataUserControl():base()
        {
        }
        /// <summary>
        /// An override that skips the base call leaves the six grid handlers unattached, and custom
        /// display text, filtering and group-row painting then never run.
        /// </summary>
        protected virtual void Initialize()
        {
            AttachHandlers();
        }

        /// <summary>
        /// For each setting, a column whose field name already exists only gets its caption
        /// refreshed. Otherwise a new column is built, one repository editor is chosen and
        /// registered with the grid, and InitializeGridColumn finishes it. Calling this again with
        /// the same settings therefore adds no second editor and no duplicate group summary.
        /// </summary>
        internal void CreateGridColumns(IEnumerable<ColumnSetting> columnData)
        {
            // The command list is fetched once per call and is used only to resolve CommandTrigger
            // IDs for ellipsis buttons.
            CommandArray cmdSource = Program.Services.UIServices.GetAllCommands();
            foreach (ColumnSetting setting in columnData)
            {
                // An existing column skips every later step, InitializeGridColumn included, so its
                // editor, summary and filter options stay as first built.
                LormeNixDevExGridColumn column = GridView.Columns.ColumnByFieldName(setting.PropertyName);
                if (column != null)
                {
                    column.Caption = setting.ColumnHeader;
                    continue;
                }

                column = new LormeNixDevExGridColumn(GridView, setting.PropertyName, setting.ColumnHeader);
                column.BestFit();
                column.Tag = setting;
                column.Caption = setting.ColumnHeader;
                // ColumnOrderHint becomes the starting visible position and GroupByIndex the
                // starting group level. FixColumnHelper later reuses ColumnOrderHint to restore
                // the position after unfreezing.
                column.VisibleIndex = setting.ColumnOrderHint;
                column.GroupIndex = setting.GroupByIndex;
                column.AppearanceCell.TextOptions.HAlignment = LormeNixDevExHorzAlignment.Near;
                // Specialty grouping columns start hidden. InitializeGridColumn also zeroes their
                // width and keeps them out of the customization form.
                column.Visible = !setting.SpecialtyGroupingColumn;

                // Editors are tested in a fixed order: Image, Numeric, Memo, ComboBox, Custom. A
                // CommandTrigger is only looked at when EditorType is none of those five.
                if (setting.EditorType == ColumnEditAttribute.EditorType.Image)
                {
                    LormeNixDevExRepositoryItemPictureEdit pictureEdit = new LormeNixDevExRepositoryItemPictureEdit();
                    pictureEdit.SizeMode = Structure.Enums.LormeNixDevExPictureSizeMode.Zoom;
                    // A single space as NullText makes a cell with no image show blank instead of
                    // placeholder text.
                    pictureEdit.NullText = " ";
                    pictureEdit.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;

                    Grid.RepositoryItems.Add(pictureEdit);
                    column.SetColumnEdit(pictureEdit);
                }
                else if (setting.EditorType == ColumnEditAttribute.EditorType.Numeric)
                {
                    LormeNixDevExRepositoryItemSpinEdit spinEdit = new LormeNixDevExRepositoryItemSpinEdit();
                    // Only float and double column types turn on IsFloatValue for the spin editor.
                    spinEdit.IsFloatValue = setting.ColumnType == typeof(float) || setting.ColumnType == typeof(double);
                    // The handler is assigned through a property rather than with +=. The base
                    // ForceGridDataToPost does nothing, so committing edits on each change depends
                    // on a subclass override.
                    spinEdit.EditValueChanged = ForceGridDataToPost;
                    Grid.RepositoryItems.Add(spinEdit);
                    column.SetColumnEdit(spinEdit);
                }
                else if (setting.EditorType == ColumnEditAttribute.EditorType.Memo)
                {
                    LormeNixDevExRepositoryItemMemoExEdit memoEdit = new LormeNixDevExRepositoryItemMemoExEdit();
                    memoEdit.ShowIcon = false;

                    // Under the DevWorks configuration the memo gets the standard-notes combo
                    // attached through AddToItemAs. In that case its OK button is not wired to
                    // ForceGridDataToPost.
                    if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.DevWorks))
                    {
                        LormeNixDevExRepositoryItemComboBox comboBoxES = CreateComboBoxForNotes();
                        memoEdit.AddToItemAs(comboBoxES);
                    }
                    else
                    {
                        memoEdit.OKButtonEventHandler = ForceGridDataToPost;
                    }

                    Grid.RepositoryItems.Add(memoEdit);
                    column.SetColumnEdit(memoEdit);
                }
                else if (setting.EditorType == ColumnEditAttribute.EditorType.ComboBox)
                {
                    // CreateComboBox disables typing, so only the fixed ComboBoxValues can be
                    // chosen.
                    LormeNixDevExRepositoryItemComboBox comboBox = CreateComboBox();
                    comboBox.Items.AddRange(setting.ComboBoxValues);
                    Grid.RepositoryItems.Add(comboBox);
                    column.SetColumnEdit(comboBox);
                }
                else if (setting.EditorType == ColumnEditAttribute.EditorType.Custom)
                {
                    // The Custom combo gets no items here; it receives only the setting's
                    // PropertyDescriptor.
                    LormeNixDevExRepositoryItemComboBox comboBox = CreateComboBox();
                    comboBox.PropertyDescriptor = setting.PropertyDescriptor;
                    Grid.RepositoryItems.Add(comboBox);
                    column.SetColumnEdit(comboBox);
                }
                else if (setting.CommandTrigger != null)
                {
                    // The command is resolved by ID from the list fetched above. If none matches,
                    // no button edit is made and the plain text editor below is used.
                    var command = cmdSource.FindID(setting.CommandTrigger.CommandID);
                    if (command != null)
                    {
                        LormeNixDevExRepositoryItemButtonEdit buttonEdit = new LormeNixDevExRepositoryItemButtonEdit(setting.ColumnType);
                        // The text part of the button edit is locked, so the column is acted on
                        // only through the ellipsis button, whose click starts the command.
                        buttonEdit.EditorEnabled = false;
                        buttonEdit.ButtonClick += CommandButtonClick;
                        buttonEdit.DoubleClick += GridView_DoubleClick;
                        buttonEdit.Tag = setting; // Store the column setting in the edit so that the event handler can find the command.
                        buttonEdit.Button.Image = ImageArchive.GetImage(command.CommandIconName);
                        buttonEdit.Button.Kind = LormeNixDevExButtonPredefines.Ellipsis;
                        buttonEdit.Button.ToolTip = command.DisplayNameWithoutHotkey;
                        Grid.RepositoryItems.Add(buttonEdit);
                        column.SetColumnEdit(buttonEdit);
                    }
                }
                // This is the fallback for any column still without an editor: an Unspecified
                // EditorType, or a CommandTrigger whose command was not found.
                if (column.ColumnEdit == null)
                {
                    LormeNixDevExRepositoryItemTextEdit textEdit = new LormeNixDevExRepositoryItemTextEdit(setting.ColumnType);
                    textEdit.EditValueChanged = ForceGridDataToPost;
                    Grid.RepositoryItems.Add(textEdit);
                    column.SetColumnEdit(textEdit);
                }

                // Summaries, sort and filter modes and edit flags are applied only to columns
                // created in this pass.
                InitializeGridColumn(column, setting);
            }
        }
        /// <summary>
        /// Runs when a value is picked in the standard-notes combo. An empty EditValue does
        /// nothing. Picking the localized "New Note" entry opens the new standard note dialog and
        /// clears the edit. Picking a title replaces EditValue with the plain text of the matching
        /// note. Either way the item list is then rebuilt.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            LormeNixDevExComboBoxEdit comboBox = sender as LormeNixDevExComboBoxEdit;
            // This test also keeps the handler from acting on the empty value it sets itself after
            // the dialog closes.
            if (!(comboBox.EditValue).Equals(string.Empty))
            {
                // Found "New Note" option; Open the New Standard Note Dialog 
                if ((comboBox.EditValue).ToString().Equals(Strings.Text(Strings.ID.BOMModelData_NewNote)))
                {
                    // Create Category and TrueFalseCategory Collection Views
                    var categories = LormeNix.Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.NoteCategory, false);
                    // The category view is sorted by Value and the true/false view by ItemOrder.
                    // Both are passed to the dialog with their current items converted to strings;
                    // Convert.ToString turns a null current item into an empty string.
                    var categoryCV = new System.Windows.Data.ListCollectionView(categories);
                    categoryCV.SortDescriptions.Add(new System.ComponentModel.SortDescription("Value", System.ComponentModel.ListSortDirection.Ascending));
                    var trueFalse = LormeNix.Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.TrueFalse, false);
                    var trueFalseCV = new System.Windows.Data.ListCollectionView(trueFalse);
                    trueFalseCV.SortDescriptions.Add(new System.ComponentModel.SortDescription("ItemOrder", System.ComponentModel.ListSortDirection.Ascending));
                    // Create a new dialog and let standard notes handle the rest of the events
                    var service = new LormeNix.Common.UI.Services.SuiteDialogService();
                    service.ShowNewStandardNoteDialog(categoryCV, trueFalseCV, Convert.ToString(categoryCV.CurrentItem), Convert.ToString(trueFalseCV.CurrentItem));
                    // Clear the DevEx edit
                    comboBox.EditValue = string.Empty;
                }
                else
                {
                    // Or Set the Note in the BOM, replacing any Cost and Price Formulas
                    var standardNotesManager = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.InquiriesQuotesOrders.StandardNoteManagerBC, LormeNix.Common.BusinessEntities.InquiriesQuotesOrders.StandardNote>();
                    // Note IDs come from the same GetIdsByParent call that GetComboBoxItems uses
                    // to build the list. A picked title is therefore looked up among the same
                    // notes it was listed from.
                    var standardNotesManagerids = standardNotesManager.GetIdsByParent(null, Guid.Empty);
                    foreach (Guid id in standardNotesManagerids)
                    {
                        var standardNote = standardNotesManager.Get(id);
                        if ((comboBox.EditValue).ToString() == standardNote.Title && !standardNote.Content.Equals(string.Empty))
                        {
                            // Note content is stored as XAML. It is parsed into a FlowDocument,
                            // and a TextRange spanning the whole document gives its text without
                            // formatting. Content that does not parse, or is not a FlowDocument,
                            // throws here.
                            var flowDocument = (System.Windows.Documents.FlowDocument)System.Windows.Markup.XamlReader.Parse(standardNote.Content);
                            var textRange = new System.Windows.Documents.TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                            if (textRange.Text != null)
                            {
                                comboBox.EditValue = textRange.Text;
                            }
                        }
                    }
                }

                // set the ComboBox Contents for the next click
                var comboEdit = comboBox.Properties as LormeNixDevExRepositoryItemComboBox;
                // Rebuilding the items on every pick lets the list include notes saved from the
                // dialog just closed.
                comboEdit.Items.Clear();
                comboEdit.Items.AddRange(GetComboBoxItems());
                // The handler is removed before it is added again, so each later pick runs it
                // once.
                comboEdit.SelectedValueChanged -= OnClick;
                comboEdit.SelectedValueChanged += OnClick;
            }
        }

        /// <summary>
        /// Returns the localized "New Note" entry first, followed by the titles of notes whose
        /// CategoryName is exactly "BOM" (case-sensitive), sorted with the default string comparer.
        /// For example, titles "Weld" and "Anchor" give ["New Note", "Anchor", "Weld"]. Only the
        /// titles are sorted, so the New Note entry always stays first.
        /// </summary>
        private List<String> GetComboBoxItems()
        {
            List<String> standardNoteNames = new List<String>();
            var standardNotesManager = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.InquiriesQuotesOrders.StandardNoteManagerBC, LormeNix.Common.BusinessEntities.InquiriesQuotesOrders.StandardNote>();
            var standardNotesManagerids = standardNotesManager.GetIdsByParent(null, Guid.Empty);
            standardNoteNames.Add(Strings.Text(Strings.ID.BOMModelData_NewNote));
            List<String> names = new List<String>();
            // For each standard note, agreegate its name in a list and sort it alphabetically.
            foreach (Guid id in standardNotesManagerids)
            {
                LormeNix.Common.BusinessEntities.InquiriesQuotesOrders.StandardNote standardNote = standardNotesManager.Get(id);
                if (standardNote.CategoryName == "BOM")
                {
                    names.Add(standardNote.Title);
                }
            }
            names.Sort();
            // Add the combo box items to the standard notes list.
            standardNoteNames.AddRange(names);
            return standardNoteNames;
        }

        /// <summary>
        /// The SelectedValueChanged subscription made here is the one that OnClick removes and
        /// re-adds after each pick.
        /// </summary>
        private LormeNixDevExRepositoryItemComboBox CreateComboBoxForNotes()
        {
            LormeNixDevExRepositoryItemComboBox comboBox = new LormeNixDevExRepositoryItemComboBox();
            comboBox.Items.AddRange(GetComboBoxItems());
            comboBox.SelectedValueChanged += OnClick;
            return comboBox;
        }
        /// <summary>
        /// Shared setup for the fixed-list and Custom combos: the list opens on one click, typing
        /// is disabled, and a selection calls ForceGridDataToPost.
        /// </summary>
        private LormeNixDevExRepositoryItemComboBox CreateComboBox()
        {
            LormeNixDevExRepositoryItemComboBox comboBox = new LormeNixDevExRepositoryItemComboBox
            {
                ShowDropDown = Structure.Enums.LormeNixDevExShowDropDown.SingleClick,
                TextEditStyle = LormeNixDevExTextEditStyles.DisableTextEditor,
                SelectedValueChanged = ForceGridDataToPost
            };
            return comboBox;
        }
        /// <summary>
        /// No-op hook for subclasses. CreateGridColumns also attaches it to the DoubleClick of
        /// every command button edit.
        /// </summary>
        protected virtual void GridView_DoubleClick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// No-op hook for subclasses. Spin, text and combo editors, and the memo OK button outside
        /// DevWorks, all call it when their value changes.
        /// </summary>
        protected virtual void ForceGridDataToPost(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Adds at most one group summary per column. A specialty grouping column gets a Custom
        /// summary with no format. GridSum or GridCount gets a Sum or Count summary with the
        /// setting's format. SpecialGridSum gets a Custom summary whose Tag holds the type, so
        /// custom summary code can tell it apart. Other types get no summary. Sort, filter and edit
        /// options follow, and the view is made editable if this column is.
        /// </summary>
        internal void InitializeGridColumn(LormeNixDevExGridColumn column, ColumnSetting setting)
        {
            column.Caption = setting.ColumnHeader;
            if (setting.SpecialtyGroupingColumn)
            {
                LormeNixDevExGridGroupSummaryItem gsi = new LormeNixDevExGridGroupSummaryItem(Structure.Enums.LormeNixDevExSummaryItemType.Custom, setting.PropertyName, column, null);
                GridView.GroupSummary.Add(gsi);
            }
            else if (setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.GridSum || setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.GridCount)
            {
                // Only GridSum or GridCount reach this branch, so anything that is not GridSum
                // maps to Count.
                var type = setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.GridSum ? Structure.Enums.LormeNixDevExSummaryItemType.Sum : Structure.Enums.LormeNixDevExSummaryItemType.Count;
                LormeNixDevExGridGroupSummaryItem gsi = new LormeNixDevExGridGroupSummaryItem(type, setting.PropertyName, column, setting.GroupingInfo.Format);
                GridView.GroupSummary.Add(gsi);
            }
            else if(setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.SpecialGridSum)
            {
                LormeNixDevExGridGroupSummaryItem gsi = new LormeNixDevExGridGroupSummaryItem(Structure.Enums.LormeNixDevExSummaryItemType.Custom, setting.PropertyName, column, setting.GroupingInfo.Format);
                gsi.Tag = setting.GroupingInfo.Type;
                GridView.GroupSummary.Add(gsi);
            }
            column.FieldNameSortGroup = string.Empty;

            if (setting.SpecialtyGroupingColumn)
            {
                // Width zero, fixed width and no resizing keep the hidden grouping column from
                // being shown or dragged open by the user.
                column.Visible = false;
                column.Width = 0;
                column.OptionsColumn.FixedWidth = true;
                column.OptionsColumn.AllowSize = false;
                column.OptionsColumn.ShowInCustomizationForm = false;
            }
            else
            {
                column.ToolTip = setting.Tooltip;
                // AllowEdit and ReadOnly are always opposites. A column is editable when its
                // EditorType is not Unspecified or it has a CommandTrigger. For example, an
                // Unspecified column with no trigger gets AllowEdit false and ReadOnly true, while
                // the same column with a trigger is editable so its button can be clicked.
                column.OptionsColumn.AllowEdit = setting.EditorType != ColumnEditAttribute.EditorType.Unspecified || setting.CommandTrigger != null;
                column.OptionsColumn.ReadOnly = setting.EditorType == ColumnEditAttribute.EditorType.Unspecified && setting.CommandTrigger == null;
                column.OptionsColumn.AllowSort = Structure.Enums.LormeNixDevExDefaultBoolean.True;
                column.OptionsColumn.AllowGroup = Structure.Enums.LormeNixDevExDefaultBoolean.True;
                column.OptionsFilter.AllowAutoFilter = true;

                // Comparable types sort by value. IntelligentString still filters by display text,
                // and every other comparable type filters by value. Non-comparable types, bool
                // included, sort and filter by display text with an immediate Contains auto-filter
                // and a checked-list popup.
                if (IsComparableType(setting.ColumnType))
                {
                    if (setting.ColumnType == typeof(Shared.IntelligentString))
                    {
                        column.SortMode = Structure.Enums.LormeNixDevExColumnSortMode.Value;
                        column.FilterMode = Structure.Enums.LormeNixDevExColumnFilterMode.DisplayText;
                    }
                    else
                    {
                        column.SortMode = Structure.Enums.LormeNixDevExColumnSortMode.Value;
                        column.FilterMode = Structure.Enums.LormeNixDevExColumnFilterMode.Value;
                    }
                    // Types whose registered converter derives from UnitsConverterBase get an
                    // Equals auto-filter that is not applied on every keystroke, plus the default
                    // popup. Other comparable types get an immediate Contains filter and a
                    // checked-list popup.
                    if (System.ComponentModel.TypeDescriptor.GetConverter(setting.ColumnType) is LormeNix.DisplayProperties.UnitsConverterBase)
                    {
                        column.OptionsFilter.ImmediateUpdateAutoFilter = false;
                        column.OptionsFilter.AutoFilterCondition = Structure.Enums.LormeNixDevExAutoFilterCondition.Equals;
                        column.OptionsFilter.FilterPopupMode = Structure.Enums.LormeNixDevExFilterPopupMode.Default;
                    }
                    else
                    {
                        column.OptionsFilter.ImmediateUpdateAutoFilter = true;
                        column.OptionsFilter.AutoFilterCondition = Structure.Enums.LormeNixDevExAutoFilterCondition.Contains;
                        column.OptionsFilter.FilterPopupMode = Structure.Enums.LormeNixDevExFilterPopupMode.CheckedList;
                    }
                }
                else
                {
                    column.SortMode = Structure.Enums.LormeNixDevExColumnSortMode.DisplayText;
                    column.FilterMode = Structure.Enums.LormeNixDevExColumnFilterMode.DisplayText;
                    column.OptionsFilter.ImmediateUpdateAutoFilter = true;
                    column.OptionsFilter.AutoFilterCondition = Structure.Enums.LormeNixDevExAutoFilterCondition.Contains;
                    column.OptionsFilter.FilterPopupMode = Structure.Enums.LormeNixDevExFilterPopupMode.CheckedList;
                }
            }

            // One editable column is enough to switch the whole view to editable. Nothing here
            // switches it back off.
            if (!GridView.OptionsBehavior.Editable && column.OptionsColumn.AllowEdit)
            {
                GridView.OptionsBehavior.Editable = true;
            }
        }
        /// <summary>
        /// Determines whether [is comparable type] [the specified type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if [is comparable type] [the specified type]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsComparableType(Type type)
        {
            // Bool is rejected first even though it implements IComparable. Nullable<T> does not
            // implement IComparable itself, so the third check accepts every Nullable<T>, whatever
            // T is. For example, int gives true, bool gives false, bool? gives true and object
            // gives false.
            if (type == typeof(bool)) return false;
            if (typeof(IComparable).IsAssignableFrom(type)) return true;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) return true;
            return false;
        }
        /// <summary>
        /// Subscribes six view events. DetachHandlers removes exactly these six, and the
        /// CustomDisposed handler calls it, so an override that adds a subscription here should
        /// remove it there too. Calling this twice subscribes each handler twice.
        /// </summary>
        protected virtual void AttachHandlers()
        {
            GridView.CustomColumnDisplayText += GridView_CustomColumnDisplayText;
            GridView.CustomDrawGroupRow += GridView_CustomDrawGroupRow;
            GridView.CustomFilterDialog += GridView_CustomFilterDialog;
            GridView.CustomFilterEditorCreated += GridView_FilterEditorCreated;
            GridView.CustomDisposed += GridView_Disposed;
            GridView.CustomRowStyle += GridView_CustomDrawRow;
        }
        protected virtual void DetachHandlers()
        {
            GridView.CustomColumnDisplayText -= GridView_CustomColumnDisplayText;
            GridView.CustomDrawGroupRow -= GridView_CustomDrawGroupRow;
            GridView.CustomFilterDialog -= GridView_CustomFilterDialog;
            GridView.CustomFilterEditorCreated -= GridView_FilterEditorCreated;
            GridView.CustomDisposed -= GridView_Disposed;
            GridView.CustomRowStyle -= GridView_CustomDrawRow;
        }
        /// <summary>
        /// The button edit's Tag holds the ColumnSetting stored in CreateGridColumns. The command
        /// is found again through the parent frame's current command list, not the list used to
        /// build the button, and nothing happens if it is missing, hidden or disabled. For a
        /// PropertyGridHint attribute paired with a PropertyGridHintCommand, the hint for this
        /// column's property is set on the command before the frame starts it.
        /// </summary>
        private void CommandButtonClick(object sender, EventArgs e)
        {
            LormeNixDevExRepositoryItem item = sender as LormeNixDevExRepositoryItem;
            if (item == null || !(item.Tag is ColumnSetting)) return;

            ColumnSetting columnSetting = (ColumnSetting)item.Tag;
            if (columnSetting.CommandTrigger == null) return;

            var command = ParentFrame.UICommands().AllCommands.FindID(columnSetting.CommandTrigger.CommandID);
            if (command == null || !command.Visible || !command.Enabled) return;

            if (columnSetting.CommandTrigger is PropertyGridHintAttribute && command is PropertyGridHintCommand)
            {
                var propertyGridHint = ((PropertyGridHintAttribute)columnSetting.CommandTrigger).GetPropertyGridHint(columnSetting.PropertyName);
                ((PropertyGridHintCommand)command).PropertyGridHint = propertyGridHint;
            }

            ParentFrame.StartCommand(command);
        }

        /// <summary>
        /// Detaching before disposing the fonts stops the row-style handler from being called once
        /// the cached fonts are gone. Clearing the dictionary makes later GetRowFont calls build
        /// new fonts instead of returning disposed ones.
        /// </summary>
        private void GridView_Disposed(object sender, EventArgs e)
        {
            DetachHandlers();
            foreach (System.Drawing.Font rowFont in _rowFonts.Values)
            {
                rowFont.Dispose();
            }
            _rowFonts.Clear();
        }
        private void GridView_CustomColumnDisplayText(object sender, Structure.EventArgs.LormeNixDevExCustomColumnDisplayTextEventArgs e)
        {
            // Null values and the auto-filter row keep the grid's own display text.
            if (e.Value == null || e.ListSourceRowIndex == LormeNixDevExGridControl.AutoFilterRowHandle) return;

            // The setting is null when the column's Tag is not a ColumnSetting, and it is passed
            // on as is. A special display string from the presenter wins; otherwise the value's
            // ToString is shown.
            var setting = e.Column.Tag as ColumnSetting;
            string displayString;
            if (SearchAndViewPresenter.GetSpecialDisplayString(e.Value, setting, out displayString))
            {
                e.DisplayText = displayString;
                return;
            }

            e.DisplayText = e.Value.ToString();
        }
        private void GridView_CustomFilterDialog(object sender, Structure.EventArgs.LormeNixDevExCustomFilterDialogEventArgs e)
        {
            LormeNixDevExGridColumn column = e.Column as LormeNixDevExGridColumn;
            // Only columns whose editor is a text edit get the custom dialog; other columns keep
            // the grid's default filter dialog.
            if (column != null && column.ColumnEdit.IsTextEdit())
            {
                // The current filter is saved so that a cancelled dialog restores it. Setting
                // FilterInfo to null and Handled to true stops the grid from showing its own
                // dialog or applying a filter from the event arguments.
                LormeNixDevExColumnFilterInfo filter = column.FilterInfo;
                using (var dialog = new LormeNixDevExFilterCustomDialog(column))
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        column.FilterInfo = filter;
                    }
                }
                e.FilterInfo = null;
                e.Handled = true;
            }
        }
        private void GridView_FilterEditorCreated(object sender, LormeNixDevExFilterControlEventArgs e)
        {
            LormeNixDevExFilterControl filterControl = e.FilterControl;
            // Each filter editor the view creates gets this subscription. Nothing in this class
            // removes it.
            filterControl.CustomBeforeShowValueEditor += new LormeNixDevExCustomBeforeShowValueEditorEventHandler(FilterControl_BeforeShowValueEditor);
        }
        private void FilterControl_BeforeShowValueEditor(object sender, Structure.EventArgs.LormeNixDevExShowValueEditorEventArgs e)
        {
            // The filter editor's value box uses the same repository item as the column's cells,
            // so values are entered with the same spin, combo or picture editor. If no column
            // matches the operand's property name, the default editor stays.
            LormeNixDevExGridColumn column = GridView.Columns.ColumnByFieldName(e.CurrentNode.FirstOperand.PropertyName);
            if (column != null)
            {
                e.CustomRepositoryItem = column.ColumnEdit;
            }
        }
        private void GridView_CustomDrawGroupRow(object sender, Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs e)
        {
            LormeNixDevExGridView view = sender as LormeNixDevExGridView;
            LormeNixDevExGridGroupRowInfo info = e.Info;
            // The summary type of the grouped column's setting picks the painter. SpecialGridSum,
            // SpecialCart and SpecialMaterialGroup each paint the row themselves and return.
            ColumnSetting setting = (ColumnSetting)info.Column.Tag;

            // child count and selected child count
            int childCount = 0;
            int selectedCount = 0;
            // Both counts start at zero and are filled by reference with the group's total child
            // rows and the number of them currently selected.
            DevExpressUtilities.GetGroupChildrenCount(view, info.RowHandle, ref childCount, ref selectedCount);

            if (info.Column != null)
            {
                if(setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.SpecialGridSum)
                {
                    CustomDrawGroupRowGridSummary(e, info, childCount, selectedCount);
                    return;
                }
                else if (setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.SpecialCart)
                {
                    CustomDrawShoppingCartGroupSummary(e, info);
                    return;
                }
                else if (setting.GroupingInfo.Type == ColumnSetting.Grouping.SummaryType.SpecialMaterialGroup)
                {
                    CustomDrawMaterialGroupSummary(e, info);
                    return;
                }
            }

            // Default path: for an image column whose group value converts to an image, the row is
            // drawn by hand. Otherwise the counts are appended to the group text and the painter
            // draws it.
            StringBuilder sb = new StringBuilder();
            System.Drawing.Image groupImage;
            // image group row overrides
            if (setting.IsImage && Structure.LormeNixDevExRepositoryItemPictureEdit.ConvertToImage(info.EditValue, out groupImage))
            {
                // remove the highlighting
                e.Info.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);

                // draw the image
                System.Drawing.Rectangle imageLocation = new System.Drawing.Rectangle(info.ButtonBounds.Right, info.Bounds.Y, info.Bounds.Height, info.Bounds.Height);
                // The image is a square as tall as the row, placed just right of the expand
                // button.
                e.Graphics.DrawImage(groupImage, imageLocation);
                String groupSummaryValue = string.Empty;
                if (selectedCount > 0)
                {
                    // override the dev express selected check box
                    // the selected property of the row info is a read only
                    // http://www.devexpress.com/Support/Center/Example/Details/E1123/how-to-check-the-group-row-when-all-data-rows-nested-in-this-group-are-selected#tooltip1
                    if (selectedCount == childCount)
                    {
                        // The group row appears selected only when every child is selected. For
                        // example, with 5 children and 5 selected the flags are set; with 2
                        // selected they are cleared and the text reads "(Count=5, Selected=2)".
                        info.RowState |= Structure.Enums.LormeNixDevExGridRowCellState.Selected | Structure.Enums.LormeNixDevExGridRowCellState.Focused;
                    }
                    else
                    {
                        info.RowState &= ~(Structure.Enums.LormeNixDevExGridRowCellState.Selected | Structure.Enums.LormeNixDevExGridRowCellState.Focused);
                    }

                    groupSummaryValue = String.Format("(Count={0}, Selected={1})", childCount, selectedCount);
                }
                else
                {
                    info.RowState &= ~(Structure.Enums.LormeNixDevExGridRowCellState.Selected | Structure.Enums.LormeNixDevExGridRowCellState.Focused);
                    groupSummaryValue = String.Format("(Count={0})", childCount);
                }

                // The group text is cleared so the painter call below does not draw text over the
                // image and count drawn here.
                info.GroupText = string.Empty;

                // The text starts after the expand button, the image width (the row height) and a
                // 5-pixel gap, and 2 pixels down. For example, with the button ending at x=40 and
                // a row 20 high, it starts at x=65.
                Rectangle customTextLocation = new Rectangle(
                    info.ButtonBounds.Right + info.Bounds.Height + 5
                    , info.Bounds.Y + 2
                    , info.Bounds.Size.Width - info.Bounds.Height
                    , info.Bounds.Height);
                e.Graphics.DrawString(groupSummaryValue, e.Appearance.Font, System.Drawing.Brushes.LightSteelBlue, customTextLocation);
            }
            else
            {
                // The counts go inside a color tag after the group value, so they are styled apart
                // from it. For example: "Steel <color=LightSteelBlue>(Count=3)</color>".
                sb.Append(info.GroupValueText);
                if (selectedCount > 0)
                {
                    // With some children selected the row state is left as the grid set it; only
                    // the zero-selected case clears the flags.
                    sb.AppendFormat(@" <color=LightSteelBlue>(Count={0}, Selected={1})</color>", childCount, selectedCount);
                }
                else
                {
                    info.RowState &= ~(Structure.Enums.LormeNixDevExGridRowCellState.Selected | Structure.Enums.LormeNixDevExGridRowCellState.Focused);
                    sb.AppendFormat(@" <color=LightSteelBlue>(Count={0})</color>", childCount);
                }
                info.GroupText = sb.ToString();
            }

            // paint with resulting settings
            e.Painter.DrawObject(info);
            // Setting Handled stops the grid's default drawing after the painter has drawn the
            // adjusted row info.
            e.Handled = true;
        }
        private void GridView_CustomDrawRow(object sender, Structure.EventArgs.LormeNixDevExRowStyleEventArgs e)
        {
            // Only rows that are ModelData with a CustomRowAppearance get custom colours and font;
            // all other rows keep the view's style.
            ModelData data = GridView.GetRow(e.RowHandle) as ModelData;
            if (data != null && data.CustomRowAppearance != null)
            {
                // The custom background and text colour come from the row's own
                // CustomRowAppearance.
                e.Appearance.BackColor = data.CustomRowAppearance.BackgroundColor;
                e.Appearance.ForeColor = data.CustomRowAppearance.TextColor;
                // The Font for each base font and style is created once and reused.
                e.Appearance.Font = GetRowFont(e.Appearance.Font, data.CustomRowAppearance.FontStyleModifier);
            }
        }

        /// <summary>
        /// Returns the cached font for this base font and style, creating it on first use. For
        /// example, the first request for the grid font made Bold creates a new Font, and every
        /// later request for that pair returns the same object. The caller must not dispose it;
        /// GridView_Disposed does.
        /// </summary>
        protected System.Drawing.Font GetRowFont(System.Drawing.Font baseFont, System.Drawing.FontStyle style)
        {
            var key = Tuple.Create(baseFont, style);
            System.Drawing.Font font;
            if (!_rowFonts.TryGetValue(key, out font))
            {
                font = new System.Drawing.Font(baseFont, style);
                _rowFonts[key] = font;
            }
            return font;
        }

        /// <summary>
        /// Builds a Freeze submenu with Left and Right check items, each checked when the column is
        /// already fixed to that side. Both items carry the column in Tag, so the static click
        /// handlers can find it without an instance.
        /// </summary>
        protected static Structure.LormeNixDevExDXSubMenuItem BuildSubMenuFreezeColumn(Structure.LormeNixDevExGridViewColumnMenu menu)
        {
            LormeNixDevExDXSubMenuItem subMenuFixingItem = new LormeNixDevExDXSubMenuItem(Strings.Text(Strings.ID.Freeze_At_Column_));
            LormeNixDevExDXMenuCheckItem itemFixLeft = new LormeNixDevExDXMenuCheckItem(Strings.Text(Strings.ID.Left), (menu.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.Left), null, new EventHandler(OnFixColumnLeft));
            LormeNixDevExDXMenuCheckItem itemFixRight = new LormeNixDevExDXMenuCheckItem(Strings.Text(Strings.ID.Right), (menu.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.Right), null, new EventHandler(OnFixColumnRight));
            itemFixLeft.Tag = menu.Column;
            itemFixRight.Tag = menu.Column;
            subMenuFixingItem.Items.AddLormeNixDevExDXMenuCheckItem(itemFixLeft);
            subMenuFixingItem.Items.AddLormeNixDevExDXMenuCheckItem(itemFixRight);
            return subMenuFixingItem;
        }

        /// <summary>
        /// Toggles freezing on the clicked column, then repeats the toggle on the same-named column
        /// in each row's detail view, then refreshes the container. A column whose Tag is not a
        /// ColumnSetting is not handled here.
        /// </summary>
        protected static void FixColumnHelper(Structure.Enums.LormeNixDevExFixedStyle style, object sender)
        {
            //left click only, Fix leaves the FreezeItemMenu
            LormeNixDevExGridColumn column = (sender as LormeNixDevExDXMenuCheckItem).Tag as LormeNixDevExGridColumn;
            if (column == null)
            {
                return;
            }
            ColumnSetting setting = column.Tag as ColumnSetting;
            LormeNixDevExGridView view = column.ViewAsGridView;

            // We should always keep it fixed
            if (column.Fixed != style)
            {
                // Before the column is frozen, its current position is saved in the setting so
                // unfreezing can put it back.
                setting.ColumnOrderHint = column.VisibleIndex;
                column.Fixed = style;
            }
            else   //Don't keep it fixed, push it back into the group list
            {
                column.Fixed = Structure.Enums.LormeNixDevExFixedStyle.None;
                // Unfreezing from Left restores one place after the saved index; unfreezing from
                // Right restores the saved index itself. For example, a column frozen from
                // position 3 returns to 4 after Left and to 3 after Right.
                column.VisibleIndex = setting.ColumnOrderHint + ((Structure.Enums.LormeNixDevExFixedStyle.Left == style) ? 1 : 0);
            }

            //Fix the Detail View Columns
            for (int childRow = 0; childRow < view.RowCount; childRow++)
            {
                // Relation index 0 is used for every row, and rows without that detail view return
                // null and are skipped.
                LormeNixDevExGridView clistListview = view.GetDetailView(childRow, 0);

                if (clistListview != null)
                {
                    LormeNixDevExGridColumn clientListchildColumn = clistListview.Columns.ColumnByName(column.Name);
                    ColumnSetting childSetting = clientListchildColumn.Tag as ColumnSetting;

                    // We should always keep it fixed
                    if (clientListchildColumn.Fixed != style)
                    {
                        // The detail column's hint takes the parent column's VisibleIndex as it
                        // stands after the parent's Fixed value has just changed.
                        childSetting.ColumnOrderHint = column.VisibleIndex;
                        clientListchildColumn.Fixed = style;
                    }
                    else   //Don't keep it fixed, push it back into the group list
                    {
                        clientListchildColumn.Fixed = Structure.Enums.LormeNixDevExFixedStyle.None;
                    }
                }
            }

            // Refresh grid
            (view.GridControl.Control.GetContainerControl() as UserControl).Refresh();
        }

        /// <summary>
        /// Called when [fix column left].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected static void OnFixColumnLeft(Object sender, EventArgs e)
        {
            FixColumnHelper(Structure.Enums.LormeNixDevExFixedStyle.Left, sender);
        }
        /// <summary>
        /// Called when [fix column right].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected static void OnFixColumnRight(Object sender, EventArgs e)
        {
            FixColumnHelper(Structure.Enums.LormeNixDevExFixedStyle.Right, sender);
        }

        /// <summary>
        /// Gets the mirror row handle.
        /// </summary>
        /// <param name="groupRowHandle">The group row handle.</param>
        /// <param name="childHandle">The child handle.</param>
        /// <returns></returns>
        public bool GetMirrorRowHandle(int groupRowHandle, out int childHandle)
        {
            // childHandle starts as the grid's default data row for the group. The method returns
            // false only when the group value is not a Guid, leaving that default. Otherwise it
            // looks among the group's children for the ModelData whose ID equals the group value.
            // If that row is also in the data source list, childHandle becomes its handle. It
            // returns true whether or not such a row was found.
            childHandle = GridView.GetDataRowHandleByGroupRowHandle(groupRowHandle);

            object selectedGroupRow = GridView.GetGroupRowValue(groupRowHandle);
            if (!(selectedGroupRow is Guid))
            {
                return false;
            }
            Guid rowToMirrorID = (Guid)selectedGroupRow;

            ModelData mirrorData = DevExpressUtilities.GetGroupChildren(GridView, groupRowHandle).Cast<ModelData>().FirstOrDefault(m => m.ID == rowToMirrorID);
            if (mirrorData != null)
            {
                // The index in the unfiltered data source list is turned into a row handle, so the
                // mirror row is found even when the group handle reflects a filtered view.
                int index = ((IList)GridView.DataSource).IndexOf(mirrorData);

                if (index != -1)
                {
                    childHandle = GridView.GetRowHandle(index);
                }
            }
            return true;
        }
        /// <summary>
        /// Finds the lowest model data ids.
        /// </summary>
        /// <returns></returns>
        internal virtual List<Guid> GetSelectedEntityIds()
        {
            // Collects IDs from every selected row. A group row adds its own value when that is a
            // Guid, plus IDs from all of its children. A data row adds IDs from itself. ModelData
            // is tested before IDisplayContainedModelData, and rows of any other type add nothing.
            // Duplicates are kept: selecting a group and one of its children adds that child's IDs
            // twice.
            List<Guid> ids = new List<Guid>();

            foreach (int rowHandle in GridView.GetSelectedRows())
            {
                IEnumerable<object> rows = Enumerable.Empty<object>();
                if (GridView.IsGroupRow(rowHandle))
                {
                    rows = DevExpressUtilities.GetGroupChildren(GridView, rowHandle);
                    object selectedGroupRow = GridView.GetGroupRowValue(rowHandle);
                    if (selectedGroupRow is Guid)
                    {
                        ids.Add((Guid)selectedGroupRow);
                    }
                }
                else
                {
                    rows = new[] { GridView.GetRow(rowHandle) };
                }

                foreach (object row in rows)
                {
                    if (row is ModelData)
                    {
                        var modelData = row as ModelData;
                        ids.AddRange(modelData.GetAllEntityIDsToSelect());
                    }
                    else if (row is IDisplayContainedModelData)
                    {
                        var multiContainer = (IDisplayContainedModelData)row;
                        ids.AddRange(multiContainer.ContainedModelData().Select(md => md.ID));
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Custom Material Group Summary Drawing
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="groupRowInfo">The group row information.</param>
        private void CustomDrawMaterialGroupSummary(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args, Structure.LormeNixDevExGridGroupRowInfo groupRowInfo)
        {
            // paramterize all values that will need to be set/checked.             
            var row = GridView.GetRow(args.RowHandle) as ServiceInterfaces.BillOfMaterials.IDragDrop;
            // Returning here leaves Handled false, so the grid paints the row its default way.
            if (row == null)
                return;
            var matGroup = row.TargetMaterialGroup;
            if (matGroup == null)
                return;

            // The group text and extra icons are cleared so that only the custom name, cost and
            // price drawn below appear.
            groupRowInfo.GroupText = String.Empty;
            groupRowInfo.DrawMoreIcons = false;

            //Declared values
            var painter = args.PainterAsGridGroupRowPainter;
            int alignNum = 23;
            var align = groupRowInfo.DataBounds.X + alignNum; //need to make it seem as there is no column.

            //Padding
            int y = groupRowInfo.DataBounds.Y + 1;
            int width = groupRowInfo.Bounds.Width;
            int Height = groupRowInfo.Bounds.Height;

            // The row is split into thirds for name, cost and price. For example, with width 600
            // the name box starts at align and is 200 wide, cost starts at align+200 and price at
            // align+400 (600×2/3). Each box is 3 pixels shorter than the row.
            int third = width / 3;

            // Create Rectangels and Region.
            var textareaRectangle = new Rectangle(align, y, width / 3, Height - 3);
            Rectangle costareaRectangle;
            Rectangle priceareaRectangle;
            // When the cart hides cost and price, those two boxes are empty, so no cost or price
            // text is shown.
            if (matGroup.ShoppingCartGroup.ParentShoppingCart.ContainedCart.Props.DisplayCostAndPrice)
            {
                costareaRectangle = new Rectangle(align + third, y, third, Height - 3);
                priceareaRectangle = new Rectangle(align + (int)(width * (2f / 3f)), y, third, Height - 3);
            }
            else
            {
                costareaRectangle = new Rectangle(0, 0, 0, 0);
                priceareaRectangle = new Rectangle(0, 0, 0, 0);
            }

            // Set Color Information here.
            if (matGroup.UpdateMaterialGroupsColor(_bomTabType))
            {
                // When UpdateMaterialGroupsColor returns true, the background is filled with the
                // group's fill colour, starting after the row indent plus the view's level indent,
                // and the text uses the line colour. Otherwise no background is painted here and
                // the text is black.
                args.Appearance.BackColor = matGroup.ColorLineStyle.FillColor.Color;
                int levelIndentation = GridView.GetViewInfo().LevelIndent;
                args.Appearance.DrawBackground(args.Cache, new Rectangle(groupRowInfo.Bounds.X + groupRowInfo.Indent + levelIndentation, groupRowInfo.Bounds.Y, groupRowInfo.Bounds.Width, groupRowInfo.Bounds.Height));

                var textBrush = new System.Drawing.SolidBrush(matGroup.ColorLineStyle.LineColor.Color);
                // Add  custom text
                UpdateTextColor(args, matGroup.Name, matGroup.TotalCost, matGroup.TotalPrice, textareaRectangle, costareaRectangle, priceareaRectangle, textBrush);
                // The brush is created per paint and disposed right after the three strings are
                // drawn; the black brush in the other branch is a shared system brush and is not
                // disposed.
                textBrush.Dispose();
            }
            else
            {
                var textBrush = System.Drawing.Brushes.Black;
                // Add  custom text
                UpdateTextColor(args, matGroup.Name, matGroup.TotalCost, matGroup.TotalPrice, textareaRectangle, costareaRectangle, priceareaRectangle, textBrush);
            }

            // If the group has no children, don't draw the Plus or Minus expansion symbol,
            // and collapse the material group.
            if (matGroup.ContainedMaterials.Where(m => m.MaterialsTabTypes.HasFlag(_bomTabType)).Any())
            {
                // The expand button is drawn only when some contained material carries the current
                // tab flag.
                painter.ElementsPainter.GroupRow.DrawObject(groupRowInfo);

            }
            else if (GridView.GetRowExpanded(args.RowHandle))
            {
                // Collapsing only when the row is expanded keeps repeated paints from calling
                // CollapseGroupRow again.
                GridView.CollapseGroupRow(args.RowHandle);
            }
            // Handled is set on every path past the null checks, so a group with no matching
            // materials shows only the custom background and text.
            args.Handled = true;
        }

        /// <summary>
        /// Custom Shopping Cart Group Summary Drawing
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="groupRowInfo">The group row information.</param>
        private void CustomDrawShoppingCartGroupSummary(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args, Structure.LormeNixDevExGridGroupRowInfo groupRowInfo)
        {
            // If either check below returns early, this text stays and the grid paints it with its
            // default drawing, since Handled is left false.
            groupRowInfo.GroupText = "Shopping Cart Group";

            var row = GridView.GetRow(args.RowHandle) as ServiceInterfaces.BillOfMaterials.IDragDrop;
            if (row == null)
                return;
            var matGroup = row.TargetMaterialGroup;
            if (matGroup == null)
                return;

            // Remove group text.
            groupRowInfo.GroupText = String.Empty;
            groupRowInfo.DrawMoreIcons = false;

            var painter = args.PainterAsGridGroupRowPainter;

            int alignNum = 23;
            var align = groupRowInfo.DataBounds.X + alignNum; //need to make it seem as there is no column.

            //Declared values
            // Padding
            int y = groupRowInfo.DataBounds.Y + 1;
            int width = groupRowInfo.Bounds.Width;
            int Height = groupRowInfo.Bounds.Height;

            int third = width / 3;
            // Create Rectangels and Region.
            var textareaRectangle = new Rectangle(align, y, width / 3, Height - 3);
            Rectangle costareaRectangle;
            Rectangle priceareaRectangle;
            if (matGroup.ShoppingCartGroup.ParentShoppingCart.ContainedCart.Props.DisplayCostAndPrice)
            {
                // The cost offset Bounds.Width / 3 equals third, so the three boxes line up as in
                // the material-group painter.
                costareaRectangle = new Rectangle(align + groupRowInfo.Bounds.Width / 3, y, third, Height - 3);
                priceareaRectangle = new Rectangle(align + (int)(width * (2f / 3f)), y, third, Height - 3);
            }
            else
            {
                costareaRectangle = new Rectangle(0, 0, 0, 0);
                priceareaRectangle = new Rectangle(0, 0, 0, 0);
            }

            // Unlike material groups, the shopping-cart fill covers the full row bounds with no
            // indent offset, and the name, cost and price come from the cart group.
            if (matGroup.UpdateParentShoppingCartGroupsColors(_bomTabType))
            {
                args.Appearance.BackColor = matGroup.MyShoppingCartGroupColorLineStyle.FillColor.Color;
                args.Appearance.DrawBackground(args.Cache, groupRowInfo.Bounds);
                var textBrush = new System.Drawing.SolidBrush(matGroup.MyShoppingCartGroupColorLineStyle.LineColor.Color);
                // Add  custom text
                UpdateTextColor(args, matGroup.MyShoppingCartGroupName, matGroup.MyShoppingCartCost, matGroup.MyShoppingCartPrice, textareaRectangle, costareaRectangle, priceareaRectangle, textBrush);
                textBrush.Dispose();
            }
            else
            {
                var textBrush = System.Drawing.Brushes.Black;
                // Add  custom text
                UpdateTextColor(args, matGroup.MyShoppingCartGroupName, matGroup.MyShoppingCartCost, matGroup.MyShoppingCartPrice, textareaRectangle, costareaRectangle, priceareaRectangle, textBrush);
            }

            // The divider is added after the text and before the painter draws the row.
            AddColorDividersForExcludedCartGroup(args, matGroup, groupRowInfo);

            // Draw the text.
            painter.ElementsPainter.GroupRow.DrawObject(groupRowInfo);
            // The painter call draws the row info, whose group text was cleared above, and Handled
            // stops the grid's own drawing.
            args.Handled = true;
        }

        /// <summary>
        /// Draws the name and then cost and price with the "C2" format: currency in the current
        /// culture with two decimals. For example, 1234.5 shows as "$1,234.50" under en-US.
        /// </summary>
        private void UpdateTextColor(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args, string groupName, float cost,
            float price, Rectangle nameRect, Rectangle costRect, Rectangle priceRect, System.Drawing.Brush textBrush)
        {
            args.Appearance.DrawString(args.Cache, groupName, nameRect, textBrush);
            args.Appearance.DrawString(args.Cache, String.Format("{0:C2}", cost), costRect, textBrush);
            args.Appearance.DrawString(args.Cache, String.Format("{0:C2}", price), priceRect, textBrush);
        }

        /// <summary>
        /// Adds the color dividers for cart group that has been moved to the top of the list.
        /// </summary>
        /// <param name="args">The <see cref="Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs"/> instance containing the event data.</param>
        /// <param name="matGroup">The mat group.</param>
        /// <param name="groupRowInfo">The group row information.</param>
        private void AddColorDividersForExcludedCartGroup(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args,
            ServiceInterfaces.BillOfMaterials.DisplayMaterialGroup matGroup, LormeNix.DevEx.Structure.LormeNixDevExGridGroupRowInfo groupRowInfo)
        {
            // The divider choice depends on the excluded group's position minus this cart's sort
            // index. -1 draws a top line. 0 draws one unless the excluded position is 0. Anything
            // else draws none. For example, excluded 2 and cart 3 give -1 and a line; 3 and 3 give
            // a line; 0 and 0 give none; 5 and 2 give 3 and none.
            Rectangle dividingRectangle = new Rectangle();
            int excludedPosition = matGroup.ExcludedCartGroupPosition;
            int cartPosition = matGroup.MyShoppingCartSortIndex;
            int expected = excludedPosition - cartPosition;
            switch (expected)
            {
                case -1:
                    {
                        // The divider spans the full row width at its top edge, LINE_THICKNESS
                        // pixels high.
                        dividingRectangle = new Rectangle(groupRowInfo.Bounds.X, groupRowInfo.Bounds.Y, groupRowInfo.Bounds.Width, LINE_THICKNESS);
                        DrawColoredLine(args, dividingRectangle);
                        break;
                    }

                case 0:
                    {
                        if (excludedPosition != 0)
                        {
                            dividingRectangle = new Rectangle(groupRowInfo.Bounds.X, groupRowInfo.Bounds.Y, groupRowInfo.Bounds.Width, LINE_THICKNESS);
                            DrawColoredLine(args, dividingRectangle);
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        private void DrawColoredLine(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args, Rectangle coloredRectangle)
        {
            // A new brush is made per divider and disposed by the using block.
            using (System.Drawing.SolidBrush dividerBrush = new System.Drawing.SolidBrush(System.Drawing.Color.SteelBlue))
            {
                args.Graphics.FillRectangle(dividerBrush, coloredRectangle);
            }
        }

        /// <summary>
        /// Customs the draw group row grid summary.
        /// </summary>
        /// <param name="args">The <see cref="Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs"/> instance containing the event data.</param>
        /// <param name="groupRowInfo">The group row information.</param>
        /// <param name="childCount">The child count.</param>
        /// <param name="selectedCount">The selected count.</param>
        private void CustomDrawGroupRowGridSummary(Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs args, Structure.LormeNixDevExGridGroupRowInfo groupRowInfo, int childCount, int selectedCount)
        {
            // Clear and theme the group row
            groupRowInfo.GroupText = String.Empty;
            // Paints a SpecialGridSum group row like a data row. The background and font style
            // come from the mirror row's appearance, or the default style if it has none. A
            // separator line is drawn for each column, and each cell shows its group summary text,
            // an image, or the mirror row's value, with any find-panel text highlighted.
            groupRowInfo.DrawMoreIcons = false;
            LormeNixDevExGridGroupRowPainter painter = args.PainterAsGridGroupRowPainter;
            System.Drawing.Pen dotted = GridView.PaintAppearance.VertLine.GetForePen(args.Cache);
            System.Drawing.Pen dotted2 = GridView.PaintAppearance.FixedLine.GetBackPen(args.Cache);
            // A fixed line that is a little thicker is standard behavior for the last column...we will use it to show where it is Fixed
            dotted2.Width = 2f;
            // The culture is used only for its CompareInfo in the case-insensitive search for the
            // find text below.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(7);
            System.Drawing.StringFormat defaultStringFormat = new System.Drawing.StringFormat();
            defaultStringFormat.Alignment = System.Drawing.StringAlignment.Near;
            defaultStringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            defaultStringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            defaultStringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            LormeNixDevExGridViewInfo viewInfo = GridView.GetViewInfo();
            int indention = viewInfo.LevelIndent;
            // The min and max fallbacks make the clamping of scrolling columns a no-op when there
            // is no fixed area on that side.
            int fixedleft = viewInfo.ViewRects.FixedLeft.IsEmpty ? int.MinValue : viewInfo.ViewRects.FixedLeft.Right;
            int fixedright = viewInfo.ViewRects.FixedRight.IsEmpty ? int.MaxValue : viewInfo.ViewRects.FixedRight.Left;

            // need to get the child handle for original grid ordering
            // because the child handle don't have the current filter applied.
            // whereas the group handle is already filtered
            int childHandle;
            // The bool result is ignored; childHandle holds either the mirror row or the grid's
            // default data row for the group. md is null when that row is not ModelData, which
            // also turns off the cell gradients below.
            GetMirrorRowHandle(args.RowHandle, out childHandle);
            ModelData md = (GridView.GetRow(childHandle) as ModelData);

            // try to get the colors from the model data
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;



            // if not found get from default
            if (md != null && md.CustomRowAppearance != null)
            {
                args.Appearance.BackColor = md.CustomRowAppearance.BackgroundColor;
                args.Appearance.ForeColor = md.CustomRowAppearance.TextColor;
                fontStyle = md.CustomRowAppearance.FontStyleModifier;
            }
            else
            {
                ModelDataRowStyle _defaultStyle = LormeNixRowStyle.Default;
                args.Appearance.BackColor = _defaultStyle.BackgroundColor;
                args.Appearance.ForeColor = _defaultStyle.TextColor;
                fontStyle = _defaultStyle.FontStyleModifier;
            }

            // if selected (do it here because of custom fonts)
            if (selectedCount > 0)
            {
                // Any selected child tints the whole group row with the selected-row back colour,
                // replacing the custom background but keeping its text colour and font style.
                args.Appearance.BackColor = GridView.PaintAppearance.SelectedRow.BackColor;
            }

            // paint the background
            args.Appearance.DrawBackground(args.Cache, groupRowInfo.Bounds);

            // draw the rest of the row
            painter.ElementsPainter.GroupRow.DrawObject(groupRowInfo);

            // Columns that are null, have no column, or have empty bounds are skipped.
            foreach (LormeNixDevExGridColumnInfoArgs columnInformation in viewInfo.ColumnsInfo)
            {
                if (columnInformation == null || columnInformation.Column == null || columnInformation.Bounds.IsEmpty)
                {
                    continue;
                }
                // right is the last pixel inside the column. The first visible column is moved
                // right by the group and level indents so its content starts after the expand
                // area.
                int left = columnInformation.Bounds.X;
                int right = (left + columnInformation.Bounds.Width) - 1;
                int top = args.Bounds.Y;
                int bottom = top + args.Bounds.Height;
                if (columnInformation.Column.VisibleIndex == 0)
                {
                    left += (groupRowInfo.Indent + indention) - 1;
                }

                if (columnInformation.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.None)
                {
                    // Scrolling columns are clipped to the space between the fixed areas. For
                    // example, with the left fixed area ending at 150, a column at x=100 that is
                    // 200 wide runs from 150 to 299.
                    left = Math.Max(fixedleft, left);
                    right = Math.Min(fixedright, right);
                }
                // A column fully hidden behind a fixed area ends with left not less than right and
                // draws nothing.
                if (left < right)
                {
                    // The separator for a left-fixed or right-fixed column is drawn at the fixed
                    // boundary with the thicker pen; scrolling columns use the view's normal
                    // vertical-line pen at their own right edge.
                    int right2 = right;
                    if (columnInformation.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.Left)
                    {
                        right2 = fixedleft - 1;
                    }
                    else if (columnInformation.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.Right)
                    {
                        right2 = fixedright - 1;
                    }
                    System.Drawing.Pen pen = columnInformation.Column.Fixed == Structure.Enums.LormeNixDevExFixedStyle.None ? dotted : dotted2;
                    args.Graphics.DrawLine(pen, new System.Drawing.Point(right2, top), new System.Drawing.Point(right2, bottom));
                    System.Drawing.Rectangle viewInfoBounds = Rectangle.FromLTRB(left, top, right, bottom);

                    // Cell gradients apply only inside an SnVGroupControl whose presenter has grid
                    // colours. A cell entry must match this column's caption and the mirror row's
                    // ID; the first match fills the cell from its colour to white, and break ends
                    // the search after it.
                    SnVGroupControl gridControl = Grid.Control.Parent as SnVGroupControl;
                    if (gridControl != null && gridControl.ViewPresenter != null && gridControl.ViewPresenter.GridColors.Any() && (md != null))
                    {
                        var cellColor = gridControl.ViewPresenter.GridColors.Where(color => color is CellSnVGridColorInfo);

                        foreach (CellSnVGridColorInfo cellColorInfo in cellColor)
                        {
                            if (columnInformation.Column.Caption == cellColorInfo.ColumnName && md.ID == cellColorInfo.EntityID)
                            {
                                // Create a linear gradient brush to paint style color for row.
                                using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(viewInfoBounds, cellColorInfo.GridBackColor, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                                {
                                    // Leaving the loop with break still disposes the gradient
                                    // brush through the using block.
                                    args.Graphics.FillRectangle(lgb, viewInfoBounds);
                                    break;
                                }
                            }
                        }
                    }

                    ColumnSetting setting = (ColumnSetting)columnInformation.Column.Tag;
                    string value = GridView.GetRowFooterCellText(args.RowHandle, columnInformation.Column);
                    // get the value and handle it based on the type 
                    // obviously not all types are covered at the time of writting. 
                    object groupValue;
                    // The value comes from the first source that gives one. First is the row's
                    // footer cell text, i.e. the group summary. Next, for image columns, is the
                    // mirror row's cell value converted to an image. Last is
                    // GetGroupRowColumnValue. If an image value does not convert, the raw value is
                    // kept, and unless it is a string it draws nothing.
                    if (!string.IsNullOrEmpty(value))
                    {
                        groupValue = value;
                    }
                    else if (setting.IsImage)
                    {
                        groupValue = GridView.GetRowCellValue(childHandle, columnInformation.Column);
                        System.Drawing.Image img;
                        if (Structure.LormeNixDevExRepositoryItemPictureEdit.ConvertToImage(groupValue, out img))
                        {
                            groupValue = img;
                        }
                    }
                    else
                    {
                        groupValue = this.GetGroupRowColumnValue(childHandle, columnInformation, childCount);

                    }

                    if (groupValue is string)
                    {
                        // The text is drawn inset by 4 and 3 pixels. When the find text is blank
                        // or not found, the column font with the row's style is used. Otherwise
                        // the matched part, found case-insensitively at the given index, is drawn
                        // in black on gold.
                        string stringGroupValue = (string)groupValue;
                        System.Drawing.Rectangle stringLocation = viewInfoBounds;
                        stringLocation.Inflate(-4, -3);

                        // get the location of the filter text
                        int index = ci.CompareInfo.IndexOf(stringGroupValue, GridView.FindFilterText, System.Globalization.CompareOptions.IgnoreCase);

                        // there is no text to highlight or highlight text is not in the group value
                        if (string.IsNullOrWhiteSpace(GridView.FindFilterText) || index == -1)
                        {
                            // draw the string without highlighting text
                            System.Drawing.Font font = columnInformation.Column.AppearanceCell.GetFont();
                            font = args.Cache.GetFont(font, fontStyle);

                            columnInformation.Column.AppearanceCell.DrawString(args.Cache, stringGroupValue, stringLocation, font, args.Appearance.ForeColor, defaultStringFormat);
                        }
                        else
                        {
                            // draw the string with highlighted text
                            LormeNixDevExXPaint.DrawMultiColorString(args.Cache, stringLocation, stringGroupValue, GridView.FindFilterText, columnInformation.Column.AppearanceCell, Color.Black, Color.Gold, false, index);
                        }
                    }
                    else if (groupValue is System.Drawing.Image)
                    {
                        // The image is a square as tall as the row, centred across the column and
                        // inset by 1 and 2 pixels.
                        System.Drawing.Rectangle imageLocation = new System.Drawing.Rectangle(columnInformation.Bounds.X + columnInformation.Bounds.Width / 2 - args.Bounds.Height / 2,
                            args.Bounds.Y, args.Bounds.Height, args.Bounds.Height);
                        imageLocation.Inflate(-1, -2);
                        args.Graphics.DrawImage((System.Drawing.Image)groupValue, imageLocation);
                    }
                }
            }

            // Only the StringFormat built in this method is disposed here; the pens and fonts came
            // from the paint cache.
            defaultStringFormat.Dispose();
            // we handled painting...stop windows from doing anymore!!
            args.Handled = true;
        }

        /// <summary>
        /// Gets the group row column value.
        /// </summary>
        /// <param name="mirrorChildHandle">The mirror child handle.</param>
        /// <param name="columnInformation">The column information.</param>
        /// <param name="childCount">The child count.</param>
        /// <returns></returns>
        protected virtual string GetGroupRowColumnValue(int mirrorChildHandle, LormeNixDevExGridColumnInfoArgs columnInformation, int childCount)
        {
            // By default this returns the mirror row's display text for the column. childCount is
            // not used here and is there for overrides.
            return GridView.GetRowCellDisplayText(mirrorChildHandle, columnInformation.Column);
        }
    }
}
