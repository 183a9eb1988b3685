/*
 * Link entity that places one tax rate group inside another, ordered by SequenceOrder.
 * TaxRateGroup.GetAllTaxRateTypes walks these links depth first through
 * AssignedTaxRateGroup.OtherTaxRateGroups, so the walk needs the assigned group object loaded, not
 * just its id.
 */
using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
  /// <summary>
  /// Describes a joint table that allows the user to assign a Tax Rate Group within another Tax Rate Group.
  /// </summary>
  [Serializable]
  public class TaxRateGroupAssignment : BaseEntity, ITaxRateGroupAssignment, ITaxRateRelationship
  {
    private int _sequenceOrder;
    private Guid _parentTaxRateGroupId;
    private Guid _assignedTaxRateGroupId;
    [Associate(nameof(_assignedTaxRateGroupId))]
    private TaxRateGroup _assignedTaxRateGroup;

    public TaxRateGroupAssignment() { }

    public TaxRateGroupAssignment(Guid id) : base(id) { }

    /// <summary>
    /// Sets only the ids and leaves AssignedTaxRateGroup null until the association is filled in.
    /// </summary>
    public TaxRateGroupAssignment(Guid id, Guid parentTaxRateGroupId, Guid assignedTaxRateGroupId, int sequenceOrder, SqlBinary timeStamp) : base(id)
    {
      _parentTaxRateGroupId = parentTaxRateGroupId;
      _assignedTaxRateGroupId = assignedTaxRateGroupId;
      _sequenceOrder = sequenceOrder;
      TimeStamp = timeStamp;
    }

    #region Properties

    public int SequenceOrder
    {
      get => _sequenceOrder;
      set => Set(ref _sequenceOrder, value);
    }

    public Guid ParentTaxRateGroupId
    {
      get => _parentTaxRateGroupId;
      set => Set(ref _parentTaxRateGroupId, value);
    }

    public Guid AssignedTaxRateGroupId
    {
      get => _assignedTaxRateGroupId;
      set => Set(ref _assignedTaxRateGroupId, value);
    }

    public TaxRateGroup AssignedTaxRateGroup
    {
      get => _assignedTaxRateGroup;
      set
      {
        // Compares references, so assigning the same instance again is skipped, while an equal but
        // distinct instance is still taken.
        if (ReferenceEquals(_assignedTaxRateGroup, value) == false)
        {
          _assignedTaxRateGroup = value;
          // Keeps the id in step with the object. Because Id is read here, the new value must not
          // be null. The field is written directly, so no AssignedTaxRateGroupId notice is raised.
          _assignedTaxRateGroupId = _assignedTaxRateGroup.Id;
          OnPropertyChanged(nameof(AssignedTaxRateGroup));
        }
      }
    }

    ITaxRateGroup ITaxRateGroupAssignment.AssignedTaxRateGroup => _assignedTaxRateGroup;

    #endregion Properties
  }
}
