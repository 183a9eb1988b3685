/*
 * Holds a scheme in packaged form: its identity, delivery target, ordered output reports, and
 * keyed stores of images, languages, unit sets, styles, subreports, translations, CRI definitions,
 * parameters, setting groups and diagram styles. The internal collections are handed out by
 * reference, so other code fills and reads them directly. Setting CollationFlow walks the flow
 * tree and stamps each run-report node with the delivery definition of its matching output report.
 * Output reports must therefore be added before the flow is assigned, or their nodes keep whatever
 * delivery target they already had.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
  public class PackagedScheme : IOutputScheme<PackagedOutputReport, PackagedDeliveryTarget>
  {
    private Guid _id;
    private string _name;
    private string _description;
    private EngineCollationFlow _collationFlow;
    private PackagedDeliveryTarget _deliveryTarget;
    private List<PackagedOutputReport> _outputReports = new List<PackagedOutputReport>();
    private bool _suppressSecondaryContext;
    /// <summary>
    /// Starts true, so a new scheme treats its internal units as imperial until told otherwise.
    /// </summary>
    private bool _areInternalUnitsImperial = true;
    private string _frameImageCriSettingsXml;
    private string _memberImageCriSettingsXml;
    private Dictionary<Guid, byte[]> _images = new Dictionary<Guid, byte[]>();
    private List<PackagedSharedImage> _sharedImages = new List<PackagedSharedImage>();
    private Dictionary<Guid, Language> _languages = new Dictionary<Guid, Language>();
    private Dictionary<Guid, UnitsSet> _unitsSets = new Dictionary<Guid, UnitsSet>();
    private Dictionary<string, string> _sharedStyles = new Dictionary<string, string>();
    private Dictionary<Guid, PackagedSubreportDefinition> _subreports = new Dictionary<Guid, PackagedSubreportDefinition>();
    private Dictionary<string, TranslationDictionary> _translations = new Dictionary<string, TranslationDictionary>();
    private Dictionary<string, PackagedCriDefinition> _criDefinitions = new Dictionary<string, PackagedCriDefinition>();
    private Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>> _parameterDefinitions = new Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>>();
    /// <summary>
    /// The outer key is an output report id, as FindSharedSettingsGroup looks it up; the inner
    /// dictionary holds that report's groups by string key.
    /// </summary>
    private Dictionary<Guid, Dictionary<string, PackagedSettingGroup>> _settingGroups = new Dictionary<Guid, Dictionary<string, PackagedSettingGroup>>();
    private Dictionary<Guid, PackagedDiagramStyleDescriptor> _availableDiagramStyles = new Dictionary<Guid, PackagedDiagramStyleDescriptor>();
    /// <summary>
    /// These hold ids only and are kept apart from the available descriptor maps; nothing here
    /// checks that a referenced id exists in them.
    /// </summary>
    private HashSet<Guid> _referencedDiagramStyles = new HashSet<Guid>();
    private Dictionary<Guid, PackagedDiagramStyleDescriptor> _availableMemberDiagramStyles = new Dictionary<Guid, PackagedDiagramStyleDescriptor>();
    private HashSet<Guid> _referencedMemberDiagramStyles = new HashSet<Guid>();

    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public PackagedDeliveryTarget DeliveryDefinition
    {
      get { return _deliveryTarget; }
      set { _deliveryTarget = value; }
    }

    public PackagedDeliveryTarget OverriddenDeliveryDefinition
    {
      // Always null: this scheme never overrides its delivery definition.
      get { return null; }
    }

    public IReadOnlyList<PackagedOutputReport> OutputReports
    {
      // AsReadOnly wraps the live list, so reports added later through GetEditableOutputReports
      // show up in this view.
      get { return _outputReports.AsReadOnly(); }
    }

    public IReadOnlyList<PackagedOutputReport> SortedOutputReports
    {
      // No sorting happens here; the order is the same insertion order as OutputReports.
      get { return _outputReports.AsReadOnly(); }
    }

    public bool SuppressSecondaryContext
    {
      get { return _suppressSecondaryContext; }
      set { _suppressSecondaryContext = value; }
    }

    public EngineCollationFlow CollationFlow
    {
      get { return _collationFlow; }
      set
      {
        _collationFlow = value;
        // A null flow or a flow without a root is stored as is, and no nodes are visited.
        if (_collationFlow != null && _collationFlow.Root != null)
        {
          InitialiseCollationFlowNode(_collationFlow.Root);
        }
      }
    }

    internal bool AreInternalUnitsImperial
    {
      get { return _areInternalUnitsImperial; }
      set { _areInternalUnitsImperial = value; }
    }

    internal string FrameImageCriSettingsXml
    {
      get { return _frameImageCriSettingsXml; }
      set { _frameImageCriSettingsXml = value; }
    }

    internal string MemberImageCriSettingsXml
    {
      get { return _memberImageCriSettingsXml; }
      set { _memberImageCriSettingsXml = value; }
    }

    internal Dictionary<Guid, PackagedSubreportDefinition> Subreports
    {
      get { return _subreports; }
    }

    internal Dictionary<Guid, byte[]> Images
    {
      get { return _images; }
    }

    internal List<PackagedSharedImage> SharedImages
    {
      get { return _sharedImages; }
    }

    internal Dictionary<string, PackagedCriDefinition> CriDefinitions
    {
      get { return _criDefinitions; }
    }

    internal Dictionary<string, string> SharedStyles
    {
      get { return _sharedStyles; }
    }

    internal Dictionary<Guid, Language> Languages
    {
      get { return _languages; }
    }

    internal Dictionary<Guid, UnitsSet> UnitsSets
    {
      get { return _unitsSets; }
    }

    internal Dictionary<string, TranslationDictionary> Translations
    {
      get { return _translations; }
    }

    internal Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>> ParameterDefinitions
    {
      get { return _parameterDefinitions; }
    }

    internal Dictionary<Guid, Dictionary<string, PackagedSettingGroup>> SettingGroups
    {
      get { return _settingGroups; }
    }

    internal Dictionary<Guid, PackagedDiagramStyleDescriptor> AvailableDiagramStyles
    {
      get { return _availableDiagramStyles; }
    }

    internal HashSet<Guid> ReferencedDiagramStyles
    {
      get { return _referencedDiagramStyles; }
    }

    internal Dictionary<Guid, PackagedDiagramStyleDescriptor> AvailableMemberDiagramStyles
    {
      get { return _availableMemberDiagramStyles; }
    }

    internal HashSet<Guid> ReferencedMemberDiagramStyles
    {
      get { return _referencedMemberDiagramStyles; }
    }

    public List<PackagedOutputReport> GetEditableOutputReports()
    {
      // Returns the backing list itself; edits made through it do not re-run collation flow
      // initialisation.
      return _outputReports;
    }

    public bool IsReportWrapper()
    {
      return false;
    }

    public bool TryGetDeliveryDefinition(out PackagedDeliveryTarget deliveryDefinition)
    {
      deliveryDefinition = _deliveryTarget;
      // True only when a delivery target has been assigned; the out value is null otherwise.
      return deliveryDefinition != null;
    }

    public bool TryGetOutputReportById(Guid outputReportId, out PackagedOutputReport outputReport)
    {
      outputReport = null;
      // Linear scan in list order, so with duplicate ids the first report wins and later ones are
      // never returned.
      foreach (PackagedOutputReport currentReport in _outputReports)
      {
        if (currentReport.Id == outputReportId)
        {
          outputReport = currentReport;
          break;
        }
      }
      return outputReport != null;
    }

    internal string BuildTranslationKey(Guid targetId, string locale)
    {
      // Joins the id's default hyphenated text with a colon and the locale, e.g. a Guid and "fr"
      // give "<36-char guid>:fr"; a null locale gives a key ending in the colon.
      return targetId.ToString() + ":" + locale;
    }

    internal PackagedSettingGroup FindSharedSettingsGroup(Guid outputReportId)
    {
      Dictionary<string, PackagedSettingGroup> groupsByKey;
      if (_settingGroups.TryGetValue(outputReportId, out groupsByKey))
      {
        foreach (PackagedSettingGroup group in groupsByKey.Values)
        {
          // Returns the first Shared group met while enumerating the dictionary, so if several are
          // Shared, which one comes back depends on that order.
          if (group.GroupType == PackagedSettingGroupType.Shared)
          {
            return group;
          }
        }
      }
      // Reached both when the report has no groups at all and when none of its groups is Shared.
      return null;
    }

    private void InitialiseCollationFlowNode(EngineCollationFlowNode node)
    {
      // Nodes of other kinds are not changed; they are only walked through to reach their
      // children.
      EngineRunReportNode runReportNode = node as EngineRunReportNode;
      if (runReportNode != null)
      {
        PackagedOutputReport outputReport;
        if (TryGetOutputReportById(runReportNode.OutputReportId, out outputReport))
        {
          // A run node whose output report id matches no report keeps its current delivery target.
          runReportNode.DeliveryTarget = outputReport.DeliveryDefinition;
        }
      }
      // Depth-first recursion, so the call depth grows with the depth of the flow tree.
      if (node.ChildCount > 0)
      {
        foreach (EngineCollationFlowNode childNode in node.Children)
        {
          InitialiseCollationFlowNode(childNode);
        }
      }
    }
  }
}
