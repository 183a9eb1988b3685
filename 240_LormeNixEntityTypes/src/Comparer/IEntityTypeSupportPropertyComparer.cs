namespace LormeNix.EntityTypes.Comparer
{
  /// <summary>
  /// A comparer of how an entity is supported, or what it supports. The manager checks these
  /// separately, after a type has been identified (VerifyEntityTypeSupportPropertiesMatch).
  /// </summary>
  internal interface IEntityTypeSupportPropertyComparer : IEntityTypePropertyComparer
  {
  }
}
