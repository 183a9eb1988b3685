using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Analogs.Analysis;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.DesignData;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Information;
using LormeNix.Loading;
using LormeNix.ModeledTruss;
using LormeNix.Persistence.Utilities;


namespace LormeNix.Truss
{
  /// <summary>
  /// A snapshot of the bearing fields used to decide whether two design conditions share the same
  /// supports.
  /// </summary>
  [Serializable]
  internal class ComparisonBearing
  {
    private Point2D _start;
    private Point2D _end;
    private SupportType _supportType;
    private SnapDirection _snap;
    private Justification _justification;
    private SupportingEntityType _supportingEntityType;

    public ComparisonBearing(StandaloneBearingData bearingData)
    {
      _start = bearingData.Start;
      _end = bearingData.End;
      _supportType = bearingData.SupportType ;
      _snap = bearingData.SnapDirection;
      _justification = bearingData.Justification;
      _supportingEntityType = bearingData.SupportingEntityType;
    }

    /// <summary>
    /// Ends must match to within a sixteenth of an inch. Support type, supporting entity, snap
    /// direction and justification must match exactly.
    /// </summary>
    public bool AreEqual(ComparisonBearing other) 
    {
      if (!Point2DUtils.AreSame(_start, other._start, Tolerance.SixteenthInch))
      {
        return false;
      }
      if (!Point2DUtils.AreSame(_end, other._end, Tolerance.SixteenthInch))
      {
        return false;
      }
      if (_supportType != other._supportType || _supportingEntityType != other._supportingEntityType || _snap != other._snap)
      {
        return false;
      }
      if (_justification != other._justification)
      {
        return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Represents a unique design condition.
  /// </summary>
  [Serializable]
  public class DesignCondition
  {
    private int _plies;
    private StructureLoads _userLoads;
    private float _spacing;
    private BearingCollection _bearings;
    private LoadCaseList _loadCases;
    private List<ComparisonBearing> _comparisonBearings;


    private StructureTrussConnections _connections;
    private DragLoadCondArray _dragLoads;
    private CountryLoadingOptions _loadingOptions;
    private ResultantData _conditionResults;
    private bool _useRepetitiveStress;
    private string _trussName;
    /// <summary>
    /// Constructs a new design condition for the given truss.
    /// </summary>
    /// <param name="userLoads">Truss loads.</param>
    /// <param name="spacing">Truss spacing.</param>
    /// <param name="trussName">The name of the truss.</param>
    /// <param name="useRepetitiveStress">True to establish truss replication, false otherwise.</param>
    /// <param name="bearings">Bearing locations, type, and support type.</param>
    /// <param name="comparisonBearings">Bearing data used to compare design conditions.</param>
    /// <param name="loadCases">The load cases.</param>
    /// <param name="connections">Support connections.</param>
    /// <param name="loadingOptions">The loading options.</param>
    public DesignCondition(StructureLoads userLoads,
      float spacing,
      string trussName,
      bool useRepetitiveStress,
      BearingCollection bearings,
      List<StandaloneBearingData> comparisonBearings,
      LoadCaseList loadCases,
      StructureTrussConnections connections,
      CountryLoadingOptions loadingOptions)
    {
      _userLoads = userLoads;
      _spacing = spacing; 
      _useRepetitiveStress = useRepetitiveStress;
      _bearings = bearings;
      _conditionResults = null;
      _loadCases = loadCases;
      _connections = connections;
      _loadingOptions = loadingOptions;
      _dragLoads = new DragLoadCondArray();
      _comparisonBearings = new List<ComparisonBearing>();
      foreach (StandaloneBearingData b in comparisonBearings)
      {
        _comparisonBearings.Add(new ComparisonBearing(b));
      }
      _trussName = trussName;
    }

    public void Update(StructureLoads userLoads, 
      float spacing, 
      string trussName, 
      bool useRepetitiveStress, 
      BearingCollection bearings, 
      List<StandaloneBearingData> comparisonBearings, 
      LoadCaseList loadCases,
      StructureTrussConnections connections, 
      CountryLoadingOptions loadingOptions)
    {
      _userLoads = userLoads;
      _spacing = spacing;
      _useRepetitiveStress = useRepetitiveStress;
      _bearings = bearings;
      _loadCases = loadCases;
      _loadingOptions = loadingOptions;
      // Update clears the drag loads. AreEqual then treats them as equal only to another condition
      // whose drag loads are also null.
      _dragLoads = null;
      _comparisonBearings = new List<ComparisonBearing>();
      foreach (StandaloneBearingData b in comparisonBearings)
      {
        _comparisonBearings.Add(new ComparisonBearing(b));
      }

      _connections = connections;

      _trussName = trussName;
    }

    public void UpdateConditionBracingResults(MemberList members, ExtendedList<LateralBrace> braces)
    {
      // Does nothing until results have been assigned. The braces are cloned so later edits by the
      // caller do not reach the stored results.
      if (_conditionResults != null)
      {
        _conditionResults.SaveMemberBracingData(members);
        _conditionResults.LateralBraces = (ExtendedList<LateralBrace>)braces.Clone();
      }
    }

    /// <summary>
    /// Gives this condition its own copy of the bearings so that rebuilding does not change a
    /// collection that may be shared.
    /// </summary>
    public void PrepareForRebuild()
    {
      _bearings = (BearingCollection)_bearings.Clone();
    }

    public StructureTrussConnections Connections { get { return _connections;} }
    /// <summary>
    /// Returns the truss loads for read-only purposes.
    /// </summary>
    public StructureLoads UserLoads { get { return _userLoads; } }
    /// <summary>
    /// Returns the number of plies.
    /// </summary>
    public int Plies { get { return _plies; } }
    /// <summary>
    /// Returns the truss spacing.
    /// </summary>
    public float Spacing { get { return _spacing; } }

    /// <summary>
    /// Returns the bearing locations for read-only purposes.
    /// </summary>
    public BearingCollection Bearings
    {
      get { return _bearings; }
      set { _bearings = value; }
    }
    /// <summary>
    /// Returns the load cases for read-only purposes.
    /// </summary>
    public LoadCaseList LoadCases
    {
      get { return _loadCases; }
      set { _loadCases = value; }
    }

    /// <summary>
    /// Returns the drag load array for read-only purposes.
    /// </summary>
    public DragLoadCondArray DragLoads
    {
      // When loading options are present, their drag load array takes the place of this
      // condition's own drag loads.
      get { if (_loadingOptions == null) { return _dragLoads; } return _loadingOptions.DragLoadConditionArray; }
    }

    /// <summary>
    /// Returns the loading options object for read-only purposes
    /// </summary>
    public CountryLoadingOptions LoadingOptions
    {
      get { return _loadingOptions; }
    }

    /// <summary>
    /// Determines whether or not stress increases due to truss replication should be taken into account.
    /// </summary>
    public bool UseRepetitiveStress
    {
      get { return _useRepetitiveStress; }
      set { _useRepetitiveStress = value; }
    }
    /// <summary>
    /// Returns the ResultantData associated with this design condition for read-only purposes.
    /// </summary>
    public ResultantData ConditionResults
    {
      get { return _conditionResults; }
      set { _conditionResults = value; }
    }

    public string TrussName
    {
      get { return _trussName; }
      set { _trussName = value; }
    }
    /// <summary>
    /// Indicates whether or no the given design condition object is equal to this one.
    /// </summary>
    /// <param name="condition">The design condition to compare against.</param>
    /// <returns>True if the specified condition is equal to this one, false otherwise.</returns>
    public bool AreEqual(DesignCondition condition)
    {
      bool AreLoadingOptionsEqual()
      {
        // Loading options are equal when both are null, or when both are present and Equals holds.
        // If only one is null, the conditions differ.
        if (_loadingOptions != null && condition._loadingOptions != null)
        {
          if (!_loadingOptions.Equals(condition._loadingOptions))
          {
            return false;
          }
        }
        else if (_loadingOptions != null || condition._loadingOptions != null)
        {
          return false;
        }
        return true;
      }

      bool AreDragLoadsEqual()
      {
        if (_dragLoads == null && condition._dragLoads == null)
        {
          return true;
        }
        else if (_dragLoads == null || condition._dragLoads == null)
        {
          return false;
        }
        else
        {
          // Each drag load must have an equal counterpart in the other list. Only the counts are
          // compared, so duplicates are not matched one to one.
          if (_dragLoads.Count != condition._dragLoads.Count)
          {
            return false;
          }
          foreach (DragLoadCondition dl in _dragLoads)
          {
            bool found = false;
            foreach (DragLoadCondition cdl in condition._dragLoads)
            {
              if (dl.Equals(cdl))
              {
                found = true;
                break;
              }
            }
            if (!found)
            {
              return false;
            }
          }
        }
        return true;
      }

      bool AreConnectionsEqual()
      {
        // Only connections that support the truss, have the default support type and carry a
        // designable connector take part in the comparison.
        List<StructureTrussConnection> tcs = _connections.TrussConnections.Where (c => IsDesignable(c)).ToList();
        List<StructureTrussConnection> ctcs = condition._connections.TrussConnections.Where(c => IsDesignable(c)).ToList();
        if (tcs.Count != ctcs.Count)
        {
          return false;
        }
        foreach (StructureTrussConnection tc in ctcs)
        {
          StructureTrussConnection found = tcs.FirstOrDefault(c => c.AreSame(tc));
          if (found == null)
          {
            return false;
          }
        }
        return true;
      }

      bool AreBearingsEqual()
      {
        // Counts come from the bearing collections, while matching uses the comparison snapshots.
        // Each snapshot must find an equal bearing in the other condition.
        if (_bearings.Count != condition._bearings.Count)
        {
          return false;
        }
        foreach (ComparisonBearing b in _comparisonBearings)
        {
          bool found = false;
          foreach (ComparisonBearing cb in condition._comparisonBearings)
          {
            if (b.AreEqual(cb))
            {
              found = true;
              break;
            }
          }
          if (!found) 
          {
            return false;
          }
        }
        return true;
      }


      // Cheaper checks run before the list comparisons, so a mismatch is found early.
      if (ReferenceEquals(this, condition))
      {
        return true;
      }

      if (condition is null)
      {
        return false;
      }

      if (_useRepetitiveStress != condition._useRepetitiveStress)
      {
        return false;
      }

      if (!Tolerance.IsNearEqual(_spacing, condition._spacing))
      {
        return false;
      }

      if (!_userLoads.AreSame(condition._userLoads))
      {
        return false;
      }

      if (!AreConnectionsEqual())
      {
        return false;
      }

      if (!AreBearingsEqual())
      {
        return false;
      }

      if (!AreDragLoadsEqual())
      {
        return false;
      }

      if (!AreLoadingOptionsEqual())
      {
        return false;
      }

      if (_trussName != condition._trussName) 
      {
        return false;
      }
 
      return true;
    }
    /// <summary>
    /// Returns an indication of whether or not the specified object is equal to this one.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns>True if the object is equal to this one, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      return AreEqual((DesignCondition)obj);
    }
    /// <summary>
    /// Returns an indication of whether or not the two conditions are equivalent.
    /// </summary>
    /// <param name="condition1">One of the conditions to compare.</param>
    /// <param name="condition2">The other condition to compare.</param>
    /// <returns>True if the conditions are equivalent, false otherwise.</returns>
    public static bool operator ==(DesignCondition condition1, DesignCondition condition2)
    {
      if (condition1 is null) return condition2 is null;

      if (condition2 is null) return false;

      return condition1.AreEqual(condition2);
    }
    /// <summary>
    /// Returns an indication of whether or not the two conditions are different.
    /// </summary>
    /// <param name="condition1">One of the conditions to compare.</param>
    /// <param name="condition2">The other condition to compare.</param>
    /// <returns>True if the conditions are different, false otherwise.</returns>
    public static bool operator !=(DesignCondition condition1, DesignCondition condition2)
    {
      if (condition1 is null) return condition2 is not null;

      if (condition2 is null) return true;

      return !condition1.AreEqual(condition2);
    }
    /// <summary>
    /// Returns the hash code for this object.
    /// </summary>
    /// <returns>The hash value generated for this object.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// A connection is designable only if it is a supporter, has the default support type and has a
    /// designable connector.
    /// </summary>
    internal static bool IsDesignable(StructureTrussConnection connection)
    {
      return connection.IsSupporter && connection.SupportedType == default(BearingSupportType) && connection.HasDesignableConnector;
    }
  }

  [Serializable] 
  public class DesignConditionsManager : ISpecializedUndoRedoMemento
  {
    /// <summary>
    /// Each entry pairs a distinct condition with the ids of the placed trusses built for it. A
    /// current index of -1 means no condition is selected.
    /// </summary>
    private List<KeyValuePair<DesignCondition, List<Guid>>> _conditions;
    private int _currentConditionIndex;

    public DesignConditionsManager()
    {
      _conditions = new List<KeyValuePair<DesignCondition, List<Guid>>>();
      _currentConditionIndex = -1;
    }

    /// <summary>
    /// Returns the first condition whose ids include the given id, or -1 if there is none.
    /// </summary>
    public int IndexOfCondition(Guid id)
    {
      for (int i = 0; i < _conditions.Count; i++)
      {
        if (_conditions[i].Value.Contains(id))
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Matching uses value equality through AreEqual, not reference identity.
    /// </summary>
    public int IndexOfCondition(DesignCondition condition)
    {
      for (int i = 0; i < _conditions.Count; i++)
      {
        if (condition.Equals(_conditions[i].Key))
        {
          return i;
        }
      }
      return -1;
    }

    public int CurrentConditionIndex
    {
      get
      {
        return _currentConditionIndex;
      }
    }
    /// <summary>
    /// Returns the current design condition for this truss.
    /// </summary>
    public DesignCondition CurrentCondition
    {
      get
      {
        if (_currentConditionIndex >= 0 && _currentConditionIndex < _conditions.Count)
        {
          return _conditions[_currentConditionIndex].Key;
        }
        return null;
      }
      set
      {
        // Setting a condition that is not already in the list leaves the current index unchanged.
        int index = IndexOfCondition(value);
        if (index >= 0)
        {
          _currentConditionIndex = index;
        }
      }
    }
    /// <summary>
    /// Returns the ways of uniquely describing the design conditions of this truss.
    /// </summary>
    private IEnumerable<DesignCondition> Keys
    {
      get { return _conditions.Select(k => k.Key); }
    }
    /// <summary>
    /// Returns the unique IDs of the truss resulting from the design conditions.
    /// </summary>
    private IEnumerable<List<Guid>> Values
    {
      get { return _conditions.Select(k => k.Value); }
    }

    public List<DesignCondition> Conditions
    {
      get { return Keys.ToList(); }
    }

    public List<List<Guid>> IdsPerCondition
    {
      get { return Values.ToList(); }
    }

    public DesignCondition ExistingCondition(DesignCondition condition)
    {
      return Keys.FirstOrDefault(c => c.Equals(condition));
    }

    private void RemoveUnusedConditions()
    {
      // In some cases adding an id to a condition causes other conditions to have no ids.
      // Remove any conditions that have no ids assigned to them.
      List<int> removedIndexPointer = new List<int>();
      for (int i = 0; i < _conditions.Count; i++)
      {
        List<Guid> ids = _conditions[i].Value;
        if (ids == null || ids.Count == 0)
        {
          removedIndexPointer.Add(i);
        }
      }
      // Removes from the highest index down so earlier removals do not shift the positions still
      // waiting to be removed.
      for (int i = removedIndexPointer.Count - 1; i >= 0; i--)
      {
        _conditions.RemoveAt(removedIndexPointer[i]);
        if (removedIndexPointer[i] < _currentConditionIndex)
        {
          _currentConditionIndex--;
        }
      }
      if (_currentConditionIndex >= _conditions.Count)
      {
        _currentConditionIndex = _conditions.Count - 1;
      }
    }

    public void RemoveCurrentCondition()
    {
      if (_currentConditionIndex >= 0 && _currentConditionIndex < _conditions.Count)
      {
        _conditions.RemoveAt(_currentConditionIndex);
        // When the last entry is removed, the current index moves back onto the new last entry. It
        // becomes -1 when the list is now empty.
        if (_currentConditionIndex >= _conditions.Count)
        {
          _currentConditionIndex -= 1;
        }
      }
    }

    public bool RemoveCondition(DesignCondition condition, out List<Guid> ids)
    {
      int index = IndexOfCondition(condition);
      ids = (index >= 0) ? _conditions[index].Value : null;
      if (index >= 0)
      {
        if (_currentConditionIndex >= index)
        {
          // When a condition at or before the current one is removed, the current index steps back
          // one. Removing index 0 while it is current wraps to what becomes the last entry. For
          // example, with 3 conditions, removing index 0 while it is current sets the current index
          // to 1, which is the last of the 2 that remain.
          _currentConditionIndex = _currentConditionIndex > 0 ? (_currentConditionIndex - 1) : (_conditions.Count - 2);
        }
        _conditions.RemoveAt(index);
      }

      return ids != null;
    }
    /// <summary>
    /// Removes the specified id from the design conditions for this truss.
    /// </summary>
    /// <param name="id">A unique id that identifies an instance of this truss.</param>
    public void RemoveId(Guid id)
    {
      // Removes the id from every condition that holds it, then drops conditions that end up with
      // no ids.
      foreach (List<Guid> ids in Values)
      {
        if (ids.Contains(id))
        {
          ids.Remove(id);
        }
      }
      RemoveUnusedConditions();
    }
    /// <summary>
    /// Removes the specified id from the specified condition.
    /// </summary>
    /// <param name="id">A unique id that identifies an instance of the truss.</param>
    /// <param name="condition">The condition that the id identifies.</param>
    public void RemoveIdFromCondition(Guid id, DesignCondition condition)
    {
      int index = IndexOfCondition(condition);
      if (index >= 0)
      {
        if (_conditions[index].Value.Contains(id))
        {
          _conditions[index].Value.Remove(id);
        }
      }
      RemoveUnusedConditions();
    }

    public void ReplaceCurrentCondition(DesignCondition newCondition)
    {
      if (_currentConditionIndex >= 0 && _currentConditionIndex < _conditions.Count)
      {
        // Swaps in the new condition but keeps the ids of the entry it replaces.
        _conditions[_currentConditionIndex] = new KeyValuePair<DesignCondition, List<Guid>>(newCondition, _conditions[_currentConditionIndex].Value);
      }
    }
    /// <summary>
    /// Returns the total number of truss Ids managed by this object.
    /// </summary>
    public int Quantity()
    {
      // Counts every id in every entry. A Guid.Empty placeholder counts as one.
      int quantity = 0;
      foreach (List<Guid> ids in Values)
      {
        quantity += ids.Count;
      }
      return quantity;
    }

    public void AddCondition(DesignCondition condition, List<Guid> ids)
    {
      int index = IndexOfCondition(condition);
      if (index >= 0)
      {
        // Adding a condition equal to an existing one merges its ids into that entry instead of
        // creating a duplicate, and makes that entry current.
        _conditions[index].Value.AddRange(ids);
        _currentConditionIndex = index;
      }
      else
      {
        _conditions.Add(new KeyValuePair<DesignCondition, List<Guid>>(condition, ids));
        _currentConditionIndex = _conditions.Count - 1;
      }
    }

    public void AddAbsoluteCondition(DesignCondition designCondition)
    {
      _conditions.Add(new KeyValuePair<DesignCondition, List<Guid>>(
        designCondition, new List<Guid>() { Guid.Empty }));
      _currentConditionIndex = _conditions.Count - 1;
    }

    public void AddCondition(DesignCondition condition, Guid id)
    {
      AddCondition(condition, new List<Guid>() { id });
    }
    /// <summary>
    /// Returns all the unique instances for the resulting trusses using discrete design conditions.
    /// </summary>
    public List<Guid> IdsForAllConditions()
    {
      List<Guid> ids = new List<Guid>();
      foreach (List<Guid> values in Values)
      {
        ids.AddRange(values);
      }
      return ids;
    }
    /// <summary>
    /// Returns all the unique instances of a truss that result from the given design condition.
    /// </summary>
    /// <param name="condition">The truss design condition.</param>
    public List<Guid> IdsForCondition(DesignCondition condition)
    {
      if (condition != null && _conditions != null)
      {
        int index = IndexOfCondition(condition);
        if (index >= 0)
        {
          return _conditions[index].Value;
        }
      }
      return null;
    }
    /// <summary>
    /// Returns the design condition associated with the given id.
    /// </summary>
    /// <param name="id">The id of the truss.</param>
    public DesignCondition DesignConditionForId(Guid id)
    {
      if (_conditions != null)
      {
        for (int i = 0; i < _conditions.Count; i++)
        {
          if (_conditions[i].Value.Contains(id))
          {
            return _conditions[i].Key;
          }
        }
      }
      return null;
    }

    public DesignCondition MoveToNextCondition()
    {
      if (_conditions != null && _conditions.Count > 0)
      {
        // Wraps forward to the first condition after the last one. With a current index of -1 this
        // selects index 0.
        _currentConditionIndex = (_currentConditionIndex + 1) % _conditions.Count;
        return _conditions[_currentConditionIndex].Key;
      }

      return null;
    }

    public DesignCondition MoveToPreviousCondition()
    {
      if (_conditions != null && _conditions.Count > 0)
      {
        // Wraps back to the last condition from index 0, and also from -1 when nothing is current.
        _currentConditionIndex = _currentConditionIndex > 0 ? _currentConditionIndex - 1 : _conditions.Count - 1;
        return _conditions[_currentConditionIndex].Key;
      }

      return null;
    }
    /// <summary>
    /// Copies the design conditions of the specified manager.
    /// </summary>
    /// <param name="source">The manager to copy.</param>
    public void Copy(DesignConditionsManager source)
    {
      if (source != null)
      {
        // This creates a new outer list, but the DesignCondition objects and their id lists are
        // shared with the source. The current index is only reset when the source is null.
        _conditions = new List<KeyValuePair<DesignCondition, List<Guid>>>(source._conditions);
      }
      else
      {
        _conditions = new List<KeyValuePair<DesignCondition, List<Guid>>>();
        _currentConditionIndex = -1;
      }
    }

    internal void SetupDesignResultsData(List<TrussResultStore> conditionResults)
    {
      if (conditionResults == null)
      {
        return;
      }
      List<DesignCondition> conditions = Keys.ToList();
      for (int i = 0; i < conditionResults.Count; i++)
      {
        // Results are matched to conditions by position, so the stores must be in the same order
        // as the conditions. Entries that are not DesignCondtionResultsStore are skipped.
        var crs = conditionResults[i] as DesignCondtionResultsStore;
        if (crs != null)
        {
          conditions[i].ConditionResults.SetupFromResultsStore(crs);
        }
      }
    }
    /// <summary>
    /// Returns a collection of results associated with each design condition managed by this instance.
    /// </summary>
    internal List<TrussResultStore> GetDesignResultsData(SaveAnalysisModelMode analysisSaveMode, SaveDesignDataMode designDataSaveMode) 
    {
      var conditionResults = new List<TrussResultStore>();
      foreach (DesignCondition condition in Keys)
      {
        // Each condition must have ConditionResults set before this is called. A condition built
        // by the constructor starts with null results.
        conditionResults.Add(condition.ConditionResults.GetResultsStore(analysisSaveMode, designDataSaveMode));
      }
      return conditionResults;
    }

    internal void SetupCrossStreamSerializationCollection()
    {
      foreach (DesignCondition condition in Keys)
      {
        condition.ConditionResults.SetupCrossStreamSerializationCollection();
      }
    }

    internal void RepopulateCrossStreamReferences()
    {
      foreach (DesignCondition condition in Keys)
      {
        condition.ConditionResults.RepopulateCrossStreamReferences();
      }
    }

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // Each id list is copied to an array so the snapshot does not change when ids are later
      // added to or removed from the live lists. The conditions themselves are stored by
      // reference, not copied.
      var conditions = new KeyValuePair<DesignCondition, Guid[]>[_conditions.Count];
      for (int i = 0; i < _conditions.Count; i++)
      {
        conditions[i] = new KeyValuePair<DesignCondition, Guid[]>(_conditions[i].Key, _conditions[i].Value.ToArray());
      }

      return new UndoRedoMemento(new object[] { conditions });
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      // Replaces the whole list with the snapshot and builds fresh id lists from the arrays, so a
      // later undo or redo cannot alter the stored snapshot. The current index is kept as it is.
      var conditions = (KeyValuePair<DesignCondition, Guid[]>[])((object[])memento.StateData)[0];
      _conditions.Clear();
      for (int i = 0; i < conditions.Length; i++)
      {
        _conditions.Add(new KeyValuePair<DesignCondition, List<Guid>>(conditions[i].Key, conditions[i].Value.ToList()));
      }
    }
  }
}
