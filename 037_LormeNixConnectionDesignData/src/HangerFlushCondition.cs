namespace LormeNix.ConnectionDesign.Data
{
  using System;
  using System.Globalization;
  using System.Xml.Serialization;
  using ConnectionDesign.Objects;
  using ConnectionDesign.XmlDatabase;
  using EntityType.BusinessEntities;

  /// <summary>
  /// A flush typed connection condition.
  /// </summary>
  public class HangerFlushCondition : HangerCondition
  {
    private float _minDepth;
    private float _maxDepth;

    /// <summary>
    /// Gets or sets the minimum depth allowed using this hanger for a given joist.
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
    /// Gets or sets the maximum depth allowed using this hanger for a given joist.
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
    /// Initializes a new instance of the HangerFlushCondition class.
    /// </summary>
    public HangerFlushCondition()
      : base()
    {
      // The default name is the enum member's text. The constructors that take a name replace it
      // after this has run.
      this.ConditionType = HangerConditionType.Flush;
      this.Name = HangerConditionType.Flush.ToString();
      this._minDepth = 0.0f;
      // The default range of 0 to float.MaxValue sets no practical depth limit until parameters
      // narrow it.
      this._maxDepth = float.MaxValue;
    }

    /// <summary>
    /// Chains to the default constructor, so the type, name and default depth range are already set
    /// before the usage type is assigned.
    /// </summary>
    internal HangerFlushCondition(HangerConditionUsageType hangerConditionUsageType)
      : this()
    {
      this.ConditionUsageType = hangerConditionUsageType;
    }

    internal HangerFlushCondition(string name, HangerConditionUsageType hangerConditionUsageType)
      : this(hangerConditionUsageType)
    {
      this.Name = name;
    }

    internal HangerFlushCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
      : this(name, hangerConditionUsageType)
    {
      // parameters[0] is never read here; index 1 sets the minimum depth and index 2 the maximum.
      // For example, { "x", "150" } gives a range of 150 to float.MaxValue.
      if (parameters == null)
      {
        throw new ArgumentNullException("parameters");
      }

      float depth;
      if (parameters.Length > 1)
      {
        // Text that float.TryParse cannot read under the invariant culture keeps the default limit
        // in place. Unlike the floor condition, the value is set through the property rather than
        // the field.
        if (float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out depth))
        {
          this.MinDepth = depth;
        }
      }

      if (parameters.Length > 2)
      {
        if (float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out depth))
        {
          this.MaxDepth = depth;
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

      HangerFlushCondition flushCondition = (HangerFlushCondition)obj;

      // Only the depth range is compared; name, condition type and usage type are not part of this
      // check.
      if (this.MinDepth.Equals(flushCondition.MinDepth) &&
        this.MaxDepth.Equals(flushCondition.MaxDepth))
      {
        return true;
      }
      return false;
    }
  }
}
