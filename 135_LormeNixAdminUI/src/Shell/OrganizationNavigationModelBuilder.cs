/*
 * Builds the navigation tree that the admin shell shows for one organization. The static
 * constructor fills one table per section, each mapping a child node key to its display name. The
 * instance constructor checks the current user's permissions and appends the section nodes in a
 * fixed order, giving each section the children its table lists minus those ManagementLiteHelper
 * hides. When the controller has a Transfer Center module task, a placeholder node with a loading
 * child goes last, and a continuation on that task later swaps it for the real node, changes its
 * child to a retry or upgrade notice, or removes it. Create wraps the resulting item collection in
 * an OrganizationNavigationModel.
 */
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Navigation;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.Administration.Resources.Resource;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.TransferCenter.SharedTypes.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using System.Threading.Tasks;

namespace LormeNix.Admin.UI.Shell
{
  public class OrganizationNavigationModelBuilder
  {
    /// <summary>
    /// Each table maps a child node key to its display name. The keys become NavigationItem keys,
    /// so lookups by key such as "Business Hierarchy" or "FacilityDelivery" depend on these exact
    /// strings.
    /// </summary>
    private static readonly Dictionary<String, String> _operatingCompanyNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _facilityNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _businessNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _securityNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _personnelNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _companiesNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _laborNavigationKeys = new Dictionary<String, String>();
    private static readonly Dictionary<String, String> _ruleBookNavigationKeys = new Dictionary<string, string>();

    // Transfer Center related node keys
    private const String _loadingTransferCenterKey = "LoadingTransferCenter";
    /// <summary>
    /// Keys of the placeholder children that can sit under the Transfer Center stub node while the
    /// module is loading or unusable.
    /// </summary>
    private const String _transferCenterUnableToConnectKey = "TransferCenterUnableToConnect";
    private const String _transferCenterNeedsUpgradeKey = "TransferCenterNeedsUpgrade";
    public static String LoadingTransferCenterKey
    {
      get { return _loadingTransferCenterKey; }
    }

    public static String TransferCenterUnableToConnectKey
    {
      get { return _transferCenterUnableToConnectKey; }
    }

    public static String TransferCenterNeedsUpgradeKey
    {
      get { return _transferCenterNeedsUpgradeKey;}
    }

    /// <summary>
    /// A static constructor runs only once per process, so every builder instance shares these
    /// tables.
    /// </summary>
    static OrganizationNavigationModelBuilder()
    {
      _operatingCompanyNavigationKeys.Add("OperatingCompanyOverview", Resource.Navigation_Overview);
      _operatingCompanyNavigationKeys.Add("OperatingCompanyGlobalSettings", Resource.Navigation_GlobalSettings);
      _operatingCompanyNavigationKeys.Add("OperatingCompanyCalculations", Resource.Navigation_Calculations);
      _operatingCompanyNavigationKeys.Add("Business Hierarchy", Resource.Navigation_BusinessStructure);

      _facilityNavigationKeys.Add("FacilityOverview", Resource.Navigation_Overview);
      _facilityNavigationKeys.Add("FacilityDelivery", Resource.Navigation_Delivery);
      _facilityNavigationKeys.Add("FacilityCostSettings", Resource.Navigation_CostSettings);
      _facilityNavigationKeys.Add("FacilityServices", Resource.Navigation_Services);
      _facilityNavigationKeys.Add("FacilitySetValues", Resource.Navigation_SetValues);
      _facilityNavigationKeys.Add("FacilityTrackingPoints", Resource.Navigation_TrackingPoints);
      _facilityNavigationKeys.Add("FacilityResourceManagement", Resource.Navigation_ResourceManagement);

      _businessNavigationKeys.Add("BusinessOverview", Resource.Navigation_Overview);

      _securityNavigationKeys.Add("ActiveUsers", Resource.Navigation_LogonUsers);
      _securityNavigationKeys.Add("EntityLocks", Resource.Navigation_EntityLocks);
      _securityNavigationKeys.Add("Roles", Resource.Navigation_Roles);
      _securityNavigationKeys.Add("User Account", Resource.Navigation_UserAccount);
      _securityNavigationKeys.Add("Security Settings", Resource.Navigation_SecuritySettings);
      _securityNavigationKeys.Add("Groups", Resource.Navigation_Groups);
      _securityNavigationKeys.Add("User Settings", Resource.Navigation_UserSettings);

      _personnelNavigationKeys.Add("PersonnelEmployeeInformation", Resource.Navigation_EmployeeInformation);

      _companiesNavigationKeys.Add("CompanyList", Resource.Navigation_CompanyList);

      _laborNavigationKeys.Add("LaborCostSchemes", Resource.Navigation_LaborCostSchemes);
      _laborNavigationKeys.Add("LaborWorkTypes", Resource.Navigation_LaborWorkTypes);

      // This is evaluated once, when the type is first used. Without a full license and with a
      // single facility, Set Values is also listed under Labor, in addition to its place under
      // Facility.
      if (!ManagementLicenseManager.Instance.IsFullyLicensed &&
          ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().HasSingleFacility())
      {
        _laborNavigationKeys.Add("FacilitySetValues", Resource.Navigation_SetValues);
      }

      _ruleBookNavigationKeys.Add("TaxGroups", Resource.Navigation_TaxGroups);
      _ruleBookNavigationKeys.Add("DiscountGroups", Resource.Navigation_DiscountGroups);
      _ruleBookNavigationKeys.Add("MarkupGroups", Resource.Navigation_MarkupGroups);
      _ruleBookNavigationKeys.Add("PaymentTerms", Resource.Navigation_PaymentTerms);
      _ruleBookNavigationKeys.Add("SalesDeliveryArea", Resource.Navigation_SalesDeliveryArea);
      _ruleBookNavigationKeys.Add("NumberingSchemes", Resource.Navigation_NumberingSchemes);
    }

