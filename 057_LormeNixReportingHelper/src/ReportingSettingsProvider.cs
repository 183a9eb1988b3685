/*
 * Stores .NET application settings in an XML document kept in a per-user ReportingSettings record,
 * which it reads and writes through a ReportingSettingsManagerBC. GetPropertyValues and
 * SetPropertyValues both fetch the current record and load its XML, or build an empty
 * configuration/userSettings skeleton. They then find the element whose tag comes from the
 * settings context's group name and key. Reads take each value from a nested setting element with
 * a matching name attribute, falling back to designer or composer defaults. Writes update or add
 * those elements, reserialize the document, and insert or update the record only when the XML text
 * has changed. The static record id is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlTypes;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Foundation.UI.Controls;

using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.Helper
{
	/// <summary>
	/// Internal reporting settings provider.
	/// </summary>
	public class ReportingSettingsProvider : SettingsProvider
	{
		#region Member variables

		/// <summary>
		/// Root id of the current user's settings record, shared by all provider instances; once it
		/// is set, RetrieveReportingSettings skips the owner lookup and fetches only the latest
		/// version for this id.
		/// </summary>
		private static Guid? _reportSettingsId;

		#endregion Member variables

		#region Public properties

		/// <summary>
		/// Always reports an empty name and discards any assigned value.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				return string.Empty;
			}
			set
			{
				//just ignore attempts to set this property
			}
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Registers the provider under its runtime type name, whatever name the caller passes in.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			base.Initialize(this.GetType().Name, config);
		}

		/// <summary>
		/// Return settings for given properties for specific context.
		/// </summary>
		/// <param name="context">Settings context.</param>
		/// <param name="properties">Properties with specific settings.</param>
		/// <returns>List of all properties for certain context.</returns>
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
		{
			// Returned even when properties is null, so callers get an empty collection rather
			// than null.
			SettingsPropertyValueCollection propertyValues = new SettingsPropertyValueCollection();

			if (properties != null)
			{
				#region Properties exists

				string settingTag = RetrieveSettingTag(context);

				//obtain configuration values from database
				ReportingSettings userSettings = RetrieveReportingSettings();

				// Stays null when the user has no record, so every property goes to the defaults
				// branch.
				XmlDocument userSettingsXml = null;

				if (userSettings != null)
				{
					//check if we have user specific or default settings
					userSettingsXml = DefineXmlUserSettings(userSettings);
				}

				//get TagNode with user settings
				XmlNode userSettingsNode = null;

				if (userSettingsXml != null)
				{
					// Only the first element with this tag is used; any later duplicates are
					// ignored.
					XmlNodeList settingNodes = userSettingsXml.GetElementsByTagName(settingTag);
					if (settingNodes != null && settingNodes.Count > 0)
						userSettingsNode = settingNodes[0];
				}

				foreach (SettingsProperty property in properties)
				{
					SettingsPropertyValue value = new SettingsPropertyValue(property);
					// Marked clean so that values just loaded are not treated as changes by the
					// next save.
					value.IsDirty = false;

					string defaultValue;
					if (userSettingsNode != null)
					{
						XmlNode settingNode = null;

						// The XPath matches a setting element at any depth below the tag element
						// by its name attribute, and the first match wins; InnerText gathers the
						// text of any nested value element, so the raw stored string becomes the
						// serialized value.
						settingNode = userSettingsNode.SelectSingleNode(string.Format("descendant::setting[@name='{0}']", value.Name));

						if (settingNode != null)
						{
							//found specific node
							value.SerializedValue = settingNode.InnerText;
						}
						else if (this.TryGetDefaultValue(context, value.Name, out defaultValue))
						{
							value.SerializedValue = defaultValue;
						}
					}
					else if (this.TryGetDefaultValue(context, value.Name, out defaultValue))
					{
						// When there is neither a stored value nor a known default,
						// SerializedValue is left unset, so the framework falls back to the
						// property's declared default value.
						value.SerializedValue = defaultValue;
					}

					propertyValues.Add(value);
				}

				#endregion Properties exists
			}
			return propertyValues;
		}

		/// <summary>
		/// Save to database given settings.
		/// </summary>
		/// <param name="context">Setting context.</param>
		/// <param name="propertyValues">Properties values to be saved to database.</param>
		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propertyValues)
		{
			string settingTag = RetrieveSettingTag(context);

			//obtain configuration values from database
			ReportingSettings userSettings = RetrieveReportingSettings();
			// With no existing record this builds the empty configuration/userSettings skeleton,
			// so a first save has a parent to attach to.
			XmlDocument userSettingsXml = DefineXmlUserSettings(userSettings);

			XmlNodeList settingNodes = userSettingsXml.GetElementsByTagName(settingTag);

			//get TagNode with user settings
			XmlNode userSettingsNode = null;
			XmlNode configurationNode = null;
			// A missing tag element is created detached, and configurationNode keeps its intended
			// parent so that it can be attached only at the end.
			if (settingNodes != null && settingNodes.Count > 0)
				userSettingsNode = settingNodes[0];
			else
			{
				configurationNode = userSettingsXml.GetElementsByTagName("userSettings")[0];
				userSettingsNode = userSettingsXml.CreateElement(settingTag);
			}

			foreach (SettingsPropertyValue property in propertyValues)
			{
				XmlNode settingNode;

				try
				{
					// If the query throws, the property is handled as having no node and goes to
					// the add branch below.
					settingNode = userSettingsNode.SelectSingleNode(string.Format("descendant::setting[@name='{0}']", property.Name));
				}
				catch (Exception)
				{
					settingNode = null;					
				}

				if (settingNode != null)
				{
					#region Node exists so alter it

					// A null PropertyValue leaves the existing node's text unchanged.
					if (property.PropertyValue != null)
					{
						// Xml-mode values are reserialized from the live object with no
						// indentation, newlines or declaration, so the stored text stays on one
						// line.
						if (property.Property.SerializeAs == SettingsSerializeAs.Xml)
						{
							try
							{
								// convert type to XML to save

								object setting = property.PropertyValue;
								XmlSerializer serializer = new XmlSerializer(setting.GetType());

								StringBuilder settingValueBuilder = new StringBuilder();
								XmlWriterSettings settings = new XmlWriterSettings();
								settings.Indent = false;
								settings.NewLineChars = string.Empty;
								//Omit the xml declaration so XmlWriter doesn't output it into the string
								settings.OmitXmlDeclaration = true;
								using (XmlWriter writer = XmlWriter.Create(settingValueBuilder, settings))
								{
									serializer.Serialize(writer, setting);
									// Setting InnerText replaces every child of the setting
									// element, including a value element, with one text node;
									// reads use InnerText, so they still get the same text back.
									settingNode.InnerText = settingValueBuilder.ToString();
								}

								continue;
							}
							catch
							{
								// If XmlSerializer fails, the framework's serialized string is
								// stored instead, with this exact UTF-16 declaration removed if
								// present.
								settingNode.InnerText = property.SerializedValue.ToString().Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", @"");
								continue;
							}
						}

						settingNode.InnerText = property.SerializedValue.ToString();
					}

					#endregion Node exists so alter it
				}
				else if (property.SerializedValue != null)
				{
					#region Setting node doesn't exist

					string serialisedValue = null;

					//create node
					settingNode = userSettingsXml.CreateElement("setting");
					XmlAttribute attribute = userSettingsXml.CreateAttribute("serializeAs");
					// The serializeAs attribute records the mode; for Xml mode the UTF-16
					// declaration text is removed before storing.
					if (property.Property.SerializeAs == SettingsSerializeAs.String)
					{
						attribute.Value = "String";						
						serialisedValue = property.SerializedValue.ToString();						
					}
					else
					{
						attribute.Value = "Xml";
						serialisedValue = property.SerializedValue.ToString().Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", @"");
					}

					// A blank serialized value adds no element, so on the next read that property
					// resolves through the defaults path.
					if (!string.IsNullOrWhiteSpace(serialisedValue))
					{

						XmlAttribute attribute2 = userSettingsXml.CreateAttribute("name");
						attribute2.Value = property.Name;
						settingNode.Attributes.Append(attribute2);

						settingNode.Attributes.Append(attribute);

						XmlElement element = userSettingsXml.CreateElement("value");

						element.InnerText = serialisedValue;

						settingNode.AppendChild(element);

						//don't forget to add this node of settings to the top node
						userSettingsNode.AppendChild(settingNode);
					}


					#endregion Setting node doesn't exist
				}
			}

			// A newly created tag element is attached only if at least one setting was added, so
			// an unused group leaves no empty element.
			if (configurationNode != null && userSettingsNode.HasChildNodes)
			{
				configurationNode.AppendChild(userSettingsNode);
			}

			StringBuilder settingsBuilder = new StringBuilder();
			// An XmlWriter over a StringBuilder writes an XML declaration naming utf-16 at the top
			// of the saved document.
			using (XmlWriter writer = XmlWriter.Create(settingsBuilder))
			{
				userSettingsXml.Save(writer);
			}

			// save to database

			var managerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

			List<BrokenRule> brokenRules = null;
			// First save for this user: the new id goes into the static field before the insert,
			// so later reads go straight to GetLatest for it.
			if (userSettings == null)
			{
				_reportSettingsId = Guid.NewGuid();

				userSettings = new ReportingSettings(_reportSettingsId.Value, true, ReportingSettingsOwnerType.User, LoggedInUserHelper.UserId, SettingsTargetType.UserConfiguration, ReportingSettingsManagerBC.UserSettingsId, settingsBuilder.ToString(), null, new SqlBinary(new byte[8]));
				brokenRules = managerBC.Insert(userSettings);
			}
			else
			{
				var xmlString = settingsBuilder.ToString();

				// The ordinal comparison with the stored XML skips the update when nothing
				// changed, for example when every value saved matched what was already stored.
				if (string.CompareOrdinal(xmlString, userSettings.SettingsXml) != 0)
				{
					// The fetched record is cloned, and the clone carries the new XML into Update.
					userSettings = userSettings.Clone() as ReportingSettings;
					userSettings.SettingsXml = xmlString;
					brokenRules = managerBC.Update(userSettings);
				}
				else
				{
					brokenRules = null;
				}
			}

			// Validation failures from Insert or Update are shown to the user in an error box
			// instead of being thrown.
			if (brokenRules != null && brokenRules.Count > 0)
			{
				MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("ReportingSettings_Error_SavingSettings"), brokenRules);
			}
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// A null context gives "userSettings"; group "X" with key "K" gives "X.K"; with a blank
		/// key it gives just "X".
		/// </summary>
		private string RetrieveSettingTag(SettingsContext context)
		{
			string settingTag = null;
			if (context != null)
			{
				string settingKey = context["SettingsKey"].ToString();
				if (string.IsNullOrWhiteSpace(settingKey))
				{
					settingTag = context["GroupName"].ToString();
				}
				else
				{
					settingTag = context["GroupName"]?.ToString() + "." + settingKey;
				}

			}
			else
			{
				settingTag = "userSettings";
			}
			return settingTag;
		}

		/// <summary>
		/// Parses the stored text as it is, so text that is not well-formed makes LoadXml throw.
		/// </summary>
		private XmlDocument DefineXmlUserSettings(ReportingSettings userSettings)
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (userSettings != null)
			{
				xmlDoc.LoadXml(userSettings.SettingsXml);
			}
			else
			{
				//create a new XML Document
				XmlNode configurationNode = xmlDoc.CreateElement("configuration");
				XmlNode settingsTopNode = xmlDoc.CreateElement("userSettings");
				configurationNode.AppendChild(settingsTopNode);
				xmlDoc.AppendChild(configurationNode);
			}

			return xmlDoc;
		}

		/// <summary>
		/// Looks up by the fixed user-settings target id and the logged-in user id, then fetches
		/// the latest version of the known root id; both steps can run in one call, and the result
		/// is null when the user has no record.
		/// </summary>
		private ReportingSettings RetrieveReportingSettings()
		{
			ReportingSettings reportSettings = null;

			var managerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

			// Get settings for the user.
			if (!_reportSettingsId.HasValue)
			{
				reportSettings = managerBC.GetByTargetAndOwnerIds(ReportingSettingsManagerBC.UserSettingsId, LoggedInUserHelper.UserId);

				if (reportSettings != null)
				{
					_reportSettingsId = reportSettings.Id;
				}
			}

			// Alternatively, we may have the root id, so get the latest version.
			if (_reportSettingsId.HasValue)
			{
				reportSettings = managerBC.GetLatest(_reportSettingsId.Value);
			}

			return reportSettings;
		}

		/// <summary>
		/// Only the designer and composer groups, matched by full type name against GroupName, have
		/// default lookups; every other group gets false with a null default.
		/// </summary>
		private bool TryGetDefaultValue(SettingsContext context, string propertyName, out string defaultValue)
		{
			string groupName = context["GroupName"] as string;
			if (!string.IsNullOrEmpty(groupName))
			{
				if (groupName == typeof(ReportDesignerSettings).ToString())
				{
					return DesignerDefaultsSettings.Instance.TryGetDefaultValue(propertyName, out defaultValue);
				}

				if (groupName == typeof(ReportComposerSettings).ToString())
				{
					return ComposerDefaultsSettings.Instance.TryGetDefaultValue(propertyName, out defaultValue);
				}
			}

			defaultValue = null;
			return false;
		}

		#endregion Private methods
	}
}
