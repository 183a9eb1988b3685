/*
 * Models lite backup options and simple user entries. LiteBackupOption compares by value over its
 * four properties, and UserObjectSimple pairs a user Guid with a required name.
 */
using System;

namespace LormeNix.DataManager.LiteBackup
{
  /// <summary>
  /// Flags, so dependencies combine bitwise; None means no dependency.
  /// </summary>
  [Flags]
  public enum LiteBackupDependencyType
  {
    None   = 0,
    UserId = 1,
  }

  public sealed class LiteBackupOption : IEquatable<LiteBackupOption>
  {
    public static readonly LiteBackupOption Empty = new LiteBackupOption();
    public string Feature { get; set; }
    public string UserDescription { get; set; }
    public string StoredProcedure { get; set; }
    public LiteBackupDependencyType DependencyTypes { get; set; }

    public override bool Equals(object obj)
    {
      // Any argument that is not a LiteBackupOption, null included, compares unequal.
      return (obj is LiteBackupOption) ? Equals((LiteBackupOption)obj) : false;
    }

    public override int GetHashCode()
    {
      // XOR of the member hashes agrees with Equals because both use the same four members. Empty,
      // with null strings and None, hashes to 0.
      return (Feature?.GetHashCode() ?? 0) ^ (UserDescription?.GetHashCode() ?? 0) ^ (StoredProcedure?.GetHashCode() ?? 0) ^ DependencyTypes.GetHashCode();
    }

    public bool Equals(LiteBackupOption other)
    {
      return Feature == other.Feature && UserDescription == other.UserDescription && StoredProcedure == other.StoredProcedure && DependencyTypes == other.DependencyTypes;
    }

    public static bool operator == (LiteBackupOption a, LiteBackupOption b)
    {
      return a.Equals(b);
    }

    public static bool operator != (LiteBackupOption a, LiteBackupOption b)
    {
      return !(a == b);
    }
  }

  public class UserObjectSimple
  {
    public UserObjectSimple(Guid userId, string userName)
    {
      UserName = userName ?? throw new ArgumentNullException(nameof(UserName));
      UserId = userId;
    }

    public Guid UserId { get; set; }
    public string UserName { get; set; }
  }
}
