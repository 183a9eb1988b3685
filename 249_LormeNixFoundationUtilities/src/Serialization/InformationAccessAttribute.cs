using System;

namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Marks how the information a member holds may be accessed. The data mover's template
  /// utilities (part 138) name its Access type in an alias and use no value of it.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  public sealed class InformationAccessAttribute : Attribute
  {
    public enum Access
    {
    }
  }
}
