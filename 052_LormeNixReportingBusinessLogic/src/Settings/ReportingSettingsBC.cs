/*
 * Business component for ReportingSettings rows: it offers three lookups through custom-function
 * dispatch, validates inserts, updates and deletes, and edits named sections of an entity's
 * settings XML. Insert and update both refuse a second settings row for the same target and owner,
 * checked through the data access component. Updates are routed by what the settings describe:
 * three kinds of system configuration get a section-aware check, and all other settings get the
 * plain SecurityContext update check. The section-aware check first validates the other fields
 * through SecurityContext, ignoring the XML and visibility fields, then compares the decoded XML
 * against the cached stored copy. AddOrReplaceSection and GetSectionXml treat the XML as a single
 * root whose direct children are sections keyed by element name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.DataAccess.Settings;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.SystemHelper;


namespace LormeNix.Reporting.BusinessLogic.Settings
{
	/// <summary>
	/// Reaches its data access component through MyDAC, which casts the inherited DAC.
	/// </summary>
	public class ReportingSettingsBC : RootEntityBC<ReportingSettings>
	{
		// Custom Functions

		public enum CustomFunction
		{
			GetByTargetAndOwnerIds,
			GetByTargetAndMultipleOwnerIds,
			GetTimeStampById
		}

		/// <summary>
		/// Checks that the enum value belongs to CustomFunction before the typed overload casts it.
		/// </summary>
		public override Object ExecuteCustomFunction (Enum customFunction, Object [] parameters)
		{
			VerifyCustomFunction<CustomFunction> (customFunction);

			return ExecuteCustomFunction ((CustomFunction)customFunction, parameters);
		}

		public Object ExecuteCustomFunction (CustomFunction customFunction, Object [] parameters)
		{
			Object returnValue = null;

			switch (customFunction)
			{
			case CustomFunction.GetByTargetAndOwnerIds:
				{
					// The parameter order follows the type arguments given to VerifyParameters,
					// and the values are passed to the DAC in that same order.
					VerifyParameters<Guid, Guid> (customFunction, parameters);

					returnValue = MyDAC.GetByTargetAndOwnerIds (
						(Guid)parameters [0],
						(Guid)parameters [1]
					);

				}
				break;

			case CustomFunction.GetByTargetAndMultipleOwnerIds:
				{
					VerifyParameters<Guid, IEnumerable<Guid>> (customFunction, parameters);

					returnValue = MyDAC.GetByTargetAndMultipleOwnerIds (
						(Guid)parameters [0],
						parameters [1] as IEnumerable<Guid>
					);

				}
				break;

			case CustomFunction.GetTimeStampById:
				{
					VerifyParameters<Guid> (customFunction, parameters);
					// When the lookup succeeds, the SqlBinary is returned boxed; otherwise the
					// result is null, so callers must test for null before unboxing.
					SqlBinary bytes = new SqlBinary ();

					if (MyDAC.TryGetSettingTimeStamp ((Guid)parameters [0], out bytes))
					{
						returnValue = bytes;
					}

				}
				break;

			default:
				{
					VerifyNotImplementedFunction (customFunction);
				}
				break;

			}
			return returnValue;
		}

		// Constraint validation

		public override System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> ValidateForDatabaseInsert (LormeNix.Infrastructure.Entity.BaseEntity entity)
		{
			System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> returnValue = new List<BrokenRule> ();
			// Assumes the entity is a ReportingSettings, and passes its own Id alongside the
			// target and owner to the existence query.
			ReportingSettings reportingSettings = entity as ReportingSettings;

			if (MyDAC.DoReportingSettingsExist (
					reportingSettings.TargetId,
					reportingSettings.OwnerId,
					reportingSettings.Id
				))
			{
				returnValue.Add (
						new BrokenRule (
							entity,
							ReportingSettingsNotUniqueMessageId
						)
					);
			}

			return returnValue;
		}

		public override System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> ValidateForDatabaseUpdate (LormeNix.Infrastructure.Entity.BaseEntity entity)
		{
			System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> returnValue = null;
			SecurityContext context = SecurityContext.Instance;
			ReportingSettings reportingSettings = entity as ReportingSettings;

			// The three special cases are tested in order and the first match wins; the CRI case
			// keys on IsUserDefined, while the two image cases key on OwnerType being LormeNix.
			if (IsLormeNixCriDefinitions (reportingSettings))
			{
				returnValue = ValidateLormeNixCriDefinitionsForUpdate (reportingSettings);
			}
			else if (IsLormeNixFrameImageSettings (reportingSettings))
			{
				returnValue = ValidateLormeNixFrameImageSettingsForUpdate (reportingSettings);
			}
			else if (IsLormeNixMemberImageSettings (reportingSettings))
			{
				returnValue = ValidateLormeNixMemberImageSettingsForUpdate (reportingSettings);
			}
			else
			{
				// It is possible to Update at will (including deleting a system list entity) when in LormeNix user mode.
				returnValue = context.ValidateUpdate (entity, null, SecurityContext.VisibilityFields);
			}

			// Runs after whichever ownership check applied, so one update can return both an
			// ownership rule and a uniqueness rule.
			if (MyDAC.DoReportingSettingsExist (
					reportingSettings.TargetId,
					reportingSettings.OwnerId,
					reportingSettings.Id
				))
			{
				returnValue.Add (
						new BrokenRule (
							entity,
							ReportingSettingsNotUniqueMessageId
						)
					);
			}

			return returnValue;
		}

		public override System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> ValidateForDatabaseDelete (LormeNix.Infrastructure.Entity.BaseEntity entity)
		{
			// Base delete rules come first, then the ownership rule; the name is null, so the
			// type-specific unnamed resource is used.
			System.Collections.Generic.List<LormeNix.Foundation.Validation.BrokenRule> returnValue = base.ValidateForDatabaseDelete (entity);

			returnValue.AddRange (
					SecurityContext.Instance.ValidateDelete (entity, null)
				);

			return returnValue;
		}

		// Logic.

		private const String ReportingSettingsNotUniqueMessageId = "ReportingSettings_NotUnique";

		/// <summary>
		/// Built lazily as a copy of VisibilityFields plus _settingsXml, so the entity-level check
		/// ignores the XML that the section-aware validators compare on their own.
		/// </summary>
		private static HashSet<String> _ignoreSettingsFields;

		private static HashSet<String> IgnoreSettingsFields
		{
			get {
				if (_ignoreSettingsFields == null)
				{
					HashSet<String> fields = new HashSet<string> (SecurityContext.VisibilityFields);
					fields.Add ("_settingsXml");
					_ignoreSettingsFields = fields;
				}

				return _ignoreSettingsFields;
			}
		}

		/// <summary>
		/// Uses the root element of newSectionXml as the section. If that root has children or
		/// attributes, it replaces the same-named direct child of the stored root or is appended;
		/// if it is empty, it removes that child. For example, stored
		/// &lt;ReportingSettings&gt;&lt;A x="1"/&gt;&lt;/ReportingSettings&gt; updated with
		/// &lt;A/&gt; leaves an empty root, so SettingsXml becomes null.
		/// </summary>
		public static void AddOrReplaceSection (ReportingSettings settingsToUpdate, String newSectionXml)
		{
			try
			{
				// Get the root element to be added / replaced / removed (if the settings section value is invalid)
				XmlElement updateNode = ParseXml (newSectionXml).DocumentElement;

				if (String.IsNullOrEmpty (updateNode.Name))
				{
					// Something very wrong, don't do anything with it.
					return;
				}

				// First ensure we're working with a valid XML document
				String existingSettings = settingsToUpdate.SettingsXml;

				// An empty stored value starts from a bare root element, so the first section
				// added creates the document.
				if (String.IsNullOrEmpty (existingSettings))
				{
					existingSettings = "<ReportingSettings />";
				}

				// Next get the root element from the existing section.
				XmlDocument existingDocument = ParseXml (existingSettings);
				XmlElement existingRootNode = existingDocument.DocumentElement;

				// Look for a node in the existing document matching our update node name
				XmlNode existingNode = null;

				// Only direct children of the root are searched, and the first one with a matching
				// name is used.
				foreach (XmlNode child in existingRootNode.ChildNodes)
				{
					if (child.Name == updateNode.Name)
					{
						existingNode = child;
						break;
					}
				}

				// If a node with a populated sub-node or sub-attribute exists we need to replace it or add it

				if (updateNode.HasChildNodes || updateNode.HasAttributes)
				{
					// ImportNode copies the parsed node into the target document, because
					// XmlDocument refuses to insert a node owned by another document.
					XmlNode importedUpdateNode = existingDocument.ImportNode (updateNode, true);

					// Update the existing document's root node
					if (existingNode != null)
					{
						existingRootNode.ReplaceChild (importedUpdateNode, existingNode);
					}
					else
					{
						existingRootNode.AppendChild (importedUpdateNode);
					}
				}
				// If it does not have a populated sub-node and already exists we need to remove it.
				else if (existingNode != null)
				{
					existingRootNode.RemoveChild (existingNode);
				}

				// Save the document
				if (existingRootNode.HasChildNodes || existingRootNode.HasAttributes)
				{
					// Save this as the new settings
					settingsToUpdate.SettingsXml = XmlNodeToString (existingDocument);
				}
				else
				{
					// No need to populate the settings
					settingsToUpdate.SettingsXml = null;
				}
			}
			catch (Exception exception)
			{
				// Hands the exception to ExceptionHelper, then rethrows it with its original
				// stack, so malformed XML still reaches the caller.
				ExceptionHelper.Instance.ProcessException (exception);
				throw;
			}
		}

		/// <summary>
		/// Returns the outer XML of the first direct child named sectionName, or null when there is
		/// no such child or the settings are empty.
		/// </summary>
		public static String GetSectionXml (ReportingSettings reportingSettings, String sectionName)
		{
			// First ensure we're working with a valid XML document
			String settings = reportingSettings.SettingsXml;

			if (String.IsNullOrEmpty (settings))
			{
				settings = "<ReportingSettings />";
			}

			XmlDocument document = ParseXml (settings);

			// The root element is searched, so a declaration or leading comment in the stored XML
			// is skipped.
			foreach (XmlNode child in document.DocumentElement.ChildNodes)
			{
				if (child.Name == sectionName)
				{
					return XmlNodeToString (child);
				}
			}

			return null;
		}

		private static XmlDocument ParseXml (String settingsXml)
		{
			XmlDocument returnValue = new XmlDocument ();

			// LoadXml throws XmlException on malformed input, and both section methods let it
			// propagate.
			returnValue.LoadXml (settingsXml);

			return returnValue;
		}

		private static String XmlNodeToString (XmlNode node)
		{
			StringWriter sw = new StringWriter ();
			XmlTextWriter xw = new XmlTextWriter (sw);

			node.WriteTo (xw);

			return sw.ToString ();
		}

		/// <summary>
		/// CRI settings are recognised by IsUserDefined being false on the system configuration
		/// target with the CRI configuration ID.
		/// </summary>
		private static bool IsLormeNixCriDefinitions (ReportingSettings settings)
		{
			return
				settings.IsUserDefined == false &&
				settings.TargetType == SettingsTargetType.SystemConfiguration &&
				settings.TargetId == LormeNix.Reporting.RawDataAccess.ReportingConstants.CriConfigurationSettingsId;
		}

		/// <summary>
		/// Once the entity-level check passes, decodes CRI definitions from both XML copies,
		/// matches them by TypeId and compares them ignoring sequence. A different count, an
		/// unmatched TypeId or a changed definition adds one update rule; the same definitions
		/// listed in another order pass because matching is by TypeId.
		/// </summary>
		private List<BrokenRule> ValidateLormeNixCriDefinitionsForUpdate (ReportingSettings reportingSettings)
		{
			// First ensure there are no changes to the main entity, such as IsUserDefined.
			SecurityContext securityContext = SecurityContext.Instance;
			List<BrokenRule> returnValue = securityContext.ValidateUpdate (reportingSettings, null, IgnoreSettingsFields);

			if (returnValue.Count < 1)
			{
				EntityCacheBase<ReportingSettings> cache = EntityCacheFactory.Instance.GetCache<ReportingSettings> ();
				ReportingSettings existing = cache.GetValue (reportingSettings.Id);

				if (existing != null && securityContext.RequiresUpdateValidation (existing, reportingSettings))
				{
					// No need to do extra work if settings are the same.  Nulls are considered equal to empty strings.
					String existingXml = String.IsNullOrWhiteSpace (reportingSettings.SettingsXml) ? String.Empty : reportingSettings.SettingsXml;
					String updateXml = String.IsNullOrWhiteSpace (existing.SettingsXml) ? String.Empty : existing.SettingsXml;

					// Plain string comparison of the normalised text, so any textual difference,
					// even whitespace inside elements, leads to decoding both sides.
					if (existingXml != updateXml)
					{
						IList<CriDefinition> existingDefinitions = CriDefinitionHelper.DecodeCollection (existingXml);
						IList<CriDefinition> updateDefinitions = CriDefinitionHelper.DecodeCollection (updateXml);

						if (existingDefinitions.Count == updateDefinitions.Count)
						{
							Dictionary<String, CriDefinition> map = new Dictionary<string, CriDefinition> ();

							foreach (CriDefinition existingDefinition in existingDefinitions)
							{
								// When two definitions share a TypeId, the later one replaces the
								// earlier one in the map.
								map [existingDefinition.TypeId] = existingDefinition;
							}

							foreach (CriDefinition updateDefinition in updateDefinitions)
							{
								CriDefinition existingDefinition;

								if (!map.TryGetValue (updateDefinition.TypeId, out existingDefinition) ||
									!updateDefinition.IsEqualIgnoringSequence (existingDefinition)
								)
								{
									returnValue.Add (
											SecurityContext.CreateUpdateBrokenRule (reportingSettings, null)
										);
									break;
								}
							}
						}
						else
						{
							returnValue.Add (
									SecurityContext.CreateUpdateBrokenRule (reportingSettings, null)
								);
						}
					}
				}
			}

			return returnValue;
		}

		private static bool IsLormeNixFrameImageSettings (ReportingSettings settings)
		{
			return
				settings.OwnerType == ReportingSettingsOwnerType.LormeNix &&
				settings.TargetType == SettingsTargetType.SystemConfiguration &&
				settings.TargetId == Reporting.RawDataAccess.ReportingConstants.FrameImageSettingsId;
		}

		private List<BrokenRule> ValidateLormeNixFrameImageSettingsForUpdate (ReportingSettings reportingSettings)
		{
			// First ensure there are no changes to the main entity, such as IsUserDefined.
			SecurityContext securityContext = SecurityContext.Instance;
			List<BrokenRule> returnValue = securityContext.ValidateUpdate (reportingSettings, null, IgnoreSettingsFields);

			if (returnValue.Count < 1)
			{
				EntityCacheBase<ReportingSettings> cache = EntityCacheFactory.Instance.GetCache<ReportingSettings> ();
				ReportingSettings existing = cache.GetValue (reportingSettings.Id);

				// Decoding is skipped when the two XML strings are equal, with two nulls counting
				// as equal; FrameImageSettingsContext then decides whether owned settings changed.
				if (existing != null && securityContext.RequiresUpdateValidation (existing, reportingSettings) && !Object.Equals (existing.SettingsXml, reportingSettings.SettingsXml))
				{
					FrameImageSettingsContext existingContext = new FrameImageSettingsContext (existing.SettingsXml, null);
					FrameImageSettingsContext updateContext = new FrameImageSettingsContext (reportingSettings.SettingsXml, null);

					if (existingContext.HasLormeNixOwnedSettingsChanged (updateContext))
					{
						returnValue.Add (
								SecurityContext.CreateUpdateBrokenRule (reportingSettings, null)
							);
					}
				}
			}

			return returnValue;
		}

		private static bool IsLormeNixMemberImageSettings (ReportingSettings settings)
		{
			return
				settings.OwnerType == ReportingSettingsOwnerType.LormeNix &&
				settings.TargetType == SettingsTargetType.SystemConfiguration &&
				settings.TargetId == Reporting.RawDataAccess.ReportingConstants.MemberImageSettingsId;
		}

		private List<BrokenRule> ValidateLormeNixMemberImageSettingsForUpdate (ReportingSettings reportingSettings)
		{
			// First ensure there are no changes to the main entity, such as IsUserDefined.
			SecurityContext securityContext = SecurityContext.Instance;
			List<BrokenRule> returnValue = securityContext.ValidateUpdate (reportingSettings, null, IgnoreSettingsFields);

			if (returnValue.Count < 1)
			{
				EntityCacheBase<ReportingSettings> cache = EntityCacheFactory.Instance.GetCache<ReportingSettings> ();
				ReportingSettings existing = cache.GetValue (reportingSettings.Id);

				// Same shape as the frame image check, using MemberImageSettingsContext to decide
				// whether owned settings changed.
				if (existing != null && securityContext.RequiresUpdateValidation (existing, reportingSettings) && !Object.Equals (existing.SettingsXml, reportingSettings.SettingsXml))
				{
					MemberImageSettingsContext existingContext = new MemberImageSettingsContext (existing.SettingsXml, null);
					MemberImageSettingsContext updateContext = new MemberImageSettingsContext (reportingSettings.SettingsXml, null);

					if (existingContext.HasLormeNixOwnedSettingsChanged (updateContext))
					{
						returnValue.Add (
								SecurityContext.CreateUpdateBrokenRule (reportingSettings, null)
							);
					}
				}
			}

			return returnValue;
		}

		private ReportingSettingsDAC MyDAC
		{
			get
			{
				// The as cast yields null when the inherited DAC is not a ReportingSettingsDAC.
				return this.DAC as ReportingSettingsDAC;
			}
		}
	}
}
