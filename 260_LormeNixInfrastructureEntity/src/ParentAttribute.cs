using System;

namespace LormeNix.Infrastructure.Entity
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
	public sealed class ParentAttribute : Attribute
	{
	}
}