    /// <summary>
    /// The order of the adds sets the display order: operating company, security, facility or
    /// business, the factory's root node, personnel, companies, labor, rule book, and the Transfer
    /// Center stub last.
    /// </summary>
    public OrganizationNavigationModelBuilder(Organization organization, INavigationNodeFactory mmsNodeFactory, IAdminController controller, OrganizationNavigationViewModel parentNavigationViewModel)
    {
      if (organization == null)
        throw new ArgumentNullException("organization");

      if (mmsNodeFactory == null)
        throw new ArgumentNullException("mmsNodeFactory");

      if (controller == null)
        throw new ArgumentNullException("controller");

      if (parentNavigationViewModel == null)
        throw new ArgumentNullException("parentNavigationViewModel");

      _organization = organization;
      _mmsNodeFactory = mmsNodeFactory;
      _controller = controller;

      // This check does not depend on the organization type, so the operating company node appears
      // for any organization whenever the user holds OverviewWrite.
      if (CheckSecurity(AdministrationPermission.OverviewWrite))
      {
        _navigationItems.Add(CreateOperatingCompanyNode());
      }

      if (CheckSecurity(AdministrationPermission.SecurityLogic))
      {
        _navigationItems.Add(CreateSecurityNode());
      }

      // A facility gets the facility node. An organization that is neither a facility nor an
      // operating company gets the business node. An operating company gets neither.
      if (CheckSecurity(AdministrationPermission.OverviewWrite))
      {
        if (_organization.IsFacility)
        {
          _navigationItems.Add(CreateFacilityNode());
        }
        else if (!_organization.IsOperatingCompany)
        {
          _navigationItems.Add(CreateBusinessNode());
        }
      }

      // The factory may return null, and in that case no node is added for it.
      var navigationItem = _mmsNodeFactory.CreateRootNode(_organization, parentNavigationViewModel);

      if (navigationItem != null)
      {
        _navigationItems.Add(navigationItem);
      }

      if (CheckSecurity(AdministrationPermission.Personnel))
      {
        _navigationItems.Add(CreatePersonnelNode());
      }

      // Companies is the only section added without a permission check.
      _navigationItems.Add(CreateCompaniesNode());

      if (CheckSecurity(AdministrationPermission.Labor))
      {
        _navigationItems.Add(CreateLaborNode());
      }

      if (CheckSecurity(AdministrationPermission.RuleBook) &&
          !ManagementLiteHelper.IsHidden("RuleBook"))
      {
        _navigationItems.Add(CreateRuleBookNode());
      }

      // The stub is inserted at the current end of the list and its index is saved.
      // ReinitializeTCNodes later writes the real node at that index, so the index only stays
      // valid while nothing is inserted ahead of the stub.
      if (controller.TransferCenterModuleTask != null)
      {
        _stubTCNode = CreateStubTransferCenterConfigNode();
        _stubTCNodeIndex = _navigationItems.Count;
        _navigationItems.Insert(_stubTCNodeIndex, _stubTCNode);
        // TaskContinuationOptions.None lets the continuation run whether the task completes,
        // faults or is cancelled. ReinitializeTCNodes handles each of those outcomes through the
        // task status.
        controller.AddTCModuleContinuationTask(task => ReinitializeTCNodes(task),
                                               TaskContinuationOptions.None);
      }
    }

