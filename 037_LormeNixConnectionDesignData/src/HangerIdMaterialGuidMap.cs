/*
 * IdGuidPair links one legacy string id to one material Guid. HangerIdMaterialGuidMap keeps an
 * unordered list of such pairs, in which a legacy id or a Guid may appear in several pairs. Single
 * lookups return the first matching pair in list order, and the list-returning lookups gather
 * every match without repeats. Indexer setters append new pairs instead of overwriting. Sort
 * orders pairs by legacy id, then by Guid.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
  #region public class IdGuidPair : IComparable
  /// <summary>
  /// A pair is plain mutable data. Comparison orders by LegacyId first and by Guid only when the
  /// ids match.
  /// </summary>
  public class IdGuidPair : IComparable
  {
    public string LegacyId
    {
      get { return _legacyId; }
      set { _legacyId = value; }
    }
    public Guid Guid
    {
      get { return _guid; }
      set { _guid = value; }
    }

    #region Privates: default constructor
    private IdGuidPair()
    {
      _legacyId = string.Empty;
      _guid = Guid.Empty;
    }
    #endregion Privates: default constructor

    /// <summary>
    /// Copies both fields from another pair. A null source leaves an empty id and Guid.Empty.
    /// </summary>
    public IdGuidPair(IdGuidPair idGuidPair)
      :this()
    {
      if (idGuidPair != null)
      {
        _legacyId = idGuidPair.LegacyId;
        _guid = idGuidPair.Guid;
      }
    }

    public IdGuidPair(string legacyId, Guid guid)
      :this()
    {
      _legacyId = legacyId;
      _guid = guid;
    }

    #region IComparable Members

    /// <summary>
    /// Any non-IdGuidPair argument, null included, compares as 0. Equal ids fall back to
    /// Guid.CompareTo, so ("A",g1) and ("A",g2) still order.
    /// </summary>
    public int CompareTo(object obj)
    {
      int compareTo = 0;
      if (obj is IdGuidPair)
      {
        IdGuidPair idGuidPair = obj as IdGuidPair;
        if (LegacyId == idGuidPair.LegacyId)
        {
          compareTo = Guid.CompareTo(idGuidPair.Guid);
        }
        else
        {
          compareTo = LegacyId.CompareTo(idGuidPair.LegacyId);
        }
      }
      return compareTo;
    }

    #endregion

    private string _legacyId;
    private Guid _guid;
  }
  #endregion public class IdGuidPair

  public class HangerIdMaterialGuidMap : XmlDatabaseObject
  {
    public HangerIdMaterialGuidMap()
      : base()
    {
      _mapID = HangerMaterialMap.MapID.None;
      _idGuidPairList = new List<IdGuidPair>();
    }

    public HangerIdMaterialGuidMap(HangerMaterialMap.MapID mapID)
      : this()
    {
      _mapID = mapID;
    }

    public HangerMaterialMap.MapID MapID
    {
      get { return _mapID; }
      set { _mapID = value; }
    }

    public List<IdGuidPair> IdGuidPairList
    {
      get { return _idGuidPairList; }
      set { _idGuidPairList = value; }
    }

    [XmlIgnore]
    internal int Count
    {
      get { return _idGuidPairList.Count; }
    }

    /// <summary>
    /// Copying a map onto itself returns at once; otherwise Clear would empty the source before the
    /// loop reads it. Each pair is copied into a new IdGuidPair, so later edits to one map do not
    /// reach the other. The base Node and Id are copied too.
    /// </summary>
    public void Copy(HangerIdMaterialGuidMap from)
    {
      if (from == null || (object)this == (object)from)
      {
        return;
      }
      Node = from.Node;
      Id = from.Id;
      _mapID = from.MapID;
      _idGuidPairList.Clear();
      foreach (IdGuidPair idGuidPair in from.IdGuidPairList)
      {
        _idGuidPairList.Add(new IdGuidPair(idGuidPair));
      }
    }

    /// <summary>
    /// Removes only the first pair holding guid. Other pairs with the same Guid stay.
    /// </summary>
    public void Remove(Guid guid)
    {
      IdGuidPair idGuidPair = Get(guid);
      if (idGuidPair != null)
      {
        _idGuidPairList.Remove(idGuidPair);
      }
    }

    internal bool Contains(string legacyId)
    {
      return (Get(legacyId) != null);
    }

    /// <summary>
    /// Uses exact string equality and returns the first pair in list order, or null.
    /// </summary>
    internal IdGuidPair Get(string legacyId)
    {
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (idGuidPair.LegacyId == legacyId)
        {
          return idGuidPair;
        }
      }
      return null;
    }

    internal bool Contains(Guid guid)
    {
      return (Get(guid) != null);
    }

    internal IdGuidPair Get(Guid guid)
    {
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (idGuidPair.Guid == guid)
        {
          return idGuidPair;
        }
      }
      return null;
    }

    internal string GetStringId(Guid guid)
    {
      IdGuidPair idGuidPair = Get(guid);
      if (idGuidPair != null)
      {
        return idGuidPair.LegacyId;
      }
      return string.Empty;
    }

    internal Guid GetGuid(string legacyId)
    {
      IdGuidPair idGuidPair = Get(legacyId);
      if (idGuidPair != null)
      {
        return idGuidPair.Guid;
      }
      return Guid.Empty;
    }

    /// <summary>
    /// Calls RemoveUnusedIdGuidPairs first, which can show message boxes before any ids are
    /// returned. The ids are then collected in list order without repeats.
    /// </summary>
    internal List<string> GetStringIdList()
    {
      RemoveUnusedIdGuidPairs();
      List<string> legacyIds = new List<string>();
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (!legacyIds.Contains(idGuidPair.LegacyId))
        {
          legacyIds.Add(idGuidPair.LegacyId);
        }
      }
      return legacyIds;
    }

    internal List<string> GetStringIdList(Guid guid)
    {
      List<string> legacyIds = new List<string>();
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (idGuidPair.Guid == guid && !legacyIds.Contains(idGuidPair.LegacyId))
        {
          legacyIds.Add(idGuidPair.LegacyId);
        }
      }
      return legacyIds;
    }

    /// <summary>
    /// Collects every distinct Guid in list order.
    /// </summary>
    internal List<Guid> GetGuidList()
    {
      List<Guid> guids = new List<Guid>();
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (!guids.Contains(idGuidPair.Guid))
        {
          guids.Add(idGuidPair.Guid);
        }
      }
      return guids;
    }

    internal List<Guid> GetGuidList(string legacyId)
    {
      List<Guid> guids = new List<Guid>();
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (idGuidPair.LegacyId == legacyId && !guids.Contains(idGuidPair.Guid))
        {
          guids.Add(idGuidPair.Guid);
        }
      }
      return guids;
    }

    internal IdGuidPair Get(string legacyId, Guid guid)
    {
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if (idGuidPair.LegacyId == legacyId && idGuidPair.Guid == guid)
        {
          return idGuidPair;
        }
      }
      return null;
    }

    public void Clear()
    {
      _idGuidPairList.Clear();
    }

    /// <summary>
    /// Uses IdGuidPair.CompareTo. After sorting, pairs with the same legacy id sit together,
    /// ordered by Guid.
    /// </summary>
    public void Sort()
    {
      _idGuidPairList.Sort(delegate(IdGuidPair x, IdGuidPair y) { return x.CompareTo(y); });
    }

    #region Private Methods
    /// <summary>
    /// The getter returns the first Guid for legacyId. The setter ignores Guid.Empty. It appends a
    /// pair unless the first pair for legacyId already has this Guid. After this["A"]=g1 and
    /// this["A"]=g2, there are two pairs, and this["A"] still returns g1.
    /// </summary>
    [XmlIgnore]
    internal Guid this[string legacyId]
    {
      get { return GetGuid(legacyId); }

      set
      {
        if (value != Guid.Empty)
        {
          IdGuidPair idGuidPair = Get(legacyId);
          if (idGuidPair == null || idGuidPair.Guid != value)
          {
            _idGuidPairList.Add(new IdGuidPair(legacyId, value));
          }
        }
      }
    }

    /// <summary>
    /// Works as the string indexer with the roles swapped. Null or empty ids are ignored, and a new
    /// pair is appended unless the first pair for guid already has this id.
    /// </summary>
    [XmlIgnore]
    internal string this[Guid guid]
    {
      get { return GetStringId(guid); }

      set
      {
        if (!string.IsNullOrEmpty(value))
        {
          IdGuidPair idGuidPair = Get(guid);
          if (idGuidPair == null || idGuidPair.LegacyId != value)
          {
            _idGuidPairList.Add(new IdGuidPair(value, guid));
          }
        }
      }
    }

    /// <summary>
    /// Shows a Windows Forms message box for each pair whose legacy id is null or empty or whose
    /// Guid is Guid.Empty. Each box blocks until the user dismisses it.
    /// </summary>
    private void RemoveUnusedIdGuidPairs()
    {
      foreach (IdGuidPair idGuidPair in _idGuidPairList)
      {
        if ((string.IsNullOrEmpty(idGuidPair.LegacyId)) || (idGuidPair.Guid == Guid.Empty))
        {
          MessageBox.Show(string.Format("Empty IdGuidPair(LegacyId, MaterialGuid) = ({0} , {1}) object found in the Map. It will be removed", idGuidPair.LegacyId, idGuidPair.Guid.ToString()));
        }
      }
    }
    #endregion Private Methods
    #region Private Data
    private HangerMaterialMap.MapID _mapID;
    private List<IdGuidPair> _idGuidPairList;
    #endregion
  }
}
