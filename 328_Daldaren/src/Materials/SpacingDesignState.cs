/*
 * Records the design status of inventory materials for each pairing of spacing and ply count: a
 * SpacingStatusGroup holds ply/status pairs for one spacing, a SpacingDesignState holds the groups
 * for one material, and SpacingDesignStates holds the states. Every lookup takes the same path:
 * state by material ID, then the first group whose spacing lies within Units.ToleranceDistance,
 * then the pair with the ply. A miss at any level yields Undesigned. Copy constructors rebuild the
 * nested arrays level by level. SameContents compares them position by position, so equal content
 * stored in a different order does not match.
 */
using System;
using System.Diagnostics;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
  [Serializable]
  public class SpacingStatusGroup : IPersist
  {
    /// <summary>
    /// Spacing these statuses apply to; lookups match it within Units.ToleranceDistance, not
    /// exactly.
    /// </summary>
    float _spacing;
    PlyStatusPair[] _plyStatusPairs; 

    public float Spacing
    {
      get { return _spacing; }
    }

    public PlyStatusPair[] PlyStatusPairs
    {
      get { return _plyStatusPairs; }
    }

    public SpacingStatusGroup(float spacing, PlyStatusPair[] plyStatusPairs)
    {
      _spacing = spacing;
      _plyStatusPairs = plyStatusPairs;
    }

    public SpacingStatusGroup(SpacingStatusGroup spacingStatusGroup)
    {
      _spacing = spacingStatusGroup._spacing;
      // Array.Clone makes a new array holding the same elements, so putting a different element
      // into one group's array leaves the other group's array unchanged.
      _plyStatusPairs = (PlyStatusPair[])spacingStatusGroup._plyStatusPairs.Clone();
    }

    /// <summary>
    /// Linear search returns the first pair with this ply. A ply with no pair reads as Undesigned,
    /// the same as a ply recorded as Undesigned.
    /// </summary>
    public Lormenix.Design.MaterialDesignStatus GetDesignStatus(byte ply)
    {
      for (int i = 0; i < _plyStatusPairs.Length; ++i)
      {
        if (_plyStatusPairs[i].Ply == ply) return _plyStatusPairs[i].Status;
      }
      return Lormenix.Design.MaterialDesignStatus.Undesigned;
    }

    public bool SameContents(SpacingStatusGroup group)
    {
      if (object.ReferenceEquals(this, group))
        return true;

      // Spacings match when they differ by at most Units.ToleranceDistance. Pairs must then match
      // index by index, so plies {1, 2} and {2, 1} with the same statuses compare unequal.
      if (Math.Abs(_spacing - group._spacing) <= Units.ToleranceDistance && _plyStatusPairs.Length == group._plyStatusPairs.Length)
      {
        for (int i = 0; i < _plyStatusPairs.Length; ++i)
        {
          if (_plyStatusPairs[i].Ply != group._plyStatusPairs[i].Ply || _plyStatusPairs[i].Status != group._plyStatusPairs[i].Status)
            return false;
        }

        return true;
      }

      return false;
    }


    #region SERIALIZATION

    private SpacingStatusGroup(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }


    #endregion SERIALIZATION
  }


  [Serializable]
  public class SpacingDesignState : IPersist
  {

    MaterialApplicationCategory _appCat;
    InventoryMaterial _material;
    /// <summary>
    /// Whether the material is laid flat; set by the constructor or InternalSetIsFlat and read by
    /// SelectedMaterial.
    /// </summary>
    bool _isFlat;

    SpacingStatusGroup[] _spacingStatusGroups;

    [Conditional("DEBUG")]
    public static void CheckSpacing(SpacingStatusGroup[] spacingStatusGroups, string msg)
    {
      // Validation
      for (int i = 0; i < spacingStatusGroups.Length; ++i )
      {
        float sp1 = spacingStatusGroups[i].Spacing;
        for (int j = i + 1; j < spacingStatusGroups.Length; ++j)
        {
          float sp2 = spacingStatusGroups[j].Spacing;
          if (Math.Abs(sp1 - sp2) < Units.ToleranceDistance)
          {
          }
        }
      }
    }


    public MaterialApplicationCategory AppCat
    {
      get { return _appCat; }
    }

    internal InventoryMaterial Material
    {
      get { return _material; }
    }

    internal bool IsFlat
    {
      get { return _isFlat; }
    }

    internal void InternalSetIsFlat(bool isFlat)
    {
      _isFlat = isFlat;
    }


    public IMaterial SelectedMaterial
    {
      get
      {
        // Two questions:
        //    1. Is the material flat?
        //    2. Is material considered flat, in other words, does the app cat rotate the material automatically
        // E.G.: The material is flat and it is considered flat, do nothing
        // E.G.: The material is flat and it is considered vertical, ask the factory to reverse it
        bool isAutoRotatedMaterial = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
        // The factory is asked to rotate only when flatness and auto-rotation disagree. For
        // example, flat with no auto-rotation gives true, and flat with auto-rotation gives false.
        return MaterialsFactory.CreateMaterialInstance(_material, this.IsFlat != isAutoRotatedMaterial);
      }
    }

    public SpacingStatusGroup[] SpacingStatusGroups
    {
      get { return _spacingStatusGroups; }
    }

    internal SpacingDesignState(MaterialApplicationCategory appCat,
                                InventoryMaterial material, bool isFlat,
                               SpacingStatusGroup[] spacingStatusGroups)
    {
      _appCat = appCat;
      _material = material;
      _isFlat = isFlat;
      _spacingStatusGroups = spacingStatusGroups;
    }

    public SpacingDesignState(SpacingDesignState spacingDesignState)
    {
      _appCat = spacingDesignState._appCat;
      _material = spacingDesignState._material;
      _isFlat = spacingDesignState._isFlat;
      // Each group goes through SpacingStatusGroup's copy constructor, so the new state owns
      // separate group objects and ply arrays. The _material reference is shared with the source.
      int sz = spacingDesignState._spacingStatusGroups.Length;
      _spacingStatusGroups = new SpacingStatusGroup[sz];
      for (int i = 0; i < sz; ++i)
      {
        _spacingStatusGroups[i] =
          new SpacingStatusGroup(spacingDesignState._spacingStatusGroups[i]);
      }
    }

    public Lormenix.Design.MaterialDesignStatus GetDesignStatus(float spacing, byte ply)
    {
      foreach (SpacingStatusGroup group in _spacingStatusGroups)
      {
        // Only the first group within tolerance is searched. The break below means a ply missing
        // from that group returns Undesigned, even if a later group with a close spacing lists it.
        if (Math.Abs(group.Spacing - spacing) <= Units.ToleranceDistance)
        {
          foreach (PlyStatusPair p in group.PlyStatusPairs)
          {
            if (p.Ply == ply)
              return p.Status;
          }

          break;
        }
      }

      return Lormenix.Design.MaterialDesignStatus.Undesigned;
    }

    public PlyStatusPair[] GetPlyStatusPairs(float spacing)
    {
      foreach (SpacingStatusGroup group in _spacingStatusGroups)
      {
        if (Math.Abs(group.Spacing - spacing) <= Units.ToleranceDistance)
          return group.PlyStatusPairs;
      }

      // A new empty array when no group's spacing is within tolerance.
      return new PlyStatusPair[0];
    }


    public bool SameContents(SpacingDesignState state)
    {
      if (object.ReferenceEquals(this, state))
        return true;

      // Materials match by ID alone, and the groups must appear in the same order in both states.
      if (_appCat == state._appCat && _material.ID == state._material.ID
        && _isFlat == state._isFlat && _spacingStatusGroups.Length == state._spacingStatusGroups.Length)
      {
        for (int i = 0; i < _spacingStatusGroups.Length; ++i)
        {
          if (!_spacingStatusGroups[i].SameContents(state._spacingStatusGroups[i]))
            return false;
        }
        return true;
      }
      return false;
    }


    #region SERIALIZATION

    private SpacingDesignState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      MaterialApplicationCategory actualAppCat = _appCat;
      // The legacy-safe category is swapped in only while DataOut writes the fields, then put
      // back. In memory the object keeps its actual category, and only the stream carries the
      // converted one.
      _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);

      SerializeHelper.DataOut(this, info, context);

      _appCat = actualAppCat;
    }


    #endregion SERIALIZATION


  };


  [Serializable]
  public class SpacingDesignStates : System.Collections.Generic.IEnumerable<SpacingDesignState>, IPersist
  {
    SpacingDesignState[] _states;

    public int Count
    { 
      get { return _states.Length; }
    }

    public SpacingDesignStates()
    {
      _states = new SpacingDesignState[0];
    }

    public SpacingDesignStates(SpacingDesignState[] states)
    {
      // Keeps the caller's array itself. Later changes to that array's elements show through this
      // collection.
      _states = states;
    }

    public SpacingDesignStates(SpacingDesignStates materialDesignStates)
    {
      // Deep copy: each state is rebuilt with SpacingDesignState's copy constructor, down to the
      // ply arrays.
      int count = materialDesignStates._states.Length;
      _states = new SpacingDesignState[count];
      for (int i = 0; i < count; ++i)
      {
        _states[i] = new SpacingDesignState(materialDesignStates._states[i]);
      }
    }

    public bool SameContents(SpacingDesignStates materialDesignStates)
    {
      if (object.ReferenceEquals(this, materialDesignStates))
        return true;

      // Order-sensitive: the same states in a different order compare unequal.
      if (_states.Length == materialDesignStates._states.Length)
      {
        for (int i = 0; i < _states.Length; ++i)
        {
          if (!_states[i].SameContents(materialDesignStates._states[i]))
            return false;
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// Same search path as SpacingDesignState.GetDesignStatus, started from the material's ID. Each
    /// break stops at the first match on its level. For example, if the matching state has groups
    /// at 16 and 24 and the ply is absent from the 16 group, a spacing near 16 returns Undesigned
    /// without looking at 24.
    /// </summary>
    public Lormenix.Design.MaterialDesignStatus Status(IInventoryMaterial material, byte ply, float spacing)
    {
      Lormenix.Design.MaterialDesignStatus status = Lormenix.Design.MaterialDesignStatus.Undesigned;
      foreach (SpacingDesignState state in _states)
      {
        if (state.Material.ID == material.ID)
        {
          foreach (SpacingStatusGroup group in state.SpacingStatusGroups)
          {
            if (Math.Abs(group.Spacing - spacing) <= Units.ToleranceDistance)
            {
              foreach (PlyStatusPair p in group.PlyStatusPairs)
              {
                if (p.Ply == ply)
                {
                  status = p.Status;
                  break;
                }
              }
              break;
            }
          }
          break;
        }
      }

      return status;
    }

    /// <summary>
    /// Returns the first state whose material ID equals id, or null when none does.
    /// </summary>
    internal SpacingDesignState this[Guid id]
    {
      get
      {
        foreach (SpacingDesignState state in _states)
        {
          if (state.Material.ID == id)
            return state;
        }
        return null;
      }
    }


    #region Implementation of IEnumerable

    public System.Collections.Generic.IEnumerator<SpacingDesignState> GetEnumerator()
    {
      // An iterator that yields states in array order; it runs only as the caller enumerates.
      for (int i = 0; i < _states.Length; ++i)
      {
        yield return _states[i];
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region SERIALIZATION

    private SpacingDesignStates(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }


    #endregion SERIALIZATION
  }

}