    /// <summary>
    /// Each call returns a new model over this builder's single item collection.
    /// </summary>
    public OrganizationNavigationModel Create()
    {
      return new OrganizationNavigationModel(_organization, _navigationItems);
    }

    /// <summary>
    /// Re-runs the Transfer Center update against the controller's current task. If that task is
    /// null, or has not yet run to completion, the stub is removed.
    /// </summary>
    public void ReinitializeTCNodes()
    {
      ReinitializeTCNodes(_controller.TransferCenterModuleTask);
    }

    private void ReinitializeTCNodes(Task<TransferCenterConfigurationModule> task)
    {
      // Only a task with status RanToCompletion yields a module. A null task, or one that is
      // faulted, cancelled or still running, gives null here, and the stub is then dropped.
      var transferCenterModule = (task?.Status == TaskStatus.RanToCompletion) ? task.Result : null;
      if (transferCenterModule == null)
      {
        _navigationItems.Remove(_stubTCNode);
        return;
      }

      switch (transferCenterModule.TCApi.CompatibilityStatus)
      {
        case CompatibilityStatus.Compatible:
          // When the module is compatible, the stub at its saved index is replaced by a parent
          // node built from the module's RootNodeInfo.
          _navigationItems[_stubTCNodeIndex] = CreateTransferCenterConfigNode(transferCenterModule.RootNodeInfo);
          break;

        case CompatibilityStatus.ConnectionError:
          // On a connection error the stub stays in place, and its loading child becomes a retry
          // child with the unable-to-connect key.
          ReplaceStubTransferCenterChildNode(Resource.TransferCenterTempNode_Retry, _transferCenterUnableToConnectKey);
          break;

        // Any other compatibility status keeps the stub and shows the needs-upgrade child instead.
        default:
          ReplaceStubTransferCenterChildNode(Resource.TransferCenterTempNode_Incompatible,
              _transferCenterNeedsUpgradeKey);
          break;
      }
    }

    private readonly Organization _organization;
    private readonly INavigationNodeFactory _mmsNodeFactory;
    private readonly IAdminController _controller;
    private readonly ObservableCollection<NavigationItem> _navigationItems = new ObservableCollection<NavigationItem>();
    /// <summary>
    /// The stub is null and the index is 0 when the controller had no Transfer Center task at
    /// construction.
    /// </summary>
    private readonly NavigationItem _stubTCNode;
    private readonly int _stubTCNodeIndex;

    /// <summary>
    /// The check passes only when every bit of Privilege.RU is set in the user's privilege. A
    /// partial match returns false. A null facilitiesId sends the query without a facility scope.
    /// </summary>
    private static Boolean CheckSecurity(AdministrationPermission permission, Guid? facilitiesId = null)
    {
      var privilege = SecurityLogicAPI.GetCurrentUserPrivilege(permission, facilitiesId);
      return (privilege & LormeNix.Infrastructure.Entity.Privilege.RU) == LormeNix.Infrastructure.Entity.Privilege.RU;
    }

    /// <summary>
    /// Keys that ManagementLiteHelper hides get no node at all, unlike the IsItemHidden flag set
    /// later by the view model. Children are tagged with AdminModule's full name unless a module
    /// name is given.
    /// </summary>
    private void AddChildNodes(NavigationItem parentItem, Dictionary<String, String> childNodeKeys, String moduleName = null)
    {
      moduleName = moduleName ?? typeof(AdminModule).FullName;
      foreach (var childNodeKey in childNodeKeys)
      {
        if (!ManagementLiteHelper.IsHidden(childNodeKey.Key))
        {
          parentItem.ChildItems.Add(new NavigationItem(childNodeKey.Value, childNodeKey.Key, _organization,
            TierLevel.ChildLevel, moduleName));
        }
      }
    }

    private NavigationItem CreateParentNode(String nodeName, String nodeKey, Object imageResourceKey, Dictionary<String, String> childNodeKeys, String childrenModuleName = null)
    {
      // A null key gives no image, and a resource that is not an ImageSource also becomes null
      // through the "as" cast, so the node has no icon.
      var image = imageResourceKey == null ? null : GlobalResources.GetApplicationResource(imageResourceKey) as System.Windows.Media.ImageSource;
      var node = new NavigationItem(nodeName, nodeKey, _organization, TierLevel.ParentLevel, image: image);
      AddChildNodes(node, childNodeKeys, childrenModuleName);
      return node;
    }

