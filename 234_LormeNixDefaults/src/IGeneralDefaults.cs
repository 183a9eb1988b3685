using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// General Defaults for the Wisconsin Studs Program.
	/// </summary>
	public interface IGeneralDefaults: ICloneable
	{
		/// <summary>Gets or sets the application type.</summary>
		/// <value>The truss application type.</value>
		TrussApplicationType TrussApplicationType { get; }
		/// <summary>
		/// Gets or Sets true if a truss will be positioned in an attic that is uninhabitable.
		/// </summary>
		bool IsUninhabitableAttic { get;}
		/// <summary>
		/// Gets info for design settings.
		/// </summary>
		IDesignInfo DesignInfo { get; }
		/// <summary>
		/// Gets or Sets the External Connection Options.
		/// </summary>
		IExternalConnectionOptionsCollection ExternalConnectionOptionsCollection { get;}
		/// <summary>
		/// Gets the building code settings.
		/// </summary>
		IBuildingCodeSettings BuildingCodeSettings { get; }
	}
}
