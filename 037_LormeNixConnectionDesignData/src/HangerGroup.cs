/*
 * HangerGroup is a named hanger group with an optional numeric id parsed from text. Groups are
 * equal by description alone, and they sort case-insensitively by description against other groups
 * or plain strings.
 */
using System;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerGroup : XmlDatabaseObject, IComparable
  {
    public int NumID
    {
      get { return _numID; }
      set { _numID = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    #region Public Methods
    public HangerGroup()
    {
      _numID = -1;
      _description = string.Empty;
    }

    /// <summary>
    /// stringID "12" gives NumID 12. "abc", an empty string or null fails TryParse, so NumID stays
    /// -1.
    /// </summary>
    public HangerGroup(string stringID, string description)
      : this()
    {
      _numID = -1;
      int value = -1;
      if (int.TryParse(stringID, out value))
      {
        _numID = value;
      }
      _description = description;
    }

    #endregion

    /// <summary>
    /// NumID is ignored, so two groups with different ids but the same Description are data-equal.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      if ((object)this == null || obj == null)
      {
        return false;
      }
      if (GetType() != obj.GetType())
      {
        return false;
      }
      HangerGroup hangerGroup = (HangerGroup)obj;
      if (Object.Equals(Description, hangerGroup.Description))
      {
        return true;
      }
      return false;
    }

    #region IComparable Members

    /// <summary>
    /// Both sides are lowered before comparing, so "Joist" and "joist" give 0. A null _description
    /// compares as "". Any argument that is neither a HangerGroup nor a string, null included,
    /// throws ArgumentException.
    /// </summary>
    public int CompareTo(object obj)
    {
      string objDescription = null;
      string thisDescription = (_description != null) ? _description.ToLower() : "";
      if (obj is HangerGroup)
      {
        objDescription = (obj as HangerGroup).Description.ToLower();
      }
      else if (obj is string)
      {
        objDescription = ((string)obj).ToLower();
      }
      if (objDescription != null)
      {
        return thisDescription.CompareTo(objDescription);
      }
      throw new ArgumentException("Object is not a HangerGroup");
    }

    #endregion

    #region Private Data

    private int _numID;
    private string _description;
    #endregion

  }
}
