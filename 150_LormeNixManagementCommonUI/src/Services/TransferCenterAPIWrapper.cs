using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ManagerClient;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Materials.API;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI.Models;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Seals;
using LormeNix.TransferCenter.Integration;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.TransferCenter.SharedTypes.Search;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Unity;

#pragma warning disable CA1416
namespace LormeNix.Management.Common.UI.Services
{
  public sealed class TransferCenterAPIWrapper
  {
    /// <summary>
    /// Gets a value indicating whether TransferCenter integration is enabled; that is, whether the following requirements are satisfied:
    /// <list type="bullet">
    /// <item>The Engineering2020 or SapphireDesign plugin is installed</item>
    /// <item>The TransferCenterAPI is installed</item>
    /// <item>The host software has a valid TransferCenter license</item>
    /// </list>
    /// </summary>
    public static bool IsEnabled
    {
      get
      {
        // The check runs only once per process and the result is cached, so a license or plugin
        // installed later is not noticed until the application restarts.
        if (!_isEnabled.HasValue)
        {
          string codeBase = AppDomain.CurrentDomain.BaseDirectory;
          // Cheapest check first: the file probes and the installation query run only when the
          // license check passes.
          _isEnabled = ManagementLicenseManager.Instance.IsLicensedForTransferCenter &&
                       (File.Exists(Path.Combine(codeBase, "LormeNix.Engineering2020.TransferCenterPlugin.Schema.dll")) ||
                        File.Exists(Path.Combine(codeBase, "LormeNix.Sapphire.TransferCenter.Plugin.Schema.dll"))) &&
                       TransferCenterAPIFactory.Instance.IsTransferCenterInstalled;
        }

        return _isEnabled.Value;
      }
    }

    private static bool? _isEnabled;

    private IGrouping<string, SealGroup> _currentSealGroup;
    private IReadOnlyCollection<string> _selectedReferenceNumbers;
    private IReadOnlyCollection<string> _selectedItemNames;

    /// <summary>
    /// Gets the TransferCenterAPI instance from the Engineering2020 core plugin assembly.  The property will return <see langword="null"/> if:
    /// <list type="bullet">
    /// <item>The Engineering2020 plugin is not installed.</item>
    /// <item>The version of Engineering2020 does not support TransferCenter.</item>
    /// <item>The plug-in host version is incompatible with the installed TransferCenter plugin API version.</item>
    /// </list>
    /// </summary>
    private TransferCenterAPI API
    {
      get
      {
        // This blocks the caller until the shared creation task finishes. If creation failed, Wait
        // or Result rethrows the stored error wrapped in an AggregateException.
        var apiTask = GetAPI();
        if (!apiTask.IsCompleted)
        {
          apiTask.Wait();
        }
        return apiTask.Result;
      }
    }

