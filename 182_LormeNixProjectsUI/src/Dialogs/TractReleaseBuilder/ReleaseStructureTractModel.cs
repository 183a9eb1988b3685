/*
 * Holds one structure's state in the tract release dialog: the quote structure, whether the
 * structure stays linked to its master, the site-specific options it can take and the ids of the
 * chosen ones. Setters go through Set, which raises change notifications. Some setters also raise
 * notifications for properties that depend on them. Assigning a new SelectedOptions list turns off
 * the master link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Databinding;
using LormeNix.Foundation.UI.API;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Structure = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
  public class ReleaseStructureTractModel : StructureTractModel
  {
    /// <summary>
    /// One numbering-system manager is fetched once for the type and passed to every base
    /// constructor call.
    /// </summary>
    private static readonly NumberingSystemManagerBC nsmbc = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, Administration.BusinessEntities.SystemConfiguration.NumberingSystem>();


    private Structure _quoteStructure;
    private bool _areOptionsAvailable;
    /// <summary>
    /// Starts true; in this class only the SelectedOptions setter turns it off.
    /// </summary>
    private bool _isLinkedToMaster = true;
    private List<ISiteSpecificOptionsModel> _options = new List<ISiteSpecificOptionsModel>();
    private List<Guid> _selectedOptions = new List<Guid>();


    public ReleaseStructureTractModel(Structure structure, OrderTransaction transaction, Project project)
      : base(structure, transaction, project, nsmbc)
    { }

    public Structure QuoteStructure
    {
      get { return _quoteStructure; }
      set { Set(ref _quoteStructure, value); }
    }

    /// <summary>
    /// Editable when the entity has no database id yet or its structure records a quote structure
    /// id.
    /// </summary>
    public bool IsModelEditable => Entity.DatabaseId == null || ((Structure)Entity).QuoteStructureDbId != null;

    public bool IsLinkedToMaster
    {
      get { return _isLinkedToMaster; }
      set { Set(ref _isLinkedToMaster, value); }
    }

    public List<ISiteSpecificOptionsModel> Options
    {
      get { return _options; }
      set
      {
        Set(ref _options, value);
        // Raises AreOptionsAvailable, but that property reads its own field, so its value changes
        // only when it is assigned directly.
        OnPropertyChanged("AreOptionsAvailable");
      }
    }

    public List<Guid> SelectedOptions
    {
      get { return _selectedOptions; }
      set
      {
        // The master link is dropped only when Set reports a change, yet HasSelectedOptions is
        // notified on every assignment.
        if (Set(ref _selectedOptions, value))
          IsLinkedToMaster = false;
        
        OnPropertyChanged("HasSelectedOptions");
      }
    }

    public bool AreOptionsAvailable
    {
      get { return _areOptionsAvailable; }
      set { Set(ref _areOptionsAvailable, value); }
    }

    /// <summary>
    /// Reads the list itself, so it also reflects in-place changes, though these raise no
    /// notification.
    /// </summary>
    public bool HasSelectedOptions => _selectedOptions.Any();
  }
}
