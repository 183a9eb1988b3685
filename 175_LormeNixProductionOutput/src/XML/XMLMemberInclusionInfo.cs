/*
 * Holds a part type, label and marking as a serializable string record whose fields start empty
 * rather than null.
 */
using System;

namespace LormeNix.Production.Output.XML
{
  [Serializable]
  public class XMLMemberInclusionInfo
  {
    private string _partType;
    private string _label;
    private string _marking;

    public XMLMemberInclusionInfo()
    {
      _partType = string.Empty;
      _label = string.Empty;
      _marking = string.Empty;
    }

    /// <summary>
    /// Only the part type is taken from the caller, stored as given, so a null argument leaves
    /// PartType null.
    /// </summary>
    public XMLMemberInclusionInfo( string partType )
    {
      _partType = partType;
      _label = string.Empty;
      _marking = string.Empty;
    }

    public string PartType
    {
      get { return _partType; }
      set { _partType = value; }
    }

    public string Label
    {
      get { return _label; }
      set { _label = value; }
    }

    public string Marking
    {
      get { return _marking; }
      set { _marking = value; }
    }
  }
}