    /// <summary>
    /// Sends a job to the current TransferCenter.
    /// </summary>
    /// <param name="designProgramType">The <see cref="ModelType"/> to use to determine the TransferCenter plugin to use.</param>
    /// <param name="designProgramLocation">The <see cref="DesignProgramPath"/> to use to determine the TransferCenter plugin to use.</param>
    /// <param name="modelFilePath">The full path, including the file name, of the model to send.</param>
    /// <param name="trussNames">The names of the trusses to send.</param>
    /// <param name="files">The additional files to be sent with the job.</param>
    /// <param name="scheme">The <see cref="Scheme"/> to use for the job.  If <see langword="null"/>, a default scheme will be used.</param>
    /// <param name="jobName">The name of the job.</param>
    /// <param name="jobNumber">The number of the job.</param>
    /// <param name="trackingNumber">Contains the tracking number of the job if successfully sent; otherwise, <see langword="null"/>.</param>
    /// <param name="sealInfo">The <see cref="SealInfo"/> for the job.</param>
    /// <param name="selectedLibrary"></param>
    /// <returns><see langword="true"/> if the job was successfully sent; otherwise, <see langword="false"/>.</returns>
    public bool SendJob(ModelType designProgramType, DesignProgramPath designProgramLocation, DirectoryPath modelFilePath, IEnumerable<string> trussNames, IEnumerable<string> files, Scheme scheme, string jobName, string jobNumber, out string trackingNumber, SealInfo sealInfo, string selectedLibrary)
    {
      if (modelFilePath is null || String.IsNullOrEmpty(modelFilePath.FilePath))
        throw new ArgumentNullException(nameof(modelFilePath));
      if (trussNames is null || !trussNames.Any())
        throw new ArgumentException("trussNames");

      // Initialize output arguments
      bool jobSent = false;
      trackingNumber = null;

      // Null or the localized "unassigned" entry means a normal model job rather than a
      // truss-library job.
      var isTrussLibraryJob = selectedLibrary != null && selectedLibrary != Resource.TrussLibraries_Unassigned;

      // Get the necessary plug-in
      Tuple<Product, ITransferCenterPlugin> plugin = GetPlugin(designProgramType, designProgramLocation, isTrussLibraryJob);
      // When no plugin is found, or the plugin matches none of the three interfaces, nothing is
      // sent and the method returns false.
      if (plugin is not null)
      {
        IPluginMetadata pluginData = plugin.Item1.PluginData;

        // With no scheme supplied, the suite's default scheme is used and the first hanger
        // material, job status and service type are filled in. Any of these stays null when its
        // list is empty.
        if (scheme is null)
        {
          // Get the default settings
          PlacementPlanFactors factors = this.API.StandardAPI.GetSchemeFactors(pluginData.SuiteId, pluginData.PluginId).PlacementPlanFactors;
          scheme = this.API.StandardAPI.GetDefaultScheme(pluginData.SuiteId);
          scheme.PlacementPlanOptions.HangerMaterialId = factors.HangerMaterials.FirstOrDefault()?.Id;
          scheme.PlacementPlanOptions.JobStatusId = factors.JobStatuses.FirstOrDefault()?.Id;
          scheme.PlacementPlanOptions.ServiceTypeId = factors.ServiceTypes.FirstOrDefault()?.Id;
        }

        JobSpecifications jobSpecifications = new JobSpecifications
        {
          Name = jobNumber,
          Description = jobName
        };
        // This assigns to the caller's scheme object, so a scheme passed in is changed by this
        // call.
        scheme.SealInfo = sealInfo;

        if (plugin.Item2 is ITransferCenterPluginEngineering2020 engineering2020)
        {
          IDictionary<Version, string> errors = null;
          // Create a submittal package
          using SubmittalPackageResponse submittalPackage = engineering2020.CreateSubmittalPackage(scheme, modelFilePath.FullPath, trussNames.Select((string t) => modelFilePath.FullPath + "\\" + t + ".tre").ToArray(), true, files, ref errors, jobSpecifications);
          // Send the submittal package
          jobSent = SendRequest(scheme, pluginData.SuiteId, pluginData.PluginId, submittalPackage, out trackingNumber);
        }
        else
        {
          if (plugin.Item2 is ITransferCenterPluginEngineeringSE tCenterPlugin)
          {
            // Create a submittal package
            using SubmittalPackageResponse submittalPackage = tCenterPlugin.CreateSubmittalPackage(scheme, LormeNixProductInformation.Instance.SuiteVersion.ToString(), modelFilePath.FilePath, trussNames.ToList(), files, jobSpecifications);
            // Send the submittal package
            jobSent = SendRequest(scheme, pluginData.SuiteId, pluginData.PluginId, submittalPackage, out trackingNumber);
          }
          else if (plugin.Item2 is ITransferCenterPluginTrussLibrary trussLibraryPlugin)
          {
            // Create a submittal package
            using SubmittalPackageResponse submittalPackage = trussLibraryPlugin.CreateSubmittalPackage(selectedLibrary, scheme, LormeNixProductInformation.Instance.SuiteVersion.ToString(), modelFilePath.FilePath, trussNames.ToList(), files, jobSpecifications);
            // Send the submittal package
            jobSent = SendRequest(scheme, pluginData.SuiteId, pluginData.PluginId, submittalPackage, out trackingNumber);
          }
        }
      }
      return jobSent;
    }

    /// <summary>
    /// Verifies that the API is reachable and compatible.
    /// </summary>
    public bool CanConnect()
    {
      return API.CompatibilityStatus != CompatibilityStatus.IncompatibleAPI;

    }

