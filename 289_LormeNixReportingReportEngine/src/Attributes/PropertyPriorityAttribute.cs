using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Attribute applied to properties to set a relative priority (1 is highest).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyPriorityAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new PropertyPriorityAttribute.
		/// </summary>
		/// <param name="priority">Property priority, 1 is highest.</param>
		public PropertyPriorityAttribute(int priority)
		{
			// The priority is not range-checked; lower numbers mean higher priority, and 1 is the
			// highest.
			_priority = priority;
		}

		#region Public Members

		/// <summary>
		/// Gets or sets property priority attribute value.
		/// </summary>
		public int Priority
		{
			get { return _priority; }
			// Unlike most attributes here, the priority can still be changed after construction.
			set { _priority = value; }
		}

		#endregion //Public Members

		#region Private Members

		private int _priority;

		#endregion //Private Members
	}
}
