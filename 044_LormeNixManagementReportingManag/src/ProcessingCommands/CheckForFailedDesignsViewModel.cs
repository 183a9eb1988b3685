/*
 * Backs the failed-design dialog. The constructor turns each (id, database id, reference) tuple
 * into a selectable row, sorts the rows by reference, and builds two heading texts from the
 * structure tuple. Check all and Uncheck all set IsSelected on every row, and OK asks the base
 * view model to close with a true result. After the dialog returns, the caller reads
 * ExcludedItemIds, which lists every row left unchecked. Rows start unchecked, so a user who only
 * presses OK excludes all of them.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Input;

  using LormeNix.Foundation.UI.ViewModel;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Management.Reporting.Entities;

  using Prism.Commands;

  public class CheckForFailedDesignsViewModel : EmptyViewModel
  {
    /// <summary>
    /// Filled once in the constructor and never replaced, so the commands and ExcludedItemIds all
    /// act on the same row instances.
    /// </summary>
    private EntityCollection<FailedDesignDisplayEntity> _failedDesignEntities;

    private DelegateCommand _okCommand;
    private DelegateCommand _checkAllCommand;
    private DelegateCommand _uncheckAllCommand;

    /// <summary>
    /// Set once in the constructor from resource formats; being readonly, the headings stay the
    /// same while the dialog is open.
    /// </summary>
    private readonly string _sourceStructureDescription;
    private readonly string _checkDesiredEntitiesDescription;

    public string SourceStructureDescription { 
      get
      { 
        return _sourceStructureDescription; 
      }
    }

    public string CheckDesiredEntitiesDescription { 
      get
      { 
        return _checkDesiredEntitiesDescription; 
      }
    }

    public EntityCollection<FailedDesignDisplayEntity> FailedDesignEntities { 
      get
      { 
        return _failedDesignEntities; 
      }
    }

    public ICommand OKCommand
    {
      get
      {
        return _okCommand;
      }
    }

    public ICommand CheckAllCommand
    {
      get
      {
        return _checkAllCommand;
      }
    }

    public ICommand UncheckAllCommand
    {
      get
      {
        return _uncheckAllCommand;
      }
    }

    /// <summary>
    /// Rebuilt on each read from the current checkbox states, so it reflects the user's final
    /// choices only when read after the dialog closes.
    /// </summary>
    public IEnumerable<Tuple<Guid, long>> ExcludedItemIds
    {
      get 
      {
        var excludedIds = new List<Tuple<Guid, long>>();

        foreach (FailedDesignDisplayEntity failedDesignEntity in _failedDesignEntities)
        {
          // An unchecked row is excluded; e.g. row A checked and row B unchecked yields only B's
          // (Id, DatabaseId) pair.
          if (!failedDesignEntity.IsSelected)
          {
            excludedIds.Add(new Tuple<Guid, long>(failedDesignEntity.Id, failedDesignEntity.DatabaseId));
          }
        }

        return excludedIds;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckForFailedDesignsViewModel"/> class.
    /// </summary>
    public CheckForFailedDesignsViewModel(IEnumerable<Tuple<Guid, long, string>> failedDesignEntities, Tuple<long, string, string> structureInfo)
    {
      // Both arguments are checked before any command or row is created, so a null argument
      // produces no partly built view model.
      if (failedDesignEntities == null)
      {
        throw new ArgumentNullException("failedDesignEntities");
      }

      if (structureInfo == null)
      {
        throw new ArgumentNullException("structureInfo");
      }

      _okCommand = new DelegateCommand(OnOK);
      _checkAllCommand = new DelegateCommand(OnCheckAll);
      _uncheckAllCommand = new DelegateCommand(OnUncheckAll);
      _failedDesignEntities = new EntityCollection<FailedDesignDisplayEntity>();
      // OrderBy is stable, so rows with equal references keep their input order.
      foreach (var failedDesign in failedDesignEntities.OrderBy(e => e.Item3))
      {
        _failedDesignEntities.Add(new FailedDesignDisplayEntity(failedDesign.Item1, failedDesign.Item2, failedDesign.Item3));
      }

      // Exactly one row selects the singular texts; zero rows or two or more fall to the plural
      // texts. Both formats receive structureInfo.Item2 and Item3 as arguments {0} and {1}.
      if (_failedDesignEntities.Count == 1)
      {
        _sourceStructureDescription = string.Format(ResourceHelper.GetResourceString("CheckForFailedDesignsWindow_SingleStructureReferenceInfo"), 
                                                    structureInfo.Item2, structureInfo.Item3);
        _checkDesiredEntitiesDescription = ResourceHelper.GetResourceString("CheckForFailedDesignsWindow_SingleCheckTrussesToInclude");
      }
      else
      {
        _sourceStructureDescription = string.Format(ResourceHelper.GetResourceString("CheckForFailedDesignsWindow_MultipleStructureReferenceInfo"), 
                                                    structureInfo.Item2, structureInfo.Item3);
        _checkDesiredEntitiesDescription = ResourceHelper.GetResourceString("CheckForFailedDesignsWindow_MultipleCheckTrussesToInclude"); 
      }
    }

    private void OnOK()
    {
      // The dialog must report true for the caller to keep the exclusions; any other result makes
      // the caller abort processing.
      OnRequestClose(true);
    }

    private void OnCheckAll()
    {
      ChangeEntitiesSelection(true);
    } 
    
    private void OnUncheckAll()
    {
      ChangeEntitiesSelection(false);
    }

    /// <summary>
    /// Shared by both bulk commands; each row is set through IsSelected rather than its field, so
    /// any change handling in the setter runs.
    /// </summary>
    private void ChangeEntitiesSelection(bool isSelected)
    {
      foreach (FailedDesignDisplayEntity failedDesignEntity in _failedDesignEntities)
      {
        failedDesignEntity.IsSelected = isSelected;
      }
    }
   }

    /// <summary>
    /// One selectable row: the id, database id and reference are fixed at construction, and only
    /// IsSelected can change.
    /// </summary>
    public class FailedDesignDisplayEntity : LormeNix.Foundation.Utilities.ObservableObject
    {
      #region private members

      private readonly Guid _id;
      private readonly long _databaseId;
      private readonly string _reference;
      /// <summary>
      /// Defaults to false, so every row starts unchecked.
      /// </summary>
      private bool _isSelected;

      #endregion private members

      #region public properties

      /// <summary>
      /// Gets the Id of the item.
      /// </summary>
      public Guid Id
      {
        get
        {
          return _id;
        }
      }
      
      /// <summary>
      /// Gets the database id of the item.
      /// </summary>
      public long DatabaseId
      {
        get
        {
          return _databaseId;
        }
      }

      /// <summary>
      /// gets the reference of the item.
      /// </summary>
      public string Reference
      {
        get
        {
          return _reference;
        }
      }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is selected.
      /// </summary>
      public bool IsSelected
      {
        get
        {
          return _isSelected;
        }
        set
        {
          // Goes through the base class Set helper with the property name instead of assigning the
          // field directly.
          Set(ref _isSelected, value, "IsSelected");
        }
      }

      #endregion public properties

      #region ctor

      public FailedDesignDisplayEntity(Guid id, long databaseId, string reference)
      {
        _id = id;
        _databaseId = databaseId;
        _reference = reference;
      }

      #endregion ctor
    }
}