    private NavigationItem CreateFacilityNode()
    {
      // The facility table is filtered first and then copied into a new dictionary, so the shared
      // static table is never changed.
      return CreateParentNode(Resource.Navigation_Facility, "Facility", "icoFacility16Image",
                              _facilityNavigationKeys.Where(nk => IsValidFacilityNodeKey(nk.Key))
                                                     .ToDictionary(x => x.Key, x => x.Value),
                              null);
    }

    /// <summary>
    /// Every key passes except FacilityResourceManagement. That key needs the
    /// AccessManagementLicence permission, scoped to the organization's Id when the organization is
    /// a facility and unscoped otherwise.
    /// </summary>
    private Boolean IsValidFacilityNodeKey(String key)
    {
      switch (key)
      {
        default:
          return true;

        case "FacilityResourceManagement":
          Guid? facilityId = null;
          if (_organization.IsFacility)
          {
            facilityId = _organization.Id;
          }

          return CheckSecurity(AdministrationPermission.AccessManagementLicence, facilityId);
      }
    }

    private NavigationItem CreateBusinessNode()
    {
      return CreateParentNode(Resource.Navigation_Business, "Business", "icoBusiness16Image", _businessNavigationKeys);
    }

    private NavigationItem CreateOperatingCompanyNode()
    {
      // Uses the same parent key "Business" and the same icon as the business node.
      return CreateParentNode(Resource.Navigation_OperatingCompany, "Business", "icoBusiness16Image", _operatingCompanyNavigationKeys);
    }

    private NavigationItem CreatePersonnelNode()
    {
      return CreateParentNode(Resource.Navigation_Personnel, "Personnel", "icoPersonnel16Image", _personnelNavigationKeys);
    }

    private NavigationItem CreateCompaniesNode()
    {
      return CreateParentNode(Resource.Navigation_Companies, "Companies", "icoCompanies16Image", _companiesNavigationKeys);
    }

    private NavigationItem CreateLaborNode()
    {
      return CreateParentNode(Resource.Navigation_Labor, "Labor", "icoLabor16Image", _laborNavigationKeys);
    }

    private NavigationItem CreateRuleBookNode()
    {
      return CreateParentNode(Resource.Navigation_RuleBook, "RuleBook", "icoRuleBook16Image", _ruleBookNavigationKeys);
    }

    private NavigationItem CreateSecurityNode()
    {
      return CreateParentNode(Resource.Navigation_Security, "Security", "icoSecurity16Image", _securityNavigationKeys);
    }

    private NavigationItem CreateTransferCenterConfigNode(NavigationNodeInfo nodeInfo)
    {
      // The real children come from the module's node info. ToDictionary throws ArgumentException
      // if two children share a key. The children carry TransferCenterAPI's full name as their
      // module name, so selecting them is reported under that module.
      return CreateParentNode(nodeInfo.DisplayName, nodeInfo.Key, Fusion.Resources.ResourceKeys.TransferCenter16Image,
          nodeInfo.Children.ToDictionary(n => n.Key, n => n.DisplayName),
          typeof(TransferCenterAPI).FullName);
    }

    private NavigationItem CreateStubTransferCenterConfigNode()
    {
      var image = GlobalResources.GetApplicationResource(Fusion.Resources.ResourceKeys.TransferCenter16Image) as System.Windows.Media.ImageSource;
      // The stub parent is keyed "TCStub" and starts with exactly one loading child, which
      // ReplaceStubTransferCenterChildNode later overwrites at index 0.
      var parentNode = new NavigationItem(TransferCenter.SharedTypes.Properties.Resources.TransferCenterDisplayName, "TCStub", _organization,
          TierLevel.ParentLevel, image: image)
      {
          ChildItems =
          {
              CreateStubTransferCenterChildNode(Resource.TransferCenterTempNode_Loading, _loadingTransferCenterKey),
          }
      };
      return parentNode;
    }

    private NavigationItem CreateStubTransferCenterChildNode(String nodeName, String nodeKey)
    {
      var childNode = new NavigationItem(nodeName, nodeKey, _organization, TierLevel.ChildLevel,
          typeof (TransferCenterAPI).FullName);
      return childNode;
    }

    private void ReplaceStubTransferCenterChildNode(String nodeName, String nodeKey)
    {
      var childNode = CreateStubTransferCenterChildNode(nodeName, nodeKey);
      // Relies on the stub having been created and still having its single child at index 0.
      _stubTCNode.ChildItems[0] = childNode;
    }
  }
}
