/*
 * Marks a class with the MaterialClassType values it handles, given as an explicit list or as
 * all-or-none. SupportsMaterialClassTypes answers by set membership. The attribute is allowed once
 * per class and is inherited by subclasses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties
{
  [AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false, Inherited = true)]
  public class SupportsMaterialClassTypesAttribute : Attribute
  {
    #region Fields

    private readonly HashSet<MaterialClassType> _materialClassType = null;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Duplicates collapse into one entry, and a call with no arguments gives an empty set, so
    /// every check returns false.
    /// </summary>
    public SupportsMaterialClassTypesAttribute(
      params MaterialClassType[] materialClassTypes)
    {
      _materialClassType
        = new HashSet<MaterialClassType>(materialClassTypes);
    }

    /// <summary>
    /// true fills the set with every value the enum defines; false leaves it empty.
    /// </summary>
    public SupportsMaterialClassTypesAttribute(
      bool supportsAllMaterialClassTypes)
    {
      _materialClassType = new HashSet<MaterialClassType>(
        supportsAllMaterialClassTypes ?
              Enum.GetValues(typeof(MaterialClassType)).Cast<MaterialClassType>() :
              new MaterialClassType[] { });
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Hands out the set itself, so enumeration follows HashSet order rather than the order given.
    /// </summary>
    public IEnumerable<MaterialClassType> MaterialClassType
    {
      get { return _materialClassType; }
    }

    #endregion Public Properties

    #region Methods

    [SuppressMessage(
      "Microsoft.Maintainability",
      "CA1502:AvoidExcessiveComplexity")]
    public bool SupportsMaterialClassTypes(
      MaterialClassType materialClassType)
    {
      return _materialClassType.Contains(materialClassType);
    }

    #endregion Methods
  }
}
