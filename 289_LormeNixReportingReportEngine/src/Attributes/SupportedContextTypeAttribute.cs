using System;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Applicable on <see cref="ReportCreator"/> classes.
	/// Used to specify if context types
	/// are supported by the <see cref="ReportCreator"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public sealed class SupportedContextTypeAttribute : Attribute
	{
		#region Constants
		
		/// <summary>
		/// The supported data context type as set by the constructor.
		/// </summary>
		readonly DataContextType _supportedType;

		#endregion  //Constants

		/// <summary>
		/// Creates a new SupportedContextTypeAttribute.
		/// </summary>
		public SupportedContextTypeAttribute( DataContextType supportedType )
		{
			// Several of these attributes may be applied to one class, one for each supported
			// context type.
			_supportedType = supportedType;
		}

		/// <summary>
		/// Gets the supported data context type as set by the constructor.
		/// </summary>
		/// <value>The supported data context type as set by the constructor.</value>
		public DataContextType SupportedType
		{
			get{ return _supportedType; }
		}
	}
}
