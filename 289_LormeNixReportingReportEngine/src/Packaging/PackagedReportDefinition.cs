using System;
using System.Collections.Generic;


using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Represents a report definition for the report printing engine.
	/// </summary>
	public class PackagedReportDefinition
	{
		private Guid _id;
		private string _name;
		private string _description;
		private string _template;
		private bool _areInternalUnitsImperial;

		private string _frameImageCriSettingsXml;
		private string _memberImageCriSettingsXml;

		/// <summary>
		/// Image bytes are keyed by image id. The collection properties below expose these live
		/// instances, so callers fill and change them in place.
		/// </summary>
		private Dictionary<Guid, byte[]> _images;
		private List<PackagedSharedImage> _sharedImages;
		private Dictionary<Guid, Language> _languages;
		private Dictionary<Guid, UnitsSet> _unitsSets;
		private Dictionary<string, string> _sharedStyles;
		private Dictionary<Guid, PackagedSubreportDefinition> _subreports;
		/// <summary>
		/// Keyed by BuildTranslationKey, meaning the target id and the locale joined by a colon.
		/// </summary>
		private Dictionary<string, TranslationDictionary> _translations;
		private Dictionary<string, PackagedCriDefinition> _criDefinitions;
		private Dictionary<string, PackagedParameterDefinition> _parameterDefinitions;
		private Dictionary<string, PackagedSettingGroup> _settingGroups;

		private Dictionary<Guid, PackagedDiagramStyleDescriptor> _availableDiagramStyles;
		/// <summary>
		/// Holds ids only. It is meant to be a subset of the keys in _availableDiagramStyles, but
		/// nothing here enforces that.
		/// </summary>
		private HashSet<Guid> _referencedDiagramStyles;

		private Dictionary<Guid, PackagedDiagramStyleDescriptor> _availableMemberDiagramStyles;
		private HashSet<Guid> _referencedMemberDiagramStyles;

		public PackagedReportDefinition()
		{
			_images = new Dictionary<Guid, byte[]>();
			_sharedImages = new List<PackagedSharedImage>();
			_languages = new Dictionary<Guid, Language>();
			_unitsSets = new Dictionary<Guid, UnitsSet>();
			_subreports = new Dictionary<Guid, PackagedSubreportDefinition>();
			_sharedStyles = new Dictionary<string, string>();
			_translations = new Dictionary<string, TranslationDictionary>();
			_criDefinitions = new Dictionary<string, PackagedCriDefinition>();
			_settingGroups = new Dictionary<string, PackagedSettingGroup>();
			_parameterDefinitions = new Dictionary<string, PackagedParameterDefinition>();

			_availableDiagramStyles = new Dictionary<Guid, PackagedDiagramStyleDescriptor>();
			_referencedDiagramStyles = new HashSet<Guid>();
			_availableMemberDiagramStyles = new Dictionary<Guid, PackagedDiagramStyleDescriptor>();
			_referencedMemberDiagramStyles = new HashSet<Guid>();

			// Internal units start out imperial; a loader has to clear this flag explicitly when
			// the template uses other units.
			_areInternalUnitsImperial = true;
		}

		/// <summary>
		/// Gets the report definition id.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Gets the report definition name.
		/// </summary>
		internal string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets the report definition description.
		/// </summary>
		internal string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Gets the report template's xml.
		/// </summary>
		internal string Template
		{
			get { return _template; }
			set { _template = value; }
		}

		/// <summary>
		/// Gets the flag indicating if the report engine's internal units are imperial.
		/// </summary>
		internal bool AreInternalUnitsImperial
		{
			get { return _areInternalUnitsImperial; }
			set { _areInternalUnitsImperial = value; }
		}

		/// <summary>
		/// Gets the xml containing the settings for frame image rendering.
		/// </summary>
		/// <remarks>A cri that rendered frame graph images for this report template at run time.</remarks>
		internal string FrameImageCriSettingsXml
		{
			get
			{
				return _frameImageCriSettingsXml;
			}
			set
			{
				_frameImageCriSettingsXml = value;
			}
		}

		/// <summary>
		/// Gets the xml containing the settings for member image rendering.
		/// </summary>
		/// <remarks> A cri that rendered member graph images for this report template at run time.</remarks>
		internal string MemberImageCriSettingsXml
		{
			get
			{
				return _memberImageCriSettingsXml;
			}
			set
			{
				_memberImageCriSettingsXml = value;
			}
		}

		/// <summary>
		/// Gets the subreport definitions.
		/// </summary>
		internal Dictionary<Guid, PackagedSubreportDefinition> Subreports
		{
			get { return _subreports; }
		}

		/// <summary>
		/// Gets the images.
		/// </summary>
		internal Dictionary<Guid, byte[]> Images
		{
			get { return _images; }
		}

		/// <summary>
		/// Gets the shared images.
		/// </summary>
		internal List<PackagedSharedImage> SharedImages
		{
			get { return _sharedImages; }
		}

		/// <summary>
		/// Gets the shared CustomReportItem definitions.
		/// </summary>
		internal Dictionary<string, PackagedCriDefinition> CriDefinitions
		{
			get { return _criDefinitions; }
		}

		/// <summary>
		/// Gets the shared styles.
		/// </summary>
		internal Dictionary<string, string> SharedStyles
		{
			get { return _sharedStyles; }
		}

		/// <summary>
		/// Gets the languages.
		/// </summary>
		internal Dictionary<Guid, Language> Languages
		{
			get { return _languages; }
		}

		/// <summary>
		/// Gets the units sets.
		/// </summary>
		internal Dictionary<Guid, UnitsSet> UnitsSets
		{
			get { return _unitsSets; }
		}

		/// <summary>
		/// Gets the translations.
		/// </summary>
		internal Dictionary<string, TranslationDictionary> Translations
		{
			get { return _translations; }
		}

		/// <summary>
		/// Gets the parameter definitions.
		/// </summary>
		internal Dictionary<string, PackagedParameterDefinition> ParameterDefinitions
		{
			get { return _parameterDefinitions; }
		}

		/// <summary>
		/// Gets the setting groups.  Note that the shared settings are in this group, too.
		/// </summary>
		internal Dictionary<string, PackagedSettingGroup> SettingGroups
		{
			get { return _settingGroups; }
		}

		/// <summary>
		/// Gets all available diagram styles for this report definition (keyed on Guid).
		/// </summary>
		internal Dictionary<Guid, PackagedDiagramStyleDescriptor> AvailableDiagramStyles
		{
			get { return _availableDiagramStyles; }
		}

		/// <summary>
		/// Gets all the referenced diagram styles for this report definition (hashed on Guid).
		/// </summary>
		/// <remarks>This is the effective subset of available diagram styles that are referenced in the report templates.</remarks>
		internal HashSet<Guid> ReferencedDiagramStyles
		{
			get { return _referencedDiagramStyles; }
		}

		/// <summary>
		/// Gets all available member diagram styles for this report definition (keyed on Guid).
		/// </summary>
		internal Dictionary<Guid, PackagedDiagramStyleDescriptor> AvailableMemberDiagramStyles
		{
			get { return _availableMemberDiagramStyles; }
		}

		/// <summary>
		/// Gets all the referenced member diagram styles for this report definition (hashed on Guid).
		/// </summary>
		/// <remarks>This is the effective subset of available member diagram styles that are referenced in the report templates.</remarks>
		internal HashSet<Guid> ReferencedMemberDiagramStyles
		{
			get { return _referencedMemberDiagramStyles; }
		}

		/// <summary>
		/// Load a ReportDefinition from the specified file.
		/// </summary>
		/// <param name="file">Full file name.</param>
		/// <param name="reportDefinition">Loaded report definition.</param>
		/// <param name="result">Operation result.</param>
		/// <returns>True if successful.</returns>
		public static bool TryLoadFromXmlFile(string file, out PackagedReportDefinition reportDefinition, out OperationResult result)
		{
			string errorMessage;

			if (PackageReader.TryLoadDefinitionFromXmlFile(file, out reportDefinition, out errorMessage))
			{
				result = OperationResult.CreateOkResult();
				return true;
			}

			result = OperationResult.CreateFailedResult(errorMessage);
			reportDefinition = null;
			return false;
		}

		/// <summary>
		/// Produces the key format used by Translations. For example, target id 3f2a…-… with locale
		/// "en-US" becomes "3f2a…-…:en-US", with the Guid in its default hyphenated form.
		/// </summary>
		internal string BuildTranslationKey(Guid targetId, string locale)
		{
			return targetId.ToString() + ":" + locale;
		}

		/// <summary>
		/// Returns the first group whose type is Shared, or null when there is none. If several
		/// groups are Shared, which one is returned depends on dictionary enumeration order.
		/// </summary>
		internal PackagedSettingGroup FindSharedSettingsGroup()
		{
			foreach (PackagedSettingGroup settingsGroup in _settingGroups.Values)
			{
				if (settingsGroup.GroupType == PackagedSettingGroupType.Shared)
					return settingsGroup;
			}

			return null;
		}
	}
}
