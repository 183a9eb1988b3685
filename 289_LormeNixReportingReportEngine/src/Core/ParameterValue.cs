/*
 * Holds one entry of a report parameter's value list: a variant value expression and a string
 * label expression for the pick list. FinalPass prepares both. CreatePackageXml writes their
 * source text under an element named by the caller. UpdateLocalization stores the label source in
 * the owner report's localizable text dictionary, under a key built from the parameter name and
 * the entry index.
 */
using System;
using System.Xml;

using LormeNix.Reporting.ReportEngine.Expose;


namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// ParameterValue contains a value and its label for a report parameter.
    /// </summary>
    [Serializable]
	public class ParameterValue : ReportLink
	{
		Expression _value;			// The value for this parameter
		Expression _label;			// Friendly name to display in the pick list

		// Localization key to access _label\DisplayValues in ReportDefn.LocalizableTextDictionary
		[NonSerialized]
		string _labelLocalizationKey;
		/// <summary>
		/// The key field above is not serialized, so a deserialized instance has no key until
		/// UpdateLocalization runs again.
		/// </summary>
		const string _labelLocalizationKeyFormat = "Parameters!{0}.DisplayValue({1})";


		internal ParameterValue(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
			: base(reportDefinition, reportLink)
		{
			foreach (XmlNode xNode in node.ChildNodes)
			{
				if (xNode.NodeType != XmlNodeType.Element)
					continue;
				// Only Value and Label are read; any other element is skipped without being
				// logged.
				switch (xNode.Name)
				{
					case "Value":
						_value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
						break;
					case "Label":
						_label = new Expression(reportDefinition, this, xNode, ExpressionType.String);
						break;
				}
			}
		}


		internal override void FinalPass()
		{
			if (_value != null)
				_value.FinalPass();

			if (_label != null)
				_label.FinalPass();

			return;
		}

		internal void CreatePackageXml(XmlWriter writer, string containerElementName)
		{
			writer.WriteStartElement(containerElementName);

			// Each child is written only when its expression has source text, so missing parts are
			// left out and the container element may be empty.
			if (_value != null && _value.Source != null)
				writer.WriteElementString("Value", _value.Source);

			if (_label != null && _label.Source != null)
				writer.WriteElementString("Label", _label.Source);

			writer.WriteEndElement();
		}

		public Expression Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public Expression Label
		{
			get { return _label; }
			set { _label = value; }
		}

		public string LabelLocalizationKey { get { return _labelLocalizationKey; } }

		internal void UpdateLocalization(string parameterName, int index)
		{
			// With no owner report or no label, the key stays null and nothing is added. An
			// existing dictionary entry under the same key is overwritten.
			if (OwnerReport != null && _label != null )
			{
				this._labelLocalizationKey = Localization.LocalizationManager.MakeParameterOrSettingKey(_labelLocalizationKeyFormat, parameterName, index);
				OwnerReport.LocalizableTextDictionary[this._labelLocalizationKey] = _label.Source;
			}
		}
    } // end of ParameterValue
} // end of namespace
