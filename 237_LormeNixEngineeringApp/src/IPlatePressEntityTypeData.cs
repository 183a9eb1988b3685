/*
 * Pairs a plate press settings type code with an entity type identifier.
 */
namespace LormeNix.EngineeringApp
{
	public interface IPlatePressEntityTypeData
	{
		short PlatePressSettingsType { get; }
		System.Guid EntityTypeId { get; }
	}
}
