/*
 * Tracks where a change-detection walk is (parent entity and field) and records every entity,
 * parent and field combination it has already visited, so a recursive walk over an entity graph
 * can stop on repeats. Field and FieldName keep each other in sync lazily: setting one clears the
 * other, and the FieldInfo is resolved by reflection on the first read. Cloning is memberwise, so
 * a clone gets its own parent and field but shares the same visit history set with the context it
 * came from.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.Entity
{
  public class ChangeDetectionContext : ICloneable
  {
    public ChangeDetectionContext(ChangeDetectionMethod method)
    {
      _changeDetectionMethod = method;
    }

    public ChangeDetectionMethod ChangeDetectionMethod
    {
      get { return _changeDetectionMethod; }
    }

    public BaseEntity Parent
    {
      get
      {
        return _parent;
      }
      set
      {
        _parent = value;
      }
    }

    public FieldInfo Field
    {
      get
      {
        // A lookup runs only while a name is pending; an empty name means "no field", so a cleared
        // or failed lookup is not retried on every read.
        if (_field == null && _parent != null && _fieldName != string.Empty)
        {
          // Assigning through the setter rather than the backing field matters: a found field sets
          // the name to null, and a failed lookup (null) sets it to empty, which stops further
          // lookups.
          Field = ReflectionHelper.GetField(_parent, _fieldName);
        }

        return _field;
      }
      set
      {
        _field = value;
        // While a FieldInfo is held the name is kept null, because FieldName then reads the name
        // from the field itself.
        _fieldName = _field == null ? string.Empty : null;
      }
    }

    public string FieldName
    {
      get
      {
        if (_field != null)
        {
          return _field.Name;
        }

        return _fieldName;
      }

      set
      {
        _fieldName = value ?? string.Empty;
        _field = null;
      }
    }

    public bool HasEncountered(BaseEntity entity)
    {
      // HashSet.Add returns false for a key already present, so this returns true on a repeat
      // visit and also records the key on the first one.
      return !_history.Add(new HistoryKey(entity.Id, Parent, FieldName));
    }

    object ICloneable.Clone()
    {
      return MemberwiseClone();
    }

    public ChangeDetectionContext Clone()
    {
      return (ChangeDetectionContext)MemberwiseClone();
    }

    /// <summary>
    /// Keys store the parent's Id rather than the parent object, so two parent instances with the
    /// same Id count as the same location.
    /// </summary>
    private class HistoryKey : IEquatable<HistoryKey>
    {
      public HistoryKey(Guid entityId, BaseEntity parent, string fieldName)
      {
        _entityId = entityId;
        _parentId = parent?.Id;
        _fieldName = fieldName ?? string.Empty;

        // The hash combines the three parts as h = h*33 xor next, since (h << 5) + h is h*32 + h;
        // a null parent id contributes 0.
        _hashCode = _entityId.GetHashCode();
        _hashCode = ((_hashCode << 5) + _hashCode) ^ _parentId.GetHashCode();
        _hashCode = ((_hashCode << 5) + _hashCode) ^ _fieldName.GetHashCode();
      }

      public Guid EntityId
      {
        get { return _entityId; }
      }

      public Guid? ParentId
      {
        get { return _parentId; }
      }

      public string FieldName
      {
        get { return _fieldName; }
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as HistoryKey);
      }

      public override int GetHashCode()
      {
        return _hashCode;
      }

      public bool Equals(HistoryKey other)
      {
        if (other != null)
        {
          return _entityId == other._entityId
            && _parentId == other._parentId
            && _fieldName == other._fieldName;
        }

        return false;
      }

      private readonly int _hashCode;
      private readonly Guid _entityId;
      private readonly Guid? _parentId;
      private readonly string _fieldName;
    }

    private FieldInfo _field;
    private BaseEntity _parent;
    private string _fieldName = string.Empty;
    private readonly ChangeDetectionMethod _changeDetectionMethod;
    private readonly HashSet<HistoryKey> _history = new HashSet<HistoryKey>();
  }
}
