#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using LormeNix.Reporting;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Class used for handling dynamic configurable margins.
	/// </summary>
	public class DynamicMarginsController
	{
		#region CONSTANTS

		internal const String _tagDynamicMargins = "DynamicMargins";
		private const String _tagHasDynamicLeftMargin = "HasDynamicLeftMargin";
		private const String _tagHasDynamicTopMargin = "HasDynamicTopMargin";
		private const String _tagHasDynamicRightMargin = "HasDynamicRightMargin";
		private const String _tagHasDynamicBottomMargin = "HasDynamicBottomMargin";

		private const String _leftMarginSettingName = "LeftMargin";
		private const String _topMarginSettingName = "TopMargin";
		private const String _rightMarginSettingName = "RightMargin";
		private const String _bottomMarginSettingName = "BottomMargin";

		// Used for the report's configurable settings, not the designer's.

		private const String _tagSettingDefinitions = "ReportSettingDefinitions";
		private const String _tagSettingDefinition = "ReportSettingDefinition";
		private const String _attributeSettingGroup = "Group";
		private const String _attributeSettingName = "Name";
		private const String _attributeSettingDisplayName = "DisplayName";
		private const String _attributeSettingDescription = "Description";
		private const String _attributeSettingDefaultValue = "DefaultValue";

		#endregion

		#region VARIABLES

		/// <summary>
		///  Boolean used to enable using dynamic left margins in a report.
		/// </summary>
		private bool _hasDynamicLeftMargin;

		/// <summary>
		///  Boolean used to enable using dynamic top margins in a report.
		/// </summary>
		private bool _hasDynamicTopMargin;

		/// <summary>
		///  Boolean used to enable using dynamic right margins in a report.
		/// </summary>
		private bool _hasDynamicRightMargin;

		/// <summary>
		///  Boolean used to enable using dynamic bottom margins in a report.
		/// </summary>
		private bool _hasDynamicBottomMargin;

		private HashSet<String> _settingNames;

		#endregion

		#region CONSTRUCTOR

		/// <summary>
		/// DynamicMarginsController constructor.
		/// </summary>
		public DynamicMarginsController()
		{
			_hasDynamicLeftMargin = false;
			_hasDynamicTopMargin = false;
			_hasDynamicRightMargin = false;
			_hasDynamicBottomMargin = false;
			_settingNames = BuildSettingNameSet();
		}


		/// <summary>
		/// DynamicMarginsController copy constructor.
		/// </summary>
		/// <param name="controller">DynamicMarginsController to copy into this new one.</param>
		public DynamicMarginsController(DynamicMarginsController controller)
		{
			// The copy constructor relies on UpdateMargins to rebuild _settingNames. Without that
			// step the set would be left null.
			UpdateMargins(controller);
		}



		/// <summary>
		/// Creates a new instance of the <see cref="DynamicMarginsController"/> class based on the specified XML.
		/// </summary>
		/// <param name="reader">An XML reader with the XML data.</param>
		public DynamicMarginsController(XmlReader reader)
		{
			if(!reader.IsEmptyElement)
			{
				while(reader.Read())
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						// Matching is on the qualified Name, unlike the LocalName used elsewhere,
						// so a prefixed element would not match any flag.
						switch(reader.Name)
						{
						case _tagHasDynamicLeftMargin:
							if(XmlInputHelper.TryReadBoolean(reader, out Boolean hasDynamicLeftMargin))
							{
								_hasDynamicLeftMargin = hasDynamicLeftMargin;
							}
							// continue goes straight back to reader.Read after a flag is read.
							// Only the default branch skips the element's subtree.
							continue;
						case _tagHasDynamicTopMargin:
							if(XmlInputHelper.TryReadBoolean(reader, out Boolean hasDynamicTopMargin))
							{
								_hasDynamicTopMargin = hasDynamicTopMargin;
							}
							continue;
						case _tagHasDynamicRightMargin:
							if(XmlInputHelper.TryReadBoolean(reader, out Boolean hasDynamicRightMargin))
							{
								_hasDynamicRightMargin = hasDynamicRightMargin;
							}
							continue;
						case _tagHasDynamicBottomMargin:
							if(XmlInputHelper.TryReadBoolean(reader, out Boolean hasDynamicBottomMargin))
							{
								_hasDynamicBottomMargin = hasDynamicBottomMargin;
							}
							continue;
						default:
							XmlInputHelper.SkipXmlElement(reader);
							break;
						}
					}
					else if(reader.NodeType == XmlNodeType.EndElement)
					{
						// Stops at this element's own end tag. A missing or unreadable flag stays
						// false.
						break;
					}
				}
			}
			// The setting-name set is built after all flags have been read, so it matches what was
			// loaded.
			_settingNames = BuildSettingNameSet();
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		///  Gets a Boolean as to whether the report has dynamic margins or not.
		/// </summary>
		public Boolean HasDynamicMargins
		{
			get
			{
				return (_hasDynamicLeftMargin || _hasDynamicTopMargin || _hasDynamicRightMargin || _hasDynamicBottomMargin);
			}
		}

		/// <summary>
		///  Gets or sets a Boolean to indicate whether the report has a dynamic left margin or not.
		/// </summary>
		public Boolean HasDynamicLeftMargin
		{
			get
			{
				return _hasDynamicLeftMargin;
			}
			// The flag setters rebuild _settingNames, so SettingNames and GetHashCode follow the
			// current flags.
			set
			{
				_hasDynamicLeftMargin = value;
				_settingNames = BuildSettingNameSet();
			}
		}

		/// <summary>
		///  Gets or sets a Boolean to indicate whether the report has a dynamic top margin or not.
		/// </summary>
		public Boolean HasDynamicTopMargin
		{
			get
			{
				return _hasDynamicTopMargin;
			}
			set
			{
				_hasDynamicTopMargin = value;
				_settingNames = BuildSettingNameSet();
			}
		}

		/// <summary>
		///  Gets or sets a Boolean to indicate whether the report has a dynamic right margin or not.
		/// </summary>
		public Boolean HasDynamicRightMargin
		{
			get
			{
				return _hasDynamicRightMargin;
			}
			set
			{
				_hasDynamicRightMargin = value;
				_settingNames = BuildSettingNameSet();
			}
		}

		/// <summary>
		///  Gets or sets a Boolean to indicate whether the report has a dynamic bottom margin or not.
		/// </summary>
		public Boolean HasDynamicBottomMargin
		{
			get
			{
				return _hasDynamicBottomMargin;
			}
			set
			{
				_hasDynamicBottomMargin = value;
				_settingNames = BuildSettingNameSet();
			}
		}

		/// <summary>
		/// Gets the set of configurable report setting names corresponding to the dynamic margins.
		/// </summary>
		public HashSet<String> SettingNames
		{
			get
			{
				return _settingNames;
			}
		}


		#endregion

		#region METHODS

		/// <summary>
		/// Public method so that another instance's values to update this instance.
		/// </summary>
		/// <param name="controller">DynamicMarginsController to copy into this one.</param>
		public void UpdateMargins(DynamicMarginsController controller)
		{
			HasDynamicLeftMargin = controller.HasDynamicLeftMargin;
			HasDynamicTopMargin = controller.HasDynamicTopMargin;
			HasDynamicRightMargin = controller.HasDynamicRightMargin;
			HasDynamicBottomMargin = controller.HasDynamicBottomMargin;
			_settingNames = BuildSettingNameSet();
		}

		
		/// <summary>
		/// Writes the object as XML to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to receive the generated XML.</param>
		public void ToXml(XmlWriter writer)
		{
			// When no margin is dynamic, no DynamicMargins element is written at all. The reading
			// constructor then leaves every flag false, which gives the same state back.
			if(HasDynamicMargins)
			{
				writer.WriteStartElement(_tagDynamicMargins);
				XmlHelper.Serialise(writer, _tagHasDynamicLeftMargin, _hasDynamicLeftMargin, false);
				XmlHelper.Serialise(writer, _tagHasDynamicTopMargin, _hasDynamicTopMargin, false);
				XmlHelper.Serialise(writer, _tagHasDynamicRightMargin, _hasDynamicRightMargin, false);
				XmlHelper.Serialise(writer, _tagHasDynamicBottomMargin, _hasDynamicBottomMargin, false);
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Generates and returns an XML fragment describing the definitions of report setting names corresponding to the dynamic margins.
		/// </summary>
		/// <param name="report">Report from which to extract the information.</param>
		/// <returns>The XML.</returns>
		public static String WriteSettingDefinitions(ComposedReport report)
		{
			// The report must have a non-null DynamicMargins. The margins' current sizes become
			// each setting's default value.
			DynamicMarginsController controller = report.DynamicMargins;
			StringBuilder builder = new StringBuilder();
			using(XmlWriter writer = XmlWriter.Create(builder))
			{
				writer.WriteStartElement(_tagSettingDefinitions);
				if(controller.HasDynamicLeftMargin)
				{
					WriteSettingDefinition(writer, _leftMarginSettingName, report.LeftPageMargin);
				}

				if(controller.HasDynamicTopMargin)
				{
					WriteSettingDefinition(writer, _topMarginSettingName, report.TopPageMargin);
				}

				if(controller.HasDynamicRightMargin)
				{
					WriteSettingDefinition(writer, _rightMarginSettingName, report.RightPageMargin);
				}

				if(controller.HasDynamicBottomMargin)
				{
					WriteSettingDefinition(writer, _bottomMarginSettingName, report.BottomPageMargin);
				}
				writer.WriteEndElement();
			}

			// Yields an empty ReportSettingDefinitions element when no margin is dynamic.
			return builder.ToString();
		}


		/// <summary>
		/// Concatenates all dynamic margin names into a string.
		/// </summary>
		/// <returns>Returns concatenated string of all dynamic margin names.</returns>
		public override string ToString()
		{
			if(HasDynamicMargins)
			{
				List<string> margins = new List<string>();
				if(_hasDynamicLeftMargin)
				{
					margins.Add(ReportingResourceHelper.GetResourceString("DynamicMarginsController_LeftName"));
				}
				if(_hasDynamicTopMargin)
				{
					margins.Add(ReportingResourceHelper.GetResourceString("DynamicMarginsController_TopName"));
				}
				if(_hasDynamicRightMargin)
				{
					margins.Add(ReportingResourceHelper.GetResourceString("DynamicMarginsController_RightName"));
				}
				if(_hasDynamicBottomMargin)
				{
					margins.Add(ReportingResourceHelper.GetResourceString("DynamicMarginsController_BottomName"));
				}
				// For example, with the left and bottom flags set the result is the two localized
				// names joined by ", ".
				return String.Join(", ", margins);
			}
			return ReportingResourceHelper.GetResourceString("DynamicMarginsController_NoneName");
		}

		/// <summary>
		/// Overriden so that HasDynamicLeftMargin, HasDynamicTopMargin, HasDynamicRightMargin, 
		/// and HasDynamicBottomMargin are used for equality comparison. No other properties are used.
		/// </summary>
		/// <param name="obj">Object reference.</param>
		/// <returns>True if HasDynamicLeftMargin, HasDynamicTopMargin, HasDynamicRightMargin, 
		/// and HasDynamicBottomMargin are equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			DynamicMarginsController dmc = obj as DynamicMarginsController;
			return (dmc != null && (_hasDynamicLeftMargin == dmc.HasDynamicLeftMargin && 
				_hasDynamicTopMargin == dmc.HasDynamicTopMargin && 
				_hasDynamicRightMargin == dmc.HasDynamicRightMargin && 
				_hasDynamicBottomMargin == dmc.HasDynamicBottomMargin));	
		}

		/// <summary>
		/// Overriden so that the setting names of the dynamic margins are the only members used for hash generation.
		/// No other properties are used.
		/// </summary>
		/// <returns>Returns hash based on the setting names of the dynamic margins.</returns>
		public override int GetHashCode()
		{
			// XOR of the set members depends only on which names are present, not their order. It
			// matches Equals only while _settingNames reflects the current flags.
			int hashCode = 0;
			foreach(String name in _settingNames)
			{
				hashCode ^= name.GetHashCode();
			}
			return hashCode;
		}

		private HashSet<String> BuildSettingNameSet()
		{
			HashSet<String> names = new HashSet<string>();
			if(HasDynamicMargins)
			{
				if(_hasDynamicLeftMargin)
				{
					names.Add(_leftMarginSettingName);
				}

				if(_hasDynamicTopMargin)
				{
					names.Add(_topMarginSettingName);
				}

				if(_hasDynamicRightMargin)
				{
					names.Add(_rightMarginSettingName);
				}

				if(_hasDynamicBottomMargin)
				{
					names.Add(_bottomMarginSettingName);
				}
			}

			return names;
		}

		private static void WriteSettingDefinition(XmlWriter writer, String settingName, ComposerSize marginSize)
		{
			// The resource keys are derived from the setting name. For example, "LeftMargin" gives
			// "DynamicMarginsController_SettingDisplayName_LeftMargin", so every setting name
			// needs its matching resources.
			String displayNameId = String.Format("DynamicMarginsController_SettingDisplayName_{0}", settingName);
			String descriptionId = String.Format("DynamicMarginsController_SettingDescription_{0}", settingName);

			writer.WriteStartElement(_tagSettingDefinition);
			writer.WriteAttributeString(_attributeSettingGroup, ReportingResourceHelper.GetResourceString("DynamicMarginsController_SettingGroupName"));
			writer.WriteAttributeString(_attributeSettingName, settingName);
			writer.WriteAttributeString(_attributeSettingDisplayName, ReportingResourceHelper.GetResourceString(displayNameId));
			writer.WriteAttributeString(_attributeSettingDescription, ReportingResourceHelper.GetResourceString(descriptionId));
			// NeutralSize is the culture-independent text of the margin size, so the default value
			// reads the same in any locale.
			writer.WriteAttributeString(_attributeSettingDefaultValue, marginSize.NeutralSize);
			writer.WriteEndElement();
		}

		#endregion
	}
}