    /// <summary>
    /// Sends a job to the current TransferCenter.
    /// </summary>
    /// <param name="designProgramType">The <see cref="ModelType"/> to use to determine the TransferCenter plugin to use.</param>
    /// <param name="designProgramLocation">The <see cref="DesignProgramPath"/> to use to determine the TransferCenter plugin to use.</param>
    /// <param name="modelFilePath">The full path, including the file name, of the model to send.</param>
    /// <param name="trussNames">The names of the trusses to send.</param>
    /// <param name="files">The additional files to be sent with the job.</param>
    /// <param name="jobName">The name of the job.</param>
    /// <param name="jobDescription">The description of the job.</param>
    /// <param name="trackingNumber">Contains the tracking number of the job if successfully sent; otherwise, <see langword="null"/>.</param>
    /// <param name="sealInfo">The <see cref="SealInfo"/> for the job.</param>
    /// <param name="selectedLibrary"></param>
    /// <returns><see langword="true"/> if the job was successfully sent; otherwise, <see langword="false"/>.</returns>
    public bool SendJob(ModelType designProgramType,
                        DesignProgramPath designProgramLocation,
                        DirectoryPath modelFilePath,
                        IEnumerable<string> trussNames,
                        IEnumerable<string> files,
                        string jobName,
                        string jobDescription,
                        out string trackingNumber,
                        SealInfo sealInfo,
                        string selectedLibrary)
    {
      return SendJob(designProgramType, designProgramLocation, modelFilePath, trussNames, files, scheme: null, jobName, jobDescription, out trackingNumber, sealInfo, selectedLibrary);
    }

    /// <summary>
    /// Searches for the current job in the TransferCenter.
    /// </summary>
    /// <param name="trackingNumber">The TransferCenter tracking number for the job.</param>
    /// <returns>The TransferCenter status of the job being searched.</returns>
    public TransferCenterJobStatus FindJobStatus(string trackingNumber)
    {
      if (string.IsNullOrWhiteSpace(trackingNumber))
        throw new ArgumentNullException(nameof(trackingNumber));

      JobSearchQuery query = new();

      StringJobFilter filter = new()
      {
        Field = SearchableStringField.TrackingNumber,
        Value = trackingNumber.Trim(),
        Comparison = StringComparison.OrdinalIgnoreCase,
        MatchOption = StringMatchOption.Exact
      };
      query.SetFilter(filter);

      TransferCenterJobStatus status = null;
      IEnumerable<JobSearchResults> searchResult = this.API.StandardAPI.SearchForJobs(query);

      // When more than one job matches, jobs whose tracking number has a letter or digit, then a
      // dot, then another letter or digit are dropped. An example is "1234.5". If that removes
      // every job, the status is null.
      if (searchResult.Count() > 1)
      {
        searchResult = searchResult.Where(s => !autoSealedGroup.IsMatch(s.Overview.TrackingNumber));
      }

      if (searchResult.Any())
      {
        JobOverview jobOverview = searchResult.First().Overview;

        Dictionary<string, string> componentReferences = new();

        foreach (var component in jobOverview.Components)
        {
          // Blank component names are skipped, and for a repeated name the first component's
          // number is kept.
          if (!String.IsNullOrWhiteSpace(component.Name) && !componentReferences.ContainsKey(component.Name))
          {
            componentReferences.Add(component.Name, component.Number);
          }
        }
        status = new TransferCenterJobStatus(jobOverview.TrackingNumber, jobOverview.Status, jobOverview.HasPDFs, componentReferences);
      }
      return status;
    }

    /// <summary>
    /// Downloads the files of the specified job.
    /// </summary>
    /// <param name="trackingNumber">The TransferCenter tracking number for the job.</param>
    /// <param name="extractLocation">The path to unpack the job files.</param>
    /// <param name="sealTrackingGroup"></param>
    /// <param name="getAllSeals"></param>
    /// <param name="selectedReferenceNumbers"></param>
    /// <param name="selectedItemNames"></param>
    public void DownloadJob(string trackingNumber, string extractLocation, IGrouping<string, SealGroup> sealTrackingGroup, bool getAllSeals, IReadOnlyCollection<string> selectedReferenceNumbers = null, IReadOnlyCollection<string> selectedItemNames = null)
    {
      // The selection is kept in fields because the extract filters run as callbacks and read it
      // from there. Calls that overlap on the same instance would overwrite each other's
      // selection.
      _selectedReferenceNumbers = selectedReferenceNumbers;
      _selectedItemNames = selectedItemNames;

      _currentSealGroup = sealTrackingGroup;
      if (string.IsNullOrWhiteSpace(trackingNumber))
        throw new ArgumentNullException(nameof(trackingNumber));
      if (string.IsNullOrWhiteSpace(extractLocation))
        throw new ArgumentNullException(nameof(extractLocation));

      TransferCenterJobStatus status = FindJobStatus(trackingNumber);
      // Nothing is downloaded when the job is not found or has no PDFs.
      if (status is { HasPDFs: true })
      {
        ArtifactsRequest request = new()
        {
          ReferenceNumber = status.TrackingNumber
        };
        ArtifactsResponse artifacts = this.API.StandardAPI.GetArtifacts(request);
        artifacts.ExtractLocation = extractLocation;

        // The order sets priority: getAllSeals extracts everything, a reference-number selection
        // comes next, and otherwise only names from the current seal group are kept.
        if (getAllSeals)
        {
          artifacts.Extract(null, null);
        }
        else if (_selectedReferenceNumbers is not null)
        {
          artifacts.Extract(null, GetSpecificSeal);
        }
        else
        {
          // Unpack artifacts ignoring supporting files from previous truss submittals
          artifacts.Extract(null, FilterOldSeals);
        }
      }
    }

