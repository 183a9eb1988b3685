using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Designed to be attached to classes for a quick visual inspection.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	internal class GenericPickerAttribute : Attribute
	{
	}
}
