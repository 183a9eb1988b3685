/*
 * HangerIdGuidMap maps string ids to Guids through two parallel lists. Entry i of _guids owns the
 * id list at entry i of _IDLists, and several ids can share one Guid. Lookups scan the lists in
 * order, so the first matching entry decides the result. Adders ignore Guid.Empty, except the
 * Guid-keyed indexer setter, which takes any Guid.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerIdGuidMap : XmlDatabaseObject
  {
    public HangerIdGuidMap()
      : base()
    {
      _mapID = HangerMaterialMap.MapID.None;
      _IDLists = new List<List<string>>();
      _guids = new List<Guid>();
    }

    public HangerIdGuidMap(HangerMaterialMap.MapID mapID)
      : this()
    {
      _mapID = mapID;
    }

    public HangerMaterialMap.MapID MapID
    {
      get { return _mapID; }
      set { _mapID = value; }
    }

    public List<List<string>> IDLists
    {
      get { return _IDLists; }
      set { _IDLists = value; }
    }

    public List<Guid> Guids
    {
      get { return _guids; }
      set { _guids = value; }
    }

    /// <summary>
    /// Counts Guid entries through _IDLists. This relies on both lists staying the same length.
    /// </summary>
    [XmlIgnore]
    internal int Count
    {
      get { return _IDLists.Count; }
    }

    /// <summary>
    /// Returns true if any id list holds id. Null lists are skipped.
    /// </summary>
    public bool Contains(string id)
    {
      bool found = false;
      foreach (List<string> idList in _IDLists)
      {
        if (idList != null && idList.Contains(id))
        {
          found = true;
          break;
        }
      }
      return found;
    }

    /// <summary>
    /// Appends id to the list of an existing Guid, creating that list if it is null and skipping
    /// duplicates. An unknown Guid gets a new one-id entry at the end of both lists.
    /// </summary>
    internal void SetStringID(string id, Guid guid)
    {
      if (guid != Guid.Empty)
      {
        if (_guids.Contains(guid))
        {
          int idListIndex = _guids.IndexOf(guid);
          List<string> idList = _IDLists[idListIndex];
          if (idList == null)
          {
            idList = new List<string>();
            _IDLists[idListIndex] = idList;
          }
          if (idList != null && !idList.Contains(id))
          {
            idList.Add(id);
          }
        }
        else
        {
          List<string> idList = new List<string>();
          idList.Add(id);
          _IDLists.Add(idList);
          _guids.Add(guid);
        }
      }
    }

    /// <summary>
    /// Returns the first id stored for guid. The result is string.Empty when guid is Guid.Empty,
    /// unknown, or has no ids.
    /// </summary>
    internal string GetFirstStringID(Guid guid)
    {
      string id = string.Empty;
      if (guid != Guid.Empty && _guids.Contains(guid))
      {
        int idListIndex = _guids.IndexOf(guid);
        List<string> idList = _IDLists[idListIndex];
        if (idList != null && idList.Count > 0)
        {
          id = idList[0];
        }
      }
      return id;
    }

    /// <summary>
    /// Flattens all id lists into one list without repeats. Order follows first appearance, and
    /// null lists are skipped.
    /// </summary>
    public List<string> GetStringIDList()
    {
      List<string> idList = new List<string>();
      foreach (List<string> stringList in _IDLists)
      {
        foreach (string idString in stringList ?? new List<string>())
        {
          if (!idList.Contains(idString))
          {
            idList.Add(idString);
          }
        }
      }
      return idList;
    }

    /// <summary>
    /// With id lists [["A","B"],["B"]] and Guids [g1,g2], "B" yields [g1,g2]. IndexOf finds each
    /// list by reference. A null or empty id returns an empty list.
    /// </summary>
    public List<Guid> GetGuidList(string id)
    {
      List<Guid> guidsFound = new List<Guid>();
      if (!string.IsNullOrEmpty(id))
      {
        foreach (List<string> stringIdList in _IDLists)
        {
          if (stringIdList != null && stringIdList.Contains(id))
          {
            int index = _IDLists.IndexOf(stringIdList);
            if (0 <= index && index < _guids.Count && !guidsFound.Contains(_guids[index]))
            {
              guidsFound.Add(_guids[index]);
            }
          }
        }
      }
      return guidsFound;
    }

    /// <summary>
    /// Both lists are cleared together so their entries stay paired.
    /// </summary>
    public void Clear()
    {
      _IDLists.Clear();
      _guids.Clear();
    }

    /// <summary>
    /// Returns the Guid of the first id list that contains id. In the example above, this["B"]
    /// gives g1. An unknown id gives Guid.Empty.
    /// </summary>
    [XmlIgnore]
    internal Guid this[string id]
    {
      get
      {
        Guid guid = Guid.Empty;
        foreach (List<string> stringIDs in _IDLists)
        {
          if (stringIDs != null && stringIDs.Contains(id))
          {
            int idListIndex = _IDLists.IndexOf(stringIDs);
            if (0 <= idListIndex && idListIndex < _guids.Count)
            {
              guid = _guids[idListIndex];
            }
            break;
          }
        }
        return guid;
      }

      // Behaves the same as SetStringID: Guid.Empty is ignored, id is added to a known Guid's
      // list, and otherwise a new pair is appended.
      set
      {
        if (value != Guid.Empty)
        {
          if (_guids.Contains(value))
          {
            int idListIndex = _guids.IndexOf(value);
            if (0 <= idListIndex && idListIndex < _IDLists.Count)
            {
              List<string> idList = _IDLists[idListIndex];
              if (idList == null)
              {
                idList = new List<string>();
                _IDLists[idListIndex] = idList;
              }
              if (!idList.Contains(id))
              {
                idList.Add(id);
              }
            }
          }
          else
          {
            List<string> newIdList = new List<string>();
            newIdList.Add(id);
            _IDLists.Add(newIdList);
            _guids.Add(value);
          }
        }
      }
    }

    /// <summary>
    /// Returns the stored list itself, so changes to it change the map. For an unknown Guid, or a
    /// null stored list, it returns a fresh empty list that is not stored.
    /// </summary>
    [XmlIgnore]
    internal List<string> this[Guid guid]
    {
      get
      {
        List<string> idList = null;
        if (_guids.Contains(guid))
        {
          int index = _guids.IndexOf(guid);
          if (0 <= index && index < _IDLists.Count)
          {
            idList = _IDLists[index];
          }
        }
        if (idList == null)
        {
          idList = new List<string>();
        }
        return idList;
      }

      // Replaces the whole id list of a known Guid, null included, or appends a new entry.
      // Guid.Empty is not filtered out here.
      set
      {
        bool guidFound = false;
        if (_guids.Contains(guid))
        {
          int index = _guids.IndexOf(guid);
          if (0 <= index && index < _IDLists.Count)
          {
            _IDLists[index] = value;
            guidFound = true;
          }
        }
        if (!guidFound)
        {
          _IDLists.Add(value);
          _guids.Add(guid);
        }
      }
    }

    #region Private Data

    private HangerMaterialMap.MapID _mapID;
    /// <summary>
    /// Entry i of _IDLists pairs with entry i of _guids, so the two lists must always be changed
    /// together.
    /// </summary>
    private List<List<string>> _IDLists;
    private List<Guid> _guids;

    #endregion
  }
}
