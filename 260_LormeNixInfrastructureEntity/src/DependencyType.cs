using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Persisted by serialization, so the order of members must stay fixed; new values go at the end.
  /// </summary>
  [PersistentlySerializable]
  public enum DependencyType
  {
    /// <summary>
    /// Scheme Setting.
    /// </summary>
    Scheme,

    /// <summary>
    /// Application Setting.
    /// </summary>
    Setting,

    /// <summary>
    /// MaterialList.
    /// </summary>
    MaterialList,

    /// <summary>
    /// CostCategory.
    /// </summary>
    CostCategory,

    /// <summary>
    /// MaterialCategory.
    /// </summary>
    MaterialCategory,

    /// <summary>
    /// CustomData
    /// </summary>
    CustomData,
    
    /// <summary>
    /// ApplicationCategory
    /// </summary>
    ApplicationCategory
  }
}
