namespace LormeNix.ConnectionDesign.Data
{
  using System;
  using System.Globalization;
  using System.Xml.Serialization;
  using ConnectionDesign.Objects;
  using ConnectionDesign.XmlDatabase;
  using EntityType.BusinessEntities;

  /// <summary>
  /// A floor typed connection condition.
  /// </summary>
  public class HangerFloorCondition : HangerCondition
  {
    private float _minDepth;
    private float _maxDepth;

    /// <summary>
    /// Gets or sets the minimum depth allowed using this hanger for a given floor.
    /// </summary>
    public float MinDepth
    {
      get
      {
        return this._minDepth;
      }

      set
      {
        this._minDepth = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum depth allowed using this hanger for a given floor.
    /// </summary>
    public float MaxDepth
    {
      get
      {
        return this._maxDepth;
      }

      set
      {
        this._maxDepth = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the HangerFloorCondition class.
    /// </summary>
    public HangerFloorCondition()
      : base()
      {
        // The default name is the enum member's text. The constructors that take a name replace it
        // after this has run.
        this.ConditionType = HangerConditionType.Floor;
        this.Name = HangerConditionType.Floor.ToString();
        this._minDepth = 0.0f;
        // The default range of 0 to float.MaxValue sets no practical depth limit until parameters
        // narrow it.
        this._maxDepth = float.MaxValue;
      }

    /// <summary>
    /// Chains to the default constructor, so the type, name and default depth range are already set
    /// before the usage type is assigned.
    /// </summary>
    internal HangerFloorCondition(HangerConditionUsageType hangerConditionUsageType)
      : this()
    {
      this.ConditionUsageType = hangerConditionUsageType;
    }

    internal HangerFloorCondition(string name, HangerConditionUsageType hangerConditionUsageType)
      : this(hangerConditionUsageType)
    {
      this.Name = name;
    }

    internal HangerFloorCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
      : this(name, hangerConditionUsageType)
    {
      // parameters[0] is never read here; the minimum depth comes from index 1 and the maximum
      // from index 2. For example, { "x", "200", "400" } gives a range of 200 to 400.
      if (parameters == null)
      {
        throw new ArgumentNullException("parameters");
      }

      float depth;
      if (parameters.Length > 1)
      {
        // float.TryParse uses the invariant culture, and text that does not parse leaves the default
        // limit in place. A missing index is skipped the same way.
        if (float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out depth))
        {
          this._minDepth = depth;
        }
      }

      if (parameters.Length > 2)
      {
        if (float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out depth))
        {
          this._maxDepth = depth;
        }
      }
    }

    /// <summary>
    /// Determines whether the specified value equals this instance.
    /// </summary>
    public override bool DataEquals(object obj)
    {
      if (this == null || obj == null)
      {
        return false;
      }

      if (this.GetType() != obj.GetType())
      {
        return false;
      }

      HangerFloorCondition floorCondition = (HangerFloorCondition)obj;

      // Only the depth range is compared; name, condition type and usage type are not part of this
      // check.
      if (this.MinDepth.Equals(floorCondition.MinDepth) &&
        this.MaxDepth.Equals(floorCondition.MaxDepth))
      {
        return true;
      }
      return false;
    }
  }
}
