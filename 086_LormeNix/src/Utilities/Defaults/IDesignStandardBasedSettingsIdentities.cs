/*
 * Exposes one Guid identity for each plating settings group: the Almedex-defined and the regular
 * minimum bites and plate sizes, plus the joint type defaults, the joint type rules and the
 * plating options.
 */
using System;

using LormeNix.EngineeringInterfaces;

namespace LormeNix.Utilities.Defaults
{
	public interface IDesignStandardBasedSettingsIdentities
	{
		#region Public Properties

		Guid AlmedexDefinedMinimumBitesId { get; }

		Guid AlmedexDefinedMinimumPlateSizesId { get; }

		Guid MinimumBitesId { get; }

		Guid MinimumPlateSizesId { get; }

		Guid PlatingJointTypeDefaultsId { get; }

		Guid PlatingJointTypeRulesId { get; }

		Guid PlatingOptionsId { get; }

		#endregion Public Properties
	}
}
