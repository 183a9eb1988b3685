/*
 * Cacheable entity that holds one stored value for a constant, owned by a configuration block. It
 * keeps the text value, an optional selection list item, the constant it belongs to, and the
 * owner's guid, database id and level. Each public setter assigns and calls OnPropertyChanged only
 * when the value differs. Through IDataTypeEntityValue it exposes SelectionListId as the value id
 * and ConstantId as the configuration id.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
  [Serializable]
  public class VariableValue : CacheableEntity, IParentId, IDataTypeEntityValue
  {
    private string _value;
    private Guid? _selectionListId;
    [Associate(nameof(_selectionListId))]
    private ApplicationSelectionListItem _selectionListItem;

    private Guid _constantId;
    [Associate(nameof(_constantId))]
    private Constant _constant;

    private Guid _ownerId;

    private long _ownerDbId; //This is the specific configuration block ID. It does not include version.
    private ApplyToLevel _ownerType; //This is the configuration block type.

    public VariableValue() { }

    /// <summary>
    /// Sets DatabaseId from variableValueDbId. The Constant and SelectionListItem objects stay null
    /// until they are associated.
    /// </summary>
    public VariableValue(Guid id,Guid constantId, Guid ownerId, string value, Guid? selectionListId, SqlBinary timeStamp, long ownerDbId, ApplyToLevel ownerType, long variableValueDbId) : base(id)
    {
      _constantId = constantId;
      _ownerId = ownerId;
      _value = value;
      _selectionListId = selectionListId;
      TimeStamp = timeStamp;
      _ownerDbId = ownerDbId;
      _ownerType = ownerType;
      DatabaseId = variableValueDbId;
    }

    public string Value
    {
      get => _value;
      set
      {
        if (_value != value)
        {
          _value = value;
          OnPropertyChanged(nameof(Value));
        }
      }
    }

    /// <summary>
    /// Changing the id alone neither clears nor replaces the Constant object.
    /// </summary>
    public Guid ConstantId
    {
      get => _constantId;
      set
      {
        if (_constantId != value)
        {
          _constantId = value;
          OnPropertyChanged(nameof(ConstantId));
        }
      }
    }

    public Constant Constant
    {
      get => _constant;
      set
      {
        if (_constant != value)
        {
          _constant = value;
          // Reads the new value's Id, so the value must not be null. The field is written
          // directly, so no ConstantId notice is raised.
          _constantId = _constant.Id;
          OnPropertyChanged(nameof(Constant));
        }
      }
    }

    public Guid? SelectionListId
    {
      get => _selectionListId;
      set
      {
        if (_selectionListId != value)
        {
          _selectionListId = value;
          OnPropertyChanged(nameof(SelectionListId));
        }
      }
    }

    public ApplicationSelectionListItem SelectionListItem
    {
      get => _selectionListItem;
      set
      {
        if (_selectionListItem != value)
        {
          _selectionListItem = value;
          // Unlike Constant, this setter accepts null and clears the id.
          _selectionListId = value?.Id;
          OnPropertyChanged(nameof(SelectionListItem));
        }
      }
    }

    public Guid OwnerId
    {
      get => _ownerId;
      set
      {
        if (_ownerId != value)
        {
          _ownerId = value;
          OnPropertyChanged(nameof(OwnerId));
        }
      }
    }

    /// <summary>
    /// Always throws NotSupportedException, so callers going through the interface must not read
    /// DataType.
    /// </summary>
    DataType IDataTypeEntityValue.DataType => throw new NotSupportedException();

    /// <summary>
    /// Writes through the public SelectionListId setter, so the change notice is raised.
    /// </summary>
    Guid? IDataTypeEntityValue.ValueId { get { return this.SelectionListId; } set { this.SelectionListId = value; } }

    Guid IDataTypeEntityValue.ConfigurationId { get { return this.ConstantId; } }

    public long OwnerDbId { get => _ownerDbId; set { if (_ownerDbId != value) { _ownerDbId = value; OnPropertyChanged(nameof(OwnerDbId)); } } }

    /// <summary>
    /// configuration block level type
    /// </summary>
    public ApplyToLevel OwnerType { get => _ownerType; set { if (_ownerType != value) { _ownerType = value; OnPropertyChanged(nameof(OwnerType)); } } }

    #region IParent<Guid> Members
    /// <summary>
    /// ParentId is the owner's guid, not OwnerDbId.
    /// </summary>
    public Guid ParentId => _ownerId;
    #endregion
  }
}