    public Task<TransferCenterAPI> GetAPI()
    {
      return _api.Value;
    }

    internal Tuple<Product, ITransferCenterPlugin> GetPlugin(ModelType designProgramType, DesignProgramPath designProgramsLocation, bool isTrussLibraryJob)
    {
      // The TransferCenter requires the ModelType to either be SapphireDesign or Engineering2020.  However, there are three
      // possibilities: None, SapphireDesign, and Engineering2020.
      if (designProgramType == ModelType.NoModel)
      {
        designProgramType = ModelType.Engineering2020;
      }

      var key = new Tuple<ModelType, DesignProgramPath, bool>(designProgramType, designProgramsLocation, isTrussLibraryJob);

      // Plugins are cached per model type, design path and truss-library flag in a static
      // dictionary with no locking. A lookup that finds no matching product adds nothing, so it is
      // retried on the next call.
      if (!_plugins.TryGetValue(key, out var item))
      {
        // Anything short of Compatible gives null and leaves nothing cached. CanConnect is more
        // lenient and rejects only IncompatibleAPI.
        if (API is null || API.CompatibilityStatus != CompatibilityStatus.Compatible)
          return null;

        string path = designProgramsLocation == DesignProgramPath.Primary ? AppDomain.CurrentDomain.BaseDirectory : PluginProvider.AlternateDesignPath;

        IEnumerable<Product> products = this.API.StandardAPI.GetProducts(path);
        if (isTrussLibraryJob)
        {
          products = products.Where(x => x.PluginData.DisplayName == Resource.TransferCenter_TrussLibraries);
        }

        foreach (Product p in products)
        {
          ITransferCenterPlugin plugin = this.API.StandardAPI.GetPlugin(p);
          // For truss-library jobs the products were already narrowed by display name, so the
          // first one is taken whatever its plugin type.
          if (((designProgramType == ModelType.Engineering2020 && plugin is ITransferCenterPluginEngineering2020) || (designProgramType == ModelType.SapphireDesign && plugin is ITransferCenterPluginEngineeringSE)) || isTrussLibraryJob)
          {
            item = new Tuple<Product, ITransferCenterPlugin>(p, plugin);
            _plugins.Add(key, item);
            break;
          }
        }
      }
      return item;
    }

    private bool SendRequest(Scheme scheme, string suiteId, string pluginId, SubmittalPackageResponse response, out string trackingNumber)
    {
      trackingNumber = null;
      // An invalid package is never submitted. Success means the service returned a non-blank
      // tracking number, and only the first number is used.
      if (response.IsValid)
      {
        // Send the request
        SendSealsJobRequest request = new()
        {
          SuiteId = suiteId,
          PluginId = pluginId,
          DataStream = response.SubmittalPackage.DataStream,
          Settings = scheme
        };
        var job = this.API.StandardAPI.SubmitJob(request);
        trackingNumber = job.TrackingNumbers.FirstOrDefault();
      }

      return !String.IsNullOrWhiteSpace(trackingNumber);
    }

    private IEnumerable<ZipArchiveEntry> FilterOldSeals(IEnumerable<ZipArchiveEntry> entries)
    {

      var names = GetNamesForDownload(_currentSealGroup);
      // Entries whose names contain "CV" or "almedex" are always kept. Other entries are kept only
      // when their name contains one of the group's item names or reference numbers, so an empty
      // group keeps just the "CV" and "almedex" entries.
      var filteredEntries = entries.Where(zae => zae.Name.Contains("CV") || zae.Name.Contains("almedex") || names.Any(n => zae.Name.Contains(n)));
      return filteredEntries;
    }

