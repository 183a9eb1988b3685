using System;

namespace AutoXsdGen
{
	/// <summary>
	/// Marks a class whose display tree the schema generator walks into; the flags say what it takes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisplayTreeRecurseAttribute : Attribute
	{
		public DisplayTreeRecurseAttribute(XsdGenAttributes attributes)
		{
			Attributes = attributes;
		}

		public XsdGenAttributes Attributes { get; }
	}
}
