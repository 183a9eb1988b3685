/*
 * Read-only plate press settings: a settings type code, an update flag and a set of
 * per-entity-type entries.
 */
using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
	public interface IPlatePressSettings
	{
		bool IsUpdatedFromSchemedData { get; }
		short PlatePressSettingsType { get; }

		IEnumerable<IPlatePressEntityTypeData> PlatePressEntityTypeCollection { get; }
	}
}
