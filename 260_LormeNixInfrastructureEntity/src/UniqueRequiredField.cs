/*
 * An entity describing one property of a business entity that must be filled in and unique: its
 * display and internal names, old and new values, an error code, a validation flag, a maximum
 * length, two auto-generate flags, and a list of nested fields of the same kind. Every public
 * setter goes through BaseEntity's Set, passing the property's name. Nested fields are exposed
 * only through a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public class UniqueRequiredField : BaseEntity
  {
    #region Fields

    private string _propertyDisplayName;
    private string _propertyName;
    private string _oldValue;
    private string _newValue;
    private string _errorCode;
    private BaseEntity _businessEntity;
    private bool _isValidationError;
    private bool? _isAutoGenerate;
    private bool? _isAutoGenerateKeeping;
    private int _maxLength;
    /// <summary>
    /// Created once and never replaced; nothing in this class adds to it.
    /// </summary>
    private EntityCollection<UniqueRequiredField> _childUniqueRequiredFields = new EntityCollection<UniqueRequiredField>();
    #endregion
    #region Constructors

    /// <summary>
    /// The string fields start empty here, whereas the other constructors leave the old value, new
    /// value and error code null.
    /// </summary>
    public UniqueRequiredField()
    {
      _propertyDisplayName = String.Empty;
      _propertyName = String.Empty;
      _oldValue = String.Empty;
      _newValue = String.Empty;
      _errorCode = String.Empty;
    }

    /// <summary>
    /// The cast to bool? selects the protected overload instead of calling this constructor again.
    /// </summary>
    public UniqueRequiredField(BaseEntity entity, String propertyDisplayName, String propertyName, Boolean isAutoGenerate, int maxLength)
      : this(entity, propertyDisplayName, propertyName, (bool?)isAutoGenerate, maxLength)
    {
    }

    /// <summary>
    /// A null auto-generate flag means no setting was given.
    /// </summary>
    public UniqueRequiredField(BaseEntity entity, String propertyDisplayName, String propertyName, int maxLength)
      : this(entity, propertyDisplayName, propertyName, null, maxLength)
    {
    }

    protected UniqueRequiredField(BaseEntity entity, String propertyDisplayName, String propertyName, bool? isAutoGenerate, int maxLength)
    {
      _businessEntity = entity;
      _propertyDisplayName = propertyDisplayName;
      _propertyName = propertyName;
      _isAutoGenerate = isAutoGenerate;
      // Both flags start from the same value and can be changed separately afterwards.
      _isAutoGenerateKeeping = isAutoGenerate;
      _maxLength = maxLength;
    }
    #endregion

    #region Public Properties

    public String NewValue
    {
      get { return _newValue; }
      set { Set(ref _newValue, value, "NewValue"); }
    }

    public String ErrorCode
    {
      get { return _errorCode; }
      set { Set(ref _errorCode, value, "ErrorCode"); }
    }

    public String OldValue
    {
      get { return _oldValue; }
      set { Set(ref _oldValue, value, "OldValue"); }
    }

    public String PropertyName
    {
      get { return _propertyName; }
      set { Set(ref _propertyName, value, "PropertyName"); }
    }

    public String PropertyDisplayName
    {
      get { return _propertyDisplayName; }
      set { Set(ref _propertyDisplayName, value, "PropertyDisplayName"); }
    }

    public IReadOnlyList<UniqueRequiredField> ChildUniqueRequiredFields
    { get { return new ReadOnlyObservableCollection<UniqueRequiredField>(_childUniqueRequiredFields); } }

    public Boolean IsValidationError
    {
      get { return _isValidationError; }
      set { Set(ref _isValidationError, value, "IsValidationError"); }
    }

    public bool? IsAutoGenerate
    {
      get { return _isAutoGenerate; }
      set { Set(ref _isAutoGenerate, value, "IsAutoGenerate"); }
    }

    public bool? IsAutoGenerateKeeping
    {
      get { return _isAutoGenerateKeeping; }
      set { Set(ref _isAutoGenerateKeeping, value, "IsAutoGenerateKeeping"); }
    }

    public int MaxLength
    {
      get { return _maxLength; }
      set { Set(ref _maxLength, value, "MaxLength"); }
    }

    public BaseEntity BusinessEntity
    {
      get { return _businessEntity; }
      set { Set(ref _businessEntity, value, "BusinessEntity"); }
    }
    #endregion
  }
}
