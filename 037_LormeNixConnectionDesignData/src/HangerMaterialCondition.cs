/*
 * HangerMaterialCondition is a hanger condition of type Material that names a required material.
 * It is built from a parameter array whose entry 1 holds the material, and it compares equal to
 * another by that material alone.
 */
using System;
using LormeNix.ConnectionDesign.Objects;

namespace LormeNix.ConnectionDesign.Data
{
  public class HangerMaterialCondition : HangerCondition
  {
    public string RequiredMaterial
    {
      get { return _requiredMaterial; }
      set { _requiredMaterial = value; }
    }

    #region Public Methods

    public HangerMaterialCondition()
    {
      ConditionType = HangerConditionType.Material;
      Name = HangerConditionType.Material.ToString();
      _requiredMaterial = string.Empty;
    }

    internal HangerMaterialCondition(HangerConditionUsageType hangerConditionUsageType)
      : this()
    {
      ConditionUsageType = hangerConditionUsageType;
    }

    internal HangerMaterialCondition(string name, HangerConditionUsageType hangerConditionUsageType)
      : this(hangerConditionUsageType)
    {
      Name = name;
    }

    /// <summary>
    /// The material is read only when the array has exactly two entries. For ["x","Steel"] it
    /// becomes "Steel", while any other length leaves it as string.Empty. A null array throws
    /// ArgumentNullException.
    /// </summary>
    internal HangerMaterialCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
      : this(name, hangerConditionUsageType)
    {
      if (parameters == null)
      {
        throw new ArgumentNullException("parameters");
      }
      if (parameters.Length == 2)
      {
        RequiredMaterial = parameters[1];
      }
    }

    #endregion

    /// <summary>
    /// Name and the base condition fields are not compared. Two material conditions with different
    /// names but the same RequiredMaterial count as equal.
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
      HangerMaterialCondition condition = (HangerMaterialCondition)obj;
      if (Object.Equals(RequiredMaterial, condition.RequiredMaterial))
      {
        return true;
      }
      return false;
    }

    private string _requiredMaterial;
  }
}
