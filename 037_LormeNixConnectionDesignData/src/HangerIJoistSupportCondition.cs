/*
 * HangerIJoistSupportCondition is a hanger condition of type IJoistSupportRequired. It carries a
 * design mode and four numeric limits on seat length and on the web and flange of the I-joist. The
 * richest constructor fills these from a string array in which position 1 is the mode and
 * positions 2 to 5 are the numbers. Any position that is missing or fails to parse keeps its
 * default. DataEquals compares only these five values.
 */
using System;
using System.Globalization;
using LormeNix.ConnectionDesign.Objects;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerIJoistSupportCondition : HangerCondition
  {
    public DesignMode DesignMode
    {
      get { return _designMode; }
      set { _designMode = value; }
    }

    public float ConnectorSeatLength
    {
      get { return _connectorSeatLength; }
      set { _connectorSeatLength = value; }
    }

    public float NoSupportMinWebThickness
    {
      get { return _noSupportMinWebThickness; }
      set { _noSupportMinWebThickness = value; }
    }

    public float NoSupportMinFlangeDepth
    {
      get { return _noSupportMinFlangeDepth; }
      set { _noSupportMinFlangeDepth = value; }
    }

    public float NoSupportMaxWebDepth
    {
      get { return _noSupportMaxWebDepth; }
      set { _noSupportMaxWebDepth = value; }
    }

    /// <summary>
    /// The defaults are set so that no limit applies until a value is parsed. The two minimum
    /// thresholds start at float.MaxValue and the maximum web depth at 0.
    /// </summary>
    public HangerIJoistSupportCondition()
    {
      ConditionType = HangerConditionType.IJoistSupportRequired;
      Name = HangerConditionType.IJoistSupportRequired.ToString();
      _designMode = DesignMode.Fail;
      _connectorSeatLength = 0f;
      _noSupportMinWebThickness = float.MaxValue;
      _noSupportMinFlangeDepth = float.MaxValue;
      _noSupportMaxWebDepth = 0f;
    }

    internal HangerIJoistSupportCondition(HangerConditionUsageType hangerConditionUsageType)
      : this()
    {
      ConditionUsageType = hangerConditionUsageType;
    }

    internal HangerIJoistSupportCondition(string name, HangerConditionUsageType hangerConditionUsageType)
      : this(hangerConditionUsageType)
    {
      Name = name;
    }

    /// <summary>
    /// Index 0 is never read here. A null array throws ArgumentNullException, while a short array
    /// simply leaves the later fields at their defaults.
    /// </summary>
    internal HangerIJoistSupportCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
      : this(name, hangerConditionUsageType)
    {
      if (parameters == null)
      {
        throw new ArgumentNullException("parameters");
      }
      // This repeats the value the parameterless constructor already set.
      ConditionType = HangerConditionType.IJoistSupportRequired;
      int designMode;
      float value;
      if (parameters.Length > 1)
      {
        // A numeric mode is accepted only from 0 through 5. Any other integer, such as "7", is
        // ignored and DesignMode stays Fail.
        if (int.TryParse(parameters[1], out designMode))
        {
          if (0 <= designMode && designMode < 6)
          {
            _designMode = (DesignMode)designMode;
          }
        }
        else if (!string.IsNullOrEmpty(parameters[1].Trim()))
        {
          // If the mode is not a number, it is matched against the DesignMode names, ignoring case
          // and surrounding spaces. The first match wins, and unknown names leave the default.
          Array array = Enum.GetValues(typeof(DesignMode));
          if (array != null && array.Length > 0)
          {
            foreach (DesignMode mode in array)
            {
              if (mode.ToString().Trim().ToLower() == parameters[1].Trim().ToLower())
              {
                _designMode = mode;
                break;
              }
            }
          }
        }
      }
      // Numbers are parsed with the invariant culture, so a dot is always the decimal
      // separator.
      if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
      {
        // With InvariantCulture and AllowThousands, "1,250.5" parses to 1250.5.
        _connectorSeatLength = value;
      }
      if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
      {
        _noSupportMinWebThickness = value;
      }
      if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
      {
        _noSupportMinFlangeDepth = value;
      }
      if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
      {
        _noSupportMaxWebDepth = value;
      }

    }

    /// <summary>
    /// Name, ConditionType and ConditionUsageType are not compared here. Two conditions with
    /// different names but the same mode and limits count as equal.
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
      HangerIJoistSupportCondition condition = (HangerIJoistSupportCondition)obj;
      if (_designMode.Equals(condition.DesignMode)
        && _connectorSeatLength.Equals(condition.ConnectorSeatLength)
        && _noSupportMinWebThickness.Equals(condition.NoSupportMinWebThickness)
        && _noSupportMinFlangeDepth.Equals(condition.NoSupportMinFlangeDepth)
        && _noSupportMaxWebDepth.Equals(condition.NoSupportMaxWebDepth))
      {
        return true;
      }
      return false;
    }

    private DesignMode _designMode;
    private float _connectorSeatLength;
    private float _noSupportMinWebThickness;
    private float _noSupportMinFlangeDepth;
    private float _noSupportMaxWebDepth;
  }
}
