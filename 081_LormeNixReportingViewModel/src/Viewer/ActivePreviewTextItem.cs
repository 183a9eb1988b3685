/*
 * Represents one editable text field on an active preview page, backed either by a report
 * parameter value or by a preview data source. Each constructor reads the field's style into
 * cached font, size, line height, alignment and brush, then sets the starting value, the
 * multi-line flag and the list of selectable values. Setting Value raises PropertyChanged and
 * ValueChanged and marks the item Changed, while ResetCommand runs ResetItem to restore the
 * starting value. HasError, HasChanged and BeenReset feed TextState, so a bound view can show the
 * normal, changed or error look.
 */
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Enumerations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ParameterValue = LormeNix.Reporting.BusinessEntities.OutputContext.ParameterValue;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class ActivePreviewTextItem : ActivePreviewCanvasItem
	{
		//capture styleproperties during initialization so we don't have to go to rpl every time we want to display
		private Typeface _font;
		private double _fontSize;
		private double _lineHeight;
		private Brush _textBrush;
		private TextAlignment _alignment;
		private bool _isMultiLine;

		//info needed to access the underlying report t save pdf.
		private ReportParameter _parameterDefinition;
		private ParameterValue _parameterValue;

		//value and state
		private object _value;
		private bool _hasChanged;
		private bool _hasError;
		private bool _beenReset;
		internal event ValueChangedHandler ValueChanged;
		private ActivePreviewSource _previewSource;
		private ActivePreviewTextState _textState;
		private IList<NamedSelectFromValue> _validValues;

		/// <summary>
		/// isReset is false when the Value setter raises the event and true when ResetItem raises
		/// it.
		/// </summary>
		internal delegate void ValueChangedHandler(ActivePreviewTextItem textItem, bool isReset);

		public ReportParameter Parameter
		{
			get { return _parameterDefinition; }
		}

		public bool IsParameter
		{
			get { return _parameterDefinition != null; }
		}

		public ActivePreviewSource PreviewSource
		{
			get { return _previewSource; }
		}

		/// <summary>
		/// An item built from a parameter reports the parameter's data type; an item built from a
		/// preview source has no parameter definition, so it reports the source's type.
		/// </summary>
		public TypeCode TypeCode
		{
			get
			{
				if (_parameterDefinition == null)
				{
					return _previewSource.DataType;
				}
				else
				{
					return _parameterDefinition.DataTypeCode;
				}
			}
		}
		public object Value
		{
			get { return _value; }
			set
			{
				// Only a differing value notifies. After the notifications, HasChanged becomes
				// true, which also clears BeenReset, and TextState moves to Changed.
				if (_value != value)
				{
					_value = value;
					OnPropertyChanged("Value");

					if (ValueChanged != null)
					{
						ValueChanged(this, false);
					}
					HasChanged = true;
                    TextState = ActivePreviewTextState.Changed;
                }
			}

		}
		public bool HasError
		{
			get { return _hasError; }
			set
			{
				if (_hasError != value)
				{
					_hasError = value;
					OnPropertyChanged("HasError");
					// Clearing the error puts back the changed or normal state.
					this.TextState = value ? ActivePreviewTextState.Error
						: (HasChanged ? ActivePreviewTextState.Changed : ActivePreviewTextState.Normal);
				}
			}
		}

		public bool HasChanged
		{
			get { return _hasChanged; }
			set
			{
				if (_hasChanged != value)
				{
					_hasChanged = value;
					OnPropertyChanged("HasChanged");
					// Marking the item changed clears BeenReset, so the reset marker lasts only
					// until the next edit.
					if (_hasChanged)
					{
						_beenReset = false;
					}
				}
			}
		}

		public bool BeenReset
		{
			get { return _beenReset; }
			set
			{
				if (_beenReset != value)
				{
					_beenReset = value;
					OnPropertyChanged("BeenReset");
				}
			}
		}

		public ActivePreviewTextState TextState
		{
			get { return _textState; }
			set
			{
				if (_textState != value)
				{
					_textState = value;
					OnPropertyChanged("TextState");
				}
			}
		}

		public IList<NamedSelectFromValue> ValidValues
		{
			get { return _validValues; }
		}
		public ICommand ResetCommand
		{
			get;
			private set;
		}
		public FontFamily FontFamily
		{
			get { return _font.FontFamily; }
		}

		public FontWeight FontWeight
		{
			get { return _font.Weight; }
		}

		public FontStyle FontStyle
		{
			get { return _font.Style; }
		}
		public double FontSize
		{
			get { return _fontSize; }
		}

		public double LineHeight
		{
			get { return _lineHeight; }
		}

		public Brush TextBrush
		{
			get { return _textBrush; }
		}

		public TextAlignment Alignment
		{
			get { return _alignment; }
		}

		public bool IsMultiLine
		{
			get { return _isMultiLine; }
		}

		/// <summary>
		/// Always false for source-backed items, because they have no parameter definition.
		/// </summary>
		public bool IsNullable
		{
			get { return _parameterDefinition != null && _parameterDefinition.Nullable; }
		}

		/// <summary>
		/// The invariant culture keeps the text independent of the user's regional settings, and
		/// TypeCode picks the conversion.
		/// </summary>
		internal string ValueAsString()
		{
			return ParameterValue.ConvertValueToString(Value, this.TypeCode, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The page text's source item must be a Textbox whose value expression is a
		/// FunctionReportParameter; otherwise the casts below throw InvalidCastException.
		/// </summary>
		public ActivePreviewTextItem(PageText textItem, ActivePreviewPage parent, ParameterValue paramValue)
			: base(textItem, parent)
		{
			if (paramValue == null)
			{
				throw new ArgumentNullException("paramValue", "Unexpected data passed to ActivePreviewTextItem");
			}
			InitializeStyleProperties(textItem);

			_parameterValue = paramValue;

			//get info needed to call RPL and override value
			FunctionReportParameter frp = (FunctionReportParameter)((Textbox)textItem.SourceItem).Value.Expr;
			_parameterDefinition = frp.Parameter;

			//convert to correct type
			_value = ParameterValue.ConvertStringToValueType(paramValue.Value, _parameterDefinition.DataTypeCode, true);

			_textState = ActivePreviewTextState.Normal;

			// Multi-line editing applies only to string parameters that are flagged multi-line;
			// other types always get a single line.
			if (_parameterDefinition.IsMultiLine && _parameterDefinition.DataTypeCode == TypeCode.String)
			{
				_isMultiLine = true;
			}
			else
			{
				_isMultiLine = false;
			}
			if (textItem.ActivePreviewValues!=null)
			{
				// For DateTime parameters, each selectable value is converted to a DateTime. An
				// entry that fails conversion is kept unchanged, so the list can hold mixed types.
				if (_parameterDefinition.DataTypeCode == TypeCode.DateTime)
				{ 
					List<NamedSelectFromValue> updatedValues = new List<NamedSelectFromValue>();
					object newValue = null;
					foreach (var v in textItem.ActivePreviewValues)
					{
						//SelectFrom values for DateTime parameters are specified earlier and around April-May
						//2018.  The value must be available as a DateTime.  UTC consideration is dodged
						//by assuming that all formats which include time (as well as some of those which don't) are using
						//the InvariantCulture to process as UTC.
						//This means that we don't have any timezone shifting to process here
						if (ValuePersistenceHelper.TryObjectToExpectedType(v.Value, TypeCode.DateTime, out newValue))
						{
							updatedValues.Add(new NamedSelectFromValue(v.Name, newValue));
						}
						else
						{
							updatedValues.Add(v);
						}
					}
					_validValues = updatedValues.ToArray();
				}
				else
				{
					_validValues = textItem.ActivePreviewValues.ToArray();
				}
			}
			else
			{
				// An empty array rather than null means ValidValues can always be enumerated.
				_validValues = new NamedSelectFromValue[0];
			}
			ResetCommand = new DelegateCommand(ResetItem);
		}

		/// <summary>
		/// textDataStore is used without a null check, so callers must pass one.
		/// </summary>
		public ActivePreviewTextItem(PageText textItem, ActivePreviewPage parent, ActivePreviewSource previewSource, ActivePreviewDataStore textDataStore)
			: base(textItem, parent)
		{
			if (previewSource == null)
			{
				throw new ArgumentNullException("previewSource", "Unexpected data passed to ActivePreviewTextItem");
			}

			InitializeStyleProperties(textItem);

			_previewSource = previewSource;

			if (previewSource.UseMultilineEdit && previewSource.DataType == TypeCode.String)
			{
				_isMultiLine = true;
			}
			else
			{
				_isMultiLine=false;
			}
			// A value already stored for this source starts the item in the Changed state,
			// although HasChanged stays false. Without a stored value, the source's original value
			// is used and the state is Normal.
			if (textDataStore.TryGetValue(previewSource,out _value))
			{
				_textState = ActivePreviewTextState.Changed;
			}
			else
			{
				_value = previewSource.OriginalValue;
				_textState = ActivePreviewTextState.Normal;
			}

			//if we're using date time strip time since user can't edit
			if (_value is DateTime)
			{
				// Only the date part is kept; for example, a value at 14:30 becomes midnight of
				// the same day.
				_value = ((DateTime)_value).Date;
			}
			// Unlike the parameter constructor, selectable values are copied here without any
			// DateTime conversion.
			if (textItem.ActivePreviewValues != null)
			{
				_validValues = textItem.ActivePreviewValues.ToArray();
			}
			else
			{
				_validValues = new NamedSelectFromValue[0];
			}
			ResetCommand = new DelegateCommand(ResetItem);
		}

		/// <summary>
		/// Source items are keyed by report id plus source key, so the same source in two reports
		/// gives two keys. Parameter items use the Id, or the Name when Id is null, with no report
		/// id. The result is null when the item has neither.
		/// </summary>
		internal string BuildDuplicateTextItemKey()
		{
			if (PreviewSource != null)
			{
				return this.ParentPage.ReportId.ToString() + this.PreviewSource.MakeSourceKey();
			}
			else if (Parameter != null)
			{
				if (Parameter.Id != null)
				{
					return Parameter.Id.ToString();
				}
				else
				{
					return Parameter.Name.ToString();
				}
			}
			else
			{
				return null;
			}
		}

		private void InitializeStyleProperties(PageText textItem)
		{
			StyleInfo styleInfo = textItem.SI;
			ConvertFlowDirection(styleInfo.Direction);
			_font = LormeNix.Reporting.ReportEngine.Core.WpfHelper.TypefaceFromStyleInfo(styleInfo);
			_fontSize = LormeNix.Reporting.ReportEngine.Core.WpfHelper.WpfEmSizeFromStyleInfo(styleInfo);
			_lineHeight = LormeNix.Reporting.ReportEngine.Core.WpfHelper.WpfLineHeightFromStyleInfo(styleInfo);
			_alignment = ConvertTextAlignment(styleInfo.TextAlign);
			// Alpha is fixed at 255, so the style color is always drawn opaque.
			_textBrush = LormeNix.Reporting.SystemHelper.WpfHelper.GetCachedBrush(styleInfo.Color.R, styleInfo.Color.G, styleInfo.Color.B, 255);
		}

		/// <summary>
		/// _value is written directly, which bypasses the Value setter and its change marking.
		/// ValueChanged is therefore raised only for source items, with isReset true, and the Value
		/// notification is raised by hand below. HasError is left as it is.
		/// </summary>
		private void ResetItem(object parameter)
		{
			//restore original parameter value
			if (IsParameter)
			{
				//convert to correct type
				_value = ParameterValue.ConvertStringToValueType(_parameterValue.Value, _parameterDefinition.DataTypeCode, true);
			}
			else
			{
				// The same date-only rule as the source constructor applies, so a reset value
				// matches the starting value.
				_value = _previewSource.OriginalValue;
				if (_value is DateTime)
				{
					_value = ((DateTime)_value).Date;
				}

				if (ValueChanged != null)
				{
					ValueChanged(this, true);
				}
			}
			OnPropertyChanged("Value");
			HasChanged = false;
			TextState = ActivePreviewTextState.Normal;
			BeenReset = true;
		}

		/// <summary>
		/// In tb_rl writing mode the text runs vertically, so the item's height becomes the line
		/// length and its width becomes the field height. MaxTextWidth is set to that line length.
		/// </summary>
		private static Size SizeTextField(FormattedText textField, PageText pageItem)
		{
			double maxWidth, fieldHeight;
			var writingMode = pageItem.SI.WritingMode;
			if (writingMode == WritingModeEnum.tb_rl)
			{
				maxWidth = PageDrawing.WPFPixelsY(pageItem.H);
				fieldHeight = PageDrawing.WPFPixelsX(pageItem.W);
			}
			else
			{
				maxWidth = PageDrawing.WPFPixelsX(pageItem.W);
				fieldHeight = PageDrawing.WPFPixelsY(pageItem.H);
			}

			//not sure if we really need to set this if wrapping is off
			textField.MaxTextWidth = maxWidth;
			//Deeper issues: text trimming, including "...", is not implemented correctly.
			//maybe because we're determining the size ourselves instead of rendering
			//for now just set the value to none and wrap normally (so far only seen with multiline textbox).
			textField.Trimming = TextTrimming.None;
			return new Size(maxWidth, fieldHeight);
		}

		private static FlowDirection ConvertFlowDirection(DirectionEnum rdlDirection)
		{
			return rdlDirection == DirectionEnum.LTR ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
		}
		/// <summary>
		/// Any alignment other than Center or Right, including unknown values, falls through the
		/// default label to Left.
		/// </summary>
		private static TextAlignment ConvertTextAlignment(TextAlignEnum rdlAlignment)
		{
			TextAlignment wpfAlignment;

			switch (rdlAlignment)
			{
				default:
				case TextAlignEnum.Left: wpfAlignment = TextAlignment.Left; break;
				case TextAlignEnum.Center: wpfAlignment = TextAlignment.Center; break;
				case TextAlignEnum.Right: wpfAlignment = TextAlignment.Right; break;
			}
			return wpfAlignment;
		}
	}
}
