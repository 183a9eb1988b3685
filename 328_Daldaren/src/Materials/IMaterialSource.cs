using System;
using Daldaren.Materials.External;
using Daldaren.Materials.DAL;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public interface for Material Source
	/// </summary>
	public interface IMaterialSource
	{
		/// <summary>
		/// Specified material source guid for lookup
		/// </summary>
		Guid ID{get;}
		/// <summary>
		/// Name of material source
		/// </summary>
		string Name{get;}
		/// <summary>
		/// Material source code site name
		/// </summary>
		string Site{get; set;}
		/// <summary>
		/// Constrained (greater than cause there is a 0=None state (18 character nchar) string) and parsable (by com) code states for material code status
		/// </summary>
		MaterialSourceStatus Status{get;}
		/// <summary>
		/// Specifies patterns or principles for consumption of materials; full (when all materials are metric or standard)
		/// partial (when material code status is mixed or multiple)
		/// none (no code specified)
		/// </summary>
		ConsumptionMethod ConsumptionMethod {get; set;}
		/// <summary>
		/// Tracking allowable acction types - full/material codes
		/// </summary>
		int ActionType{get; set;}
		/// <summary>
		/// Date time of the import of the material source
		/// </summary>
		DateTime ImportDate {get;}
		/// <summary>
		/// Version (human readable) string indentifying version of an external data source
		/// </summary>
		string VersionToken{get; set;}
		/// <summary>
		/// Typed storage of VersionToken Property - should not use for comparison purposes
		/// </summary>
		System.Version SourceVersion{get; set;}
		/// <summary>
		/// Flags install code material source as out-of-date
		/// </summary>
		bool IsCurrent{get; set;}
		/// <summary>
		/// Returns the creation date of the material source
		/// </summary>
		DateTime CreationDate {get;}
	}
}
