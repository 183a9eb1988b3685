using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Holds active preview source data for a textbox or dataset field.
	/// </summary>
	public class ActivePreviewSource
	{
		/// <summary>
		/// Value used for the row key when there is no row.
		/// </summary>
		private const string _noRowRowKey = "NoRow";
		/// <summary>
		/// The prefix for a dataset key.
		/// </summary>
		private const string _datasetPrefix = "D";
		/// <summary>
		/// The prefix for a textbox key.
		/// </summary>
		private const string _textboxPrefix = "T";
		/// <summary>
		/// The type of replacment source: text box or dataset field.
		/// </summary>
		private enum ReplacementType
		{
			Textbox,
			Dataset
		}

		/// <summary>
		/// The name of the textbox.
		/// </summary>
		private string _textboxName;
		/// <summary>
		/// The key of the row..
		/// </summary>
		private string _rowKey;
		/// <summary>
		/// The source value.
		/// </summary>
		private object _originalValue;
		/// <summary>
		/// The type of the source value.
		/// </summary>
		private TypeCode _dataType;
		/// <summary>
		/// The name of the dataset of the textbox or field.
		/// </summary>
		private string _dataSetName;
		/// <summary>
		/// The resolved value of the dataset check for this textbox or field.
		/// </summary>
		private string _dataSetCheck;
		/// <summary>
		/// The name of the field, or null if this is a textbox.
		/// </summary>
		private string _fieldName;
		/// <summary>
		/// Whether or not to use a multiline edit control.
		/// </summary>
		private Boolean _useMultilineEdit;

		/// <summary>
		/// Gets the name of the textbox.
		/// </summary>
		public string TextboxName
		{
			get { return _textboxName; }
		}

		/// <summary>
		/// Gets the row identifier key.
		/// </summary>
		public string RowKey
		{
			get { return _rowKey; }
		}

		/// <summary>
		/// Gets the source value prior to any active preview data.
		/// </summary>
		public object OriginalValue
		{
			get { return _originalValue; }
		}

		/// <summary>
		/// Gets the name of the dataset.
		/// </summary>
		public string DataSetName
		{
			get { return _dataSetName; }
		}

		/// <summary>
		/// Gets the value of the dataset check or null if none is present for a textbox, or the report does not have a
		/// dataset check for a field.
		/// </summary>
		public string DataSetCheck
		{
			get { return _dataSetCheck; }
		}

		/// <summary>
		/// Gets the type of the source value.
		/// </summary>
		public TypeCode DataType
		{
			get { return _dataType; }
		}

		/// <summary>
		/// Gets whether or not to use a multiline edit control.
		/// </summary>
		public Boolean UseMultilineEdit
		{
			get { return _useMultilineEdit; }
		}

		/// <summary>
		/// Gets the type of the value source: textbox or dataset field.
		/// </summary>
		private ReplacementType ValueType
		{
			get
			{
				// A non-empty field name marks a dataset-field source. Create sets it only when
				// the textbox saves to the data set and has an editable field.
				if(!string.IsNullOrEmpty(_fieldName))
					return ReplacementType.Dataset;
				return ReplacementType.Textbox;
			}
		}

		/// <summary>
		/// Constructor. Stores the source data for the textbox or dataset field and row.
		/// </summary>
		/// <param name="textboxName"></param>
		/// <param name="rowKey"></param>
		/// <param name="originalValue"></param>
		/// <param name="dataSetName"></param>
		/// <param name="dataSetCheck"></param>
		/// <param name="fieldName"></param>
		/// <param name="dataType"></param>
		private ActivePreviewSource(string textboxName, string rowKey, object originalValue,
			string dataSetName, string dataSetCheck, string fieldName, TypeCode dataType, Boolean useMultilineEdit)
		{
			_textboxName = textboxName;
			_dataSetName = dataSetName;
			_rowKey = rowKey;
			_originalValue = originalValue;
			_dataSetCheck = dataSetCheck;
			_dataType = dataType;
			_fieldName = fieldName;
			_useMultilineEdit = useMultilineEdit;
		}

		/// <summary>
		/// Creates a new active preivew data source from the textbox, current row and original value.
		/// </summary>
		/// <remarks>
		/// Note that the value may not be the same as the data type of the textbox or field.
		/// </remarks>
		/// <param name="textbox">The textbox to replace.</param>
		/// <param name="rawValue">The original value of the textbox.</param>
		/// <param name="row">The current row or null.</param>
		/// <returns></returns>
		internal static ActivePreviewSource Create(Textbox textbox, object rawValue, Row row)
		{
			string fieldName = null;
			string dataSetCheck;
			Field field = textbox.Value.EditableField;
			if(textbox.SaveToDataSet && field != null)
			{
				fieldName = field.Name.Nm;
			}
			string dataSetName;
			// The dataset name comes from the row owner, else from the field's DataSetDefn, else
			// the empty string; without a row it is null. Both null and empty format the same way
			// in MakeSourceKey.
			if(row != null && row.R != null)
			{
				if(row.R.Owner != null)
					dataSetName = row.R.Owner.DataSetName;
				else if(field != null)
					dataSetName = (field.Parent.Parent as DataSetDefn).Name.Nm;
				else
					dataSetName = string.Empty;
				dataSetCheck = row.R.DataSetCheckValue;
			}
			else
			{
				dataSetName = null;
				dataSetCheck = null;
			}

			object originalValue;
			// For a field bound to a row, the original value is read from the row data by column,
			// not taken from the textbox's raw value.
			if(fieldName != null && row != null)
			{
				originalValue = row.Data[field.ColumnNumber];
			}
			else
			{
				originalValue = rawValue;
			}

			// The declared field type wins, then the raw value's runtime type. A null raw value
			// defaults to String.
			TypeCode type;
			if(fieldName != null)
			{
				type = field.Type;
			}
			else if(rawValue != null)
			{
				type = Type.GetTypeCode(rawValue.GetType());
			}
			else
			{
				type = TypeCode.String;
			}
			string rowKey = MakeRowKey(row);
			return new ActivePreviewSource(textbox.Name.Nm, rowKey, originalValue, dataSetName, dataSetCheck,
				fieldName, type, textbox.MultilineEdit);
		}

		/// <summary>
		/// Creates a row key for the row. Returns "NoRow" string for a missing row.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		internal static string MakeRowKey(Row row)
		{
			if(row == null)
				return _noRowRowKey;
			return row.RowKey;
		}

		/// <summary>
		/// Constructs a source key for the textbox or field and row.
		/// </summary>
		/// <remarks>
		/// The format of the key is [prefix][~][textbox-or-field-name][~][dataset-name][~][row-key], where
		/// [prefix] = "T" for textbox or "D" for dataset field, textbox-or-field-name = the textbox or field name,
		/// dataset-name = the dataset name, row-key = the MakeRowKey value.
		/// </remarks>
		/// <returns></returns>
		public string MakeSourceKey()
		{
			string retVal;
			// Examples: textbox "Total" in dataset "Sales", row "R5" gives "T~Total~Sales~R5";
			// field "Amount" gives "D~Amount~Sales~R5"; no row gives "T~Total~~NoRow". A name or
			// row key containing '~' yields more than four parts, so the Split methods reject it.
			if(ValueType == ReplacementType.Textbox)
				retVal = string.Format("{0}~{1}~{2}~{3}", _textboxPrefix, _textboxName, _dataSetName, _rowKey);
			else
				retVal = string.Format("{0}~{1}~{2}~{3}", _datasetPrefix, _fieldName, _dataSetName, _rowKey);
			return retVal;
		}

		/// <summary>
		/// Splits a textbox key constructed by MakeSourceKey.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="textboxName"></param>
		/// <param name="dataset"></param>
		/// <param name="rowKey"></param>
		/// <returns></returns>
		internal static bool SplitTextboxKey(string key, out string textboxName, out string dataset, out string rowKey)
		{
			string[] parts = key.Split(new char[] {'~'});
			// Exactly four parts with the matching prefix are required. On failure all outputs are
			// empty strings, not null.
			if(parts.Length == 4 && parts[0] == _textboxPrefix)
			{
				textboxName = parts[1];
				dataset = parts[2];
				rowKey = parts[3];
				return true;
			}
			else
			{
				textboxName = string.Empty;
				dataset = string.Empty;
				rowKey = string.Empty;
				return false;
			}
		}

		/// <summary>
		/// Splits a dataset key constructed by MakeSourceKey.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="field"></param>
		/// <param name="dataset"></param>
		/// <param name="rowKey"></param>
		/// <returns></returns>
		internal static bool SplitDatasetKey(string key, out string field, out string dataset, out string rowKey)
		{
			string[] parts = key.Split(new char[] {'~'});
			if(parts.Length == 4 && parts[0] == _datasetPrefix)
			{
				field = parts[1];
				dataset = parts[2];
				rowKey = parts[3];
				return true;
			}
			else
			{
				field = string.Empty;
				dataset = string.Empty;
				rowKey = string.Empty;
				return false;
			}
		}
	}
}
