using System;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The settings of one roof truss detail (heel, bearing, pocket, zone, ...): a copy of its own
	/// kind, and whether another detail's settings give the same detail.
	/// </summary>
	public interface IRoofTrussDetailProperty
	{
		IRoofTrussDetailProperty Copy();

		bool SameDetailProperties(object obj);
	}

	/// <summary>
	/// The grid wrapper of a roof truss detail, holding the detail's settings.
	/// </summary>
	public interface IDisplayRoofTrussDetailProperty
	{
		IRoofTrussDetailProperty ContainedDetailProperties { get; }
	}

	/// <summary>
	/// The job's settings of one kind of roof truss detail, kept per truss type: the detail
	/// settings for a truss type's entity type id.
	/// </summary>
	public interface IRoofTrussDetailSettings
	{
		IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID);
	}
}
