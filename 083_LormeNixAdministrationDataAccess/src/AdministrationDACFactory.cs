/*
 * Maps the SystemSettings, ExchangeWebServiceSettings and MessengerServiceSettings entity types to
 * GlobalSettingsDAC in the factory's type map, then lets the base factory add its own manual
 * mappings.
 */
namespace LormeNix.Administration.DataAccess
{
	using LormeNix.Administration.BusinessEntities.SystemConfiguration;
	using LormeNix.Infrastructure.DAC;

	/// <summary>
	/// AdministrationDacFactory Class
	/// </summary>
	public class AdministrationDACFactory : BaseDACFactory
	{
		/// <summary>
		/// Add Types Manually
		/// </summary>
		protected override void AddTypesManually()
		{
			AddTypeToMap<SystemSettings, GlobalSettingsDAC>();
			AddTypeToMap<ExchangeWebServiceSettings, GlobalSettingsDAC>();
			AddTypeToMap<MessengerServiceSettings, GlobalSettingsDAC>();

			base.AddTypesManually();
		}
	}
}