    private IEnumerable<ZipArchiveEntry> GetSpecificSeal(IEnumerable<ZipArchiveEntry> entries)
    {
      var allNames = new List<string>();
      if (_selectedItemNames is not null)
      {
        allNames.AddRange(_selectedItemNames);
      }
      if (_selectedReferenceNumbers is not null)
      {
        allNames.AddRange(_selectedReferenceNumbers);
      }

      allNames = allNames.Distinct().ToList();

      var filteredEntries = entries.Where(zae => zae.Name.Contains("CV") || zae.Name.Contains("almedex") || allNames.Any(n => zae.Name.Contains(n)));
      // When no entry matches the selected names, the first seal group holding a selected
      // reference number is found, and all of that group's reference numbers are used instead. If
      // no group matches, the empty result is returned.
      if(!filteredEntries.Any())
      {
        foreach (var sealGroup in _currentSealGroup)
        {
          // This needs _currentSealGroup to be non-null. It only runs when
          // _selectedReferenceNumbers is set, which DownloadJob makes sure of before choosing this
          // filter.
          if (sealGroup.GroupItems.OfType<SealGroupItem>().Any(gi => _selectedReferenceNumbers.Contains(gi.ReferenceNumber)))
          {
            return entries.Where(zae => zae.Name.Contains("CV") || zae.Name.Contains("almedex") || sealGroup.GroupItems.OfType<SealGroupItem>().Any(i => zae.Name.Contains(i.ReferenceNumber)));
          }
        }
      }
      return filteredEntries;
    }

    private IReadOnlyCollection<string> GetNamesForDownload(IEnumerable<SealGroup> sealGroups)
    {
      var itemsInGroup = sealGroups.SelectMany(x => x.GroupItems.OfType<SealGroupItem>()).ToList();

      List<string> names = new();
      names.AddRange(itemsInGroup.Select(x => x.ItemName));
      names.AddRange(itemsInGroup.Select(x => x.ReferenceNumber));

      return names.Distinct().ToList();
    }

    private Regex autoSealedGroup = new Regex("[A-Za-z0-9]\\.[A-Za-z0-9]");

    /// <summary>
    /// The API is created once per process on a dedicated STA thread at below-normal priority,
    /// because the factory may need a single-threaded apartment. Failures are logged and then
    /// stored in the task, so every later caller of GetAPI sees the same exception.
    /// </summary>
    private static Lazy<Task<TransferCenterAPI>> _api = new Lazy<Task<TransferCenterAPI>>(() =>
    {
      var tcs = new TaskCompletionSource<TransferCenterAPI>();
      var thread = new Thread(() =>
      {
        try
        {
          tcs.SetResult(TransferCenterAPIFactory.Instance.GetAPI());
        }
        catch (Exception ex)
        {
          SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex), null);
          tcs.SetException(ex);
        }
      });
      // The apartment state must be set before Start; once the thread is running it can no longer
      // be changed.
      thread.SetApartmentState(ApartmentState.STA);
      thread.Priority = ThreadPriority.BelowNormal;
      thread.Start();
      return tcs.Task;
    }, true);

    private static Dictionary<Tuple<ModelType, DesignProgramPath, bool>, Tuple<Product, ITransferCenterPlugin>> _plugins = new();
  }

  public class TransferCenterJobStatus
  {
    private readonly string _trackingNumber;
    private readonly string _status;
    private readonly bool _hasPDFs;
    private readonly Dictionary<string, string> _componentReferences;

    public TransferCenterJobStatus(string trackingNumber, string status, bool hasPDFs, Dictionary<string, string> componentReferences)
    {
      _trackingNumber = trackingNumber;
      _status = status;
      _hasPDFs = hasPDFs;
      _componentReferences = componentReferences;
    }

    public string TrackingNumber => _trackingNumber;
    public string Status => _status;
    public bool HasPDFs => _hasPDFs;

    public string GetComponentReferenceNumber(string componentName)
    {
      string reference = string.Empty;

      if (_componentReferences is not null)
      {
        // A missing name leaves reference null, because TryGetValue sets the out value to default.
        // Empty string comes back only when there is no dictionary at all.
        _componentReferences.TryGetValue(componentName, out reference);
      }

      return reference;
    }
  }
}
#pragma warning restore CA1416
