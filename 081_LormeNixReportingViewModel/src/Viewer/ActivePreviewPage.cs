using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Scheme;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.ViewModel.Viewer;
using System.Windows;
using ParameterValue = LormeNix.Reporting.BusinessEntities.OutputContext.ParameterValue;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Represents an Active Preview Page and it's interactive items.
    /// </summary>
    public class ActivePreviewPage : BaseObservable
    {
        /// <summary>
        /// The output report for this preview page.
        /// </summary>
        private OutputReport _outputReport;

        /// <summary>
        /// The outputscheme for this preview page.
        /// </summary>
        private OutputScheme _outputScheme;

        /// <summary>
        /// The actual page object that is represented by this object.
        /// </summary>
        private Page _page;

        /// <summary>
        /// The list of preview items for the page.
        /// </summary>
        private ObservableCollection<ActivePreviewCanvasItem> _editableItems;

        /// <summary>
        /// The use editable text items list.
        /// </summary>
        private List<PageItem> _editableTextItems;

        /// <summary>
        /// The system editable image items list.
        /// </summary>
        private List<PageItem> _editableImageItems;

        /// <summary>
        /// The design mode data items list.
        /// </summary>
        private List<PageItem> _designDataItems;

        /// <summary>
        /// The active preview view model.
        /// </summary>
        private ActivePreviewViewModel _viewModel;

        /// <summary>
        /// The interactive image ui shown on this page.
        /// </summary>
        private FrameworkElement _interactiveImageUi;

        /// <summary>
        /// Initializes a new instance of the ActivePreviewPage class.
        /// </summary>
        /// <param name="scheme">The output scheme the page.</param>
        /// <param name="report">The ReportDesign for the page.</param>
        /// <param name="page">The source page object itself, for this page.</param>
        /// <param name="viewModel">The active preview view model evaluating this page.</param>
        public ActivePreviewPage(OutputScheme scheme, OutputReport report, Page page, ActivePreviewViewModel viewModel)
        {
            _viewModel = viewModel;
            _editableItems = new ObservableCollection<ActivePreviewCanvasItem>();
            _editableTextItems = new List<PageItem>();
            _editableImageItems = new List<PageItem>();
            _designDataItems = new List<PageItem>();
            _outputScheme = scheme;
            _outputReport = report;
            _page = page;

            // A FakePage gets no classified items, so all three lists stay empty and the page
            // reports no editable text, images or item data.
            if (_page != null && !(_page is FakePage))
            {
                foreach (PageItem item in page)
                {
                    // A text item and an image item are mutually exclusive here, but in designer
                    // preview every item is also added to the design list regardless of its kind.
                    if (IsEditableTextField(item))
                    {
                        _editableTextItems.Add(item);
                    }
                    else if (IsEditableImageItem(item))
                    {
                        _editableImageItems.Add(item);
                    }

                    if (viewModel.PreviewingDesignerReport)
                    {
                        _designDataItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the editable items for this page.
        /// </summary>
        public ObservableCollection<ActivePreviewCanvasItem> EditableItems
        {
            get
            {
                return _editableItems;
            }
        }

        /// <summary>
        /// Gets the view model controlling this page.
        /// </summary>
        public ActivePreviewViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        /// <summary>
        /// Gets the unique id of the report this page is from.
        /// </summary>
        public Guid ReportId
        {
            get
            {
                return _outputReport.ReportDefinitionId;
            }
        }

        /// <summary>
        /// Gets or sets the interactive image framework element to be shown on this report.
        /// </summary>
        public FrameworkElement InteractiveImageUi
        {
            get
            {
                return _interactiveImageUi;
            }

            set
            {
                if (_interactiveImageUi != value)
                {
                    _interactiveImageUi = value;
                    OnPropertyChanged("InteractiveImageUi");
                }
            }
        }

        /// <summary>
        /// Try to resolve the intended scope of this page.
        /// </summary>
        /// <param name="useSessionScope">A value indicating whether session scope should be used.</param>
        /// <returns>The report scope.</returns>
        public bool TryResolveScope(out bool useSessionScope)
        {
            useSessionScope = false;
            // The first item whose owner report can be found decides the scope for the whole page;
            // later items are not consulted. If none resolves, the result is false and
            // useSessionScope stays false.
            foreach (object s in _page)
            {
                if (TryResolveScope((PageItem)s, out useSessionScope))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets information on what types of editable items exist in report.
        /// </summary>
        /// <param name="canEditText">A value indicating whether text items exist.</param>
        /// <param name="canEditImages">A value indicating whether image items exist.</param>
        /// <param name="canShowItemData">A value indicating whether item data can be shown, for the design api report.</param>
        internal void GetEditableItemTypes(ref bool canEditText, ref bool canEditImages, ref bool canShowItemData)
        {
            // The flags are OR-ed rather than assigned so the caller can pass the same variables
            // across every page and end with the union over the report.
            canEditText = canEditText || _editableTextItems.Count > 0;
            canEditImages = canEditImages || _editableImageItems.Count > 0;
            canShowItemData = canShowItemData || _designDataItems.Count > 0;
        }

        /// <summary>
        /// Resets the user selected page text value. This will remove any text values which were changed by the user
        /// from this report's text data store, and also update/redefine the textboxes or parameters to how they were
        /// earlier in the report's definition.
        /// </summary>
        /// <param name="textDataStore">The text data store to remove the user text values from.</param>
        internal void ResetPageTextChanges(ActivePreviewDataStore textDataStore)
        {
            foreach (var item in _editableItems)
            {
                ActivePreviewTextItem textItem = item as ActivePreviewTextItem;
                // Only items whose state differs from Normal are touched, so untouched items keep
                // their data store entries.
                if (textItem != null && textItem.TextState != ActivePreviewTextState.Normal)
                {
                    if (textItem.ResetCommand.CanExecute(null))
                    {
                        textItem.ResetCommand.Execute(null);
                    }

                    // Parameter values live in the output context rather than the text data store,
                    // so only plain textboxes have an entry to remove.
                    if (!textItem.IsParameter)
                    {
                        textDataStore.RemoveValue(textItem.PreviewSource);
                    }
                }
            }
        }

        /// <summary>
        /// Validates and updates the text values for the interative text fields on this preview page.
        /// </summary>
        /// <param name="textDataStore">The data store used to hold text values.</param>
        /// <param name="validatedParameters">A hash set defining which parameter values have already been validated.</param>
        /// <returns>The list of broken validation rules.</returns>
        internal List<BrokenRule> ValidateAndUpdateTextValues(ActivePreviewDataStore textDataStore, HashSet<Guid> validatedParameters)
        {
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            if (_editableItems.Count < 1)
            {
                return brokenRuleList;
            }

            foreach (ActivePreviewCanvasItem item in _editableItems)
            {
                ActivePreviewTextItem textItem = item as ActivePreviewTextItem;
                if (textItem == null)
                {
                    continue;
                }

                // Remove entries which have been previously saved to the data store, and the user has now reset.
                if (textItem.BeenReset)
                {
                    if (!textItem.IsParameter)
                    {
                        textDataStore.RemoveValue(textItem.PreviewSource);
                    }

                    continue;
                }

                if (!textItem.HasChanged)
                {
                    continue;
                }

                // Validation changes.
                // Update the report parameter in the output context be setting it's value to the new
                // value from the item. This is what the graphic layer will check later.
                if (textItem.IsParameter)
                {
                    ReportParameter parameter = textItem.Parameter;

                    // Get the entity id of the parameter value for this page. If it doesn't exist create one.
                    ParameterValue parameterValue = OutputContextHelper.GetParameterValueFromFunctionReportParameter(this._viewModel.CurrentContext, parameter, _outputReport, _outputScheme);
                    // The value is written to the context before validation, so an invalid entry
                    // still reaches the parameter value while a broken rule is reported.
                    parameterValue.Name = parameter.Name.ToString();
                    parameterValue.Value = textItem.ValueAsString();

                    // Validate the values.
                    if (validatedParameters.Add(parameterValue.Id))
                    {
                        if (!parameter.Nullable && !parameter.AllowBlank && string.IsNullOrEmpty(parameterValue.Value))
                        {
                            // $PARAMETERPROMPT$ is required.
                            brokenRuleList.Add(new BrokenRule(parameterValue, parameter.Prompt, "ParameterValue_Is_Required"));
                            textItem.HasError = true;
                        }

                        if (parameter.DataTypeCode == TypeCode.String && !parameter.AllowBlank && parameterValue.Value != null)
                        {
                            // For a string parameter that disallows blanks, an exact empty string
                            // is turned into null when nullable, so it later passes ValidateValue
                            // through the allowNull path; whitespace-only input is reported as
                            // required instead.
                            if (parameterValue.Value == string.Empty)
                            {
                                if (parameter.Nullable)
                                {
                                    parameterValue.Value = null;
                                }
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(parameterValue.Value))
                                {
                                    // $PARAMETERPROMPT$ is required.
                                    brokenRuleList.Add(new BrokenRule(parameterValue, parameter.Prompt, "ParameterValue_Is_Required"));
                                    textItem.HasError = true;
                                }
                            }
                        }

                        // This format check also runs for values already flagged as required, so
                        // one item can add two broken rules.
                        if (!ValidateStringParameterValue(parameterValue.Value, parameter))
                        {
                            // $VALUEPROMPT$ conforms to the format required by the report. Please refer to the report designer for more information.
                            brokenRuleList.Add(new BrokenRule(parameterValue, parameter.Prompt, "System_InvalidFormat"));
                            textItem.HasError = true;
                        }
                    }
                }
                else
                {
                    // Textbox values are checked as not nullable but blank-allowed, so an empty
                    // string passes for a String type yet fails for numeric types.
                    if (!ValidateStringTextboxValue(textItem.ValueAsString(), textItem.PreviewSource))
                    {
                        textItem.HasError = true;
                        brokenRuleList.Add(new BrokenRule(null, textItem.PreviewSource.TextboxName, "System_InvalidFormat"));
                        continue;
                    }

                    object newValue;
                    if (textItem.Value is string && textItem.TypeCode != TypeCode.String)
                    {
                        // The editable text field is a string control and often the type code is a number type, e.g. integer.
                        newValue = ParameterValue.ConvertStringToValueType(textItem.Value as string, textItem.TypeCode, false);
                    }
                    else
                    {
                        newValue = textItem.Value;
                    }

                    if (newValue == null)
                    {
                        textItem.HasError = true;
                        brokenRuleList.Add(new BrokenRule(null, textItem.PreviewSource.TextboxName, "System_InvalidFormat"));
                        continue;
                    }

                    textDataStore.AddOrUpdateValue(textItem.PreviewSource, newValue);
                }
            }

            return brokenRuleList;
        }

        /// <summary>
        /// Creates the editable text fields for this preview page using the already created text data store.
        /// </summary>
        /// <param name="useSessionScope">A value indicating whether session scope should be used.</param>
        /// <param name="textDataStore">The data store to use for the editable text values.</param>
        internal void CreateEditableTextFields(bool useSessionScope, ref ActivePreviewDataStore textDataStore)
        {
            foreach (PageText pageText in _editableTextItems)
            {
                if (pageText.AllowEdit)
                {
                    // The store is created lazily by the first editable textbox and passed back by
                    // ref, so all pages of one report share a single store and none is created for
                    // a report without editable textboxes.
                    if (textDataStore == null)
                    {
                        // No report text data store exists yet. Create this reports text data store now.
                        ParameterValue textValue = ContextBC.GetTextActivePreviewParameterValue(_viewModel.CurrentContext, ReportId, true);
                        textDataStore = new ActivePreviewDataStore();
                        // The context value is fetched with the create flag set, then its stored
                        // XML is loaded as the starting state.
                        textDataStore.LoadFromXml(textValue.Value);

                        // If we are using session scope, remove any text values which were saved in a different session.
                        if (useSessionScope)
                        {
                            // With session scope, values saved under another session are discarded
                            // so each session starts from the report defaults.
                            if (!textDataStore.IsInSessionScope(_viewModel.CurrentSessionId))
                            {
                                // Effectively, removes all data items.
                                textDataStore.Clear();
                            }
                        }
                    }

                    ActivePreviewTextItem previewItem = new ActivePreviewTextItem(pageText, this, pageText.ActivePreviewSource, textDataStore);
                    this._viewModel.AddTextItemMapping(previewItem);
                    _editableItems.Add(previewItem);
                }
                else
                {
                    Textbox textbox = pageText.SourceItem as Textbox;
                    if (textbox != null)
                    {
                        FunctionReportParameter func = textbox.Value.Expr as FunctionReportParameter;
                        if (func != null)
                        {
                            // If the parameter value is null we need to just create a new parameter value, and set the type to nullable.
                            ReportParameter reportParameter = func.Parameter;
                            ParameterValue parameterValue = OutputContextHelper.GetParameterValueFromFunctionReportParameter(_viewModel.CurrentContext, reportParameter, _outputReport, _outputScheme);
                            // A missing parameter value is created only when the page text allows
                            // parameter editing; otherwise no preview item is made for it.
                            if (parameterValue == null && pageText.CanEditParameter)
                            {
                                // Get the entity id of the parameter value for this page. If it doesn't exist create one.
                                parameterValue = OutputContextHelper.CreateParameterValueForActivePreview(this._viewModel.CurrentContext, reportParameter, _outputReport, _page.Report);
                            }

                            if (parameterValue != null)
                            {
                                ActivePreviewTextItem previewItem = new ActivePreviewTextItem(pageText, this, parameterValue);
                                this._viewModel.AddTextItemMapping(previewItem);
                                _editableItems.Add(previewItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the editable image items for this preview page.
        /// </summary>
        internal void CreateEditableImageItems()
        {
            foreach (var item in this._editableImageItems)
            {
                PageImage pageImage = (PageImage)item;
                if (pageImage.IsInteractive)
                {
                    ActivePreviewImageItem newItem = new ActivePreviewImageItem(pageImage, this);
                    _editableItems.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Creates a design canvas item to represent each PageItem, based on its allocated type.
        /// </summary>
        internal void CreateDesignCanvasItems()
        {
            foreach (var item in _designDataItems)
            {
                ActivePreviewDesignItem designItem = ActivePreviewDesignItem.CreateItem(item, this);
                if (designItem != null)
                {
                    _editableItems.Add(designItem);
                }
            }
        }

        /// <summary>
        /// Validates a string type parameter for this report.
        /// </summary>
        /// <param name="parameterValue">The entered parameter value.</param>
        /// <param name="reportParameter">The report from the report object model, containing validation criteria.</param>
        /// <returns>True if the entered value was valid, false otherwise.</returns>
        private static bool ValidateStringParameterValue(string parameterValue, ReportParameter reportParameter)
        {
            return ValidateValue(parameterValue, reportParameter.DataTypeCode, reportParameter.Nullable, reportParameter.AllowBlank);
        }

        /// <summary>
        /// Validates a string type textbox value based on entered text.
        /// </summary>
        /// <param name="value">The entered text value.</param>
        /// <param name="previewSource">The original textbox source of the text.</param>
        /// <returns>True if the text value was valid, false otherwise.</returns>
        private static bool ValidateStringTextboxValue(string value, ActivePreviewSource previewSource)
        {
            return ValidateValue(value, previewSource.DataType, false, true);
        }

        /// <summary>
        /// Validate the value depending on the data type and other value flags.
        /// </summary>
        /// <param name="value"> The actual value string complied from the entered text.</param>
        /// <param name="dataType"> The data type code of the textbox this value belongs to.</param>
        /// <param name="allowNull"> A flag indicating whether the value can be null. </param>
        /// <param name="allowBlank"> A flag indicating whether the value can be empty, or blank. </param>
        /// <returns>True if the value is valid, false otherwise.</returns>
        private static bool ValidateValue(string value, TypeCode dataType, bool allowNull, bool allowBlank)
        {
            bool valid = false;
            // Numbers and dates are parsed with the current formatting culture and NumberStyles.Any, so
            // for example "1,234.5" parses as a double under an English culture; booleans and
            // chars are culture independent.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Null or empty input is accepted up front only when nulls are allowed; otherwise it
            // falls through to the type-specific parse, which rejects it for every non-String
            // type.
            if (string.IsNullOrEmpty(value) && allowNull)
            {
                valid = true;
            }
            else
            {
                switch (dataType)
                {
                    case TypeCode.Boolean:
                        bool b;
                        valid = bool.TryParse(value, out b);
                        break;
                    case TypeCode.Byte:
                        byte by;
                        valid = byte.TryParse(value, System.Globalization.NumberStyles.Any, culture, out by);
                        break;
                    case TypeCode.Char:
                        char c;
                        valid = char.TryParse(value, out c);
                        break;
                    case TypeCode.DateTime:
                        DateTime dt;
                        valid = DateTime.TryParse(value, culture, System.Globalization.DateTimeStyles.None, out dt);
                        break;
                    case TypeCode.Decimal:
                        decimal dec;
                        valid = decimal.TryParse(value, System.Globalization.NumberStyles.Any, culture, out dec);
                        break;
                    case TypeCode.Double:
                        double dbl;
                        valid = double.TryParse(value, System.Globalization.NumberStyles.Any, culture, out dbl);
                        break;
                    case TypeCode.Int16:
                        short s;
                        valid = short.TryParse(value, System.Globalization.NumberStyles.Any, culture, out s);
                        break;
                    case TypeCode.Int32:
                        int i;
                        valid = int.TryParse(value, System.Globalization.NumberStyles.Any, culture, out i);
                        break;
                    case TypeCode.Int64:
                        long l;
                        valid = long.TryParse(value, System.Globalization.NumberStyles.Any, culture, out l);
                        break;
                    case TypeCode.SByte:
                        sbyte sb;
                        valid = sbyte.TryParse(value, System.Globalization.NumberStyles.Any, culture, out sb);
                        break;
                    case TypeCode.Single:
                        float f;
                        valid = float.TryParse(value, System.Globalization.NumberStyles.Any, culture, out f);
                        break;
                    case TypeCode.String:
                        if (allowBlank)
                        {
                            // can be empty string ;
                            valid = value != null;
                        }
                        else
                        {
                            valid = !string.IsNullOrEmpty(value);
                        }

                        break;
                    case TypeCode.UInt16:
                        ushort ui;
                        valid = ushort.TryParse(value, System.Globalization.NumberStyles.Any, culture, out ui);
                        break;
                    case TypeCode.UInt32:
                        uint ui32;
                        valid = uint.TryParse(value, System.Globalization.NumberStyles.Any, culture, out ui32);
                        break;
                    case TypeCode.UInt64:
                        ulong ui64;
                        valid = ulong.TryParse(value, System.Globalization.NumberStyles.Any, culture, out ui64);
                        break;
                    // Type codes without a case, such as Object or DBNull, never validate.
                    default:
                        valid = false;
                        break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Determines whether the report page item in question is an editable text item.
        /// </summary>
        /// <param name="pageItem">The page item to analyze.</param>
        /// <returns>A value indicating whether the report page item is an editable text item.</returns>
        private static bool IsEditableTextField(PageItem pageItem)
        {
            PageText pageText = pageItem as PageText;
            Textbox textbox = pageItem.SourceItem as Textbox;
            if (pageText != null && textbox != null && textbox.Value != null)
            {
                if (pageText.AllowEdit)
                {
                    // Editable text box.
                    return true;
                }
                else
                {
                    // Check for editable parameter.
                    FunctionReportParameter funcParam = textbox.Value.Expr as FunctionReportParameter;
                    // Multi-value parameters and prompt functions are excluded, since a single
                    // text entry cannot represent them.
                    if (funcParam != null && !funcParam.Parameter.MultiValue && !(funcParam is FunctionReportParameterPrompt))
                    {
                        return pageText.CanEditParameter;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determine if a image is interactive and should be given edit capibilities in the viewer.
        /// </summary>
        /// <param name="pageItem">The page item defining the image.</param>
        /// <returns>True if the image is interactive, false otherwise.</returns>
        private static bool IsEditableImageItem(PageItem pageItem)
        {
            PageImage pageImage = pageItem as PageImage;
            return pageImage != null && pageImage.IsInteractive;
        }

        /// <summary>
        /// Try to resolve the scope of the page either diaplaying session or default system scope text.
        /// </summary>
        /// <param name="pageItem">The page item (defining text, image box) to use to resolve the report value.</param>
        /// <param name="useSessionScope">A value indicating whether the item scope is session scope.</param>
        /// <returns>Whether the scope was resolved.</returns>
        private static bool TryResolveScope(PageItem pageItem, out bool useSessionScope)
        {
            ReportDefn report;
            if (pageItem != null && pageItem.SourceItem != null &&
                ReportEngineHelper.TryGetOwnerReport(pageItem.SourceItem, out report))
            {
                // A report that discards text changes is treated as session scoped, so its edits
                // apply only within the session that made them.
                useSessionScope = report.DiscardTextActivePreviewChanges;
                return true;
            }

            useSessionScope = false;
            return false;
        }
    }
}
