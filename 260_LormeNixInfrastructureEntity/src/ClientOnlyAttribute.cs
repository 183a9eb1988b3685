/*
 * Declares a member-free marker attribute, allowed at most once per field.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
  public sealed class ClientOnlyAttribute : Attribute
  {
  }
}
